/*
 * Outgoing world packets built from the world's configuration. The ready packet copies id, port,
 * IP and region from WorldDataInfo; the start packet wraps a region id byte. Both Write only their
 * body.
 */
using TorvoZa.LoginService.Data.World;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Server;
using TorvoZa.LoginService.InternalNetwork.Protocol.World.Server;
using TorvoZa.Protocol.Internal.World;
using TorvoZa.Protocol.Realm;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.World.Server
{
    public sealed class SMSG_WORLD_READY : InternalServerPacket
    {
        NC_WORLD_READY Structure;
        public SMSG_WORLD_READY() : base((byte)HandleType.WORLD, (ushort)WorldHandlerClientOps.REALM_READY)
        {
            Structure = new NC_WORLD_READY();
        }

        /// <summary>
        /// Chains to the parameterless constructor so Structure exists before its fields are
        /// filled; Region is narrowed to a byte.
        /// </summary>
        public SMSG_WORLD_READY(WorldDataInfo Info) : this()
        {
            Structure.Id = Info.ID;
            Structure.Port = Info.Port;
            Structure.IP = Info.IP;
            Structure.RegionId = (byte)Info.Region;
        }
        public override void Write()
        {
            Structure.Write(Writer);
        }
    }

    public sealed class SMSG_WORLD_START : InternalServerPacket
    {
        NC_WORLD_START StartPacket;
        /// <summary>
        /// SH02Handler supplies Info.Region cast to byte.
        /// </summary>
        public SMSG_WORLD_START(byte RegionId) : base((byte)HandleType.WORLD, (ushort)WorldHandlerClientOps.REALM_START)
        {
            StartPacket = new NC_WORLD_START(RegionId);
        }

        public override void Write()
        {
            StartPacket.Write(Writer);
        }
    }
}
