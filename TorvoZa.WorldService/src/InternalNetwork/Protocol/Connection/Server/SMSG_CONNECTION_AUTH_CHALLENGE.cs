using TorvoZa.Protocol.Internal.Connection;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Connection.Server
{
	/// <summary>
	/// Sends a Auth Challenge to Source
	/// </summary>
	public sealed class SMSG_CONNECTION_AUTH_CHALLENGE : InternalServerPacket
	{
		//Struct for Challenge
		NC_CONNECTION_AUTH_CHALLENGE Challenge;

		/// <summary>
		/// Creates an instance of SMSG_CONNECTION_CHALLENGE
		/// </summary>
		public SMSG_CONNECTION_AUTH_CHALLENGE(uint SeedId) : base(Opcode.CONNECTION, CONNECT_PROTOCOL.SMSG_CONNECTION_AUTH_CHALLENGE)
		{
			Challenge = new NC_CONNECTION_AUTH_CHALLENGE(SeedId);
		}

		/// <summary>
		/// Writes the Challenge into a Buffer
		/// </summary>
		public override void Write()
		{
			Challenge.Write(Writer);
		}
	}
}
