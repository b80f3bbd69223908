/*
 * Event data that carries a session: the generic form serves typed session events such as
 * InternalServer's disconnect, and the other form carries a closing SessionBase.
 */
using System;

namespace TorvoZa.Networking.Sessions.Event
{
    public class SessionEventArgs<T> : EventArgs
    {
        public T pSession { get; }

        public SessionEventArgs(T pSession)
        {
            this.pSession = pSession;
        }
    }

    public class SessionCloseEventArgs : EventArgs
    {
        public SessionBase Session { get; }

        public SessionCloseEventArgs(SessionBase Session)
        {
            this.Session = Session;
        }
    }
}
