/*
 * One row of client version data, holding a hash and a date read by column name from row i.
 */
using System;
using System.Data.SqlClient;

namespace TorvoZa.LoginService.Data.Version
{
    public class VersionData
    {
        public string mHash {get;set;}
        public DateTime Date {get;set;}

        public VersionData(SQLResult pRes, int i)
        {
            mHash = pRes.Read<string>(i, "mHash");
            Date = pRes.Read<DateTime>(i, "Date");
        }
    }

}
