/*
 * Keeps one outgoing TCP link alive and is driven only by OnUpdate on each tick. With no live
 * session, OnUpdate calls Connect at most once per ReconnectDelay; Connect opens the socket
 * synchronously, builds a T around it, starts it and sends its auth. With a live session that
 * reports authenticated while the server is ready, OnUpdate calls SYNC once per SyncInterval. The
 * static Instance lets SendPacket reach the current session from anywhere.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Utils.Config.Section.Network;
using TorvoZa.Utils.Core;
using TorvoZa.Utils.TimeObjects;

namespace TorvoZa.Networking.Connection
{
    /// <summary>
    /// Keeps one outgoing link to <see cref="ConnectInfo"/>: on each pool tick it connects when
    /// there is no live session (at most once per <see cref="ReconnectDelay"/>), sends the
    /// session's auth, and once the session is authenticated and the server started calls
    /// <see cref="ConnectSession{T}.SYNC"/> every <see cref="SyncInterval"/>.
    /// </summary>
    public class ConnectService<T> : iUpdate where T : ConnectSession<T>
    {
        public static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(2);
        public static readonly TimeSpan SyncInterval = TimeSpan.FromSeconds(5);

        public static ConnectService<T> Instance { get; set; }

        /// <summary>
        /// Sessions registered by seed id through AddConnection.
        /// </summary>
        private readonly ConcurrentDictionary<uint, T> Connections = new ConcurrentDictionary<uint, T>();
        private T Session;
        private DateTime NextConnect;
        private DateTime NextSync;

        public ConnectInfo Info { get; }

        public ConnectService(ConnectInfo Info)
        {
            this.Info = Info;
        }

        public void OnUpdate(GameTime Now)
        {
            if (Session == null || Session.IsDisposed)
            {
                if (Now.Time >= NextConnect)
                {
                    // NextConnect moves forward before the attempt, so after a failed connect the
                    // next try also waits ReconnectDelay.
                    NextConnect = Now.Time.Add(ReconnectDelay);
                    Connect(Now);
                }
                return;
            }
            // Until the session is authenticated and the server is ready, NextSync does not move,
            // so the first sync goes out on the first tick that meets all three checks.
            if (Session.SessionInfo.Authenticate && ServerMainBase.InternalInstance.ServerIsReady && Now.Time >= NextSync)
            {
                NextSync = Now.Time.Add(SyncInterval);
                Session.SYNC();
            }
        }

        private void Connect(GameTime Now)
        {
            Socket Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                Socket.Connect(Info.IP, Info.Port);
            }
            catch (SocketException Exc)
            {
                Socket.Dispose();
                SocketLog.Write(SocketLogLevel.Warning, "Cannot connect to {0}:{1}: {2}", Info.IP, Info.Port, Exc.SocketErrorCode);
                return;
            }
            // T needs a public constructor that takes only the Socket.
            T NewSession = (T)Activator.CreateInstance(typeof(T), Socket);
            NewSession.OnDispose += (Sender, Args) => Connections.TryRemove(NewSession.SessionID, out _);
            Session = NewSession;
            // The first sync waits a full SyncInterval after connecting.
            NextSync = Now.Time.Add(SyncInterval);
            SocketLog.Write(SocketLogLevel.Information, "Connected to {0}:{1}", Info.IP, Info.Port);
            NewSession.Start();
            NewSession.SendAuth();
        }

        public bool AddConnection(uint SeedId, T Session) => Connections.TryAdd(SeedId, Session);

        /// <summary>
        /// Drops the packet silently when Instance is unset or its session is missing or disposed.
        /// </summary>
        public static void SendPacket(IInternalServerPacket Packet)
        {
            T Current = Instance?.Session;
            if (Current != null && !Current.IsDisposed)
                Current.SendPacket(Packet);
        }
    }
}
