/*
 * Sends the seed reply; the packet type is fully qualified because its name matches this method's
 * name.
 */
using TorvoZa.Protocol.Game.Connection.Server;

namespace TorvoZa.LoginService.GameNetwork.Handlers.Server
{
    public static class SH02Handler
    {
        public static void SMSG_MISC_SEED_ACK(LoginSession Session, ushort Seed) => Session.SendPacket(new global::TorvoZa.Protocol.Game.Connection.Server.SMSG_MISC_SEED_ACK(Seed));
    }
}
