/*
 * Builds transcript records from course history, from per-school Access databases or one SQL
 * Server database as Settings.AeriesType selects. Each query joins history rows to students,
 * courses, school names and term descriptions and returns the same column aliases, so
 * ProcessTranscripts maps either result into Transcript objects. Students tagged '*' are excluded
 * on both paths; the SQL Server path also drops deleted rows and limits students to the configured
 * schools.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace AeriesExtract.Data
{
    public class Transcripts
    {
        public static List<Transcript> GetTranscripts()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
                return GetAeriesTranscripts();
            else
                return GetAeriesCSTranscripts();
        }

        public static List<Transcript> GetAeriesTranscripts()
        {
            #region Query

            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT");
            sql.Append(" [STU].[ID]");
            sql.Append(", [STU].[CID]");
            sql.Append(", [STU].[LN]");
            sql.Append(", [STU].[FN]");
            sql.Append(", [STU].[MN]");
            sql.Append(", [STU].[BD]");
            // The student's current school and its name are the fallback for history rows whose
            // school has no LOC name.
            sql.Append(", [STU].[SC] AS [CURRENT_SCHOOL]");
            sql.Append(", [LOC_C].[NM] AS [CURRENT_SCHOOL_NAME]");
            sql.Append(", [HIS].[CN]");
            sql.Append(", [CRS].[CO]");
            // CRS.CO becomes CourseName, while the name kept in HIS becomes TransferCourseName.
            sql.Append(", [HIS].[CO] AS [HIS_CO]");
            sql.Append(", [HIS].[YR]");
            sql.Append(", [HIS].[ST]");
            // CHI's name for the history school is compared with LOC's name to fill
            // TransferSiteName.
            sql.Append(", [CHI].[NM]");
            sql.Append(", [HIS].[TE]");
            sql.Append(", [TDF].[DE]");
            sql.Append(", [HIS].[GR]");
            sql.Append(", [HIS].[MK]");
            sql.Append(", [HIS].[CR]");
            sql.Append(", [HIS].[CC]");
            // CStr turns CI into text, as CONVERT to VARCHAR does on the SQL Server path.
            sql.Append(", CStr([HIS].[CI]) AS [CI]");
            sql.Append(", [LOC].[NM] AS [LOC_NM]");
            // Access requires each added JOIN to be nested in parentheses, which is why the FROM
            // clause opens with several of them.
            sql.Append(" FROM ((([STU] INNER JOIN ((([HIS] LEFT JOIN [CRS] ON [HIS].[CN] = [CRS].[CN]) LEFT JOIN [CHI] ON [HIS].[ST] = [CHI].[SCH]) LEFT JOIN [LOC] ON [HIS].[ST] = [LOC].[CD]) ON [STU].[SN] = [HIS].[SN])");
            // TDF's S0 to S8 become rows of (SC, CD, DE) as in the SQL Server query. Access does
            // not compare text with numbers, so the codes are text to match HIS.TE.
            sql.Append(" LEFT JOIN (SELECT [SC], '1' AS [CD], [S1] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '2' AS [CD], [S2] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '3' AS [CD], [S3] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '4' AS [CD], [S4] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '5' AS [CD], [S5] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '6' AS [CD], [S6] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '7' AS [CD], [S7] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '8' AS [CD], [S8] AS [DE] FROM [TDF] WHERE LTRIM([CD])=''");
            sql.Append(" UNION SELECT [SC], '0' AS [CD], [S0] AS [DE] FROM [TDF] WHERE LTRIM([CD])='') AS [TDF] ON [TDF].[CD] = [HIS].[TE] AND [TDF].[SC] = [STU].[SC])");
            sql.Append(" LEFT JOIN [LOC] AS [LOC_C] ON [LOC_C].[CD] = [STU].[SC])");
            sql.Append(" WHERE [STU].[TG] <> '*'");

            #endregion

            DataTable tblData = new DataTable();

            // The same query runs against each school's database, and the rows are appended into
            // one table.
            foreach (int i in Settings.AeriesSchoolCodes)
            {
                string connectionString = Settings.AeriesConnectionString(i);
                DataTable temp = AccessHelper.GetDataTable(sql.ToString(), null, connectionString);
                tblData.Merge(temp);
            }

            return ProcessTranscripts(tblData);
        }

        public static List<Transcript> GetAeriesCSTranscripts()
        {
            #region Query

            // When IsPermIdTable reports true for HIS, HIS.PID is joined to STU.ID; otherwise rows
            // must match on both school and SN.
            bool permIdTable = AeriesFunctions.IsPermIdTable("HIS");

            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT");
            sql.Append(" [STU].[ID]");
            sql.Append(", [STU].[CID]");
            sql.Append(", [STU].[LN]");
            sql.Append(", [STU].[FN]");
            sql.Append(", [STU].[MN]");
            sql.Append(", [STU].[BD]");
            sql.Append(", [STU].[SC] AS [CURRENT_SCHOOL]");
            sql.Append(", [LOC_C].[NM] AS [CURRENT_SCHOOL_NAME]");
            sql.Append(", [HIS].[CN]");
            sql.Append(", [CRS].[CO]");
            sql.Append(", [HIS].[CO] AS [HIS_CO]");
            sql.Append(", [HIS].[YR]");
            sql.Append(", [HIS].[ST]");
            sql.Append(", [CHI].[NM]");
            sql.Append(", [HIS].[TE]");
            sql.Append(", [TDF].[DE]");
            sql.Append(", [HIS].[GR]");
            sql.Append(", [HIS].[MK]");
            sql.Append(", [HIS].[CR]");
            sql.Append(", [HIS].[CC]");
            sql.Append(", CONVERT(VARCHAR, [HIS].[CI]) AS [CI]");
            sql.Append(", [LOC].[NM] AS [LOC_NM]");
            // The DEL = 0 checks sit in the LEFT JOIN conditions, so a deleted course or school
            // row yields nulls instead of dropping the history row.
            sql.Append(" FROM ((([STU] INNER JOIN ((([HIS] LEFT JOIN [CRS] ON [HIS].[CN] = [CRS].[CN] AND [CRS].[DEL] = 0) LEFT JOIN [CHI] ON [HIS].[ST]=[CHI].[SCH] AND [CHI].[DEL] = 0) LEFT JOIN [LOC] ON [LOC].[CD] = [HIS].[ST] AND [LOC].[DEL] = 0)");

            sql.Append(" ON ");

            if (permIdTable)
                sql.Append("[STU].[ID]=[HIS].[PID])");
            else
                sql.Append("[STU].[SC]=[HIS].[SC] AND [STU].[SN]=[HIS].[SN])");

            // This turns TDF's S0 to S8 columns into rows of (SC, CD, DE), so HIS.TE can be looked
            // up as a term description. UNION also drops duplicate rows.
            sql.Append(" LEFT JOIN (SELECT SC, 1 AS [CD], [S1] AS [DE], 1 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 2 AS [CD], [S2] AS [DE], 2 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 3 AS [CD], [S3] AS [DE], 3 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 4 AS [CD], [S4] AS [DE], 4 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 5 AS [CD], [S5] AS [DE], 5 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 6 AS [CD], [S6] AS [DE], 6 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 7 AS [CD], [S7] AS [DE], 7 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            sql.Append(" UNION SELECT SC, 8 AS [CD], [S8] AS [DE], 8 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])=''");
            // The term description is looked up by the student's current school, not by the
            // history school.
            sql.Append(" UNION SELECT SC, 0 AS [CD], [S0] AS [DE], 9 AS [SQ] FROM TDF WHERE DEL = 0 AND LTRIM([CD])='') AS TDF ON TDF.CD = HIS.TE AND TDF.SC = STU.SC)");
            sql.Append(" LEFT JOIN LOC AS LOC_C ON LOC_C.CD = STU.SC)");

            // The clause ends with "[STU]." so the list appended below completes it as STU.SC IN
            // (...).
            sql.Append(" WHERE [STU].[DEL] = 0 AND [HIS].[DEL] = 0 AND [STU].[TG] <> '*' AND [STU].");

            int[] schools = Settings.AeriesSchoolCodes;
            String delimiter = "";
            StringBuilder sb = new StringBuilder();

            sb.Append("[SC] IN (");

            // Only positive school codes are listed, separated by commas.
            foreach (int i in schools)
                if (i > 0)
                {
                    sb.Append(delimiter + i.ToString());
                    delimiter = ",";
                }

            sb.Append(")");
            sql.Append(sb);

            #endregion

            DataTable tblData = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            return ProcessTranscripts(tblData);
        }

        /// <summary>
        /// Returns null when data is null; otherwise one Transcript per row, in row order.
        /// </summary>
        internal static List<Transcript> ProcessTranscripts(DataTable data)
        {
            if (data == null)
                return null;

            List<Transcript> transcripts = new List<Transcript>();

            foreach (DataRow row in data.Rows)
            {
                Transcript transcript = new Transcript();

                transcript.StudentID = row["ID"].ToString();
                transcript.SSID = row["CID"].ToString();
                transcript.StudentLastName = row["LN"].ToString().Trim();
                transcript.StudentFirstName = row["FN"].ToString().Trim();
                transcript.StudentMiddleName = row["MN"].ToString().Trim();
                // A null birth date stays null, and Transcript.ToString writes it as an empty
                // field.
                transcript.BirthDate = row["BD"] != DBNull.Value ? Convert.ToDateTime(row["BD"]) : (DateTime?)null;
                transcript.CourseID = row["CN"].ToString();
                transcript.CourseName = row["CO"].ToString();

                // YR is added to 2000; for example, 23 gives 2023 and an AcademicYear of
                // 2023-2024.
                int year = Convert.ToInt32(row["YR"]) + 2000;
                transcript.AcademicYear = String.Format("{0}-{1}", year, year + 1);

                transcript.SiteID = Convert.ToInt32(row["ST"]);
                transcript.SiteName = Convert.IsDBNull(row["LOC_NM"]) ? (Convert.IsDBNull(row["NM"]) ? string.Empty : row["NM"].ToString()) : row["LOC_NM"].ToString();

                // A DBNull LOC name turns into an empty string here, so history rows whose school
                // has no LOC name take the student's current school ID and name.
                if (String.IsNullOrEmpty(row["LOC_NM"].ToString()))
                {
                    transcript.SiteID = Convert.ToInt32(row["CURRENT_SCHOOL"]);
                    transcript.SiteName = row["CURRENT_SCHOOL_NAME"].ToString().Trim();
                }

                // DE comes from the TDF lookup; a blank description or no match becomes Unknown.
                transcript.TermName = row["DE"].ToString().Trim();
                if (String.IsNullOrWhiteSpace(transcript.TermName))
                    transcript.TermName = "Unknown";

                transcript.StudentGradeLevel = AlmeVik.ConvertAeriesGrade(Convert.ToInt16(row["GR"])).ToString();
                transcript.FinalMark = row["MK"].ToString();
                transcript.UnitsAttempted = Convert.ToDecimal(row["CR"]);
                transcript.UnitsEarned = Convert.ToDecimal(row["CC"]);
                transcript.WorkHabits = String.Empty;
                transcript.Citizenship = row["CI"].ToString();
                transcript.SessionType = 1;
                // Same arithmetic as Terms.ProcessTerms, with TE's first character in place of TM;
                // year 2023, site 5, TE "1" (49) gives (2023*1000+5)*100+49 = 202300549. TE needs
                // at least one non-space character for the index.
                transcript.UniqueTermId = (Settings.AeriesSchoolYear * 1000 + transcript.SiteID) * 100 + row["TE"].ToString().Trim()[0];
                // The CHI name becomes the transfer site only when it differs from the LOC name; a
                // null or matching CHI name gives an empty string.
                transcript.TransferSiteName = Convert.IsDBNull(row["NM"]) ? String.Empty : (row["NM"].ToString() != row["LOC_NM"].ToString() ? row["NM"].ToString() : String.Empty);
                transcript.TransferCourseName = row["HIS_CO"].ToString();

                transcripts.Add(transcript);
            }

            return transcripts;
        }
    }
}
