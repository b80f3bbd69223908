/*
 * Database access by DatabaseType. AddManager resolves the section's provider, checks the settings
 * by opening one connection, and stores the factory and connection string. Select and RunSQL each
 * open a new connection, build a command with the caller's parameters copied onto the provider's
 * own, run it, and dispose of everything before returning. SQLResult copies every row into memory
 * while the reader is open, so it can still be read after the connection is closed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using TorvoZa.Utils.Config.Section;

namespace TorvoZa.Utils.Database
{
    public enum DatabaseType
    {
        Login,
    }

    /// <summary>
    /// The rows of a query, read by row index and column name.
    /// </summary>
    public class SQLResult
    {
        /// <summary>
        /// Column names are matched ignoring case; if a result has two columns with the same name,
        /// the later index wins.
        /// </summary>
        private readonly Dictionary<string, int> Columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<object[]> Rows = new List<object[]>();

        public int Count => Rows.Count;

        internal SQLResult(DbDataReader Reader)
        {
            for (int i = 0; i < Reader.FieldCount; i++)
                Columns[Reader.GetName(i)] = i;
            while (Reader.Read())
            {
                object[] Row = new object[Reader.FieldCount];
                Reader.GetValues(Row);
                Rows.Add(Row);
            }
        }

        /// <summary>
        /// An out-of-range row throws and an unknown column throws KeyNotFoundException. NULL gives
        /// default(T), such as 0 for int or null for string. Other values are converted with
        /// Convert.ChangeType in the invariant culture, so a long 5 read as int gives 5 and the
        /// string "1.5" read as double gives 1.5.
        /// </summary>
        public T Read<T>(int Row, string Column)
        {
            object Value = Rows[Row][Columns[Column]];
            if (Value == null || Value is DBNull)
                return default;
            return Value is T Typed ? Typed : (T)Convert.ChangeType(Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Databases by <see cref="DatabaseType"/>, each through the ADO.NET provider its section names
    /// ("System.Data.SqlClient" or "Microsoft.Data.Sqlite"). Queries take <see cref="SqlParameter"/>s,
    /// whose names and values are copied into the provider's own parameters.
    /// </summary>
    public static class DB
    {
        private sealed class Manager
        {
            public DbProviderFactory Factory;
            public string ConnectionString;
        }

        private static readonly ConcurrentDictionary<DatabaseType, Manager> Managers = new ConcurrentDictionary<DatabaseType, Manager>();

        /// <summary>
        /// Runs once before DB is first used. Section.Provider must be one of these two names; any
        /// other name makes GetFactory throw, which AddManager logs and turns into false.
        /// </summary>
        static DB()
        {
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            DbProviderFactories.RegisterFactory("Microsoft.Data.Sqlite", Microsoft.Data.Sqlite.SqliteFactory.Instance);
        }

        /// <summary>Opens a first connection to check the settings; false (and logged) when that fails.</summary>
        public static bool AddManager(DatabaseType Type, DatabaseSection Section)
        {
            try
            {
                Manager Manager = new Manager { Factory = DbProviderFactories.GetFactory(Section.Provider), ConnectionString = Section.ConnectionString };
                // The connection is opened and disposed at once; it only checks that the provider
                // and connection string work.
                using (DbConnection Connection = Open(Manager)) { }
                // Stored only after that check succeeds; a second successful call for the same
                // type replaces the first.
                Managers[Type] = Manager;
                DatabaseLog.Write(DatabaseLogLevel.Information, "Database {0} opened ({1})", Type, Section.Provider);
                return true;
            }
            catch (Exception Exc)
            {
                // Only the exception's message is logged.
                DatabaseLog.Write(Exc, $"Cannot open database {Type}");
                return false;
            }
        }

        private static DbConnection Open(Manager Manager)
        {
            DbConnection Connection = Manager.Factory.CreateConnection();
            Connection.ConnectionString = Manager.ConnectionString;
            Connection.Open();
            return Connection;
        }

        private static DbCommand Command(DbConnection Connection, string Query, SqlParameter[] Parameters)
        {
            DbCommand Command = Connection.CreateCommand();
            Command.CommandText = Query;
            foreach (SqlParameter Source in Parameters)
            {
                DbParameter Parameter = Command.CreateParameter();
                Parameter.ParameterName = Source.ParameterName;
                // A null value is sent as DBNull.Value, which providers take as SQL NULL.
                Parameter.Value = Source.Value ?? DBNull.Value;
                Command.Parameters.Add(Parameter);
            }
            return Command;
        }

        public static SQLResult Select(DatabaseType Type, string Query, params SqlParameter[] Parameters)
        {
            // Managers[Type] throws KeyNotFoundException when AddManager has not succeeded for
            // that type.
            using (DbConnection Connection = Open(Managers[Type]))
            using (DbCommand Cmd = Command(Connection, Query, Parameters))
            using (DbDataReader Reader = Cmd.ExecuteReader())
                return new SQLResult(Reader);
        }

        public static int RunSQL(DatabaseType Type, string Query, params SqlParameter[] Parameters)
        {
            using (DbConnection Connection = Open(Managers[Type]))
            using (DbCommand Cmd = Command(Connection, Query, Parameters))
                return Cmd.ExecuteNonQuery();
        }
    }
}
