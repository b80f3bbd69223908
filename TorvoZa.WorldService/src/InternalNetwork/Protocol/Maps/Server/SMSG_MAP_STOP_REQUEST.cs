using TorvoZa.Networking.Data.Event;
using TorvoZa.Protocol.Internal.Maps;
using TorvoZa.WorldService.Config;
using TorvoZa.WorldService.InternalNetwork.Handlers.Server;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Maps.Server
{
	/// <summary>
	/// Requests the Zone to Stop a Map
	/// </summary>
	public sealed class SMSG_MAP_STOP_REQUEST : RequestServerPacket
	{
		//Information about the Map that should be Stopped
		public NC_MAP NC_PACKET;

		/// <summary>
		/// Creates a new Instance of SMSG_MAP_STOP_REQUEST
		/// </summary>
		public SMSG_MAP_STOP_REQUEST(ushort MapId, ushort InstanceId) : base(Opcode.MAPS, MAP_PROTOCOL.MAPS_SMSG_MAP_STOP_REQUEST)
		{
			NC_PACKET = new NC_MAP(MapId, InstanceId);
			OnRequestComplete += SH53Handler.SMSG_MAP_STOP_REQUEST_OnComplete;
			OnRequestFailed += SH53Handler.SMSG_MAP_STOP_REQUEST_OnFailed;
		}

		public override void Write()
		{
			base.Write();
			NC_PACKET.Write(Writer);
		}
	}
}
