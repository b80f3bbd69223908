/*
 * Login request from European clients. Read takes a user name of length 18 and then a password of
 * length 16, and returns false if either read fails.
 */
using System;
using System.Data.SqlClient;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Client
{
    public sealed class CMSG_USER_GER_LOGIN_REQ : FiestaClientPacket
    {


        public string UserName, Password;
        public CMSG_USER_GER_LOGIN_REQ() : base(1, 1, ClientRegion.Europe) { }
        public CMSG_USER_GER_LOGIN_REQ(byte[] Buffer) : base(Buffer) { }

        public override bool Read()
        {
            if (!Reader.ReadString(out UserName, 18) || !Reader.ReadString(out Password, 16))
                return false;
            return true;
        }
    }
}
