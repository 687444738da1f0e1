/*
 * Reads the CODE, DESCR and PAR columns of every SISDB.ATT row under the AttendFlag property
 * names, and returns what DB.Execute gives back for that query with OnRead and the empty
 * OnFillParameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class AttendFlags
    {
        public static List<AttendFlag> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    CODE AS OneCharacterAttendanceCode,");
            cmdText.AppendLine("    DESCR AS ShortDescription,");
            cmdText.AppendLine("    PAR AS AttendParticipationFlag");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.ATT");

            return DB.Execute<AttendFlag>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        /// <summary>
        /// Adds nothing, because the query has no parameters.
        /// </summary>
        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// Maps the current reader row by alias. Convert.ToString turns a database null into an
        /// empty string, so no field is left null.
        /// </summary>
        public static AttendFlag OnRead(SqlDataReader reader)
        {
            AttendFlag read = new AttendFlag();

            read.OneCharacterAttendanceCode = Convert.ToString(reader["OneCharacterAttendanceCode"]);
            read.ShortDescription = Convert.ToString(reader["ShortDescription"]);
            read.AttendParticipationFlag = Convert.ToString(reader["AttendParticipationFlag"]);

            return read;
        }
    }
}
