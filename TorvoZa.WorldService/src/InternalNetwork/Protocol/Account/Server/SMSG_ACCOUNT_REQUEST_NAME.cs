using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Server
{
	/// <summary>
	/// Packet for Requesting Account By Name from Zone -> World -> Launcher
	/// </summary>
	public sealed class SMSG_ACCOUNT_REQUEST_NAME : RequestServerPacket
    {
		//Struct Packet for ACCOUNT_NAME
		public NC_ACCOUNT_REQUEST_NAME Structure;

		/// <summary>
		/// Creates a new SMSG_REQUEST_ACCOUNT_NAME
		/// </summary>
		/// <param name="AccountName">Account Name</param>
		public SMSG_ACCOUNT_REQUEST_NAME(string AccountName) : base(Opcode.ACCOUNTS, ACCOUNT_PROTOCOL.ACCOUNT_SMSG_REQUEST_NAME)
        {
			Structure = new NC_ACCOUNT_REQUEST_NAME(AccountName);
		}

		/// <summary>
		/// Writes the Struct to Memory
		/// </summary>
		public override void Write()
		{
			base.Write();
			Structure.Write(Writer);
		}
	}
}
