/*
 * Wraps a single account ID for an internal lookup request, written and read as one 32-bit
 * integer.
 */
using TorvoZa.Networking.Data.Packet;
using System;

namespace TorvoZa.Protocol.Internal.Accounts
{
    public class NC_ACCOUNT_REQUEST_ID : NC_STRUCTURE
    {
        public Int32 AccountId;
        public NC_ACCOUNT_REQUEST_ID()
        {

        }
        public NC_ACCOUNT_REQUEST_ID(Int32 AccountId)
        {
            this.AccountId = AccountId;
        }
        public void Write(PacketWriter Writer)
        {
            Writer.Write(AccountId);
        }
        public bool Read(PacketReader Reader)
        {
            // Passes the reader's success straight through. When this is false, the caller should
            // not use AccountId.
            if (Reader.Read(out AccountId))
            {
                return true;
            }
            return false;
        }
    }
}
