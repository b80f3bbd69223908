/*
 * World server entry object. Initialize loads the configuration (an id other than byte.MaxValue
 * replaces the configured WorldID), starts the thread pool and loads the server modules, which
 * connect to the login service. Data classes load on WORLD_START and the game server modules on
 * WORLD_READY, both from the login.
 */
using TorvoZa.WorldService.Game.Maps;
using TorvoZa.WorldService.Game.Zone;
using TorvoZa.WorldService.GameNetwork.Listening;

namespace TorvoZa.WorldService.Core
{
    public class ConsoleTitle : ConsoleTitleBase
    {
        public void Update() => Title = string.Format("TorvoZa WorldService {0} Zones [{1}/{2}] Maps [{3}] Online [{4}]",
            WorldConfiguration.Instance?.ServerInfo.WorldID, ZoneManager.CountOfSession(), WorldConfiguration.Instance?.ServerInfo.AwaitingZones,
            MapManager.Instance == null ? 0 : MapManager.Instance.Count, WorldServer.Instance == null ? 0 : WorldServer.Instance.OnlineCount);
    }

    public class ServerMain : ServerMainBase
    {
        public static ServerMain InternalInstance { get; private set; }

        public ConsoleTitle Title { get; } = new ConsoleTitle();

        public ServerMain() : base(ServerType.WorldServer) { }

        public static bool Initialize(byte WorldId)
        {
            InternalInstance = new ServerMain();
            InternalInstance.WriteConsoleLogo();
            if (!WorldConfiguration.Initialize())
                return false;
            if (WorldId != byte.MaxValue)
                WorldConfiguration.Instance.ServerInfo.WorldID = WorldId;
            ThreadPool.Start(WorldConfiguration.Instance.ThreadTaskPool);
            if (!InternalInstance.LoadServerModules())
            {
                EngineLog.Write(EngineLogLevel.Error, "Invalid Load Server Modules");
                return false;
            }
            InternalInstance.Title.Update();
            return true;
        }
    }
}
