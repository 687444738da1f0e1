using System;
using System.Text;

namespace AeriesExtract.Data
{
    /// <summary>
    /// One course-history row for the transcript extract. ToString writes the fields in declaration
    /// order.
    /// </summary>
    public class Transcript
    {
        public string StudentID { get; set; } // char 10 Y The student's AlmeVik identifier.
        public string SSID { get; set; } // char 10 Y The student's unique identifier. This may be printed on official transcripts.
        public string StudentLastName { get; set; } // char 35 Y The student's legal last (family) name. Do not include student suffix in this field.
        public string StudentFirstName { get; set; } // char 35 Y The student's legal first name.
        public string StudentMiddleName { get; set; } // char 35 Y The student's legal middle name.
        public DateTime? BirthDate { get; set; } // date 10 N The student's birth date. Format: YYYY-MM-DD
        public string CourseID { get; set; } // char 30 Y The unique identifier for the course. This is often based on the state course code, or district course code.
        public string CourseName { get; set; } // char 125 Y The human-readable name of the course.
        public string AcademicYear { get; set; } // char 9 N The academic year of the term this course occurred in.
        public int SiteID { get; set; }
        public string SiteName { get; set; } // char 50 N The human readable name of the site where the course occurred.
        public string TermName { get; set; } // char 20 Y The term the transcript grade or mark is to be associated with. See Table 9a - Term Name Defaults.
        public string StudentGradeLevel { get; set; } // char[2] ID Y The student's grade level at the time the grade was given.
        public string FinalMark { get; set; } // char[10] ID Y The student final grade for a course/term, depending on the format of the grade given, this could be a letter, percentage or grade point.
        public decimal UnitsAttempted { get; set; } // decimal[5.2] Y The number of units the course is worth.
        public decimal UnitsEarned { get; set; } // decimal[5.2] Y The number of units earned for successfully completing the course.
        public string WorkHabits { get; set; } // char[40] N The student's work habits as reported by instructor.
        public string Citizenship { get; set; } // char[40] N The student's citizenship conduct as reported by instructor.
        /// <summary>
        /// SessionType is not written out by ToString.
        /// </summary>
        public int SessionType { get; set; } // Enuemeration 1 Y The session the term occurred. See Table 23 - TERM SESSION.
        public int UniqueTermId { get; set; } // int 8 Y A unique identifier for the term.
        public string QuarterNumber { get; set; } // char 1 N This field is present to track the courses completed in a Quarter based schedule and indicate which quarter the course was taken in.
        public string RepeatGrade { get; set; } // char[1] N Should be ‘Y’ if the student has taken this course previously and they are repeating the course to bring their grade up.
        public string TransferDistrictName { get; set; } // char[50] N If the student attended this course as part of a transfer, this is the name of the district the transfer is from.
        public string TransferSiteName { get; set; } // char[50] N If the student attended this course as part of a transfer, this is the name of the site the transfer is from.
        public string TransferCourseID { get; set; } // char[30] N If the student attended this course as part of a transfer, this is the unique identifier for the course at the transfer site.
        public string TransferCourseName { get; set; } // chars[50] N If the student attended this course as part of a transfer, this is the name for the course at the transfer site.

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.StudentID);
            sb.Append("\t" + this.SSID);
            // Only the name fields are cleared of line breaks and tabs. A tab or newline in any
            // other text field would shift or split the row.
            sb.Append("\t" + this.StudentLastName.RemoveCrLf().RemoveTabs());
            sb.Append("\t" + this.StudentFirstName.RemoveCrLf().RemoveTabs());
            sb.Append("\t" + this.StudentMiddleName.RemoveCrLf().RemoveTabs());
            // A null birth date gives an empty column instead of a date.
            sb.Append("\t" + (this.BirthDate.HasValue ? this.BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.CourseID);
            sb.Append("\t" + this.CourseName);
            sb.Append("\t" + this.AcademicYear);
            sb.Append("\t" + this.SiteID.ToString());
            sb.Append("\t" + this.SiteName);
            sb.Append("\t" + this.TermName);
            // ToString throws if StudentGradeLevel, or any of the three name fields above, is
            // null.
            sb.Append("\t" + this.StudentGradeLevel.ToString());
            sb.Append("\t" + this.FinalMark);
            sb.Append("\t" + this.UnitsAttempted.ToString());
            sb.Append("\t" + this.UnitsEarned.ToString());
            sb.Append("\t" + this.WorkHabits);
            sb.Append("\t" + this.Citizenship);
            sb.Append("\t" + this.UniqueTermId.ToString());
            sb.Append("\t" + this.QuarterNumber);
            sb.Append("\t" + this.RepeatGrade);
            sb.Append("\t" + this.TransferDistrictName);
            sb.Append("\t" + this.TransferSiteName);
            sb.Append("\t" + this.TransferCourseID);
            sb.Append("\t" + this.TransferCourseName);
            // These three trailing columns are always written empty so each row has the full
            // column count.
            sb.Append("\t" + /* Span Terms */ "");
            sb.Append("\t" + /* Attendance Span Terms */ "");
            sb.Append("\t" + /* Course Taught By */ "");

            return sb.ToString();
        }
    }
}
