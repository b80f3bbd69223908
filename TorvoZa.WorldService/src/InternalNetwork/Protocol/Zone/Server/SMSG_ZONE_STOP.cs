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
		/// <param name="ZoneId">Id of the stopped Zone</param>
		public SMSG_ZONE_STOP(byte ZoneId) : base(Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_STOP)
		{
			StopPacket = new NC_ZONE_STOP(ZoneId);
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
