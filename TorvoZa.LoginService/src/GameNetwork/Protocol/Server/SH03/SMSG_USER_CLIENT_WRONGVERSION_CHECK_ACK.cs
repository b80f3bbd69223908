/*
 * Empty SH03 server packet class with no fields or constructor.
 */
namespace TorvoZa.LoginService.GameNetwork.Protocol.Server.SH03
{
    class SMSG_USER_CLIENT_WRONGVERSION_CHECK_ACK
    {

    }
}
