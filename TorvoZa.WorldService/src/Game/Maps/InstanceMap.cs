/*
 * Adds no behaviour to Map; the constructor passes the zone server, field info and instance id
 * straight to the base.
 */
namespace TorvoZa.WorldService.Game.Maps
{
    using TorvoZa.Providers.Maps;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.Game;
    public class InstanceMap : Map
    {
        public InstanceMap(ZoneServer ZoneServer, FieldInfo Info, ushort InstanceId)
            : base(ZoneServer, Info, InstanceId)
        {}
    }
}
