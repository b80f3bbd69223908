// Stands in for a zone server, a separate game-server program this project does not hold: it links to
// the world's zone port as zone <zoneId> and sends the map requests typed on its console.
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.Utils.Config;
using TorvoZa.WorldService.Config;

namespace TorvoZa.ZoneServer
{
    public static class Program
    {
        private const string Usage = "Commands: start <mapId> | startlist <mapId> <mapId>... | stop <instanceId> | list | fail on|off | quit";

        public static int Main(string[] Args)
        {
            if (Args.Length != 1 || !byte.TryParse(Args[0], out byte ZoneId))
            {
                Console.WriteLine("Usage: ZoneServer <zoneId>");
                return 1;
            }
            if (!ConfigurationFile.Load(ZoneConfiguration.FileName, out ZoneConfiguration Configuration))
                return 1;

            Socket pSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                pSocket.Connect(Configuration.ConnectToInfo.IP, Configuration.ConnectToInfo.Port);
            }
            catch (SocketException Exc)
            {
                Console.WriteLine($"Cannot connect to the world at {Configuration.ConnectToInfo.IP}:{Configuration.ConnectToInfo.Port}: {Exc.Message}");
                return 1;
            }
            ZoneLink Link = new ZoneLink(ZoneId, Configuration, pSocket);
            Link.OnClose += (Sender, Closed) =>
            {
                Console.WriteLine("Link to the world closed");
                Environment.Exit(0);
            };
            Console.WriteLine($"Zone {ZoneId} connected to the world at {Configuration.ConnectToInfo.IP}:{Configuration.ConnectToInfo.Port}");
            Link.Start();

            string Line;
            while ((Line = Console.ReadLine()) != null)
            {
                string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                bool IdsOnly = Words.Length > 1 && Words.Skip(1).All(W => ushort.TryParse(W, out _));
                ushort[] Ids = IdsOnly ? Words.Skip(1).Select(ushort.Parse).ToArray() : null;
                switch (Words.FirstOrDefault()?.ToLowerInvariant())
                {
                    case "start" when IdsOnly && Ids.Length == 1:
                        Link.Send($"CMSG_MAP_START_REQUEST MapId={Ids[0]}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_START_REQUEST, W => W.Write(Ids[0]));
                        break;
                    case "startlist" when IdsOnly:
                        NC_MAP_LIST List = new NC_MAP_LIST(Ids.Select(MapId => new NC_MAP(MapId, 0)).ToList());
                        Link.Send($"CMSG_MAP_LIST_START_REQUEST MapIds={string.Join(",", Ids)}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_START_REQUEST, List.Write);
                        break;
                    case "stop" when IdsOnly && Ids.Length == 1:
                        Link.Send($"CMSG_MAP_STOP_REQUEST InstanceId={Ids[0]}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_STOP_REQUEST, W => W.Write(Ids[0]));
                        break;
                    case "list" when Words.Length == 1:
                        Guid RequestId = Guid.NewGuid();
                        Link.Send($"CMSG_MAP_LIST_REQUEST Id={RequestId}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_REQUEST, W => W.Write(RequestId));
                        break;
                    case "fail" when Words.Length == 2 && (Words[1] == "on" || Words[1] == "off"):
                        Link.Fail = Words[1] == "on";
                        Console.WriteLine($"Fail answers {Words[1]}");
                        break;
                    case "quit":
                        Link.Dispose();
                        break;
                    case null:
                        break;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            // End of input: no more commands, the link stays until the process is killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
