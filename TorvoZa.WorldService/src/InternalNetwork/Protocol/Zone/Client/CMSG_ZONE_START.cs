using TorvoZa.Protocol.Internal.Zone;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Client
{
	/// <summary>
	/// Packet For Server To sync the Start List
	/// </summary>
	public sealed class CMSG_ZONE_START : InternalClientPacket
	{
		public NC_ZONE_START Info { get; }

		/// <summary>
		/// Creates a New Client Packet For Start
		/// </summary>
		public CMSG_ZONE_START() : base(Opcode.ZONE, ZONE_PROTOCOL.CMSG_ZONE_START, ClientRegion.International)
		{

		}

		/// <summary>
		/// Creates New Client Packet For Start
		/// </summary>
		/// <param name="pBuffer">Buffer of Packet</param>
		public CMSG_ZONE_START(byte[] pBuffer) : base(pBuffer, null)
		{
			Info = new NC_ZONE_START();
        }

		public override bool Read()
		{
            if (!Info.Read(Reader))
            {
                return false;
            }
            return true;
		}
		
	}
}
