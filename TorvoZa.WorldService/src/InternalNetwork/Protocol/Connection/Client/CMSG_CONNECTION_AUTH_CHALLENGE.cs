using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Connection.Client
{
	/// <summary>
	/// Client Packet for Zone Auth Challenge
	/// </summary>
	public sealed class CMSG_CONNECTION_AUTH_CHALLENGE : InternalClientPacket
	{
		/// <summary>
		/// Information about Challenge
		/// </summary>
		public NC_CONNECTION_AUTH_CHALLENGE Challenge { get; }

		/// <summary>
		/// Creates a New Instance of CMSG_CONNECTION_AUTH_CHALLENGE
		/// </summary>
		public CMSG_CONNECTION_AUTH_CHALLENGE() : base(Opcode.CONNECTION, CONNECT_PROTOCOL.CMSG_CONNECTION_AUTH_CHALLENGE, ClientRegion.International)
		{
		}

		/// <summary>
		/// Creates a New Instance of CMSG_CONNECTION_AUTH_CHALLENGE
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_CONNECTION_AUTH_CHALLENGE(byte[] Buffer) : base(Buffer, null)
		{
			Challenge = new NC_CONNECTION_AUTH_CHALLENGE();
		}

		public override bool Read() => Challenge.Read(Reader);
	}
}
