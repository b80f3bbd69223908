using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.Game.Maps;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Server
{
	public sealed class SMSG_MAP_LIST_RESPONSE : RequestServerPacket
	{
		private NC_MAP_ZONE_LIST NC_PACKET;

		/// <summary>
		/// Creates a New Instance of SMSG_MAP_LIST_RESPONSE
		/// </summary>
		public SMSG_MAP_LIST_RESPONSE() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_MAP_LIST_RESPONSE)
		{
		}

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_LIST_RESPONSE
		/// </summary>
		/// <param name="Id">Id of RequestPacket</param>
		/// <param name="MapList">List of maps started</param>
		public SMSG_MAP_LIST_RESPONSE(Guid Id, List<Map> MapList) : this()
		{
			this.Id = Id;

			NC_PACKET = new NC_MAP_ZONE_LIST(MapList.Select(m => new NC_MAP_ZONE(m.ZoneServer.ZoneId, m.FieldInfo.MapInfo.ID, m.InstanceId)).ToList());
		}

		public override void Write()
		{
			base.Write();
			NC_PACKET.Write(Writer);
		}
	}
}
