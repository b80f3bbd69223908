/*
 * Version-check request from European clients. Read takes one string of length 32 into Version and
 * returns false if the read fails. DisposeInternal clears that string before running the base
 * cleanup.
 */
using TorvoZa.LoginService.Data.Version;
using System;
using System.Data.SqlClient;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Client
{
    public sealed class CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER : FiestaClientPacket
    {
        private string _Version;

        public string Version => _Version;

        public CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER() : base(3, 101, ClientRegion.Europe) { }
        public CMSG_USER_CLIENT_VERSION_CHECK_REQ_GER(byte[] Buffer) : base(Buffer) { }

        public override bool Read()
        {
            if (!Reader.ReadString(out _Version,32  ))
                return false;
            return true;
        }

        protected override void DisposeInternal()
        {
            _Version = null;
            base.DisposeInternal();
        }
    }
}
