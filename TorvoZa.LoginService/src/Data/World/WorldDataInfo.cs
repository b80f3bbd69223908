/*
 * One row of the WorldData table describing a world: its ID and name, its address and port, its
 * player limit, its region, the Allowed text and the test-server flag.
 */
using System.Data.SqlClient;

namespace TorvoZa.LoginService.Data.World
{
    public class WorldDataInfo
    {

        public byte ID { get; private set; }


        public string WorldName { get; private set; }


        public string Allowed { get; private set; }


        public string IP { get; private set; }


        public int Port { get; private set; }


        public int MaxPlayers { get; private set; }


        public ClientRegion Region { get; private set; }


        public bool IsTestServer { get; private set; }

        public WorldDataInfo(SQLResult Result, int i)
        {
            // Columns are read by name from row i; RegionId is stored as a byte and cast to
            // ClientRegion.
            ID = Result.Read<byte>(i, "ID");
            WorldName = Result.Read<string>(i, "WorldName");
            IP = Result.Read<string>(i, "IP");
            Port = Result.Read<int>(i, "Port");
            MaxPlayers = Result.Read<int>(i, "MaxPlayers");
            Region = (ClientRegion)Result.Read<byte>(i, "RegionId");
            Allowed = Result.Read<string>(i, "Allowed");
            IsTestServer = Result.Read<bool>(i, "IsTestServer");
        }
    }
}
