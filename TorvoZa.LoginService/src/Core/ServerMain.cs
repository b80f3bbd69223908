/*
 * Server entry object that runs startup in a fixed order and manages a timed shutdown. Initialize
 * creates the single instance, loads the configuration, starts the thread pool and registers the
 * login database. It then loads server modules, data classes and game server modules, returning
 * false at the first step that fails. A pending shutdown is a CloseServer object kept in the
 * thread pool, and its presence marks the server as closing.
 */
using TorvoZa.Utils.Core;
using System;
using TorvoZa.LoginService.Console;
using TorvoZa.LoginService.Tasks.Server;
using TorvoZa.LoginService.Config;

namespace TorvoZa.LoginService.Core
{
    public class ServerMain : ServerMainBase
    {
        public static ServerMain InternalInstance { get; private set; }

        public ConsoleTitle Title { get; set; }

        private CloseServer CloseCounter { get; set; }
        public bool IsServerClosing => CloseCounter != null;

        public ServerMain() : base(ServerType.BackEnd)
        {
            Title = new ConsoleTitle();
            Title.Update();
        }

        public void CancelServerClose()
        {
            if (IsServerClosing)
            {
                EngineLog.Write(EngineLogLevel.Information, "Server Close has been Cancel!");
                ThreadPool.RemoveObject(CloseCounter);
                CloseCounter = null;
            }
        }

        public void BeginServerClose(TimeSpan TimeToClose)
        {
            if (!IsServerClosing)
            {
                CloseCounter = new CloseServer(TimeToClose);
                ThreadPool.AddObject(CloseCounter);
                EngineLog.Write(EngineLogLevel.Information, "Server Close has been initalzed!");
            }
            else
            {
                // A second request does not start another countdown; it moves the existing
                // countdown's expiry to the new span.
                CloseCounter.UpdateExpire(TimeToClose);
            }
        }

        public static bool Initialize()
        {
            InternalInstance = new ServerMain();
            InternalInstance.WriteConsoleLogo();
            if (!LoginConfiguration.Initialize())
                return false;
            // The pool starts only after the configuration loads, because its setting comes from
            // LoginConfiguration.Instance.
            ThreadPool.Start(LoginConfiguration.Instance.ThreadTaskPool);
            if (!DB.AddManager(DatabaseType.Login, LoginConfiguration.Instance.LoginDatabaseSettings))
            {
                EngineLog.Write(EngineLogLevel.Error, "Invalid Load DatabaseManager");
                return false;
            }
            if (!InternalInstance.LoadServerModules())
            {
                EngineLog.Write(EngineLogLevel.Error, "Invalid Load Server Modules");
                return false;
            }
            if (!InternalInstance.LoadingDataClass(LoginConfiguration.Instance.LoadType))
                return false;

            // Game server modules load after the data classes because the region and world
            // managers read the region and world tables when they initialize.
            if (!InternalInstance.LoadGameServerModules())
            {
                EngineLog.Write(EngineLogLevel.Error, "Invalid Load GameServer Modules");
                return false;
            }
            InternalInstance.Title.Update();

            return true;
        }
    }
}
