/*
 * Accepts TCP connections on loopback and tracks the sessions a subclass builds from them. Start
 * opens the listener and runs an endless accept loop on the thread pool, passing each socket to
 * DoWork without awaiting it. AddSession enforces MaxConnection and unique SessionIDs, hooks
 * disposal so the session is dropped and OnSessionRemoved is called, and then starts the session.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.Networking.Service
{
    /// <summary>
    /// TCP listener on 127.0.0.1 that hands each accepted socket to <see cref="DoWork"/>; the
    /// subclass makes the session and adds it with <see cref="AddSession"/>, which starts it.
    /// </summary>
    public abstract class ServerBase<T> where T : SessionBase
    {
        private readonly ConcurrentDictionary<uint, T> Sessions = new ConcurrentDictionary<uint, T>();
        private TcpListener Listener;

        public ClientRegion Region { get; }
        public int Port { get; }
        public uint MaxConnection { get; }
        public int SessionCount => Sessions.Count;

        protected ServerBase(ClientRegion Region, int Port, uint MaxConnection)
        {
            this.Region = Region;
            this.Port = Port;
            this.MaxConnection = MaxConnection;
        }

        /// <summary>
        /// True when any active TCP listener on this machine uses Port, whatever its address.
        /// </summary>
        public static bool PortInUse(int Port) => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(m => m.Port == Port);

        public void Start()
        {
            Listener = new TcpListener(IPAddress.Loopback, Port);
            Listener.Start();
            SocketLog.Write(SocketLogLevel.Information, "{0} listening on 127.0.0.1:{1}", GetType().Name, Port);
            Task.Run(async () =>
            {
                while (true)
                {
                    Socket Client = await Listener.AcceptSocketAsync();
                    _ = DoWork(Client);
                }
            });
        }

        protected abstract Task DoWork(Socket client);

        public bool AddSession(T Session)
        {
            // With MaxConnection 2 and two sessions held, a third is refused. A duplicate
            // SessionID is refused too, and a refused session is neither hooked nor started.
            if (Sessions.Count >= MaxConnection || !Sessions.TryAdd(Session.SessionID, Session))
                return false;
            Session.OnDispose += (Sender, Args) =>
            {
                if (Sessions.TryRemove(Session.SessionID, out _))
                    OnSessionRemoved(Session);
            };
            Session.Start();
            return true;
        }

        protected virtual void OnSessionRemoved(T Session) { }
    }
}
