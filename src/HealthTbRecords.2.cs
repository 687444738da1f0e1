/*
 * Reads SISDB.DEM rows where at least one of the seven columns in the WHERE clause is set, and
 * maps each to a HealthTb record. Five dates become nullable DateTimes and two results become
 * text. FollowUpRequired comes from the query itself rather than from a column.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class HealthTbRecords
    {
        public static List<HealthTb> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("     ID As StudentID");
            cmdText.AppendLine("    ,S_TB_TEST AS SkinTestDate");
            cmdText.AppendLine("    ,S_TB_TEST_READ AS SkinTestReadDate");
            cmdText.AppendLine("    ,CXR_REQUEST AS ChestXrayDate");
            cmdText.AppendLine("    ,CXR_RESULT AS ChestXrayReadDate");
            cmdText.AppendLine("    ,S_TB_TEST_RESULT AS SkinTestResult");
            cmdText.AppendLine("    ,CXR_READ_RESULT AS ChestXrayReadResult");
            // FollowUpRequired is a string literal in the SELECT, so every row carries the same
            // value rather than one read from the table.
            cmdText.AppendLine("    ,'NOMS1234567' AS FollowUpRequired");
            cmdText.AppendLine("    ,FOLLOWUP_DATE AS FollowUpDate");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.DEM");
            // The conditions are joined by OR, so a row with just one of these seven columns set
            // is included.
            cmdText.AppendLine("WHERE");
            cmdText.AppendLine("    DEM.S_TB_TEST IS NOT NULL OR");
            cmdText.AppendLine("    DEM.S_TB_TEST_READ IS NOT NULL OR");
            cmdText.AppendLine("    DEM.CXR_REQUEST IS NOT NULL OR");
            cmdText.AppendLine("    DEM.CXR_RESULT IS NOT NULL OR");
            cmdText.AppendLine("    DEM.S_TB_TEST_RESULT IS NOT NULL OR");
            cmdText.AppendLine("    DEM.CXR_READ_RESULT IS NOT NULL OR");
            cmdText.AppendLine("    DEM.FOLLOWUP_DATE IS NOT NULL");

            return DB.Execute<HealthTb>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// The WHERE clause only requires one TB column to be non-null; a null date is read as
        /// null.
        /// </summary>
        public static HealthTb OnRead(SqlDataReader reader)
        {
            HealthTb read = new HealthTb();

            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.SkinTestDate = reader["SkinTestDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["SkinTestDate"]);
            read.SkinTestReadDate = reader["SkinTestReadDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["SkinTestReadDate"]);
            read.ChestXrayDate = reader["ChestXrayDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["ChestXrayDate"]);
            read.ChestXrayReadDate = reader["ChestXrayReadDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["ChestXrayReadDate"]);
            // Results are read as text, and a null result becomes an empty string.
            read.SkinTestResult = Convert.ToString(reader["SkinTestResult"]);
            read.ChestXrayReadResult = Convert.ToString(reader["ChestXrayReadResult"]);
            read.FollowUpRequired = Convert.ToString(reader["FollowUpRequired"]);
            read.FollowUpDate = reader["FollowUpDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(reader["FollowUpDate"]);

            return read;
        }            
    }
}
