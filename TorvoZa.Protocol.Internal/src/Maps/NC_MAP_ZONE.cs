/*
 * Ties a zone ID to a map and instance, sent as a byte followed by two ushorts. The static Read
 * creates an instance and fills it; NC_MAP_ZONE_LIST uses it to build its entries.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Maps
{
    public class NC_MAP_ZONE : NC_STRUCTURE
    {
        public byte ZoneId;
        public ushort MapId;
        public ushort InstanceId;

        public NC_MAP_ZONE()
        {

        }

        /// <summary>
        /// The parameter order here has no effect on the wire; Write still emits ZoneId, MapId,
        /// InstanceId.
        /// </summary>
        public NC_MAP_ZONE(byte ZoneId, ushort MapId, ushort InstanceId)
        {
            this.MapId = MapId;
            this.InstanceId = InstanceId;
            this.ZoneId = ZoneId;
        }

        public static bool Read(PacketReader Reader, out NC_MAP_ZONE Map)
        {
            Map = new NC_MAP_ZONE();
            return Map.Read(Reader);
        }

        public bool Read(PacketReader Reader)
        {
            // The three reads follow Write's order. Any failure returns false with the later
            // fields unset, and the static Read still hands out that instance.
            if (!Reader.Read<byte>(out ZoneId) || !Reader.Read<ushort>(out MapId) ||
                !Reader.Read<ushort>(out InstanceId))
            {
                return false;
            }


            return true;
        }

        public void Write(PacketWriter Writer)
        {
            Writer.Write<byte>(ZoneId);
            Writer.Write<ushort>(MapId);
            Writer.Write<ushort>(InstanceId);
        }
    }
}
