/*
 * Abstract listener for internal-link sessions. It stores two timeout settings and turns
 * ServerBase's removal hook into the public OnSessionDisconnected event, with the server as
 * sender.
 */
using System;
using TorvoZa.Networking.Service;
using TorvoZa.Networking.Sessions;
using TorvoZa.Networking.Sessions.Event;

namespace TorvoZa.Networking.Listening
{
    /// <summary>
    /// Listener of the internal link; raises <see cref="OnSessionDisconnected"/> when a session closes.
    /// </summary>
    public abstract class InternalServer<T> : ServerBase<T> where T : InternalSession
    {
        public int AuthTimeOut { get; }
        public int SyncTimeOut { get; }

        public event EventHandler<SessionEventArgs<T>> OnSessionDisconnected;

        protected InternalServer(ClientRegion Region, int Port, uint MaxConnection, int AuthTimeOut, int SyncTimeOut)
            : base(Region, Port, MaxConnection)
        {
            this.AuthTimeOut = AuthTimeOut;
            this.SyncTimeOut = SyncTimeOut;
        }

        /// <summary>
        /// ServerBase calls this only after it has removed the session, so each session raises the
        /// event at most once.
        /// </summary>
        protected override void OnSessionRemoved(T Session) => OnSessionDisconnected?.Invoke(this, new SessionEventArgs<T>(Session));
    }
}
