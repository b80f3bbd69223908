/*
 * Collects NC_ZONE_CONNECT_INFO entries and sends them as a one-byte count followed by each entry.
 * Read fills the list through NC_ZONE_CONNECT_INFO.Read, which rejects entries whose IP does not
 * parse, and Add appends entries before Write.
 */
using TorvoZa.Networking.Data.Packet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoZa.Protocol.Internal.Zone
{
    public sealed class NC_ZONE_CONNECT_LIST : NC_STRUCTURE
    {
        public List<NC_ZONE_CONNECT_INFO> ZonePacketList { get; }

        public NC_ZONE_CONNECT_LIST()
        {
            ZonePacketList = new List<NC_ZONE_CONNECT_INFO>();
        }

        public bool Read(PacketReader Reader)
        {
            //Get number of zones
            if (!Reader.Read<byte>(out byte zoneCount))
            {
                return false;
            }

            // The byte index cannot pass 255, which matches the byte-sized count; a count of 0
            // returns true with nothing added.
            for (byte i = 0; i < zoneCount; i++)
            {
                if (!NC_ZONE_CONNECT_INFO.Read(Reader, out NC_ZONE_CONNECT_INFO info))
                    return false;

                ZonePacketList.Add(info);
            }

            return true;
        }

        public void Add(NC_ZONE_CONNECT_INFO Info)
        {
            ZonePacketList.Add(Info);
        }

        public void Write(PacketWriter Writer)
        {
            // The count is a single byte, so the list must hold at most 255 entries for the count
            // to match the entries that follow.
            Writer.Write<byte>((byte)ZonePacketList.Count);

            foreach (NC_ZONE_CONNECT_INFO zone in ZonePacketList)
            {
                zone.Write(Writer);
            }
        }

    }
}
