/*
 * Runs the login and the world as processes for every test and plays zones as peers on the world's
 * zone port, to check zone authentication, the zone start and ready exchange, and the world's map
 * start and stop bookkeeping. Authenticate sends only the auth packet, ReadyZone carries a zone
 * through start and ready to the first connect list, and StartMap drives a map start that zone 0
 * alone answers. Map requests and answers begin with a request Guid, and the answer echoes that
 * Guid ahead of the map data. ShortTimeOut builds its own ZoneTests with a shorter map start
 * timeout so that timeouts can be reached quickly.
 */
using System;
using System.IO;
using System.Linq;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.Protocol.Internal.Zone;
using Xunit;

namespace TorvoZa.Tests
{
    /// <summary>
    /// The world's zone and map jobs: the login and the world run as programs, zones are peers on
    /// the world's zone port. Opcodes are the world's: CONNECTION 1, ZONE 6 (start 1, ready 2,
    /// sync 3, connect list 4, stop 5, region 6), MAPS 53 (zone requests 1-4, world requests
    /// 10-13, zone answers 20-24).
    /// </summary>
    public sealed class ZoneTests : IDisposable
    {
        /// <summary>
        /// Zones connect here, and each ready zone announces 9200 plus its id as its own port.
        /// </summary>
        private const int ZonePort = 9120;
        private readonly ServiceProcess Login, World;

        /// <summary>
        /// xUnit needs a public parameterless constructor, and null keeps the shipped configuration
        /// unchanged.
        /// </summary>
        public ZoneTests() : this(null) { }

        private ZoneTests(string MapStartTimeOut)
        {
            string Dir = WorkDir.Create();
            // The shipped WorldConfiguration.xml is copied into the work directory with the
            // timeout swapped in, and Replace matches only the exact element text, so a file with
            // a different default keeps its value.
            if (MapStartTimeOut != null)
                File.WriteAllText(Path.Combine(Dir, "WorldConfiguration.xml"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WorldConfiguration.xml"))
                    .Replace("<MapStartTimeOut>5000</MapStartTimeOut>", $"<MapStartTimeOut>{MapStartTimeOut}</MapStartTimeOut>"));
            Login = ServiceProcess.Login(Dir);
            // The login must be ready before the world starts, because the world's startup message
            // is awaited right after.
            Assert.True(Login.WaitFor("Worlds [0/1]"));
            World = ServiceProcess.World(Dir);
            Assert.True(World.WaitFor("WorldServer Startup Success!"), World.Output);
        }

        public void Dispose()
        {
            World.Dispose();
            Login.Dispose();
        }

        /// <summary>
        /// Sends the zone id byte and then the auth structure, and reads nothing, so callers choose
        /// which reply to expect.
        /// </summary>
        private static Peer Authenticate(byte ZoneId, string Password = "TorvoZaZone")
        {
            var Zone = new Peer(ZonePort);
            Zone.Send(1, 1, m => { m.Write(ZoneId); new NC_CONNECTION_AUTH(Password).Write(m); });
            return Zone;
        }

        private static Peer ReadyZone(byte ZoneId)
        {
            Peer Zone = Authenticate(ZoneId);
            Zone.Receive(1, 2);
            Zone.Send(6, 1, m => new NC_ZONE_START("127.0.0.1", (ushort)(9200 + ZoneId), 2).Write(m));
            Zone.Receive(6, 2);
            Zone.Send(6, 2);
            Zone.Receive(6, 4);
            return Zone;
        }

        private static NC_MAP_ZONE ReceiveStartRequest(Peer Zone, out Guid Id)
        {
            PacketReader Reader = Zone.Receive(53, 10);
            Assert.True(Reader.Read(out Id));
            var Map = new NC_MAP_ZONE();
            Assert.True(Map.Read(Reader));
            return Map;
        }

        private static void Answer(Peer Zone, ushort Type, Guid Id, NC_STRUCTURE Map) => Zone.Send(53, Type, m => { m.Write(Id); Map.Write(m); });

        /// <summary>Starts a map with zone 0 as the only zone; returns its instance.</summary>
        private ushort StartMap(Peer Zone, ushort MapId, int Started = 1)
        {
            // Started is the total number of "Full Startet" lines expected so far, so a second
            // start within one test passes 2.
            Zone.Send(53, 1, m => m.Write(MapId));
            NC_MAP_ZONE Map = ReceiveStartRequest(Zone, out Guid Id);
            Answer(Zone, 20, Id, Map);
            Assert.True(World.WaitFor("Has been Full Startet", Started), World.Output);
            return Map.InstanceId;
        }

        [Fact]
        public void ZoneAuthentication()
        {
            // A wrong password and the unknown zone id 9 must both get the connection closed.
            using (Peer Wrong = Authenticate(0, "wrong"))
                Assert.True(Wrong.IsClosed());
            using (Peer Unknown = Authenticate(9))
                Assert.True(Unknown.IsClosed());
            using Peer Zone = Authenticate(0);
            // An accepted zone is told the world's region, 2, and is then sent the challenge.
            Assert.True(Zone.Receive(6, 6).Read(out byte Region));
            Assert.Equal(2, Region);
            var Challenge = new NC_CONNECTION_AUTH_CHALLENGE();
            Assert.True(Challenge.Read(Zone.Receive(1, 2)));
        }

        [Fact]
        public void ZoneStartReadyAndSync()
        {
            using Peer Zone0 = ReadyZone(0);
            Zone0.Send(6, 3, m => new NC_ZONE_SYNC(100, 3).Write(m));
            Assert.True(World.WaitFor("CMSG_ZONE_SYNC -> CH06Handler.CMSG_ZONE_SYNC"));
            using Peer Zone1 = ReadyZone(1);
            var List = new NC_ZONE_CONNECT_LIST();
            // When zone 1 becomes ready, zone 0 receives a fresh connect list naming both zones,
            // and the list is sorted because its order isn't fixed.
            Assert.True(List.Read(Zone0.Receive(6, 4)));
            Assert.Equal(new[] { "0 127.0.0.1:9200", "1 127.0.0.1:9201" }, List.ZonePacketList.Select(m => $"{m.ZoneId} {m.ConnectIP}:{m.ConnectPort}").OrderBy(m => m));
            Assert.True(World.WaitFor("Zones [2/2]"));
        }

        [Fact]
        public void ZoneStartFromAnotherRegionClosesTheZone()
        {
            using Peer Zone = Authenticate(0);
            Zone.Receive(1, 2);
            // Region 1 differs from the world's region 2, so the world drops the zone.
            Zone.Send(6, 1, m => new NC_ZONE_START("127.0.0.1", 9200, 1).Write(m));
            Assert.True(Zone.IsClosed());
        }

        [Fact]
        public void MapStartsOnceEveryZoneAnswered()
        {
            using Peer Zone0 = ReadyZone(0), Zone1 = ReadyZone(1);
            Zone0.Send(53, 1, m => m.Write((ushort)1));
            // One start request from zone 0 reaches every ready zone with the same instance, and
            // the copy sent to zone 1 still carries zone id 0.
            NC_MAP_ZONE Map = ReceiveStartRequest(Zone0, out Guid Id0);
            NC_MAP_ZONE Map1 = ReceiveStartRequest(Zone1, out Guid Id1);
            Assert.Equal((0, 1, Map.InstanceId), (Map1.ZoneId, Map1.MapId, Map1.InstanceId));
            Answer(Zone0, 20, Id0, Map);
            // With only one of two answers in, the map must not report a full start within a
            // second.
            Assert.False(World.WaitFor("Has been Full Startet", 1, 1000));
            Answer(Zone1, 20, Id1, new NC_MAP_ZONE(1, 1, Map.InstanceId));
            Assert.True(World.WaitFor($"Map MapId:1 InstanceId: {Map.InstanceId} Has been Full Startet"), World.Output);
            Assert.True(World.WaitFor("Maps [1]"));
        }

        [Fact]
        public void UnknownMapFailedAnswerAndSecondStartOfANormalMap()
        {
            using Peer Zone = ReadyZone(0);
            // Map 99 has no map info and is only logged, while a failure answer (21) for map 2
            // stops that start, and a second start of the running map 1 is logged as a duplicate.
            Zone.Send(53, 1, m => m.Write((ushort)99));
            Assert.True(World.WaitFor("Cant find Mapinfo 99"));
            Zone.Send(53, 1, m => m.Write((ushort)2));
            NC_MAP_ZONE Map = ReceiveStartRequest(Zone, out Guid Id);
            Answer(Zone, 21, Id, Map);
            Assert.True(World.WaitFor($"Stopped Map MapId:2 Instance: {Map.InstanceId}  By ZoneError"), World.Output);
            StartMap(Zone, 1);
            Zone.Send(53, 1, m => m.Write((ushort)1));
            Assert.True(World.WaitFor("Normal Map 1 dublicate Start Detectet!"), World.Output);
        }

        public sealed class ShortTimeOut : IDisposable
        {
            /// <summary>
            /// Gets its own login and world processes, with a 500 ms start timeout.
            /// </summary>
            private readonly ZoneTests Test = new ZoneTests("500");

            public void Dispose() => Test.Dispose();

            [Fact]
            public void UnansweredStartTimesOutAndIsCancelled()
            {
                using Peer Zone = ReadyZone(0);
                Zone.Send(53, 1, m => m.Write((ushort)3));
                NC_MAP_ZONE Map = ReceiveStartRequest(Zone, out _);
                // No answer is sent, so after the timeout the world logs it and sends a stop
                // request for the same instance.
                Assert.True(Test.World.WaitFor($"Map Start Time Out for Map 3 with Instance {Map.InstanceId}"), Test.World.Output);
                PacketReader Stop = Zone.Receive(53, 11);
                var Stopped = new NC_MAP();
                Assert.True(Stop.Read(out Guid _) && Stopped.Read(Stop));
                Assert.Equal(Map.InstanceId, Stopped.InstanceId);
            }
        }

        [Fact]
        public void MapListStartsTogether()
        {
            using Peer Zone = ReadyZone(0);
            // One list request starts both maps, and a single answer (24) carrying the whole list
            // completes both starts.
            Zone.Send(53, 2, m => new NC_MAP_LIST(new() { new NC_MAP(2, 0), new NC_MAP(20, 0) }).Write(m));
            PacketReader Request = Zone.Receive(53, 2);
            var List = new NC_MAP_ZONE_LIST();
            Assert.True(Request.Read(out Guid Id) && List.Read(Request));
            Assert.Equal(new ushort[] { 2, 20 }, List.PacketMaps.Select(m => m.MapId).OrderBy(m => m));
            Answer(Zone, 24, Id, List);
            Assert.True(World.WaitFor("Has been Full Startet", 2), World.Output);
            Assert.True(World.WaitFor("Maps [2]"));
        }

        [Fact]
        public void MapStopsOnceEveryZoneAnswered()
        {
            using Peer Zone = ReadyZone(0);
            ushort Instance = StartMap(Zone, 1);
            Zone.Send(53, 3, m => m.Write(Instance));
            PacketReader Request = Zone.Receive(53, 11);
            var Map = new NC_MAP();
            Assert.True(Request.Read(out Guid Id) && Map.Read(Request));
            Assert.Equal((1, Instance), (Map.MapId, Map.InstanceId));
            // The stop answer is the request Guid, a zero byte and the map, and once map 1 is
            // stopped it can be started again, making it the second full start.
            Zone.Send(53, 22, m => { m.Write(Id); m.Write((byte)0); Map.Write(m); });
            Assert.True(World.WaitFor($"Map MapId:1 Instance:{Instance} Has Been Full Stopped"), World.Output);
            StartMap(Zone, 1, 2);
        }

        [Fact]
        public void MapListAnswersWithTheStartedMaps()
        {
            using Peer Zone = ReadyZone(0);
            ushort Instance = StartMap(Zone, 1);
            // The test picks the request Guid itself and expects it echoed unchanged in the
            // answer.
            Guid Id = Guid.NewGuid();
            Zone.Send(53, 4, m => m.Write(Id));
            PacketReader Response = Zone.Receive(53, 13);
            var List = new NC_MAP_ZONE_LIST();
            Assert.True(Response.Read(out Guid Answer) && List.Read(Response));
            Assert.Equal(Id, Answer);
            Assert.Equal((0, 1, Instance), (List.PacketMaps.Single().ZoneId, List.PacketMaps.Single().MapId, List.PacketMaps.Single().InstanceId));
        }

        [Fact]
        public void StartFailedStopsTheStartedInstance()
        {
            using Peer Zone = ReadyZone(0);
            ushort First = StartMap(Zone, 1);
            ushort Second = StartMap(Zone, 2, 2);
            // The failure answer names instance Second with map id 1 and a Guid the world never
            // sent, yet the stop request names map 2, the map that this instance was started for.
            Answer(Zone, 21, Guid.NewGuid(), new NC_MAP_ZONE(0, 1, Second));
            PacketReader Request = Zone.Receive(53, 11);
            var Map = new NC_MAP();
            Assert.True(Request.Read(out Guid _) && Map.Read(Request));
            Assert.Equal((2, Second), (Map.MapId, Map.InstanceId));
            Assert.True(World.WaitFor("Map start Failed By Zone 0"));
            Assert.NotEqual(First, Second);
        }

        [Fact]
        public void ZoneDisconnectStopsItsMapsAndTellsTheOthers()
        {
            // Zone0 is not in a using block, so it can be closed partway through to act as a
            // disconnect, after which its map is stopped and zone 1 is told that zone 0 stopped.
            Peer Zone0 = ReadyZone(0);
            StartMap(Zone0, 1);
            using Peer Zone1 = ReadyZone(1);
            Zone0.Dispose();
            Assert.True(Zone1.Receive(6, 5).Read(out byte Stopped));
            Assert.Equal(0, Stopped);
            Assert.True(World.WaitFor("Zone 0 has Been Stopped!"));
            Assert.True(World.WaitFor("Zones [1/2] Maps [0]"), World.Output);
        }
    }
}
