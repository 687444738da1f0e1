/*
 * Reads one Roster row for each match between a SISDB.CST row and a SISDB.MST row, pairing the
 * student from CST with the section and teacher number from MST.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Rosters
    {
        public static List<Roster> GetRosters()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT ");
            cmdText.AppendLine("     SISDB.CST.SC AS CourseID ");
            cmdText.AppendLine("    ,SISDB.MST.MST AS SectionID "); 
            cmdText.AppendLine("    ,SISDB.CST.ID AS StudentID ");
            cmdText.AppendLine("    ,SISDB.MST.TN AS TeacherNumber");
            cmdText.AppendLine("FROM ");
            cmdText.AppendLine("    SISDB.CST, ");
            cmdText.AppendLine("    SISDB.MST ");
            cmdText.AppendLine("WHERE ");
            // Rows match on both SC and SN. A CST row with no matching MST row is dropped, and one
            // with several matches yields a row for each.
            cmdText.AppendLine("    SISDB.CST.SC = SISDB.MST.SC AND ");
            cmdText.AppendLine("    SISDB.CST.SN = SISDB.MST.SN ");
            
            return DB.Execute<Roster>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Roster OnRead(SqlDataReader reader)
        {
            Roster read = new Roster();

            read.CourseID = Convert.ToString(reader["CourseID"]);
            read.SectionID = Convert.ToString(reader["SectionID"]);
            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.TeacherNumber = Convert.ToString(reader["TeacherNumber"]);

            return read;
        }
    }
}
