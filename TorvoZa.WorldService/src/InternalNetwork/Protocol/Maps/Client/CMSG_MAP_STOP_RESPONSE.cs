using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Response Packet for Map Stop
	/// </summary>
	public sealed class CMSG_MAP_STOP_RESPONSE : RequestClientPacket, IRequestAnswerClientPacket
	{
		/// <summary>
		/// Map Information
		/// </summary>
		public NC_MAP NC_PACKET { get; }

		//Zone Id of Packet
		byte _ZoneId;

		/// <summary>
		/// Zone Id of Packet
		/// </summary>
		public byte ZoneId => _ZoneId;

		/// <summary>
		/// Creates an Instance of CMSG_MAP_STOP_RESPONSE
		/// </summary>
		public CMSG_MAP_STOP_RESPONSE() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_STOP_RESPONSE, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates an Instance of CMSG_MAP_STOP_RESPONSE
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_MAP_STOP_RESPONSE(byte[] Buffer) : base(Buffer)
		{
			NC_PACKET = new NC_MAP();
		}

		public override bool Read()
		{
			return (base.Read() && Reader.Read(ref _ZoneId) && NC_PACKET.Read(Reader));
		}
	}
}
