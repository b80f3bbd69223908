using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Server
{
	/// <summary>
	/// Packet for Requesting Account By Id from Zone -> World -> Launcher
	/// </summary>
	public sealed class SMSG_ACCOUNT_REQUEST_ID : RequestServerPacket
    {
		//Struct Packet for ID
		public NC_ACCOUNT_REQUEST_ID Struct;

		/// <summary>
		/// Creates a new SMSG_ACCOUNT_REQUEST_ID
		/// </summary>
		/// <param name="AccountId">Id of Account</param>
		public SMSG_ACCOUNT_REQUEST_ID(int AccountId) : base(Opcode.ACCOUNTS, ACCOUNT_PROTOCOL.ACCOUNT_SMSG_REQUEST_ID)
		{
			Struct = new NC_ACCOUNT_REQUEST_ID(AccountId);
		}

		/// <summary>
		/// Writes the Struct to Memory
		/// </summary>
		public override void Write()
		{
			base.Write();
			Struct.Write(Writer);
		}
	}
}
