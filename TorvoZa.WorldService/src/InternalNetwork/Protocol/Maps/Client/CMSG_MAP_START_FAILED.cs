using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Request to tell World that it failed
	/// </summary>
	public sealed class CMSG_MAP_START_FAILED : RequestClientPacket, IRequestAnswerClientPacket
	{
		//Information about Maps
		public NC_MAP_ZONE NC_PACKET { get; }

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_START_FAILED
		/// </summary>
		public CMSG_MAP_START_FAILED() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_START_FAILED, ClientRegion.International)
		{

		}

		/// <summary>
		/// Creates a New Instance of CMSG_MAP_START_FAILED
		/// </summary>
		/// <param name="Buffer">Buffer of Packets</param>
		public CMSG_MAP_START_FAILED(byte[] Buffer) : base(Buffer)
		{
			NC_PACKET = new NC_MAP_ZONE();
		}

		public override bool Read()
		{
			return (base.Read() && NC_PACKET.Read(Reader));
		}
	}
}
