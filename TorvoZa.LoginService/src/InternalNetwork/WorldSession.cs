/*
 * Internal session for one world-server connection, linked to its WorldServer; it counts as
 * authenticated only once World is set and the session's Authenticate flag is true.
 */
using TorvoZa.Game.World;
using TorvoZa.Networking;
using TorvoZa.Networking.Sessions;
using System.Net.Sockets;

namespace TorvoZa.LoginService.InternalNetwork
{
    public sealed class WorldSession : InternalSession
    {
        public bool IsAuthtenticate { get => World != null && SessionInfo.Authenticate; }
        public WorldServer World { get; set; }
        public WorldSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket)
        {
        }
    }
}
