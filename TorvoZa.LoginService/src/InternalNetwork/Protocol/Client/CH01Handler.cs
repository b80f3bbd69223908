/*
 * Authenticates a world server's internal connection. The packet's password must match the
 * configured internal password and its WorldId must name a known world; otherwise the session is
 * disposed. A session the world accepts is flagged authenticated, linked to the world and sent the
 * challenge. The world's status then decides the next step: an offline world gets a start request,
 * an empty world gets an account sync, and both move to Work_In_Progress.
 */
using System;
using TorvoZa.Game.Server.World;
using TorvoZa.Game.World;
using TorvoZa.LoginService.Config;
using TorvoZa.LoginService.InternalNetwork.Protocol.Connection.Client;
using TorvoZa.LoginService.InternalNetwork.Handlers.Server;
using TorvoZa.LoginService.Game.World;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Client
{
    [InternalHandlerClass((byte)HandleType.CONNECTION)]
    public class CH01Handler
    {
        /// <summary>
        /// Try to Connect Session with Authentificaion
        /// Close the Connection if Password is wrong
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="AuthPacket"></param>
        [InternalHandler(typeof(CMSG_CONNECTION_AUTH))]
        public static void CMSG_CONNECTION_AUTH(WorldSession Session, CMSG_CONNECTION_AUTH AuthPacket)
        {
            // A wrong password closes the session before any world lookup.
            if (!AuthPacket.Password.Equals(LoginConfiguration.Instance.InternServerInfo.Password))
            {
                Session.Dispose(); return;
            }

            if (WorldServerManager.GetWorldById(AuthPacket.WorldId, out WorldServer Server)) // World Server Connection Found got World Config by Id
            {
                if (Server.AddSession(Session))
                {
                    // The flag and World are both set before anything is sent, because
                    // IsAuthtenticate needs both for every later handler.
                    Session.SessionInfo.Authenticate = true;
                    Session.World = Server;
                    SH01Handler.SEND_CONNECTION_AUTH_CHALLENGE(Session);

                    // Work_In_Progress makes CMSG_WORLD_SYNC close sessions until the status
                    // changes, for example when CMSG_WORLD_START sets Good.
                    if (Server.Status == WorldServerState.OffLine)
                    {
                        SH02Handler.SMSG_WORLD_START(Server);
                        Server.UpdateStatus(WorldServerState.Work_In_Progress);
                    }
                    else if (Server.Status == WorldServerState.Empty)
                    {
                        SH03Handler.SMSG_ACCOUNT_SYNC(Server);
                        Server.UpdateStatus(WorldServerState.Work_In_Progress);
                    }
                }
            }
            else
            {
                // An unknown world id is logged and the session closed.
                SocketLog.Write(SocketLogLevel.ERROR, "Invalid World {0} ", AuthPacket.WorldId);
                Session.Dispose();
            }
        }
    }
}
