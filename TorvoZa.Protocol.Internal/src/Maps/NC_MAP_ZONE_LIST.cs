/*
 * Sends NC_MAP_ZONE entries as an Int32 count followed by each entry. It follows the same layout
 * and reading rules as NC_MAP_LIST, with zone entries in place of map entries.
 */
using TorvoZa.Networking.Data.Packet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoZa.Protocol.Internal.Maps
{
    public class NC_MAP_ZONE_LIST : NC_STRUCTURE
    {
        //Dirty / not safe. Whatever, should be only internal.
        public List<NC_MAP_ZONE> PacketMaps;
        public int Count { get => PacketMaps.Count; }
        public NC_MAP_ZONE_LIST()
        {
            PacketMaps = new List<NC_MAP_ZONE>();
        }

        /// <summary>
        /// Stores the caller's list by reference, so the caller and this object share one list.
        /// </summary>
        public NC_MAP_ZONE_LIST(List<NC_MAP_ZONE> List)
        {
            PacketMaps = List;
        }

        public bool Read(PacketReader Reader)
        {
            if (!Reader.Read<Int32>(out Int32 count))
            {
                return false;
            }
            // For a count of 3 the loop reads three entries. If the second fails, Read returns
            // false and only the first stays added.
            for (int i = 0; i < count; i++)
            {
                if (NC_MAP_ZONE.Read(Reader, out NC_MAP_ZONE Map))
                    PacketMaps.Add(Map);
                else return false;
            }

            return true;
        }
        /// <summary>
        /// The count is taken from the list at the moment Write is called, then each entry writes
        /// itself in list order.
        /// </summary>
        public void Write(PacketWriter Writer)
        {
            Writer.Write<Int32>(PacketMaps.Count);

            foreach (NC_MAP_ZONE Map in PacketMaps)
            {
                Map.Write(Writer);
            }
        }
    }
}
