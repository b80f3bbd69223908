/*
 * Incoming world packets, each pairing a packet class with a body read from the buffer. The ready
 * packet exposes the world's id, port, IP and region id. The start packet exposes its region id
 * cast to ClientRegion, which CH02Handler compares with the configured region. The sync packet
 * exposes the current player count that CH02Handler turns into a load status. Only the sync packet
 * reads the base fields before its body; the ready and start packets read the body alone.
 */
using TorvoZa.LoginService.InternalNetwork.Protocol.World.Server;
using TorvoZa.Protocol.Internal.World;
using TorvoZa.Protocol.Realm;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.World.Client
{
    public sealed class CMSG_WORLD_READY : InternalClientPacket
    {
        NC_WORLD_READY Structure;
        public byte Id { get => Structure.Id; }
        public int Port { get => Structure.Port; }
        public string IP { get => Structure.IP; }
        public byte RegionId { get => Structure.RegionId; }
        public CMSG_WORLD_READY() :
            base((byte)HandleType.WORLD, (ushort)WorldHandlerClientOps.REALM_READY, ClientRegion.NONE)
        {
        }

        public CMSG_WORLD_READY(byte[] Buffer) :
           base(Buffer)
        {
            Structure = new NC_WORLD_READY();
        }
        public override bool Read()
        {
            return Structure.Read(Reader);
        }
    }

    public sealed class CMSG_WORLD_START : InternalClientPacket
    {
        NC_WORLD_START StartPacket;
        /// <summary>
        /// A byte outside the named ClientRegion values still casts, and then fails the region
        /// comparison in CH02Handler.
        /// </summary>
        public ClientRegion WorldRegion { get => (ClientRegion)StartPacket.RegionId; }
        public CMSG_WORLD_START() :
           base((byte)HandleType.WORLD, (ushort)WorldHandlerClientOps.REALM_START, ClientRegion.NONE)
        {
        }

        public CMSG_WORLD_START(byte[] Buffer) :
           base(Buffer)
        {
            StartPacket = new NC_WORLD_START();
        }

        public override bool Read()
        {
            return StartPacket.Read(Reader);
        }
    }

    public sealed class CMSG_WORLD_SYNC : InternalClientPacket
    {
        NC_WORLD_SYNC SyncPacket;
        public int NowPlayers { get => SyncPacket.NowPlayers; }
        public CMSG_WORLD_SYNC() : base((byte)HandleType.WORLD, (ushort)WorldHandlerClientOps.REALM_SYNC, ClientRegion.NONE)
        {
        }

        public CMSG_WORLD_SYNC(byte[] buffer) : base(buffer)
        {
            SyncPacket = new NC_WORLD_SYNC();
        }

        public override bool Read()
        {
            return base.Read() && SyncPacket.Read(Reader);
        }
    }

}
