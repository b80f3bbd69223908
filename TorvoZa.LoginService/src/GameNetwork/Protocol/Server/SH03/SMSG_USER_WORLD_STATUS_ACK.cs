/*
 * Empty sealed SH03 server packet class with no members or behavior.
 */
namespace TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03
{
    public sealed class SMSG_USER_WORLD_STATUS_ACK
    {
    }
}
