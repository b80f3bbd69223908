/*
 * An InstanceMap subclass with no members of its own; MapManager.StartMap builds this type for
 * both KINGDOM and INSTANCE fields.
 */
namespace TorvoZa.WorldService.Game.Maps
{
    using TorvoZa.Game;
    using TorvoZa.WorldService.Game.Zone;
    using TorvoZa.Providers.Maps;

    public class KingdomMap : InstanceMap
    {
        public KingdomMap(ZoneServer ZoneServer, FieldInfo Info, ushort InstanceId)
            : base(ZoneServer, Info, InstanceId)
        {}
    }
}
