using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Response Packet For Map Start
	/// </summary>
	public sealed class CMSG_MAP_START_RESPONSE : RequestClientPacket, IRequestAnswerClientPacket
	{
		/// <summary>
		/// Information about the Started Map
		/// </summary>
		public NC_MAP_ZONE NC_PACKET;

		/// <summary>
		/// Creates a New Instance of CMSG_MAP_START_RESPONSE
		/// </summary>
		public CMSG_MAP_START_RESPONSE() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_START_RESPONSE, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_START_RESPONSE
		/// </summary>
		/// <param name="pBuffer">Buffer of Packets</param>
		public CMSG_MAP_START_RESPONSE(byte[] pBuffer) : base(pBuffer)
		{
			NC_PACKET = new NC_MAP_ZONE();
		}

		public override bool Read()
		{
			return (base.Read() && NC_PACKET.Read(Reader));
		}
	}
}
