/*
 * Reads every SISDB.TCH row, left-joined to SISDB.STU where TCH.WHO equals a STU ID, and maps each
 * to a User with WHO as both UserID and ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Users
    {
        public static List<User> GetUsers()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    SISDB.TCH.WHO AS UserID,");
            // ISNULL turns a null email, and below a missing PSEUDO_SC, into ''. The other columns
            // rely on Convert.ToString in OnRead for the same result.
            cmdText.AppendLine("    ISNULL(SISDB.TCH.EmailAddress,'') as Email,");
            cmdText.AppendLine("    SISDB.TCH.schoolID AS SiteID,"); 
            cmdText.AppendLine("    SISDB.TCH.TTLE as Role,");
            cmdText.AppendLine("    SISDB.TCH.WHO AS ID,");
            cmdText.AppendLine("    ISNULL(SISDB.STU.PSEUDO_SC, '') AS PseudoID,");
            cmdText.AppendLine("    SISDB.TCH.LAST AS LastName,");
            cmdText.AppendLine("    SISDB.TCH.FIRST AS FirstName");
            cmdText.AppendLine("FROM");
            // A TCH row with no STU match keeps its row, with PseudoID ''. A TCH row with several
            // STU matches yields a user row for each.
            cmdText.AppendLine("    SISDB.TCH LEFT OUTER JOIN SISDB.STU on SISDB.TCH.WHO = SISDB.STU.ID");

            return DB.Execute<User>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static User OnRead(SqlDataReader reader)
        {
            User read = new User();

            read.UserID = Convert.ToString(reader["UserID"]);
            read.Email = Convert.ToString(reader["Email"]);
            read.SiteID = Convert.ToString(reader["SiteID"]);
            read.Role = Convert.ToString(reader["Role"]);
            read.ID = Convert.ToString(reader["ID"]);
            read.PseudoID = Convert.ToString(reader["PseudoID"]);
            read.LastName = Convert.ToString(reader["LastName"]);
            read.FirstName = Convert.ToString(reader["FirstName"]);

            return read;
        }
    }
}
