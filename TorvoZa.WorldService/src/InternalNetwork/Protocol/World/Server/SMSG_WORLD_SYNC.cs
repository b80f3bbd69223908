using TorvoZa.Protocol.Internal.World;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.GameNetwork.Listening;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.World.Server
{
	/// <summary>
	/// Send this Packet when Sync is complete
	/// This packet tells on which Server is Ready to Accept connection
	/// </summary>
	public sealed class SMSG_WORLD_SYNC : InternalServerPacket
	{
		/// <summary>
		/// Struct to Send Ready Information
		/// </summary>
		NC_WORLD_SYNC Sync;

		/// <summary>
		/// Creates a new instance of SMSG_WORLD_SYNC
		/// </summary>
		public SMSG_WORLD_SYNC() : base(Opcode.WORLD, WORLD_PROTOCOL.SMSG_WORLD_SYNC)
        {
            Sync = new NC_WORLD_SYNC(WorldServer.Instance == null ? 0 : WorldServer.Instance.OnlineCount);
        }

		public override void Write()
		{
			Sync.Write(Writer);
		}
	}
}
