/*
 * Runs SQL Server commands for the data classes. Each static method opens its own connection from
 * the given connection string, attaches the non-null entries of the parameter array, runs the
 * command once, and disposes the command and connection before it returns. No connection or
 * transaction is shared between calls, so each call stands on its own. Results come back as an
 * affected-row count, a raw scalar, or a fully loaded DataTable that stays usable after the
 * connection closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class SQLServerHelper
    {
        /// <summary>
        /// Returns the count that ExecuteNonQuery reports. That count is -1 when no row count is
        /// produced, as with DDL or a batch under SET NOCOUNT ON. A null parms array and null
        /// entries in it are both skipped.
        /// </summary>
        public static int RunNonQuery(string query, SqlParameter[] parms, string connectionString)
        {
            int records = 0;

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand(query, conn))
                {
                    // A SqlParameter can belong to only one SqlParameterCollection, and disposing
                    // the command does not detach it. Passing the same instances to a second call
                    // therefore throws ArgumentException, so build fresh parameters for each call.
                    if (parms != null)
                    {
                        foreach (SqlParameter parm in parms)
                        {
                            if (parm != null)
                                cmd.Parameters.Add(parm);
                        }
                    }

                    records = cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
            return records;
        }

        /// <summary>
        /// Returns the first column of the first row. The result is null when the query yields no
        /// rows and DBNull.Value when that cell is SQL NULL, so callers must test for both.
        /// </summary>
        public static object RunScalar(string query, SqlParameter[] parms, string connectionString)
        {
            object result = null;

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand(query, conn))
                {
                    if (parms != null)
                    {
                        foreach (SqlParameter parm in parms)
                        {
                            if (parm != null)
                                cmd.Parameters.Add(parm);
                        }
                    }

                    result = cmd.ExecuteScalar();
                }
                conn.Close();
            }
            return result;
        }
        
        /// <summary>
        /// Same as the four-argument overload with an empty table name.
        /// </summary>
        public static DataTable GetDataTable(string sql, SqlParameter[] parms, string connectionString)
        {
            return GetDataTable(string.Empty, sql, parms, connectionString);
        }

        public static DataTable GetDataTable(string tableName, string sql, SqlParameter[] parms, string connectionString)
        {
            DataTable output = new DataTable(tableName);

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    if (parms != null)
                    {
                        foreach (SqlParameter parm in parms)
                        {
                            if (parm != null)
                                cmd.Parameters.Add(parm);
                        }
                    }

                    // Load copies the rows into output before the reader and connection close, so
                    // the returned table holds no open database resources.
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        output.Load(dr);
                        dr.Close();
                    }
                }
                conn.Close();
            }

            return output;
        }

        /// <summary>
        /// procedure is taken as a stored-procedure name rather than SQL text because CommandType
        /// is StoredProcedure. The result table is always named Data.
        /// </summary>
        public static DataTable RunStoredProcedure(string procedure, SqlParameter[] parms, string connectionString)
        {
            DataTable output = new DataTable("Data");

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand(procedure, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (parms != null)
                    {
                        foreach (SqlParameter parm in parms)
                        {
                            if (parm != null)
                                cmd.Parameters.Add(parm);
                        }
                    }

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        output.Load(dr);
                        dr.Close();
                    }
                }
                conn.Close();
            }

            return output;
        }

        /// <summary>
        /// Counts user tables (sysobjects type 'U') whose upper-cased name equals the upper-cased
        /// tableName, so the match ignores case: 'Students' finds STUDENTS. tableName must not be
        /// null, since ToUpper is called on it.
        /// </summary>
        public static bool DoesTableExist(string tableName, string connectionString)
        {
			string sql = "select count(*) as [exists] from sysobjects where type = 'U' and upper(name) = @tbl";

			List<SqlParameter> parms = new List<SqlParameter>();
			parms.Add(new SqlParameter("@tbl", tableName.ToUpper()));

			bool output = false;
			using (SqlConnection conn = new SqlConnection(connectionString))
			{
				conn.Open();
	
				using (SqlCommand cmd = new SqlCommand(sql, conn))
				{
					if (parms != null)
					{
						foreach (SqlParameter parm in parms)
						{
							if (parm != null)
								cmd.Parameters.Add(parm);
						}
					}
	
					object exists = cmd.ExecuteScalar();
					// The null test only guards an empty result. Any count above zero means the
					// table exists.
					output = exists != null && Convert.ToInt32(exists) > 0;
				}
				conn.Close();
			}

			return output;
        }
    }
}
