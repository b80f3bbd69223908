/*
 * Empty SH03 server packet class with no fields or behavior.
 */
using System.Collections.Concurrent;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03
{
    class SMSG_USER_CLIENT_RIGHTVERSION_CHECK_ACK
    {

    }
}
