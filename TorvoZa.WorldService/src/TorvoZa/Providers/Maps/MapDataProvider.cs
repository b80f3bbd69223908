/*
 * Defines map records and loads them from a text file into a lookup by map ID. LoadMapData builds
 * a new table and swaps it in whole, so GetFieldInfosByMapID sees either the old set or the new
 * set.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

namespace TorvoZa.Providers.Maps
{
    public enum MapType
    {
        NORMAL,
        INSTANCE,
        KINGDOM,
    }

    public class MapInfo
    {
        public ushort ID { get; set; }
        public string Name { get; set; }
        public MapType Type { get; set; }
    }

    /// <summary>A map and the zone server that runs it.</summary>
    public class FieldInfo
    {
        public MapInfo MapInfo { get; set; }
        public byte ZoneID { get; set; }
    }

    /// <summary>
    /// Loads the world's maps from Maps.txt beside the program: "MapId Name Type ZoneId" per line,
    /// '#' starts a comment.
    /// </summary>
    [DataClassModule(ServerType.WorldServer, DataStage.Content)]
    public static class MapDataProvider
    {
        public const string FileName = "Maps.txt";

        private static ConcurrentDictionary<ushort, FieldInfo> FieldInfosByMapId = new ConcurrentDictionary<ushort, FieldInfo>();

        [DataMethod(DataLoadType.ServerStartup)]
        public static bool LoadMapData()
        {
            var Loaded = new ConcurrentDictionary<ushort, FieldInfo>();
            foreach (string Line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, FileName)))
            {
                // Text from the first '#' on is dropped, and the rest is split on any whitespace
                // (the null separator array). For "12 Town NORMAL 3 # start" this gives 12, Town,
                // NORMAL, 3. A blank or comment-only line gives no words and is skipped.
                string[] Words = Line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (Words.Length == 0)
                    continue;
                // A line with fewer than four words, a number that does not fit its type, or a
                // type that is not a MapType member name throws, so the load fails instead of
                // returning false. Map names cannot contain spaces.
                var Info = new FieldInfo
                {
                    MapInfo = new MapInfo { ID = ushort.Parse(Words[0]), Name = Words[1], Type = Enum.Parse<MapType>(Words[2]) },
                    ZoneID = byte.Parse(Words[3]),
                };
                // The indexer overwrites, so when a map ID appears twice the later line wins.
                Loaded[Info.MapInfo.ID] = Info;
            }
            FieldInfosByMapId = Loaded;
            GameLog.Write(GameLogLevel.INFO, ">> Loaded {0} Maps", Loaded.Count);
            return true;
        }

        /// <summary>
        /// Info is a ref parameter but is passed as out, so a missing ID sets it to null and
        /// returns false.
        /// </summary>
        public static bool GetFieldInfosByMapID(ushort MapId, ref FieldInfo Info) => FieldInfosByMapId.TryGetValue(MapId, out Info);
    }
}
