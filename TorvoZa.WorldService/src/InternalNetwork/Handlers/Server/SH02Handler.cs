/*
 * Sends world packets to the login side: a sync to one given session, and a world-start packet
 * broadcast through ConnectService<LoginSession>.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Server
{
    using TorvoZa.Networking.Connection;
    using TorvoZa.WorldService.InternalNetwork.Connect;
    using TorvoZa.WorldService.InternalNetwork.Protocol.World.Server;

    public static class SH02Handler
    {
        public static void SEND_WORLD_SYNC(LoginSession Session) => new SMSG_WORLD_SYNC().Send(Session);

        /// <summary>
        /// No session is passed in, because the packet goes through ConnectService to its login
        /// connections.
        /// </summary>
        public static void SEND_WORLD_START() => ConnectService<LoginSession>.SendPacket(new SMSG_WORLD_START());
    }
}
