/*
 * Sends map requests to zone servers and handles their outcome callbacks. Start, stop and
 * list-start requests go to each zone server through ZoneServerAction, while a list response goes
 * to one server. Failure callbacks read Args.Sender to recover the request that was sent, and
 * completion callbacks read Args.Answer for the zone's reply. These then drive MapManager: a
 * success advances the start or stop, a zone-reported failure cancels the pending start or stop,
 * and a failed start request stops the map.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Server
{
    using System;
    using System.Collections.Generic;
    using TorvoZa.Networking.Data.Event;
    using TorvoZa.Networking.Sessions;
    using TorvoZa.Protocol.Internal.Maps;
    using TorvoZa.Providers.Maps;
    using TorvoZa.WorldService.Game.Maps;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Server;

    public class SH53Handler
    {
        public static void SMSG_MAP_LIST_START_REQUEST(List<Map> Maps)
        {
           // The same map list is sent to each zone server.
           ZoneManager.Instance.ZoneServerAction(z => z.Send(new SMSG_MAP_LIST_START_REQUEST(Maps)));
        }
        
        /// <summary>
        /// The response carries the given RequestId along with the list and goes only to the given
        /// server.
        /// </summary>
        public static void SMSG_MAP_LIST_RESPONSE(Guid RequestId, List<Map> MapList, ZoneServer Server) => Server.Send(new SMSG_MAP_LIST_RESPONSE(RequestId, MapList));

        public static void SMSG_MAP_STOP_REQUEST(ushort MapId, ushort Instance) => ZoneManager.Instance.ZoneServerAction((Z) => Z.Send(new SMSG_MAP_STOP_REQUEST(MapId, Instance)));

        public static void SMSG_MAP_STOP_REQUEST_OnFailed(object sender, RequestEventArgs Args) 
        {      
            // If the sender is not a stop request, the callback does nothing.
            if (Args.Sender is SMSG_MAP_STOP_REQUEST MapStop)
            {
                // A failed stop request is only logged. Map state is left as it was.
                GameLog.Write(GameLogLevel.Warning, $"Failed Requesting StoMap {MapStop.NC_PACKET.MapId} Instance {MapStop.NC_PACKET.InstanceId}");
            }
        }

        public static void SMSG_MAP_STOP_REQUEST_OnComplete(object sender, RequestEventArgs e) 
        {
            // Only the two known answer types are handled; any other answer is ignored.
            if (e.Answer is CMSG_MAP_STOP_RESPONSE Answer)
            {
                // The zone id comes from the answer itself and the instance id from its inner
                // packet.
                MapManager.Instance.StepStopMap(Answer.ZoneId, Answer.NC_PACKET.InstanceId);
            } else if (e.Answer is CMSG_MAP_STOP_FAILED Failed)
            {
                GameLog.Write(GameLogLevel.Error, $"Failed To Stopping Map {Failed.NC_PACKET.MapId} On Zone {Failed.NC_PACKET.ZoneId}");
                // The error is logged before the pending stop is cancelled, and the cancel result
                // is not acted on.
                if (MapManager.Instance.CancelMapStop(Failed.NC_PACKET.InstanceId, out _))
                {
                }
            }
        }

        public static void SMSG_MAP_START_REQUEST(FieldInfo Info, ushort Instance) => ZoneManager.Instance.ZoneServerAction((Z) => Z.Send(new SMSG_MAP_START_REQUEST(Info, Instance)));

        public static void SMSG_MAP_START_REQUEST_OnRequestFailed(object sender, RequestEventArgs Args) 
        {
            if (Args.Sender is SMSG_MAP_START_REQUEST StartRequest)
            {
                // On a failed start request the instance is stopped. The warning is logged only if
                // StopMap reports success.
                if (MapManager.Instance.StopMap(StartRequest.NC_PACKET.InstanceId, out _, true)) 
                {
                    GameLog.Write(GameLogLevel.Warning, $"Stopped Map MapId:{StartRequest.NC_PACKET.MapId} Instance: {StartRequest.NC_PACKET.InstanceId}  By Request Timeout");
                }
            }
        }

        public static void SMSG_MAP_START_REQUEST_OnRequestComplete(object sender, RequestEventArgs Args) 
        {          
            if (Args.Answer is CMSG_MAP_START_RESPONSE StartResponse)
            {
                // Zone, map and instance ids all come from the inner packet of the response.
                MapManager.Instance.StepStartMap(StartResponse.NC_PACKET.ZoneId, StartResponse.NC_PACKET.MapId, StartResponse.NC_PACKET.InstanceId);
            } else if (Args.Answer is CMSG_MAP_START_FAILED Failed) 
            {
                // The pending start is cancelled for the failed instance, and the warning is
                // logged only if the cancel succeeds.
                if (MapManager.Instance.CancelMapStart(Failed.NC_PACKET.InstanceId, out _))
                {
                    GameLog.Write(GameLogLevel.Warning, $"Stopped Map MapId:{Failed.NC_PACKET.MapId} Instance: {Failed.NC_PACKET.InstanceId}  By ZoneError");
                }
            } 
        }

        public static void SMSG_MAP_LIST_START_REQUEST_OnFail(object sender, RequestEventArgs Args) 
        { 
            if (Args.Sender is SMSG_MAP_LIST_START_REQUEST MapList)
            {
                // A failed list-start request only writes its Id to the console.
                Console.WriteLine(MapList.Id);
            } 
        }

        public static void SMSG_MAP_LIST_START_REQUEST_OnComplete(object sender, RequestEventArgs Args) 
        { 
            if (Args.Answer is CMSG_MAP_LIST_START_RESPONSE MapListResponse) 
            {
                // Each entry in the response advances its own map start. An empty list changes
                // nothing.
                foreach (var MapList in MapListResponse.NC_LIST.PacketMaps)
                {
                    MapManager.Instance.StepStartMap(MapList.ZoneId, MapList.MapId, MapList.InstanceId);
                }
            }
        }
    }
}
