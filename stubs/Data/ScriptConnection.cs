// Stand-in for System.Data.OleDb and System.Data.SqlClient over SQLite (see README.md): the shared base of the two connections.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Stubs.Data
{
    /// <summary>
    /// Open builds a fresh in-memory SQLite database from the SQL script that the connection
    /// string's "Data Source" names (a relative path is taken from the current directory) and
    /// adds the SQL Server catalog views the project reads; Close drops it.
    /// </summary>
    public class ScriptConnection : IDisposable
    {
        /// <summary>
        /// sysobjects lists user tables as type 'U'; syscolumns has one row per column. Names
        /// compare without case, as under SQL Server's default collation.
        /// </summary>
        private const string CatalogViews =
            "CREATE TEMP VIEW sysobjects AS SELECT m.rowid AS id, m.name COLLATE NOCASE AS name, 'U' AS type"
            + " FROM main.sqlite_master AS m WHERE m.type = 'table' AND substr(m.name, 1, 7) <> 'sqlite_';"
            + " CREATE TEMP VIEW syscolumns AS SELECT m.rowid AS id, c.name COLLATE NOCASE AS name"
            + " FROM main.sqlite_master AS m, pragma_table_info(m.name, 'main') AS c"
            + " WHERE m.type = 'table' AND substr(m.name, 1, 7) <> 'sqlite_';";

        private SqliteConnection _db;

        protected ScriptConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        internal SqliteConnection Database
        {
            get
            {
                if (_db == null)
                {
                    throw new InvalidOperationException("The connection is not open.");
                }
                return _db;
            }
        }

        public void Open()
        {
            if (_db != null)
            {
                return;
            }
            string script = File.ReadAllText(DataSource(ConnectionString));
            _db = new SqliteConnection("Data Source=:memory:");
            _db.Open();
            Run(script);
            Run(CatalogViews);
        }

        public void Close()
        {
            if (_db != null)
            {
                _db.Dispose();
                _db = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Returns the value of the "Data Source" key, e.g. "stubs/data/school1.sql".
        /// </summary>
        public static string DataSource(string connectionString)
        {
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(eq + 1).Trim().Trim('"', '\'');
                }
            }
            throw new ArgumentException("The connection string names no Data Source: " + connectionString);
        }

        private void Run(string sql)
        {
            using (SqliteCommand cmd = _db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
