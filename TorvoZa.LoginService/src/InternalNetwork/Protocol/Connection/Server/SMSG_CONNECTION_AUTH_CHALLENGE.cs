/*
 * Challenge sent after a successful auth, carrying the seed passed in, which SH01Handler sets to
 * the session ID. Write emits only the challenge body and does not call base.Write.
 */
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Protocol.Internal.Connection;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Connection.Server
{
    public sealed class SMSG_CONNECTION_AUTH_CHALLENGE : InternalServerPacket
    {
      NC_CONNECTION_AUTH_CHALLENGE Challenge;
      public SMSG_CONNECTION_AUTH_CHALLENGE(uint SeedId) : base((byte)HandleType.CONNECTION, (ushort)ConnectionClientOps.CMSG_CONNECTION_CHLLANGE)
        {
            Challenge = new NC_CONNECTION_AUTH_CHALLENGE(SeedId);
        }

        public override void Write()
        {
            Challenge.Write(Writer);
        }
    }
}
