using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Server
{
	/// <summary>
	/// Packet for Sync of Accounts
	/// </summary>
	public sealed class SMSG_ACCOUNT_SYNC : RequestServerPacket
    {
		/// <summary>
		/// Creates a new SMSG_REQUEST_ACCOUNT_SYNC
		/// </summary>
		public SMSG_ACCOUNT_SYNC() : base(112, 112)
        {

		}
	}
}
