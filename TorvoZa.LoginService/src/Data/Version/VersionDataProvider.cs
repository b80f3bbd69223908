/*
 * Loads the Versions table into two tables, by hash and by date. RefreshVersionData reloads both.
 */
using System;
using System.Collections.Concurrent;

namespace TorvoZa.LoginService.Data.Version
{
    [DataClassModule(ServerType.BackEnd, DataStage.Content)]
    public static class VersionDataProvider
    {
        private const string SelectVersionData = "SELECT ClientHash AS mHash, ClientDate AS Date FROM Versions";

        /// <summary>
        /// RefreshVersionData replaces both tables instead of clearing them. Each lookup reads the
        /// field once, so it sees either the old set or the new set, never a half-filled one.
        /// </summary>
        private static ConcurrentDictionary<string, VersionData> VersionsByHash = new ConcurrentDictionary<string, VersionData>();
        private static ConcurrentDictionary<DateTime, VersionData> VersionsByDate = new ConcurrentDictionary<DateTime, VersionData>();

        [DataMethod(DataLoadType.ServerStartup)]
        public static bool Initialize()
        {
            // This returns true whatever the query returned; an empty Versions table only makes
            // every lookup fail.
            RefreshVersionData();
            return true;
        }

        public static void RefreshVersionData()
        {
            var ByHash = new ConcurrentDictionary<string, VersionData>();
            var ByDate = new ConcurrentDictionary<DateTime, VersionData>();
            SQLResult pRes = DB.Select(DatabaseType.Login, SelectVersionData);
            for (int i = 0; i < pRes.Count; i++)
            {
                VersionData Data = new VersionData(pRes, i);
                // TryAdd keeps the first row for a repeated key and drops the rest. Two versions
                // with the same date leave one date entry, though both can still be found by hash.
                ByHash.TryAdd(Data.mHash, Data);
                ByDate.TryAdd(Data.Date, Data);
            }
            VersionsByHash = ByHash;
            VersionsByDate = ByDate;
            DatabaseLog.WriteProgressBar(">> Loaded {0} Versions", pRes.Count);
        }

        /// <summary>
        /// An unknown hash returns false with Data at its default value.
        /// </summary>
        public static bool GetVersionByHash(string Hash, out VersionData Data) => VersionsByHash.TryGetValue(Hash, out Data);

        public static bool GetVersionByDate(DateTime Date, out VersionData Data) => VersionsByDate.TryGetValue(Date, out Data);
    }
}
