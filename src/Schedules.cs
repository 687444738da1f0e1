/*
 * Builds the list of class-section schedules for the configured sites. It reads either from
 * per-site databases through AccessHelper or from one SQL Server database, depending on
 * Settings.AeriesType. Both paths produce a DataTable with the same selected columns plus SID,
 * SID2 and SID3, which are filled from the staff table only when Settings.UseStateEducatorID is
 * set. ProcessSchedules then turns each row into a Schedule and picks either the teacher IDs or
 * their state IDs by that same setting. The setting is read in both steps, so it must hold the
 * same value across one GetSchedules call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;

using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Schedules
    {
        public static List<Schedule> GetSchedules(List<Term> terms)
        {
            // Any AeriesType other than Aeries takes the SQL Server path.
            if (Settings.AeriesType == AeriesType.Aeries)
                return GetAeriesSchedules(terms);
            else
                return GetAeriesCSSchedules(terms);
        }

        /// <summary>
        /// Queries each positive site code in that site's own database and stacks the rows. Site
        /// codes of zero or below are skipped.
        /// </summary>
        public static List<Schedule> GetAeriesSchedules(List<Term> terms)
        {
            // {0} inserts the site code as a literal SC column, so every row carries the site it
            // was read from. {1} selects that site's LOC row for U. Both placeholders receive the
            // same site value.
            string sql = "SELECT {0} AS [SC], [MST].[SE], [MST].[SM], [MST].[CN], [TCH].[TN], [MST].[PD], [MST].[RM], [TCH].[ID], [TCH].[ID2], [TCH].[ID3], " +
                "(SELECT [LOC].[U] FROM [LOC] WHERE LOC.CD = {1}) AS [U] FROM ([MST] INNER JOIN [TCH] ON [MST].[TN] = [TCH].[TN])";
            string stfsql = "SELECT DISTINCTROW [ID], [FN], [LN], [MN], [SX], [BD], [EM], [SID] FROM [STF]";
            DataTable dt = new DataTable();
            int[] sites = AeriesExtract.Settings.AeriesSchoolCodes;

            bool useStateID = Settings.UseStateEducatorID;

            // Append all schools into one table
            foreach (int site in sites)
            {
                if (site > 0)
                {
                    DataTable sitedata = AccessHelper.GetDataTable(String.Format(sql, site, site), null, Settings.AeriesConnectionString(site));

                    // The SID columns are added to every site table, even when state IDs are off,
                    // so all tables merged into dt share one schema.
                    sitedata.Columns.Add("SID", typeof(string));
                    sitedata.Columns.Add("SID2", typeof(string));
                    sitedata.Columns.Add("SID3", typeof(string));

                    if (useStateID && sitedata != null && sitedata.Rows.Count > 0)
                    {
                        // Staff rows are read once per site and then searched in memory for each
                        // schedule row.
                        DataTable stfdata = AccessHelper.GetDataTable(stfsql, null, Settings.AeriesConnectionString(site));

                        foreach (DataRow row in sitedata.Rows)
                        {
                            // Select uses a filter expression built from the raw ID, so blank
                            // co-teacher IDs are skipped.
                            DataRow[] stfs = stfdata.Select("ID = " + row["ID"].ToString());
                            // Only the first matching staff row is used. With no match the SID
                            // column stays DBNull, which ProcessSchedules reads as an empty
                            // string.
                            if (stfs != null && stfs.Length > 0)
                                row["SID"] = stfs[0]["SID"].ToString();

                            if (!string.IsNullOrEmpty(row["ID2"].ToString().Trim()))
                            {
                                stfs = stfdata.Select("ID = " + row["ID2"].ToString());
                                if (stfs != null && stfs.Length > 0)
                                    row["SID2"] = stfs[0]["SID"].ToString();
                            }

                            if (!string.IsNullOrEmpty(row["ID3"].ToString().Trim()))
                            {
                                stfs = stfdata.Select("ID = " + row["ID3"].ToString());
                                if (stfs != null && stfs.Length > 0)
                                    row["SID3"] = stfs[0]["SID"].ToString();
                            }
                        }

                        // Accepts the SID edits so the rows reach Merge in the Unchanged state.
                        sitedata.AcceptChanges();
                    }
                    // With no primary key on either table, Merge appends this site's rows. The
                    // first merge also copies the column schema into the initially empty dt.
                    dt.Merge(sitedata);
                }
            }
            return ProcessSchedules(dt, terms);
        }

        /// <summary>
        /// Reads all sites in a single SQL Server query. Rows flagged DEL in MST or TCH are
        /// skipped, and TCH is joined on both site and teacher number.
        /// </summary>
        public static List<Schedule> GetAeriesCSSchedules(List<Term> terms)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT [MST].[SC], [MST].[SE], [MST].[SM], [MST].[CN], [MST].[TN], [MST].[PD], [MST].[RM], [TCH].[ID], [TCH].[ID2], [TCH].[ID3], [LOC].[U]");
            // LOC is a LEFT JOIN limited to undeleted rows, so a section with no matching LOC row
            // is kept with U null, which later gives SessionType 1.
            sql.Append(" FROM (([MST] LEFT JOIN [LOC] ON [MST].[SC] = [LOC].[CD] AND [LOC].[DEL] = 0) INNER JOIN [TCH] ON [MST].[SC]=[TCH].[SC] AND [MST].[TN]=[TCH].[TN])");
            sql.Append(" WHERE [MST].[DEL] = 0 AND [TCH].[DEL] = 0");
            string stfsql = "SELECT DISTINCT [ID], [FN], [LN], [MN], [SX], [BD], [EM], [SID] FROM [STF] WHERE [DEL] = 0";

            int[] sites = AeriesExtract.Settings.AeriesSchoolCodes;

            bool useStateID = Settings.UseStateEducatorID;

            // separator is empty before the first positive code and a comma after it. For example,
            // site codes {3, 0, 7} give IN (3,7).
            string separator = "";
            sql.Append(" AND [MST].[SC] IN (");
            foreach (int site in sites)
            {
                if (site > 0)
                {
                    sql.Append(separator + site.ToString());
                    separator = ",";
                }
            }
            sql.Append(")");


            DataTable dt = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            // These columns are added after the load, so they start as DBNull on every row until a
            // staff match fills them.
            dt.Columns.Add("SID", typeof(string));
            dt.Columns.Add("SID2", typeof(string));
            dt.Columns.Add("SID3", typeof(string));

            if (useStateID && dt != null && dt.Rows.Count > 0)
            {
                DataTable stfdt = SQLServerHelper.GetDataTable(stfsql, null, Settings.AeriesCSConnectionString);

                foreach (DataRow row in dt.Rows)
                {
                    // Matches each of the three teacher IDs to a staff SID. Only the first match
                    // is used, blank co-teacher IDs are skipped, and unmatched IDs leave the SID DBNull.
                    DataRow[] stfs = stfdt.Select("ID = " + row["ID"].ToString());
                    if (stfs != null && stfs.Length > 0)
                        row["SID"] = stfs[0]["SID"].ToString();

                    if (!string.IsNullOrEmpty(row["ID2"].ToString().Trim()))
                    {
                        stfs = stfdt.Select("ID = " + row["ID2"].ToString());
                        if (stfs != null && stfs.Length > 0)
                            row["SID2"] = stfs[0]["SID"].ToString();
                    }

                    if (!string.IsNullOrEmpty(row["ID3"].ToString().Trim()))
                    {
                        stfs = stfdt.Select("ID = " + row["ID3"].ToString());
                        if (stfs != null && stfs.Length > 0)
                            row["SID3"] = stfs[0]["SID"].ToString();
                    }
                }

                // Accepts the SID edits so every row leaves the Modified state before processing.
                dt.AcceptChanges();
            }

            return ProcessSchedules(dt, terms);
        }

        /// <summary>
        /// Returns null, not an empty list, when data or terms is null or when data has no rows.
        /// </summary>
        internal static List<Schedule> ProcessSchedules(DataTable data, List<Term> terms)
        {
            if (data == null || terms == null) return null;

            if (data.Rows == null || data.Rows.Count < 1) return null;

            List<Schedule> output = new List<Schedule>();

            bool useStateID = AeriesExtract.Settings.UseStateEducatorID;

                    foreach (DataRow row in data.Rows)
                    {
                        Schedule sched = new Schedule();
                        sched.SectionID = row["SE"].ToString();
                        // SC must convert to int. In the per-site path it is the literal site code
                        // placed in the query.
                        sched.SiteID = Convert.ToInt32(row["SC"]);
                        sched.TermName = row["SM"].ToString();
                        sched.CourseID = row["CN"].ToString();
                        sched.UserID1 = useStateID ? row["SID"].ToString() : row["ID"].ToString();
                        sched.UserID2 = useStateID ? row["SID2"].ToString() : row["ID2"].ToString();
                        sched.UserID3 = useStateID ? row["SID3"].ToString() : row["ID3"].ToString();
                        sched.Period = row["PD"].ToString();
                        // AcademicYear joins the configured school year and the next one with a
                        // hyphen, so a year value of Y prints as Y-(Y+1).
                        sched.AcademicYear = String.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                        sched.RoomNumber = row["RM"].ToString();
                        sched.SessionType = 1;

                        // Calcluated Columns
                        sched.UniqueTermId = (Settings.AeriesSchoolYear * 1000 + sched.SiteID) * 100 + (row["SM"].ToString().Trim().Length > 0 ? row["SM"].ToString().Trim()[0] : 0);
                        sched.QuarterNumber = 0;
                        // SessionType is 2 only when U is exactly "1". Any other value, including
                        // DBNull from an unmatched LOC row, gives 1.
                        sched.SessionType = row["U"].ToString() == "1" ? 2 : 1;

                        output.Add(sched);
                    }
            return output;
        }
    }
}
