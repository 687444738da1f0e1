/*
 * Gathers student program records from an Aeries database and returns them as a list of Program
 * objects. GetPrograms picks one of two builders from Settings.AeriesType. GetAeriesPrograms reads
 * each configured school's database in turn, and GetAeriesCSPrograms reads one SQL Server database
 * for all schools. Both builders load the student rows and the optional program tables once, then
 * look up each student's matches in memory with DataTable.Select. Each match becomes a row in a
 * shared thirteen-column table, and ProcessPrograms turns those rows into Program objects with
 * default dates and year filled in. Settings.ProgramExclusions filters PGM codes and can switch
 * off the "175" and "127" sources entirely.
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
   /// <summary>
   /// Has only static methods and keeps no state between calls, so every call reads all of its
   /// source tables again.
   /// </summary>
   public class Programs
   {
      /// <summary>
      /// Only AeriesType.Aeries takes the per-school path; every other setting value goes to the
      /// SQL Server builder.
      /// </summary>
      public static List<Program> GetPrograms()
      {
         if (Settings.AeriesType == AeriesType.Aeries)
         {
            return GetAeriesPrograms();
         }
         else
         {
            return GetAeriesCSPrograms();
         }
      }

      /// <summary>
      /// Compares without regard to case and needs an exact whole-string match, so with exclusions
      /// {"175"} the code "175" is excluded but "1750" is not. A null or empty list excludes
      /// nothing.
      /// </summary>
      private static bool isExcluded(string[] exclusions, string programCode)
      {
         if (exclusions != null && exclusions.Length > 0)
         {
            foreach (string exclude in exclusions)
            {
               if (string.Compare(exclude, programCode, true) == 0)
               {
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// FAR and FRE are read once through the connection string for code 0 and shared by every
      /// school. PGM, FRM, GTE, CSE and STU are read again from each school's own connection, so a
      /// student found in two school databases is processed once for each.
      /// </summary>
      public static List<Program> GetAeriesPrograms()
      {
         // The student query is built once, before the school loop, and sent unchanged to each
         // school database.
         StringBuilder sb = new StringBuilder();
         sb.Append("SELECT");
         sb.Append(" [STU].[ID]");
         sb.Append(", [STU].[SN]");
         sb.Append(", [STU].[CID]");
         sb.Append(", [STU].[LN]");
         sb.Append(", [STU].[FN]");
         sb.Append(", [STU].[MN]");
         sb.Append(", [STU].[BD]");
         sb.Append(" FROM [STU]");
         // Under SQL comparison rules a row whose TG is NULL also fails "<> '*'", so such rows are
         // left out together with the '*' rows.
         sb.Append(" WHERE [STU].[TG] <> '*'");

         // ProcessPrograms reads the ID, CID, names, BD, ProgramId, the four date columns and
         // AcademicYear by these names. The CS builder declares the same schema, so both paths
         // must keep these column names in step with it.
         DataTable data = new DataTable();
         data.Columns.Add("SN", typeof(string));
         data.Columns.Add("ID", typeof(string));
         data.Columns.Add("CID", typeof(string));
         data.Columns.Add("LN", typeof(string));
         data.Columns.Add("FN", typeof(string));
         data.Columns.Add("MN", typeof(string));
         data.Columns.Add("BD", typeof(DateTime));
         data.Columns.Add("ProgramId", typeof(string));
         data.Columns.Add("EligibilityStart", typeof(DateTime));
         data.Columns.Add("EligibilityEnd", typeof(DateTime));
         data.Columns.Add("ProgramStart", typeof(DateTime));
         data.Columns.Add("ProgramEnd", typeof(DateTime));
         data.Columns.Add("AcademicYear", typeof(string));

         int[] schoolCodes = Settings.AeriesSchoolCodes;
         // This read is not inside the try block, so a failure here ends the whole method. FAR
         // holds rows for every school, which is why its lookup below also filters on SC.
         DataTable farData = AccessHelper.GetDataTable("SELECT [ID], [SC], [SN], [CD], [ESD], [EED], [PSD], [PED] FROM [FAR]", null, Settings.AeriesConnectionString(0));
         DataTable freData = null;
         // If the FRE query throws, freData stays null. Every student then takes the FRM/FAR
         // fallback branch of the "175" step.
         try
         {
            freData = AccessHelper.GetDataTable("SELECT [ID], [SCL], [CD], [ESD], [EED], [PSD], [PED] FROM [FRE]", null, Settings.AeriesConnectionString(0));
         }
         catch
         {
         }
         // The exclusion list is read once and used for every school and student.
         string[] exclusions = Settings.ProgramExclusions;
         foreach (int schoolCode in schoolCodes)
         {
            string schoolConnStr = Settings.AeriesConnectionString(schoolCode);
            // Each optional table is queried only if it exists in that school's database. A
            // missing table leaves its variable null, and that source adds no rows.
            DataTable pgmData = AccessHelper.DoesTableExist("PGM", schoolConnStr) ?
               AccessHelper.GetDataTable("SELECT [SN], [CD], [ESD], [EED], [PSD], [PED], [ST], [ER], [SR] FROM [PGM]", null, schoolConnStr) : null;
            DataTable frmData = AccessHelper.DoesTableExist("FRM", schoolConnStr) ?
               AccessHelper.GetDataTable("SELECT [SN], [CD], [ESD], [EED], [PSD], [PED] FROM [FRM]", null, schoolConnStr) : null;
            DataTable gteData = AccessHelper.DoesTableExist("GTE", schoolConnStr) ?
               AccessHelper.GetDataTable("SELECT [SN], [ESD], [EED], [PSD], [PED], [IDT] FROM [GTE]", null, schoolConnStr) : null;
            // Only a PL that is exactly empty is dropped here. A PL made only of spaces passes and
            // still produces a "CSE_PL_" row.
            DataTable cseData = AccessHelper.DoesTableExist("CSE", schoolConnStr) ?
               AccessHelper.GetDataTable("SELECT [SN], [PL], [ED], [XD] FROM [CSE] WHERE [PL] <> ''", null, schoolConnStr) : null;

            DataTable students = AccessHelper.GetDataTable(sb.ToString(), null, schoolConnStr);
            foreach (DataColumn dc in students.Columns)
            {
               dc.ReadOnly = false;
            }

            // Sources are handled in a fixed order for each student: PGM, CSE, the "175" chain and
            // then GTE. Output rows keep that order.
            foreach (DataRow dr in students.Rows)
            {
               DataRow[] pgmResults = null;
               if (pgmData != null)
               {
                  // The filter is built from the student's SN without quotes, so SN 42 gives "SN =
                  // 42" and returns every PGM row for that student in this school's table.
                  pgmResults = pgmData.Select("SN = " + dr["SN"].ToString());
               }
               if (pgmResults != null && pgmResults.Length > 0)
               {
                  foreach (DataRow pgm in pgmResults)
                  {
                     // Each PGM row that is not excluded becomes its own output row. Nothing
                     // removes duplicates, so two PGM rows with the same CD give two output rows.
                     if (!isExcluded(exclusions, pgm["CD"].ToString()))
                     {
                        DataRow row = data.NewRow();
                        row["ID"] = dr["ID"].ToString();
                        row["SN"] = dr["SN"].ToString();
                        row["CID"] = dr["CID"].ToString();
                        row["LN"] = dr["LN"].ToString();
                        row["FN"] = dr["FN"].ToString();
                        row["MN"] = dr["MN"].ToString();
                        row["BD"] = dr["BD"];
                        row["ProgramId"] = pgm["CD"].ToString();
                        row["EligibilityStart"] = pgm["ESD"];
                        row["EligibilityEnd"] = pgm["EED"];
                        row["ProgramStart"] = pgm["PSD"];
                        row["ProgramEnd"] = pgm["PED"];
                        // Formats the configured year, a hyphen, and that year plus one, so a year
                        // Y gives "Y-(Y+1)". Every row built here uses the same value.
                        row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                        data.Rows.Add(row);
                     }
                  }
               }

               // CSE rows set only the ProgramStart and ProgramEnd dates and leave both
               // eligibility columns DBNull. In ProcessPrograms this means a CSE row with no ED
               // date gets the school start date as its start.
               DataRow[] cseResults = null;
               if (cseData != null)
               {
                  cseResults = cseData.Select("SN = " + dr["SN"].ToString());
               }
               if (cseResults != null && cseResults.Length > 0)
               {
                  foreach (DataRow cse in cseResults)
                  {
                     DataRow row = data.NewRow();
                     row["ID"] = dr["ID"].ToString();
                     row["SN"] = dr["SN"].ToString();
                     row["CID"] = dr["CID"].ToString();
                     row["LN"] = dr["LN"].ToString();
                     row["FN"] = dr["FN"].ToString();
                     row["MN"] = dr["MN"].ToString();
                     row["BD"] = dr["BD"];
                     // CSE placements get a "CSE_PL_" prefix in both paths, e.g. PL "3" becomes
                     // "CSE_PL_3".
                     row["ProgramId"] = "CSE_PL_" + cse["PL"].ToString();
                     row["ProgramStart"] = cse["ED"];
                     row["ProgramEnd"] = cse["XD"];
                     row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                     data.Rows.Add(row);
                  }
               }

               // FRE is the first source tried. FRM is tried only when FRE has no rows at all for
               // the student, and FAR only when FRM also has none. A student whose FRE rows all
               // have codes other than F or R gets no "175" row, and FRM and FAR are not
               // consulted.
               if (!isExcluded(exclusions, "175"))
               {
                  DataRow[] freResults = null;
                  if (freData != null)
                  {
                     // FRE rows are matched on the student's ID, while FRM and FAR below are
                     // matched on SN.
                     freResults = freData.Select("ID = " + dr["ID"].ToString());
                  }
                  if (freResults != null && freResults.Length > 0)
                  {
                     foreach (DataRow fre in freResults)
                     {
                        string code = fre["CD"].ToString();
                        // The code test ignores case, so "f" and "r" match as well. The break
                        // after the first match keeps this source to at most one "175" row per
                        // student.
                        if (string.Compare(code, "F", true) == 0 || string.Compare(code, "R", true) == 0)
                        {
                           DataRow row = data.NewRow();
                           row["ID"] = dr["ID"].ToString();
                           row["SN"] = dr["SN"].ToString();
                           row["CID"] = dr["CID"].ToString();
                           row["LN"] = dr["LN"].ToString();
                           row["FN"] = dr["FN"].ToString();
                           row["MN"] = dr["MN"].ToString();
                           row["BD"] = dr["BD"];
                           row["ProgramId"] = "175";
                           row["EligibilityStart"] = fre["ESD"];
                           row["EligibilityEnd"] = fre["EED"];
                           row["ProgramStart"] = fre["PSD"];
                           row["ProgramEnd"] = fre["PED"];
                           row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                           data.Rows.Add(row);
                           break;
                        }
                     }
                  }
                  else
                  {
                     DataRow[] frmResults = null;
                     if (frmData != null)
                     {
                        // FRM comes from the current school's database, so SN alone is enough to
                        // find the student here.
                        frmResults = frmData.Select("SN = " + dr["SN"].ToString());
                     }
                     if (frmResults != null && frmResults.Length > 0)
                     {
                        foreach (DataRow frm in frmResults)
                        {
                           string code = frm["CD"].ToString();
                           if (string.Compare(code, "F", true) == 0 || string.Compare(code, "R", true) == 0)
                           {
                              DataRow row = data.NewRow();
                              row["ID"] = dr["ID"].ToString();
                              row["SN"] = dr["SN"].ToString();
                              row["CID"] = dr["CID"].ToString();
                              row["LN"] = dr["LN"].ToString();
                              row["FN"] = dr["FN"].ToString();
                              row["MN"] = dr["MN"].ToString();
                              row["BD"] = dr["BD"];
                              row["ProgramId"] = "175";
                              row["EligibilityStart"] = frm["ESD"];
                              row["EligibilityEnd"] = frm["EED"];
                              row["ProgramStart"] = frm["PSD"];
                              row["ProgramEnd"] = frm["PED"];
                              row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                              data.Rows.Add(row);
                              break;
                           }
                        }
                     }
                     else
                     {
                        DataRow[] farResults = null;
                        if (farData != null)
                        {
                           // FAR is shared by all schools, so the school code is added to the
                           // filter. School 5 with SN 42 gives "SC = 5 AND SN = 42".
                           farResults = farData.Select("SC = " + schoolCode + " AND SN = " + dr["SN"].ToString());
                        }
                        if (farResults != null && farResults.Length > 0)
                        {
                           foreach (DataRow far in farResults)
                           {
                              string code = far["CD"].ToString();
                              // As with FRE and FRM, the first F or R row wins and the rest are
                              // ignored.
                              if (string.Compare(code, "F", true) == 0 || string.Compare(code, "R", true) == 0)
                              {
                                 DataRow row = data.NewRow();
                                 row["ID"] = dr["ID"].ToString();
                                 row["SN"] = dr["SN"].ToString();
                                 row["CID"] = dr["CID"].ToString();
                                 row["LN"] = dr["LN"].ToString();
                                 row["FN"] = dr["FN"].ToString();
                                 row["MN"] = dr["MN"].ToString();
                                 row["BD"] = dr["BD"];
                                 row["ProgramId"] = "175";
                                 row["EligibilityStart"] = far["ESD"];
                                 row["EligibilityEnd"] = far["EED"];
                                 row["ProgramStart"] = far["PSD"];
                                 row["ProgramEnd"] = far["PED"];
                                 row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                                 data.Rows.Add(row);
                                 break;
                              }
                           }
                        }
                     }
                  }
               }

               // GTE rows are not checked by code. Any match adds one "127" row built from the
               // first row that Select returns, and other GTE rows for the student are ignored.
               if (!isExcluded(exclusions, "127"))
               {
                  if (gteData != null)
                  {
                     DataRow[] gteResults = gteData.Select("SN = " + dr["SN"].ToString());
                     if (gteResults != null && gteResults.Length > 0)
                     {
                        DataRow row = data.NewRow();
                        row["ID"] = dr["ID"].ToString();
                        row["SN"] = dr["SN"].ToString();
                        row["CID"] = dr["CID"].ToString();
                        row["LN"] = dr["LN"].ToString();
                        row["FN"] = dr["FN"].ToString();
                        row["MN"] = dr["MN"].ToString();
                        row["BD"] = dr["BD"];
                        row["ProgramId"] = "127";
                        row["EligibilityStart"] = gteResults[0]["ESD"];
                        row["EligibilityEnd"] = gteResults[0]["EED"];
                        row["ProgramStart"] = gteResults[0]["PSD"];
                        row["ProgramEnd"] = gteResults[0]["PED"];
                        row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                        data.Rows.Add(row);
                     }
                  }
               }
            }
         }
         // Both builders end here, so the date defaults, the year fallback and the blank-ProgramId
         // filter apply the same way on both paths.
         return ProcessPrograms(data);
      }

      /// <summary>
      /// All tables come from the single Settings.AeriesCSConnectionString and are read once.
      /// Students from every configured school come back in one query and are matched to program
      /// rows by SC and SN, or by ID.
      /// </summary>
      public static List<Program> GetAeriesCSPrograms()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append("SELECT");
         sb.Append(" [STU].[ID]");
         sb.Append(", [STU].[SC]");
         sb.Append(", [STU].[SN]");
         sb.Append(", [STU].[CID]");
         sb.Append(", [STU].[LN]");
         sb.Append(", [STU].[FN]");
         sb.Append(", [STU].[MN]");
         sb.Append(", [STU].[BD]");
         sb.Append(" FROM [STU]");
         // The clause ends with "[STU]." so that appending sSql completes it as "[STU].[SC] IN
         // (...)". Both the DEL and TG conditions must also hold.
         sb.Append(" WHERE [STU].[DEL] = 0 AND [STU].[TG] <> '*' AND [STU].");
         int[] schoolCodes = Settings.AeriesSchoolCodes;
         // The separator is empty before the first code and a comma after it. Codes {0, 3, 7} give
         // "[SC] IN (3,7)" because codes of zero or less are skipped.
         string separator = "";
         StringBuilder sSql = new StringBuilder();
         sSql.Append("[SC] IN (");
         foreach (int scCode in schoolCodes)
         {
            if (scCode > 0)
            {
               sSql.Append(separator);
               sSql.Append(scCode);
               separator = ",";
            }
         }
         sSql.Append(")");
         sb.Append(sSql);

         DataTable data = new DataTable();
         data.Columns.Add("SN", typeof(string));
         data.Columns.Add("ID", typeof(string));
         data.Columns.Add("CID", typeof(string));
         data.Columns.Add("LN", typeof(string));
         data.Columns.Add("FN", typeof(string));
         data.Columns.Add("MN", typeof(string));
         data.Columns.Add("BD", typeof(DateTime));
         data.Columns.Add("ProgramId", typeof(string));
         data.Columns.Add("EligibilityStart", typeof(DateTime));
         data.Columns.Add("EligibilityEnd", typeof(DateTime));
         data.Columns.Add("ProgramStart", typeof(DateTime));
         data.Columns.Add("ProgramEnd", typeof(DateTime));
         data.Columns.Add("AcademicYear", typeof(string));

         // This flag decides both the columns read from PGM and the filter used to match them. PGM
         // is matched on PID against the student ID, or on SC plus SN.
         bool pgmIsPid = AeriesFunctions.IsPermIdTable("PGM");

         string connectionString = Settings.AeriesCSConnectionString;
         DataTable students = SQLServerHelper.GetDataTable(sb.ToString(), null, connectionString);
         // When PGM is keyed by SC and SN, sSql is reused to limit it to the configured schools,
         // giving for example "... WHERE PGM.DEL = 0 AND [SC] IN (3,7)". When it is keyed by PID
         // no school filter is added, and the per-student lookup narrows the rows instead.
         DataTable pgmData = SQLServerHelper.DoesTableExist("PGM", connectionString) ?
            SQLServerHelper.GetDataTable("SELECT " + (pgmIsPid ? "PID" : "SC, SN")+ ", CD, ESD, EED, PSD, PED, ST, ER, SR FROM PGM WHERE PGM.DEL = 0" + (pgmIsPid ? "" : " AND " + sSql.ToString()), null, Settings.AeriesCSConnectionString) : null;
         // FRM and FAR are read for every school and narrowed later by the student's SC and SN.
         // GTE and CSE are keyed by ID.
         DataTable frmData = SQLServerHelper.DoesTableExist("FRM", connectionString) ?
            SQLServerHelper.GetDataTable("SELECT SC, SN, CD, ESD, EED, PSD, PED FROM FRM WHERE DEL = 0", null, Settings.AeriesCSConnectionString) : null;
         DataTable farData = SQLServerHelper.DoesTableExist("FAR", connectionString) ?
            SQLServerHelper.GetDataTable("SELECT ID, SC, SN, CD, ESD, EED, PSD, PED FROM FAR WHERE DEL = 0", null, Settings.AeriesCSConnectionString) : null;
         DataTable gteData = SQLServerHelper.DoesTableExist("GTE", connectionString) ?
            SQLServerHelper.GetDataTable("SELECT ID, ESD, EED, PSD, PED, IDT FROM GTE WHERE DEL = 0", null, Settings.AeriesCSConnectionString) : null;
         // LTRIM also drops placements whose PL is only spaces, which the per-school query above
         // keeps.
         DataTable cseData = SQLServerHelper.DoesTableExist("CSE", connectionString) ?
            SQLServerHelper.GetDataTable("SELECT ID, PL, ED, XD FROM CSE WHERE DEL = 0 AND LTRIM(PL) <> ''", null, Settings.AeriesCSConnectionString) : null;
         DataTable freData = null;
         // FRE is read without an existence check. Any exception leaves freData null, and every
         // student then falls through to FRM and FAR for "175".
         try
         {
            freData = SQLServerHelper.GetDataTable("SELECT ID, SCL, CD, ESD, EED, PSD, PED FROM FRE WHERE DEL = 0", null, Settings.AeriesCSConnectionString);
         }
         catch
         {
         }

         foreach (DataColumn dc in students.Columns)
         {
            dc.ReadOnly = false;
         }

         // The exclusion list is read once for the whole run.
         string[] exclusions = Settings.ProgramExclusions;
         foreach (DataRow dr in students.Rows)
         {
            DataRow[] pgmResults = null;
            if (pgmData != null)
            {
               // Builds either "PID = 1234" or "SC = 3 AND SN = 42" from the student row,
               // depending on how PGM is keyed.
               pgmResults = pgmData.Select(pgmIsPid ? "PID = " + dr["ID"].ToString() : "SC = " + dr["SC"].ToString() + " AND SN = " + dr["SN"].ToString());
               if (pgmResults != null && pgmResults.Length > 0)
               {
                  foreach (DataRow pgm in pgmResults)
                  {
                     // Non-excluded PGM rows each give one output row, with no merging of
                     // duplicate codes.
                     if (!isExcluded(exclusions, pgm["CD"].ToString()))
                     {
                        DataRow row = data.NewRow();
                        row["ID"] = dr["ID"].ToString();
                        row["SN"] = dr["SN"].ToString();
                        row["CID"] = dr["CID"].ToString();
                        row["LN"] = dr["LN"].ToString();
                        row["FN"] = dr["FN"].ToString();
                        row["MN"] = dr["MN"].ToString();
                        row["BD"] = dr["BD"];
                        row["ProgramId"] = pgm["CD"].ToString();
                        row["EligibilityStart"] = pgm["ESD"];
                        row["EligibilityEnd"] = pgm["EED"];
                        row["ProgramStart"] = pgm["PSD"];
                        row["ProgramEnd"] = pgm["PED"];
                        row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                        data.Rows.Add(row);
                     }
                  }
               }
            }

            DataRow[] cseResults = null;
            if (cseData != null)
            {
               // CSE placements are matched only on the student ID.
               cseResults = cseData.Select("ID = " + dr["ID"].ToString());
            }
            if (cseResults != null && cseResults.Length > 0)
            {
               foreach (DataRow cse in cseResults)
               {
                  DataRow row = data.NewRow();
                  row["ID"] = dr["ID"].ToString();
                  row["SN"] = dr["SN"].ToString();
                  row["CID"] = dr["CID"].ToString();
                  row["LN"] = dr["LN"].ToString();
                  row["FN"] = dr["FN"].ToString();
                  row["MN"] = dr["MN"].ToString();
                  row["BD"] = dr["BD"];
                  // CSE rows are never subject to the exclusion list.
                  row["ProgramId"] = "CSE_PL_" + cse["PL"].ToString();
                  row["ProgramStart"] = cse["ED"];
                  row["ProgramEnd"] = cse["XD"];
                  row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                  data.Rows.Add(row);
               }
            }

            // Same fallback chain as the per-school path: FRE by ID first, then FRM, then FAR. A
            // later source is tried only when the earlier one has no rows at all for the student,
            // whatever their codes.
            if (!isExcluded(exclusions, "175"))
            {
               DataRow[] freResults = null;
               if (freData != null)
               {
                  freResults = freData.Select("ID = " + dr["ID"].ToString());
               }
               if (freResults != null && freResults.Length > 0)
               {
                  foreach (DataRow fre in freResults)
                  {
                     string code = fre["CD"].ToString();
                     if (string.Compare(code, "F", true) == 0 || string.Compare(code, "R", true) == 0)
                     {
                        DataRow row = data.NewRow();
                        row["ID"] = dr["ID"].ToString();
                        row["SN"] = dr["SN"].ToString();
                        row["CID"] = dr["CID"].ToString();
                        row["LN"] = dr["LN"].ToString();
                        row["FN"] = dr["FN"].ToString();
                        row["MN"] = dr["MN"].ToString();
                        row["BD"] = dr["BD"];
                        row["ProgramId"] = "175";
                        row["EligibilityStart"] = fre["ESD"];
                        row["EligibilityEnd"] = fre["EED"];
                        row["ProgramStart"] = fre["PSD"];
                        row["ProgramEnd"] = fre["PED"];
                        row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                        data.Rows.Add(row);
                        break;
                     }
                  }
               }
               else
               {
                  DataRow[] frmResults = null;
                  if (frmData != null)
                  {
                     // All schools share FRM here, so both SC and SN are needed. For example,
                     // school 3 with SN 42 gives "SC = 3 AND SN = 42".
                     frmResults = frmData.Select("SC = " + dr["SC"].ToString() + " AND SN = " + dr["SN"].ToString());
                  }
                  if (frmResults != null && frmResults.Length > 0)
                  {
                     foreach (DataRow frm in frmResults)
                     {
                        string code = frm["CD"].ToString();
                        if (string.Compare(code, "F", true) == 0 || string.Compare(code, "R", true) == 0)
                        {
                           DataRow row = data.NewRow();
                           row["ID"] = dr["ID"].ToString();
                           row["SN"] = dr["SN"].ToString();
                           row["CID"] = dr["CID"].ToString();
                           row["LN"] = dr["LN"].ToString();
                           row["FN"] = dr["FN"].ToString();
                           row["MN"] = dr["MN"].ToString();
                           row["BD"] = dr["BD"];
                           row["ProgramId"] = "175";
                           row["EligibilityStart"] = frm["ESD"];
                           row["EligibilityEnd"] = frm["EED"];
                           row["ProgramStart"] = frm["PSD"];
                           row["ProgramEnd"] = frm["PED"];
                           row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                           data.Rows.Add(row);
                           break;
                        }
                     }
                  }
                  else
                  {
                     DataRow[] farResults = null;
                     if (farData != null)
                     {
                        // FAR is filtered by SC and SN just like FRM, and the first F or R row is
                        // the only one used.
                        farResults = farData.Select("SC = " + dr["SC"].ToString() + " AND SN = " + dr["SN"].ToString());
                     }
                     if (farResults != null && farResults.Length > 0)
                     {
                        foreach (DataRow far in farResults)
                        {
                           string code = far["CD"].ToString();
                           if (string.Compare(code, "F", true) == 0 || string.Compare(code, "R", true) == 0)
                           {
                              DataRow row = data.NewRow();
                              row["ID"] = dr["ID"].ToString();
                              row["SN"] = dr["SN"].ToString();
                              row["CID"] = dr["CID"].ToString();
                              row["LN"] = dr["LN"].ToString();
                              row["FN"] = dr["FN"].ToString();
                              row["MN"] = dr["MN"].ToString();
                              row["BD"] = dr["BD"];
                              row["ProgramId"] = "175";
                              row["EligibilityStart"] = far["ESD"];
                              row["EligibilityEnd"] = far["EED"];
                              row["ProgramStart"] = far["PSD"];
                              row["ProgramEnd"] = far["PED"];
                              row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                              data.Rows.Add(row);
                              break;
                           }
                        }
                     }
                  }
               }
            }

            if (!isExcluded(exclusions, "127"))
            {
               if (gteData != null)
               {
                  // Only the first matching GTE row is used, and its CD is not checked.
                  DataRow[] gteResults = gteData.Select("ID = " + dr["ID"].ToString());
                  if (gteResults != null && gteResults.Length > 0)
                  {
                     DataRow row = data.NewRow();
                     row["ID"] = dr["ID"].ToString();
                     row["SN"] = dr["SN"].ToString();
                     row["CID"] = dr["CID"].ToString();
                     row["LN"] = dr["LN"].ToString();
                     row["FN"] = dr["FN"].ToString();
                     row["MN"] = dr["MN"].ToString();
                     row["BD"] = dr["BD"];
                     row["ProgramId"] = "127";
                     row["EligibilityStart"] = gteResults[0]["ESD"];
                     row["EligibilityEnd"] = gteResults[0]["EED"];
                     row["ProgramStart"] = gteResults[0]["PSD"];
                     row["ProgramEnd"] = gteResults[0]["PED"];
                     row["AcademicYear"] = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
                     data.Rows.Add(row);
                  }
               }
            }
         }

         // The finished table is handed to the same conversion step as the per-school path.
         return ProcessPrograms(data);
      }

      /// <summary>
      /// Turns each DataRow into one Program in table order. DBNull dates become null, and a
      /// default start date and year are filled in where they are missing. Rows with a blank
      /// ProgramId are dropped. The method is internal, so callers in the same assembly may pass
      /// any table that has the same column names.
      /// </summary>
      internal static List<Program> ProcessPrograms(DataTable data)
      {
         List<Program> programData = new List<Program>();
         // A new Program is created on every pass, so each list entry is its own object even
         // though the variable is reused.
         Program student;
         foreach (DataRow dr in data.Rows)
         {
            student = new Program();
            student.StudentID = dr["ID"].ToString();
            student.SSID = dr["CID"].ToString();
            student.FirstName = dr["FN"].ToString();
            student.LastName = dr["LN"].ToString();
            student.MiddleName = dr["MN"].ToString();
            // Convert.ToDateTime runs only when the value is not DBNull. A null column value
            // therefore becomes a null date instead of an exception.
            student.BirthDate = (dr["BD"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(dr["BD"]);
            student.ProgramId = dr["ProgramId"].ToString();
            student.EligibilityStartDate = (dr["EligibilityStart"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(dr["EligibilityStart"]);
            student.EligibilityEndDate = (dr["EligibilityEnd"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(dr["EligibilityEnd"]);
            student.ProgramStartDate = (dr["ProgramStart"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(dr["ProgramStart"]);
            student.ProgramEndDate = (dr["ProgramEnd"] == DBNull.Value) ? null : (DateTime?)Convert.ToDateTime(dr["ProgramEnd"]);

            // The school start date is used only when both the program start and the eligibility
            // start are missing. A PGM row with only ESD set keeps a null ProgramStartDate.
            // ProgramEndDate and the eligibility dates are never defaulted.
            if (!student.ProgramStartDate.HasValue)
            {
               if (!student.EligibilityStartDate.HasValue)
               {
                  student.ProgramStartDate = Settings.SchoolStartDate;
               }
            }
            // Both builders always set AcademicYear, so the fallback below matters only for tables
            // built by other callers.
            student.AcademicYear = dr["AcademicYear"].ToString();
            if (string.IsNullOrEmpty(student.AcademicYear))
            {
               student.AcademicYear = string.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
            }
            // Rows whose ProgramId is null, empty or whitespace are dropped. Among the rows built
            // above, this can only affect PGM rows with a blank CD, because CSE, "175" and "127"
            // rows always carry a non-blank id.
            if (!string.IsNullOrWhiteSpace(student.ProgramId))
            {
               programData.Add(student);
            }
         }

         return programData;
      }

   }
}
