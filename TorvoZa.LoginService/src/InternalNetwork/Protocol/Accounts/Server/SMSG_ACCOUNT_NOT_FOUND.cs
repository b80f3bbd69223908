/*
 * Reply for a failed account lookup; it carries only the request Id copied from the lookup.
 */
using TorvoZa.Game.Accounts;
using TorvoZa.Protocol.Internal.Accounts;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Server
{
    public sealed class SMSG_ACCOUNT_NOT_FOUND : RequestServerPacket
    {
        public SMSG_ACCOUNT_NOT_FOUND(Guid Id) : base((byte)HandleType.ACCOUNTS, (ushort)AccountServerOps.AccountNotFound)
        {
            this.Id = Id;
        }

    }
}
