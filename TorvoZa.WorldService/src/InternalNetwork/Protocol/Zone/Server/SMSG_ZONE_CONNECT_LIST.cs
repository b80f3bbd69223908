using TorvoZa.Protocol.Internal.Zone;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.Game.Zone;
using System;
using static TorvoZa.WorldService.Game.Zone.ZoneManager;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Zone.Server
{
	/// <summary>
	/// Send a Zone List for New Zones to connect with World
	/// </summary>
	public sealed class SMSG_ZONE_CONNECT_LIST : InternalServerPacket
	{
		//Struct to Send it
		private NC_ZONE_CONNECT_LIST NC_PACKET;

		/// <summary>
		/// Creates a New Zone List for Zones
		/// </summary>
		public SMSG_ZONE_CONNECT_LIST() : base(Opcode.ZONE, ZONE_PROTOCOL.CMSG_ZONE_CONNECT_LIST)
		{

			NC_PACKET = new NC_ZONE_CONNECT_LIST();
			Instance?.ZoneServerAction((Zone) =>
			{
				NC_PACKET.Add(new NC_ZONE_CONNECT_INFO(Zone.ZoneId, Zone.ConnectIP, Zone.ConnectPort));
			});
		}

		/// <summary>
		/// Writes the Buffer
		/// </summary>
		public override void Write()
		{
			NC_PACKET.Write(Writer);
		}
	}
}
