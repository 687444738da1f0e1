/*
 * Reads each SISDB.SCE enrollment row joined to its SISDB.DEM row and maps it to an Enrollment.
 * The student's home language code from DEM is carried alongside the entry and withdrawal dates,
 * grade, site and entry type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Enrollments
    {
        public static List<Enrollment> GetEnrollments()
        {
            StringBuilder cmdText = new StringBuilder();
            
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    SISDB.SCE.EDATE AS EntryDate,");
            cmdText.AppendLine("    SISDB.SCE.LDATE AS WithdrawalDate,");
            cmdText.AppendLine("    SISDB.SCE.GR AS GradeLevel,");
            cmdText.AppendLine("    SISDB.SCE.G3 AS GraduationSection,");
            cmdText.AppendLine("    SISDB.SCE.S# AS SiteID,");
            cmdText.AppendLine("    SISDB.SCE.ENTTYP AS EntryType,");
            cmdText.AppendLine("	SISDB.SCE.ID AS ParticipantID,"); 
            cmdText.AppendLine("	SISDB.DEM.HMLANG AS HomeLangCode"); 
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.SCE");
            // INNER JOIN drops SCE rows that have no DEM row with the same ID. A student with
            // several SCE rows gets one record per row, each with the same HomeLangCode.
            cmdText.AppendLine("INNER JOIN");
            cmdText.AppendLine("	 SISDB.DEM ON SISDB.SCE.ID = SISDB.DEM.ID");

            return DB.Execute<Enrollment>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// EntryDate must be non-null, or the DateTime conversion throws; a student still enrolled
        /// has a null WithdrawalDate.
        /// </summary>
        public static Enrollment OnRead(SqlDataReader reader)
        {
            Enrollment read = new Enrollment();

            read.EntryDate = Convert.ToDateTime(reader["EntryDate"]);
            read.WithdrawalDate = reader["WithdrawalDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["WithdrawalDate"]);
            read.GradeLevel = Convert.ToString(reader["GradeLevel"]);
            read.GraduationSection = Convert.ToString(reader["GraduationSection"]);
            read.SiteID = Convert.ToString(reader["SiteID"]);
            read.EntryType = Convert.ToString(reader["EntryType"]);
            read.HomeLangCode = Convert.ToString(reader["HomeLangCode"]);
            
            // ParticipantID comes from SCE.ID, the join key, so it equals DEM.ID on every row.
            read.ParticipantID = Convert.ToString(reader["ParticipantID"]);

            return read;
        }
    }
}
