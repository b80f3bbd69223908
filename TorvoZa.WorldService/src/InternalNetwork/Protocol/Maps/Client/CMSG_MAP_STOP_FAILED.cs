using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Response Packet if it Stopping for Map Failed
	/// </summary>
	public sealed class CMSG_MAP_STOP_FAILED : RequestClientPacket, IRequestAnswerClientPacket
	{
		/// <summary>
		/// Information about the Map
		/// </summary>
		public NC_MAP_ZONE NC_PACKET;

		/// <summary>
		/// Creates new Instance of CMSG_MAP_STOP_FAILED
		/// </summary>
		public CMSG_MAP_STOP_FAILED() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_STOP_FAILED, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_STOP_FAILED
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_MAP_STOP_FAILED(byte[] Buffer) : base(Buffer)
		{
			NC_PACKET = new NC_MAP_ZONE();
		}

		public override bool Read()
		{
			return (base.Read() && NC_PACKET.Read(Reader));
		}
	}
}
