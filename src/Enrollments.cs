/*
 * Reads student enrollment rows from either a classic Aeries Access database or an Aeries SQL
 * Server database, chosen by Settings.AeriesType, and turns each row into an Enrollment. Both
 * readers choose between two queries. While the configured school start date is still in the
 * future, they build one synthetic enrollment per student from STU, dated on that start date.
 * Otherwise they read ENR for the configured school year. Every query aliases its columns to the
 * same names (ID, YR, SC, SN, ED, LD, GR, ER, AP1, PR, CID, LN, FN, MN, BD, U), so
 * ProcessEnrollments can map any of the results the same way.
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
    public class Enrollments
    {
        public static List<Enrollment> GetEnrollments()
        {
            // Any AeriesType other than Aeries falls through to the SQL Server reader.
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                return GetAeriesEnrollments();
            }
            else
            {
                return GetAeriesCSEnrollments();
            }
        }

        public static List<Enrollment> GetAeriesEnrollments()
        {
            var sites = Settings.AeriesSchoolCodes;
            var isFirstDay = false;

            // check for first day of school
            var startDate = Settings.SchoolStartDate;

            // A start date later than the current moment means school has not begun yet, so the
            // query switches to building rows from STU instead of reading ENR.
            if (startDate > DateTime.Now)
            {
                isFirstDay = true;
            }

            var sql = new StringBuilder();

            if (isFirstDay)
            {
                var allSites = new DataTable();

                // Each configured site is queried separately, using the connection string returned
                // for that site, and the results are merged into one table. Merge on tables with
                // no primary key appends the rows.
                foreach (var site in sites)
                {
                    sql.Clear();
                    // The literal columns (start date as ED, NULL LD, empty ER, AP1 and PR) give
                    // these synthetic rows the same shape as the ENR query, and the loop's site
                    // code is written as SC.
                    sql.Append("SELECT DISTINCTROW [STU].[ID], " + Settings.AeriesSchoolYear.ToString() + " AS [YR], " + site + " AS [SC], [STU].[SN],  '" + startDate.ToString("MM/dd/yyyy") + "' AS [ED], NULL AS [LD], [STU].[GR], '' AS [ER],  '' AS [AP1], '' AS [PR]");
                    sql.Append(", [STU].[CID], [STU].[LN], [STU].[FN], [STU].[MN], [STU].[BD], [LOC].[U]");
                    sql.Append(" FROM STU INNER JOIN LOC ON LOC.CD = " + site.ToString());

                    var data = AccessHelper.GetDataTable(sql.ToString(), null, Settings.AeriesConnectionString(site));

                    allSites.Merge(data);
                }

                return ProcessEnrollments(allSites);
            }
            else
            {
                sql.Append("SELECT DISTINCTROW [ENR].[ID], [ENR].[YR], [ENR].[SC], [ENR].[SN], [ENR].[ED], [ENR].[LD], [ENR].[GR], [ENR].[ER], [ENR].[AP1], [ENR].[PR]");
                sql.Append(", [STU].[CID], [STU].[LN], [STU].[FN], [STU].[MN], [STU].[BD], [LOC].[U]");
                sql.Append(" FROM (([ENR] INNER JOIN [STU] ON [ENR].[ID] = [STU].[ID]) LEFT JOIN [LOC] ON [ENR].[SC] = [LOC].[CD])");

                sql.Append(" WHERE");
                sql.Append(" [ENR].[YR] = " + Settings.AeriesSchoolYear.ToString());
                // Builds an IN list from positive site codes only, with sep empty before the first
                // code kept. For example, codes {3, 0, 7} give " AND [ENR].[SC] IN (3,7)". With no
                // sites configured, the filter is left out and every school for the year is read.
                if (sites.Length > 0)
                {
                    string sep = "";
                    sql.Append(" AND [ENR].[SC] IN (");
                    foreach (var site in sites)
                    {
                        if (site > 0)
                        {
                            sql.Append(sep + site.ToString());
                            sep = ",";
                        }
                    }
                    sql.Append(")");
                }

                sql.Append(" ORDER BY [ENR].[ID], [ENR].[YR]");

                // Unlike the first-day branch, this runs one query against the connection string
                // returned for 0, not one query per site.
                var data = AccessHelper.GetDataTable(sql.ToString(), null, Settings.AeriesConnectionString(0));

                return ProcessEnrollments(data);
            }
        }

        public static List<Enrollment> GetAeriesCSEnrollments()
        {
            var isFirstDay = false;

            // check for first day of school
            var startDate = Settings.SchoolStartDate;

            if (startDate > DateTime.Now)
            {
                isFirstDay = true;
            }

            var sql = new StringBuilder();

            if (isFirstDay)
            {
                // Each student row is stamped with the configured school year and the start date,
                // which SQL Server converts from an MM/dd/yyyy string. Deleted STU rows are
                // excluded, and deleted LOC rows are ignored by the join.
                sql.Append("SELECT DISTINCT [STU].[ID], " + Settings.AeriesSchoolYear.ToString() + " AS [YR], [STU].[SC], [STU].[SN], CONVERT(DATETIME, '" + startDate.ToString("MM/dd/yyyy") + "') AS [ED], NULL AS [LD], [STU].[GR], '' AS [ER], '' AS [AP1], '' AS [PR]");
                sql.Append(", [STU].[CID], [STU].[LN], [STU].[FN], [STU].[MN], [STU].[BD], [LOC].[U]");
                sql.Append(" FROM ([STU]");
                sql.Append(" LEFT JOIN [LOC] ON [STU].[SC] = [LOC].[CD] AND [LOC].[DEL] = 0)");
                sql.Append(" WHERE [STU].[DEL] = 0");
                var sites = Settings.AeriesSchoolCodes;

                // Same positive-only IN list rule as the ENR query; an empty site list leaves all
                // schools in.
                if (sites.Length > 0)
                {
                    string sep = "";
                    sql.Append(" AND [STU].[SC] IN (");
                    foreach (var site in sites)
                    {
                        if (site > 0)
                        {
                            sql.Append(sep + site.ToString());
                            sep = ",";
                        }
                    }
                    sql.Append(")");
                }
            }
            else
            {
                sql.Append("SELECT DISTINCT [ENR].[ID], [ENR].[YR], [ENR].[SC], [ENR].[SN], [ENR].[ED], [ENR].[LD], [ENR].[GR], [ENR].[ER], [ENR].[AP1], [ENR].[PR]");
                sql.Append(", [STU].[CID], [STU].[LN], [STU].[FN], [STU].[MN], [STU].[BD], [LOC].[U]");
                sql.Append(" FROM (([ENR] INNER JOIN [STU] ON [ENR].[ID] = [STU].[ID])");
                sql.Append(" LEFT JOIN [LOC] ON [ENR].[SC] = [LOC].[CD] AND [LOC].[DEL] = 0)");
                // Both ENR and STU rows must be undeleted. LOC is LEFT JOINed, so an enrollment
                // whose school has no live LOC row still comes back, with a null U.
                sql.Append(" WHERE [ENR].[DEL] = 0 AND [STU].[DEL] = 0");

                sql.Append(" AND [ENR].[YR] = " + Settings.AeriesSchoolYear.ToString());
                var sites = Settings.AeriesSchoolCodes;
                {
                    if (sites.Length > 0)
                    {
                        string sep = "";
                        sql.Append(" AND [ENR].[SC] IN (");
                        foreach (var site in sites)
                        {
                            if (site > 0)
                            {
                                sql.Append(sep + site.ToString());
                                sep = ",";
                            }
                        }
                        sql.Append(")");
                    }
                }
            }

            // Both branches share this call and ProcessEnrollments, so their aliased column sets
            // must stay identical.
            var data = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            return ProcessEnrollments(data);
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows. SC and GR are
        /// converted without a DBNull check, so a null in either throws. ED, LD, BD and YR are
        /// null-checked.
        /// </summary>
        internal static List<Enrollment> ProcessEnrollments(DataTable data)
        {
            if (data == null)
            {
                return null;
            }

            var enrolls = new List<Enrollment>();
            Enrollment enroll;
            DateTime? entryDate;
            int yearID;

            foreach (DataRow r in data.Rows)
            {
                enroll = new Enrollment();
                entryDate = r["ED"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["ED"]);
                yearID = r["YR"] == DBNull.Value ? 0 : Convert.ToInt32(r["YR"]);

                enroll.StudentID = r["ID"].ToString();
                enroll.SSID = r["CID"].ToString();
                enroll.LastName = r["LN"].ToString();
                enroll.FirstName = r["FN"].ToString();
                enroll.MiddleName = r["MN"].ToString();
                enroll.BirthDate = r["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["BD"]);
                enroll.SiteID = Convert.ToInt32(r["SC"]);
                enroll.EnrollmentStart = entryDate;
                enroll.EnrollmentEnd = r["LD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["LD"]);
                enroll.GradeLevel = AlmeVik.ConvertAeriesGrade(Convert.ToInt32(r["GR"]));
                // A YR of 100 gives "100-101"; a missing or non-positive YR leaves the year blank.
                enroll.AcademicYear = yearID > 0 ? string.Format("{0}-{1}", yearID, yearID + 1) : string.Empty;
                enroll.IsPrimaryADA = null;
                // PR is used when it has non-blank text; otherwise the trimmed AP1 value takes its
                // place.
                enroll.AttendanceCategory = r["PR"].ToString().Trim();

                if (string.IsNullOrEmpty(enroll.AttendanceCategory))
                {
                    enroll.AttendanceCategory = r["AP1"].ToString().Trim();
                }

                enroll.ExitCode = r["ER"].ToString();
                // Only a U value of exactly "1" maps to 2. Anything else, including the empty text
                // from a null U after the LEFT JOIN, maps to 1.
                enroll.SessionType = r["U"].ToString() == "1" ? 2 : 1;

                enrolls.Add(enroll);
            }

            return enrolls;
        }
    }
}
