/*
 * Holds one student enrollment span and writes it as a tab-separated line of 15 columns in
 * property order.
 */
namespace AeriesExtract.Data
{
    public class Enrollment
    {
        public string StudentID { get; set; }
        public string SSID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public System.DateTime? BirthDate { get; set; }
        /// <summary>
        /// SiteID, GradeLevel and SessionType are plain ints, so an unset value prints as 0 rather
        /// than as an empty column.
        /// </summary>
        public int SiteID { get; set; }
        public System.DateTime? EnrollmentStart { get; set; }
        public System.DateTime? EnrollmentEnd { get; set; }
        public int GradeLevel { get; set; }
        public string AcademicYear { get; set; }
        public bool? IsPrimaryADA { get; set; }
        public string AttendanceCategory { get; set; }
        public string ExitCode { get; set; }
        public int SessionType { get; set; }

        public override string ToString()
        {
            System.Text.StringBuilder line = new System.Text.StringBuilder();
            line.Append(StudentID);
            line.Append("\t" + SSID);
            line.Append("\t" + LastName);
            line.Append("\t" + FirstName);
            line.Append("\t" + MiddleName);
            // Nullable dates print as yyyy-MM-dd without the time, or as an empty column when
            // null.
            line.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + SiteID.ToString());
            line.Append("\t" + (EnrollmentStart.HasValue ? EnrollmentStart.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + (EnrollmentEnd.HasValue ? EnrollmentEnd.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + GradeLevel.ToString());
            line.Append("\t" + AcademicYear);
            // This field has three states: true gives 1, false gives 0 and null gives an empty
            // column. The inner conditional applies only to the Value test.
            line.Append("\t" + (IsPrimaryADA.HasValue ? IsPrimaryADA.Value ? "1" : "0" : ""));
            line.Append("\t" + AttendanceCategory);
            line.Append("\t" + ExitCode);
            line.Append("\t" + SessionType.ToString());
            return line.ToString();
        }
    }
}
