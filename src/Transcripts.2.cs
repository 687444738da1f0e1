/*
 * Reads every SISDB.HIS row into a Transcript. The course name is C_FULLCAPTION when set, and
 * otherwise it is built from the other C_ columns. Several fields are constant empty literals.
 * OnRead sets a blank EndYear to '0' and folds session '2' into '1'.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Transcripts
    {
        public static List<Transcript> GetTranscripts()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    ID AS ParticipantID,");
            // STR returns right-aligned text ten characters wide by default, so a four-digit YEAR
            // comes back with six leading spaces.
            cmdText.AppendLine("    STR(YEAR) AS StartYear,");
            cmdText.AppendLine("    TERM AS TermID,");
            cmdText.AppendLine("    GR AS GradeLevel,");
            cmdText.AppendLine("    LETRGRADE AS LetterGradeEarned,");
            cmdText.AppendLine("    CU AS CreditEarned,");
            // When C_FULLCAPTION is null or empty, each other C_ column adds its value plus one
            // space, and a null column adds nothing, because value + ' ' is null and COALESCE
            // replaces it with ''. Example: C_CAPTION 'Alg' and C_DEPT 'M', with the rest null,
            // give 'Alg M ' with a trailing space.
            cmdText.AppendLine("	 CASE WHEN IsNull(C_FULLCAPTION, '') = '' THEN ");
            cmdText.AppendLine("		COALESCE(C_CAPTION + ' ', '') + COALESCE(C_GRADE + ' ', '') + COALESCE(C_IEP + ' ', '') + ");
            cmdText.AppendLine("		COALESCE(C_CREDENGL + ' ', '') + COALESCE(C_CREDHIST + ' ', '') + COALESCE(C_CREDMATH + ' ', '') + COALESCE(C_CREDSCI + ' ', '') + COALESCE(c_CREDELECT + ' ', '') + ");
            cmdText.AppendLine("		COALESCE(C_CREDFLEX + ' ', '') + COALESCE(C_CREDLANG3 + ' ', '') + COALESCE(C_CREDLANG4 + ' ', '') + COALESCE(C_DEPT + ' ', '') + ");
            cmdText.AppendLine("		COALESCE(C_MAJ + ' ', '') + COALESCE(C_MIN + ' ', '') + COALESCE(C_TITLE + ' ', '') + COALESCE(C_UWGTPT + ' ', '') + COALESCE(C_UC + ' ', '') + ");
            cmdText.AppendLine("		COALESCE(C_PSCOL + ' ', '') + COALESCE(C_PSMAJ + ' ', '') + COALESCE(C_PSACTIVITY + ' ', '') + COALESCE(C_CA_CD_CODES + ' ', '') + ");
            cmdText.AppendLine("		COALESCE(C_ACTIVITIES + ' ', '') + COALESCE(C_HON + ' ', '') + COALESCE(C_AP__EXAMINATION_COURSE + ' ', '') ");
            cmdText.AppendLine("	 ELSE C_FULLCAPTION END AS CourseName,");
            // These empty literals, and the ones below, give ProgramStudyCode and the three
            // partial-credit fields no table source, so every record carries them blank.
            cmdText.AppendLine("    '' AS ProgramStudyCode,");
            cmdText.AppendLine("    SC AS CourseID,");
            cmdText.AppendLine("    SN AS CourseSectionNumber,");
            cmdText.AppendLine("    SY_TO_DATE AS EndYear,");
            // The value is cast to one character, so only a one-character session value comes
            // through unchanged.
            cmdText.AppendLine("    Cast(TERM_SESS as varchar(1)) AS SessionTermID, ");
            cmdText.AppendLine("    '' AS PartialCreditEarned,");
            cmdText.AppendLine("    '' AS PartialCreditAttempted,");
            cmdText.AppendLine("    '' AS ModePartialCredit");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.HIS");

            return DB.Execute<Transcript>(cmdText.ToString(), OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Transcript OnRead(SqlDataReader reader)
        {
            Transcript read = new Transcript();

            read.ParticipantID = Convert.ToString(reader["ParticipantID"]);
            read.StartYear = Convert.ToString(reader["StartYear"]);
            read.TermID = Convert.ToString(reader["TermID"]);
            read.GradeLevel = Convert.ToString(reader["GradeLevel"]);
            read.LetterGradeEarned = Convert.ToString(reader["LetterGradeEarned"]);
            read.CreditEarned = Convert.ToString(reader["CreditEarned"]);
            read.CourseName = Convert.ToString(reader["CourseName"]);
            read.ProgramStudyCode = Convert.ToString(reader["ProgramStudyCode"]);
            read.CourseID = Convert.ToString(reader["CourseID"]);
            read.CourseSectionNumber = Convert.ToString(reader["CourseSectionNumber"]);
            read.EndYear = Convert.ToString(reader["EndYear"]);
            // A null EndYear reads as an empty string and is then replaced by '0'.
            if (string.IsNullOrEmpty(read.EndYear))
                read.EndYear = "0";
            read.SessionTermID = Convert.ToString(reader["SessionTermID"]);
            // Session '2' is stored as '1', so both read as '1'; other values pass through.
            if (read.SessionTermID == "2")
                read.SessionTermID = "1";
            read.PartialCreditEarned = Convert.ToString(reader["PartialCreditEarned"]);
            read.PartialCreditAttempted = Convert.ToString(reader["PartialCreditAttempted"]);
            read.ModePartialCredit = Convert.ToString(reader["ModePartialCredit"]);

            return read;
        }
    }
}
