/*
 * Reads SISDB.CAL rows whose ACTUALDATE falls on the same day as D1, and returns S#, PER# and a
 * text date as AttendPer records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class AttendPers
    {
        public static List<AttendPer> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    S# AS SiteID,");
            cmdText.AppendLine("    PER# AS AttendanceMonthNumber,");
            // Builds text from three parts joined by commas, month first: MONTH 9, DAY 5 and YEAR
            // y give '9,5,y'. A null part makes the whole value null, which OnRead reads as an
            // empty string.
            cmdText.AppendLine("    CAST(MONTH AS VARCHAR(20)) + ',' + CAST(DAY AS VARCHAR(20)) + ',' + CAST(YEAR AS VARCHAR(20)) AS ActualDate");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.CAL");
            cmdText.AppendLine("WHERE");
            // DATEDIFF in days is 0 when both values fall on the same calendar day, whatever their
            // times. ACTUALDATE here is the CAL column, not the alias above, because SELECT
            // aliases aren't visible in WHERE.
            cmdText.AppendLine("    DATEDIFF(DAY, ACTUALDATE, D1) = 0");

            return DB.Execute<AttendPer>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static AttendPer OnRead(SqlDataReader reader)
        {
            AttendPer read = new AttendPer();

            read.SiteID = Convert.ToString(reader["SiteID"]);
            read.AttendanceMonthNumber = Convert.ToString(reader["AttendanceMonthNumber"]);
            read.ActualDate = Convert.ToString(reader["ActualDate"]);

            return read;
        }
    }
}
