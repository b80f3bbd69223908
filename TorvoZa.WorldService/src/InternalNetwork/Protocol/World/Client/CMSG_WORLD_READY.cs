using TorvoZa.Protocol.Internal.World;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.World.Client
{
	/// <summary>
	/// Client Packet for World Ready
	/// </summary>
	public sealed class CMSG_WORLD_READY : InternalClientPacket
	{
		/// <summary>
		/// Struct For reading it
		/// </summary>
		NC_WORLD_READY Ready;

		/// <summary>
		/// Id of World
		/// </summary>
		public byte Id => this.Ready.Id;

		/// <summary>
		/// Port Of World
		/// </summary>
		public int Port => this.Ready.Port;

		/// <summary>
		/// IP of World
		/// </summary>
		public string IP => this.Ready.IP;

		/// <summary>
		/// RegionID of World
		/// </summary>
		public byte RegionId => this.Ready.RegionId;

		/// <summary>
		/// Creates a New Instance of CMSG_WORLD_READY
		/// </summary>
		public CMSG_WORLD_READY() : base(Opcode.WORLD, WORLD_PROTOCOL.CMSG_WORLD_READY, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a New Instance of CMSG_WORLD_READY
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_WORLD_READY(byte[] Buffer) : base(Buffer, null)
		{
			Ready = new NC_WORLD_READY();
		}

		public override bool Read()
		{
			return Ready.Read(Reader);
		}
	}
}
