// Stand-in for System.Data.SqlClient over SQLite (see README.md): a connection to the shared script database.
using Stubs.Data;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Open builds a fresh in-memory database from the script named by "Data Source"; Close
    /// drops it.
    /// </summary>
    public class SqlConnection : ScriptConnection
    {
        public SqlConnection(string connectionString)
            : base(connectionString)
        {
        }
    }
}
