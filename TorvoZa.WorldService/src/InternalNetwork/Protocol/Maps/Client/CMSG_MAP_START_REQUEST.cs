using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Request to start a Map
	/// </summary>
	public sealed class CMSG_MAP_START_REQUEST : InternalClientPacket
	{
		/// <summary>
		/// Map Id of Starting
		/// </summary>
		public ushort MapId;

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_START_REQUEST
		/// </summary>
		public CMSG_MAP_START_REQUEST() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_START_REQUEST, ClientRegion.International)
		{

		}

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_START_REQUEST
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_MAP_START_REQUEST(byte[] Buffer) : base(Buffer, null)
		{

		}

		public override bool Read()
		{
			return Reader.Read(ref this.MapId);
		}
	}
}
