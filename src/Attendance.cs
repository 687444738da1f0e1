/*
 * Holds one attendance mark: the student, the section and course it was taken in, the code and
 * date, plus site, grade, year and session. It renders the mark as one tab-separated line.
 * AttendanceRecords.Process fills it and leaves the audit and positive-minutes fields empty or
 * null.
 */
#region using statements

using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;

#endregion

namespace AeriesExtract.Data
{
    public class Attendance
    {
        #region Properties

        public string StudentID { get; set; }
        public string StateStudentID { get; set; }
        public string StudentLastName { get; set; }
        public string StudentFirstName { get; set; }
        public string StudentMiddleName { get; set; }
        public DateTime? BirthDate { get; set; }

        public string SectionID { get; set; }
        public string CourseID { get; set; }
        public string FinalAttendanceFlagCode { get; set; }
        public string CreatedBy { get; set; }
        public string ReconciledBy { get; set; }
        public DateTime? CreationDateTime { get; set; }
        public DateTime? ReconciledDateTime { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime? LastModifiedDateTime { get; set; }
        public string OriginalTeacherAttendanceCode { get; set; }
        public DateTime? AttendanceDate { get; set; }
        public string PositiveAttendanceMinutes1 { get; set; }
        public string PositiveAttendanceMinutes2 { get; set; }
        public string PositiveAttendanceMinutes3 { get; set; }
        public string PositiveAttendanceMinutes4 { get; set; }
        public string PositiveAttendanceMinutesPossible { get; set; }

        public string SiteID { get; set; }
        /// <summary>
        /// Holds the grade after AlmeVik.ConvertAeriesGrade, not the raw GR value.
        /// </summary>
        public int StudentGradeLevel { get; set; }
        public string AcademicYear { get; set; }
        /// <summary>
        /// Either 1 or 2, chosen in AttendanceRecords.Process from the school's LOC.U value.
        /// </summary>
        public int SessionId { get; set; }

        #endregion

        #region Formatting

        /// <summary>
        /// Writes 26 fields in declaration order. Every date, including the three date-time stamps,
        /// is cut to yyyy-MM-dd, so their time of day is lost. A null date or null string gives an
        /// empty field, because concatenating null with a string yields just the string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(StudentID);
            sb.Append("\t" + StateStudentID);
            sb.Append("\t" + StudentLastName);
            sb.Append("\t" + StudentFirstName);
            sb.Append("\t" + StudentMiddleName);
            sb.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + SectionID);
            sb.Append("\t" + CourseID);
            sb.Append("\t" + FinalAttendanceFlagCode);
            sb.Append("\t" + CreatedBy);
            sb.Append("\t" + ReconciledBy);
            sb.Append("\t" + (CreationDateTime.HasValue ? CreationDateTime.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (ReconciledDateTime.HasValue ? ReconciledDateTime.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + LastModifiedBy);
            sb.Append("\t" + (LastModifiedDateTime.HasValue ? LastModifiedDateTime.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + OriginalTeacherAttendanceCode);
            sb.Append("\t" + (AttendanceDate.HasValue ? AttendanceDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + PositiveAttendanceMinutes1);
            sb.Append("\t" + PositiveAttendanceMinutes2);
            sb.Append("\t" + PositiveAttendanceMinutes3);
            sb.Append("\t" + PositiveAttendanceMinutes4);
            sb.Append("\t" + PositiveAttendanceMinutesPossible);
            sb.Append("\t" + SiteID);
            sb.Append("\t" + StudentGradeLevel.ToString());
            sb.Append("\t" + AcademicYear);
            sb.Append("\t" + SessionId.ToString());

            return sb.ToString();
        }

        #endregion
    }
}
