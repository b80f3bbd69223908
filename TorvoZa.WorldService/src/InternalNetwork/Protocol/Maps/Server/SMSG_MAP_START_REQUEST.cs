using TorvoZa.Networking.Data.Event;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.Providers.Maps;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.InternalNetwork.Handlers.Server;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Server
{
	/// <summary>
	/// Requestet by World to start a Map
	/// </summary>
	public sealed class SMSG_MAP_START_REQUEST : RequestServerPacket
	{
		/// <summary>
		/// Information For Zone for Starting the Map
		/// </summary>
		public NC_MAP_ZONE NC_PACKET;

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_START_REQUEST
		/// </summary>
		public SMSG_MAP_START_REQUEST() : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_MAP_START_REQUEST)
		{
		}

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_START_REQUEST
		/// </summary>
		/// <param name="FieldInfo">The MapInfo for starting</param>
		/// <param name="InstanceId">InstanceId for starting</param>
		public SMSG_MAP_START_REQUEST(FieldInfo FieldInfo, ushort InstanceId) : this()
		{
			this.NC_PACKET = new NC_MAP_ZONE(FieldInfo.ZoneID, FieldInfo.MapInfo.ID, InstanceId);
			OnRequestComplete += SH53Handler.SMSG_MAP_START_REQUEST_OnRequestComplete;
			OnRequestFailed += SH53Handler.SMSG_MAP_START_REQUEST_OnRequestFailed;
		}

		public override void Write()
		{
			base.Write();
			NC_PACKET.Write(Writer);
		}
	}
}
