/*
 * Reads every SISDB.CRS row into a Course, taking SC, MIN, DEPT, S# and CU as text under their
 * alias names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Courses
    {
        public static List<Course> GetCourses()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    SISDB.CRS.SC AS CourseID,");
            cmdText.AppendLine("    SISDB.CRS.MIN AS CourseName,");
            cmdText.AppendLine("    SISDB.CRS.DEPT AS CourseDepartment,");
            cmdText.AppendLine("    SISDB.CRS.S# AS SiteID,");
            cmdText.AppendLine("    SISDB.CRS.CU AS CourseCredits");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.CRS");

            return DB.Execute<Course>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// Convert.ToString keeps CourseCredits as text whatever its column type, and turns a null
        /// into an empty string.
        /// </summary>
        public static Course OnRead(SqlDataReader reader)
        {
            Course read = new Course();

            read.CourseID = Convert.ToString(reader["CourseID"]);
            read.CourseName = Convert.ToString(reader["CourseName"]);
            read.CourseDepartment = Convert.ToString(reader["CourseDepartment"]);
            read.SiteID = Convert.ToString(reader["SiteID"]);
            read.CourseCredits = Convert.ToString(reader["CourseCredits"]);

            return read;
        }
    }
}
