using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Connection.Client
{
	/// <summary>
	/// Packet of Authentication For Source
	/// </summary>
	public sealed class CMSG_CONNECTION_AUTH : InternalClientPacket
	{
		//Struct for Auth Packet
		NC_CONNECTION_AUTH AuthPacket;

		/// <summary>
		/// Password Of Authentication
		/// </summary>
		public string Password => AuthPacket.Password;

		//Id of Zone
		byte _ZoneId;

		/// <summary>
		/// Zone Id
		/// </summary>
		public byte ZoneId => _ZoneId;

		
		/// <summary>
		/// Creates a new instance of CMSG_CONNECTION_AUTH
		/// </summary>
		public CMSG_CONNECTION_AUTH() : base(Opcode.CONNECTION, CONNECT_PROTOCOL.CMSG_CONNECTION_AUTH, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a new instance of CMSG_CONNECTION_AUTH
		/// </summary>
		/// <param name="pBuffer">Buffer of Packet</param>
		public CMSG_CONNECTION_AUTH(byte[] pBuffer) : base(pBuffer, null)
		{
			AuthPacket = new NC_CONNECTION_AUTH();
		}
		public override bool Read()
		{
			if(!Reader.Read(ref _ZoneId) || !AuthPacket.Read(Reader))
			{
				return false;
			}

			return true;
		}
	}
}
