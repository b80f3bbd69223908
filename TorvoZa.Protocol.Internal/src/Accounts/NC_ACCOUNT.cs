/*
 * Carries an account's role, name, email and ID between internal processes. It is filled either
 * from an Account object or from a packet, and Write and Read handle the same four fields in the
 * same order.
 */
using TorvoZa.Game.Accounts;
using TorvoZa.Networking.Data.Packet;
using System;

namespace TorvoZa.Protocol.Internal.Accounts
{
    public class NC_ACCOUNT : NC_STRUCTURE
    {
        public byte RoleId;
        public string AccountName;
        public string Email;
        public int AccountId;
        public NC_ACCOUNT()
        {

        }
        /// <summary>
        /// Takes the four values from the Account at construction; later changes to that Account do
        /// not reach this object.
        /// </summary>
        public NC_ACCOUNT(Account Account)
        {
            RoleId = Account.RoleID;
            AccountName = Account.Name;
            Email = Account.EMail;
            AccountId = Account.ID;
        }
        public void Write(PacketWriter Writer)
        {
            Writer.Write(RoleId);
            Writer.WriteString(AccountName, 18);
            Writer.WriteString(Email, 256);
            Writer.Write<Int32>(AccountId);
        }
        public bool Read(PacketReader Reader)
        {
            // Fields are read in the order Write emits them. The first failed read stops the
            // chain, and the fields after it keep their earlier values.
            if (!Reader.Read(out RoleId) || !Reader.ReadString(ref AccountName, 18) ||
                !Reader.ReadString(ref Email, 256) ||
                !Reader.Read(out AccountId))
                return false;

            return true;
        }
    }
}
