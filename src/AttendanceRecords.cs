/*
 * Reads attendance marks for the configured schools and turns each into an Attendance record. ATT
 * rows carry a daily code AL and period codes A0 to A9. The queries unfold these columns into one
 * row per code. Each row is then joined to the student's course record for that period, or, at
 * schools without a master schedule, reported with no section. The Access path builds a query per
 * school and merges the results, while the SQL Server path runs one UNION over all schools.
 * Process maps rows from either path to the same record shape.
 */
#region using statements

using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;

#endregion

namespace AeriesExtract.Data
{
    public class AttendanceRecords
    {
        #region Static Methods

        /// <summary>
        /// Picks the path by Settings.AeriesType. Both paths return null, not an empty list, when
        /// no rows are found.
        /// </summary>
        public static List<Attendance> Get()
        {
            if(Settings.AeriesType == AeriesType.Aeries)
            {
                return GetAeriesData();
            }
            else { return GetAeriesCSData(); }
        }

        public static List<Attendance> GetAeriesData()
        {
            StringBuilder schoolSql = new StringBuilder();
            schoolSql.Append("SELECT");
            schoolSql.Append(" [STU].[ID]");
            schoolSql.Append(", [STU].[CID]");
            schoolSql.Append(", [STU].[LN]");
            schoolSql.Append(", [STU].[FN]");
            schoolSql.Append(", [STU].[MN]");
            schoolSql.Append(", [STU].[BD]");
            // String.Format later replaces {0} with the school code, which gives every row an SC
            // column while the query runs against one school's database at a time.
            schoolSql.Append(", {0} AS [SC]");
            // CStr makes the section text, matching the '0' literal of the daily-code query, whose
            // rows may be merged into the same table.
            schoolSql.Append(", CStr([CAR].[SE]) AS [SE]");
            schoolSql.Append(", [CAR].[CN]");
            schoolSql.Append(", [ATT].[CD]");
            schoolSql.Append(", [ATT].[DT]");
            schoolSql.Append(", [ATT].[CODE]");
            schoolSql.Append(", [STU].[GR]");
            schoolSql.Append(" FROM ([STU] INNER JOIN ([CAR]");
            schoolSql.Append(" INNER JOIN (");
            // Each UNION branch lifts one period column into rows tagged with its period number
            // and drops empty codes. UNION also removes rows that repeat exactly. For example, a
            // student with A2 = 'T' on a day gives one row with PER 2, which then joins the course
            // record whose PD is 2.
            schoolSql.Append("SELECT SN, CD, DT, A0 AS [CODE], 0 AS PER FROM ATT WHERE A0 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A1 AS [CODE], 1 AS PER FROM ATT WHERE A1 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A2 AS [CODE], 2 AS PER FROM ATT WHERE A2 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A3 AS [CODE], 3 AS PER FROM ATT WHERE A3 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A4 AS [CODE], 4 AS PER FROM ATT WHERE A4 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A5 AS [CODE], 5 AS PER FROM ATT WHERE A5 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A6 AS [CODE], 6 AS PER FROM ATT WHERE A6 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A7 AS [CODE], 7 AS PER FROM ATT WHERE A7 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A8 AS [CODE], 8 AS PER FROM ATT WHERE A8 <> ''");
            schoolSql.Append(" UNION SELECT SN, CD, DT, A9 AS [CODE], 9 AS PER FROM ATT WHERE A9 <> ''");
            // A mark with no course record in that period is dropped by the inner join.
            schoolSql.Append(") AS [ATT] ON [ATT].[SN]=[CAR].[SN] AND [ATT].[PER]=[CAR].[PD])");
            schoolSql.Append(" ON [STU].[SN] = [CAR].[SN])");
            schoolSql.Append(" WHERE ");
            // Students whose TG is '*' are left out.
            schoolSql.Append(" RTRIM([STU].[TG]) <> '*'");

            StringBuilder schoolSqlCSE = new StringBuilder();
            schoolSqlCSE.Append("SELECT");
            schoolSqlCSE.Append("	[STU].[ID]");
            schoolSqlCSE.Append("	, [STU].[CID]");
            schoolSqlCSE.Append("	, [STU].[LN]");
            schoolSqlCSE.Append("	, [STU].[FN]");
            schoolSqlCSE.Append("	, [STU].[MN]");
            schoolSqlCSE.Append("	, [STU].[BD]");
            schoolSqlCSE.Append("	, {0} AS [SC]");
            schoolSqlCSE.Append("	, '0' AS [SE]");
            schoolSqlCSE.Append("	, '' AS [CN]");
            schoolSqlCSE.Append("	, [ATT].[CD]");
            schoolSqlCSE.Append("	, [ATT].[DT]");
            schoolSqlCSE.Append("	, [ATT].[CODE]");
            schoolSqlCSE.Append("	, [STU].[GR]");
            schoolSqlCSE.Append(" FROM");
            schoolSqlCSE.Append("	([STU] INNER JOIN (");
            // Daily-code form: it reads only the AL column, only at schools whose LOC.E is 1, with
            // the period fixed at 0 and no course join, so SE is '0' and CN is empty.
            schoolSqlCSE.Append("	SELECT ATT.SC, SN, ATT.CD, DT, AL AS [CODE], 0 AS PER FROM ATT INNER JOIN LOC ON ATT.SC = LOC.CD AND LOC.E = 1 WHERE ATT.DEL = 0 AND ATT.AL <> ''");
            schoolSqlCSE.Append("	) AS [ATT] ON [ATT].[SC] = [STU].[SC] AND [ATT].[SN]=[STU].[SN])");
            schoolSqlCSE.Append(" WHERE");
            schoolSqlCSE.Append("	[STU].[DEL] = 0");
            schoolSqlCSE.Append("	AND RTRIM([ATT].[CODE]) <> ''");
            schoolSqlCSE.Append("	AND RTRIM([STU].[TG]) <> '*'");

            int[] schoolCds = Settings.AeriesSchoolCodes;
            DataTable dt = new DataTable();
            foreach(int schoolCode in schoolCds)
            {
                // School codes below 1 are skipped.
                if(schoolCode < 1) { continue; }
                DataTable temp = null;
                // A master-schedule school (LOC.E 0 or 2) gets the period query; any other gets
                // the daily-code query, which returns rows only where E is 1. So a school with E =
                // 3 contributes nothing.
                if(AeriesFunctions.UsesMasterSchedule(schoolCode))
                { temp = AccessHelper.GetDataTable(String.Format(schoolSql.ToString(), schoolCode), null, Settings.AeriesConnectionString(schoolCode)); }
                else { temp = AccessHelper.GetDataTable(String.Format(schoolSqlCSE.ToString(), schoolCode), null, Settings.AeriesConnectionString(schoolCode)); }
                // Merge appends each school's rows to one table, and the first merge sets its
                // columns.
                if(temp != null) { dt.Merge(temp); }
            }

            return Process(dt);
        }

        public static List<Attendance> GetAeriesCSData()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT");
            sql.Append(" [STU].[ID]");
            sql.Append(", [STU].[CID]");
            sql.Append(", [STU].[LN]");
            sql.Append(", [STU].[FN]");
            sql.Append(", [STU].[MN]");
            sql.Append(", [STU].[BD]");
            sql.Append(", [STU].[SC]");
            sql.Append(", [CAR].[SE]");
            sql.Append(", [CAR].[CN]");
            sql.Append(", [ATT].[CD]");
            sql.Append(", [ATT].[DT]");
            sql.Append(", [ATT].[CODE]");
            sql.Append(", [STU].[GR]");
            sql.Append(" FROM ([STU] INNER JOIN ([CAR]");
            sql.Append(" INNER JOIN (");
            // This branch lets schools with LOC.E = 2 and LOC.A = 0 also report their daily AL
            // code as period 0, so it joins a period 0 course record.
            sql.Append("SELECT ATT.SC, SN, ATT.CD, DT, AL AS [CODE], 0 AS PER FROM ATT INNER JOIN LOC ON ATT.SC = LOC.CD AND LOC.E = 2 AND LOC.A = 0 WHERE ATT.DEL = 0 AND ATT.AL <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A0 AS [CODE], 0 AS PER FROM ATT WHERE DEL = 0 AND A0 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A1 AS [CODE], 1 AS PER FROM ATT WHERE DEL = 0 AND A1 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A2 AS [CODE], 2 AS PER FROM ATT WHERE DEL = 0 AND A2 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A3 AS [CODE], 3 AS PER FROM ATT WHERE DEL = 0 AND A3 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A4 AS [CODE], 4 AS PER FROM ATT WHERE DEL = 0 AND A4 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A5 AS [CODE], 5 AS PER FROM ATT WHERE DEL = 0 AND A5 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A6 AS [CODE], 6 AS PER FROM ATT WHERE DEL = 0 AND A6 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A7 AS [CODE], 7 AS PER FROM ATT WHERE DEL = 0 AND A7 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A8 AS [CODE], 8 AS PER FROM ATT WHERE DEL = 0 AND A8 <> ''");
            sql.Append(" UNION SELECT SC, SN, CD, DT, A9 AS [CODE], 9 AS PER FROM ATT WHERE DEL = 0 AND A9 <> ''");
            // The join also requires the mark date to fall between the course record's DS and DE.
            // A mark dated outside that range joins nothing from that record, even with a matching
            // period.
            sql.Append(") AS [ATT] ON [ATT].[SC] = [CAR].[SC] AND [ATT].[SN]=[CAR].[SN] AND [ATT].[PER]=[CAR].[PD] AND ATT.DT BETWEEN CAR.DS AND CAR.DE)");
            sql.Append(" ON [STU].[SC] = [CAR].[SC] AND [STU].[SN] = [CAR].[SN])");
            sql.Append(" WHERE [STU].[DEL] = 0 AND [CAR].[DEL] = 0");
            sql.Append(" AND RTRIM([ATT].[CODE]) <> ''");
            sql.Append(" AND RTRIM([STU].[TG]) <> '*'");
            // Settings.AeriesSchoolString is pasted in as is and filters only the period half.
            sql.Append(" AND [STU].[SC] IN (" + Settings.AeriesSchoolString + ")");
            sql.Append(" UNION ");
            sql.Append("SELECT");
            sql.Append("	[STU].[ID]");
            sql.Append("	, [STU].[CID]");
            sql.Append("	, [STU].[LN]");
            sql.Append("	, [STU].[FN]");
            sql.Append("	, [STU].[MN]");
            sql.Append("	, [STU].[BD]");
            sql.Append("	, [STU].[SC]");
            sql.Append("	, '0' AS [SE]");
            sql.Append("	, '' AS [CN]");
            sql.Append("	, [ATT].[CD]");
            sql.Append("	, [ATT].[DT]");
            sql.Append("	, [ATT].[CODE]");
            sql.Append("	, [STU].[GR]");
            sql.Append(" FROM ");
            sql.Append("	([STU] INNER JOIN (");
            // Daily-code half: schools with LOC.E = 1 and LOC.A = 0 give one row per AL mark, with
            // SE '0' and CN empty.
            sql.Append("	SELECT ATT.SC, SN, ATT.CD, DT, AL AS [CODE], 0 AS PER FROM ATT INNER JOIN LOC ON ATT.SC = LOC.CD AND LOC.E = 1 AND LOC.A = 0 WHERE ATT.DEL = 0 AND ATT.AL <> ''");
            sql.Append("	) AS [ATT] ON [ATT].[SC] = [STU].[SC] AND [ATT].[SN]=[STU].[SN])");
            sql.Append("	INNER JOIN LOC ON STU.SC = LOC.CD AND LOC.E = 1");
            sql.Append(" WHERE ");
            sql.Append("	[STU].[DEL] = 0");
            sql.Append("	AND RTRIM([ATT].[CODE]) <> ''");
            sql.Append("	AND RTRIM([STU].[TG]) <> '*'");
            int[] schoolCds = Settings.AeriesSchoolCodes;
            string sep = "";
            // This school filter binds only to the second SELECT; the period half above has its
            // own. With no positive codes the list is empty, giving "IN ()", which SQL Server
            // rejects.
            sql.Append(" AND [STU].[SC] IN (");
            foreach(int schoolCode in schoolCds)
            {
                if(schoolCode > 0)
                {
                    sql.Append(sep + schoolCode.ToString());
                    sep = ",";
                }
            }
            sql.Append(")");

            DataTable dt = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);
            return Process(dt);
        }

        #region Process

        internal static List<Attendance> Process(DataTable data)
        {
            if(data == null) { return null; }
            // A null or empty table gives null, so callers must test for null rather than for an
            // empty list.
            if(data.Rows == null || data.Rows.Count < 1) { return null; }
            List<Attendance> tmpList = new List<Attendance>();

            bool useSEC = Settings.UseStateEducatorID;

            foreach(DataRow row in data.Rows)
            {
                Attendance item = new Attendance();
                item.StudentID = row["ID"].ToString();
                item.StateStudentID = row["CID"].ToString();
                item.StudentLastName = row["LN"].ToString().Trim();
                item.StudentFirstName = row["FN"].ToString().Trim();
                item.StudentMiddleName = row["MN"].ToString().Trim();
                item.BirthDate = row["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["BD"]);

                item.SectionID = row["SE"].ToString();
                item.CourseID = row["CN"].ToString();
                // The final and the original code both take the same CODE value.
                item.FinalAttendanceFlagCode = row["CODE"].ToString();
                item.CreationDateTime = null;
                item.ReconciledDateTime = null;
                item.LastModifiedBy = String.Empty;
                item.LastModifiedDateTime = null;
                item.OriginalTeacherAttendanceCode = row["CODE"].ToString();
                item.AttendanceDate = row["DT"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["DT"]);
                item.PositiveAttendanceMinutes1 = String.Empty;
                item.PositiveAttendanceMinutes2 = String.Empty;
                item.PositiveAttendanceMinutes3 = String.Empty;
                item.PositiveAttendanceMinutes4 = String.Empty;
                item.PositiveAttendanceMinutesPossible = String.Empty;

                item.SiteID = row["SC"].ToString();
                // GR must be a non-null number before it is converted.
                item.StudentGradeLevel = AlmeVik.ConvertAeriesGrade(Convert.ToInt32(row["GR"]));
                // The year comes from settings, not from the row, so every record gets the same
                // academic year.
                item.AcademicYear = String.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);

                // LOC.U of 1 gives session 2; any other value, including 0 for a missing LOC row,
                // gives 1. GetLocU is not cached, so this runs one LOC query per attendance row.
                item.SessionId = AeriesFunctions.GetLocU(Convert.ToInt32(row["SC"])) == 1 ? 2 : 1;

                tmpList.Add(item);
            }

            return tmpList;
        }

        #endregion

        #endregion
    }
}
