using TorvoZa.Protocol.Internal.World;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.World.Server
{
	/// <summary>
	/// Start Packet for World to Sync Start
	/// </summary>
	public sealed class SMSG_WORLD_START : InternalServerPacket
	{
		//Struct Information for StartPacket
		NC_WORLD_START StartPacket;

        /// <summary>
        /// Creates a new instance of SMSG_WORLD_START
        /// </summary>
		public SMSG_WORLD_START() : base(Opcode.WORLD, WORLD_PROTOCOL.CMSG_WORLD_START)
		{
			StartPacket = new NC_WORLD_START((byte)WorldConfiguration.Instance.ServerRegion);
        }

		/// <summary>
		/// Writes the Struct into the Writer
		/// </summary>
		public override void Write()
		{
			StartPacket.Write(Writer);
		}
	}
}
