/*
 * Checks every internal protocol structure by round trip. Each filled instance is written, read
 * into a fresh instance and written again, and the two byte arrays must match. Every shorter
 * prefix of those bytes must then fail to read. Spot checks follow: some fields are compared after
 * reading, and structures carrying a host name or an out-of-range IPv4 octet must be refused.
 */
using System;
using System.Collections.Generic;
using TorvoZa.Game.Accounts;
using TorvoZa.Networking;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.Protocol.Internal.World;
using TorvoZa.Protocol.Internal.Zone;
using Xunit;

namespace TorvoZa.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Writes only the structure's fields, with no header or type in front.
        /// </summary>
        private static byte[] Bytes(NC_STRUCTURE Structure)
        {
            var Writer = new PacketWriter();
            Structure.Write(Writer);
            return Writer.ToArray();
        }

        [Fact]
        public void EveryStructureReadsBackWhatItWrote_AndRefusesShortBuffersAndBadAddresses()
        {
            // Each entry pairs a filled instance with a factory for an empty one, because every
            // read, including each cut-down attempt, needs a fresh object.
            var Structures = new List<(NC_STRUCTURE Written, Func<NC_STRUCTURE> Empty)>
            {
                (new NC_ACCOUNT(new Account { ID = 7, Name = "admin", EMail = "admin@torvoza.test", RoleID = 9 }), () => new NC_ACCOUNT()),
                (new NC_ACCOUNT_REQUEST_EMAIL("player@torvoza.test"), () => new NC_ACCOUNT_REQUEST_EMAIL()),
                (new NC_ACCOUNT_REQUEST_ID(42), () => new NC_ACCOUNT_REQUEST_ID()),
                (new NC_ACCOUNT_REQUEST_NAME("player"), () => new NC_ACCOUNT_REQUEST_NAME()),
                (new NC_ACCOUNT_SYNC { WorldId = 3, SyncCount = 12 }, () => new NC_ACCOUNT_SYNC()),
                (new NC_CONNECTION_AUTH("secret"), () => new NC_CONNECTION_AUTH()),
                (new NC_CONNECTION_AUTH_CHALLENGE(0xDEADBEEF), () => new NC_CONNECTION_AUTH_CHALLENGE()),
                (new NC_MAP(5, 9), () => new NC_MAP()),
                (new NC_MAP_LIST(new List<NC_MAP> { new NC_MAP(1, 2), new NC_MAP(3, 4) }), () => new NC_MAP_LIST()),
                (new NC_MAP_ZONE(1, 5, 9), () => new NC_MAP_ZONE()),
                (new NC_MAP_ZONE_LIST(new List<NC_MAP_ZONE> { new NC_MAP_ZONE(0, 1, 2), new NC_MAP_ZONE(1, 3, 4) }), () => new NC_MAP_ZONE_LIST()),
                (new NC_WORLD_READY { Id = 1, Port = 9110, IP = "127.0.0.1", RegionId = 2 }, () => new NC_WORLD_READY()),
                (new NC_WORLD_START(2), () => new NC_WORLD_START()),
                (new NC_WORLD_SYNC(33), () => new NC_WORLD_SYNC()),
                (new NC_ZONE_CONNECT_INFO(1, "127.0.0.1", 9201), () => new NC_ZONE_CONNECT_INFO()),
                (ConnectList(), () => new NC_ZONE_CONNECT_LIST()),
                (new NC_ZONE_START("127.0.0.1", 9200, 2), () => new NC_ZONE_START()),
                (new NC_ZONE_STOP(4), () => new NC_ZONE_STOP()),
                (new NC_ZONE_SYNC(100, 12), () => new NC_ZONE_SYNC()),
            };
            foreach (var (Written, Empty) in Structures)
            {
                byte[] Data = Bytes(Written);
                NC_STRUCTURE Read = Empty();
                Assert.True(Read.Read(new PacketReader(Data)), Written.GetType().Name);
                // Comparing the rewritten bytes also covers fields that are not exposed as
                // properties.
                Assert.Equal(Data, Bytes(Read));
                // Every proper prefix must fail. For example, a 4-byte encoding is tried with 0,
                // 1, 2 and 3 bytes, and the range copy gives each attempt its own array.
                for (int Length = 0; Length < Data.Length; Length++)
                    Assert.False(Empty().Read(new PacketReader(Data[..Length])), $"{Written.GetType().Name} cut to {Length}");
            }

            var Account = new NC_ACCOUNT();
            // Structures[0] is the account, and the check shows how Account's ID, Name, EMail and
            // RoleID map to the read fields.
            Account.Read(new PacketReader(Bytes(Structures[0].Written)));
            Assert.Equal(("admin", "admin@torvoza.test", 7, (byte)9), (Account.AccountName, Account.Email, Account.AccountId, Account.RoleId));
            var Start = new NC_ZONE_START();
            Start.Read(new PacketReader(Bytes(new NC_ZONE_START("127.0.0.1", 9200, 2))));
            // A region written as 2 reads back as ClientRegion.Europe.
            Assert.Equal(("127.0.0.1", (ushort)9200, ClientRegion.Europe), (Start.ConnectIP, Start.ConnectPort, Start.RegionId));

            // A host name in place of a dotted address is refused on read.
            Assert.False(new NC_ZONE_START().Read(new PacketReader(Bytes(new NC_ZONE_START("zone.host", 9200, 2)))));
            // An octet of 300 is out of range, so the read fails.
            Assert.False(new NC_ZONE_CONNECT_INFO().Read(new PacketReader(Bytes(new NC_ZONE_CONNECT_INFO(1, "300.1.1.1", 9201)))));
        }

        private static NC_ZONE_CONNECT_LIST ConnectList()
        {
            // Two entries, zone ids 0 and 1, so the list round trip covers more than one item.
            var List = new NC_ZONE_CONNECT_LIST();
            List.Add(new NC_ZONE_CONNECT_INFO(0, "127.0.0.1", 9200));
            List.Add(new NC_ZONE_CONNECT_INFO(1, "127.0.0.1", 9201));
            return List;
        }
    }
}
