/*
 * Incoming account lookup by numeric account id, read as the base fields followed by the id body.
 */
using TorvoZa.Protocol.Internal.Accounts;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Accounts.Client
{
    public sealed class CMSG_ACCOUNT_REQUEST_ID : RequestClientPacket, IRequestClientPacket
    {
        NC_ACCOUNT_REQUEST_ID Struct;
        public int AccountId { get => Struct.AccountId; }
        public CMSG_ACCOUNT_REQUEST_ID(byte[] Buffer) :
            base(Buffer)
        {
            Struct = new NC_ACCOUNT_REQUEST_ID();
        }

        public CMSG_ACCOUNT_REQUEST_ID() :
            base((byte)HandleType.ACCOUNTS, (ushort)AccountClientOps.AccountRequestId, ClientRegion.NONE)
        {
        }

        public override bool Read()
        {
            // True only when both the base fields and the body read; the base is read first.
            if (base.Read() &&
            Struct.Read(Reader))
                return true;
            return false;
        }

        /// <summary>
        /// Explicit IRequestClientPacket.Id forwarding to the base request Id, which the reply
        /// packets echo back.
        /// </summary>
        Guid IRequestClientPacket.Id { get => base.Id; }
    }

}
