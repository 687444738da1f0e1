// Stand-in for System.Data.OleDb and System.Data.SqlClient over SQLite (see README.md): runs translated SQL and types the results.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Stubs.Data
{
    /// <summary>
    /// Runs SQL on a script database and types each column as Access and SQL Server hand it to
    /// ADO.NET: from the column's declared type, else from its first non-null value.
    /// </summary>
    public static class QueryRunner
    {
        /// <summary>
        /// Runs a statement and returns the affected-row count.
        /// </summary>
        public static int NonQuery(SqliteConnection db, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            using (SqliteCommand cmd = Prepare(db, sql, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, typed as in Query, or null with no rows.
        /// </summary>
        public static object Scalar(SqliteConnection db, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            DataTable table = Query(db, sql, parameters);
            return table.Rows.Count > 0 && table.Columns.Count > 0 ? table.Rows[0][0] : null;
        }

        /// <summary>
        /// Reads the whole result into a DataTable with typed columns and no keys. A repeated
        /// column name gets a number appended (E1, E11), as DataTable.Load would do.
        /// </summary>
        public static DataTable Query(SqliteConnection db, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            using (SqliteCommand cmd = Prepare(db, sql, parameters))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                int count = reader.FieldCount;
                Type[] types = new Type[count];
                for (int i = 0; i < count; i++)
                {
                    // Gives the declared type, or the first row's storage class, or BLOB for NULL.
                    types[i] = TypeFromName(reader.GetDataTypeName(i));
                }

                List<object[]> rows = new List<object[]>();
                while (reader.Read())
                {
                    object[] values = new object[count];
                    reader.GetValues(values);
                    rows.Add(values);
                    for (int i = 0; i < count; i++)
                    {
                        if (types[i] == null && !(values[i] is DBNull))
                        {
                            types[i] = TypeFromName(reader.GetDataTypeName(i));
                        }
                    }
                }

                DataTable table = new DataTable();
                List<string> selectList = null;
                for (int i = 0; i < count; i++)
                {
                    if (types[i] == null)
                    {
                        // No value to go by (no rows, or NULL throughout): look at the expression.
                        selectList = selectList ?? SqlTranslator.SelectList(cmd.CommandText);
                        types[i] = selectList.Count == count ? ExpressionType(selectList[i]) : typeof(object);
                    }
                    // SQLite names a column reached through a parenthesized join "CO:1"; drop the suffix.
                    string name = Regex.Replace(reader.GetName(i), @":\d+$", "");
                    string unique = name;
                    for (int n = 1; table.Columns.Contains(unique); n++)
                    {
                        unique = name + n.ToString(CultureInfo.InvariantCulture);
                    }
                    table.Columns.Add(unique, types[i]);
                }

                foreach (object[] values in rows)
                {
                    for (int i = 0; i < count; i++)
                    {
                        values[i] = ToType(values[i], types[i]);
                    }
                    table.Rows.Add(values);
                }
                table.AcceptChanges();
                return table;
            }
        }

        private static SqliteCommand Prepare(SqliteConnection db, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            SqliteCommand cmd = db.CreateCommand();
            cmd.CommandText = SqlTranslator.Translate(sql);
            foreach (KeyValuePair<string, object> p in parameters)
            {
                cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>
        /// Maps a declared type name (or a storage class name) to the CLR type; BLOB, which
        /// SQLite reports for a NULL expression, gives null for "not known yet".
        /// </summary>
        private static Type TypeFromName(string name)
        {
            string n = (name ?? "").ToUpperInvariant();
            int parenthesis = n.IndexOf('(');
            n = (parenthesis >= 0 ? n.Substring(0, parenthesis) : n).Trim();
            switch (n)
            {
                case "INT": case "INTEGER": return typeof(int);
                case "SMALLINT": return typeof(short);
                case "BIT": return typeof(bool);
                case "DATETIME": case "DATE": return typeof(DateTime);
                case "DECIMAL": case "NUMERIC": case "MONEY": return typeof(decimal);
                case "FLOAT": case "REAL": return typeof(double);
                case "BLOB": case "": return null;
                default: return typeof(string);
            }
        }

        /// <summary>
        /// Types a column that has no value (no rows, or NULL throughout) from its select-list
        /// text: NULL is Object, a whole number or COUNT(...) Int32, a decimal number Double, and
        /// anything else String (SQLite keeps text and dates as text), so that every school's
        /// table gets the same column types for DataTable.Merge.
        /// </summary>
        private static Type ExpressionType(string item)
        {
            string expr = Regex.Replace(item, @"\s+AS\s+(\[[^\]]*\]|\w+)\s*$", "", RegexOptions.IgnoreCase).Trim();
            if (expr.Equals("NULL", StringComparison.OrdinalIgnoreCase))
            {
                return typeof(object);
            }
            if (Regex.IsMatch(expr, @"^(-?\d+|COUNT\s*\(.*\))$", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                return typeof(int);
            }
            return Regex.IsMatch(expr, @"^-?\d*\.\d+$") ? typeof(double) : typeof(string);
        }

        /// <summary>
        /// Converts a raw SQLite value (Int64, Double, String, byte[]) to the column type; dates
        /// are ISO text such as '2025-08-15' or '2025-08-15 10:30:00'.
        /// </summary>
        private static object ToType(object value, Type type)
        {
            if (value is DBNull || type == typeof(object) || type == value.GetType())
            {
                return value;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
