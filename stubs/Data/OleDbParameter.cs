// Stand-in for System.Data.OleDb over SQLite (see README.md): a positional parameter.
namespace System.Data.OleDb
{
    /// <summary>
    /// The name is kept but not used for binding; the value is passed to SQLite as is.
    /// </summary>
    public class OleDbParameter
    {
        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
            OleDbType = dataType;
        }

        public string ParameterName { get; set; }

        public OleDbType OleDbType { get; set; }

        public object Value { get; set; }
    }
}
