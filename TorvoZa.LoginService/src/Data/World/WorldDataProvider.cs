/*
 * Loads the WorldData table at startup into two tables, one keyed by world ID and one keyed by
 * world name. WorldServerManager reads the ID table when it builds its server list. An exception
 * during the query or while reading rows is logged and makes Initialized return false.
 */
using System.Collections.Concurrent;
using System.Data.SqlClient;

namespace TorvoZa.LoginService.Data.World
{
    [DataClassModule(ServerType.BackEnd, DataStage.Content)]
    public static class WorldDataProvider
    {
        public static ConcurrentDictionary<byte, WorldDataInfo> WorldDataById { get; private set; }
        public static ConcurrentDictionary<string, WorldDataInfo> WorldDataByName { get; private set; }

        private const string SelectWorldData = "SELECT * FROM WorldData";

        [DataMethod(DataLoadType.ServerStartup)]
        public static bool Initialized()
        {
            return MSSQL_LoadWorldData();
        }

        private static bool MSSQL_LoadWorldData()
        {
            try
            {
                WorldDataByName = new ConcurrentDictionary<string, WorldDataInfo>();
                WorldDataById = new ConcurrentDictionary<byte, WorldDataInfo>();
                SQLResult pRes = DB.Select(DatabaseType.Login, SelectWorldData);
                DatabaseLog.WriteProgressBar(">> Load WorldData");
                using (ProgressBar progressBar = new ProgressBar(pRes.Count))
                {
                    for (int i = 0; i < pRes.Count; i++)
                    {
                        WorldDataInfo Data = new WorldDataInfo(pRes, i);
                        // With a duplicate ID the name table is not touched. With a new ID but a
                        // duplicate name, the row stays in the ID table only. Both cases are
                        // logged at debug level.
                        if (!WorldDataById.TryAdd(Data.ID, Data) || !WorldDataByName.TryAdd(Data.WorldName, Data))
                            DatabaseLog.Write(DatabaseLogLevel.Debug, $"Dublicate WorldData  foudn ID :{Data.ID}  Name : {Data.WorldName}");
                        progressBar.Step();
                    }
                    // The reported count comes from the ID table, so rows with duplicate names are
                    // still counted.
                    DatabaseLog.WriteProgressBar(">> Loaded {0} WorldData", WorldDataById.Count);
                    return true;
                }
            }
            catch (System.Exception Exc)
            {
                DatabaseLog.Write(Exc, "invalid load WorldData");
                return false;
            }
        }

        /// <summary>
        /// Registered as a content refresh method; its body is empty, so a content refresh leaves
        /// both tables unchanged.
        /// </summary>
        [RefreshDataMethod(RefreshDataType.Content)]
        public static void RefreshData()
        {


        }
    }
}
