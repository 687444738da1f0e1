/*
 * Reads every SISDB.SDI row into a Discipline record. The event date is required, the resolve and
 * court dates may be null, and the rest, including both narratives, come through as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class DisciplineRecords
    {
        public static List<Discipline> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            // Leading commas keep each alias on its own line. The names OnRead looks up must match
            // these aliases.
            cmdText.AppendLine("     ID AS StudentID");
            cmdText.AppendLine("    ,DIS AS ShortCode");
            cmdText.AppendLine("    ,DIS_DATE AS EventDate");
            cmdText.AppendLine("    ,RESOLV_DATE AS EventResolvDate");
            cmdText.AppendLine("    ,INC AS IncidentID");
            cmdText.AppendLine("    ,NARR AS IncidentNarrative");
            cmdText.AppendLine("    ,INV_NARR AS InvolvementNarrative");
            cmdText.AppendLine("    ,ENT_USER AS ReportedBy");
            cmdText.AppendLine("    ,S# AS SiteID");
            cmdText.AppendLine("    ,DEPT AS TakenBy");
            cmdText.AppendLine("    ,COURT_DATE AS CourtDate");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.SDI");

            return DB.Execute<Discipline>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// EventDate must be non-null, or the DateTime conversion throws; an event not yet resolved
        /// or taken to court has a null EventResolvDate or CourtDate.
        /// </summary>
        public static Discipline OnRead(SqlDataReader reader)
        {
            Discipline read = new Discipline();

            // Fields with no null check go through Convert.ToString, so a null narrative or code
            // becomes an empty string.
            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.ShortCode = Convert.ToString(reader["ShortCode"]);
            read.EventDate = Convert.ToDateTime(reader["EventDate"]);
            read.EventResolvDate = reader["EventResolvDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["EventResolvDate"]);
            read.IncidentID = Convert.ToString(reader["IncidentID"]);
            read.IncidentNarrative = Convert.ToString(reader["IncidentNarrative"]);
            read.InvolvementNarrative = Convert.ToString(reader["InvolvementNarrative"]);
            read.ReportedBy = Convert.ToString(reader["ReportedBy"]);
            read.SiteID = Convert.ToString(reader["SiteID"]);
            read.TakenBy = Convert.ToString(reader["TakenBy"]);
            read.CourtDate = reader["CourtDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["CourtDate"]);

            return read;
        }
    }
}
