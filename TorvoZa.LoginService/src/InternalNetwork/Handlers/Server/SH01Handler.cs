/*
 * Sends the connection auth challenge to a world session, using the session's own SessionID as the
 * challenge seed.
 */
using TorvoZa.LoginService.InternalNetwork.Protocol.Connection.Server;

namespace TorvoZa.LoginService.InternalNetwork.Handlers.Server
{
    public class SH01Handler
    {
        public static void SEND_CONNECTION_AUTH_CHALLENGE(WorldSession Session)
        {
            Session.SendPacket(new SMSG_CONNECTION_AUTH_CHALLENGE(Session.SessionID));
        }
    }
}
