/*
 * Session type for that connection, built with the configured server region. It authenticates
 * through SH01Handler, and SYNC refreshes ServerMain's title before sending the world sync through
 * SH02Handler; the close handler is subscribed but does nothing.
 */
namespace TorvoZa.WorldService.InternalNetwork.Connect
{
    using TorvoZa.Networking.Connection;
    using TorvoZa.WorldService.Config;
    using TorvoZa.WorldService.Core;
    using TorvoZa.WorldService.InternalNetwork.Handlers.Server;
    using System.Net.Sockets;
    using TorvoZa.Networking.Sessions.Event;

    public sealed class LoginSession : ConnectSession<LoginSession>
    {
        public LoginSession(Socket pSocket)
            : base(WorldConfiguration.Instance.ServerRegion, pSocket)
        {
            this.OnClose += this.LoginConnectSession_OnClose;
        }

        public override void SendAuth()
        {
            SH01Handler.SEND_CONNECTION_AUTH(this);
        }

        public override void SYNC()
        {
            ServerMain.InternalInstance.Title.Update();
            SH02Handler.SEND_WORLD_SYNC(this);
        }

        private void LoginConnectSession_OnClose(object sender, SessionCloseEventArgs e)
        {}
    }
}
