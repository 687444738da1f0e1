/*
 * Loads language and English-learner rows for students in the configured schools and maps each row
 * to a Language object. GetLanguages picks the source by database type. The Access form runs one
 * query per school database and merges the tables, while the SQL Server form runs a single query
 * with a school filter. Both queries return the same column names, so one Process method builds
 * the objects for either path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class Languages
    {
        /// <summary>
        /// Any type other than Aeries takes the SQL Server path.
        /// </summary>
        public static List<Language> GetLanguages()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                return GetAeriesLanguages();
            }
            else
            {
                return GetAeriesCSLanguages();
            }
        }

        public static List<Language> GetAeriesLanguages()
        {
            // Starts empty so that each school's table can be merged into it; with no school codes
            // the result is an empty list.
            DataTable data = new DataTable();

            int[] schools = Settings.AeriesSchoolCodes;

            StringBuilder q = new StringBuilder();
            q.Append("SELECT");
            q.Append(" STU.ID");
            q.Append(", STU.CID");
            q.Append(", STU.LN");
            q.Append(", STU.FN");
            q.Append(", STU.MN");
            q.Append(", STU.BD");
            q.Append(", LAC.SD");
            q.Append(", LAC.RD1");
            q.Append(", LAC.L1");
            q.Append(", LAC.L3");
            q.Append(", LAC.L4");
            q.Append(", LAC.USS");
            q.Append(", LAC.STS");
            q.Append(", LAC.PR");
            q.Append(", LAC.RD4");
            q.Append(", LAC.RD5");
            q.Append(", LAC.SR");
            q.Append(" FROM");
            q.Append(" (STU");
            // Joins on SN only, because each school has its own database and SN links STU and LAC
            // within it; this query has no DEL filter.
            q.Append(" INNER JOIN LAC ON STU.SN = LAC.SN)");
            q.Append(" WHERE");
            q.Append(" STU.TG <> '*'");

            foreach (int school in schools)
            {
                // The same query text runs against each school's own connection string, and Merge
                // appends each returned table's rows to data.
                var dt = AccessHelper.GetDataTable(q.ToString(), null, Settings.AeriesConnectionString(school));
                data.Merge(dt);
            }

            return Process(data);
        }

        public static List<Language> GetAeriesCSLanguages()
        {
            DataTable data;

            StringBuilder q = new StringBuilder();
            q.Append("SELECT");
            q.Append(" STU.ID");
            q.Append(", STU.CID");
            q.Append(", STU.LN");
            q.Append(", STU.FN");
            q.Append(", STU.MN");
            q.Append(", STU.BD");
            q.Append(", LAC.SD");
            q.Append(", LAC.RD1");
            q.Append(", LAC.L1");
            q.Append(", LAC.L3");
            q.Append(", LAC.L4");
            q.Append(", LAC.USS");
            q.Append(", LAC.STS");
            q.Append(", LAC.PR");
            q.Append(", LAC.RD4");
            q.Append(", LAC.RD5");
            q.Append(", LAC.SR");
            q.Append(" FROM");
            q.Append(" (STU");
            // Here STU and LAC link by ID, and deleted rows from both tables are dropped.
            q.Append(" INNER JOIN LAC ON STU.ID = LAC.ID)");
            q.Append(" WHERE");
            q.Append(" STU.DEL = 0 AND LAC.DEL = 0");
            // RTRIM lets a TG of '*' followed by spaces still be excluded.
            q.Append(" AND RTRIM(STU.TG) <> '*'");

            var schools = Settings.AeriesSchoolCodes;
            var comma = "";

            // Builds the school list inline and skips codes of 0 or below: codes 0, 101 and 205
            // give IN (101,205), with comma left empty until the first code is written.
            q.Append(" AND [SC] IN (");
            foreach (var school in schools)
            {
                if (school > 0)
                {
                    q.Append(comma + school.ToString());
                    comma = ",";
                }
            }
            q.Append(")");

            data = SQLServerHelper.GetDataTable(q.ToString(), null, Settings.AeriesCSConnectionString);

            return Process(data);
        }

        /// <summary>
        /// Creates one Language per row in row order and copies fields without trimming; DBNull
        /// dates become null and other values go through Convert.ToDateTime.
        /// </summary>
        internal static List<Language> Process(DataTable data)
        {
            List<Language> languages = new List<Language>();

            Language language;

            foreach (DataRow langRow in data.Rows)
            {
                language = new Language();

                language.StudentID = langRow["ID"].ToString();
                language.StateStudentID = langRow["CID"].ToString();
                language.StudentLastName = langRow["LN"].ToString();
                language.StudentFirstName = langRow["FN"].ToString();
                language.StudentMiddleName = langRow["MN"].ToString();
                language.BirthDate = langRow["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["BD"]);
                language.LEPDate = langRow["SD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["SD"]);
                // RD1 feeds both RedesignationDate and FEPRedesignationDate, so the two always
                // match.
                language.RedesignationDate = langRow["RD1"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["RD1"]);
                language.FirstLanguage = langRow["L1"].ToString();
                language.HomeLanguage = langRow["L3"].ToString();
                language.AdultLanguage = langRow["L4"].ToString();
                language.USSchoolEntryDate = langRow["USS"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["USS"]);
                language.CASchoolEntryDate = langRow["STS"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["STS"]);
                language.ELProgram = langRow["SR"].ToString();
                // Properties with no column in either query, such as HomeLanguageSurveyDate and
                // the waiver fields, keep their defaults: null, or false for booleans.
                language.ELSetting = langRow["PR"].ToString();

                language.FEPRedesignationDate = langRow["RD1"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["RD1"]);
                language.FEPRedesignationOneYearFollowUpDate = langRow["RD4"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["RD4"]);
                language.FEPRedesignationTwoYearFollowUpDate = langRow["RD5"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(langRow["RD5"]);

                languages.Add(language);
            }

            return languages;
        }
    }
}
