using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Client
{
	/// <summary>
	/// Request to stop a Map
	/// </summary>
	public sealed class CMSG_MAP_STOP_REQUEST : InternalClientPacket
	{
		public ushort InstanceId;

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_STOP_REQUEST
		/// </summary>
		public CMSG_MAP_STOP_REQUEST() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_STOP_REQUEST, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a new Instance of CMSG_MAP_STOP_REQUEST
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_MAP_STOP_REQUEST(byte[] Buffer) : base(Buffer, null)
		{
		}

		public override bool Read()
		{
			return Reader.Read(ref InstanceId);
		}
	}
}
