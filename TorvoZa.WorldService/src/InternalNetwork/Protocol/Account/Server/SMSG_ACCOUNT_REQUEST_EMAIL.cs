using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.WorldService.Config;
using System;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Server
{
	/// <summary>
	/// Packet for Requesting Account By Email from Zone -> World -> Launcher
	/// </summary>
	public sealed class SMSG_ACCOUNT_REQUEST_EMAIL : RequestServerPacket
    {
		/// <summary>
		/// Struct data of the Email
		/// </summary>
		public NC_ACCOUNT_REQUEST_EMAIL Info { get; }

		/// <summary>
		/// Creates a new SMSG_ACCOUNT_REQUEST_EMAIL
		/// </summary>
		/// <param name="EMAIL">EMAIL of Account</param>
		public SMSG_ACCOUNT_REQUEST_EMAIL(string EMAIL) : base(Opcode.ACCOUNTS, ACCOUNT_PROTOCOL.ACCOUNT_SMSG_REQUEST_EMAIL)
		{
			Info = new NC_ACCOUNT_REQUEST_EMAIL(EMAIL);
		}

		/// <summary>
		/// Writes the Struct to Memory
		/// </summary>
		public override void Write()
		{
			base.Write();
			Info.Write(Writer);
		}
	}
}
