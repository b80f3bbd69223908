/*
 * Registers a handler for the login side's account sync packet. The handler body is empty, so the
 * packet is accepted and nothing is done with it.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Client
{
    using TorvoZa.WorldService.InternalNetwork.Connect;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Account.Client;

    [InternalHandlerClassAttribute((byte)InternalProtoClient.CH03)]
    public class CH03Handler
    {
        [InternalHandler(typeof(CMSG_ACCOUNT_SYNC))]
        public static void CMSG_ACCOUNT_SYNC(LoginSession Session, CMSG_ACCOUNT_SYNC SYNC)
        {
        }
    }
}
