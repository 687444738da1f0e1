/*
 * Builds the roster list for every configured school code of 1 or more, either from a separate OLE
 * DB database per school or from one SQL Server database, as GetRosters chooses. Each path runs
 * per-school SQL that returns the columns ProcessRosters reads. It then adds the TSID1-TSID3 and U
 * columns and fills them from STF and LOC, and ProcessRosters turns every row into a Roster.
 * Schools that use a master schedule get one row per scheduled section. Other schools get student
 * rows tied to enrollment rows or, before the start date, to [STU].[CU]. A school start date still
 * in the future switches the queries from [CAR] and enrollment rows to [SEC] and [STU].[CU].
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
    public class Rosters
    {
        /// <summary>
        /// Only the AeriesType.Aeries setting selects the per-school OLE DB path. Every other value
        /// goes to GetAeriesCSRosters and its single SQL Server connection.
        /// </summary>
        public static List<Roster> GetRosters()
        {
            if (Settings.AeriesType == AeriesType.Aeries) return GetAeriesRosters();
            else return GetAeriesCSRosters();
        }

        /// <summary>
        /// Queries each school's own database through AccessHelper. The {0} in the query text is
        /// replaced by the school code, so SC holds that code as a literal. For non-master-schedule
        /// schools after the start date, teacher and date columns come from a separate enrollment
        /// query. That data is joined in memory on ID or SN within the same SC.
        /// </summary>
        public static List<Roster> GetAeriesRosters()
        {
            StringBuilder rostersSQL = new StringBuilder();
            StringBuilder enrollmentsSQL = new StringBuilder();

            StringBuilder masterScheduleSQL = new StringBuilder();
            int aeriesSchoolYear = Settings.AeriesSchoolYear;
            bool useStartDates = false;
            DateTime schoolStart = Settings.SchoolStartDate;
            // A start date later than now means the year has not begun. In that case rows come
            // from [STU].[CU] and [SEC] rather than from enrollment and [CAR] rows.
            if (schoolStart > DateTime.Now) useStartDates = true;

            rostersSQL.Append("SELECT");
            rostersSQL.Append(" [STU].[ID]");
            rostersSQL.Append(", [STU].[SN]");
            rostersSQL.Append(", [STU].[CID]");
            rostersSQL.Append(", [STU].[LN]");
            rostersSQL.Append(", [STU].[FN]");
            rostersSQL.Append(", [STU].[MN]");
            rostersSQL.Append(", [STU].[BD]");
            // The '0' section placeholder is printed as an empty field by Roster.ToString.
            rostersSQL.Append(", '0' AS [SE]");
            // string.Format replaces {0} with the school code at run time. The query text must
            // therefore hold no other braces, because string.Format would read them as
            // placeholders.
            rostersSQL.Append(", {0} AS [SC]");
            rostersSQL.Append(", '' AS [CN]");
            rostersSQL.Append(", [STU].[GR]");
            if (useStartDates)
            {
                // Before the start date, each student is paired with the TCH row whose TN equals
                // [STU].[CU]. The INNER JOIN drops students whose value has no such row.
                rostersSQL.Append(", [STU].[CU] AS [TN]");
                rostersSQL.Append(", NULL AS [DS]");
                rostersSQL.Append(", NULL AS [DE]");
                rostersSQL.Append(", [TCH].[ID] AS [TID1]");
                rostersSQL.Append(", [TCH].[ID2] AS [TID2]");
                rostersSQL.Append(", [TCH].[ID3] AS [TID3]");
            }
            else
            {
                // Zero placeholders keep the column set the same as the master-schedule query. For
                // the non-start-date case, TN, DS, DE and the teacher IDs are filled in later from
                // the enrollment rows.
                rostersSQL.Append(", 0 AS [TN]");
                rostersSQL.Append(", NULL AS [DS]");
                rostersSQL.Append(", NULL AS [DE]");
                rostersSQL.Append(", 0 AS [TID1]");
                rostersSQL.Append(", 0 AS [TID2]");
                rostersSQL.Append(", 0 AS [TID3]");
            }
            rostersSQL.Append(" FROM");
            if (useStartDates)
            {
                rostersSQL.Append(" [STU] INNER JOIN [TCH] ON [STU].[CU]=[TCH].[TN]");
            }
            else
            {
                rostersSQL.Append(" [STU]");
            }
            // Rows stay in ID order, but the copies made later for extra enrollments are appended
            // at the end of the table, not beside their original.
            rostersSQL.Append(" ORDER BY [STU].[ID]");

            // The enrollment query reads only the configured year and runs on connection 0 instead
            // of a school's own connection. Its SC column keeps each school's enrollments apart
            // during the in-memory match.
            enrollmentsSQL.Append("SELECT");
            enrollmentsSQL.Append(" [ENR].[ID]");
            enrollmentsSQL.Append(", [ENR].[SC]");
            enrollmentsSQL.Append(", [ENR].[SN]");
            enrollmentsSQL.Append(", [ENR].[TN]");
            enrollmentsSQL.Append(", [ENR].[ED] AS [DS]");
            enrollmentsSQL.Append(", [ENR].[LD] AS [DE]");
            enrollmentsSQL.Append(", [TCH].[ID] AS [TID1]");
            enrollmentsSQL.Append(", [TCH].[ID2] AS [TID2]");
            enrollmentsSQL.Append(", [TCH].[ID3] AS [TID3]");
            enrollmentsSQL.Append(" FROM");
            enrollmentsSQL.Append(" [ENR] INNER JOIN [TCH] ON [ENR].[SC] = [TCH].[SC] AND [ENR].[TN] = [TCH].[TN]");
            enrollmentsSQL.Append(" WHERE");
            enrollmentsSQL.Append(" [ENR].[YR] = " + aeriesSchoolYear.ToString());
            enrollmentsSQL.Append(" ORDER BY [ENR].[ID]");

            // This query omits [STU].[SN]. SN is read only by the enrollment matching, and that
            // step never runs for master-schedule schools.
            masterScheduleSQL.Append("SELECT");
            masterScheduleSQL.Append(" [STU].[ID]");
            masterScheduleSQL.Append(", [STU].[CID]");
            masterScheduleSQL.Append(", [STU].[LN]");
            masterScheduleSQL.Append(", [STU].[FN]");
            masterScheduleSQL.Append(", [STU].[MN]");
            masterScheduleSQL.Append(", [STU].[BD]");
            // CSTR turns the section number into text, so SE has the same string type as the '0'
            // placeholder in the roster query.
            masterScheduleSQL.Append(", CSTR([MST].[SE]) AS [SE]");
            masterScheduleSQL.Append(", {0} AS [SC]");
            masterScheduleSQL.Append(", [MST].[CN] AS [CN]");
            masterScheduleSQL.Append(", [MST].[TN] AS [TN]");
            if (useStartDates)
            {
                // Before the year starts, every row takes the configured start date as its entry
                // date, written as MM/dd/yyyy inside CDate, and has no exit date.
                masterScheduleSQL.Append(", CDate('" + schoolStart.ToString("MM/dd/yyyy") + "') AS [DS]");
                masterScheduleSQL.Append(", NULL AS [DE]");
            }
            else
            {
                masterScheduleSQL.Append(", [CAR].[DS] AS [DS]");
                masterScheduleSQL.Append(", [CAR].[DE] AS [DE]");
            }
            masterScheduleSQL.Append(", [STU].[GR]");
            masterScheduleSQL.Append(", [TCH].[ID] AS [TID1]");
            masterScheduleSQL.Append(", [TCH].[ID2] AS [TID2]");
            masterScheduleSQL.Append(", [TCH].[ID3] AS [TID3]");
            masterScheduleSQL.Append(" FROM [STU]");
            if (useStartDates)
            {
                // Aliasing [SEC] as [CAR] lets the ON clauses below name [CAR] in both branches.
                masterScheduleSQL.Append(" INNER JOIN ([SEC] AS [CAR]");
            }
            else
            {
                masterScheduleSQL.Append(" INNER JOIN ([CAR]");
            }
            // The joins nest in parentheses, innermost first: MST to TCH on TN, then to CAR on SE,
            // then to STU on SN.
            masterScheduleSQL.Append(" INNER JOIN ([MST]");
            masterScheduleSQL.Append(" INNER JOIN [TCH]");
            masterScheduleSQL.Append(" ON [MST].[TN]=[TCH].[TN])");
            masterScheduleSQL.Append(" ON [MST].[SE]=[CAR].[SE])");
            masterScheduleSQL.Append(" ON [STU].[SN]=[CAR].[SN]");
            //Filter out NC no shows
            masterScheduleSQL.Append(" WHERE [STU].[TG] <> '*'");

            List<Roster> rosters = new List<Roster>();
            // Codes below 1 are skipped by the loop. Code 0 still supplies the connection that the
            // enrollment query uses.
            int[] schoolCodes = Settings.AeriesSchoolCodes;
            bool useStateIDs = Settings.UseStateEducatorID;            
            string aeriesConnectionString = Settings.AeriesConnectionString(0);

            string sqlGetStaff = "SELECT DISTINCTROW [ID], [FN], [LN], [MN], [SX], [BD], [EM], [SID] FROM [STF]";
            // Declared outside the loop so that it is reloaded for each non-master-schedule school
            // when start dates are not in use. It stays null if no such school is processed.
            DataTable enrollments = null;

            foreach (int schoolCode in schoolCodes)
            {
                if (schoolCode >= 1)
                {
                    bool usesMasterSchedule = AeriesFunctions.UsesMasterSchedule(schoolCode);
                    string switchSQL = "";
                    if (usesMasterSchedule==true)//load the masterschedule classes
                    {
                      switchSQL = masterScheduleSQL.ToString();
                    }
                    else //load the roster classes
                    {
                        switchSQL = rostersSQL.ToString();
                        if (useStartDates == false)
                        {
                            enrollments = AccessHelper.GetDataTable(enrollmentsSQL.ToString(), null, aeriesConnectionString);
                        }                        
                    }

                    // For school code 5, "{0} AS [SC]" becomes "5 AS [SC]", so every row from that
                    // school carries 5 in SC.
                    string sql = string.Format(switchSQL, schoolCode);
                    string schoolConnectionString = Settings.AeriesConnectionString(schoolCode);
                   
                    // LOC is read by CD on the school's own connection. Only U from its first row
                    // is used later.
                    DataTable location = AccessHelper.GetDataTable("SELECT U FROM LOC WHERE CD = " + schoolCode.ToString(), null, schoolConnectionString);
                    DataTable dataLocal = AccessHelper.GetDataTable(sql, null, schoolConnectionString);
                    // These columns are not in the query results. They are added so the matching,
                    // state-ID and location steps can write into them and ProcessRosters always
                    // finds them.
                    dataLocal.Columns.Add("TSID1", typeof(string));
                    dataLocal.Columns.Add("TSID2", typeof(string));
                    dataLocal.Columns.Add("TSID3", typeof(string));
                    dataLocal.Columns.Add("U", typeof(string));                    

                    // Columns that come from query expressions can arrive read-only, and TN, DS,
                    // DE and the teacher IDs are overwritten below.
                    foreach (DataColumn column in dataLocal.Columns) column.ReadOnly = false;

                    if (!usesMasterSchedule && !useStartDates && enrollments != null)
                    {
                        // Select() with no filter returns an array snapshot of the rows. The
                        // copies added inside the loop therefore don't disturb the iteration and
                        // are never matched again.
                        foreach (DataRow row in dataLocal.Select())
                        {
                            // Example: a row with ID 100, SN 7 and SC 5 gives the filter (ID = 100
                            // OR SN = 7) AND SC = 5.
                            DataRow[] matches = enrollments.Select("(ID = " + row["ID"].ToString() + " OR SN = " + row["SN"].ToString() +") AND SC = " + row["SC"].ToString());

                            if (matches != null && matches.Length > 0)
                            {
                                // With several matches, the original row takes the first one. Each
                                // other match gets a full copy of the row with its own TN, dates
                                // and teacher IDs, so three enrollments give three rows. A row
                                // with no match keeps its zero and NULL placeholders.
                                if (matches.Length > 1)
                                {
                                    row["TN"] = matches[0]["TN"];
                                    row["DS"] = matches[0]["DS"];
                                    row["DE"] = matches[0]["DE"];
                                    row["TID1"] = matches[0]["TID1"];
                                    row["TID2"] = matches[0]["TID2"];
                                    row["TID3"] = matches[0]["TID3"];
                                    for (int i = 1; i < matches.Length; i++)
                                    {
                                        DataRow newRow = dataLocal.NewRow();
                                        foreach (DataColumn column in dataLocal.Columns)
                                        {
                                            // Every column is copied, including TSID1-TSID3 and U,
                                            // which are still empty here and are filled for all
                                            // rows afterwards.
                                            newRow[column.ColumnName] = row[column.ColumnName];
                                        }                                        
                                        newRow["TN"] = matches[i]["TN"];
                                        newRow["DS"] = matches[i]["DS"];
                                        newRow["DE"] = matches[i]["DE"];
                                        newRow["TID1"] = matches[i]["TID1"];
                                        newRow["TID2"] = matches[i]["TID2"];
                                        newRow["TID3"] = matches[i]["TID3"];
                                        dataLocal.Rows.Add(newRow);
                                    }
                                    
                                }
                                else
                                {
                                    row["TN"] = matches[0]["TN"];
                                    row["DS"] = matches[0]["DS"];
                                    row["DE"] = matches[0]["DE"];
                                    row["TID1"] = matches[0]["TID1"];
                                    row["TID2"] = matches[0]["TID2"];
                                    row["TID3"] = matches[0]["TID3"];
                                }
                                
                            }
                        }
                        // Commits the edited and added rows, so the table holds them as unchanged
                        // rows before the next pass.
                        dataLocal.AcceptChanges();
                    }

                    //Get session type
                    if (dataLocal != null && dataLocal.Rows.Count > 0)
                    {
                        //Get staff list for state ids
                        DataTable userData = null;
                        // Staff rows are loaded per school from that school's connection, and only
                        // when state IDs are on. userData is read only under the same flag.
                        if (useStateIDs)                            
                        {
                            userData = AccessHelper.GetDataTable(sqlGetStaff, null, Settings.AeriesConnectionString(schoolCode));
                        }

                        foreach (DataRow row in dataLocal.Rows)
                        {
                            if (location != null && location.Rows.Count > 0)
                            {
                                // Every row of the school gets the same U. With no LOC row, U
                                // stays DBNull, which ProcessRosters reads as an empty string and
                                // maps to session type 1.
                                row["U"] = location.Rows[0]["U"].ToString();
                            }

                            if (useStateIDs)
                            {
                                // Each non-blank teacher ID is looked up in STF by ID, and the
                                // first match's SID fills the matching TSID column. An unmatched
                                // ID, such as the "0" placeholder, leaves TSID as DBNull.
                                // ProcessRosters turns that into an empty user ID, which
                                // Roster.ToString drops.
                                if (!string.IsNullOrEmpty(row["TID1"].ToString().Trim()))
                                {
                                    DataRow[] teacher = userData.Select("ID = " + row["TID1"].ToString());
                                    if (teacher != null && teacher.Length > 0)
                                    {
                                        row["TSID1"] = teacher[0]["SID"].ToString();
                                    }
                                }
                                if (!string.IsNullOrEmpty(row["TID2"].ToString().Trim()))
                                {
                                    DataRow[] teacher = userData.Select("ID = " + row["TID2"].ToString());
                                    if (teacher != null && teacher.Length > 0)
                                    {
                                        row["TSID2"] = teacher[0]["SID"].ToString();
                                    }
                                }
                                if (!string.IsNullOrEmpty(row["TID3"].ToString().Trim()))
                                {
                                    DataRow[] teacher = userData.Select("ID = " + row["TID3"].ToString());
                                    if (teacher != null && teacher.Length > 0)
                                    {
                                        row["TSID3"] = teacher[0]["SID"].ToString();
                                    }
                                }
                            }

                        }
                        dataLocal.AcceptChanges();
                    }
                    // Each school's rosters are appended in the order of the configured school
                    // codes.
                    rosters.AddRange(ProcessRosters(dataLocal));
                }
                

            }

            return rosters;
        }

        public static List<Roster> GetAeriesCSRosters()
        {
            StringBuilder rostersSQL = new StringBuilder();

            StringBuilder masterScheduleSQL = new StringBuilder();
            int aeriesSchoolYear = Settings.AeriesSchoolYear;

            bool useStartDates = false;
            DateTime schoolStart = Settings.SchoolStartDate;
            // Same rule as GetAeriesRosters: a future start date switches the queries to
            // [STU].[CU] and [SEC].
            if (schoolStart > DateTime.Now) useStartDates = true;

            rostersSQL.Append("SELECT");
            rostersSQL.Append(" [STU].[ID]");
            rostersSQL.Append(", [STU].[SN]");
            rostersSQL.Append(", [STU].[CID]");
            rostersSQL.Append(", [STU].[LN]");
            rostersSQL.Append(", [STU].[FN]");
            rostersSQL.Append(", [STU].[MN]");
            rostersSQL.Append(", [STU].[BD]");
            rostersSQL.Append(", '0' AS [SE]");
            rostersSQL.Append(", [STU].[SC] AS [SC]");
            rostersSQL.Append(", '' AS [CN]");
            if (useStartDates)
            {
                rostersSQL.Append(", [STU].[CU] AS [TN]");
                rostersSQL.Append(", NULL AS [DS]");
                rostersSQL.Append(", NULL AS [DE]");
            }
            else
            {
                // After the start date each roster row is one enrollment, so a student with three
                // current-year enrollments yields three rows, each with its own TN, ED and LD.
                rostersSQL.Append(", [ENR].[TN] AS [TN]");
                rostersSQL.Append(", [ENR].[ED] AS [DS]");
                rostersSQL.Append(", [ENR].[LD] AS [DE]");
            }
            rostersSQL.Append(", [STU].[GR]");
            rostersSQL.Append(", [TCH].[ID] AS [TID1]");
            rostersSQL.Append(", [TCH].[ID2] AS [TID2]");
            rostersSQL.Append(", [TCH].[ID3] AS [TID3]");
            rostersSQL.Append(" FROM");
            if (useStartDates)
            {
                rostersSQL.Append(" [STU]");
                rostersSQL.Append(" INNER JOIN [TCH]");
                rostersSQL.Append(" ON [STU].[SC]=[TCH].[SC] AND [STU].[CU]=[TCH].[TN]");
            }
            else
            {
                rostersSQL.Append(" [ENR]");
                // Only ENR rows with DEL = 0 take part in the join. The WHERE clause applies the
                // same DEL = 0 test to STU and TCH.
                rostersSQL.Append(" INNER JOIN [STU] ON [ENR].[SC] = [STU].[SC] AND [ENR].[SN] = [STU].[SN] AND [ENR].[DEL] = 0");
                rostersSQL.Append(" INNER JOIN [TCH] ON [ENR].[SC] = [TCH].[SC] AND [ENR].[TN] = [TCH].[TN]");
            }
            rostersSQL.Append(" WHERE [STU].[DEL] = 0 AND [STU].[TG] <> '*' AND [TCH].[DEL] = 0");
            if (!useStartDates)
            {
                // The year filter is added only when ENR is part of the query.
                rostersSQL.Append(" AND [ENR].[YR] = " + aeriesSchoolYear.ToString());
            }
            // Both queries end with @sc, so the one parameter list built in the loop fits
            // whichever query is chosen.
            rostersSQL.Append(" AND [STU].[SC] = @sc");

            masterScheduleSQL.Append("SELECT");
            masterScheduleSQL.Append(" [STU].[ID]");
            masterScheduleSQL.Append(", [STU].[CID]");
            masterScheduleSQL.Append(", [STU].[LN]");
            masterScheduleSQL.Append(", [STU].[FN]");
            masterScheduleSQL.Append(", [STU].[MN]");
            masterScheduleSQL.Append(", [STU].[BD]");
            // CONVERT makes SE text, so it has the string type of the '0' placeholder used by the
            // roster query.
            masterScheduleSQL.Append(", CONVERT(VARCHAR, [MST].[SE]) AS [SE]");
            masterScheduleSQL.Append(", [STU].[SC] AS [SC]");
            masterScheduleSQL.Append(", [MST].[CN] AS [CN]");
            masterScheduleSQL.Append(", [MST].[TN] AS [TN]");
            if (useStartDates)
            {
                // Before the year starts, every row takes the configured start date as its entry
                // date and has no exit date.
                masterScheduleSQL.Append(", CONVERT(datetime, '" + schoolStart.ToString("MM/dd/yyyy") + "') AS [DS]");
                masterScheduleSQL.Append(", NULL AS [DE]");
            }
            else
            {
                masterScheduleSQL.Append(", [CAR].[DS] AS [DS]");
                masterScheduleSQL.Append(", [CAR].[DE] AS [DE]");
            }
            masterScheduleSQL.Append(", [STU].[GR]");
            masterScheduleSQL.Append(", [TCH].[ID] AS [TID1]");
            masterScheduleSQL.Append(", [TCH].[ID2] AS [TID2]");
            masterScheduleSQL.Append(", [TCH].[ID3] AS [TID3]");
            // The joins nest from MST to TCH, then to CAR or SEC, then to STU. Each join also
            // matches on SC, because every school shares one database.
            masterScheduleSQL.Append(" FROM ([STU]");
            if (!useStartDates)
            {
                masterScheduleSQL.Append(" INNER JOIN ([CAR]");
            }
            else
            {
                masterScheduleSQL.Append(" INNER JOIN ([SEC]");
            }

            masterScheduleSQL.Append(" INNER JOIN ([MST]");
            masterScheduleSQL.Append(" INNER JOIN [TCH]");
            masterScheduleSQL.Append(" ON [MST].[SC]=[TCH].[SC] AND [MST].[TN]=[TCH].[TN])");

            if (!useStartDates)
            {
                masterScheduleSQL.Append(" ON [CAR].[SC]=[MST].[SC] AND [CAR].[SE]=[MST].[SE])");
                masterScheduleSQL.Append(" ON [STU].[SC]=[CAR].[SC] AND [STU].[SN]=[CAR].[SN])");
            }
            else
            {
                masterScheduleSQL.Append(" ON [SEC].[SC]=[MST].[SC] AND [SEC].[SE]=[MST].[SE])");
                masterScheduleSQL.Append(" ON [STU].[SC]=[SEC].[SC] AND [STU].[SN]=[SEC].[SN])");
            }
            // A row is kept only where DEL is 0 in every joined table.
            masterScheduleSQL.Append(" WHERE [STU].[DEL] = 0 AND [MST].[DEL] = 0 AND [TCH].[DEL] = 0");
            if (!useStartDates)
            {
                masterScheduleSQL.Append(" AND [CAR].[DEL] = 0");
            }
            else
            {
                masterScheduleSQL.Append(" AND [SEC].[DEL] = 0");
            }
            masterScheduleSQL.Append(" AND [STU].[TG] <> '*'");
            masterScheduleSQL.Append(" AND [STU].[SC] = @sc");

            string csConnectionString = Settings.AeriesCSConnectionString;


            int[] schoolCodes = Settings.AeriesSchoolCodes;
            List<Roster> rosters = new List<Roster>();
            
            bool useStateIDs = Settings.UseStateEducatorID;
            //Get staff list for state ids
            DataTable userData = null;
            // STF is read once, before the loop, because all schools share one connection.
            // userData stays null unless state IDs are on, and it is used only then.
            if (useStateIDs)
            {
                string sqlGetStaff = "SELECT DISTINCT [ID], [FN], [LN], [MN], [SX], [BD], [EM], [SID] FROM [STF]";
                userData = SQLServerHelper.GetDataTable(sqlGetStaff, null, csConnectionString);
            }
            
            foreach (int schoolCode in schoolCodes)
            {
                if (schoolCode >= 1)
                {
                    bool usesMasterSchedule = AeriesFunctions.UsesMasterSchedule(schoolCode);
                    string switchSQL = (usesMasterSchedule ? masterScheduleSQL.ToString() : rostersSQL.ToString());
                    List<SqlParameter> parameters = new List<SqlParameter>();
                    parameters.Add(new SqlParameter("@sc", schoolCode));

                    // LOC rows are filtered by CD and DEL = 0. Only the first row's U is copied to
                    // each roster row.
                    DataTable location = SQLServerHelper.GetDataTable("SELECT U FROM LOC WHERE DEL = 0 AND CD = " + schoolCode.ToString(), null, csConnectionString);
                    DataTable dataLocal = SQLServerHelper.GetDataTable(switchSQL, parameters.ToArray(), csConnectionString);

                    // The columns are added before the row loop writes into them. They stay DBNull
                    // for any row the loop doesn't set.
                    dataLocal.Columns.Add("TSID1", typeof(string));
                    dataLocal.Columns.Add("TSID2", typeof(string));
                    dataLocal.Columns.Add("TSID3", typeof(string));
                    dataLocal.Columns.Add("U", typeof(string));

                    if (dataLocal != null && dataLocal.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataLocal.Rows)
                        {
                            if (location != null && location.Rows.Count > 0)
                            {
                                row["U"] = location.Rows[0]["U"].ToString();
                            }

                            if (useStateIDs)
                            {
                                // Each non-blank teacher ID is matched to STF by ID, and the first
                                // SID found fills the matching TSID column. An unmatched ID leaves
                                // it DBNull, which is read later as an empty string.
                                if (!string.IsNullOrEmpty(row["TID1"].ToString().Trim()))
                                {
                                    DataRow[] teacher = userData.Select("ID = " + row["TID1"].ToString());
                                    if (teacher != null && teacher.Length > 0)
                                    {
                                        row["TSID1"] = teacher[0]["SID"].ToString();
                                    }
                                }

                                if (!string.IsNullOrEmpty(row["TID2"].ToString().Trim()))
                                {
                                    DataRow[] teacher = userData.Select("ID = " + row["TID2"].ToString());
                                    if (teacher != null && teacher.Length > 0)
                                    {
                                        row["TSID2"] = teacher[0]["SID"].ToString();
                                    }
                                }

                                if (!string.IsNullOrEmpty(row["TID3"].ToString().Trim()))
                                {
                                    DataRow[] teacher = userData.Select("ID = " + row["TID3"].ToString());
                                    if (teacher != null && teacher.Length > 0)
                                    {
                                        row["TSID3"] = teacher[0]["SID"].ToString();
                                    }
                                }
                            }
                        }
                        dataLocal.AcceptChanges();
                    }
                    rosters.AddRange(ProcessRosters(dataLocal));
                }

            }

            return rosters;
        }

        /// <summary>
        /// Maps rows by fixed column names, so both query paths must supply ID, CID, LN, FN, MN,
        /// BD, SE, SC, CN, DS, DE, GR, TID1-TID3, U and, when state IDs are on, TSID1-TSID3.
        /// Returns null for a null table and an empty list for a table with no rows.
        /// </summary>
        internal static List<Roster> ProcessRosters(DataTable data)
        {
            if (data == null) return null;
            bool useStateIDs = Settings.UseStateEducatorID;
            
            List<Roster> rosters = new List<Roster>();
            foreach (DataRow row in data.Rows)
            {
                Roster roster = new Roster();
                roster.StudentID= row["ID"].ToString();
                roster.SSID=row["CID"].ToString();
                roster.LastName = row["LN"].ToString();
                roster.FirstName = row["FN"].ToString();
                roster.MiddleName = row["MN"].ToString();
                // DBNull dates become null instead of going through Convert.ToDateTime.
                roster.BirthDate = row["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["BD"]);
                roster.SectionID = row["SE"].ToString();
                roster.SiteID = Convert.ToInt32(row["SC"]);
                roster.CourseID = row["CN"].ToString();
                // With state IDs on, the TSID columns replace the local TID values. A teacher
                // without a state ID therefore gives an empty string here.
                roster.UserID1 = useStateIDs ? row["TSID1"].ToString() : row["TID1"].ToString();
                roster.UserID2 = useStateIDs ? row["TSID2"].ToString() : row["TID2"].ToString();
                roster.UserID3 = useStateIDs ? row["TSID3"].ToString() : row["TID3"].ToString();
                roster.EntryDate = row["DS"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["DS"]);
                roster.ExitDate = row["DE"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["DE"]);
                // Grade codes are mapped by AlmeVik.ConvertAeriesGrade and not passed through
                // unchanged.
                roster.StudentGradeLevel = AlmeVik.ConvertAeriesGrade(Convert.ToInt32(row["GR"]));
                // The year is written as a range whose second number is the configured year plus
                // one.
                roster.AcademicYear = String.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                // A U of "1" gives SessionType 2. Any other U, including the empty string from a
                // missing LOC row, gives 1.
                roster.SessionType = row["U"].ToString() == "1" ? 2 : 1;
                rosters.Add(roster);
            }

            return rosters;
        }
    }
}
