using TorvoZa.Protocol.Internal.Zone;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Server
{
	/// <summary>
	/// Sends to Zone if there is a Stop
	/// </summary>
	public sealed class SMSG_ZONE_STOP : InternalServerPacket
	{
		//Use a Struct for it 
		private NC_ZONE_STOP StopPacket;

		/// <summary>
		/// Creates a New SMSG_ZONE_STOP
		/// </summary>
		/// <param name="StopId">Id of Stopping Reason</param>
		public SMSG_ZONE_STOP(byte StopId) : base(Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_STOP)
		{
			StopPacket = new NC_ZONE_STOP(StopId);
		}

		/// <summary>
		/// Writes the Content into the buffer
		/// </summary>
		public override void Write()
		{
			StopPacket.Write(Writer);
		}
	}
}
