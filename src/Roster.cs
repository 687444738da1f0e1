/*
 * Holds one student's placement in a section and writes it as tab-separated text, one line per
 * usable teacher ID. ToString fills the same fifteen fields on every line and changes only the
 * teacher field, so a roster with two usable teacher IDs yields two lines that differ only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Roster
    {
        public string StudentID { get; set; }
        public string SSID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string SectionID { get; set; }
        public int SiteID { get; set; }
        public string CourseID { get; set; }
        public string UserID1 { get; set; }
        public string UserID2 { get; set; }
        public string UserID3 { get; set; }
        public DateTime? EntryDate { get; set; }
        public DateTime? ExitDate { get; set; }
        public int StudentGradeLevel { get; set; }
        public string AcademicYear { get; set; }
        public int SessionType { get; set; }

        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            // Teacher IDs that are null, empty or "0" are dropped. If none are left, UserID1 is
            // used as it stands, so at least one line is always written. Example: IDs "12", "0",
            // "34" give two lines, one for 12 and one for 34.
            List<string> userIDs = new List<string>();
            if (!string.IsNullOrEmpty(UserID1) && UserID1 != "0") userIDs.Add(UserID1);
            if (!string.IsNullOrEmpty(UserID2) && UserID2 != "0") userIDs.Add(UserID2);
            if (!string.IsNullOrEmpty(UserID3) && UserID3 != "0") userIDs.Add(UserID3);
            if (userIDs.Count < 1) userIDs.Add(UserID1);
            // The flag turns true after the first pass, so CRLF goes between lines and never after
            // the last one.
            bool firstLoop = false;
            foreach (string userID in userIDs)
            {
                if (firstLoop) output.Append("\r\n");
                firstLoop = true;
                output.Append(StudentID);
                output.Append("\t" + SSID);
                output.Append("\t" + LastName);
                output.Append("\t" + FirstName);
                output.Append("\t" + MiddleName);
                output.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
                // A SectionID of "0" is the query placeholder for rows with no section, and it is
                // printed as an empty field.
                output.Append("\t" + (SectionID == "0" ? "" : SectionID));
                output.Append("\t" + SiteID.ToString());
                output.Append("\t" + CourseID);
                output.Append("\t" + userID);
                output.Append("\t" + (EntryDate.HasValue ? EntryDate.Value.ToString("yyyy-MM-dd") : ""));
                output.Append("\t" + (ExitDate.HasValue ? ExitDate.Value.ToString("yyyy-MM-dd") : ""));
                output.Append("\t" + StudentGradeLevel.ToString());
                output.Append("\t" + AcademicYear);
                output.Append("\t" + SessionType);
            }

            return output.ToString();
        }
    }
}
