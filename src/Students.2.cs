/*
 * Reads every SISDB.DEM row, left-joined to SISDB.STU on ID, and maps each to a Student. Name,
 * site, phone, email and address come from STU. ID, gender, birth date, ETH, RACLS and the EL,
 * ELLEVEL and E10 codes come from DEM. The four address columns are packed into one pipe-separated
 * field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Students
    {
        public static List<Student> GetStudents()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("     SISDB.DEM.ID AS ParticipantID");
            cmdText.AppendLine("    ,SISDB.STU.S# AS SiteID");
            cmdText.AppendLine("    ,SISDB.STU.LAST AS LastName");
            cmdText.AppendLine("    ,SISDB.STU.FIRST AS FirstName");
            cmdText.AppendLine("    ,SISDB.DEM.GENDER AS Gender");
            cmdText.AppendLine("    ,SISDB.DEM.BD AS BirthDate");
            cmdText.AppendLine("    ,SISDB.DEM.ETH AS EthnicType");
            cmdText.AppendLine("    ,SISDB.DEM.RACLS AS RaceCode");
            cmdText.AppendLine("    ,SISDB.STU.HOMEPHONE AS TelephoneNumber");
            cmdText.AppendLine("    ,SISDB.STU.E9 AS StudentEmail");
            cmdText.AppendLine("    ,SISDB.STU.TX AS StreetName");
            cmdText.AppendLine("    ,SISDB.STU.CITY AS City");
            cmdText.AppendLine("    ,SISDB.STU.STATE AS State");
            cmdText.AppendLine("    ,SISDB.STU.ZIP AS Zip");
            cmdText.AppendLine("    ,SISDB.STU.COUNTRY AS Country");
            cmdText.AppendLine("    ,SISDB.DEM.EL AS ELPTestResult");
            cmdText.AppendLine("    ,SISDB.DEM.ELLEVEL AS ELPPlacement");
            cmdText.AppendLine("    ,SISDB.DEM.E10 AS ALTTestTakerCode");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.DEM");
            // LEFT OUTER JOIN keeps DEM rows that have no STU row. Their STU columns come back
            // null and become empty strings, so such a student has a blank name and site and an
            // address of '|||'. A DEM ID with several STU rows yields one record per STU row.
            cmdText.AppendLine("LEFT OUTER JOIN");
            cmdText.AppendLine("    SISDB.STU ON SISDB.DEM.ID = SISDB.STU.ID");

            return DB.Execute<Student>(cmdText.ToString(), OnRead, OnFillParameters);
        }
        
        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Student OnRead(SqlDataReader reader)
        {
            Student read = new Student();

            read.ParticipantID = Convert.ToString(reader["ParticipantID"]);
            // The alias is SiteID. The reader still finds it under 'SiteId' because SqlDataReader
            // falls back to a case-insensitive column-name match.
            read.SiteID = Convert.ToString(reader["SiteId"]);
            read.LastName = Convert.ToString(reader["LastName"]);
            read.FirstName = Convert.ToString(reader["FirstName"]);
            read.Gender = Convert.ToString(reader["Gender"]);
            // BirthDate from DEM.BD must be non-null, or Convert.ToDateTime throws.
            read.BirthDate = Convert.ToDateTime(reader["BirthDate"]);
            read.EthnicType = Convert.ToString(reader["EthnicType"]);
            read.RaceCode = Convert.ToString(reader["RaceCode"]);
            read.TelephoneNumber = Convert.ToString(reader["TelephoneNumber"]);
            read.StudentEmail = Convert.ToString(reader["StudentEmail"]);

            string address1 = Convert.ToString(reader["StreetName"]);
            string city = Convert.ToString(reader["City"]);
            string state = Convert.ToString(reader["State"]);
            string zipCode = Convert.ToString(reader["Zip"]);
            
            // Example: street A, city B, state C and zip D give 'A|B|C|D'. Country is selected but
            // not read.
            read.StudentAddress = string.Format("{0}|{1}|{2}|{3}", address1, city, state, zipCode);

            read.ELPTestResult = Convert.ToString(reader["ELPTestResult"]);
            read.ELPPlacement = Convert.ToString(reader["ELPPlacement"]);
            read.ALTTestTakerCode = Convert.ToString(reader["ALTTestTakerCode"]);

            return read;
        }
    }
}
