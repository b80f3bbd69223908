/*
 * Tracks one map's stop while every zone server confirms it. The constructor records the id of
 * each zone server known at that moment, and Forward removes one id per confirmation. When
 * ExpireTime passes, OnExpire asks MapManager to cancel the stop and logs an error only if the
 * cancel succeeds. Dispose releases the Map reference once.
 */
using TorvoZa.Utils;
using TorvoZa.Utils.TimeObjects;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.Core;
using TorvoZa.WorldService.Game.Zone;
using System;
using System.Collections.Generic;
using System.Threading;

namespace TorvoZa.WorldService.Game.Maps
{
    public sealed class StopMap : iExpireAble, iUpdate
    {
        public Map Map { get; private set; }
        public DateTime ExpireTime { get; }
        public List<byte> WaitingOfZoneIds { get; private set; }

        private int IsDisposedInt = 0;
        public bool IsDisposed => IsDisposedInt > 0;

        public StopMap(Map Map) 
        {
            this.Map = Map;
            this.WaitingOfZoneIds = new List<byte>();
            ZoneManager.Instance.ZoneServerAction(delegate (ZoneServer Z)
            {
                WaitingOfZoneIds.Add(Z.ZoneId);
            });
            // Deadline is the current game time plus MapStopTimeOut milliseconds; a setting of
            // 5000 gives five seconds.
            this.ExpireTime = ServerMain.InternalInstance.CurrentTime.Time.Add(TimeSpan.FromMilliseconds(WorldConfiguration.Instance.ServerInfo.MapStopTimeOut));
        }

        ~StopMap()
        {
            this.Dispose();
        }

        public bool Forward(byte ZoneId)
        {
            // Returns false when the id is not waiting, including when it was already removed.
            return this.WaitingOfZoneIds.Remove(ZoneId);
        }

        public void OnExpire(GameTime Now)
        {
            // Dispose nulls Map, so this check keeps the code below from using it.
            if (this.IsDisposed) return;

            if (MapManager.Instance.CancelMapStop(this.Map.InstanceId, out _))
            {
                GameLog.Write(GameLogLevel.Error, $"Map Stop Time Out for Map {Map.FieldInfo.MapInfo.ID} with" +
                    $" Instance {Map.InstanceId}");
            }
        }
        public void OnUpdate(GameTime Now) { }

        public void Dispose()
        {
            // Only the first caller, which may be the finalizer, flips the flag from 0 to 1 and
            // clears Map; later calls do nothing.
            if (Interlocked.CompareExchange(ref IsDisposedInt, 1, 0) == 0)
            {
                this.Map = null;
            }
        }
    }
}
