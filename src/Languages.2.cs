/*
 * Reads every SISDB.MAC row into a Language record and turns the SELLANG flag into the text 'true'
 * or 'false'.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Languages
    {
        public static List<Language> GetLanguages()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("	 ID AS StudentID");
            cmdText.AppendLine("	,MACNO AS LanguageID");
            cmdText.AppendLine("	,LANG AS CodeGroup");
            cmdText.AppendLine("	,SELLANG AS IsPrimaryLanguage");
            cmdText.AppendLine("	,LANGCODE AS LanguageCode");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("	SISDB.MAC");

            return DB.Execute<Language>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Language OnRead(SqlDataReader reader)
        {
            Language read = new Language();

            read.StudentID = Convert.ToString(reader["StudentID"]);
            read.LanguageID = Convert.ToString(reader["LanguageID"]);
            read.CodeGroup = Convert.ToString(reader["CodeGroup"]);

            string primaryLanguage = Convert.ToString(reader["IsPrimaryLanguage"]);
            // The match on Y ignores case, so 'Y' or 'y' gives 'true'. 'N', any other value, or a
            // null (read as an empty string) gives 'false'.
            if (string.Equals(primaryLanguage, "Y", StringComparison.OrdinalIgnoreCase))
                read.IsPrimaryLanguage = "true";
            else
                read.IsPrimaryLanguage = "false";
            read.LanguageCode = Convert.ToString(reader["LanguageCode"]);

            return read;
        }
    }
}
