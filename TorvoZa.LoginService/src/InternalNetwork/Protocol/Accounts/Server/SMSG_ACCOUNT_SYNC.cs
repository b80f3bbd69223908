/*
 * Outgoing account sync packet with no body; its constructor passes literal values where other
 * packets pass a handle type and op code.
 */
using TorvoZa.LoginService.Data;
using TorvoZa.LoginService.Game.Accounts;
using TorvoZa.Protocol.Internal.Accounts;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Server
{
    public sealed class SMSG_ACCOUNT_SYNC : InternalServerPacket
    {
        public SMSG_ACCOUNT_SYNC() : base(112, 112)
        {
        }
    }
}
