/*
 * Runs OleDb commands, each on its own connection that is opened, used and disposed inside the
 * call, so calls share no connection state. Every method copies the non-null entries of an
 * optional parameter array onto the command before running it. Depending on the method, it then
 * returns the affected-row count, a scalar, or a DataTable filled from a data reader. GetDataTable
 * adds the failing query text to any error, and DoesTableExist reads the provider's schema instead
 * of running SQL.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace AeriesExtract.Data
{
    public class AccessHelper
    {

        /// <summary>
        /// Returns the count that ExecuteNonQuery reports, such as the rows changed by an UPDATE or
        /// DELETE.
        /// </summary>
        public static int RunNonQuery(string query, OleDbParameter[] parms, string connectionString)
        {
            int retVal = 0;

            using (OleDbConnection cn = new OleDbConnection(connectionString))
            {
                cn.Open();
                using (OleDbCommand cmd = new OleDbCommand(query, cn))
                {
                    // OleDb binds parameters to ? placeholders by position, not by name, so the
                    // array order must match the placeholders. A null entry is skipped and every
                    // later parameter moves up one place: with {a, null, b}, b binds to the second
                    // ?.
                    if (parms != null)
                    {
                        foreach (OleDbParameter p in parms)
                        {
                            if (p != null)
                            {
                                cmd.Parameters.Add(p);
                            }
                        }
                    }

                    retVal = cmd.ExecuteNonQuery();
                }
                cn.Close();
            }
            return retVal;
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first row. It gives null when no row comes
        /// back and DBNull.Value when that cell is empty, so callers must check for both before
        /// converting.
        /// </summary>
        public static object RunScalar(string query, OleDbParameter[] parms, string connectionString)
        {
            object retVal = null;

            using (OleDbConnection cn = new OleDbConnection(connectionString))
            {
                cn.Open();
                using (OleDbCommand cmd = new OleDbCommand(query, cn))
                {
                    if (parms != null)
                    {
                        foreach (OleDbParameter p in parms)
                        {
                            if (p != null)
                            {
                                cmd.Parameters.Add(p);
                            }
                        }
                    }

                    retVal = cmd.ExecuteScalar();
                }
                cn.Close();
            }
            return retVal;
        }

        public static DataTable GetDataTable(string sql, OleDbParameter[] parms, string connectionString)
        {
            return GetDataTable(string.Empty, sql, parms, connectionString);
        }

        public static DataTable GetDataTable(string tableName, string sql, OleDbParameter[] parms, string connectionString)
        {
            try
            {
                DataTable retVal = new DataTable(tableName);

                using (OleDbConnection cn = new OleDbConnection(connectionString))
                {
                    cn.Open();
                    using (OleDbCommand cmd = new OleDbCommand(sql, cn))
                    {
                        if (parms != null)
                        {
                            foreach (OleDbParameter p in parms)
                            {
                                if (p != null)
                                {
                                    cmd.Parameters.Add(p);
                                }
                            }
                        }

                        using (OleDbDataReader dr = cmd.ExecuteReader())
                        {
                            // Load takes the columns and rows of the reader's first result set.
                            // The reader is closed inside its using block before the connection is
                            // closed.
                            retVal.Load(dr);
                            dr.Close();
                        }
                    }
                    cn.Close();
                }

                return retVal;
            }
            catch (Exception e)
            {
                // Any failure, including one while opening the connection, is rethrown as a plain
                // Exception. Its message holds both the provider message and the SQL text, and the
                // first exception is kept as InnerException.
                throw new Exception(string.Format("Error: '{0}'  Query: '{1}'", e.Message, sql), e);
            }

        }

        /// <summary>
        /// Because CommandType is StoredProcedure, the procedure argument is a procedure name, not
        /// SQL text. Its first result set is returned in a table named "Data".
        /// </summary>
        public static DataTable RunStoredProcedure(string procedure, OleDbParameter[] parms, string connectionString)
        {
            DataTable retVal = new DataTable("Data");

            using (OleDbConnection cn = new OleDbConnection(connectionString))
            {
                cn.Open();
                using (OleDbCommand cmd = new OleDbCommand(procedure, cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    if (parms != null)
                    {
                        foreach (OleDbParameter p in parms)
                        {
                            if (p != null)
                            {
                                cmd.Parameters.Add(p);
                            }
                        }
                    }

                    using (OleDbDataReader dr = cmd.ExecuteReader())
                    {
                        retVal.Load(dr);
                        dr.Close();
                    }

                }
                cn.Close();
            }

            return retVal;
        }

        public static bool DoesTableExist(string table, string connectionString)
        {
            DataTable dt;
            using (OleDbConnection cn = new OleDbConnection(connectionString))
            {
                cn.Open();
                // The restriction array filters on catalog, schema, table name and table type, in
                // that order. Only the fourth is set, so every table of type "TABLE" is listed
                // while views and system tables are left out.
                dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                cn.Close();

                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Column 2 of the schema table is TABLE_NAME. The == test is exact and
                        // case-sensitive, so "Stu" does not match "STU". Returning from inside the
                        // using block still disposes the connection.
                        if (dr[2].ToString() == table)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

    }
}
