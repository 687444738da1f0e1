/*
 * Reads ID, PGMSTAT, DATEIN and DATEOUT from every SISDB.DEM row into Program records, keeping all
 * four values as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Programs
    {
        /// <summary>
        /// Inside this namespace, Program means the record type declared here, not the console
        /// class of the same name.
        /// </summary>
        public static List<Program> GetPrograms()
        {
            StringBuilder cmdText = new StringBuilder();

                cmdText.AppendLine("SELECT");
                cmdText.AppendLine("    SISDB.DEM.ID AS ParticipantID,");
                cmdText.AppendLine("	SISDB.DEM.PGMSTAT AS ProgramId,");
                cmdText.AppendLine("	SISDB.DEM.DATEIN AS StartDate,");
                cmdText.AppendLine("    SISDB.DEM.DATEOUT AS EndDate");
                cmdText.AppendLine("FROM");
                cmdText.AppendLine("    SISDB.DEM");
            
            return DB.Execute<Program>(cmdText.ToString(), OnRead, OnFillParameters);            
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Program OnRead(SqlDataReader reader)
        {
            Program read = new Program();

            read.ParticipantID = Convert.ToString(reader["ParticipantID"]);
            read.ProgramId = Convert.ToString(reader["ProgramId"]);
            // If these columns hold dates, Convert.ToString formats them in the current culture's
            // format. A null becomes an empty string.
            read.StartDate = Convert.ToString(reader["StartDate"]);
            read.EndDate = Convert.ToString(reader["EndDate"]);

            return read;
        }
    }
}
