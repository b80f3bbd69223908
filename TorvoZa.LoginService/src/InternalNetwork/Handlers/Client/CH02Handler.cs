/*
 * Handles world-server packets on an already authenticated internal session: the start reply that
 * brings a world online and the periodic sync that acts as a heartbeat. CMSG_WORLD_START checks
 * the peer's IP and region against the world's configured info. When both match, it marks the
 * world ready, sets it Good, refreshes the console title and answers with the world's ready info.
 * CMSG_WORLD_SYNC closes sessions that are unauthenticated or whose world is offline or in
 * progress. Otherwise it derives a load status from the player count and stamps the sync time.
 */
using System;
using TorvoZa.Game.Server.World;
using TorvoZa.LoginService.Config;
using TorvoZa.LoginService.InternalNetwork.Protocol.World.Server;
using TorvoZa.LoginService.InternalNetwork.Protocol.World.Client;
using TorvoZa.LoginService.InternalNetwork.Handlers.Server;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client;
using TorvoZa.LoginService.Game.Accounts;
using TorvoZa.Game.World;
using TorvoZa.LoginService.Core;

namespace TorvoZa.LoginService.InternalNetwork.Handlers.Client
{
    /// <summary>
    /// Registers the class for WORLD handle-type packets; each method's InternalHandler attribute
    /// binds it to one packet class.
    /// </summary>
    [InternalHandlerClass((byte)HandleType.WORLD)]
    public class CH02Handler
    {

        /// <summary>
        /// Answer to a Received Ready of an WorldServer
        /// Start Bnet Ready
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="StartPacket"></param>
        [InternalHandler(typeof(CMSG_WORLD_START))]
        public static void CMSG_WORLD_START(WorldSession Session, CMSG_WORLD_START StartPacket)
        {
            // Unauthenticated sessions are ignored here without being closed, unlike in the sync
            // handler.
            if (Session.IsAuthtenticate)
            {
                // The world's Allowed value must equal the peer IP; any mismatch logs and disposes
                // the session.
                if (!Session.World.Info.Allowed.Equals(Session.GetIP()))
                {
                    GameLog.Write(GameLogLevel.SFatal, "Connection Refuse From IP {0} World {1}",Session.GetIP() ,Session.World.Info.ID); Session.Dispose();
                    return;
                }

                // The region reported by the world must equal its configured region, or the
                // session is logged and disposed.
                if (StartPacket.WorldRegion != Session.World.Info.Region)
                {
                    GameLog.Write(GameLogLevel.SFatal, "Connection Refuse From Region {0}", StartPacket.Region); Session.Dispose();
                    return;
                }
                // IsReady is set before the status change and the ready reply; FreeSession later
                // needs it to reset this world to Empty when its last session leaves.
                Session.World.IsReady = true;
                Session.World.UpdateStatus(WorldServerState.Good);
                ServerMain.InternalInstance.Title.Update();
                SH02Handler.SMSG_WORLD_READY(Session.World);
            }
        }


        /// <summary>
        /// Packet to Sync the Server as a Heart Beat
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="SyncPacket"></param>
        [InternalHandler(typeof(CMSG_WORLD_SYNC))]
        public static void CMSG_WORLD_SYNC(WorldSession Session, CMSG_WORLD_SYNC SyncPacket)
        {
            /* if Not Authenticated Close */
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            // While a world is Work_In_Progress, which CMSG_CONNECTION_AUTH sets for offline or
            // empty worlds, every sync closes the session.
            if (Session.World.Status == WorldServerState.Work_In_Progress || Session.World.Status == WorldServerState.OffLine)/* Close The Channel if Server was Offline or Under Maintance */
            {
                Session.Dispose();
                return;
            }
            /* Calc Server Load and Set Status */
            int CurrentPercentageLoad = (SyncPacket.NowPlayers * 100) / Session.World.Info.MaxPlayers;
            // An Empty world keeps its status; a sync does not move it into a load state.
            if (Session.World.Status != WorldServerState.Empty &&
                Session.World.Status != WorldServerState.Work_In_Progress) //Maintance Mode has to be Set before
            {
                // Integer percent of MaxPlayers: 20 of 100 gives 20 and Good, 60 of 100 gives
                // Heavy_Loaded, 100 or more gives Full; 49 of 200 truncates to 24, still Good.
                if (CurrentPercentageLoad < 25)
                    Session.World.UpdateStatus(WorldServerState.Good);
                else if (CurrentPercentageLoad < 100)
                    Session.World.UpdateStatus(WorldServerState.Heavy_Loaded);
                else if (CurrentPercentageLoad >= 100)
                    Session.World.UpdateStatus(WorldServerState.Full);
            }

            // The time is stamped even when the status is unchanged, so each accepted sync counts
            // as a heartbeat.
            Session.SessionInfo.LastSync = ServerMain.InternalInstance.CurrentTime;
        }
    }
}
