/*
 * Runs the world-level handshake with the login side. CMSG_WORLD_READY checks the world id and
 * region against configuration. On the first ready it loads game modules, opens the game listener
 * on the packet's port and then the zone listener, and sets ServerIsReady. Once the server is
 * ready, a repeated ready sends an account sync instead. CMSG_WORLD_START needs an authenticated
 * session, loads data classes if the server is not ready yet, and then broadcasts world start.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Client
{
    using System;
    using TorvoZa.WorldService.Config;
    using TorvoZa.WorldService.Core;
    using TorvoZa.WorldService.GameNetwork.Listening;
    using TorvoZa.WorldService.InternalNetwork.Connect;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using TorvoZa.WorldService.InternalNetwork.Listening;
    using TorvoZa.WorldService.InternalNetwork.Protocol.World.Client;

    [InternalHandlerClassAttribute((byte)InternalProtoClient.CH02)]
    public class CH02Handler
    {
        [InternalHandler(typeof(CMSG_WORLD_READY))]
        public static void CMSG_WORLD_READY(LoginSession Session, CMSG_WORLD_READY CMSG)
        {
            // A world id or region mismatch shuts down the whole server, not just this session.
            if (CMSG.Id != WorldConfiguration.Instance.ServerInfo.WorldID || CMSG.RegionId != (int)WorldConfiguration.Instance.ServerRegion) 
            {
                ServerMain.InternalInstance.CloseServer();
                return;
            }

            // Within this file ServerIsReady is set only below, after all three startup steps
            // succeed, so a failure in any of them closes the server before the flag is raised.
            if (!ServerMain.InternalInstance.ServerIsReady)
            {
                if (!ServerMain.InternalInstance.LoadGameServerModules())
                {
                    ServerMain.InternalInstance.CloseServer();
                    return;
                }

                // The region comes from the packet, cast to ClientRegion, and is the same value
                // already checked against ServerRegion above.
                if (!WorldServer.Listening((ClientRegion)CMSG.RegionId, CMSG.Port))
                {
                    ServerMain.InternalInstance.CloseServer();
                    return;
                }

                if (!ZoneService.Listening((ClientRegion)CMSG.RegionId)) 
                {
                    ServerMain.InternalInstance.CloseServer();
                    return;
                }

                ServerMain.InternalInstance.ServerIsReady = true;
                EngineLog.Write(EngineLogLevel.Success, "WorldServer Startup Success! ");
            }
            else
            {
                // Once the server is ready, a repeated ready packet broadcasts an account sync to
                // the login connections.
                SH03Handler.SMSG_ACCOUNT_SYNC();
            }
        }

        [InternalHandler(typeof(CMSG_WORLD_START))]
        public static void CMSG_WORLD_START(LoginSession Session, CMSG_WORLD_START Start)
        {
            if (!Session.SessionInfo.Authenticate) 
            {
                Session.Dispose();
                return;
            }

            if (!ServerMain.InternalInstance.ServerIsReady) 
            {
                // Data classes load only while ServerIsReady is false. Within this file that flag
                // is set only by CMSG_WORLD_READY.
                if (!ServerMain.InternalInstance.LoadingDataClass(WorldConfiguration.Instance.Type)) 
                {
                    ServerMain.InternalInstance.CloseServer();
                    return;
                }
            }

            // World start is broadcast whether or not data loading ran in this call.
            SH02Handler.SEND_WORLD_START();
        }
    }
}
