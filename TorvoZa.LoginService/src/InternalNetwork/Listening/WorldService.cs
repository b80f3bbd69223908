/*
 * Runs the internal listener that world servers connect to, configured from the login
 * configuration's port, connection limit and timeouts. Each accepted socket becomes a WorldSession
 * added to the shared session list, or is disposed if the list rejects it. InitializeWorldService
 * creates the single Instance, refuses to start when the port is taken, starts listening and hands
 * the service to the thread pool. On disconnect, an authenticated session is removed from its
 * world, and a ready world left with no connection is marked Empty.
 */
using TorvoZa.Game.Server.World;
using TorvoZa.LoginService.Config;
using TorvoZa.LoginService.Core;
using TorvoZa.LoginService.Data.World;
using TorvoZa.Networking;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Networking.Listening;
using TorvoZa.Networking.Service;
using TorvoZa.Networking.Sessions;
using TorvoZa.Networking.Sessions.Event;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace TorvoZa.LoginService.InternalNetwork.Listening
{
    [GameServerModule(ServerType.NONE, GameInitalStage.Packets)]
    public sealed class WorldService : InternalServer<WorldSession>
    {
        /// <summary>
        /// Assigned by InitializeWorldService; other code reaches the listener through it.
        /// </summary>
        public static WorldService Instance { get; set; }

        public WorldService() : base(ClientRegion.NONE, LoginConfiguration.Instance.InternServerInfo.ListeningPort,
            LoginConfiguration.Instance.InternServerInfo.MaxConnection, LoginConfiguration.Instance.InternServerInfo.AuthTimeout,
            LoginConfiguration.Instance.InternServerInfo.SyncTimeout)
        {
            // Subscribed in the constructor so every disconnected session passes through
            // FreeSession.
            OnSessionDisconnected += WorldService_OnSessionDisconnected;
        }

        protected override async Task DoWork(Socket client)
        {
            // Session setup runs on a task started here, and DoWork completes only after that task
            // ends.
            await Task.Factory.StartNew(() =>
            {
                /* Set Session in Global Session List */
                WorldSession Session = new WorldSession(Region, client);

                // When AddSession returns false the session is disposed at once; only accepted
                // sessions refresh the title.
                if (!AddSession(Session))
                {  /* Free Access to Clientsession if failed */
                    Session.Dispose();
                    return;
                }
                else
                    ServerMain.InternalInstance.Title.Update();
            });
        }

        [InitializerMethod]
        public static bool InitializeWorldService()
        {
            try
            {
                Instance = new WorldService();
                // The port check runs after Instance is assigned, so on a busy port Instance is
                // set but never started and false is returned.
                if (PortInUse(LoginConfiguration.Instance.InternServerInfo.ListeningPort))
                {
                    SocketLog.Write(SocketLogLevel.MINIMAL, "Internal LoginServer Port {0} is Already in Use", LoginConfiguration.Instance.InternServerInfo.ListeningPort);
                    return false;
                }
                Instance.Start();
                // The result of registering with the thread pool becomes the initializer's result;
                // any exception along the way also yields false.
                return ThreadPool.AddObject(Instance);
            }
            catch { return false; }
        }

        private void WorldService_OnSessionDisconnected(object sender, SessionEventArgs<WorldSession> e)
        {
            if (e.pSession != null)
            {
                FreeSession(e.pSession);
            }
        }

        void FreeSession(WorldSession Session)
        {
            // Only authenticated sessions were added to a world by CMSG_CONNECTION_AUTH, so other
            // sessions have nothing to remove.
            if (Session.IsAuthtenticate)
            {
                if (Session.World.RemoveSession(ref Session))
                {
                    // Example: the last session of a started world drops, so the world becomes
                    // Empty and its next auth sends an account sync instead of a start request.
                    if (!Session.World.IsConnectet && Session.World.IsReady)
                    {
                        Session.World.UpdateStatus(WorldServerState.Empty);
                        ServerMain.InternalInstance.Title.Update();
                    }
                }
            }
        }
    }
}
