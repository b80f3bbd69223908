/*
 * Incoming account sync request. Read parses the base fields and then a sync body, but no member
 * exposes that body, so the handler acts only on the packet's arrival.
 */
using System;
using TorvoZa.Protocol.Internal.Accounts;
using TorvoZa.Protocol.Realm;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client
{
    public sealed class CMSG_ACCOUNT_SYNC : RequestClientPacket
    {
        NC_ACCOUNT_SYNC SynStructure;
        public CMSG_ACCOUNT_SYNC(byte[] Buffer) :
            base(Buffer)
        {
            SynStructure = new NC_ACCOUNT_SYNC();
        }

        public CMSG_ACCOUNT_SYNC()
        : base((byte)HandleType.ACCOUNTS, (ushort)AccountClientOps.AccountSync, ClientRegion.NONE)
        {
        }

        public override bool Read()
        {
            if (!base.Read() || !SynStructure.Read(Reader))
                return false;

            return true;
        }
    }
}
