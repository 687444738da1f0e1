/*
 * Reads SISDB.VAC rows whose IMMUNER_CLINIC_SOURCE is past the cutoff in the WHERE clause, and
 * maps each to a HealthVaccination with that column as the vaccination date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class HealthVaccinations
    {
        public static List<HealthVaccination> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("     ID AS StudentID");
            cmdText.AppendLine("    ,IMMUNER_CLINIC_SOURCE AS VaccinationDate");
            cmdText.AppendLine("    ,DOSE AS NumOfDoses");
            cmdText.AppendLine("    ,VACCINE_DESC AS VaccinationType");
            cmdText.AppendLine("    ,MFG_NAME AS Manufacturer");
            // LOT_NUMBER has no alias, so OnRead reads it under its own column name.
            cmdText.AppendLine("    ,LOT_NUMBER");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.VAC");
            cmdText.AppendLine("WHERE");
            // A null IMMUNER_CLINIC_SOURCE fails the comparison and is left out. This keeps
            // Convert.ToDateTime in OnRead from meeting a null.
            cmdText.AppendLine("    SISDB.VAC.IMMUNER_CLINIC_SOURCE > '1900-01-01'");

            return DB.Execute<HealthVaccination>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static HealthVaccination OnRead(SqlDataReader reader)
        {
            HealthVaccination read = new HealthVaccination();

            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.VaccinationDate = Convert.ToDateTime(reader["VaccinationDate"]);
            read.NumOfDoses = Convert.ToString(reader["NumOfDoses"]);
            read.VaccinationType = Convert.ToString(reader["VaccinationType"]);
            read.Manufacturer = Convert.ToString(reader["Manufacturer"]);
            read.LOT_NUMBER = Convert.ToString(reader["LOT_NUMBER"]);

            return read;
        }
    }
}
