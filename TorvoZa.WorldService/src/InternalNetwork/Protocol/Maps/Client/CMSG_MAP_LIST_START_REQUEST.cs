using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Request to Parse MAPLIST
	/// </summary>
	public sealed class CMSG_MAP_LIST_START_REQUEST : InternalClientPacket
	{
		public NC_MAP_LIST NC_LIST;

		/// <summary>
		/// Creates a New Instance of CMSG_MAP_LIST_START_REQUEST
		/// </summary>
		public CMSG_MAP_LIST_START_REQUEST() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_START_REQUEST, ClientRegion.International)
		{

		}

		/// <summary>
		/// Creates a New Instance of CMSG_MAP_LIST_START_REQUEST
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_MAP_LIST_START_REQUEST(byte[] Buffer) : base(Buffer, null)
		{
			NC_LIST = new NC_MAP_LIST();
		}

		public override bool Read()
		{
			return NC_LIST.Read(Reader);
		}
	}
}
