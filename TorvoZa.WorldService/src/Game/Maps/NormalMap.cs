/*
 * Map type for NORMAL fields that also implements iUpdateAble, with a fixed 30-second update
 * interval and a last-update time set to the current game time at construction.
 */
namespace TorvoZa.WorldService.Game.Maps
{
    using System;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.Utils.TimeObjects;
    using TorvoZa.Providers.Maps;
    using TorvoZa.Game;
    public class NormalMap : Map, iUpdateAble
    {
        public TimeSpan UpdateInterval { get; }
        public GameTime LastUpdate { get; set; }

        public NormalMap(ZoneServer Server, FieldInfo Info, ushort InstanceId)
            : base(Server, Info, InstanceId)
        {
            this.LastUpdate = GameTime.Now();
            this.UpdateInterval = TimeSpan.FromSeconds(30);
        }
    }
}
