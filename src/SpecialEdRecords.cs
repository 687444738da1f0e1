/*
 * Extracts special-education case records for the configured schools and formats them as
 * tab-separated lines. Get serves only the SQL Server database type and throws
 * NotSupportedException for the other. GetAeriesCSData joins students to their case rows, gives
 * the case columns readable aliases, and passes the DataTable to Process, which converts each row
 * into a SpecialEd object. SpecialEd.ToString then writes each object in a fixed column order that
 * differs from both the query and the property order, leaving empty fields for the columns it has
 * no value for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class SpecialEdRecords
    {
        /// <summary>
        /// Callers must be configured for the SQL Server database type. The other type gets
        /// NotSupportedException rather than an empty result.
        /// </summary>
        public static List<SpecialEd> Get()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
                throw new NotSupportedException();
            else
                return GetAeriesCSData();
        }

        public static List<SpecialEd> GetAeriesCSData()
        {
            // The tab characters inside the fragments are only whitespace in the SQL. Each
            // appended piece starts with a space or tab, so adjacent fragments never run together.
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT");
            sql.Append("	STU.ID");
            sql.Append("	, STU.CID");
            sql.Append("	, STU.LN");
            sql.Append("	, STU.FN");
            sql.Append("	, STU.MN");
            sql.Append("	, STU.BD");
            sql.Append("	, CSE.IE AS [INITIAL_DATE]");
            sql.Append("	, CSE.ED AS [ENTRY_DATE]");
            sql.Append("	, CSE.PT AS [PLAN_TYPE]");
            sql.Append("	, CSE.LI AS [LAST_IEP]");
            sql.Append("	, CSE.LA AS [LAST_EVAL]");
            sql.Append("	, CSE.XD AS [EXIT_DATE]");
            sql.Append("	, CSE.XR AS [EXIT_REASON]");
            sql.Append("	, CSE.MEL AS [MENTAL_HEALTH]");
            // OR is a reserved word in SQL, so the column name needs brackets.
            sql.Append("	, CSE.[OR] AS [TIME_OUT]");
            sql.Append("	, CSE.TR1 AS [TRAN_1]");
            sql.Append("	, CSE.TSE AS [TRAN_SERVICE]");
            sql.Append("	, CSE.LF AS [CASE_MANAGER]");
            sql.Append("	, CSE.TY AS [SCHOOL_TYPE]");
            sql.Append("	, CSE.SL AS [LOW_INCIDENCE]");
            sql.Append("	, CSE.PL AS [PLACEMENT]");
            sql.Append("	, CSE.DI AS [PRIMARY_DIS]");
            sql.Append("	, CSE.DI2 AS [SECONDARY_DIS]");
            sql.Append("	, CSE.RD AS [REF_DATE]");
            sql.Append("	, CSE.RB AS [REF_BY]");
            sql.Append("	, CSE.TG1 AS [TRAN_G_1]");
            sql.Append("	, CSE.TG2 AS [TRAN_G_2]");
            sql.Append("	, CSE.TG3 AS [TRAN_G_3]");
            sql.Append("	, CSE.TG4 AS [TRAN_G_4]");
            sql.Append("	, CSE.PSP AS [POST_SEC_PRG]");
            sql.Append("	, CSE.PSE AS [POST_SEC_EMP]");
            sql.Append("	, CSE.GP AS [GRAD_PLAN]");
            sql.Append("	, CSE.SE AS [SELPA_ID]");
            sql.Append("	, CSE.SF AS [SELPA_TRAN_ID]");
            sql.Append("	, CSE.DS AS [DIST_OF_SERVICE]");
            sql.Append("	, CSE.DR AS [DIST_OF_RES]");
            sql.Append("	, CSE.SS AS [SCHOOL_OF_RES]");
            sql.Append(" FROM ");
            // INNER JOIN keeps only students that have a case row. A student with several
            // undeleted CSE rows appears once per row.
            sql.Append("	STU INNER JOIN CSE ON CSE.ID = STU.ID");
            sql.Append(" WHERE ");
            sql.Append("	STU.DEL = 0 AND CSE.DEL = 0");
            // Students whose TG is '*' are left out, along with rows flagged DEL in either table.
            sql.Append("	AND [STU].[TG] <> '*'");
            // AeriesSchoolString is placed into the text as-is, so it must already be a
            // comma-separated list of site codes that is valid inside IN ( ).
            sql.Append("	AND STU.SC IN (" + AeriesExtract.Settings.AeriesSchoolString + ")");

            DataTable dt = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            return Process(dt);
        }

        /// <summary>
        /// Returns null, not an empty list, for a null or empty table. Every alias from the query
        /// must be present, because each one is read by name and a missing column throws.
        /// </summary>
        internal static List<SpecialEd> Process(DataTable data)
        {
            if (data == null) return null;

            if (data.Rows == null || data.Rows.Count < 1) return null;

            List<SpecialEd> output = new List<SpecialEd>();

            foreach (DataRow row in data.Rows)
            {
                SpecialEd se = new SpecialEd();

                se.StudentID = row["ID"].ToString();
                se.SSID = row["CID"].ToString();
                // Only the three name fields are trimmed. Other strings are copied as read, and
                // DBNull becomes an empty string through ToString.
                se.LastName = row["LN"].ToString().Trim();
                se.FirstName = row["FN"].ToString().Trim();
                se.MiddleName = row["MN"].ToString().Trim();
                // Each date stays null when its column is DBNull. Any other value goes through
                // Convert.ToDateTime, which throws if the value cannot be read as a date.
                se.BirthDate = row["BD"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["BD"]);

                se.InitialAssessmentDate = row["INITIAL_DATE"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["INITIAL_DATE"]);
                se.EntryDate = row["ENTRY_DATE"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["ENTRY_DATE"]);
                se.PlanType = row["PLAN_TYPE"].ToString();
                se.LastIepDate = row["LAST_IEP"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["LAST_IEP"]);
                se.LastEvaluationDate = row["LAST_EVAL"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["LAST_EVAL"]);
                se.ExitDate = row["EXIT_DATE"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["EXIT_DATE"]);
                se.ExitReason = row["EXIT_REASON"].ToString();
                // True only when the trimmed value is Y in either case. Blank, DBNull or any other
                // text gives false.
                se.ReceivingMentalHealthServices = row["MENTAL_HEALTH"].ToString().Trim().ToUpper() == "Y" ? true : false;
                se.TimeOutOfGeneralEd = row["TIME_OUT"].ToString();
                // Only TRAN_1 is tested: any non-whitespace value counts as having a transition
                // plan.
                se.HasTransitionPlan = string.IsNullOrWhiteSpace(row["TRAN_1"].ToString()) ? false : true;
                se.TransitionService = row["TRAN_SERVICE"].ToString();
                se.CaseManager = row["CASE_MANAGER"].ToString();
                se.SchoolType = row["SCHOOL_TYPE"].ToString();
                se.LowIncidenceDisability = row["LOW_INCIDENCE"].ToString();
                se.SpecialEdPlacement = row["PLACEMENT"].ToString();
                se.PrimaryDisability = row["PRIMARY_DIS"].ToString();
                se.SecondaryDisability = row["SECONDARY_DIS"].ToString();
                se.ReferralDate = row["REF_DATE"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["REF_DATE"]);
                se.ReferredBy = row["REF_BY"].ToString();
                se.TransitionGoal1 = row["TRAN_G_1"].ToString();
                se.TransitionGoal2 = row["TRAN_G_2"].ToString();
                se.TransitionGoal3 = row["TRAN_G_3"].ToString();
                se.TransitionGoal4 = row["TRAN_G_4"].ToString();
                se.PostSecondaryProgram = row["POST_SEC_PRG"].ToString();

                // Stores the string "1" or "0" depending on whether POST_SEC_EMP has any
                // non-whitespace text. The column's own value is not kept.
                se.PostSecondaryEmployed = string.IsNullOrWhiteSpace(row["POST_SEC_EMP"].ToString()) ? "0" : "1";
                se.GraduationPlan = row["GRAD_PLAN"].ToString();
                se.SelpaId = row["SELPA_ID"].ToString();
                se.SelpaTranId = row["SELPA_TRAN_ID"].ToString();
                se.DistrictOfService = row["DIST_OF_SERVICE"].ToString();
                se.DistrictOfResidence = row["DIST_OF_RES"].ToString();
                se.SchoolOfResidence = row["SCHOOL_OF_RES"].ToString();

                output.Add(se);
            }

            return output;
        }
    }

    /// <summary>
    /// Holds one student's case record as filled by Process. Dates are nullable so that missing
    /// values print as empty fields in ToString.
    /// </summary>
    public class SpecialEd
    {
        /// <summary>
        /// Aeries database STU.ID
        /// </summary>
        public string StudentID { get; set; }
        /// <summary>
        /// Aeries database STU.CID
        /// </summary>
        public string SSID { get; set; }
        /// <summary>
        /// Aeries database STU.LN
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Aeries database STU.FN
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Aeries database STU.MN
        /// </summary>
        public string MiddleName { get; set; }
        /// <summary>
        /// Aeries database STU.BD
        /// </summary>
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// Aeries database field CSE.IE
        /// </summary>
        public DateTime? InitialAssessmentDate { get; set; }
        /// <summary>
        /// Aeries database field CSE.ED
        /// </summary>
        public DateTime? EntryDate { get; set; }
        /// <summary>
        /// Aeries database field CSE.PT
        /// </summary>
        public string PlanType { get; set; }
        /// <summary>
        /// Aeries database field CSE.LI
        /// </summary>
        public DateTime? LastIepDate { get; set; }
        /// <summary>
        /// Aeries database field CSE.LA
        /// </summary>
        public DateTime? LastEvaluationDate { get; set; }
        /// <summary>
        /// Aeries database field CSE.XD
        /// </summary>
        public DateTime? ExitDate { get; set; }
        /// <summary>
        /// Aeries database field CSE.XR
        /// </summary>
        public string ExitReason { get; set; }
        /// <summary>
        /// Aeries database field CSE.MEL
        /// </summary>
        public bool ReceivingMentalHealthServices { get; set; }
        /// <summary>
        /// Aeries database field CSE.OR
        /// </summary>
        public string TimeOutOfGeneralEd { get; set; }
        /// <summary>
        /// Aeries database field CSE.TR1
        /// </summary>
        public bool HasTransitionPlan { get; set; }
        /// <summary>
        /// Aeries database field CSE.TSE
        /// </summary>
        public string TransitionService { get; set; }
        /// <summary>
        /// Aeries database field CSE.LF
        /// </summary>
        public string CaseManager { get; set; }
        /// <summary>
        /// Aeries database field CSE.TY
        /// </summary>
        public string SchoolType { get; set; }
        /// <summary>
        /// Aeries database field CSE.SL
        /// </summary>
        public string LowIncidenceDisability { get; set; }
        /// <summary>
        /// Aeries database field CSE.PL
        /// </summary>
        public string SpecialEdPlacement { get; set; }
        /// <summary>
        /// Aeries database field CSE.DI
        /// </summary>
        public string PrimaryDisability { get; set; }
        /// <summary>
        /// Aeries database field CSE.DI2
        /// </summary>
        public string SecondaryDisability { get; set; }
        /// <summary>
        /// Aeries database field CSE.RD
        /// </summary>
        public DateTime? ReferralDate { get; set; }
        /// <summary>
        /// Aeries database field CSE.RB
        /// </summary>
        public string ReferredBy { get; set; }
        /// <summary>
        /// Aeries database field CSE.TG1
        /// </summary>
        public string TransitionGoal1 { get; set; }
        /// <summary>
        /// Aeries database field CSE.TG2
        /// </summary>
        public string TransitionGoal2 { get; set; }
        /// <summary>
        /// Aeries database field CSE.TG3
        /// </summary>
        public string TransitionGoal3 { get; set; }
        /// <summary>
        /// Aeries database field CSE.TG4
        /// </summary>
        public string TransitionGoal4 { get; set; }
        /// <summary>
        /// Aeries database field CSE.PSP
        /// </summary>
        public string PostSecondaryProgram { get; set; }
        /// <summary>
        /// Aeries database field CSE.PSE
        /// </summary>
        public string PostSecondaryEmployed { get; set; }
        /// <summary>
        /// Aeries database field CSE.GP
        /// </summary>
        public string GraduationPlan { get; set; }
        /// <summary>
        /// Aeries database field CSE.SE
        /// </summary>
        public string SelpaId { get; set; }
        /// <summary>
        /// Aeries database field CSE.SF
        /// </summary>
        public string SelpaTranId { get; set; }
        /// <summary>
        /// Aeries database field CSE.DS
        /// </summary>
        public string DistrictOfService { get; set; }
        /// <summary>
        /// Aeries database field CSE.DR
        /// </summary>
        public string DistrictOfResidence { get; set; }
        /// <summary>
        /// Aeries database field CSE.SS
        /// </summary>
        public string SchoolOfResidence { get; set; }

        /// <summary>
        /// Builds one line of 63 tab-separated fields. StudentID comes first, then each later
        /// Append adds exactly one tab, so the line always has 62 tabs even when values are null or
        /// empty, because a null string appends nothing after its tab.
        /// </summary>
        public override string ToString()
        {
            StringBuilder line = new StringBuilder();
            line.Append(StudentID);
            line.Append("\t" + SSID);
            line.Append("\t" + LastName);
            line.Append("\t" + FirstName);
            line.Append("\t" + MiddleName);
            // Each date prints as yyyy-MM-dd, or as an empty field when it has no value.
            line.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + (InitialAssessmentDate.HasValue ? InitialAssessmentDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + (EntryDate.HasValue ? EntryDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + PlanType);
            // A bare tab leaves an empty field so the later columns keep their positions. The
            // trailing comment names the column that field stands for.
            line.Append("\t"); // STATUS
            line.Append("\t" + (LastIepDate.HasValue ? LastIepDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t"); // DATEPLACEDINGEP
            // InitialAssessmentDate is written a second time here, in its own named column, as
            // well as in the sixth field.
            line.Append("\t" + (InitialAssessmentDate.HasValue ? InitialAssessmentDate.Value.ToString("yyyy-MM-dd") : "")); // INITIALASSESSMENTDATE
            line.Append("\t" + (LastEvaluationDate.HasValue ? LastEvaluationDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t"); // THREEYEARREASSESSMENT
            line.Append("\t"); // PROGRESSREPORT1
            line.Append("\t"); // PROGRESSREPORT2
            line.Append("\t"); // PROGRESSREPORT3
            line.Append("\t"); // PROGRESSREPORT4
            line.Append("\t" + (ExitDate.HasValue ? ExitDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + ExitReason);
            line.Append("\t"); // FUNDINGSTATUS
            // The mental-health flag is written as 1 or 0 in each of two adjacent columns.
            line.Append("\t" + (ReceivingMentalHealthServices ? "1" : "0"));
            line.Append("\t" + (ReceivingMentalHealthServices ? "1" : "0"));
            line.Append("\t"); // SPECIALEDSTAFF
            line.Append("\t" + TimeOutOfGeneralEd); 
            line.Append("\t" + (HasTransitionPlan ? "1" : "0"));
            line.Append("\t" + TransitionService);
            line.Append("\t" + CaseManager);
            line.Append("\t" + SchoolType);
            line.Append("\t" + LowIncidenceDisability);
            line.Append("\t" + SpecialEdPlacement);
            // SecondaryDisability is written here, while PrimaryDisability goes in the last field
            // of the line.
            line.Append("\t" + SecondaryDisability);
            line.Append("\t" + (ReferralDate.HasValue ? ReferralDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + ReferredBy);
            line.Append("\t" + TransitionGoal1);
            line.Append("\t" + TransitionGoal2);
            line.Append("\t" + TransitionGoal3);
            line.Append("\t" + TransitionGoal4);
            line.Append("\t" + PostSecondaryProgram);
            line.Append("\t" + PostSecondaryEmployed);
            line.Append("\t" + GraduationPlan);
            line.Append("\t" + SelpaId);
            line.Append("\t" + SelpaTranId);
            line.Append("\t" + DistrictOfService);
            line.Append("\t" + DistrictOfResidence);
            line.Append("\t" + SchoolOfResidence);
            line.Append("\t"); // PARENTGUARDIANEMAIL
            line.Append("\t"); // DIAGNOSISDATE
            line.Append("\t"); // MENTALHEALTH
            line.Append("\t"); // INVITETOMEETINGDATE1
            line.Append("\t"); // INVITETOMEETINGDATE2
            line.Append("\t"); // INVITETOMEETINGDATE3
            line.Append("\t"); // INVITETOMEETINGDATE4
            line.Append("\t"); // INVITETOMEETINGDATE5
            line.Append("\t"); // INVITETOMEETINGDATE6
            line.Append("\t"); // INVITETOMEETINGDATE7
            line.Append("\t"); // STAFF1DATECONSENTSIGNED
            line.Append("\t"); // STAFF2DATECONSENTSIGNED
            // These three unnamed empty fields sit just before PrimaryDisability, which closes the
            // line.
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t" + PrimaryDisability);


            return line.ToString();
        }
    }
}
