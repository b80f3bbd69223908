/*
 * Handles the map packets that zone servers send to the world service. Each handler first disposes
 * a session that is not authenticated and returns, then turns the packet into MapManager calls.
 * These calls start maps for a map id or a list of ids, stop an instance, stop an instance whose
 * start a zone reports as failed, and answer a list request with the maps whose zones are ready.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Client
{
    using TorvoZa.Protocol.Internal.Maps;
    using TorvoZa.WorldService.Game.Maps;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client;
    using System.Linq;
    using TorvoZa.Providers.Maps;

    [InternalHandlerClass(Internal.CH53_MAP_HANDLER)]
    public class CH53Handler
    {
        [InternalHandler(typeof(CMSG_MAP_START_FAILED))]
        public static void CMSG_MAP_START_FAILED(ZoneSession Session, CMSG_MAP_START_FAILED CMSG)
        {
            // This guard opens each handler, so no MapManager state changes for a session that has
            // not authenticated.
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            Map StartedMap;
            // GetMap finds only instances whose start has completed; an instance that is still
            // starting is not found here, and the failure is only logged.
            if (MapManager.Instance.GetMap(CMSG.NC_PACKET.InstanceId, out StartedMap))
            {
                // StopMap runs with its default arguments, so a stop request for this instance
                // goes out to the zones.
                MapManager.Instance.StopMap(StartedMap.InstanceId, out StartedMap);
            }
            GameLog.Write(GameLogLevel.INFO, $"Map start Failed By Zone {Session.Zone.ZoneId}");
        }

        [InternalHandler(typeof(CMSG_MAP_STOP_REQUEST))]
        public static void CMSG_MAP_STOP_REQUEST(ZoneSession Session, CMSG_MAP_STOP_REQUEST CMSG)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }
            Map MapToStop;
            if (MapManager.Instance.StopMap(CMSG.InstanceId, out MapToStop))
            {
                GameLog.Write(GameLogLevel.DEBUG, $"Stopping Map {MapToStop.InstanceId} Mapid{MapToStop.FieldInfo.MapInfo.ID} By Requestet Zone {Session.Zone.ZoneId}");
            }
        }

        [InternalHandler(typeof(CMSG_MAP_START_REQUEST))]
        public static void CMSG_MAP_START_REQUEST(ZoneSession Session, CMSG_MAP_START_REQUEST CMSG)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }
            var FieldInfo = default(FieldInfo);
            // The map id is resolved to field data first; an unknown id is logged and no start is
            // attempted.
            if (!MapDataProvider.GetFieldInfosByMapID(CMSG.MapId, ref FieldInfo))
            {
                GameLog.Write(GameLogLevel.WARNING, $"Cant find Mapinfo {CMSG.MapId} by CMSG_MAP_START_REQUEST");
                return;
            }
            Map StartingMap;
            // StartMap sends the start request itself, and it returns false if the owning zone is
            // missing or not ready, no instance id is free, or a NORMAL map with this id has
            // already been started.
            if (MapManager.Instance.StartMap(FieldInfo, out StartingMap))
            {
                GameLog.Write(GameLogLevel.DEBUG, $"Starting Map {StartingMap.InstanceId} Mapid{CMSG.MapId} By Requestet Zone {Session.Zone.ZoneId}");
            }
        }

        [InternalHandler(typeof(CMSG_MAP_LIST_REQUEST))]
        public static void CMSG_MAP_LIST_REQUEST(ZoneSession Session, CMSG_MAP_LIST_REQUEST CMSG)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            // The reply echoes the request's Id and lists every map whose zone is ready, whichever
            // zone asked.
            SH53Handler.SMSG_MAP_LIST_RESPONSE(CMSG.Id, MapManager.Instance.FindMaps(m => m.ZoneServer.IsReady).ToList(), Session.Zone);
        }

        [InternalHandler(typeof(CMSG_MAP_LIST_START_REQUEST))]
        public static void CMSG_MAP_LIST_START_REQUEST(ZoneSession Session, CMSG_MAP_LIST_START_REQUEST CMSG)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }
             var InfoList = new System.Collections.Generic.List<FieldInfo>();
             var Info = default(FieldInfo);
             // Unknown map ids are logged and skipped, so the other maps in the list can still
             // start.
             foreach (NC_MAP NcMap in CMSG.NC_LIST.PacketMaps)
             {
                 if (!MapDataProvider.GetFieldInfosByMapID(NcMap.MapId, ref Info))
                 {
                     GameLog.Write(GameLogLevel.WARNING, $"Cant find FieldInfo in MAP_LIST_START {NcMap.MapId}");
                     continue;
                 }
                 InfoList.Add(Info);

             }

             // StartMapList starts each map without its own request and then sends one combined
             // request for those that started; the log line appears only when at least one did.
             if (MapManager.Instance.StartMapList(InfoList, out _))
             {
                 GameLog.Write(GameLogLevel.INFO, "Requesting Maplist..");
             }
        }
    }
}
