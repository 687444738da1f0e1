// Stand-in for System.Data.OleDb and System.Data.SqlClient over SQLite (see README.md): the shared base of the two commands.
using System;
using System.Collections.Generic;
using System.Data;

namespace Stubs.Data
{
    /// <summary>
    /// Runs CommandText through QueryRunner on the command's open connection. Stored procedures
    /// are not supported.
    /// </summary>
    public abstract class ScriptCommand : IDisposable
    {
        protected ScriptCommand(string commandText)
        {
            CommandText = commandText;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; } = CommandType.Text;

        protected abstract ScriptConnection Target { get; }

        public int ExecuteNonQuery()
        {
            return QueryRunner.NonQuery(Check(), CommandText, Bindings());
        }

        /// <summary>
        /// The first column of the first row, or null when there are no rows.
        /// </summary>
        public object ExecuteScalar()
        {
            return QueryRunner.Scalar(Check(), CommandText, Bindings());
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The parameter names as they appear in the translated SQL, with their values.
        /// </summary>
        protected abstract IEnumerable<KeyValuePair<string, object>> Bindings();

        protected DataTable Query()
        {
            return QueryRunner.Query(Check(), CommandText, Bindings());
        }

        private Microsoft.Data.Sqlite.SqliteConnection Check()
        {
            if (CommandType != CommandType.Text)
            {
                throw new NotSupportedException("The SQLite stand-in runs only CommandType.Text.");
            }
            return Target.Database;
        }
    }
}
