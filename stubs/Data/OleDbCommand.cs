// Stand-in for System.Data.OleDb over SQLite (see README.md): a Jet SQL command.
using System.Collections.Generic;
using System.Linq;
using Stubs.Data;

namespace System.Data.OleDb
{
    /// <summary>
    /// Parameters are positional: the first binds to the first "?", and so on.
    /// </summary>
    public class OleDbCommand : ScriptCommand
    {
        public OleDbCommand(string commandText, OleDbConnection connection)
            : base(commandText)
        {
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        public List<OleDbParameter> Parameters { get; } = new List<OleDbParameter>();

        protected override ScriptConnection Target => Connection;

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Query());
        }

        /// <summary>
        /// The translator turns the "?" marks into @p0, @p1 ... in order.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, object>> Bindings()
        {
            return Parameters.Select((p, i) => new KeyValuePair<string, object>("@p" + i, p.Value));
        }
    }
}
