using System;

namespace TorvoZa.Utils.Config.Section
{
    /// <summary>
    /// Which ADO.NET provider a database uses and its connection string.
    /// </summary>
    [Serializable]
    public class DatabaseSection
    {
        public string Provider = "System.Data.SqlClient";
        public string ConnectionString;
    }
}
