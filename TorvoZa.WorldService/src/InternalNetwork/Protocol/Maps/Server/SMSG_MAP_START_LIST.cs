using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using System.Collections.Generic;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Server
{
	/// <summary>
	/// Packet to tell Zone to start List
	/// </summary>
	public sealed class SMSG_MAP_START_LIST : RequestServerPacket
	{
		//Map List
		public NC_MAP_LIST NC_PACKET;

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_START_LIST
		/// </summary>
		public SMSG_MAP_START_LIST() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_START_LIST)
		{
		}

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_START_LIST
		/// </summary>
		/// <param name="Starting">The Starting List</param>
		public SMSG_MAP_START_LIST(List<NC_MAP> Starting) : this()
		{
			NC_PACKET = new NC_MAP_LIST(Starting);
		}

		public override void Write()
		{
			base.Write();
			NC_PACKET.Write(Writer);
		}
	}
}
