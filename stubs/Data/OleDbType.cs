// Stand-in for System.Data.OleDb over SQLite (see README.md): parameter data types.
namespace System.Data.OleDb
{
    /// <summary>
    /// Only the type the project uses.
    /// </summary>
    public enum OleDbType
    {
        Integer = 3
    }
}
