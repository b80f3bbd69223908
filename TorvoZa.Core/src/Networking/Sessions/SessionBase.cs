/*
 * Wraps one connected socket as a session that sends and receives length-prefixed frames. The
 * constructor gives the session a process-wide rising SessionID. Start calls OnStart and then runs
 * a long-lived reader that hands each frame body, in arrival order, to the subclass's
 * HandleBuffer. SendBuffer writes a frame's prefix and body under one lock. A read or write I/O
 * error, an out-of-range length or the end of the stream leads to Dispose, which acts only on its
 * first call: it closes the socket and raises OnClose and then OnDispose.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TorvoZa.Networking.Sessions.Event;
using TorvoZa.Utils.TimeObjects;

namespace TorvoZa.Networking.Sessions
{
    public class SessionInfo
    {
        public bool Authenticate { get; set; }
        public GameTime LastSync { get; set; }
    }

    /// <summary>
    /// One TCP connection. The framing of both links is written here once: each frame is an
    /// Int32 (little-endian) byte count followed by that many body bytes.
    /// </summary>
    public abstract class SessionBase : IDisposable
    {
        /// <summary>
        /// 1 &lt;&lt; 20 is 1,048,576 bytes; a prefix above this, or a negative one, ends the
        /// session before any body buffer is allocated.
        /// </summary>
        public const int MaxFrameLength = 1 << 20;
        /// <summary>
        /// Shared by sessions of every subclass; Interlocked.Increment hands out 1, 2, 3… in
        /// creation order even when sessions are built on several threads.
        /// </summary>
        private static int LastSessionId;

        private readonly Socket Socket;
        private readonly NetworkStream Stream;
        private readonly object SendLocker = new object();
        /// <summary>
        /// 0 while open and 1 once Dispose has begun; it is an int so that CompareExchange can flip
        /// it atomically.
        /// </summary>
        private int IsDisposedInt;

        public uint SessionID { get; set; }
        public ClientRegion Region { get; }
        public SessionInfo SessionInfo { get; } = new SessionInfo();
        public bool IsDisposed => IsDisposedInt > 0;
        public bool Available => !IsDisposed;

        public event EventHandler<SessionEventArgs<SessionBase>> OnDispose;
        public event EventHandler<SessionCloseEventArgs> OnClose;

        protected SessionBase(ClientRegion Region, Socket pSocket)
        {
            this.Region = Region;
            Socket = pSocket;
            // ownsSocket is false, so the stream never closes the socket; Dispose shuts down and
            // closes the socket itself.
            Stream = new NetworkStream(pSocket, false);
            SessionID = (uint)Interlocked.Increment(ref LastSessionId);
        }

        /// <summary>
        /// Null when the remote endpoint is not an IPEndPoint.
        /// </summary>
        public string GetIP() => (Socket.RemoteEndPoint as IPEndPoint)?.Address.ToString();

        /// <summary>
        /// Starts reading frames; each frame's body goes to <see cref="HandleBuffer"/> in order.
        /// </summary>
        public void Start()
        {
            // Runs on the caller's thread before the reader exists, so subclass setup is finished
            // before HandleBuffer can first be called.
            OnStart();
            // LongRunning gives the blocking read loop its own thread. Frames are handled one at a
            // time on that thread, so the next frame is not read until HandleBuffer returns.
            Task.Factory.StartNew(ReceiveLoop, TaskCreationOptions.LongRunning);
        }

        protected virtual void OnStart() { }

        protected abstract void HandleBuffer(byte[] Body);

        private void ReceiveLoop()
        {
            try
            {
                byte[] Length = new byte[4];
                while (!IsDisposed)
                {
                    // ReadExactly waits until all 4 bytes arrive, so a prefix split across TCP
                    // segments is joined; a close in the middle of a frame throws
                    // EndOfStreamException, which the first catch absorbs.
                    Stream.ReadExactly(Length, 0, 4);
                    int Count = BitConverter.ToInt32(Length, 0);
                    // Example: a prefix of 0 passes an empty body to HandleBuffer; a prefix of
                    // 1,048,577 leaves the loop, and Dispose follows.
                    if (Count < 0 || Count > MaxFrameLength)
                        break;
                    byte[] Body = new byte[Count];
                    Stream.ReadExactly(Body, 0, Count);
                    HandleBuffer(Body);
                }
            }
            catch (Exception Exc) when (Exc is IOException || Exc is SocketException || Exc is ObjectDisposedException || Exc is EndOfStreamException)
            {
            }
            catch (Exception Exc)
            {
                // Anything else, such as an exception thrown out of HandleBuffer, is logged with
                // the session ID and still closes the session.
                SocketLog.Write(SocketLogLevel.Error, "Session {0} closed on error: {1}", SessionID, Exc);
            }
            // Reached on every exit from the loop; if a send already disposed the session, the
            // guard in Dispose makes this call return at once.
            Dispose();
        }

        protected void SendBuffer(byte[] Body)
        {
            try
            {
                // Holding the lock across both writes keeps one frame's prefix and body together,
                // so two threads sending at once cannot interleave their bytes.
                lock (SendLocker)
                {
                    Stream.Write(BitConverter.GetBytes(Body.Length));
                    Stream.Write(Body);
                }
            }
            catch (Exception Exc) when (Exc is IOException || Exc is SocketException || Exc is ObjectDisposedException)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            // Only the first caller gets past here, so the reader and a failing send can both call
            // Dispose while the events fire once.
            if (Interlocked.CompareExchange(ref IsDisposedInt, 1, 0) != 0)
                return;
            // Shutdown can throw SocketException, for example on a socket that is no longer
            // connected; it is ignored so that Close still runs.
            try { Socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
            Socket.Close();
            // Handlers run on whichever thread called Dispose, with OnClose raised before
            // OnDispose.
            OnClose?.Invoke(this, new SessionCloseEventArgs(this));
            OnDispose?.Invoke(this, new SessionEventArgs<SessionBase>(this));
        }
    }
}
