/*
 * Abstract game-link session for accounts that adds a settable IsAuthenticated flag, which stays
 * false until code sets it.
 */
using System.Net.Sockets;
using TorvoZa.Networking;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.Game.Accounts
{
    public abstract class AccountSession : FiestaSession
    {
        public bool IsAuthenticated { get; set; }

        protected AccountSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket) { }
    }
}
