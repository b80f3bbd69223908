/*
 * Keeps one ZoneServer slot for each expected zone id, from 0 up to the configured AwaitingZones
 * count minus one, and creates them all up front whether or not a zone has connected. Other code
 * looks zones up by id and runs actions over the connected ones. When a zone goes away, Remove
 * notifies every OnZoneStop subscriber, MapManager among them, before resetting that ZoneServer.
 * The slots and the handler list are static and are replaced each time the constructor runs.
 */
namespace TorvoZa.WorldService.Game.Zone
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using TorvoZa.WorldService.Game.Zone.Event;
    using System.Linq;
    using TorvoZa.WorldService.Config;

    [GameServerModule(ServerType.WorldServer, GameInitalStage.Step2)]
    public class ZoneManager
    {
        /// <summary>
        /// Backs the OnZoneStop event; it is created in the constructor, so subscribing before a
        /// ZoneManager exists adds to a null list and throws.
        /// </summary>
        private static List<EventHandler<ZoneServerEventArgs>> OnZoneStopdHandler;
        public static event EventHandler<ZoneServerEventArgs> OnZoneStop
        {
            add { OnZoneStopdHandler.Add(value); }
            remove { OnZoneStopdHandler.Remove(value); }
        }

        public static ZoneManager Instance { get; private set; }
        private static ConcurrentDictionary<byte, ZoneServer> ZonesById;
        private object ThreadLocker;

        public ZoneManager()
        {
            ThreadLocker = new object();
            ZonesById = new ConcurrentDictionary<byte, ZoneServer>();
            OnZoneStopdHandler = new List<EventHandler<ZoneServerEventArgs>>();

            // With AwaitingZones set to 3 this creates zones 0, 1 and 2; InitialZoneManager
            // rejects a count below 1 before the constructor runs.
            for (byte Id = 0; Id < WorldConfiguration.Instance.ServerInfo.AwaitingZones; Id++)
            {
                ZonesById.TryAdd(Id, new ZoneServer(Id));
            }
        }

        [InitializerMethod]
        public static bool InitialZoneManager()
        {
            if (WorldConfiguration.Instance.ServerInfo.AwaitingZones < 1)
            {
                EngineLog.Write(EngineLogLevel.WARNING, "Invalid AwaitingZone Count need more as Zero");
                return false;
            }
            Instance = new ZoneManager();
            return true;
        }

        public static int CountOfSession()
        {
            // Counts the zones that hold at least one session, and returns 0 before the manager
            // has been constructed.
            return ZonesById == null ? 0 : ZonesById.Where(m => m.Value.IsConnectet).Count();
        }

        public void Broadcast(IInternalServerPacket Packet, params byte[] Exclude)
        {
            this.ZoneServerAction((e) =>
            {
                // Zone ids listed in Exclude are skipped, so a packet can go to every connected
                // zone except, for example, the one that sent it.
                if (Exclude.Contains(e.ZoneId))
                    return;
                Console.WriteLine($"Zone{e.ZoneId} Pack:{Packet.GetType().Name}");
                e.Send(Packet);
            });
        }

        public void ZoneServerAction(Action<ZoneServer> Action)
        {
            lock (this.ThreadLocker)
            {
                // Runs the action under one lock for each connected zone; an exception from one
                // zone is swallowed, so the remaining zones are still visited.
                foreach (ZoneServer Zone in ZonesById.Values.Where(m => m.IsConnectet))
                {
                    try
                    {
                        Action(Zone);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static bool GetZoneById(byte ZoneId, out ZoneServer Zone)
        {
            return ZonesById.TryGetValue(ZoneId, out Zone);
        }

        public void Remove(ZoneServer Server)
        {
            var Eventargs = new ZoneServerEventArgs(Server);
            // Handlers run in subscription order with a null sender, and the server is reset only
            // after all of them return, so MapManager can still match the zone's maps to it.
            for (int i = 0; i < OnZoneStopdHandler.Count; i++)
            {
                OnZoneStopdHandler[i].Invoke(null, Eventargs);
            }
            Server.Dispose();
        }
    }
}
