using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Client
{
	/// <summary>
	/// Packet for Not Found Account in Database
	/// </summary>
	public sealed class CMSG_ACCOUNT_NOT_FOUND : RequestClientPacket, IRequestAnswerClientPacket
	{
		/// <summary>
		/// Creates a New instance of CMSG_ACCOUNT_NOT_FOUND from Buffer
		/// </summary>
		/// <param name="Buffer">Buffer Packet</param>
		public CMSG_ACCOUNT_NOT_FOUND(byte[] Buffer) : base(Buffer)
		{
		}

		/// <summary>
		/// Creates a New instance of CMSG_ACCOUNT_NOT_FOUND
		/// </summary>
		public CMSG_ACCOUNT_NOT_FOUND() : base(Opcode.ACCOUNTS, ACCOUNT_PROTOCOL.ACCOUNT_CMSG_NOT_FOUND, ClientRegion.International)
		{
		}
	}
}
