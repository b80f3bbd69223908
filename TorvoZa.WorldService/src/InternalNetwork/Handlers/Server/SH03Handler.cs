/*
 * Broadcasts an account sync packet to the login connections through ConnectService.
 * CMSG_WORLD_READY calls it when the server is already ready.
 */
namespace TorvoZa.WorldService.InternalNetwork.Handlers.Server
{
    using TorvoZa.Networking.Connection;
    using TorvoZa.Networking.Sessions;
    using TorvoZa.WorldService.InternalNetwork.Connect;
    using TorvoZa.WorldService.InternalNetwork.Protocol.Account.Server;

    public static class SH03Handler
    {
        public static void SMSG_ACCOUNT_SYNC() => ConnectService<LoginSession>.SendPacket(new SMSG_ACCOUNT_SYNC());
    }
}
