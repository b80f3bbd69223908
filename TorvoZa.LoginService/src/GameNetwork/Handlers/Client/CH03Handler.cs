/*
 * Registers, under handler group 3, a handler for the European client-version packet. The handler
 * takes the session and the parsed packet, and its body is empty.
 */
using TorvoZa.LoginService.Core;
using TorvoZa.LoginService.Data;
using TorvoZa.LoginService.GameNetwork.Protocol.Client;
using TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03;
using System.Data.SqlClient;

namespace TorvoZa.LoginService.GameNetwork.Handlers.Client
{
    [GameHandlerClass(3)]
    public class CH03Handler
    {
        [GameHandler(typeof(CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER))]
        public static void TestHandler(LoginSession Session, CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER Packet)
        {

        }

    }
}
