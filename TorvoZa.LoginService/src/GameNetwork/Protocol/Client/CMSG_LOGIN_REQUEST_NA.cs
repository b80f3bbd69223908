/*
 * Login request packet from North American clients, with header 3 and type 0x38.
 */
using System.Data.SqlClient;
using TorvoZa.LoginService.Data;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Client
{
    public sealed class CMSG_LOGIN_REQUEST_NA : FiestaClientPacket
    {
        public string UserName;
        public string Md5Password;
        public string Orginal;

        public CMSG_LOGIN_REQUEST_NA() : base(3, 0x38, ClientRegion.NorthAmerica) { }
        public CMSG_LOGIN_REQUEST_NA(byte[] Buffer) : base(Buffer) { }
        public override bool Read()
        {
            // Fields are read in order: the user name up to 0x100, 4 skipped bytes, the password
            // up to 0x20, 4 more skipped bytes, then Orginal up to 0x14. The first step that fails
            // stops the chain and returns false.
            if (!Reader.ReadEncodeString(ref UserName, 0x100) || !Reader.SkipBytes(4) || !Reader.ReadEncodeString(ref Md5Password, 0x20) || !Reader.SkipBytes(4) || !Reader.ReadEncodeString(ref Orginal, 0x14))
                return false;
            return true;
        }
    }
}
