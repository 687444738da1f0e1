/*
 * Holds one student's English-learner and language record and renders it as a single tab-separated
 * line for export. The properties are plain settable values. ToString writes all thirty of them in
 * declaration order, with 29 tab separators and no line ending.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class Language
    {
        #region Public Properties
        /// <summary>
        /// StudentID leads each line with no tab before it, and every later field is prefixed by
        /// one tab.
        /// </summary>
        public String StudentID { get; set; }
        public String StateStudentID { get; set; }
        public String StudentLastName { get; set; }
        public String StudentFirstName { get; set; }
        public String StudentMiddleName { get; set; }
        public DateTime? BirthDate { get; set; }
        /// <summary>
        /// LEPDate, RedesignationDate and the other nullable dates stay null when the source has no
        /// value, and they print as empty fields.
        /// </summary>
        public DateTime? LEPDate { get; set; }
        public DateTime? RedesignationDate { get; set; }
        public string FirstLanguage { get; set; }
        public string HomeLanguage { get; set; }
        public string AdultLanguage { get; set; }
        public DateTime? HomeLanguageSurveyDate { get; set; }
        public DateTime? USSchoolEntryDate { get; set; }
        public DateTime? CASchoolEntryDate { get; set; }
        public String ELProgram { get; set; }
        public String ELSetting { get; set; }
        public DateTime? ELSettingWaiverDate { get; set; }
        public String ELSettingWaiverStatus { get; set; }
        public DateTime? FEPRedesignationDate { get; set; }
        public Boolean FEPRedesignationDenied { get; set; }
        public String FEPRedesignationDeniedBy { get; set; }
        public DateTime? FEPRedesignationOneYearFollowUpDate { get; set; }
        public DateTime? FEPRedesignationTwoYearFollowUpDate { get; set; }
        public Boolean RedesignatedFEPOutsideOfDistrict { get; set; }
        public String RedesignatedFEPOutsideOfDistrictNotes { get; set; }
        public DateTime? TransitionDate { get; set; }
        public Boolean IncompleteAssessment { get; set; }
        public String AlternativeAssessment { get; set; }
        public DateTime? AlternativeAssessmentDate { get; set; }
        public String AssessedWithSTS { get; set; }
        #endregion

        #region Overrides
        /// <summary>
        /// Column order here is the output layout, so reordering these appends shifts every later
        /// field. Null strings concatenate as empty text and a null date prints as an empty field,
        /// so each record keeps the same number of fields.
        /// </summary>
        public override string ToString()
        {
            StringBuilder tsv = new StringBuilder();

            tsv.Append(StudentID);
            tsv.Append("\t" + StateStudentID);
            tsv.Append("\t" + StudentLastName);
            tsv.Append("\t" + StudentFirstName);
            tsv.Append("\t" + StudentMiddleName);
            // Dates use yyyy-MM-dd with zero-padded month and day and no time part, so the hour
            // held in the value never appears.
            tsv.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (LEPDate.HasValue ? LEPDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (RedesignationDate.HasValue ? RedesignationDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + FirstLanguage);
            tsv.Append("\t" + HomeLanguage);
            tsv.Append("\t" + AdultLanguage);
            tsv.Append("\t" + (HomeLanguageSurveyDate.HasValue ? HomeLanguageSurveyDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (USSchoolEntryDate.HasValue ? USSchoolEntryDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (CASchoolEntryDate.HasValue ? CASchoolEntryDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + ELProgram);
            tsv.Append("\t" + ELSetting);
            tsv.Append("\t" + (ELSettingWaiverDate.HasValue ? ELSettingWaiverDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + ELSettingWaiverStatus);
            tsv.Append("\t" + (FEPRedesignationDate.HasValue ? FEPRedesignationDate.Value.ToString("yyyy-MM-dd") : ""));
            // Booleans become 1 or 0, so FEPRedesignationDenied set to true prints as 1.
            tsv.Append("\t" + (FEPRedesignationDenied ? 1 : 0).ToString());
            tsv.Append("\t" + FEPRedesignationDeniedBy);
            tsv.Append("\t" + (FEPRedesignationOneYearFollowUpDate.HasValue ? FEPRedesignationOneYearFollowUpDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (FEPRedesignationTwoYearFollowUpDate.HasValue ? FEPRedesignationTwoYearFollowUpDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (RedesignatedFEPOutsideOfDistrict ? 1 : 0).ToString());
            // A tab or line break inside free text would split the row, which RemoveTabs and
            // RemoveCrLf avoid.
            tsv.Append("\t" + RedesignatedFEPOutsideOfDistrictNotes.RemoveCrLf().RemoveTabs());
            tsv.Append("\t" + (TransitionDate.HasValue ? TransitionDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (IncompleteAssessment ? 1 : 0).ToString());
            tsv.Append("\t" + AlternativeAssessment);
            tsv.Append("\t" + (AlternativeAssessmentDate.HasValue ? AlternativeAssessmentDate.Value.ToString("yyyy-MM-dd") : ""));
            // AssessedWithSTS closes the line with no tab after it.
            tsv.Append("\t" + AssessedWithSTS);

            // The returned line has no trailing newline.
            return tsv.ToString();
        }
        #endregion
    }
}
