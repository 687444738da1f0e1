/*
 * Reads TB test results for students at the configured schools from an Aeries SQL Server database
 * and turns them into HealthTb records. Each IMM row holds two test slots, so GetAeriesCSData
 * unions one SELECT per slot. Each SELECT looks up the test type description in COD, and the
 * combined table goes to Process. Get rejects the classic Aeries type with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace AeriesExtract.Data
{
    public class HealthTbRecords
    {
        public static List<HealthTb> Get()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                throw new NotSupportedException();
            }
            else
            {
                return GetAeriesCSData();
            }
        }

        /// <summary>
        /// A student with both slots dated yields two rows. UNION also drops rows that are
        /// identical in every column.
        /// </summary>
        public static List<HealthTb> GetAeriesCSData()
        {
            var permIdTable = AeriesFunctions.IsPermIdTable("IMM");
            var sql = new StringBuilder();

            // Get students
            sql.Append("SELECT");
            sql.Append("\tSTU.ID");
            sql.Append("\t, STU.CID");
            sql.Append("\t, STU.LN");
            sql.Append("\t, STU.FN");
            sql.Append("\t, STU.MN");
            sql.Append("\t, STU.BD");
            // Both halves must list the same number of columns in the same order, because UNION
            // pairs them by position and takes the result names from this first SELECT.
            sql.Append("\t, IMM.TT1");
            sql.Append("\t, COD.DE AS [TEST_TYPE]");
            sql.Append("\t, IMM.T1 AS [TEST_DATE]");
            sql.Append("\t, IMM.T3 AS [READ_DATE]");
            sql.Append("\t, IMM.M1 AS [MM_IND]");
            sql.Append("\t, IMM.B1 AS [POS]");
            sql.Append("\t, IMM.N1 AS [NEG]");
            sql.Append(" FROM");
            // COD is LEFT JOINed, so a test code with no matching COD entry still returns a row,
            // with a null TEST_TYPE that Process turns into an empty string.
            sql.Append("\tSTU INNER JOIN (IMM LEFT JOIN COD ON COD.TC = 'IMM' AND COD.FC = 'TT1' AND COD.CD = IMM.TT1)");
            // Same IMM-to-STU link as the immunization summary: PID when IsPermIdTable says so,
            // otherwise school code and student number.
            if (permIdTable)
            {
                sql.Append("\tON IMM.PID = STU.ID");
            }
            else
            {
                sql.Append("\tON IMM.SC = STU.SC AND IMM.SN = STU.SN");
            }
            sql.Append(" WHERE");
            sql.Append("\tSTU.DEL = 0 AND IMM.DEL = 0");
            sql.Append("\tAND [STU].[TG] <> '*'");
            sql.Append("  AND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            // Only a slot with a test date produces a row.
            sql.Append("\tAND IMM.T1 IS NOT NULL");
            sql.Append(" UNION");
            sql.Append(" SELECT");
            sql.Append("\tSTU.ID");
            sql.Append("\t, STU.CID");
            sql.Append("\t, STU.LN");
            sql.Append("\t, STU.FN");
            sql.Append("\t, STU.MN");
            sql.Append("\t, STU.BD");
            sql.Append("\t, IMM.TT2");
            sql.Append("\t, COD.DE AS [TEST_TYPE]");
            sql.Append("\t, IMM.T2 AS [TEST_DATE]");
            sql.Append("\t, IMM.T4 AS [READ_DATE]");
            sql.Append("\t, IMM.M2 AS [MM_IND]");
            sql.Append("\t, IMM.B2 AS [POS]");
            sql.Append("\t, IMM.N2 AS [NEG]");
            sql.Append(" FROM");
            // The second slot reads T2 as test date, T4 as read date, and M2, B2 and N2, matching
            // COD entries filed under field TT1 against IMM.TT2.
            sql.Append("\tSTU INNER JOIN (IMM LEFT JOIN COD ON COD.TC = 'IMM' AND COD.FC = 'TT1' AND COD.CD = IMM.TT2)");
            if (permIdTable)
            {
                sql.Append("\tON IMM.PID = STU.ID");
            }
            else
            {
                sql.Append("\tON IMM.SC = STU.SC AND IMM.SN = STU.SN");
            }
            sql.Append(" WHERE");
            sql.Append("\tSTU.DEL = 0 AND IMM.DEL = 0");
            sql.Append("\tAND [STU].[TG] <> '*'");
            sql.Append("  AND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            sql.Append("\tAND IMM.T2 IS NOT NULL");

            var data = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            return Process(data);
        }
        
        /// <summary>
        /// A null table or one with no rows returns null rather than an empty list.
        /// </summary>
        internal static List<HealthTb> Process(DataTable data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.Rows == null || data.Rows.Count < 1)
            {
                return null;
            }

            var dataRows = new List<HealthTb>();
            HealthTb htRow;

            foreach (DataRow r in data.Rows)
            {
                htRow = new HealthTb();

                htRow.StudentID = r["ID"].ToString();
                htRow.SSID = r["CID"].ToString();
                htRow.LastName = r["LN"].ToString().Trim();
                htRow.FirstName = r["FN"].ToString().Trim();
                htRow.MiddleName = r["MN"].ToString().Trim();
                htRow.BirthDate = r["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["BD"]);
                htRow.TestType = r["TEST_TYPE"].ToString();
                htRow.TestDate = r["TEST_DATE"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["TEST_DATE"]);
                htRow.ReadDate = r["READ_DATE"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["READ_DATE"]);
                htRow.MillimeterInduration = r["MM_IND"].ToString();
                // Only a POS value of X, in any case and with spaces trimmed, gives P; a blank or
                // any other value gives N.
                htRow.ImpressionStatus = r["POS"].ToString().Trim().ToUpper() == "X" ? "P" : "N";

                dataRows.Add(htRow);
            }

            return dataRows;
        }
    }
}
