/*
 * Holds one student's TB test entry (test type, test and read dates, induration, impression, film
 * date, X-ray impression and a final status string) and writes it as one tab-separated line of 14
 * columns.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class HealthTb
    {
        public string StudentID { get; set; }

        public string SSID { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public DateTime? BirthDate { get; set; }

        public string TestType { get; set; }

        public DateTime? TestDate { get; set; }

        public DateTime? ReadDate { get; set; }

        public string MillimeterInduration { get; set; }

        public string ImpressionStatus { get; set; }

        public DateTime? FilmDate { get; set; }

        public string XRayImpressionStatus { get; set; }

        public string FreeOfCommunicableTB { get; set; }

        /// <summary>
        /// Fields follow declaration order, so a new property must be placed to match the expected
        /// column. A null string appends nothing after its tab and a null date prints empty, so a
        /// missing value still keeps its column. Dates use yyyy-MM-dd.
        /// </summary>
        public override string ToString()
        {
            var line = new StringBuilder();
            
            line.Append(this.StudentID);
            line.Append("\t" + this.SSID);
            // Only the three name fields pass through the CR/LF and tab cleaners; the other text
            // fields are written as they are.
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.LastName)));
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.FirstName)));
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.MiddleName)));
            line.Append("\t" + (this.BirthDate.HasValue ? this.BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + this.TestType);
            line.Append("\t" + (this.TestDate.HasValue ? this.TestDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + (this.ReadDate.HasValue ? this.ReadDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + this.MillimeterInduration);
            line.Append("\t" + this.ImpressionStatus);
            line.Append("\t" + (this.FilmDate.HasValue ? this.FilmDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + this.XRayImpressionStatus);
            line.Append("\t" + this.FreeOfCommunicableTB);
            
            return line.ToString();
        }
    }
}
