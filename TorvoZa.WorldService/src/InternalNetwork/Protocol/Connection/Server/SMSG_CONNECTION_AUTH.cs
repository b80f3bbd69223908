using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Connection.Server
{
	/// <summary>
	/// Packet for Source Authentication From Zones and World
	/// Zones-World
	/// </summary>
	public sealed class SMSG_CONNECTION_AUTH : InternalServerPacket
	{
		//Struct of Packet
		NC_CONNECTION_AUTH AuthStruct;

		/// <summary>
		/// World Id
		/// </summary>
		public byte WorldID { get; set; }

		/// <summary>
		/// Creates a New instance of SMSG_CONNECTION_AUTH
		/// </summary>
		public SMSG_CONNECTION_AUTH() : base(Opcode.CONNECTION, CONNECT_PROTOCOL.SMSG_CONNECTION_AUTH)
		{
			this.AuthStruct = new NC_CONNECTION_AUTH(WorldConfiguration.Instance.ConnectToInfo.Password);
		}

		/// <summary>
		/// Writes the World Id and the AuthStruct
		/// </summary>
		public override void Write()
		{
			Writer.Write(WorldConfiguration.Instance.ServerInfo.WorldID);
			AuthStruct.Write(Writer);
		}
	}
}
