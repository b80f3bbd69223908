/*
 * Incoming account lookup by email from a world server. The buffer constructor prepares the body.
 * Read parses the base fields and then the email body, and Email exposes the parsed address.
 */
using TorvoZa.Protocol.Internal.Accounts;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client
{
    public sealed class CMSG_ACCOUNT_REQUEST_EMAIL : RequestClientPacket
    {
        NC_ACCOUNT_REQUEST_EMAIL EmailPacket;

        public string Email { get => EmailPacket.Email; }

        public CMSG_ACCOUNT_REQUEST_EMAIL(byte[] Buffer) : base(Buffer)
        {
            EmailPacket = new NC_ACCOUNT_REQUEST_EMAIL();
        }

        public CMSG_ACCOUNT_REQUEST_EMAIL() :
            base((byte)HandleType.ACCOUNTS, (ushort)AccountClientOps.AccountRequestEmail, ClientRegion.NONE)
        {
        }

        /// <summary>
        /// Returns false as soon as either part fails; the body is read only after the base fields.
        /// </summary>
        public override bool Read()
        {
            if (!base.Read() ||
                !EmailPacket.Read(Reader))
                return false;

            return true;
        }
    }
}
