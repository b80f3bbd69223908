/*
 * Opens the world's game port and turns each accepted socket into a FiestaSession, refreshing the
 * console title whenever a session is added or removed. Listening must run after the configuration
 * loads, because the constructor reads MaxConnection from WorldConfiguration.Instance.
 */
using System.Net.Sockets;
using System.Threading.Tasks;
using TorvoZa.Networking.Service;
using TorvoZa.Networking.Sessions;
using TorvoZa.WorldService.Core;

namespace TorvoZa.WorldService.GameNetwork.Listening
{
    /// <summary>
    /// The world's game listener; its connected sessions are the world's online count.
    /// </summary>
    public sealed class WorldServer : ServerBase<FiestaSession>
    {
        public static WorldServer Instance { get; private set; }

        public int OnlineCount => SessionCount;

        private WorldServer(ClientRegion Region, int Port) : base(Region, Port, WorldConfiguration.Instance.ServerInfo.MaxConnection) { }

        public static bool Listening(ClientRegion Region, int Port)
        {
            // When the port is busy, this returns false and leaves Instance as it was.
            if (PortInUse(Port))
            {
                SocketLog.Write(SocketLogLevel.Error, $"WorldServer Port {Port} Already in use");
                return false;
            }
            Instance = new WorldServer(Region, Port);
            Instance.Start();
            return true;
        }

        protected override async Task DoWork(Socket client)
        {
            await Task.Factory.StartNew(() =>
            {
                FiestaSession Session = new FiestaSession(Region, client);
                // A session that AddSession refuses is disposed at once. The title is updated in
                // both cases.
                if (!AddSession(Session))
                    Session.Dispose();
                ServerMain.InternalInstance.Title.Update();
            });
        }

        protected override void OnSessionRemoved(FiestaSession Session) => ServerMain.InternalInstance.Title.Update();
    }
}
