using TorvoZa.Protocol.Internal.Zone;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Client
{
	/// <summary>
	/// Client Packet for MSG_ZONE_SYNC
	/// </summary>
	public sealed class CMSG_ZONE_SYNC : InternalClientPacket
	{
		public NC_ZONE_SYNC SyncPacket { get; }

		/// <summary>
		/// Creates a new instance of CMSG_ZONE_SYNC
		/// </summary>
		public CMSG_ZONE_SYNC() : base(Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_SYNC, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a new instance of CMSG_ZONE_SYNC
		/// </summary>
		/// <param name="pBuffer">Buffer of Struct</param>
		public CMSG_ZONE_SYNC(byte[] pBuffer) : base(pBuffer, null)
		{
			SyncPacket = new NC_ZONE_SYNC();
		}

		public override bool Read()
		{
			return SyncPacket.Read(Reader);
		}
	}
}
