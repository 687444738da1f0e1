// Stand-in for System.Data.OleDb over SQLite (see README.md): a connection to one school's script database.
using Microsoft.Data.Sqlite;
using Stubs.Data;

namespace System.Data.OleDb
{
    /// <summary>
    /// Open builds a fresh in-memory database from the script named by "Data Source"; Close
    /// drops it.
    /// </summary>
    public class OleDbConnection : ScriptConnection
    {
        public OleDbConnection(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Only OleDbSchemaGuid.Tables. Rows hold TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME and
        /// TABLE_TYPE ("TABLE" or "VIEW"); restrictions 2 (name) and 3 (type) filter them.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Tables)
            {
                throw new NotSupportedException("The SQLite stand-in only lists tables.");
            }

            DataTable table = new DataTable("Tables");
            table.Columns.Add("TABLE_CATALOG", typeof(string));
            table.Columns.Add("TABLE_SCHEMA", typeof(string));
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));

            using (SqliteCommand cmd = Database.CreateCommand())
            {
                cmd.CommandText = "SELECT name, CASE type WHEN 'view' THEN 'VIEW' ELSE 'TABLE' END FROM main.sqlite_master"
                    + " WHERE type IN ('table', 'view') AND substr(name, 1, 7) <> 'sqlite_' ORDER BY name";
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        string type = reader.GetString(1);
                        if (Allows(restrictions, 2, name) && Allows(restrictions, 3, type))
                        {
                            table.Rows.Add(null, null, name, type);
                        }
                    }
                }
            }
            table.AcceptChanges();
            return table;
        }

        private static bool Allows(object[] restrictions, int index, string value)
        {
            return restrictions == null || restrictions.Length <= index || restrictions[index] == null
                || restrictions[index].ToString() == value;
        }
    }
}
