/*
 * Sends account packets to a world server: a bare sync packet, and a not-found reply that carries
 * only the request Guid so the world can match it to its lookup.
 */
using TorvoZa.Game.Server.World;
using TorvoZa.Game.World;
using TorvoZa.LoginService.Game.Accounts;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Server;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Handlers.Server
{
    public class SH03Handler
    {
        public static void SMSG_ACCOUNT_SYNC(WorldServer Server)
        {
            Server.Send(new SMSG_ACCOUNT_SYNC());
        }
        public static void SMSG_ACCOUNT_NOT_FOUND(Guid Id, WorldServer Server)
        {
            Server.Send(new SMSG_ACCOUNT_NOT_FOUND(Id));
        }
    }
}
