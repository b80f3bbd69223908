using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Response Packet for StartList From World
	/// </summary>
	public sealed class CMSG_MAP_LIST_START_RESPONSE : RequestClientPacket, IRequestAnswerClientPacket
	{
		public NC_MAP_ZONE_LIST NC_LIST;

		/// <summary>
		/// Creates a New Instance of CMSG_MAP_LIST_START_RESPONSE
		/// </summary>
		public CMSG_MAP_LIST_START_RESPONSE() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_START_RESPONSE, ClientRegion.International)
		{
			NC_LIST = new NC_MAP_ZONE_LIST();
		}

        /// <summary>
        /// Creates a New Instance of CMSG_MAP_LIST_START_RESPONSE
        /// </summary>
        /// <param name="Buffer">Buffer of Packet</param>
		public CMSG_MAP_LIST_START_RESPONSE(byte[] Buffer) : base(Buffer)
		{
			NC_LIST = new NC_MAP_ZONE_LIST();
		}

		public override bool Read()
		{
			return (base.Read() && NC_LIST.Read(Reader));
		}
	}
}
