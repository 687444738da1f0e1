// Stand-in for System.Data.OleDb over SQLite (see README.md): reads a query result.
using Stubs.Data;

namespace System.Data.OleDb
{
    /// <summary>
    /// Reads a result that was loaded in full when the command ran.
    /// </summary>
    public class OleDbDataReader : TableDataReader
    {
        internal OleDbDataReader(DataTable table)
            : base(table)
        {
        }
    }
}
