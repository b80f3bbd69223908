/*
 * Listener for one region that turns each accepted socket into a LoginSession.
 */
using System;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Threading.Tasks;
using TorvoZa.Game.Accounts;
using TorvoZa.Networking.Sessions;

namespace TorvoZa.LoginService.GameNetwork.Listening
{
    public sealed class LoginServer : AccountServer
    {
        public ClientRegion ServerRegion { get; private set; }

        public LoginServer(int IntergradeCheck,int HandshakeTimeout, ClientRegion Regio, int port, uint MaxConnection) : base(IntergradeCheck, HandshakeTimeout, Regio, port, MaxConnection) { }

        protected sealed override async Task DoWork(Socket client)
        {
            // Session creation runs on a separate task. If AddSession refuses the session, it is
            // disposed at once rather than kept.
            await Task.Factory.StartNew(() =>
             {

                 LoginSession LSession = new LoginSession(Region, client);
                 if (!AddSession(LSession))
                     LSession.Dispose();
             });
        }
    }
}
