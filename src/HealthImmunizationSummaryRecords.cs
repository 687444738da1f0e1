/*
 * Reads immunization summary data for students at the configured schools from an Aeries SQL Server
 * database and maps each row to a HealthImmunizationSummary. Get is the entry point: it rejects
 * the classic Aeries type and otherwise calls GetAeriesCSData. That method builds one query and
 * hands the resulting table to Process, which uses IsSet to turn the flag columns into booleans.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace AeriesExtract.Data
{
    public class HealthImmunizationSummaryRecords
    {
        public static List<HealthImmunizationSummary> Get()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                // The classic Aeries type has no reader here, so callers must expect
                // NotSupportedException for that setting.
                throw new NotSupportedException();
            }
            else
            {
                return GetAeriesCSData();
            }
        }

        public static List<HealthImmunizationSummary> GetAeriesCSData()
        {
            // Decides how IMM links to STU: by PID against the student ID when IsPermIdTable
            // reports so, otherwise by school code plus student number.
            var permIdTable = AeriesFunctions.IsPermIdTable("IMM");
            var sql = new StringBuilder();

            // Get students
            sql.Append("SELECT");
            // Each fragment begins with a tab that serves as the whitespace between SQL tokens;
            // without it the pieces would fuse, as in SELECTSTU.ID.
            sql.Append("\tSTU.ID");
            sql.Append("\t, STU.CID");
            sql.Append("\t, STU.LN");
            sql.Append("\t, STU.FN");
            sql.Append("\t, STU.MN");
            sql.Append("\t, STU.BD");
            sql.Append("\t, IMM.S1 AS [REQ_MET]");
            sql.Append("\t, IMM.SD AS [REQ_MET_DATE]");
            sql.Append("\t, IMM.SE AS [CURR_UP_TO_DATE]");
            sql.Append("\t, IMM.E1 AS [WAIVER_MED]");
            sql.Append("\t, IMM.E2 AS [WAIVER_MED_TEMP]");
            sql.Append("\t, IMM.E3 AS [WAIVER_PERSONAL]");
            sql.Append("\t, IMM.VE AS [WAIVER_VAR_EX]");
            sql.Append("\t, IMM.VED AS [WAIVER_VAR_EXD]");
            sql.Append(" FROM ");
            sql.Append("\tSTU INNER JOIN IMM ON " + (permIdTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            sql.Append(" WHERE ");
            // Excludes deleted students, deleted IMM rows and students whose TG is '*', and reads
            // only schools listed in AeriesSchoolString.
            sql.Append("\tSTU.DEL = 0 AND IMM.DEL = 0");
            sql.Append("\tAND [STU].[TG] <> '*'");
            sql.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");

            var data = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            return Process(data);
        }

        /// <summary>
        /// A null table and a table with no rows both yield null rather than an empty list, so
        /// callers must check for null.
        /// </summary>
        internal static List<HealthImmunizationSummary> Process(DataTable data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.Rows == null || data.Rows.Count < 1)
            {
                return null;
            }

            var dataRows = new List<HealthImmunizationSummary>();
            HealthImmunizationSummary htRow;

            foreach (DataRow r in data.Rows)
            {
                htRow = new HealthImmunizationSummary();
                htRow.StudentID = r["ID"].ToString();
                htRow.SSID = r["CID"].ToString();
                htRow.LastName = r["LN"].ToString().Trim();
                htRow.FirstName = r["FN"].ToString().Trim();
                htRow.MiddleName = r["MN"].ToString().Trim();
                htRow.BirthDate = r["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["BD"]);
                // A DBNull flag becomes an empty string through ToString, which IsSet reports as
                // false.
                htRow.AllRequirementsMet = IsSet(r["REQ_MET"].ToString());
                htRow.DateAllReqMet = r["REQ_MET_DATE"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["REQ_MET_DATE"]);
                htRow.CurrentlyUpToDate = r["CURR_UP_TO_DATE"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["CURR_UP_TO_DATE"]);
                htRow.PermWaiverMedical = IsSet(r["WAIVER_MED"].ToString());
                htRow.TempWaiverMedical = IsSet(r["WAIVER_MED_TEMP"].ToString());
                htRow.PersonalBeliefsWaiver = IsSet(r["WAIVER_PERSONAL"].ToString());
                htRow.VaricellaVaccineExemption = IsSet(r["WAIVER_VAR_EX"].ToString());
                htRow.VaricellaVaccineExemptionDate = r["WAIVER_VAR_EXD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["WAIVER_VAR_EXD"]);

                dataRows.Add(htRow);
            }

            return dataRows;
        }

        /// <summary>
        /// Trims and upper-cases before testing, so any non-blank value other than N counts as set.
        /// For example, "Y" and "x" give true, while " n " and "" give false. A null argument
        /// throws at Trim.
        /// </summary>
        internal static bool IsSet(string value)
        {
            value = value.Trim().ToUpper();
            if (!String.IsNullOrWhiteSpace(value) && value != "N")
            {
                return true;
            }

            return false;
        }
    }
}
