/*
 * Internal listener for zone server connections. Listening checks that the port is free and that
 * MaxConnection is not zero, then builds the static Instance from the internal server
 * configuration and starts it. Each accepted socket becomes a ZoneSession in a task, and the
 * session's dispose event runs FreeSession. FreeSession detaches an authenticated session from its
 * zone. If the zone is then no longer connected, it removes the zone, broadcasts its stop and
 * refreshes the title.
 */
namespace TorvoZa.WorldService.InternalNetwork.Listening
{
    using System;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using TorvoZa.Networking.Listening;
    using TorvoZa.Networking.Sessions.Event;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using TorvoZa.WorldService.Core;
    using TorvoZa.WorldService.Config;

    public sealed class ZoneService : InternalServer<ZoneSession>
    {
        public static ZoneService Instance { get; set; }

        public ZoneService(ClientRegion Region, int Port, uint MaxConnection, int AuthTimeout, int SyncTimeout)
            : base(Region, Port, MaxConnection, AuthTimeout, SyncTimeout) { }

        protected override async Task DoWork(Socket client)
        {
            await Task.Factory.StartNew(() =>
            {
                ZoneSession Session = new ZoneSession(Region, client);
                // A session the server refuses to add is disposed at once.
                if (!this.AddSession(Session))
                {
                    Session.Dispose();
                }

                // Disposing a session, for any reason, runs FreeSession, so zone cleanup follows
                // every disconnect.
                Session.OnDispose += (e, r) => FreeSession(r.pSession as ZoneSession);
            });
        }

        public static bool Listening(ClientRegion Region)
        {
            // Both checks run before Instance is assigned, so a failed call returns false and
            // leaves any existing Instance in place.
            if (PortInUse(WorldConfiguration.Instance.InternalServerInfo.ListeningPort))
            {
                SocketLog.Write(SocketLogLevel.Error, $"InternalServer Port {WorldConfiguration.Instance.InternalServerInfo.ListeningPort} Already in use");
                return false;
            }
            // A MaxConnection of zero is rejected as a configuration error.
            if (WorldConfiguration.Instance.InternalServerInfo.MaxConnection == 0)
            {
                EngineLog.Write(EngineLogLevel.Error, "Invalid MaxConnection Count Need more Count as zero..");
                return false;
            }
            // The port and limits come from configuration. Only the region comes from the caller.
            Instance = new ZoneService(Region,
                WorldConfiguration.Instance.InternalServerInfo.ListeningPort,
                WorldConfiguration.Instance.InternalServerInfo.MaxConnection,
                WorldConfiguration.Instance.InternalServerInfo.AuthTimeout,
                WorldConfiguration.Instance.InternalServerInfo.SyncTimeout);
            Instance.Start();
            return true;
        }

        private void SessionDisconnected(object sender, SessionEventArgs<ZoneSession> e)
        {
            // A disconnect event with no session is ignored.
            if (e.pSession != null)
            {
                FreeSession(e.pSession);
            }
        }
        
        private void FreeSession(ZoneSession Session)
        {
            // Sessions that are not authenticated are skipped, so Session.Zone is read only for
            // authenticated ones.
            if (Session.IsAuthtenticate)
            {
                if (Session.Zone.RemoveSession(ref Session))
                {
                    // The zone is torn down only when removing this session leaves it reporting no
                    // connection.
                    if (!Session.Zone.IsConnectet)
                    {
                        // The zone is removed from ZoneManager before its stop is broadcast and
                        // the title is refreshed.
                        ZoneManager.Instance.Remove(Session.Zone);
                        SH06Handler.SMSG_ZONE_STOP(Session.Zone.ZoneId);
                        ServerMain.InternalInstance.Title.Update();
                        GameLog.Write(GameLogLevel.Debug, $"Zone {Session.Zone.ZoneId} has Been Stopped!");
                    }
                }
            }
        }
    }
}
