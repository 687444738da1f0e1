/*
 * Reads SISDB.STU rows that have at least one of the exemption, completion or eligibility dates,
 * and maps each to a HealthImmunizationSummary. The three dates become nullable DateTimes and the
 * three codes become text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class HealthImmunizationSummaryRecords
    {
        public static List<HealthImmunizationSummary> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("     ID AS StudentID");
            cmdText.AppendLine("    ,EXEMPT AS ExemptType");
            cmdText.AppendLine("    ,EXEM_DATE AS ExemptionDate");
            cmdText.AppendLine("    ,IMM_COMP AS ImmuneComp");
            cmdText.AppendLine("    ,COMP_DATE AS ImmuneCompDate");
            cmdText.AppendLine("    ,IMM_ELIG AS ImmuneElig");
            cmdText.AppendLine("    ,ELIG_DATE AS ImmuneEligDate");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.STU");
            cmdText.AppendLine("WHERE");
            // Rows with all three dates null are left out, so a student with only codes and no
            // dates is not extracted.
            cmdText.AppendLine("    EXEM_DATE IS NOT NULL OR");
            cmdText.AppendLine("    COMP_DATE IS NOT NULL OR");
            cmdText.AppendLine("    ELIG_DATE IS NOT NULL");

            return DB.Execute<HealthImmunizationSummary>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// The query only guarantees one of the three dates is non-null; a null date is read as
        /// null.
        /// </summary>
        public static HealthImmunizationSummary OnRead(SqlDataReader reader)
        {
            HealthImmunizationSummary read = new HealthImmunizationSummary();

            read.StudentID = Convert.ToString(reader["StudentID"]);
            // Code fields go through Convert.ToString, so a null code becomes an empty string even
            // when its date is set.
            read.ExemptType = Convert.ToString(reader["ExemptType"]);
            read.ExemptionDate = reader["ExemptionDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["ExemptionDate"]);
            read.ImmuneComp = Convert.ToString(reader["ImmuneComp"]);
            read.ImmuneCompDate = reader["ImmuneCompDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["ImmuneCompDate"]);
            read.ImmuneElig = Convert.ToString(reader["ImmuneElig"]);
            read.ImmuneEligDate = reader["ImmuneEligDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["ImmuneEligDate"]);

            return read;
        }
    }
}
