/*
 * Identifies a map instance by map ID and instance ID, two ushorts in that order. The static Read
 * lets list readers create and fill an entry in one call.
 */
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Protocol.Internal.Maps
{
    public class NC_MAP : NC_STRUCTURE
    {
        public ushort MapId;
        public ushort InstanceId;

        public NC_MAP()
        {

        }

        public NC_MAP(ushort MapId, ushort InstanceId)
        {
            this.MapId = MapId;
            this.InstanceId = InstanceId;
        }

        /// <summary>
        /// Map is assigned even when the read fails, so the caller must check the returned bool
        /// before using it.
        /// </summary>
        public static bool Read(PacketReader Reader, out NC_MAP Map)
        {
            Map = new NC_MAP();
            return Map.Read(Reader);
        }

        public bool Read(PacketReader Reader)
        {
            // The order must match Write: MapId first, then InstanceId.
            if (!Reader.Read<ushort>(out MapId) ||
                !Reader.Read<ushort>(out InstanceId))
            {
                return false;
            }


            return true;
        }

        public void Write(PacketWriter Writer)
        {
            Writer.Write<ushort>(MapId);
            Writer.Write<ushort>(InstanceId);
        }
    }
}
