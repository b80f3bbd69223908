/*
 * Runs the world service as a separate process and checks how it links to a login, either beside a
 * real login process or with the test holding the login's internal port and answering the
 * handshake itself through FakeLogin. In the faked case, the listener must be started before the
 * world process so that the world's outgoing connection is accepted, and it is stopped in finally
 * so later tests can bind the port again. Each test keeps its processes in Login and World, and
 * Dispose ends whichever ones were started.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.Protocol.Internal.World;
using Xunit;

namespace TorvoZa.Tests
{
    /// <summary>
    /// The world service as a program, linked to the real login service or to a login played by
    /// the test on the login's internal port.
    /// </summary>
    public sealed class WorldServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own working directory
        /// shared by its login and world processes.
        /// </summary>
        private readonly string Dir = WorkDir.Create();
        /// <summary>
        /// Both stay null until a test starts them, which is why Dispose uses the null-conditional
        /// call.
        /// </summary>
        private ServiceProcess Login, World;

        public void Dispose()
        {
            World?.Dispose();
            Login?.Dispose();
        }

        /// <summary>Plays the login up to WORLD_READY with the given id and region; returns the link.</summary>
        private Peer FakeLogin(TcpListener Listener, byte Id, byte Region, out byte AuthWorldId)
        {
            // Blocks until the world process connects, so a world that never connects stalls the
            // test here.
            var Link = new Peer(Listener.AcceptTcpClient());
            // The auth packet carries the world id byte first and the password structure after it,
            // and the id is handed back to the caller.
            PacketReader Auth = Link.Receive(1, 1);
            Assert.True(Auth.Read(out AuthWorldId));
            var Password = new NC_CONNECTION_AUTH();
            Assert.True(Password.Read(Auth) && Password.Password == LoginServiceTests.Password);
            Link.Send(1, 2, m => new NC_CONNECTION_AUTH_CHALLENGE(77).Write(m));
            // The world's answer on the same opcode must be read before WORLD_READY is sent,
            // keeping the exchange in step.
            Link.Send(2, 1, m => new NC_WORLD_START(2).Write(m));
            Link.Receive(2, 1);
            // Port 9110 is where the world then accepts game clients, which
            // GameClientsAreCountedInTheWorldSync connects to.
            Link.Send(2, 2, m => new NC_WORLD_READY { Id = Id, Port = 9110, IP = "127.0.0.1", RegionId = Region }.Write(m));
            return Link;
        }

        [Fact]
        public void StartConnectsAndAuthenticatesWithTheWorldIdArgument()
        {
            var Listener = new TcpListener(IPAddress.Loopback, LoginServiceTests.InternalPort);
            Listener.Start();
            try
            {
                // The "7" argument must come back as the world id in the auth packet.
                World = ServiceProcess.World(Dir, "7");
                using Peer Link = FakeLogin(Listener, 7, 2, out byte WorldId);
                Assert.Equal(7, WorldId);
                Assert.True(World.WaitFor("WorldServer Startup Success!"), World.Output);
            }
            finally { Listener.Stop(); }
        }

        [Fact]
        public void BadWorldArgumentEndsTheProgram()
        {
            // A non-numeric world argument must make the process exit and log the parse failure.
            World = ServiceProcess.World(Dir, "world");
            Assert.True(World.WaitForExit() && World.WaitFor("Failed to Parse World Argument"), World.Output);
        }

        [Fact]
        public void LinksWithTheLoginAndSyncsWhileReady()
        {
            Login = ServiceProcess.Login(Dir);
            // The login must be up with no worlds linked before the world starts, so the count can
            // be seen going from 0 to 1.
            Assert.True(Login.WaitFor("Worlds [0/1]"));
            World = ServiceProcess.World(Dir);
            Assert.True(World.WaitFor("WorldServer Startup Success!"), World.Output);
            Assert.True(Login.WaitFor("Title: TorvoZa LoginService Worlds [1/1]"), Login.Output);
            // Asks for the sync line repeatedly within a longer wait, so the link has to stay up
            // and keep syncing.
            Assert.True(Login.WaitFor("CMSG_WORLD_SYNC -> CH02Handler.CMSG_WORLD_SYNC", 2, 15000), Login.Output);
            Assert.True(Login.WaitFor("Update WorldServer Status Good", 3), Login.Output);
            Assert.Equal(0, Login.CountOf("Empty WorldServer"));
        }

        [Fact]
        public void ReconnectsAndIsStartedAgainAfterTheLoginRestarts()
        {
            Login = ServiceProcess.Login(Dir);
            World = ServiceProcess.World(Dir);
            Assert.True(World.WaitFor("WorldServer Startup Success!"), World.Output);
            // Killing the login drops the link, and the world must authenticate again against the
            // new login process.
            Login.Dispose();
            Login = ServiceProcess.Login(Dir);
            Assert.True(World.WaitFor("CMSG_CONNECTION_AUTH_CHALLENGE -> CH01Handler", 2), World.Output);
            Assert.True(Login.WaitFor("Title: TorvoZa LoginService Worlds [1/1]"), Login.Output);
            Assert.True(Login.WaitFor("Update WorldServer Status Good", 2, 15000), Login.Output);
        }

        /// <summary>
        /// A world started without an argument accepts id 1 in region 2 (see
        /// GameClientsAreCountedInTheWorldSync), so (5, 2) changes only the id and (1, 1) changes
        /// only the region.
        /// </summary>
        [Theory]
        [InlineData(5, 2)]
        [InlineData(1, 1)]
        public void WorldReadyForAnotherWorldOrRegionClosesTheWorld(byte Id, byte Region)
        {
            var Listener = new TcpListener(IPAddress.Loopback, LoginServiceTests.InternalPort);
            Listener.Start();
            try
            {
                World = ServiceProcess.World(Dir);
                using Peer Link = FakeLogin(Listener, Id, Region, out _);
                // The world must exit without ever logging a successful startup.
                Assert.True(World.WaitForExit(), World.Output);
                Assert.Equal(0, World.CountOf("Startup Success"));
            }
            finally { Listener.Stop(); }
        }

        [Fact]
        public void GameClientsAreCountedInTheWorldSync()
        {
            var Listener = new TcpListener(IPAddress.Loopback, LoginServiceTests.InternalPort);
            Listener.Start();
            try
            {
                World = ServiceProcess.World(Dir);
                using Peer Link = FakeLogin(Listener, 1, 2, out _);
                Assert.True(World.WaitFor("WorldServer Startup Success!"));
                // One client on the announced game port must show up in the world's own count and
                // in the next sync it sends to the login.
                using var Client = new Peer(9110);
                Assert.True(World.WaitFor("Online [1]"), World.Output);
                var Sync = new NC_WORLD_SYNC();
                // The sync travels from the world to the login on opcode 2/3.
                Assert.True(Sync.Read(Link.Receive(2, 3)));
                Assert.Equal(1, Sync.NowPlayers);
            }
            finally { Listener.Stop(); }
        }
    }
}
