/*
 * Answers account lookups from authenticated world servers by email, name or account id, and
 * answers an account sync request. Each lookup asks LoginAccountManager for the account. It
 * replies to the session's world with either an account response or a not-found packet, both
 * carrying the request's Id so the reply can be matched to its request. Unauthenticated sessions
 * are disposed before any lookup.
 */
using TorvoZa.Game.Accounts;
using TorvoZa.Game.World;
using TorvoZa.LoginService.Game.Accounts;
using TorvoZa.LoginService.InternalNetwork.Handlers.Server;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client;
using TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Server;

namespace TorvoZa.LoginService.InternalNetwork.Handlers.Client
{
    [InternalHandlerClass((byte)HandleType.ACCOUNTS)]
    public class CH03Handler
    {
        [InternalHandler(typeof(CMSG_ACCOUNT_REQUEST_EMAIL))]
        public static void CMSG_ACCOUNT_REQUEST_EMAIL(WorldSession Session, CMSG_ACCOUNT_REQUEST_EMAIL RequestPacket)
        {
            // Only a session with a world and the authenticate flag may query accounts; any other
            // session is closed.
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            // On a match the full account goes back in an SMSG_ACCOUNT_RESPONSE tagged with the
            // request Id; the return keeps the not-found reply from also being sent.
            if (LoginAccountManager.Instance.GetAccountByEMail(RequestPacket.Email, out Account Account))
            {
                Session.World.Send(new SMSG_ACCOUNT_RESPONSE(RequestPacket.Id, Account));
                return;
            }

            // A missing account still gets a reply with the same Id, so each lookup that passes
            // authentication receives exactly one reply.
            SH03Handler.SMSG_ACCOUNT_NOT_FOUND(RequestPacket.Id, Session.World);
        }

        [InternalHandler(typeof(CMSG_ACCOUNT_REQUEST_NAME))]
        public static void CMSG_ACCOUNT_REQUEST_NAME(WorldSession Session, CMSG_ACCOUNT_REQUEST_NAME RequestPacket)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            // Same found/not-found pattern, keyed by account name.
            if (LoginAccountManager.Instance.GetAccountByName(RequestPacket.Name, out Account Account))
            {
                Session.World.Send(new SMSG_ACCOUNT_RESPONSE(RequestPacket.Id, Account));
                return;
            }

            SH03Handler.SMSG_ACCOUNT_NOT_FOUND(RequestPacket.Id, Session.World);
        }

        [InternalHandler(typeof(CMSG_ACCOUNT_REQUEST_ID))]
        public static void CMSG_ACCOUNT_REQUEST_ID(WorldSession Session, CMSG_ACCOUNT_REQUEST_ID RequestPacket)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            // Same pattern, keyed by the numeric AccountId; RequestPacket.Id is the request tag,
            // not the account.
            if (LoginAccountManager.Instance.GetAccountByID(RequestPacket.AccountId, out Account Account))
            {
                Session.World.Send(new SMSG_ACCOUNT_RESPONSE(RequestPacket.Id, Account));
                return;
            }

            SH03Handler.SMSG_ACCOUNT_NOT_FOUND(RequestPacket.Id, Session.World);
        }

        [InternalHandler(typeof(CMSG_ACCOUNT_SYNC))]
        public static void CMSG_ACCOUNT_SYNC(WorldSession Session, CMSG_ACCOUNT_SYNC SyncPacket)
        {
            if (!Session.IsAuthtenticate)
            {
                Session.Dispose();
                return;
            }

            // No data from the sync request is used; the reply is a bare SMSG_ACCOUNT_SYNC to the
            // session's world.
            SH03Handler.SMSG_ACCOUNT_SYNC(Session.World);
        }
    }
}
