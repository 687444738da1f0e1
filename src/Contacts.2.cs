/*
 * Reads every SISDB.PAR row into a Contact, taking ID, name, home phone, student, address group,
 * order sequence and relationship as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Contacts
    {
        public static List<Contact> GetContacts()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            // Each column is qualified with the full SISDB.PAR name. A student with several PAR
            // rows yields several contacts with the same StudentID.
            cmdText.AppendLine("	SISDB.PAR.ID AS ParentID,");
            cmdText.AppendLine("	SISDB.PAR.LAST AS LastName,");
            cmdText.AppendLine("	SISDB.PAR.FIRST AS FirstName,");
            cmdText.AppendLine("	SISDB.PAR.HOMEPHONE AS TelephoneNumber,");
            cmdText.AppendLine("	SISDB.PAR.STUDENTID AS StudentID,");
            cmdText.AppendLine("	SISDB.PAR.ADDRESSGROUPID AS ContactType,");
            cmdText.AppendLine("	SISDB.PAR.ORDERSEQUENCE AS ContactPriority,");
            cmdText.AppendLine("	SISDB.PAR.RELATIONSHIP AS Relationship");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("	SISDB.PAR");

            return DB.Execute<Contact>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// All eight fields go through Convert.ToString, so a null column becomes an empty string
        /// and nothing here throws on nulls.
        /// </summary>
        public static Contact OnRead(SqlDataReader reader)
        {
            Contact read = new Contact();

            read.ParentID = Convert.ToString(reader["ParentID"]);
            read.LastName = Convert.ToString(reader["LastName"]);
            read.FirstName = Convert.ToString(reader["FirstName"]);
            read.TelephoneNumber = Convert.ToString(reader["TelephoneNumber"]);
            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.ContactType = Convert.ToString(reader["ContactType"]);
            read.ContactPriority = Convert.ToString(reader["ContactPriority"]);
            read.Relationship = Convert.ToString(reader["Relationship"]);

            return read;
        }
    }
}
