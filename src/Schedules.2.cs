/*
 * Builds the master-schedule query over SISDB.SCH joined to SISDB.MST, limited to the loaded terms
 * minus those listed in settings, and maps each row to a Schedule. Term IDs reach the query as
 * @Term0, @Term1 and so on. string.Format inserts these names into the IN list, and the inline
 * delegate binds their values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Schedules
    {
        public static List<Schedule> GetSchedules(List<Term> terms)
        {
            // With no term list, as when the terms extract was off, no query runs and null is
            // returned.
            if (terms != null)
            {
                StringBuilder cmdText = new StringBuilder();
                cmdText.AppendLine("SELECT");
                cmdText.AppendLine("     SISDB.SCH.SC AS CourseID");
                cmdText.AppendLine("    ,SISDB.MST.MST AS SectionID");
                // The -- comments end only at the line break that AppendLine adds; joining these
                // lines would comment out the rest of the query. A TN that is empty or all spaces
                // gives SC and SN joined by a dash, so SC 1234 and SN 5 give '1234-5'. A null TN
                // makes LEN null, so it takes the ELSE branch and OnRead reads it as an empty
                // string.
                cmdText.AppendLine("    ,case when LEN(RTRIM(LTRIM(SISDB.MST.TN))) = 0 THEN CAST(SISDB.MST.SC AS VARCHAR(100)) + '-' + CAST(SISDB.MST.SN AS VARCHAR(20)) -- When TN is blank, combine CourseID with Section Number");
                cmdText.AppendLine("    ELSE SISDB.MST.TN -- Otherwise, use normal Teacher Number.");
                cmdText.AppendLine("    END AS TeacherNumber");
                cmdText.AppendLine("    ,SISDB.SCH.TERM AS TermID");
                cmdText.AppendLine("    ,SISDB.SCH.S# AS SiteID");
                cmdText.AppendLine("    ,SISDB.SCH.RM AS Room");
                cmdText.AppendLine("    ,SISDB.SCH.P# AS PeriodID");
                cmdText.AppendLine("    ,SISDB.SCH.M# AS PeriodMinutes");
                cmdText.AppendLine("FROM");
                cmdText.AppendLine("    SISDB.SCH,");
                cmdText.AppendLine("    SISDB.MST");
                cmdText.AppendLine("WHERE");
                cmdText.AppendLine("    SISDB.MST.SC = SISDB.SCH.SC AND");
                cmdText.AppendLine("    SISDB.MST.SN = SISDB.SCH.SN AND");
                // {0} is replaced by the parameter names before the command runs, so any literal
                // brace added to this text must be doubled for string.Format.
                cmdText.AppendLine("    SISDB.SCH.TERM IN ({0}) AND");
                // This also drops rows where IL is null, because the comparison is then unknown.
                cmdText.AppendLine("    SISDB.SCH.IL != 'D'");
                // Orders by CourseID, SectionID, then TermID, the first, second and fourth columns
                // of the SELECT.
                cmdText.AppendLine("ORDER BY 1, 2, 4");

                string terms2Exclude = Settings.TermsToExclude;
                List<string> termList = new List<string>();
                foreach (Term term in terms)
                {
                    // Exclusion is a substring test on the whole setting text. With TermsToExclude
                    // '12,15', terms '1' and '5' are excluded as well as '12' and '15'. Terms from
                    // several sites can repeat an ID, and each copy kept gets its own parameter.
                    if (terms2Exclude.IndexOf(term.TermID.ToString(), StringComparison.OrdinalIgnoreCase) == -1)
                        termList.Add(term.TermID);
                }
                // With no term left, "IN ()" would not run, and no section can match.
                if (termList.Count == 0)
                    return new List<Schedule>();

                // Example: three terms give @Term0,@Term1,@Term2, which string.Format puts inside
                // IN (...).
                List<string> termParameters = new List<string>();
                for (int i = 0; i < termList.Count; i++)
                    termParameters.Add("@Term" + i);

                return DB.Execute<Schedule>(string.Format(cmdText.ToString(), string.Join(",", termParameters.ToArray())), OnRead,
                    delegate(SqlCommand cmd)
                    {
                        // Binds each name to the term at the same index, so termParameters and
                        // termList must stay the same length and order.
                        for (int i = 0; i < termList.Count; i++)
                            cmd.Parameters.AddWithValue(termParameters[i], termList[i]);
                    });
            }

            return null;
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Schedule OnRead(SqlDataReader reader)
        {
            Schedule read = new Schedule();

            read.CourseID = Convert.ToString(reader["CourseID"]);
            read.SectionID = Convert.ToString(reader["SectionID"]);
            read.TeacherNumber = Convert.ToString(reader["TeacherNumber"]);
            read.TermID = Convert.ToString(reader["TermID"]);
            read.SiteID = Convert.ToString(reader["SiteID"]);
            read.Room = Convert.ToString(reader["Room"]);
            // PeriodID and PeriodMinutes are converted to int, so a null or non-numeric value
            // throws here.
            read.PeriodID = Convert.ToInt32(reader["PeriodID"]);
            read.PeriodMinutes = Convert.ToInt32(reader["PeriodMinutes"]);

            return read;
        }
    }
}
