using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.World;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.World.Client
{
	/// <summary>
	/// Start Packet For World when connected to World
	/// </summary>
	public sealed class CMSG_WORLD_START : InternalClientPacket
	{
		//Information about World
		NC_WORLD_START StartPacket;

		/// <summary>
		/// Connected World
		/// </summary>
		public ClientRegion WorldRegion => (ClientRegion)StartPacket.RegionId;

		/// <summary>
		/// Creates a New CMSG_WORLD_START
		/// </summary>
		public CMSG_WORLD_START() : base(Opcode.WORLD, WORLD_PROTOCOL.CMSG_WORLD_START, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a New CMSG_WORLD_START
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_WORLD_START(byte[] Buffer) : base(Buffer, null)
		{
			StartPacket = new NC_WORLD_START();
		}

		/// <summary>
		/// Reads the Struct from Memory
		/// </summary>
		public override bool Read()
		{
			return StartPacket.Read(Reader);
		}
	}
}
