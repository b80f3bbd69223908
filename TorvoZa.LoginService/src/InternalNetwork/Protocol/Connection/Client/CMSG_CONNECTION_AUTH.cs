/*
 * First packet of a world connection: a world id byte followed by the auth body holding the
 * password.
 */
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Protocol.Internal.Connection;
using System;

namespace TorvoZa.LoginService.InternalNetwork.Protocol.Connection.Client
{
    public sealed class CMSG_CONNECTION_AUTH : InternalClientPacket
    {
        byte _WorldId;
        NC_CONNECTION_AUTH AuthPacket;
        public byte WorldId { get => _WorldId; }
        public string Password { get => AuthPacket.Password; }
        public CMSG_CONNECTION_AUTH() :
            base((byte)HandleType.CONNECTION, (ushort)ConnectionClientOps.CMSG_CONNECTION_AUTH, ClientRegion.NONE)
        {
        }

        public CMSG_CONNECTION_AUTH(byte[] Buffer) :
           base(Buffer)
        {
            AuthPacket = new NC_CONNECTION_AUTH();
        }

        /// <summary>
        /// Reads the id straight from Reader without base.Read, then the body; a failure in either
        /// returns false.
        /// </summary>
        public override bool Read()
        {
            if (!Reader.Read(ref _WorldId) ||
                !AuthPacket.Read(Reader))
                return false;
            return true;
        }
    }
}
