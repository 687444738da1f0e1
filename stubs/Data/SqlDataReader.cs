// Stand-in for System.Data.SqlClient over SQLite (see README.md): reads a query result.
using Stubs.Data;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Reads a result that was loaded in full when the command ran.
    /// </summary>
    public class SqlDataReader : TableDataReader
    {
        internal SqlDataReader(DataTable table)
            : base(table)
        {
        }
    }
}
