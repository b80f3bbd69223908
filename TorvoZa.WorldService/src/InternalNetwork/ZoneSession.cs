using TorvoZa.Networking;
using TorvoZa.Networking.Sessions;
using TorvoZa.WorldService.Game.Zone;
using System.Net.Sockets;

namespace TorvoZa.WorldService.InternalNetwork
{
	/// <summary>
	/// Session For Zone and World
	/// </summary>
	public class ZoneSession : InternalSession
	{
		/// <summary>
		/// Information about Zone
		/// </summary>
		public ZoneServer Zone { get; set; }

		/// <summary>
		/// Check if it is authenticated
		/// </summary>
		public bool IsAuthtenticate
		{
			get
			{
				return Zone != null && SessionInfo.Authenticate;
			}
		}

		private object Locker = new object();

		/// <summary>
		/// Creates new instance of ZoneSession
		/// </summary>
		/// <param name="Region"><see cref="ClientRegion"/></param>
		/// <param name="pSocket">Socket</param>
		public ZoneSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket)
		{
		}

		protected override void HandlePacket(IInternalClientPacket Packet)
		{
			lock (Locker)
			{
				//Do not Handle them in Parallel
				base.HandlePacket(Packet);
			}
		}
	}
}
