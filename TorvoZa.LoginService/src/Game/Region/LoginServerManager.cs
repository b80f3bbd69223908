/*
 * Starts one LoginServer listener for each region row from RegionDataProvider and keeps the
 * listeners in a table keyed by region. InitialStage recreates the table and skips any region
 * whose bind port is already in use. It logs and skips a region that already has a server, and
 * starts each new server right after storing it. It always returns true, even when some regions
 * were skipped.
 */
using System.Collections.Concurrent;
using TorvoZa.LoginService.Data;
using TorvoZa.LoginService.GameNetwork.Listening;
using TorvoZa.Networking;
using TorvoZa.Networking.Service;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.LoginService.Game.Region
{
    [GameServerModule(ServerType.BackEnd, GameInitalStage.LoginServer)]
    public class LoginServerManager
    {
        private static ConcurrentDictionary<ClientRegion, LoginServer> ServerByRegion;

        [InitializerMethod]
        public static bool InitialStage()
        {
            ServerByRegion = new ConcurrentDictionary<ClientRegion, LoginServer>();
            foreach (RegionData Data in RegionDataProvider.GetServerRegions())
            {
                if (!GetServerByRegion(Data.Region, out LoginServer Server))
                {
                    if (ServerBase<FiestaSession>.PortInUse(Data.BindPort))
                    {
                        SocketLog.Write(SocketLogLevel.Error, "");
                        continue;
                    }
                    Server = new LoginServer(Data.AuthTimeOut, Data.PingTimeOut, Data.Region, Data.BindPort, Data.MaxConnection);
                    // The server is stored before Start, so GetServerByRegion can find it once it
                    // begins accepting clients.
                    ServerByRegion.TryAdd(Data.Region,Server);
                    Server.Start();
                }
                else
                {
                    SocketLog.Write(SocketLogLevel.Error, $"Region {Data.Region} Is Already Listening");
                }
            }
            return true;
        }

        public static bool GetServerByRegion(ClientRegion Region,out LoginServer Server) => ServerByRegion.TryGetValue(Region, out Server);

    }
}
