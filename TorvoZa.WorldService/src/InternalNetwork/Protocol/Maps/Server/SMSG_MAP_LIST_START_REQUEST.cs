using TorvoZa.Networking.Data.Event;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.Game.Maps;
using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
using System.Collections.Generic;
using System.Linq;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Server
{
	/// <summary>
	/// Start Map List Request For Zones
	/// </summary>
	public sealed class SMSG_MAP_LIST_START_REQUEST : RequestServerPacket
	{
		//Struct to use it
		NC_MAP_ZONE_LIST NC_LIST;

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_LIST_START_REQUEST
		/// </summary>
		/// <param name="MapList">The List of Maps that should be started</param>
		public SMSG_MAP_LIST_START_REQUEST(List<Map> MapList) : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_CMSG_MAP_LIST_START_REQUEST)
		{
			NC_LIST = new NC_MAP_ZONE_LIST(MapList.Select(m => new NC_MAP_ZONE(m.ZoneServer.ZoneId, m.FieldInfo.MapInfo.ID, m.InstanceId)).ToList());
			OnRequestComplete += SH53Handler.SMSG_MAP_LIST_START_REQUEST_OnComplete;
			OnRequestFailed += SH53Handler.SMSG_MAP_LIST_START_REQUEST_OnFail;
		}

		public override void Write()
		{
			base.Write();
			NC_LIST.Write(Writer);
		}
	}
}
