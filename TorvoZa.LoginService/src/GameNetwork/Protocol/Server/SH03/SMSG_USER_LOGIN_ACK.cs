/*
 * Declares an empty sealed SH03 server packet class that has no members.
 */
using System.Data.SqlClient;
using TorvoZa.LoginService.Data.World;
using TorvoZa.LoginService.Game.World;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03
{
    public sealed class SMSG_USER_LOGIN_ACK
    {
    }
}
