/*
 * Abstract listener for AccountSession connections. The region, port and connection limit go to
 * ServerBase, which accepts and tracks the sessions, and the two integer settings are kept
 * read-only for subclasses.
 */
using TorvoZa.Networking;
using TorvoZa.Networking.Service;

namespace TorvoZa.Game.Accounts
{
    /// <summary>
    /// Game-link listener for account sessions.
    /// </summary>
    public abstract class AccountServer : ServerBase<AccountSession>
    {
        public int IntergradeCheck { get; }
        public int HandshakeTimeout { get; }

        protected AccountServer(int IntergradeCheck, int HandshakeTimeout, ClientRegion Region, int Port, uint MaxConnection)
            : base(Region, Port, MaxConnection)
        {
            this.IntergradeCheck = IntergradeCheck;
            this.HandshakeTimeout = HandshakeTimeout;
        }
    }
}
