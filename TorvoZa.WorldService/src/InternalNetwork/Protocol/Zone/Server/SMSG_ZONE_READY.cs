using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Server
{
	/// <summary>
	/// Sends that PAcket when Zone is good to connect
	/// </summary>
	public sealed class SMSG_ZONE_READY : InternalServerPacket
	{
		//Nothing todo here, because its just the opcode

		/// <summary>
		/// Creates a New MSG_ZONE_READY
		/// </summary>
		public SMSG_ZONE_READY() : base(Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_READY)
		{
		}
	}
}
