/*
 * Tracks every map instance the world service runs and drives a two-phase start and stop of maps
 * across zones. StartMap reserves an instance id from a shared queue, builds the map, parks a
 * StartMap tracker in StartingMapsByInstance and the thread pool, and asks the zones to start it.
 * StepStartMap takes each zone's answer, and at the last one StartMapComplete registers the map in
 * the lookup tables. Stopping mirrors this through StopMap, StepStopMap and StopMapComplete, which
 * frees the id and raises OnMapStopped. All tables are static and shared, and when a zone stops
 * its maps are saved and torn down at once.
 */
namespace TorvoZa.WorldService.Game.Maps
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using TorvoZa.Providers.Maps;
    using TorvoZa.Utils;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.WorldService.Game.Zone.Event;
    using TorvoZa.WorldService.Core;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using TorvoZa.Game;
    using System.Collections.Generic;

    /// <summary>
    /// Marked for Step3 while ZoneManager is marked Step2; the constructor needs ZoneManager's
    /// handler list to exist because it subscribes to OnZoneStop.
    /// </summary>
    [GameServerModule(ServerType.WorldServer, GameInitalStage.Step3)]
    public class MapManager
    {
        public static event EventHandler<MapEventArgs<Map>> OnMapStarted;
        /// <summary>
        /// Raised by StopMapComplete once a map has left the tables and its instance id is back in
        /// the free queue.
        /// </summary>
        public static event EventHandler<MapEventArgs<Map>> OnMapStopped;

        /// <summary>
        /// Counts only maps whose start has completed, because maps that are still starting are not
        /// in FullMapList.
        /// </summary>
        public int Count { get { return FullMapList.Count; } }
        public static MapManager Instance { get; set; }
        /// <summary>
        /// Free instance ids handed out in FIFO order: an id freed by a stop goes to the back of
        /// the queue, so it is reused only after every id queued before it.
        /// </summary>
        public static ConcurrentQueue<UInt16> AvailablInstanceIds { get; set; }
        /// <summary>
        /// Running NORMAL maps keyed by map id; TryAdd here allows at most one running instance per
        /// normal map id.
        /// </summary>
        private static ConcurrentDictionary<UInt16, Map> NormalMapsByID { get; set; }
        /// <summary>
        /// All fully started maps keyed by instance id; GetMap reads from this table.
        /// </summary>
        private static ConcurrentDictionary<UInt16, Map> InstanceMapsByID { get; set; }
        private static SecureCollection<Map> FullMapList { get; set; }
        /// <summary>
        /// In-progress starts, and below in-progress stops, keyed by instance id; TryAdd allows one
        /// pending tracker of each kind per instance.
        /// </summary>
        private static ConcurrentDictionary<UInt16, StartMap> StartingMapsByInstance { get; set; }
        private static ConcurrentDictionary<UInt16, StopMap> StoppedMapsByInstance { get; set; }

        public MapManager()
        {
            NormalMapsByID = new ConcurrentDictionary<UInt16, Map>();
            InstanceMapsByID = new ConcurrentDictionary<UInt16, Map>();
            AvailablInstanceIds = new ConcurrentQueue<UInt16>();
            FullMapList = new SecureCollection<Map>();
            StartingMapsByInstance = new ConcurrentDictionary<UInt16, StartMap>();
            StoppedMapsByInstance = new ConcurrentDictionary<UInt16, StopMap>();
            // Seeds the free-id queue through the Fill helper with the bounds 0 and
            // UInt16.MaxValue.
            AvailablInstanceIds.Fill(0, UInt16.MaxValue, true);

            // Subscribing here needs a constructed ZoneManager, since the list that backs
            // OnZoneStop is created in its constructor.
            ZoneManager.OnZoneStop += this.ZoneManager_OnZoneStop;

        }

        private void ZoneManager_OnZoneStop(object sender, ZoneServerEventArgs e)
        {
            // Each map owned by the stopping zone is saved, then stopped without a request and
            // completed at once, because that zone cannot answer; a map with a stop already
            // pending fails StopMap but still completes through its existing tracker.
            foreach (var MapOnZoneStop in this.FindMaps(m => m.ZoneServer == e.Server))
            {
                MapOnZoneStop.Save();
                this.StopMap(MapOnZoneStop.InstanceId, out _, false);
                StopMapComplete(MapOnZoneStop.InstanceId, out _);
            }
        }

        [InitializerMethod]
        public static bool InitialMapManager()
        {
            MapManager.Instance = new MapManager();
            return true;
        }

        /// <summary>
        /// Finds only fully started maps, by instance id.
        /// </summary>
        public bool GetMap(UInt16 Instance, out Map Map)
        {
            return InstanceMapsByID.TryGetValue(Instance, out Map);
        }

        public bool GetInstanceOfMap(ushort MapId, out List<Map> Instances)
        {
            Instances = new List<Map>();
            // Example: with two running instances of map id 7 the list holds both and the result
            // is true; with none the list is empty and the result is false.
            Instances.AddRange(InstanceMapsByID.Values.Where(m => m.FieldInfo.MapInfo.ID == MapId));
            return Instances.Count > 0;
        }

        public IEnumerable<Map> FindMaps(Func<Map, Boolean> Where)
        {
            // Returns a lazy sequence, so the predicate runs only when the caller enumerates it.
            return FullMapList.Where(Where);
        }

        private bool StopMapComplete(UInt16 InstanceId, out Map MapToStop)
        {
            MapToStop = null;
            StopMap StopMap;
            // Without a pending stop tracker nothing is torn down, so a map can only finish
            // stopping after StopMap has registered it.
            if (!StoppedMapsByInstance.TryRemove(InstanceId, out StopMap))
            {
                return false;
            }
            // The tracker leaves the thread pool before the map is taken out of the tables.
            ThreadPool.RemoveObject(StopMap);

            if (!RemoveMap(InstanceId, out MapToStop))
            {
                return false;
            }

            // Only a map found in both the instance table and the full list gets its id back into
            // the free queue.
            AvailablInstanceIds.Enqueue(InstanceId);
            ServerMain.InternalInstance.Title.Update();

            // NORMAL maps must also leave NormalMapsByID so that the same map id can be started
            // again; for them the event fires only when that removal succeeds.
            switch (MapToStop.FieldInfo.MapInfo.Type)
            {
            case MapType.NORMAL:
                if (NormalMapsByID.TryRemove(MapToStop.FieldInfo.MapInfo.ID, out MapToStop))
                {
                    OnMapStopped?.Invoke(this, new MapEventArgs<Map>(MapToStop));
                    return true;
                }
                return false;
            case MapType.INSTANCE:
            case MapType.KINGDOM:
                OnMapStopped?.Invoke(this, new MapEventArgs<Map>(MapToStop));
                return true;
            }
            return false;
        }

        public bool CancelMapStop(UInt16 InstanceId, out StopMap MapStop)
        {
            // A stop can be cancelled only while the map is still registered; the pending tracker
            // is dropped and a start request for the same instance id is sent to bring it back on
            // the zones.
            if (GetMap(InstanceId, out _))
            {
                if (StoppedMapsByInstance.TryRemove(InstanceId, out MapStop))
                {
                    ThreadPool.RemoveObject(MapStop);
                    SH53Handler.SMSG_MAP_START_REQUEST(MapStop.Map.FieldInfo, InstanceId);
                    return true;
                }
                else
                    return false;
            }
            MapStop = null;
            return false;
        }

        public void StepStopMap(byte ZoneId, UInt16 InstanceId)
        {
            StopMap Map;

            // Zone replies are handled under the tracker's lock: when only one waiting zone is
            // left, the tracker leaves the thread pool and the stop completes, and the completion
            // runs only if that removal reports success; earlier replies go to the tracker's
            // Forward with the replying zone id.
            if (StoppedMapsByInstance.TryGetValue(InstanceId, out Map))
            {
                lock (Map)
                {
                    if (Map.WaitingOfZoneIds.Count == 1)
                    {
                        if (ThreadPool.RemoveObject(Map))
                        {
                            Map StoppedMap;
                            if (StopMapComplete(InstanceId, out StoppedMap))
                            {
                                GameLog.Write(GameLogLevel.INFO, $"Map MapId:{StoppedMap.FieldInfo.MapInfo.ID} Instance:{InstanceId} Has Been Full Stopped");
                            }
                        }
                        return;
                    }
                    Map.Forward(ZoneId);
                }
            }
        }

        public bool StopMap(UInt16 InstanceId, out Map Map, bool RequestSending = true)
        {
            Map = null;
            // Only fully started maps can be stopped, and a second StopMap for the same instance
            // fails because TryAdd rejects the duplicate tracker.
            if (!this.GetMap(InstanceId, out Map))
            {
                return false;
            }

            StopMap MapStop = new StopMap(Map);
            if (StoppedMapsByInstance.TryAdd(InstanceId, MapStop))
            {
                if (ThreadPool.AddObject(MapStop))
                {
                    // ZoneManager_OnZoneStop passes false here, so no stop request goes out for a
                    // zone that is already gone.
                    if (RequestSending)
                    {
                        SH53Handler.SMSG_MAP_STOP_REQUEST(Map.FieldInfo.MapInfo.ID, InstanceId);
                    }

                    return true;
                }
            }
            return false;
        }

        public bool StartMapList(List<FieldInfo> InfosList, out List<Map> Startet)
        {
            // Each map starts without its own request, then one list request covers all that
            // succeeded; if none did, nothing is sent and the result is false.
            Startet = new List<Map>();
                
            foreach (FieldInfo Info in InfosList)
            {
                Map Map;
                if (this.StartMap(Info, out Map, false))
                {
                    Startet.Add(Map);
                }
            }

            if (Startet.Count > 0)
            {
                SH53Handler.SMSG_MAP_LIST_START_REQUEST(Startet);
                return true;
            }

            return false;
        }

        private bool StartMapComplete(ushort InstanceId)
        {
            StartMap StartedMap;
            // Completion needs the tracker that StartMap registered; without it the start is
            // ignored.
            if (!StartingMapsByInstance.TryRemove(InstanceId, out StartedMap))
            {
                return false;
            }
            switch (StartedMap.Map.FieldInfo.MapInfo.Type)
            {
            case MapType.NORMAL:
                // A NORMAL map goes into the instance table, the full list and the per-map-id
                // table, and its Start must also succeed before the title is refreshed and true is
                // returned.
                if (this.AddMap(StartedMap.Map) && NormalMapsByID.TryAdd(StartedMap.Map.FieldInfo.MapInfo.ID, StartedMap.Map))
                {
                    if(StartedMap.Map.Start())
                    { 
                        ServerMain.InternalInstance.Title.Update();
                        return true;
                    }
                }
                break;
            case MapType.INSTANCE:
            case MapType.KINGDOM:
                // INSTANCE and KINGDOM maps are only added to the instance table and the full list
                // here.
                if (this.AddMap(StartedMap.Map))
                {
                    ServerMain.InternalInstance.Title.Update();
                    return true;
                }
                break;
            default:
                return false;
            }
            return false;
        }

        public bool CancelMapStart(ushort InstanceId, out StartMap MapStart)
        {
            // Cancelling returns the reserved id to the free queue, drops the tracker and sends a
            // stop request for that map id and instance.
            if (StartingMapsByInstance.TryRemove(InstanceId, out MapStart))
            {
                AvailablInstanceIds.Enqueue(InstanceId);
                ThreadPool.RemoveObject(MapStart);
                SH53Handler.SMSG_MAP_STOP_REQUEST(MapStart.Map.FieldInfo.MapInfo.ID, MapStart.Map.InstanceId);
                return true;
            }
            return false;
        }

        public void StepStartMap(byte ZoneId, UInt16 MapId, UInt16 InstanceId)
        {
            StartMap Map;
            if (StartingMapsByInstance.TryGetValue(InstanceId, out Map))
            {
                lock (Map)
                {
                    // Same last-reply rule as StepStopMap: when only one waiting zone is left, its
                    // reply runs StartMapComplete, and earlier replies are forwarded to the
                    // tracker; MapId is used only for the log.
                    if(Map.WaitingOfZoneIds.Count == 1)
                    {
                        if(ThreadPool.RemoveObject(Map))
                        {
                            if(StartMapComplete(InstanceId))
                            {
                                GameLog.Write(GameLogLevel.INFO, $"Map MapId:{MapId} InstanceId: {InstanceId} Has been Full Startet");
                            }
                        }
                        return;
                    }
                    Map.Forward(ZoneId);
                }
            }
        }

        public bool StartMap(FieldInfo Info, out Map Map, bool SendingRequest = true)
        {
            Map = null;
            ZoneServer Server;
            // The field's owning zone must exist and be ready, otherwise no instance id is
            // reserved.
            if (!ZoneManager.GetZoneById(Info.ZoneID, out Server) || !Server.IsReady)
            {
                return false;
            }
            UInt16 AvailableInstance = 0;
            switch (Info.MapInfo.Type)
            {
            // Both INSTANCE and KINGDOM fields are built as KingdomMap, each on a newly dequeued
            // instance id.
            case MapType.KINGDOM:
            case MapType.INSTANCE:
                if (!AvailablInstanceIds.TryDequeue(out AvailableInstance))
                {
                    return false;
                }
                Map = new KingdomMap(Server, Info, AvailableInstance);
                break;
            case MapType.NORMAL:
                // A NORMAL map that has already completed its start under this map id blocks a new
                // start with a warning, before any id is taken.
                if (NormalMapsByID.TryGetValue(Info.MapInfo.ID, out Map))
                {
                    GameLog.Write(GameLogLevel.WARNING, $"Normal Map {Info.MapInfo.ID} dublicate Start Detectet!");
                    return false;
                }
                if (!AvailablInstanceIds.TryDequeue(out AvailableInstance))
                {
                    return false;
                }
                Map = new NormalMap(Server, Info, AvailableInstance);
                break;
            default:
                return false;
            }
            StartMap StartingMap = new StartMap(Map);
            // The tracker is keyed by the new instance id and joins the thread pool; the start
            // request carries the same id, so zone replies can find the tracker.
            if (StartingMapsByInstance.TryAdd(AvailableInstance, StartingMap))
            {
                ThreadPool.AddObject(StartingMap);
                if (SendingRequest)
                {
                    SH53Handler.SMSG_MAP_START_REQUEST(Info, AvailableInstance);
                }
                return true;
            }
            return false;
        }

        private bool AddMap(Map Map)
        {
            // The map is added to the instance table first; because of the short-circuit, the full
            // list is touched only when that add succeeds.
            return InstanceMapsByID.TryAdd(Map.InstanceId, Map) && FullMapList.Add(Map);
        }

        private bool RemoveMap(UInt16 InstanceId, out Map Map)
        {
            // FullMapList removal runs only if the instance-table removal found the map.
            return InstanceMapsByID.TryRemove(InstanceId, out Map) && FullMapList.Remove(Map);
        }
    }
}
