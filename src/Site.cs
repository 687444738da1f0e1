/*
 * Holds one school or district record and writes it as a single tab-separated line whose field
 * order is fixed by ToString.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class Site
    {
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public string CDSCode { get; set; }
        public int StartGradeLevel { get; set; }
        public int EndGradeLevel { get; set; }
        public SiteType SchoolTypeID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string LocalSiteCode { get; set; }
        public string AnnualHoursOfInstruction { get; set; }
        public string AnnualNumberOfWeeksOfInstruction { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.SiteId.ToString());
            sb.Append("\t" + this.SiteName);
            sb.Append("\t" + this.CDSCode);
            sb.Append("\t" + this.StartGradeLevel.ToString());
            sb.Append("\t" + this.EndGradeLevel.ToString());
            // The enum is written as its underlying integer, not its name.
            sb.Append("\t" + ((int)this.SchoolTypeID).ToString());
            sb.Append("\t" + this.Address1);
            // Properties never assigned are null, and "\t" + null gives just "\t", so the column
            // stays present but empty.
            sb.Append("\t" + this.Address2);
            sb.Append("\t" + this.City);
            // State is cut to its first two characters and upper-cased, so "California" becomes
            // "CA". State must hold at least two characters, since Substring(0, 2) throws on
            // shorter text.
            sb.Append("\t" + this.State.Substring(0, 2).ToUpper());
            sb.Append("\t" + this.ZipCode);
            sb.Append("\t" + this.LocalSiteCode);
            sb.Append("\t" + this.AnnualHoursOfInstruction);
            sb.Append("\t" + this.AnnualNumberOfWeeksOfInstruction);

            return sb.ToString();
        }
    }
}
