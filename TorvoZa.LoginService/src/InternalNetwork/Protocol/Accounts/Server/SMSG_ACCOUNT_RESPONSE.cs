/*
 * Reply to a successful account lookup, holding the request Id and the account converted to
 * NC_ACCOUNT.
 */
using TorvoZa.Game.Accounts;
using TorvoZa.Protocol.Internal.Accounts;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Server
{
    public sealed class SMSG_ACCOUNT_RESPONSE : RequestServerPacket
    {
        NC_ACCOUNT AccountStruct;
        public SMSG_ACCOUNT_RESPONSE(Guid Id,Account account)
            : base((byte)HandleType.ACCOUNTS, (ushort)AccountServerOps.AccountResponse)
        {
            this.Id = Id;
            AccountStruct = new NC_ACCOUNT(account);
        }

        /// <summary>
        /// The base fields are written first and the account body after them.
        /// </summary>
        public override void Write()
        {
            base.Write();
            AccountStruct.Write(Writer);
        }
    }
}
