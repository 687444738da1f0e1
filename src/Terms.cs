/*
 * Builds the Term list for the extract from per-school Access databases or one SQL Server
 * database, chosen by Settings.AeriesType. Both paths return rows with the columns SC, TM, D1, D2,
 * E and NUM_COUNT, so ProcessTerms can handle either; the SQL Server path also passes a table of
 * section term codes per school. ProcessTerms sorts by school and term code, numbers terms within
 * each school and derives every other field from the term code and settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace AeriesExtract.Data
{
    public class Terms
    {
        public static List<Term> GetTerms()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
                return GetAeriesTerms();
            else
                return GetAeriesCSTerms();
        }

        public static List<Term> GetAeriesTerms()
        {
            // {0} supplies the SC column because these rows carry no school of their own, and {1}
            // picks that school's LOC row for E. NUM_COUNT is a constant 0 here, so term codes 1
            // to 4 get the Z prefix in ProcessTerms.
            string sql = "SELECT {0} AS [SC], [TRM].[TM], [TRM].[D1], [TRM].[D2], [LOC].[E], 0 AS NUM_COUNT FROM [TRM] INNER JOIN [LOC] ON LOC.CD = {1}";

            DataTable tblData = new DataTable();

            // Each school code has its own connection string, and each result is appended into
            // tblData, giving one table for all schools.
            foreach (int i in Settings.AeriesSchoolCodes)
            {
                DataTable temp = AccessHelper.GetDataTable(String.Format(sql, i, i), null, Settings.AeriesConnectionString(i));
                tblData.Merge(temp);
            }

            return ProcessTerms(tblData, null);
        }

        public static List<Term> GetAeriesCSTerms()
        {
            // Get the Terms
            StringBuilder sql = new StringBuilder();

            // NUM_COUNT counts the school's non-deleted terms with codes 1 to 5; ProcessTerms
            // reads 3 as trimesters and 4 as quarters. Rows lacking either date are excluded, so
            // DateTime.Parse never gets an empty value from this query.
            sql.Append("SELECT [TRM].[SC], [TRM].[TM], [TRM].[D1], [TRM].[D2], [LOC].[E], " +
                "(SELECT COUNT(*) FROM TRM AS TRM1 WHERE TRM1.DEL = 0 AND TRM1.SC = TRM.SC AND TRM1.TM IN ('1', '2', '3', '4', '5')) AS NUM_COUNT " +
                "FROM ([TRM] INNER JOIN [LOC] ON LOC.CD = TRM.SC AND LOC.DEL = 0) WHERE [TRM].[DEL] = 0 AND [TRM].[D1] IS NOT NULL AND [TRM].[D2] IS NOT NULL");

            int[] schools = Settings.AeriesSchoolCodes;
            String delimiter = "";

            sql.Append(" AND [TRM].[SC] IN (");

            // Codes of zero or less are skipped, and the comma is added only after the first code
            // is written.
            foreach (int i in schools)
                if (i > 0)
                {
                    sql.Append(delimiter + i.ToString());
                    delimiter = ",";
                }

            sql.Append(")");

            // Get the Reporting Term Names
            StringBuilder sqlRTN = new StringBuilder();

            // Lists each section term code in MST per school with its section count, so
            // ProcessTerms can tell when a school uses a single code.
            sqlRTN.Append("SELECT DISTINCT MST.SC, MST.SM, COUNT(*) AS NUM FROM MST WHERE MST.DEL = 0");

            delimiter = "";

            sqlRTN.Append(" AND MST.[SC] IN (");

            foreach (int i in schools)
                if (i > 0)
                {
                    sqlRTN.Append(delimiter + i.ToString());
                    delimiter = ",";
                }

            sqlRTN.Append(")");

            sqlRTN.Append(" GROUP BY MST.SC, MST.SM ORDER BY MST.SC, MST.SM");

            DataTable tblData = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);
            DataTable tblSM = SQLServerHelper.GetDataTable(sqlRTN.ToString(), null, Settings.AeriesCSConnectionString);

            return ProcessTerms(tblData, tblSM);
        }

        internal static List<Term> ProcessTerms(DataTable data, DataTable smData)
        {
            if (data == null)
                return null;

            List<Term> terms = new List<Term>();

            int iterm = 1;
            int sc = -1;
            SessionType aeriesSessionType = SessionType.Regular;
            // Sorting by SC then TM keeps each school's rows together, which the site change check
            // needs, and numbers terms in term code order.
            foreach (DataRow row in data.Select("", "SC, TM"))
            {
                int iSC = Convert.ToInt32(row["SC"]);

                if (smData != null)
                {
                    // When a school's sections use exactly one term code, only the TRM row with
                    // that code is kept; otherwise every row stays.
                    DataRow[] rows = smData.Select("SC = " + iSC.ToString(), "NUM ASC");

                    // Only a Calendar Configuration :(
                    if (rows.Length == 1)
                    {
                        // They don't match, continue
                        if (row["TM"].ToString().Trim() != rows[0]["SM"].ToString().Trim())
                            continue;
                    }
                }

                // Check for only semester courses
                if (row["E"].ToString() == "1" && row["TM"].ToString() != "Y")
                    continue;

                // Rows skipped above take no TermNumber. When the school's E is "1", only its year
                // term Y reaches this point.
                Term term = new Term();

                // A site code of 0 is written as 9999999, and the change check below compares this
                // mapped value.
                if (iSC == 0)
                    iSC = 9999999;

                term.SiteId = iSC;

                // On each new site, the session type is looked up once for its rows and numbering
                // restarts at 1.
                if (iSC != sc)
                {
                    aeriesSessionType = AeriesFunctions.GetSessionType(iSC);
                    sc = iSC;
                    iterm = 1;
                }

                switch (row["TM"].ToString().Trim())
                {
                    case "Y":
                        term.TermName = "FY";
                        break;
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                        // Example: NUM_COUNT 4 with TM "2" gives Q2, 3 gives T2, and any other
                        // count gives Z2.
                        if (row["NUM_COUNT"].ToString() == "3")
                            term.TermName = "T" + row["TM"].ToString().Trim();
                        else
                            if (row["NUM_COUNT"].ToString() == "4")
                                term.TermName = "Q" + row["TM"].ToString().Trim();
                            else
                                term.TermName = "Z" + row["TM"].ToString().Trim();
                        break;
                    case "F":
                        term.TermName = "S1";
                        break;
                    case "S":
                        term.TermName = "S2";
                        break;
                    default:
                        term.TermName = "FY";
                        break;
                }

                term.TermNumber = iterm++;
                term.Start = DateTime.Parse(row["D1"].ToString());
                term.End = DateTime.Parse(row["D2"].ToString());

                switch (row["TM"].ToString().Trim())
                {
                    case "Y":
                        term.TermType = TermType.Year;
                        break;
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                        term.TermType = TermType.Quarter;
                        break;
                    case "F":
                    case "S":
                        term.TermType = TermType.Semester;
                        break;
                    default:
                        term.TermType = TermType.Year;
                        break;
                }

                term.TermSession = AlmeVik.GetAeriesTermType(aeriesSessionType);
                term.AcademicYear = String.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                // Adds the character code of TM's first character; year 2023, site 5, TM "F" (70)
                // gives (2023*1000+5)*100+70 = 202300570.
                term.UniqueTermID = ((Settings.AeriesSchoolYear * 1000 + term.SiteId) * 100 + row["TM"].ToString().Trim()[0]);

                terms.Add(term);
            }

            return terms;
        }
    }
}
