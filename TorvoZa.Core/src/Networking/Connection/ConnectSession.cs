using System.Net.Sockets;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.Networking.Connection
{
    /// <summary>
    /// The outgoing end of an internal link, made by <see cref="ConnectService{T}"/>.
    /// </summary>
    public abstract class ConnectSession<T> : InternalSession where T : ConnectSession<T>
    {
        protected ConnectSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket) { }

        public abstract void SendAuth();

        public abstract void SYNC();
    }
}
