/*
 * Sends connection-auth packets: an auth packet to a login-side session, and to a zone session a
 * challenge that carries that session's own SessionID.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Server
{
    using TorvoZa.WorldService.InternalNetwork.Connect;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Connection.Server;

    public class SH01Handler
    {
        public static void SEND_CONNECTION_AUTH(LoginSession Session) => new SMSG_CONNECTION_AUTH().Send(Session);

        public static void SEND_CONNECTION_AUTH_CHALLENGE(ZoneSession Session) => Session.SendPacket(new SMSG_CONNECTION_AUTH_CHALLENGE(Session.SessionID));
    }
}
