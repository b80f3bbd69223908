using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Server
{
	/// <summary>
	/// Sends the Region of the World to the Zone
	/// </summary>
	public sealed class SMSG_ZONE_WORLD_REGION : InternalServerPacket
	{
		//Region of World
		byte RegionId;

		/// <summary>
		/// Creates a New MSG_ZONE_WORLD_REGION
		/// </summary>
		public SMSG_ZONE_WORLD_REGION() : base(Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_WORLD_REGION)
		{
			RegionId = (byte)WorldConfiguration.Instance.ServerRegion;
		}

		/// <summary>
		/// Writes the Region Id into the Buffer
		/// </summary>
		public override void Write()
		{
			Writer.Write(RegionId);
		}
	}
}
