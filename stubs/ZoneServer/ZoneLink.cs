// Stands in for a zone server, a separate game-server program this project does not hold: its link
// to the world's zone port. It prints what the world sends and answers the world's requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TorvoZa.Networking;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Networking.Sessions;
using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.Protocol.Internal.Zone;
using TorvoZa.WorldService.Config;

namespace TorvoZa.ZoneServer
{
    public sealed class ZoneLink : SessionBase
    {
        private readonly byte ZoneId;
        private readonly ZoneConfiguration Configuration;
        private Timer SyncTimer;

        /// <summary>Answer the world's map start and stop requests with the FAILED packets.</summary>
        public bool Fail { get; set; }

        public ZoneLink(byte ZoneId, ZoneConfiguration Configuration, Socket pSocket) : base(Configuration.Region, pSocket)
        {
            this.ZoneId = ZoneId;
            this.Configuration = Configuration;
        }

        /// <summary>Sends [header][type] and the payload, and prints the line Text.</summary>
        public void Send(string Text, byte Header, ushort Type, Action<PacketWriter> Payload = null)
        {
            PacketWriter Writer = new PacketWriter();
            Writer.Write(Header);
            Writer.Write(Type);
            Payload?.Invoke(Writer);
            Console.WriteLine($"SEND {Text}");
            SendBuffer(Writer.ToArray());
        }

        protected override void OnStart()
        {
            NC_CONNECTION_AUTH Auth = new NC_CONNECTION_AUTH(Configuration.ConnectToInfo.Password);
            Send($"CMSG_CONNECTION_AUTH ZoneId={ZoneId}", Opcode.CONNECTION, CONNECT_PROTOCOL.CMSG_CONNECTION_AUTH, W => { W.Write(ZoneId); Auth.Write(W); });
        }

        protected override void HandleBuffer(byte[] Body)
        {
            PacketReader Reader = new PacketReader(Body);
            if (!Reader.Read(out byte Header) || !Reader.Read(out ushort Type) || !Handle(Header, Type, Reader))
                Console.WriteLine($"RECV packet not decoded: {Body.Length} bytes {Convert.ToHexString(Body)}");
        }

        private static string Text(NC_MAP_ZONE Map) => $"ZoneId={Map.ZoneId} MapId={Map.MapId} InstanceId={Map.InstanceId}";

        private static string Text(IEnumerable<NC_MAP_ZONE> Maps) => $"Count={Maps.Count()} [{string.Join("; ", Maps.Select(Text))}]";

        private bool Handle(byte Header, ushort Type, PacketReader Reader)
        {
            Guid Id;
            switch ((Header, Type))
            {
                case (Opcode.CONNECTION, CONNECT_PROTOCOL.SMSG_CONNECTION_AUTH_CHALLENGE):
                    NC_CONNECTION_AUTH_CHALLENGE Challenge = new NC_CONNECTION_AUTH_CHALLENGE();
                    if (!Challenge.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_CONNECTION_AUTH_CHALLENGE SeedId={Challenge.SeedId}");
                    NC_ZONE_START Start = new NC_ZONE_START(Configuration.ConnectIP, (ushort)(Configuration.ConnectBasePort + ZoneId), (byte)Configuration.Region);
                    Send($"CMSG_ZONE_START Region={Start.RegionId} IP={Start.ConnectIP} Port={Start.ConnectPort}", Opcode.ZONE, ZONE_PROTOCOL.CMSG_ZONE_START, Start.Write);
                    return true;
                case (Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_WORLD_REGION):
                    if (!Reader.Read(out byte Region))
                        return false;
                    Console.WriteLine($"RECV SMSG_ZONE_WORLD_REGION Region={(ClientRegion)Region}");
                    return true;
                case (Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_READY):
                    Console.WriteLine("RECV SMSG_ZONE_READY");
                    Send("CMSG_ZONE_READY", Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_READY);
                    NC_ZONE_SYNC Sync = new NC_ZONE_SYNC(Configuration.MaxPlayers, 0);
                    SyncTimer ??= new Timer(_ => Send($"CMSG_ZONE_SYNC MaxPlayers={Sync.MaxPlayers} NowPlayers={Sync.NowPlayers}", Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_SYNC, Sync.Write), null, 0, Configuration.SyncInterval);
                    return true;
                case (Opcode.ZONE, ZONE_PROTOCOL.CMSG_ZONE_CONNECT_LIST):
                    NC_ZONE_CONNECT_LIST Zones = new NC_ZONE_CONNECT_LIST();
                    if (!Zones.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_ZONE_CONNECT_LIST Count={Zones.ZonePacketList.Count} [{string.Join("; ", Zones.ZonePacketList.Select(Z => $"ZoneId={Z.ZoneId} {Z.ConnectIP}:{Z.ConnectPort}"))}]");
                    return true;
                case (Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_STOP):
                    NC_ZONE_STOP Stop = new NC_ZONE_STOP();
                    if (!Stop.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_ZONE_STOP ZoneId={Stop.ZoneId}");
                    return true;
                case (Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_MAP_START_REQUEST):
                    NC_MAP_ZONE StartMap = new NC_MAP_ZONE();
                    if (!Reader.Read(out Id) || !StartMap.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_MAP_START_REQUEST Id={Id} {Text(StartMap)}");
                    NC_MAP_ZONE Started = new NC_MAP_ZONE(ZoneId, StartMap.MapId, StartMap.InstanceId);
                    bool StartFail = Fail;
                    Send($"{(StartFail ? "CMSG_MAP_START_FAILED" : "CMSG_MAP_START_RESPONSE")} Id={Id} {Text(Started)}", Opcode.MAPS,
                        StartFail ? MAP_PROTOCOL.MAPS_CMSG_MAP_START_FAILED : MAP_PROTOCOL.MAPS_CMSG_MAP_START_RESPONSE, W => { W.Write(Id); Started.Write(W); });
                    return true;
                // The world sends its SMSG_MAP_LIST_START_REQUEST with this type.
                case (Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_START_REQUEST):
                    NC_MAP_ZONE_LIST StartList = new NC_MAP_ZONE_LIST();
                    if (!Reader.Read(out Id) || !StartList.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_MAP_LIST_START_REQUEST Id={Id} {Text(StartList.PacketMaps)}");
                    NC_MAP_ZONE_LIST StartedList = new NC_MAP_ZONE_LIST(StartList.PacketMaps.Select(M => new NC_MAP_ZONE(ZoneId, M.MapId, M.InstanceId)).ToList());
                    Send($"CMSG_MAP_LIST_START_RESPONSE Id={Id} {Text(StartedList.PacketMaps)}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_START_RESPONSE, W => { W.Write(Id); StartedList.Write(W); });
                    return true;
                case (Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_MAP_STOP_REQUEST):
                    NC_MAP StopMap = new NC_MAP();
                    if (!Reader.Read(out Id) || !StopMap.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_MAP_STOP_REQUEST Id={Id} MapId={StopMap.MapId} InstanceId={StopMap.InstanceId}");
                    if (Fail)
                    {
                        NC_MAP_ZONE NotStopped = new NC_MAP_ZONE(ZoneId, StopMap.MapId, StopMap.InstanceId);
                        Send($"CMSG_MAP_STOP_FAILED Id={Id} {Text(NotStopped)}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_STOP_FAILED, W => { W.Write(Id); NotStopped.Write(W); });
                    }
                    else
                        Send($"CMSG_MAP_STOP_RESPONSE Id={Id} ZoneId={ZoneId} MapId={StopMap.MapId} InstanceId={StopMap.InstanceId}", Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_STOP_RESPONSE, W => { W.Write(Id); W.Write(ZoneId); StopMap.Write(W); });
                    return true;
                case (Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_MAP_LIST_RESPONSE):
                    NC_MAP_ZONE_LIST MapList = new NC_MAP_ZONE_LIST();
                    if (!Reader.Read(out Id) || !MapList.Read(Reader))
                        return false;
                    Console.WriteLine($"RECV SMSG_MAP_LIST_RESPONSE Id={Id} {Text(MapList.PacketMaps)}");
                    return true;
            }
            return false;
        }
    }
}
