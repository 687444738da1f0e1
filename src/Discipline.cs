/*
 * Holds one student discipline record and writes it as a tab-separated line of 58 columns.
 * DisciplineRecords.Process fills the properties. ToString puts each value in a set column and
 * writes empty columns where it has no data, so every record has the same column count.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class Discipline
    {
        public string StudentID { get; set; }
        public string SSID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string SiteID { get; set; }
        public string RecordCreatedBy { get; set; }
        public DateTime? RecordCreatedTime { get; set; }
        public string ShortCode { get; set; }
        public string ShortDescription { get; set; }
        public string LocationCode { get; set; }
        public string RefferedBy { get; set; }
        public string Notes { get; set; }
        public string ExpulsionNotes { get; set; }
        public DateTime? ExpulsionCommitteeDate { get; set; }
        public DateTime? ExpulsionDateToBoard { get; set; }
        public string WeaponType { get; set; }
        public string ExpulsionModification { get; set; }

        /// <summary>
        /// Each append after the first adds one tab, which gives 58 columns. Notes is column 17,
        /// ExpulsionNotes 23, WeaponType 33 and ExpulsionModification 40, and the line ends with 18
        /// empty columns.
        /// </summary>
        public override string ToString()
        {
            StringBuilder line = new StringBuilder();
            line.Append(StudentID);
            line.Append("\t" + SSID);
            line.Append("\t" + LastName);
            line.Append("\t" + FirstName);
            line.Append("\t" + MiddleName);
            // Dates are written as yyyy-MM-dd with the time dropped, and a null date leaves the
            // column empty.
            line.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + SiteID);
            line.Append("\t" + RecordCreatedBy);
            line.Append("\t" + (RecordCreatedTime.HasValue ? RecordCreatedTime.Value.ToString("yyyy-MM-dd") : ""));
            // RecordCreatedTime fills two adjacent columns, 9 and 10, with the same date.
            line.Append("\t" + (RecordCreatedTime.HasValue ? RecordCreatedTime.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + ShortCode);
            line.Append("\t" + ShortDescription);
            line.Append("\t" + LocationCode);
            // Column 14, between LocationCode and RefferedBy, is always empty.
            line.Append("\t");
            line.Append("\t" + RefferedBy);
            line.Append("\t");
            // Only the two free-text fields go through RemoveTabs and RemoveCrLf; the other
            // strings are written as they are. Process sets both from ToString, so neither is null
            // on the records it builds.
            line.Append("\t" + Notes.RemoveTabs().RemoveCrLf());
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t" + ExpulsionNotes.RemoveTabs().RemoveCrLf());
            line.Append("\t" + (ExpulsionCommitteeDate.HasValue ? ExpulsionCommitteeDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t");
            line.Append("\t");
            line.Append("\t" + (ExpulsionDateToBoard.HasValue ? ExpulsionDateToBoard.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t" + WeaponType);
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t" + ExpulsionModification);
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            return line.ToString();
        }
    }
}
