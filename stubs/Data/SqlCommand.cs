// Stand-in for System.Data.SqlClient over SQLite (see README.md): a T-SQL command.
using System.Collections.Generic;
using System.Linq;
using Stubs.Data;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Parameters bind by name (@sc, @TC ...).
    /// </summary>
    public class SqlCommand : ScriptCommand
    {
        public SqlCommand(string commandText, SqlConnection connection)
            : base(commandText)
        {
            Connection = connection;
        }

        public SqlConnection Connection { get; set; }

        public List<SqlParameter> Parameters { get; } = new List<SqlParameter>();

        protected override ScriptConnection Target => Connection;

        public SqlDataReader ExecuteReader()
        {
            // Reads the whole result at once, unlike SqlClient, which streams rows from the
            // server.
            return new SqlDataReader(Query());
        }

        protected override IEnumerable<KeyValuePair<string, object>> Bindings()
        {
            return Parameters.Select(p => new KeyValuePair<string, object>(
                p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName, p.Value));
        }
    }
}
