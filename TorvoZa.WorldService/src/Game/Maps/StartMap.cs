/*
 * Tracks one pending map start until every zone server confirms it. The constructor records the
 * ids of all zone servers known to ZoneManager and sets a deadline. Forward removes each
 * confirming zone. OnExpire asks MapManager to cancel the start for the map's instance and logs
 * when it does.
 */
namespace TorvoZa.WorldService.Game.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using TorvoZa.Utils.TimeObjects;
    using TorvoZa.WorldService.Config;
    using TorvoZa.WorldService.Core;
    using TorvoZa.WorldService.Game.Zone;

    public sealed class StartMap : iExpireAble
    {
        #region Variables

        private Int32 IsDisposedInt = 0;

        public Map Map { get; private set; }
        public DateTime ExpireTime { get; }
        public Boolean IsDisposed { get { return this.IsDisposedInt > 0; } }
        public List<Byte> WaitingOfZoneIds { get; private set; }

        #endregion

        #region Constructors

        public StartMap(Map Map)
        {
            this.Map = Map;

            this.WaitingOfZoneIds = new List<Byte>();

            // Zone servers added after this point are not awaited.
            ZoneManager.Instance.ZoneServerAction((Z) =>
            {
                this.WaitingOfZoneIds.Add(Z.ZoneId);
            });

            // With a MapStartTimeOut of 5000 ms, a start created at server time T expires at T
            // plus 5 seconds.
            this.ExpireTime = ServerMain.InternalInstance.CurrentTime.Time.Add(TimeSpan.FromMilliseconds(WorldConfiguration.Instance.ServerInfo.MapStartTimeOut));
        }

        ~StartMap()
        {
            this.Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false for a zone id that was not waiting, such as a repeated confirmation.
        /// </summary>
        public Boolean Forward(Byte ZoneId)
        {
            return WaitingOfZoneIds.Remove(ZoneId);
        }

        public void OnExpire(GameTime Now)
        {
            // Dispose nulls Map, so this check keeps the code below from using it.
            if (this.IsDisposed) return;

            // Logs only when MapManager actually cancelled a pending start, so a start that was
            // already finished or cancelled is not logged.
            if (MapManager.Instance.CancelMapStart(this.Map.InstanceId, out _))
            {
                GameLog.Write(GameLogLevel.Debug, $"Map Start Time Out for Map {this.Map.FieldInfo.MapInfo.ID} with" +
                                                                    $" Instance {this.Map.InstanceId}");
            }
        }

        public void OnUpdate(GameTime Now)
        {

        }

        #region IDisposable Support

        public void Dispose()
        {
            // The atomic flag makes clearing run once, even when the finalizer follows an explicit
            // Dispose.
            if (Interlocked.CompareExchange(ref this.IsDisposedInt, 1, 0) == 0)
            {
                this.Map = null;
                this.WaitingOfZoneIds.Clear();
                this.WaitingOfZoneIds = null;
            }
        }


        #endregion

        #endregion
    }
}
