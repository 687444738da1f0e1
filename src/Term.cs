using System;
using System.Text;

namespace AeriesExtract.Data
{
    /// <summary>
    /// One tab-delimited term row for the site extract; ToString emits the fields in declaration
    /// order, so the property order here is the column order.
    /// </summary>
    public class Term
    {
        public int SiteId { get; set; } // int 9 Y The unique AlmeVik Site identifier for extracted transcript data. See Table 13 - Site Extract File Formats and Requirements.
        public string TermName { get; set; } // string[20] Y The term the transcript grade or mark is to be associated with. See Table 9a - Term Name Defaults.
        public int TermNumber { get; set; } // int 2 Y Used to identify the order in which the Terms are displayed.
        public DateTime Start { get; set; } // date 10 Y The term's start date.
        public DateTime End { get; set; } // date 10 Y The term's end date.
        public TermType TermType { get; set; } // enumeration 1 Y The type of term.
        public TermSession TermSession { get; set; } // enumeration 1 Y The session the term occurred.
        public string AcademicYear { get; set; } // char 9 Y The academic year in human readable format. Format: YYYY-YYYY
        public int UniqueTermID { get; set; } // int 8 Y A unique identifier for the term.

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.SiteId.ToString());
            sb.Append("\t" + this.TermName);
            sb.Append("\t" + this.TermNumber.ToString());
            // Dates are written as yyyy-MM-dd with no time part; the enums go out as their integer
            // values, so renumbering TermType or TermSession changes the file.
            sb.Append("\t" + this.Start.ToString("yyyy-MM-dd"));
            sb.Append("\t" + this.End.ToString("yyyy-MM-dd"));
            sb.Append("\t" + ((int)this.TermType).ToString());
            sb.Append("\t" + ((int)this.TermSession).ToString());
            sb.Append("\t" + this.AcademicYear);
            sb.Append("\t" + this.UniqueTermID.ToString());
            return sb.ToString();
        }
    }
}
