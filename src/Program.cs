/*
 * Holds one student's program participation record and renders it as a single tab-separated line
 * of twelve fields.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class Program
    {
        #region Public Properties
        public String StudentID { get; set; }
        public String SSID { get; set; }
        public String LastName { get; set; }
        public String FirstName { get; set; }
        public String MiddleName { get; set; }
        public DateTime? BirthDate { get; set; }
        public String ProgramId { get; set; }
        public DateTime? EligibilityStartDate { get; set; }
        public DateTime? EligibilityEndDate { get; set; }
        public DateTime? ProgramStartDate { get; set; }
        public DateTime? ProgramEndDate { get; set; }
        public String AcademicYear { get; set; }
        #endregion

        #region Overrides
        /// <summary>
        /// Fields go out in declaration order with a tab before each one after StudentID, giving 11
        /// tabs; null strings print as empty text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder tsv = new StringBuilder();

            tsv.Append(StudentID);
            tsv.Append("\t" + SSID);
            tsv.Append("\t" + LastName);
            tsv.Append("\t" + FirstName);
            tsv.Append("\t" + MiddleName);
            // Each date prints as yyyy-MM-dd and a null date as an empty field, so the field count
            // stays at twelve whether or not any dates are set.
            tsv.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + ProgramId);
            tsv.Append("\t" + (EligibilityStartDate.HasValue ? EligibilityStartDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (EligibilityEndDate.HasValue ? EligibilityEndDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (ProgramStartDate.HasValue ? ProgramStartDate.Value.ToString("yyyy-MM-dd") : ""));
            tsv.Append("\t" + (ProgramEndDate.HasValue ? ProgramEndDate.Value.ToString("yyyy-MM-dd") : ""));
            // AcademicYear ends the line with no tab after it and no trailing newline.
            tsv.Append("\t" + AcademicYear);

            return tsv.ToString();
        }
        #endregion
    }
}
