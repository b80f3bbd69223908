/*
 * Session type for login clients, created for each accepted socket by LoginServer. It implements
 * the expiry and update interfaces. When a new XOR position is requested, it sends the crypto
 * provider's current position to the client through SH02Handler.
 */
using System;
using System.Net.Sockets;
using TorvoZa.Game.Accounts;
using TorvoZa.LoginService.GameNetwork.Handlers.Server;
using TorvoZa.Networking.Cryptography;
using TorvoZa.Utils.TimeObjects;

namespace TorvoZa.LoginService.GameNetwork
{
    public sealed class LoginSession : AccountSession, iExpireAble, iUpdate
    {
        public LoginSession(ClientRegion Region, Socket pSocket) : base(Region, pSocket)
        {

        }
        #region Timers
        public DateTime ExpireTime { get; private set; }
        public void OnExpire(GameTime Now)
        {
            if (!IsAuthenticated) { }
        }

        public void OnUpdate(GameTime Now)
        {  }
        #endregion

        public override void SendNewXorPosition() => SH02Handler.SMSG_MISC_SEED_ACK(this, Crypto.XOR_POSITION);

        bool iExpireAble.IsDisposed => IsDisposed;
    }
}
