using TorvoZa.Networking;
using TorvoZa.WorldService.Config;

namespace TorvoZa.WorldService.InternalNetwork.Protocol.Account.Client
{
	/// <summary>
	/// Packet for Sync of Account
	/// </summary>
	public sealed class CMSG_ACCOUNT_SYNC : RequestClientPacket
    {
		/// <summary>
		/// Creates a new instance of ACCOUNT_SYNC Packet
		/// </summary>
		/// <param name="Buffer">Buffer Packet</param>
		public CMSG_ACCOUNT_SYNC(byte[] Buffer) : base(Buffer)
		{

		}
	}
}
