/*
 * Starts services as child `dotnet` processes and collects their stdout and stderr lines in one
 * list that tests can wait on. It also makes temporary working folders whose SQLite Login.db is
 * built from the Login.sql script beside the tests, and it provides a TCP peer that sends and
 * receives length-prefixed frames. A test usually creates a folder, starts a ServiceProcess in it,
 * waits for an output line and then connects Peers to the service's ports. The assembly attribute
 * turns off xunit parallelization, so only one test at a time starts services and opens sockets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;
using TorvoZa.Networking.Data.Packet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorvoZa.Tests
{
    /// <summary>
    /// A service run as its own process from the test's output folder, in a working folder of its
    /// own (where its Login.db and any settings file that overrides the shipped one are put).
    /// </summary>
    public sealed class ServiceProcess : IDisposable
    {
        private readonly Process Process;
        /// <summary>
        /// Every line from both streams, in order of arrival. It also serves as the monitor: the
        /// output handlers pulse it and WaitFor waits on it, so every read and write happens under
        /// lock(Lines).
        /// </summary>
        private readonly List<string> Lines = new List<string>();
        /// <summary>
        /// A joined snapshot, used as the failure message in assertions so a failing test shows
        /// everything the service printed.
        /// </summary>
        public string Output { get { lock (Lines) return string.Join("\n", Lines); } }

        public ServiceProcess(string Program, string WorkDir, params string[] Args)
        {
            // Stdin is redirected so that Send can type console commands into the running service.
            var Info = new ProcessStartInfo("dotnet") { WorkingDirectory = WorkDir, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            // The program is the built dll in the test output folder, run through the dotnet host.
            // ArgumentList passes each item as its own argument.
            Info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, Program + ".dll"));
            foreach (string Arg in Args)
                Info.ArgumentList.Add(Arg);
            Process = Process.Start(Info);
            // A null Data marks the end of a stream and is skipped. PulseAll wakes every WaitFor
            // so each one can recount.
            Process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Lines) { Lines.Add(e.Data); Monitor.PulseAll(Lines); } };
            Process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Lines) { Lines.Add(e.Data); Monitor.PulseAll(Lines); } };
            // No output events fire until these calls, and the handlers are already attached, so
            // no line is lost.
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
        }

        public static ServiceProcess Login(string WorkDir) => new ServiceProcess("TorvoZa.LoginService", WorkDir);

        public static ServiceProcess World(string WorkDir, params string[] Args) => new ServiceProcess("TorvoZa.WorldService", WorkDir, Args);

        /// <summary>Waits for the Count-th output line that contains Text.</summary>
        public bool WaitFor(string Text, int Count = 1, int TimeoutMs = 20000)
        {
            // The deadline is fixed once, so being woken for lines that don't match never extends
            // the total wait.
            DateTime End = DateTime.Now.AddMilliseconds(TimeoutMs);
            lock (Lines)
            {
                // Lines printed before the call also count. For example, with Count = 2 and one
                // matching line already stored, one more matching line is enough.
                while (Lines.Count(m => m.Contains(Text)) < Count)
                {
                    TimeSpan Left = End - DateTime.Now;
                    // Monitor.Wait releases the lock while waiting and returns false on timeout.
                    // Checking Left first keeps a negative span from being passed to it.
                    if (Left <= TimeSpan.Zero || !Monitor.Wait(Lines, Left))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Counts at once, without waiting for more output.
        /// </summary>
        public int CountOf(string Text) { lock (Lines) return Lines.Count(m => m.Contains(Text)); }

        public void Send(string Line)
        {
            Process.StandardInput.WriteLine(Line);
            // The flush makes the command reach the service now rather than sit in the writer's
            // buffer.
            Process.StandardInput.Flush();
        }

        public bool WaitForExit(int TimeoutMs = 20000) => Process.WaitForExit(TimeoutMs);

        public void Dispose()
        {
            // Kill(true) ends the whole process tree. The wait that follows makes sure the service
            // is gone before the next test starts another one. A service that already exited is
            // left alone, so calling Dispose twice is harmless.
            if (!Process.HasExited)
            {
                Process.Kill(true);
                Process.WaitForExit();
            }
        }
    }

    public static class WorkDir
    {
        /// <summary>A new folder, with Login.db made from the shipped schema unless told otherwise.</summary>
        public static string Create(bool WithDatabase = true)
        {
            // A new uniquely named folder under the system temp path, so each service gets its own
            // database.
            string Dir = Directory.CreateTempSubdirectory("torvoza").FullName;
            if (WithDatabase)
            {
                // Opening the connection creates the database file if it does not exist yet.
                using var Connection = new SqliteConnection("Data Source=" + Path.Combine(Dir, "Login.db"));
                Connection.Open();
                using var Command = Connection.CreateCommand();
                // The entire script runs as a single command text, giving the shipped schema and
                // its rows.
                Command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Login.sql"));
                Command.ExecuteNonQuery();
            }
            return Dir;
        }
    }

    /// <summary>
    /// A peer on 127.0.0.1 speaking the services' frames: Int32 length, then
    /// [byte header][ushort type][payload].
    /// </summary>
    public sealed class Peer : IDisposable
    {
        private readonly TcpClient Client;
        private readonly NetworkStream Stream;

        public Peer(int Port, string LocalIP = "127.0.0.1")
        {
            Client = new TcpClient(new IPEndPoint(IPAddress.Parse(LocalIP), 0));
            Client.Connect("127.0.0.1", Port);
            Stream = Client.GetStream();
            // The read timeout keeps any receive from blocking forever. A timeout surfaces as an
            // exception instead of being treated as a closed link.
            Stream.ReadTimeout = 10000;
        }

        /// <summary>
        /// Wraps a connection the test accepted itself, for when the test plays the listening side.
        /// </summary>
        public Peer(TcpClient Accepted)
        {
            Client = Accepted;
            Stream = Client.GetStream();
            Stream.ReadTimeout = 10000;
        }

        public void SendBody(byte[] Body)
        {
            // The prefix counts only the body, not its own 4 bytes. For example, a header and type
            // with no payload give a 3-byte body and a prefix of 3.
            Stream.Write(BitConverter.GetBytes(Body.Length));
            Stream.Write(Body);
        }

        public void Send(byte Header, ushort Type, Action<PacketWriter> Payload = null)
        {
            var Writer = new PacketWriter();
            Writer.Write(Header);
            Writer.Write(Type);
            // The payload callback, if given, writes right after the 3-byte opcode.
            Payload?.Invoke(Writer);
            SendBody(Writer.ToArray());
        }

        /// <summary>The next frame's body, or null once the other side has closed.</summary>
        public byte[] ReceiveBody()
        {
            try
            {
                byte[] Length = new byte[4];
                Stream.ReadExactly(Length);
                // The length read from the prefix sizes the buffer as it stands.
                byte[] Body = new byte[BitConverter.ToInt32(Length)];
                Stream.ReadExactly(Body);
                return Body;
            }
            catch (EndOfStreamException) { return null; }
            catch (IOException Exc) when (Exc.InnerException is SocketException Socket && Socket.SocketErrorCode != SocketError.TimedOut) { return null; }
        }

        /// <summary>Skips frames until one with this opcode; its reader stands after the opcode.</summary>
        public PacketReader Receive(byte Header, ushort Type)
        {
            while (true)
            {
                byte[] Body = ReceiveBody();
                // If the link closes while waiting, the test fails with the opcode it expected.
                Assert.True(Body != null, $"closed before {Header}/{Type}");
                var Reader = new PacketReader(Body);
                // After header and type are read, the returned reader stands at the start of the
                // payload.
                Reader.Read(out byte ReadHeader);
                Reader.Read(out ushort ReadType);
                if (ReadHeader == Header && ReadType == Type)
                    return Reader;
            }
        }

        /// <summary>True when the other side closes the link, after any frames it still sends.</summary>
        public bool IsClosed()
        {
            // Frames are read and thrown away until the stream ends. This method never returns
            // false: a link that stays open makes the read time out and throw.
            while (true)
            {
                if (ReceiveBody() == null)
                    return true;
            }
        }

        public void Dispose() => Client.Dispose();
    }
}
