/*
 * Builds a list of Student objects from an Aeries student database, reading either one Access
 * database per school or a single SQL Server database chosen by Settings.AeriesType. Each path
 * runs one joined student query and loads the optional program, lunch, gifted and activity tables
 * whole. It then walks the student rows in memory to fill the placeholder columns: 504 plan,
 * free/reduced lunch, gifted status and dates, and activity hours. Each student ID is kept once,
 * with the first row seen winning. The resulting DataTable goes to ProcessStudents, which maps
 * each row's columns onto Student properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Students
    {
        /// <summary>
        /// Entry point; the configured AeriesType alone decides which source is read, and both
        /// branches end in ProcessStudents.
        /// </summary>
        public static List<Student> GetStudents()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
                return GetAeriesStudents();
            else
                return GetAeriesCSStudents();
        }

        /// <summary>
        /// Access path: every code in Settings.AeriesSchoolCodes has its own database. The rows are
        /// enriched school by school and merged into one table, and a student ID already merged
        /// from an earlier school is dropped.
        /// </summary>
        public static List<Student> GetAeriesStudents()
        {
            // The same query text is reused for every school. The constant columns (504PLAN, NSLP,
            // GATE, TITLE1, ACT_HR) are placeholders that the row loop overwrites, so their names
            // must match the assignments below.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT");
            sb.Append(" [STU].[ID]");
            sb.Append(", [STU].[CID]");
            sb.Append(", [STU].[LN]");
            sb.Append(", [STU].[FN]");
            sb.Append(", [STU].[MN]");
            sb.Append(", [STU].[LNA]");
            sb.Append(", [STU].[FNA]");
            sb.Append(", [STU].[MNA]");
            sb.Append(", [STU].[BD]");
            sb.Append(", [STU].[SX]");
            sb.Append(", [STU].[RC1]");
            sb.Append(", [STU].[RC2]");
            sb.Append(", [STU].[RC3]");
            sb.Append(", [STU].[ETH]");
            sb.Append(", [STU].[EC]");
            sb.Append(", [STU].[HL]");
            sb.Append(", [STU].[CL]");
            sb.Append(", [STU].[LF]");
            sb.Append(", [LAC].[RD1]");
            sb.Append(", [CSE].[DI]");
            sb.Append(", [CSE].[DI2]");
            sb.Append(", [CSE].[SE]");
            sb.Append(", 0 AS [504PLAN]");
            sb.Append(", [STU].[ED]");
            sb.Append(", [STU].[DD]");
            sb.Append(", [STU].[PED]");
            sb.Append(", 0 AS [NSLP]");
            sb.Append(", 0 AS [GATE]");
            sb.Append(", 0 AS [TITLE1]");
            sb.Append(", [STU].[BCY]");
            sb.Append(", [STU].[BST]");
            sb.Append(", [STU].[BCU]");
            sb.Append(", [STU].[SN]");
            sb.Append(", [CSE].[XD]");
            sb.Append(", [CSE].[PL]");
            sb.Append(", [SSD].[MID]");
            sb.Append(", [LAC].[SD]");
            sb.Append(", [LAC].[USE]");
            sb.Append(", [STU].[DG]");
            sb.Append(", [STU].[HSG]");
            sb.Append(", [STU].[VDT]");
            sb.Append(", [STU].[VBD]");
            sb.Append(", [CSE].[ED] AS [CSE_ED]");
            sb.Append(", [LAC].[USS]");
            sb.Append(", [LAC].[STS]");
            sb.Append(", [SSD].[SPN]");
            sb.Append(", [STU].[EGD]");
            sb.Append(", 0.0 AS [ACT_HR]");
            sb.Append(", CSE.RS");
            sb.Append(", STU.SF");
            sb.Append(", SSD.HMT");
            // LEFT JOINs on SN keep students with no CSE, LAC or SSD row; the columns from those
            // tables are then DBNull, which ProcessStudents handles with its DBNull checks. The
            // nested parentheses are the form Access SQL requires for more than one join.
            sb.Append(" FROM ((([STU] LEFT JOIN [CSE] ON [STU].[SN] = [CSE].[SN])");
            sb.Append(" LEFT JOIN [LAC] ON [STU].[SN] = [LAC].[SN])");
            sb.Append(" LEFT JOIN [SSD] ON [STU].[SN] = [SSD].[SN])");
            // Rows whose TG is '*' are excluded from the extract.
            sb.Append(" WHERE [STU].[TG] <> '*'");

            // Accumulates the rows of all schools. It stays empty and schema-less until the first
            // Merge gives it the query's columns.
            DataTable studentData = new DataTable();

            foreach (int code in Settings.AeriesSchoolCodes)
            {
                string connStr = Settings.AeriesConnectionString(code);

                // Each optional table is loaded only when it exists in this school's database, and
                // then whole, and it is filtered per student with Select. A null table makes the
                // matching enrichment step below skip.
                DataTable pgm = (AccessHelper.DoesTableExist("PGM", connStr)) ? AccessHelper.GetDataTable("SELECT SN, CD, ESD, EED, PSD, PED, ST, ER, SR, SQ FROM PGM", null, connStr) : null;
                DataTable frm = (AccessHelper.DoesTableExist("FRM", connStr)) ? AccessHelper.GetDataTable("SELECT SN, CD, PSD FROM FRM", null, connStr) : null;
                DataTable far = (AccessHelper.DoesTableExist("FAR", connStr)) ? AccessHelper.GetDataTable("SELECT SN, CD, PSD FROM FAR", null, connStr) : null;
                DataTable gte = (AccessHelper.DoesTableExist("GTE", connStr)) ? AccessHelper.GetDataTable("SELECT SN, ESD, EED, PSD, PED, IDT FROM GTE", null, connStr) : null;
                DataTable act = (AccessHelper.DoesTableExist("ACT", connStr)) ? AccessHelper.GetDataTable("SELECT SN, CD, DT, HR FROM ACT", null, connStr) : null;

                // Stays null when the FRE query throws, so the FRE stage of the lunch cascade is
                // skipped and FRM and FAR are tried instead.
                DataTable fre = null;

                try
                {
                    // FRE is read through AeriesConnectionString(0), not this school's connStr,
                    // and is looked up by ID rather than SN.
                    fre = AccessHelper.GetDataTable("SELECT ID, SCL, CD, PSD, PED FROM FRE", null, Settings.AeriesConnectionString(0));
                }
                catch { }

                DataTable table = AccessHelper.GetDataTable(sb.ToString(), null, connStr);

                // Extra date columns the query cannot supply. They stay DBNull unless a lookup
                // below fills them.
                table.Columns.Add("NSLP_DATE", typeof(DateTime));
                table.Columns.Add("GATE_START_DATE", typeof(DateTime));
                table.Columns.Add("GATE_END_DATE", typeof(DateTime));
                table.Columns.Add("GATE_E_START_DATE", typeof(DateTime));
                table.Columns.Add("GATE_E_END_DATE", typeof(DateTime));
                table.Columns.Add("GATE_IDENT_DATE", typeof(DateTime));

                // Clears ReadOnly on every column so the loop can assign to the query's constant
                // placeholder columns as well as the added date columns.
                foreach (DataColumn col in table.Columns)
                {
                    col.ReadOnly = false;
                }

                foreach (DataRow row in table.Rows)
                {
                    // duplicatd ID?
                    if (studentData.Rows.Count > 0)
                    {
                        // Compares against rows merged from earlier schools only, because
                        // studentData does not receive this school's rows until the Merge after
                        // the loop. If ID 5 exists in the first and second school, the second
                        // school's row is deleted here.
                        DataRow[] results = studentData.Select("ID = " + row["ID"].ToString());

                        if (results != null && results.Length > 0)
                        {
                            // The deletion is committed by AcceptChanges after the loop, so the
                            // row never reaches the Merge. continue skips all enrichment for it.
                            row.Delete();
                            continue;
                        }
                    }

                    // Program code '101' sets 504PLAN. Each matching row uses PSD, or ESD when PSD
                    // is null. A row with neither is skipped.
                    if (pgm != null)
                    {
                        DataRow[] results = pgm.Select("SN = " + row["SN"].ToString() + " AND CD = '101'");

                        if (results != null && results.Length > 0)
                        {
                            foreach (DataRow result in results)
                            {
                                DateTime? d = null;

                                if (result["PSD"] != DBNull.Value)
                                    d = Convert.ToDateTime(result["PSD"]);
                                else if (result["ESD"] != DBNull.Value)
                                    d = Convert.ToDateTime(result["ESD"]);
                                else
                                    continue;

                                // Any single matching row dated today or earlier is enough. Rows
                                // dated in the future leave 504PLAN at the query's 0.
                                if (d.HasValue && d <= DateTime.Now)
                                    row["504PLAN"] = 1;
                            }
                        }
                    }

                    // Selects which lunch table is consulted. "FRE", "FRM" or "FAR" in any case
                    // limits the cascade to that table, and any other value becomes "", which
                    // tries all three in order.
                    string lunchElig = Settings.FreeReducedTable.ToUpper();

                    if (lunchElig != "" && lunchElig != "FRE" && lunchElig != "FRM" && lunchElig != "FAR")
                        lunchElig = ""; // invalid, use all if exists

                    DataRow[] rows = null;

                    // free & reduced
                    if (fre != null)
                    {
                        // FRE is searched first, by the district ID. With setting "FRM", this
                        // stage and the FAR stage are skipped, so only FRM is used.
                        if (lunchElig == "FRE" || lunchElig == "")
                            rows = fre.Select("ID = " + row["ID"].ToString());
                    }

                    if (rows != null && rows.Length > 0)
                    {
                        foreach (DataRow r in rows)
                        {
                            string cd = r["CD"].ToString();

                            // The first row whose code is F or R, case-insensitively, sets NSLP to
                            // 1 and takes that row's PSD as NSLP_DATE. Other codes leave NSLP at
                            // 0.
                            if (string.Compare(cd, "F", true) == 0 || string.Compare(cd, "R", true) == 0)
                            {
                                row["NSLP"] = 1;
                                row["NSLP_DATE"] = r["PSD"];
                                break;
                            }
                        }
                    }
                    else
                    {
                        // FRM is reached only when FRE gave no rows for this student. If FRE rows
                        // exist but none is F or R, FRM and FAR are not checked.
                        rows = null;

                        // free and reduced + medicaid rules
                        if (frm != null)
                        {
                            // FRM and FAR are keyed by SN, the per-school number, not by ID.
                            if (lunchElig == "FRM" || lunchElig == "")
                                rows = frm.Select("SN = " + row["SN"].ToString());
                        }

                        if (rows != null && rows.Length > 0)
                        {
                            foreach (DataRow r in rows)
                            {
                                string cd = r["CD"].ToString();

                                if (string.Compare(cd, "F", true) == 0 || string.Compare(cd, "R", true) == 0)
                                {
                                    row["NSLP"] = 1;
                                    row["NSLP_DATE"] = r["PSD"];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // free and reduced + medicaid rules
                            rows = null;

                            // Last fallback. It runs only when FRM also returned no rows, with the
                            // same first F-or-R-wins rule.
                            if (far != null)
                            {
                                if (lunchElig == "FAR" || lunchElig == "")
                                    rows = far.Select("SN = " + row["SN"].ToString());
                            }

                            if (rows != null && rows.Length > 0)
                            {
                                foreach (DataRow r in rows)
                                {
                                    string cd = r["CD"].ToString();

                                    if (string.Compare(cd, "F", true) == 0 || string.Compare(cd, "R", true) == 0)
                                    {
                                        row["NSLP"] = 1;
                                        row["NSLP_DATE"] = r["PSD"];
                                        break;
                                    }
                                }
                            } 
                        } 
                    }

                    // Program code '127' drives gifted status. Sorting by ESD then PSD descending
                    // makes rows[0] the entry with the latest eligibility start.
                    if (pgm != null)
                        rows = pgm.Select("SN = " + row["SN"].ToString() + " AND CD = '127'", "ESD DESC, PSD DESC");
                    else
                        rows = null;

                    if (rows != null && rows.Length > 0)
                    {
                        if (rows[0]["PSD"] != DBNull.Value)
                            row["GATE_START_DATE"] = rows[0]["PSD"];

                        if (rows[0]["PED"] != DBNull.Value)
                            row["GATE_END_DATE"] = rows[0]["PED"];

                        if (rows[0]["ESD"] != DBNull.Value)
                            row["GATE_E_START_DATE"] = rows[0]["ESD"];

                        if (rows[0]["EED"] != DBNull.Value)
                            row["GATE_E_END_DATE"] = rows[0]["EED"];

                        // GATE is 1 when a participation start date exists and 2 when only an
                        // eligibility record exists. It stays 0 when neither PGM nor GTE has a
                        // row.
                        if (rows[0]["PSD"] != DBNull.Value)
                            row["GATE"] = 1;
                        else
                            row["GATE"] = 2;
                    }
                    else if (gte != null)
                    {
                        // No sort order is given here, so rows[0] is whichever match Select
                        // returns first.
                        rows = gte.Select("SN = " + row["SN"].ToString());

                        if (rows != null && rows.Length > 0)
                        {
                            if (rows[0]["PSD"] != DBNull.Value)
                                row["GATE_START_DATE"] = rows[0]["PSD"];

                            if (rows[0]["PED"] != DBNull.Value)
                                row["GATE_END_DATE"] = rows[0]["PED"];

                            if (rows[0]["ESD"] != DBNull.Value)
                                row["GATE_E_START_DATE"] = rows[0]["ESD"];

                            if (rows[0]["EED"] != DBNull.Value)
                                row["GATE_E_END_DATE"] = rows[0]["EED"];

                            if (rows[0]["IDT"] != DBNull.Value)
                                row["GATE_IDENT_DATE"] = rows[0]["IDT"];

                            if (rows[0]["PSD"] != DBNull.Value)
                                row["GATE"] = 1;
                            else
                                row["GATE"] = 2;
                        }
                    }

                    // Activity code '600' hours are summed. Rows with 2.5, 4 and 1.5 hours give
                    // ACT_HR 8.0; with no match ACT_HR keeps the query's 0.0.
                    if (act != null)
                    {
                        rows = act.Select("SN = " + row["SN"].ToString() + " AND CD = '600'");

                        if (rows != null && rows.Length > 0)
                        {
                            decimal sum = 0;

                            foreach (DataRow r in rows)
                                sum += Convert.ToDecimal(r["HR"]);

                            row["ACT_HR"] = sum;
                        }
                    }
                }

                // Commits this school's edits and removes the rows deleted as duplicates before
                // they are merged.
                table.AcceptChanges();

                // merge each school in
                studentData.Merge(table);
            }

            return ProcessStudents(studentData);
        }

        /// <summary>
        /// SQL Server path: one database holds every school, so a single query filtered by school
        /// code is enriched in one pass. Duplicate IDs are filtered into a fresh table rather than
        /// deleted.
        /// </summary>
        public static List<Student> GetAeriesCSStudents()
        {
            // DISTINCT removes only join rows that are identical in every column. Rows that differ
            // in any column, such as the school, still share an ID and are filtered in the loop.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT DISTINCT");
            sb.Append(" [STU].[SC]");
            sb.Append(", [STU].[SN]");
            sb.Append(", [STU].[ID]");
            sb.Append(", [STU].[CID]");
            sb.Append(", [STU].[LN]");
            sb.Append(", [STU].[FN]");
            sb.Append(", [STU].[MN]");
            sb.Append(", [STU].[LNA]");
            sb.Append(", [STU].[FNA]");
            sb.Append(", [STU].[MNA]");
            sb.Append(", [STU].[BD]");
            sb.Append(", [STU].[SX]");
            sb.Append(", [STU].[RC1]");
            sb.Append(", [STU].[RC2]");
            sb.Append(", [STU].[RC3]");
            sb.Append(", [STU].[ETH]");
            sb.Append(", [STU].[EC]");
            sb.Append(", [STU].[HL]");
            sb.Append(", [STU].[CL]");
            sb.Append(", [STU].[LF]");
            sb.Append(", [LAC].[RD1]");
            sb.Append(", [CSE].[DI]");
            sb.Append(", [CSE].[DI2]");
            sb.Append(", [CSE].[SE]");
            sb.Append(", 0 AS [504PLAN]");
            sb.Append(", [STU].[ED]");
            sb.Append(", [STU].[DD]");
            sb.Append(", [STU].[PED]");
            sb.Append(", 0 AS [NSLP]");
            sb.Append(", 0 AS [GATE]");
            sb.Append(", 0 AS [TITLE1]");
            sb.Append(", [STU].[BCY]");
            sb.Append(", [STU].[BST]");
            sb.Append(", [STU].[BCU]");
            sb.Append(", [CSE].[XD]");
            sb.Append(", [CSE].[PL]");
            sb.Append(", [SSD].[MID]");
            sb.Append(", [LAC].[SD]");
            sb.Append(", [LAC].[USE]");
            sb.Append(", [STU].[DG]");
            sb.Append(", [STU].[HSG]");
            sb.Append(", [STU].[VDT]");
            sb.Append(", [STU].[VBD]");
            sb.Append(", [CSE].[ED] AS [CSE_ED]");
            sb.Append(", [LAC].[USS]");
            sb.Append(", [LAC].[STS]");
            sb.Append(", [SSD].[SPN]");
            sb.Append(", [STU].[EGD]");
            sb.Append(", 0.0 AS [ACT_HR]");
            sb.Append(", [CSE].[RS]");
            sb.Append(", [STU].[SF]");
            sb.Append(", [SSD].[HMT]");
            // Joins skip rows flagged DEL; CSE and LAC match on ID, SSD and SUP on school plus SN.
            // SUP is joined but none of its columns is selected.
            sb.Append(" FROM (((([STU] LEFT JOIN [CSE] ON [STU].[ID]=[CSE].[ID] AND [CSE].[DEL] = 0)");
            sb.Append(" LEFT JOIN [LAC] ON [STU].[ID] = [LAC].[ID] AND [LAC].[DEL] = 0)");
            sb.Append(" LEFT JOIN [SSD] ON [STU].[SC] = [SSD].[SC] AND [STU].[SN] = [SSD].[SN] AND [SSD].[DEL] = 0)");
            sb.Append(" LEFT JOIN [SUP] ON [STU].[SC] = [SUP].[SC] AND [STU].[SN] = [SUP].[SN])");
            // The text ends in "[STU]." so the whereClause appended below completes it as
            // [STU].[SC] IN (...).
            sb.Append(" WHERE [STU].[DEL] = 0 AND [STU].[TG] <> '*' AND [STU].");

            // Codes of zero or less are left out. The codes {0, 101, 205} give "[SC] IN
            // (101,205)".
            int[] schoolCodes = Settings.AeriesSchoolCodes;
            string delimiter = "";
            StringBuilder whereClause = new StringBuilder();
            whereClause.Append("[SC] IN (");

            foreach (int code in schoolCodes)
            {
                if (code > 0)
                {
                    whereClause.Append(delimiter + code.ToString());
                    delimiter = ",";
                }
            }

            whereClause.Append(")");
            // The same whereClause is also appended, unqualified, to the PGM and ACT queries when
            // those tables are keyed by school and SN.
            sb.Append(whereClause);

            string connStr = Settings.AeriesCSConnectionString;
            // Decides per table whether PGM and ACT rows carry a PID, matched to the student's ID,
            // or an SC and SN pair. The choice shapes both the column list loaded and the Select
            // filters in the loop.
            bool permIdPgm = AeriesFunctions.IsPermIdTable("PGM");
            bool permIdAct = AeriesFunctions.IsPermIdTable("ACT");

            DataTable table = SQLServerHelper.GetDataTable(sb.ToString(), null, connStr);
            // PGM and ACT load only non-deleted rows. They are restricted to the selected schools
            // only in their SC and SN form, since the PID form has no school column.
            DataTable pgm = (SQLServerHelper.DoesTableExist("PGM", connStr)) ? SQLServerHelper.GetDataTable("SELECT " + ((permIdPgm) ? "PID" : "SC, SN") + ", CD, ESD, EED, PSD, PED, ST, ER, SR FROM PGM WHERE DEL = 0" + ((permIdPgm) ? "" : " AND " + whereClause.ToString()), null, connStr) : null;
            // FRM and FAR load all schools with no DEL filter and are matched on SC and SN in the
            // loop. GTE is loaded by ID.
            DataTable frm = (SQLServerHelper.DoesTableExist("FRM", connStr)) ? SQLServerHelper.GetDataTable("SELECT SC, SN, CD, PSD FROM FRM", null, connStr) : null;
            DataTable far = (SQLServerHelper.DoesTableExist("FAR", connStr)) ? SQLServerHelper.GetDataTable("SELECT SC, SN, CD, PSD FROM FAR", null, connStr) : null;
            DataTable gte = (SQLServerHelper.DoesTableExist("GTE", connStr)) ? SQLServerHelper.GetDataTable("SELECT ID, ESD, EED, PSD, PED, IDT FROM GTE", null, connStr) : null;
            DataTable act = (SQLServerHelper.DoesTableExist("ACT", connStr)) ? SQLServerHelper.GetDataTable("SELECT " + ((permIdAct) ? "PID" : "SC, SN") + ", CD, DT, HR FROM ACT WHERE DEL = 0" + ((permIdAct) ? "" : " AND " + whereClause.ToString()), null, connStr) : null;

            DataTable fre = null;

            // When the FRE query throws, fre stays null and the lunch cascade starts at FRM.
            try
            {
                fre = SQLServerHelper.GetDataTable("SELECT ID, SCL, CD, PSD, PED FROM FRE", null, connStr);
            }
            catch { }

            // The same extra date columns as the Access path, DBNull until a lookup fills them.
            table.Columns.Add("NSLP_DATE", typeof(DateTime));
            table.Columns.Add("GATE_START_DATE", typeof(DateTime));
            table.Columns.Add("GATE_END_DATE", typeof(DateTime));
            table.Columns.Add("GATE_E_START_DATE", typeof(DateTime));
            table.Columns.Add("GATE_E_END_DATE", typeof(DateTime));
            table.Columns.Add("GATE_IDENT_DATE", typeof(DateTime));

            foreach (DataColumn col in table.Columns)
            {
                col.ReadOnly = false;
            }

            table.Columns["504PLAN"].ReadOnly = false;

            // t starts empty with the same columns and receives each ID once, the first row
            // winning, as in the Access path.
            DataTable t = table.Clone();

            // Rows are read from table and copied into t only after enrichment, so t's contents
            // reflect the first row of each ID.
            foreach (DataRow row in table.Rows)
            {
                // duplicatd ID?
                DataRow[] results = t.Select("ID = " + row["ID"].ToString());

                // Only an ID not yet in t is enriched and imported; later rows with that ID are
                // skipped.
                if (results == null || results.Length < 1) // can't do reverse logic cause there is no row.ID
                {
                    if (pgm != null)
                    {
                        // Program code '101' sets 504PLAN here only from PSD dated today or
                        // earlier. A row with only ESD does not count in this path.
                        DataRow[] results2 = pgm.Select((permIdPgm ? "PID = " + row["ID"].ToString() : "SC = " + row["SC"].ToString() + " AND SN = " + row["SN"].ToString()) + " AND CD = '101'");

                        if (results2 != null && results2.Length > 0)
                        {
                            foreach (DataRow result in results2)
                            {
                                DateTime? d = null;

                                if (result["PSD"] != DBNull.Value)
                                {
                                    d = Convert.ToDateTime(result["PSD"]);

                                    if (d.HasValue && d <= DateTime.Now)
                                        row["504PLAN"] = 1;
                                }
                            }
                        }        
                    }   

                    // Same lunch-table selection as the Access path: a recognised name limits the
                    // cascade to that table, and anything else tries FRE, FRM and FAR in turn.
                    string lunchElig = Settings.FreeReducedTable.ToUpper();

                    if (lunchElig != "" && lunchElig != "FRE" && lunchElig != "FRM" && lunchElig != "FAR")
                        lunchElig = ""; // invalid, use all if exists

                    DataRow[] rows = null;

                    // free & reduced
                    if (fre != null)
                    {
                        if (lunchElig == "FRE" || lunchElig == "")
                            rows = fre.Select("ID = " + row["ID"].ToString());
                    }

                    // FRE rows take precedence. The first F or R code, case-insensitively, sets
                    // NSLP and its PSD, and FRM and FAR are tried only when FRE returned nothing.
                    if (rows != null && rows.Length > 0)
                    {
                        foreach (DataRow r in rows)
                        {
                            string cd = r["CD"].ToString();

                            if (string.Compare(cd, "F", true) == 0 || string.Compare(cd, "R", true) == 0)
                            {
                                row["NSLP"] = 1;
                                row["NSLP_DATE"] = r["PSD"];
                                break;
                            }
                        }
                    }
                    else
                    {
                        rows = null;

                        // free and reduced + medicaid rules
                        if (frm != null)
                        {
                            // FRM and FAR need both SC and SN because SN repeats across schools in
                            // the shared database.
                            if (lunchElig == "FRM" || lunchElig == "")
                                rows = frm.Select("SC = " + row["SC"].ToString() + " AND SN = " + row["SN"].ToString());
                        }

                        if (rows != null && rows.Length > 0)
                        {
                            foreach (DataRow r in rows)
                            {
                                string cd = r["CD"].ToString();

                                if (string.Compare(cd, "F", true) == 0 || string.Compare(cd, "R", true) == 0)
                                {
                                    row["NSLP"] = 1;
                                    row["NSLP_DATE"] = r["PSD"];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            rows = null;

                            // free and reduced + medicaid rules
                            if (far != null)
                            {
                                if (lunchElig == "FAR" || lunchElig == "")
                                    rows = far.Select("SC = " + row["SC"].ToString() + " AND SN = " + row["SN"].ToString());
                            }

                            if (rows != null && rows.Length > 0)
                            {
                                foreach (DataRow r in rows)
                                {
                                    string cd = r["CD"].ToString();

                                    if (string.Compare(cd, "F", true) == 0 || string.Compare(cd, "R", true) == 0)
                                    {
                                        row["NSLP"] = 1;
                                        row["NSLP_DATE"] = r["PSD"];
                                        break;
                                    }
                                }
                            }   
                        }
                    }


                    // Unlike the Access path this Select has no sort order, so rows[0] is the
                    // first '127' row Select returns.
                    if (pgm != null)
                        rows = pgm.Select((permIdPgm ? "PID = " + row["ID"].ToString() : "SC = " + row["SC"].ToString() + " AND SN = " + row["SN"].ToString()) + " AND CD = '127'");
                    else
                        rows = null;

                    if (rows != null && rows.Length > 0)
                    {
                        if (rows[0]["PSD"] != DBNull.Value)
                            row["GATE_START_DATE"] = rows[0]["PSD"];

                        if (rows[0]["PED"] != DBNull.Value)
                            row["GATE_END_DATE"] = rows[0]["PED"];

                        if (rows[0]["ESD"] != DBNull.Value)
                            row["GATE_E_START_DATE"] = rows[0]["ESD"];

                        if (rows[0]["EED"] != DBNull.Value)
                            row["GATE_E_END_DATE"] = rows[0]["EED"];
                       
                        // GATE is 1 with a participation start, 2 with an eligibility-only record,
                        // and 0 when neither PGM nor GTE matched.
                        if (rows[0]["PSD"] != DBNull.Value)
                            row["GATE"] = 1;
                        else
                            row["GATE"] = 2;
                    }
                    else if (gte != null)
                    {
                        // GTE is read only when PGM had no '127' row, and is the only source of
                        // GATE_IDENT_DATE.
                        rows = gte.Select("ID = " + row["ID"].ToString());

                        if (rows != null && rows.Length > 0)
                        {
                            if (rows[0]["PSD"] != DBNull.Value)
                                row["GATE_START_DATE"] = rows[0]["PSD"];

                            if (rows[0]["PED"] != DBNull.Value)
                                row["GATE_END_DATE"] = rows[0]["PED"];

                            if (rows[0]["ESD"] != DBNull.Value)
                                row["GATE_E_START_DATE"] = rows[0]["ESD"];

                            if (rows[0]["EED"] != DBNull.Value)
                                row["GATE_E_END_DATE"] = rows[0]["EED"];

                            if (rows[0]["IDT"] != DBNull.Value)
                                row["GATE_IDENT_DATE"] = rows[0]["IDT"];

                            if (rows[0]["PSD"] != DBNull.Value)
                                row["GATE"] = 1;
                            else
                                row["GATE"] = 2;
                        }
                    }

                    if (act != null)
                    {
                        // Code '600' hours are summed into ACT_HR. Without matches the constant
                        // 0.0 from the query remains.
                        rows = act.Select((permIdAct ? "PID = " + row["ID"].ToString() : "SC = " + row["SC"].ToString() + " AND SN = " + row["SN"].ToString()) + " AND CD = '600'");

                        if (rows != null && rows.Length > 0)
                        {
                            decimal sum = 0;

                            foreach (DataRow r in rows)
                                sum += Convert.ToDecimal(r["HR"]);

                            row["ACT_HR"] = sum;
                        }
                    }

                    // ImportRow copies the enriched row into t, so the next row with this ID finds
                    // it in the Select at the top of the loop.
                    t.ImportRow(row);   
                }
            }

            // t, not table, is processed, so skipped duplicates never become Student objects.
            return ProcessStudents(t);
        }

        /// <summary>
        /// Maps each DataRow to a Student by column name, so both query paths must supply every
        /// column read here, including the six added date columns. A null table returns null and an
        /// empty table returns an empty list.
        /// </summary>
        internal static List<Student> ProcessStudents(DataTable data)
        {
            if (data == null)
                return null;

            List<Student> students = new List<Student>();
            // Read once before the loop. When it is null, LangFluency is never assigned.
            Hashtable langFluencyXREF = Settings.LangFluencyXREF;

            foreach (DataRow row in data.Rows)
            {
                Student s = new Student();

                s.StudentID = row["ID"].ToString();
                s.SSID = row["CID"].ToString();
                s.LastName = row["LN"].ToString().Trim();
                s.FirstName = row["FN"].ToString().Trim();
                s.MiddleName = row["MN"].ToString().Trim();
                // Each date column follows the same pattern: DBNull becomes a null DateTime? and
                // any other value is converted.
                s.BirthDate = (row["BD"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["BD"]);
                s.Gender = AlmeVik.TranslateAeresGender(row["SX"].ToString());
                s.Race = AlmeVik.TranslateAeriesRace(row["RC1"].ToString());
                s.Race2 = AlmeVik.TranslateAeriesRace(row["RC2"].ToString());
                s.Race3 = AlmeVik.TranslateAeriesRace(row["RC3"].ToString());

                // When RC1 translates to an empty string, the raw EC value is used as Race
                // instead.
                if (string.IsNullOrEmpty(s.Race))
                    s.Race = row["EC"].ToString();

                s.IsHispanic = (string.Compare(row["ETH"].ToString(), "Y", true) == 0) ? true : false;
                s.PrimaryLanguage = row["HL"].ToString().Trim();
                s.CorrespondenceLanguage = row["CL"].ToString().Trim();

                // language xref - this lookup comes back as a number that needs to be changed to a text field
                if (langFluencyXREF != null)
                {
                    // The LF value is looked up as a string key. A hit gives the cross-referenced
                    // text, and a miss keeps the raw LF value.
                    if (langFluencyXREF.ContainsKey(row["LF"].ToString()))
                        s.LangFluency = langFluencyXREF[row["LF"].ToString()] as string;
                    else
                        s.LangFluency = row["LF"].ToString();
                }

                s.ReclassificationDate = (row["RD1"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["RD1"]);
                s.PrimaryDisability = row["DI"].ToString().Trim();
                s.MigrantEdID = row["MID"].ToString();
                s.LEPDate = (row["SD"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["SD"]);
                // Any non-null, non-empty SE value counts as special education.
                s.SpecialEd = (row["SE"] != DBNull.Value && row["SE"].ToString() != string.Empty) ? true : false;
                // 504PLAN, NSLP and GATE come from the placeholder columns. Only the value 1
                // counts as true for the two flags.
                s.Has504Plan = (Convert.ToInt32(row["504PLAN"]) == 1) ? true : false;
                s.USEntryDate = (row["USE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["USE"]);
                s.SchoolMobility = (row["ED"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["ED"]);
                s.DistrictMobility = (row["DD"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["DD"]);
                s.ParentHighestEdLevel = row["PED"].ToString().Trim();
                s.SpecialNeedsStatus = row["SPN"].ToString();
                s.NSLP = (Convert.ToInt32(row["NSLP"]) == 1) ? true : false;
                s.NSLPStartDate = (row["NSLP_DATE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["NSLP_DATE"]);
                // Keeps the three-state gifted value: 0 none, 1 participating, 2 eligible only.
                s.Gate = Convert.ToInt16(row["GATE"]);
                s.GateStartDate = (row["GATE_START_DATE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["GATE_START_DATE"]);
                s.GateEndDate = (row["GATE_END_DATE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["GATE_END_DATE"]);
                s.GateEligibilityStartDate = (row["GATE_E_START_DATE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["GATE_E_START_DATE"]);
                s.GateEligibilityEndDate = (row["GATE_E_END_DATE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["GATE_E_END_DATE"]);
                s.GateIdentificationDate = (row["GATE_IDENT_DATE"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["GATE_IDENT_DATE"]);
                s.BirthCity = row["BCY"].ToString();
                s.BirthState = row["BST"].ToString();
                s.BirthCountry = row["BCU"].ToString();
                s.SpecialEdExitDate = (row["XD"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["XD"]);
                // Built from settings, not from the row, so every student gets the same value: the
                // school year and the following one, as Y-(Y+1).
                s.AcademicYear = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                s.StudentNameSuffix = row["SF"].ToString();
                s.StudentLastNameAlias = row["LNA"].ToString().Trim();
                s.StudentFirstNameAlias = row["FNA"].ToString().Trim();
                s.StudentMiddleNameAlias = row["MNA"].ToString().Trim();
                s.BirthDateVerificationMethod = row["VBD"].ToString();
                s.HomelessDwellingType = ""; // Aeries doesn't have this value yet
                s.SpecialEdPlacement = row["PL"].ToString();
                s.ExpectedGraduationDate = (row["DG"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["DG"]);
                s.GraduationStatus = row["HSG"].ToString();
                s.HomeAddressVerificationDate = (row["VDT"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["VDT"]);
                s.SecondaryDisabilityCode = row["DI2"].ToString();
                s.SpecialEdEnterDate = (row["CSE_ED"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["CSE_ED"]);
                s.StateSchoolEntryDate = (row["STS"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["STS"]);
                s.USSchoolEntryDate = (row["USS"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(row["USS"]);
                // StudentID and DistrictStudentId both come from ID, while SchoolStudentId holds
                // the per-school SN.
                s.DistrictStudentId = row["ID"].ToString();
                s.SchoolStudentId = row["SN"].ToString();
                // Only the year of EGD is kept. A null EGD gives 0.
                s.GraduationReqYear = (Convert.IsDBNull(row["EGD"])) ? 0 : Convert.ToDateTime(row["EGD"]).Year;
                // The hours summed from '600' activities, or 0 when the column is null.
                s.GraduationServiceLearningHours = (Convert.IsDBNull(row["ACT_HR"])) ? 0 : Convert.ToDecimal(row["ACT_HR"]);
                s.ResidentialStatus = row["RS"].ToString();

                students.Add(s);
            }

            return students;
        }
    }
}
