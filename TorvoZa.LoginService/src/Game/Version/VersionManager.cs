/*
 * Adds and removes client version rows in the Versions table and checks for existing entries
 * through VersionDataProvider. The cached version data is reloaded after each change so that later
 * lookups see it.
 */
using TorvoZa.LoginService.Data.Version;
using System;
using System.Data.SqlClient;

namespace TorvoZa.LoginService.Game.Version
{
    public class VersionManager
    {
        public static bool AddVersion(string Hash,DateTime Date)
        {
            // Returns false without writing when the upper-cased hash or the date is already
            // known.
            if (VersionDataProvider.GetVersionByHash(Hash.ToUpper(),out _) || VersionDataProvider.GetVersionByDate(Date, out _))
                return false;
            const string query = "INSERT INTO Versions (ClientDate, ClientHash) VALUES (@Date,@Hash)";
            DB.RunSQL(DatabaseType.Login, query, new SqlParameter("@Date", Date), new SqlParameter("@Hash", Hash ?? "000000000000000000000000000000000"));
            // Reloads so the new row shows up in later hash and date lookups.
            VersionDataProvider.RefreshVersionData();
            return true;
        }

        public static bool RemoveVersion(DateTime Date)
        {
            // Deletes the rows with this date, reloads the version data and reports true only when
            // an entry with this date exists; otherwise it changes nothing and returns false.
            if (VersionDataProvider.GetVersionByDate(Date, out _))
            {
                DB.RunSQL(DatabaseType.Login, "DELETE FROM Versions WHERE ClientDate = @Date", new SqlParameter("@Date", Date));
                VersionDataProvider.RefreshVersionData();
                return true;
            }
            return false;
        }

        public static bool RemoveVersion(string hash)
        {
            // Same as the date overload, but the match is on the hash exactly as passed, without
            // upper-casing it.
            if (VersionDataProvider.GetVersionByHash(hash, out _))
            {
                DB.RunSQL(DatabaseType.Login, "DELETE FROM Versions WHERE ClientHash = @Hash", new SqlParameter("@Hash", hash));
                VersionDataProvider.RefreshVersionData();
                return true;
            }
            return false; 
        }
    }
}
