using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Client
{
	/// <summary>
	/// Client Packet for MSG_ZONE_READY
	/// </summary>
	public sealed class CMSG_ZONE_READY : InternalClientPacket
	{
		/// <summary>
		/// Creates a new instance of CMSG_ZONE_READY
		/// </summary>
		public CMSG_ZONE_READY() : base(Opcode.ZONE, ZONE_PROTOCOL.SMSG_ZONE_READY, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a new instance of CMSG_ZONE_READY
		/// </summary>
		/// <param name="pBuffer">Buffer of Struct</param>
		public CMSG_ZONE_READY(byte[] pBuffer) : base(pBuffer, null)
		{
		}
	}
}
