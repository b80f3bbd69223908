/*
 * Version-check request that reads the client version as a date.
 */
using TorvoZa.LoginService.Data.Version;
using System;
using System.Data.SqlClient;
using System.Globalization;

namespace TorvoZa.LoginService.GameNetwork.Protocol.Client
{
    public sealed class CMSG_USER_CLIENT_VERSION_CHECK_REQ_NA : FiestaClientPacket
    {
        public DateTime VersionsDate;

        public CMSG_USER_CLIENT_VERSION_CHECK_REQ_NA() : base(1, 1, ClientRegion.Europe) { }
        public CMSG_USER_CLIENT_VERSION_CHECK_REQ_NA(byte[] Buffer) : base(Buffer) { }

        public override bool Read()
        {

            // The 14-character string must match yyyyMMddHHmmss exactly: four year digits, then
            // two digits each for month, day, hour, minute and second. A failed read or any other
            // layout makes Read return false.
            if (!Reader.ReadString(out string TVersionDate, 14) || !DateTime.TryParseExact(TVersionDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out VersionsDate))
                return false;
            return true;
        }
    }
}
