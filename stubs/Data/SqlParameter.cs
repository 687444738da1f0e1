// Stand-in for System.Data.SqlClient over SQLite (see README.md): a named parameter.
namespace System.Data.SqlClient
{
    /// <summary>
    /// A name such as "@sc" and the value passed to SQLite as is.
    /// </summary>
    public class SqlParameter
    {
        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }
}
