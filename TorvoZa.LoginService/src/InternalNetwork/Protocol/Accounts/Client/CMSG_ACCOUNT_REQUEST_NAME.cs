/*
 * Incoming account lookup by name: Read parses the base fields and then the name body, and Name
 * exposes the parsed account name to CH03Handler.
 */
using TorvoZa.Protocol.Internal.Accounts;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client
{
    public sealed class CMSG_ACCOUNT_REQUEST_NAME : RequestClientPacket
    {
        NC_ACCOUNT_REQUEST_NAME Structure;
        public string Name { get => Structure.AccountName; }
        public CMSG_ACCOUNT_REQUEST_NAME() :
            base((byte)HandleType.ACCOUNTS, (ushort)AccountClientOps.AccountRequestName, ClientRegion.NONE)
        {
        }

        public CMSG_ACCOUNT_REQUEST_NAME(byte[] Buffer) :
            base(Buffer)
        {
            Structure = new NC_ACCOUNT_REQUEST_NAME();
        }

        /// <summary>
        /// Both reads must succeed; the base fields come before the body.
        /// </summary>
        public override bool Read()
        {
            if (base.Read() &&
            Structure.Read(Reader))
                return true;
            return false;
        }

    }
}
