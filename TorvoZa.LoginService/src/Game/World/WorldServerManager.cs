/*
 * Keeps one WorldServer entry per configured world, keyed by world ID, and provides lookups, a
 * count and broadcasts that reach only entries whose IsConnectet is true. Initialized builds the
 * table from WorldDataProvider.WorldDataById, so the world data must be loaded before it runs.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using TorvoZa.Game.World;
using TorvoZa.LoginService.Data.World;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.LoginService.Game.World
{
    [GameServerModule(ServerType.BackEnd, GameInitalStage.Session)]
    public static class WorldServerManager
    {
        private static ConcurrentDictionary<byte, WorldServer> WorldServerById { get; set; }

        [InitializerMethod]
        public static bool Initialized()
        {
            WorldServerById = new ConcurrentDictionary<byte, WorldServer>();
            foreach (WorldDataInfo Info in WorldDataProvider.WorldDataById.Values)
                WorldServerById.TryAdd(Info.ID, new WorldServer { Info = Info });
            return true;
        }

        /// <summary>
        /// With no Exclude arguments every connected world gets the packet; for example, Exclude 2
        /// sends to worlds 1 and 3 but skips world 2.
        /// </summary>
        public static void Broadcast(IInternalServerPacket Packet, params byte[] Exclude)
        {
            WorldServerAction((e) =>
            {
                if (Exclude.Contains(e.Info.ID))
                    return;
                e.Send(Packet);
            });
        }

        public static void WorldServerAction(Action<WorldServer> Action)
        {
            foreach (WorldServer Server in WorldServerById.Values.Where(m => m.IsConnectet))
            {
                try
                {
                    // An exception from one server's action is caught and ignored, so the
                    // remaining servers still get the action.
                    Action(Server);
                }
                catch (Exception) { }
            }
        }

        public static int CountOfWorlds()
        {
            // Returns 0 when Initialized has not yet created the table.
            return WorldServerById == null ? 0 : WorldServerById.Values.Where(m=>m.IsConnectet).Count();
        }

        public static bool GetWorldById(byte WorldId, out WorldServer Server)
        {
            return WorldServerById.TryGetValue(WorldId, out Server);
        }
    }
    
}
