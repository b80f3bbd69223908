/*
 * Starts the login service as a process for every test (xunit builds a new class instance per
 * test, the constructor starts the service and Dispose kills it) and waits until its title shows
 * no worlds ready. Helper methods play a world server on the internal port: they authenticate,
 * take the service's WORLD_START and answer it until the service sends WORLD_READY. Tests drive
 * console commands through stdin and check the printed lines, send encrypted packets on the game
 * port, and check world authentication, heartbeat status, account lookups and link closing.
 * VersionTests instead calls the version classes in-process against a fresh Login.db.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Data.SqlClient;
using TorvoZa.LoginService.Data.Version;
using TorvoZa.LoginService.Game.Version;
using TorvoZa.Networking.Cryptography;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.Protocol.Internal.World;
using TorvoZa.Utils.Config.Section;
using TorvoZa.Utils.Database;
using Xunit;

namespace TorvoZa.Tests
{
    /// <summary>
    /// The login service run as a program; peers on 127.0.0.1 speak its packets. Opcodes are the
    /// login's: CONNECTION 1 (auth 1, challenge 2), WORLD 2 (start 1, ready 2, sync 3),
    /// ACCOUNTS 3 (name 1, e-mail 2, id 3, sync 4, response 5, not found 6).
    /// </summary>
    public sealed class LoginServiceTests : IDisposable
    {
        /// <summary>
        /// The ports the service is expected to listen on: internal for world servers, game for
        /// clients.
        /// </summary>
        public const int InternalPort = 9010, GamePort = 9011;
        /// <summary>
        /// The shared password every world must send in its auth packet.
        /// </summary>
        public const string Password = "TorvoZaInternal";
        private readonly ServiceProcess Login;

        public LoginServiceTests()
        {
            Login = ServiceProcess.Login(WorkDir.Create());
            // "[0/1]" means none of the one configured world is ready yet. The service's output is
            // the failure message if it never gets there.
            Assert.True(Login.WaitFor("Title: TorvoZa LoginService Worlds [0/1]"), Login.Output);
        }

        public void Dispose() => Login.Dispose();

        /// <summary>Authenticates world 1 and reads the challenge and the WORLD_START that follows.</summary>
        public static Peer AuthenticatedWorld(string LocalIP = "127.0.0.1", bool Offline = true)
        {
            var World = new Peer(InternalPort, LocalIP);
            // The auth frame is CONNECTION/auth, then the world id byte 1, then the auth structure
            // holding the password.
            World.Send(1, 1, m => { m.Write((byte)1); new NC_CONNECTION_AUTH(Password).Write(m); });
            // The challenge only has to arrive. Its content is not checked.
            World.Receive(1, 2);
            // Offline = false returns right after the challenge, for cases where no WORLD_START is
            // expected.
            if (!Offline)
                return World;
            var Start = new NC_WORLD_START();
            Assert.True(Start.Read(World.Receive(2, 1)));
            // The service sends WORLD_START naming region 2.
            Assert.Equal(2, Start.RegionId);
            return World;
        }

        public static Peer ReadyWorld()
        {
            Peer World = AuthenticatedWorld();
            // The world answers with its own WORLD_START for the same region 2. The service
            // replies WORLD_READY with world id 1, port 9110, the loopback address and region 2.
            World.Send(2, 1, m => new NC_WORLD_START(2).Write(m));
            var Ready = new NC_WORLD_READY();
            Assert.True(Ready.Read(World.Receive(2, 2)));
            Assert.Equal((1, 9110, "127.0.0.1", 2), (Ready.Id, Ready.Port, Ready.IP, Ready.RegionId));
            return World;
        }

        [Fact]
        public void StartLoadsTablesAndListens()
        {
            Assert.True(Login.WaitFor(">> Loaded 1 RegionData"));
            Assert.True(Login.WaitFor(">> Loaded 1 WorldData"));
            // Each constructor connects and closes at once. It throws if nothing listens, which
            // fails the test.
            using (new TcpClient("127.0.0.1", InternalPort)) { }
            using (new TcpClient("127.0.0.1", GamePort)) { }
        }

        [Fact]
        public void RegionWhosePortIsTakenIsSkipped()
        {
            // The fixture's service is stopped so that its game port can be taken. The later class
            // Dispose finds it exited and does nothing.
            Login.Dispose();
            // The game port is occupied before a new service starts. The service must still come
            // up, skip the region whose port is taken and keep listening on the internal port.
            var Taken = new TcpListener(IPAddress.Loopback, GamePort);
            Taken.Start();
            try
            {
                using var Service = ServiceProcess.Login(WorkDir.Create());
                Assert.True(Service.WaitFor("Title: TorvoZa LoginService Worlds [0/1]"), Service.Output);
                Assert.Equal(0, Service.CountOf("LoginServer listening"));
                using (new TcpClient("127.0.0.1", InternalPort)) { }
            }
            finally { Taken.Stop(); }
        }

        [Fact]
        public void MissingConfigurationOrDatabaseEndsStartUp()
        {
            // The folder has no Login.db, so the service must exit with a database load error.
            // Waiting for exit first means all of its output has been collected before the search.
            string NoDatabase = WorkDir.Create(false);
            using (var Service = ServiceProcess.Login(NoDatabase))
                Assert.True(Service.WaitForExit() && Service.WaitFor("Invalid Load DatabaseManager"), Service.Output);
            // An unclosed root element as the overriding settings file makes start-up end with a
            // configuration read error.
            File.WriteAllText(Path.Combine(NoDatabase, "LoginConfiguration.xml"), "<LoginConfiguration>");
            using (var Service = ServiceProcess.Login(NoDatabase))
                Assert.True(Service.WaitForExit() && Service.WaitFor("Cannot read configuration"), Service.Output);
        }

        [Fact]
        public void PrintCommandsCheckTheirArgument()
        {
            // An argument naming a packet group prints that group's packet types or handler
            // mapping.
            Login.Send("SMSG Internal");
            Assert.True(Login.WaitFor("SMSG TorvoZa.LoginService.InternalNetwork.Protocol.World.Server.SMSG_WORLD_READY"));
            Login.Send("CMSG game");
            Assert.True(Login.WaitFor("CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER -> CH03Handler.TestHandler"));
            // A missing argument and an extra argument both print the usage line.
            Login.Send("CMSG");
            Login.Send("SMSG Game extra");
            Assert.True(Login.WaitFor("Use CMSG <Internal>") && Login.WaitFor("Use SMSG <Internal>"));
            // The number of listing lines is recorded before an unknown group is asked for.
            int Printed = Login.CountOf("SMSG TorvoZa") + Login.CountOf("CMSG Header");
            Login.Send("SMSG Nothing");
            // Waiting for the second report line makes sure the unknown-group command has been
            // handled before the counts are compared. An unchanged count shows that nothing was
            // listed for it.
            Assert.True(Login.WaitFor("SMSG : True", 2));
            Assert.Equal(Printed, Login.CountOf("SMSG TorvoZa") + Login.CountOf("CMSG Header"));
        }

        [Fact]
        public void ThreadpoolPrintsItsCounts()
        {
            Login.Send("threadpool");
            Assert.True(Login.WaitFor("ThreadPool:: Objects : 1  Threads : 2"), Login.Output);
        }

        [Fact]
        public void CloseCountsDownAndEndsTheProcess()
        {
            // The "test" command must be echoed. "Close" with a count and a reason starts a
            // countdown that must end the process.
            Login.Send("test");
            Assert.True(Login.WaitFor("test : True"));
            Login.Send("Close 4 maintenance");
            Assert.True(Login.WaitFor("LoginService Shutdown in"));
            Assert.True(Login.WaitForExit(10000));
        }

        [Fact]
        public void CancelStopsAPendingCloseAndCloseWorksAgain()
        {
            Login.Send("Cancel");
            // A Cancel with no close pending is refused.
            Assert.True(Login.WaitFor("Need Frist Initialzed Close befor can Cancel"));
            Login.Send("Close 2");
            Login.Send("Cancel");
            Assert.True(Login.WaitFor("Server Close has been Cancel!"));
            // The process is still running three seconds after a two-count close was cancelled.
            Assert.False(Login.WaitForExit(3000));
            Login.Send("Close 60");
            Login.Send("Close soon");
            Assert.True(Login.WaitFor("Server Close has been initalzed!", 2));
            // After the earlier requests, Close 1 must still end the process within eight seconds.
            Login.Send("Close 1");
            Assert.True(Login.WaitForExit(8000), Login.Output);
        }

        [Fact]
        public void GameClientGetsSeedAndItsEncryptedPacketsReachTheirHandler()
        {
            using var Client = new Peer(GamePort);
            // The game port first sends opcode 2/7 carrying a ushort seed.
            Assert.True(Client.Receive(2, 7).Read(out ushort Seed));
            var Writer = new PacketWriter();
            // The client packet is header 3, type 101, then a 32-byte fixed string. The whole
            // body, header and type included, is encrypted in place with the seeded provider.
            Writer.Write((byte)3);
            Writer.Write((ushort)101);
            Writer.WriteString("20240101000000", 32);
            byte[] Body = Writer.ToArray();
            new FiestaCryptoProvider(Seed).Crypt(Body, 0, Body.Length);
            Client.SendBody(Body);
            // The service must decrypt the packet and log the handler it dispatched to.
            Assert.True(Login.WaitFor("CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER -> CH03Handler.TestHandler"), Login.Output);
        }

        [Fact]
        public void WorldAuthentication()
        {
            using (var Wrong = new Peer(InternalPort))
            {
                // A wrong password makes the service close the link.
                Wrong.Send(1, 1, m => { m.Write((byte)1); new NC_CONNECTION_AUTH("wrong").Write(m); });
                Assert.True(Wrong.IsClosed());
            }
            using (var Unknown = new Peer(InternalPort))
            {
                // An unknown world id (9) closes the link even with the right password.
                Unknown.Send(1, 1, m => { m.Write((byte)9); new NC_CONNECTION_AUTH(Password).Write(m); });
                Assert.True(Unknown.IsClosed());
            }
            // A correct auth leaves world 1 registered but under maintenance until it answers
            // WORLD_START.
            using (AuthenticatedWorld())
                Assert.True(Login.WaitFor("New WorldServer 1 is under Maintance"));
        }

        [Fact]
        public void WorldStartMakesItReady()
        {
            using (ReadyWorld())
                Assert.True(Login.WaitFor("Title: TorvoZa LoginService Worlds [1/1]"), Login.Output);
        }

        [Fact]
        public void WorldStartFromAnotherRegionOrAddressClosesTheLink()
        {
            using (Peer World = AuthenticatedWorld())
            {
                // A WORLD_START naming region 1 instead of 2 closes the link.
                World.Send(2, 1, m => new NC_WORLD_START(1).Write(m));
                Assert.True(World.IsClosed());
            }
            // The world dropped while under maintenance, so it is not sent WORLD_START again.
            using (Peer World = AuthenticatedWorld("127.0.0.2", false))
            {
                World.Send(2, 1, m => new NC_WORLD_START(2).Write(m));
                Assert.True(World.IsClosed());
            }
            Assert.True(Login.WaitFor("Connection Refuse From IP 127.0.0.2"));
        }

        [Fact]
        public void HeartbeatSetsStatusByLoad()
        {
            using Peer World = ReadyWorld();
            // The loads 30, 100, 60 and 10 must give Heavy_Loaded, Full, Heavy_Loaded and Good in
            // turn. Counts of 2 wait for the repeated status lines.
            World.Send(2, 3, m => new NC_WORLD_SYNC(30).Write(m));
            Assert.True(Login.WaitFor("Update WorldServer Status Heavy_Loaded"), Login.Output);
            World.Send(2, 3, m => new NC_WORLD_SYNC(100).Write(m));
            Assert.True(Login.WaitFor("Update WorldServer Status Full"));
            World.Send(2, 3, m => new NC_WORLD_SYNC(60).Write(m));
            Assert.True(Login.WaitFor("Update WorldServer Status Heavy_Loaded", 2), Login.Output);
            World.Send(2, 3, m => new NC_WORLD_SYNC(10).Write(m));
            Assert.True(Login.WaitFor("Update WorldServer Status Good", 2));
        }

        [Fact]
        public void HeartbeatBeforeStartOrUnauthenticatedClosesTheLink()
        {
            using (Peer World = AuthenticatedWorld())
            {
                // A heartbeat from a world that has authenticated but not answered WORLD_START
                // closes the link.
                World.Send(2, 3, m => new NC_WORLD_SYNC(1).Write(m));
                Assert.True(World.IsClosed());
            }
            using (var Stranger = new Peer(InternalPort))
            {
                // A heartbeat without any auth closes the link as well.
                Stranger.Send(2, 3, m => new NC_WORLD_SYNC(1).Write(m));
                Assert.True(Stranger.IsClosed());
            }
        }

        /// <summary>
        /// Sends an ACCOUNTS request tagged with a fresh GUID, then reads frames until one with
        /// header 3 carries the same GUID. Any other frames are skipped. Offset 3 skips header and
        /// type. Found is true when the type's low byte is 5 (response) and false for any other,
        /// such as 6 (not found). The account is parsed only when found; otherwise an empty
        /// NC_ACCOUNT is returned.
        /// </summary>
        private static NC_ACCOUNT RequestAccount(Peer World, ushort Type, Action<PacketWriter> Key, out bool Found)
        {
            Guid Id = Guid.NewGuid();
            World.Send(3, Type, m => { m.Write(Id); Key(m); });
            while (true)
            {
                byte[] Body = World.ReceiveBody();
                var Reader = new PacketReader(Body, 3);
                if (Body[0] != 3 || !Reader.Read(out Guid Answer) || Answer != Id)
                    continue;
                Found = Body[1] == 5;
                var Account = new NC_ACCOUNT();
                Assert.True(!Found || Account.Read(Reader));
                return Account;
            }
        }

        [Fact]
        public void AccountLookupsAnswerWithTheRequestId()
        {
            using Peer World = AuthenticatedWorld();
            NC_ACCOUNT Account = RequestAccount(World, 1, m => new NC_ACCOUNT_REQUEST_NAME("admin").Write(m), out bool Found);
            Assert.True(Found);
            // The admin account comes from the rows that the Login.sql script inserts.
            Assert.Equal(((byte)9, "admin", "admin@torvoza.test", 1), (Account.RoleId, Account.AccountName, Account.Email, Account.AccountId));
            Account = RequestAccount(World, 2, m => new NC_ACCOUNT_REQUEST_EMAIL("player@torvoza.test").Write(m), out Found);
            Assert.True(Found && Account.AccountName == "player");
            Account = RequestAccount(World, 3, m => new NC_ACCOUNT_REQUEST_ID(2).Write(m), out Found);
            Assert.True(Found && Account.Email == "player@torvoza.test");
            // Names and ids with no account answer "not found" rather than staying silent.
            RequestAccount(World, 1, m => new NC_ACCOUNT_REQUEST_NAME("nobody").Write(m), out Found);
            Assert.False(Found);
            RequestAccount(World, 3, m => new NC_ACCOUNT_REQUEST_ID(99).Write(m), out Found);
            Assert.False(Found);
        }

        [Fact]
        public void AccountPacketsFromAnUnauthenticatedLinkCloseIt()
        {
            using (var Stranger = new Peer(InternalPort))
            {
                // A lookup from an unauthenticated link closes it.
                Stranger.Send(3, 1, m => { m.Write(Guid.NewGuid()); new NC_ACCOUNT_REQUEST_NAME("admin").Write(m); });
                Assert.True(Stranger.IsClosed());
            }
            using (var Stranger = new Peer(InternalPort))
            {
                // An account sync from an unauthenticated link closes it too.
                Stranger.Send(3, 4, m => { m.Write(Guid.NewGuid()); new NC_ACCOUNT_SYNC { WorldId = 1 }.Write(m); });
                Assert.True(Stranger.IsClosed());
            }
        }

        [Fact]
        public void AccountSyncIsAnswered()
        {
            using Peer World = AuthenticatedWorld();
            World.Send(3, 4, m => { m.Write(Guid.NewGuid()); new NC_ACCOUNT_SYNC { WorldId = 1, SyncCount = 2 }.Write(m); });
            // An authenticated world's sync is answered with a frame whose header and type are
            // both 112.
            World.Receive(112, 112);
        }

        [Fact]
        public void LastLinkClosingEmptiesAReadyWorld()
        {
            using (ReadyWorld())
                Assert.True(Login.WaitFor("Worlds [1/1]"));
            Assert.True(Login.WaitFor("Empty WorldServer 1"), Login.Output);
            // The count is 2 because the constructor's wait already saw the first "[0/1]" title.
            Assert.True(Login.WaitFor("Title: TorvoZa LoginService Worlds [0/1]", 2));
        }
    }

    public class VersionTests
    {
        [Fact]
        public void VersionsAreAddedOnceAndLookedUpAfterReload()
        {
            string Dir = WorkDir.Create();
            // The login database manager points at a fresh Login.db before the version provider
            // loads from it.
            Assert.True(DB.AddManager(DatabaseType.Login, new DatabaseSection { Provider = "Microsoft.Data.Sqlite", ConnectionString = "Data Source=" + Path.Combine(Dir, "Login.db") }));
            Assert.True(VersionDataProvider.Initialize());
            var Date = new DateTime(2025, 3, 4, 5, 6, 7);
            Assert.True(VersionManager.AddVersion("ABCDEF0123", Date));
            // Two rows: the one from the schema script plus the one just added.
            Assert.Equal(2, DB.Select(DatabaseType.Login, "SELECT * FROM Versions").Count);
            Assert.True(VersionDataProvider.GetVersionByHash("ABCDEF0123", out VersionData Data));
            Assert.Equal(Date, Data.Date);
            // The same hash is refused even with another date.
            Assert.False(VersionManager.AddVersion("ABCDEF0123", Date.AddDays(1)));
            // This hash is refused here, yet accepted with the same date at the end once the
            // date's row is gone, so the refusal comes from the date being in use.
            Assert.False(VersionManager.AddVersion("FFFF", Date));
            // This hash is refused even though its date is unused.
            Assert.False(VersionManager.AddVersion("0C5E6A7F2B1D4E3A9F8C7B6A5D4E3F21", Date.AddDays(2)));
            // Removal by date removes the added row, and a date with no row gives false.
            Assert.True(VersionManager.RemoveVersion(Date));
            Assert.False(VersionManager.RemoveVersion(Date.AddYears(1)));
            Assert.Equal(1, DB.Select(DatabaseType.Login, "SELECT * FROM Versions").Count);
            // After removal, the hash is no longer found.
            Assert.False(VersionDataProvider.GetVersionByHash("ABCDEF0123", out Data));
            Assert.True(VersionManager.AddVersion("ABCDEF0123", Date));
            // Removal by hash is case-sensitive: the lowercase form matches nothing.
            Assert.False(VersionManager.RemoveVersion("abcdef0123"));
            Assert.True(VersionManager.RemoveVersion("ABCDEF0123"));
            Assert.True(VersionManager.AddVersion("FFFF", Date));
        }
    }
}
