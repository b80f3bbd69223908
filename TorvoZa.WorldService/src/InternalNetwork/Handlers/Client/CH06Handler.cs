/*
 * Handles zone lifecycle packets. Ready marks the zone ready once, refreshes the title and
 * broadcasts the zone connect list. Start checks the region, records the zone's public endpoint
 * and replies with ready. Sync stores player counts and the last-sync time. Each handler disposes
 * a session that is not authenticated.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Client
{
    using System;
    using TorvoZa.WorldService.Config;
    using TorvoZa.WorldService.Core;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Client;

    [InternalHandlerClass((byte)InternalProtoClient.CH06)]
    public static class CH06Handler
    {
        [InternalHandler(typeof(CMSG_ZONE_READY))]
        public static void CMSG_ZONE_READY(ZoneSession Session, CMSG_ZONE_READY ReadyPacket) 
        { 
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }
            // Only the first ready from a zone triggers the title update and the connect-list
            // broadcast. Later ready packets change nothing.
            if (!Session.Zone.IsReady) 
            {
                Session.Zone.IsReady = true;
                ServerMain.InternalInstance.Title.Update();
                SH06Handler.SMSG_ZONE_CONNECT_LIST();
            }
        }

        [InternalHandler(typeof(CMSG_ZONE_START))]
        public static void CMSG_ZONE_START(ZoneSession Session, CMSG_ZONE_START StartPacket) 
        { 
            if (!Session.IsAuthtenticate)
            {
                Console.WriteLine("wtf");
                Session.Dispose();
                return;
            }

            // A zone that reports a different region from this world's configured region is
            // disconnected.
            if (StartPacket.Info.RegionId != WorldConfiguration.Instance.ServerRegion)
            {
                Session.Dispose();
                return;
            }

            // The endpoint is recorded and ready is sent only while the zone is not Available.
            // Once it is Available, start packets are ignored.
            if (!Session.Zone.Available) 
            {
                Session.Zone.ConnectIP = StartPacket.Info.ConnectIP;
                Session.Zone.ConnectPort = StartPacket.Info.ConnectPort;
                
                SH06Handler.SMSG_ZONE_READY(Session);
            }
        }

        [InternalHandler(typeof(CMSG_ZONE_SYNC))]
        public static void CMSG_ZONE_SYNC(ZoneSession Session, CMSG_ZONE_SYNC SyncPacket) 
        { 
            if (!Session.IsAuthtenticate) 
            {
                Session.Dispose();
                return;
            }
            
            // Both counts are overwritten with the zone's latest report; nothing is added up.
            Session.Zone.NowPlayers     = SyncPacket.SyncPacket.NowPlayers;
            Session.Zone.MaxPlayers     = SyncPacket.SyncPacket.MaxPlayers;

            // LastSync takes the server's CurrentTime, recording when this zone last reported.
            Session.SessionInfo.LastSync = ServerMain.InternalInstance.CurrentTime;
        }
    }
}
