/*
 * Holds one class section's scheduling data and writes it as tab-separated text, one line per
 * usable teacher ID. Each line has fifteen fields, and only the teacher field changes from line to
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.Sql;

namespace AeriesExtract.Data
{
    public class Schedule
    {
        public string SectionID { get; set; }
        public int SiteID { get; set; }
        public string TermName { get; set; }
        public string CourseID { get; set; }
        public string UserID1 { get; set; }
        public string UserID2 { get; set; }
        public string UserID3 { get; set; }
        public string Period { get; set; }
        public string AcademicYear { get; set; }
        public string RoomNumber { get; set; }
        public int SessionType { get; set; }
        public int UniqueTermId { get; set; }
        public int QuarterNumber { get; set; }
        public string UserStartDate { get; set; }
        public string UserEndDate { get; set; }
        public string PrimaryUser { get; set; }
        public string HighlyQualifiedTeacherCompetencyCode { get; set; }
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();
            // IDs that are null, empty or "0" are left out. If none remain, UserID1 is written as
            // it stands, so one line always appears. Example: IDs "7", "" and "9" give two lines.
            List<string> userIDs = new List<string>();
            if (!string.IsNullOrEmpty(UserID1) && UserID1 != "0") userIDs.Add(UserID1);
            if (!string.IsNullOrEmpty(UserID2) && UserID2 != "0") userIDs.Add(UserID2);
            if (!string.IsNullOrEmpty(UserID3) && UserID3 != "0") userIDs.Add(UserID3);
            if (userIDs.Count < 1) userIDs.Add(UserID1);
            // The flag becomes true after the first pass, so CRLF goes between lines and not after
            // the last one.
            bool firstLoop = false;
            foreach (string userID in userIDs)
            {
                if (firstLoop) output.Append("\r\n");
                firstLoop = true;
                output.Append(SectionID);
                output.Append("\t" + SiteID.ToString());
                // TermName is called through ToString, so it has to be set before this method
                // runs. The other string fields are concatenated and simply print as empty when
                // null.
                output.Append("\t" + TermName.ToString());
                output.Append("\t" + CourseID);
                output.Append("\t" + userID);
                output.Append("\t" + Period);
                output.Append("\t" + AcademicYear);
                output.Append("\t" + RoomNumber);
                output.Append("\t" + SessionType.ToString());
                output.Append("\t" + UniqueTermId.ToString());
                output.Append("\t" + QuarterNumber.ToString());
                output.Append("\t" + UserStartDate);
                output.Append("\t" + UserEndDate);
                output.Append("\t" + PrimaryUser);
                output.Append("\t" + HighlyQualifiedTeacherCompetencyCode);
        }

            return output.ToString();
        }
    }
}
