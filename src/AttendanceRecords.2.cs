/*
 * Reads attendance rows from SISDB.SA for students who also have a row in SISDB.SCE, and maps them
 * to Attendance records with the date as a DateTime and every other field as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class AttendanceRecords
    {
        public static List<Attendance> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT DISTINCT");
            cmdText.AppendLine("    SA.ID AS StudentID,");
            cmdText.AppendLine("    SA.SCE AS StudentEnrollmentRecNum,");
            cmdText.AppendLine("    SA.CODE AS AttendanceCode,");
            cmdText.AppendLine("    SA.ATT AS ClockHoursAttended,");
            cmdText.AppendLine("    SA.TAR AS ClockHoursAbsent,");
            cmdText.AppendLine("    SA.DATE AS AttendanceDate,");
            cmdText.AppendLine("    SA.CLASSES AS NumClassesScheduled,");
            cmdText.AppendLine("    SA.YEAR AS CalendarYear,");
            cmdText.AppendLine("    SA.SESS AS TermID,");
            cmdText.AppendLine("    SA.SDY AS ScheduledDayType");
            cmdText.AppendLine("FROM");
            // The comma join plus the WHERE below works as an inner join on ID. No SCE column is
            // selected, so SCE only limits the rows to students that have at least one SCE row.
            cmdText.AppendLine("    SISDB.SA,");
            cmdText.AppendLine("    SISDB.SCE");
            cmdText.AppendLine("WHERE");
            // A student with several SCE rows matches each attendance row once per SCE row, and
            // DISTINCT keeps it once.
            cmdText.AppendLine("    SA.ID = SCE.ID");

            return DB.Execute<Attendance>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// AttendanceDate must be non-null, or Convert.ToDateTime throws out of OnRead. The other
        /// fields go through Convert.ToString, which turns a null into an empty string.
        /// </summary>
        public static Attendance OnRead(SqlDataReader reader)
        {
            Attendance read = new Attendance();

            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.StudentEnrollmentRecNum = Convert.ToString(reader["StudentEnrollmentRecNum"]);
            read.AttendanceCode = Convert.ToString(reader["AttendanceCode"]);
            read.ClockHoursAttended = Convert.ToString(reader["ClockHoursAttended"]);
            read.ClockHoursAbsent = Convert.ToString(reader["ClockHoursAbsent"]);
            read.AttendanceDate = Convert.ToDateTime(reader["AttendanceDate"]);
            read.NumClassesScheduled = Convert.ToString(reader["NumClassesScheduled"]);
            read.CalendarYear = Convert.ToString(reader["CalendarYear"]);
            read.TermID = Convert.ToString(reader["TermID"]);
            read.ScheduledDayType = Convert.ToString(reader["ScheduledDayType"]);

            return read;
        }

    }
}
