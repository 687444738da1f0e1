// Stand-in for System.Data.OleDb over SQLite (see README.md): schema row-set identifiers.
namespace System.Data.OleDb
{
    /// <summary>
    /// Only the table list, as OleDbConnection.GetOleDbSchemaTable supports.
    /// </summary>
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }
}
