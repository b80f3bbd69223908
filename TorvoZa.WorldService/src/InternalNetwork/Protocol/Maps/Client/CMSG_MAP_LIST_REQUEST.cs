using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Requests the MapList on the Zone
	/// </summary>
	public sealed class CMSG_MAP_LIST_REQUEST : RequestClientPacket
	{
		/// <summary>
		/// Creates a New Instance of CMSG_MAP_LIST_REQUEST
		/// </summary>
		public CMSG_MAP_LIST_REQUEST() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_REQUEST, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a New Instance of CMSG_MAP_LIST_REQUEST
		/// </summary>
		/// <param name="pBuffer">Buffer of Packet</param>
		public CMSG_MAP_LIST_REQUEST(byte[] pBuffer) : base(pBuffer)
		{

		}

		public override bool Read()
		{
			return base.Read();
		}
	}
}
