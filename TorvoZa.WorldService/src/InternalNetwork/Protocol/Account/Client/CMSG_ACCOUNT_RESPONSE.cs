using TorvoZa.Networking;
using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Client
{
	/// <summary>
	/// Packet of Account When not Null
	/// </summary>
	public sealed class CMSG_ACCOUNT_RESPONSE : RequestClientPacket, IRequestAnswerClientPacket
	{
		private NC_ACCOUNT AccountPacket;

		/// <summary>
		/// Role of Account
		/// </summary>
		public byte RoleId => AccountPacket.RoleId;

		/// <summary>
		/// AccountName
		/// </summary>
		public string AccountName => AccountPacket.AccountName;

		/// <summary>
		/// Email of Account
		/// </summary>
		public string Email => AccountPacket.Email;

		/// <summary>
		/// Id of Account
		/// </summary>
		public int AccountId => AccountPacket.AccountId;

		/// <summary>
		/// Creates a new instance of CMSG_ACCOUNT_RESPONSE from Buffer
		/// </summary>
		/// <param name="Buffer">Buffer of Packet</param>
		public CMSG_ACCOUNT_RESPONSE(byte[] Buffer) : base(Buffer)
		{
			AccountPacket = new NC_ACCOUNT();
		}

		/// <summary>
		/// Creates a new instance of CMSG_ACOUNT_RESPONE
		/// </summary>
		public CMSG_ACCOUNT_RESPONSE() : base(Opcode.ACCOUNTS, ACCOUNT_PROTOCOL.ACCOUNT_CMSG_RESPONSE, ClientRegion.International)
		{
		}

		public override bool Read()
		{
			if(!base.Read() || !AccountPacket.Read(Reader))
			{
				return false;
			}

			return true;
		}
	}
}
