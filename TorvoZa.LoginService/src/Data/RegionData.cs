/*
 * One row of the RegionData table: the region, its listening port, its connection limit and the
 * two timeouts that LoginServerManager uses to build a listener.
 */
using System.Data.SqlClient;

namespace TorvoZa.LoginService.Data
{
    public class RegionData
    {
        public ClientRegion Region { get; private set; }
        public int BindPort { get; private set; }
        public uint MaxConnection { get; private set; }
        public int AuthTimeOut { get; private set; }
        public int PingTimeOut { get; private set; }

        public RegionData(SQLResult pRes, int i)
        {
            // RegionId is stored as a byte and cast to ClientRegion.
            Region = (ClientRegion)pRes.Read<byte>(i, "RegionId");
            BindPort = pRes.Read<int>(i, "BindPort");
            MaxConnection = pRes.Read<uint>(i, "MaxConnection");
            AuthTimeOut = pRes.Read<int>(i, "AuthTimeOut");
            PingTimeOut = pRes.Read<int>(i, "PingTimeOut");
        }
    }
}
