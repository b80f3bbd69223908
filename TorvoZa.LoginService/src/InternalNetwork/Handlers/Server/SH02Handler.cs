/*
 * Builds and sends outgoing world packets: the start request carrying the world's region as a
 * byte, and the ready packet carrying the world's configured info.
 */
using TorvoZa.Game.World;
using TorvoZa.LoginService.InternalNetwork.Protocol.World.Server;

namespace TorvoZa.LoginService.InternalNetwork.Handlers.Server
{
    public class SH02Handler
    {
        public static void SMSG_WORLD_START(WorldServer Server) {
            Server.Send(new SMSG_WORLD_START((byte)Server.Info.Region));
        }
        public static void SMSG_WORLD_READY(WorldServer Server)
        {
            Server.Send(new SMSG_WORLD_READY(Server.Info));
        }
    }
}
