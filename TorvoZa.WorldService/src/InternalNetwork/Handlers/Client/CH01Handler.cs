/*
 * Handles internal connection authentication. A connecting zone server must present the configured
 * internal password and a zone id known to ZoneManager; it is then attached to its ZoneServer,
 * marked authenticated and sent an auth challenge. A login-side session that answers with a
 * challenge is registered in ConnectService<LoginSession> under its seed id. Every failed check
 * disposes the session.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Client
{
    using System;
    using TorvoZa.Networking.Connection;
    using TorvoZa.WorldService.Config;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.WorldService.InternalNetwork.Connect;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Connection.Client;

    [InternalHandlerClass((byte)InternalProtoClient.CH01)]
    public static class CH01Handler
    {
        [InternalHandler(typeof(CMSG_CONNECTION_AUTH))]
        public static void CMSG_CONNECTION_AUTH(ZoneSession Session, CMSG_CONNECTION_AUTH AuthPacket)
        {
            if (!AuthPacket.Password.Equals(WorldConfiguration.Instance.InternalServerInfo.Password))
            {
                Session.Dispose();
                return;
            }
            if (!ZoneManager.GetZoneById(AuthPacket.ZoneId, out ZoneServer Zone))
            {
                SocketLog.Write(SocketLogLevel.Warning, $"Invalid ZoneId {AuthPacket.ZoneId} ");
                Session.Dispose();
                return;
            }
            
            // The world region packet is sent only while the zone reports itself as not connected,
            // and it is sent before the session is added to the zone.
            if (!Zone.IsConnectet) {
                SH06Handler.SMSG_ZONE_WORLD_REGION(Session);
            }

            // The session is marked authenticated and bound to the zone only if the zone accepts
            // it, so only sessions held by a zone receive the challenge.
            if (Zone.AddSession(Session))
            {
                Session.SessionInfo.Authenticate = true;
                Session.Zone = Zone;
                SH01Handler.SEND_CONNECTION_AUTH_CHALLENGE(Session);
            }
        }

        [InternalHandler(typeof(CMSG_CONNECTION_AUTH_CHALLENGE))]
        public static void CMSG_CONNECTION_AUTH_CHALLENGE(LoginSession Session, CMSG_CONNECTION_AUTH_CHALLENGE ChallengePacket)
        {
            // The seed id is the key for the login connection. If the service refuses it, the
            // session is closed before its SessionID is changed.
            if (!ConnectService<LoginSession>.Instance.AddConnection(ChallengePacket.Challenge.SeedId, Session))
            {
                Session.Dispose();
                return;
            }

            Session.SessionID = ChallengePacket.Challenge.SeedId;
            Session.SessionInfo.Authenticate = true;
        }


    }
}
