/*
 * Loads every RegionData row at server startup into a table keyed by region. It serves single
 * lookups and a list copy of all rows to LoginServerManager.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace TorvoZa.LoginService.Data
{
    [DataClassModule(ServerType.BackEnd, DataStage.Server)]
    public class RegionDataProvider
    {
        private static ConcurrentDictionary<ClientRegion, RegionData> RegionList;

        [DataMethod(DataLoadType.ServerStartup)]
        public static bool Initialize()
        {
            RegionList = new ConcurrentDictionary<ClientRegion, RegionData>();
            MSSQL_LoadRegionData();
            return true;
        }

        public static void MSSQL_LoadRegionData()
        {
            // Each load starts from a new table, so a reload replaces earlier rows instead of
            // merging with them.
            RegionList = new ConcurrentDictionary<ClientRegion, RegionData>();
            SQLResult pRes = DB.Select(DatabaseType.Login, "SELECT * FROM RegionData");
            DatabaseLog.WriteProgressBar(">> Load RegionData");
            using (ProgressBar progressBar = new ProgressBar(pRes.Count))
            {
                for (int i = 0; i < pRes.Count; i++)
                {
                    RegionData Data = new RegionData(pRes, i);
                    // When two rows name the same region, the first one wins and the later one is
                    // only logged at debug level.
                    if (!RegionList.TryAdd(Data.Region, Data)) DatabaseLog.Write(DatabaseLogLevel.Debug, "Dublicate RegionData {0} found!", Data.Region);
                    progressBar.Step();
                }
                DatabaseLog.WriteProgressBar(">> Loaded {0} RegionData",RegionList.Count);
            }
        }

        public static bool GetRegionData(ClientRegion Region, out RegionData Data) => RegionList.TryGetValue(Region, out Data);

        /// <summary>
        /// Returns a new list, so callers can iterate it even if the table is later replaced.
        /// </summary>
        public static List<RegionData> GetServerRegions() => RegionList.Values.ToList();


    }
}
