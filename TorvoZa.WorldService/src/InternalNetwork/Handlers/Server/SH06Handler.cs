/*
 * Sends zone packets. Stop and connect-list packets are broadcast to the zones through
 * ZoneManager, while ready and world-region packets go to one zone session.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Server
{
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Server;

    public static class SH06Handler
    {
        /// <summary>
        /// ZoneService.FreeSession calls this after removing a zone that is no longer connected.
        /// The packet carries that zone's id.
        /// </summary>
        public static void SMSG_ZONE_STOP(byte ZoneId)
        {
            ZoneManager.Instance.Broadcast(new SMSG_ZONE_STOP(ZoneId));
        }

        public static void SMSG_ZONE_READY(ZoneSession Session) => Session.SendPacket(new SMSG_ZONE_READY());

        public static void SMSG_ZONE_WORLD_REGION(ZoneSession Session) => Session.SendPacket(new SMSG_ZONE_WORLD_REGION());

        public static void SMSG_ZONE_CONNECT_LIST() => ZoneManager.Instance.Broadcast(new SMSG_ZONE_CONNECT_LIST());
    }
}
