/*
 * Holds one vaccination entry for a student, its type and date, and formats it as one
 * tab-separated line.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class HealthVaccination
    {
        public string StudentID { get; set; }

        public string SSID { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public DateTime? BirthDate { get; set; }

        public string VaccinationType { get; set; }

        public DateTime? VaccinationDate { get; set; }
        
        /// <summary>
        /// Writes eight fields: ID, SSID, the three names passed through the CR/LF and tab
        /// cleaners, birth date, vaccination type and vaccination date. Dates appear as yyyy-MM-dd,
        /// or empty when null.
        /// </summary>
        public override string ToString()
        {
            var line = new StringBuilder();
            
            line.Append(this.StudentID);
            line.Append("\t" + this.SSID);
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.LastName)));
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.FirstName)));
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.MiddleName)));
            line.Append("\t" + (this.BirthDate.HasValue ? this.BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + this.VaccinationType);
            line.Append("\t" + (this.VaccinationDate.HasValue ? this.VaccinationDate.Value.ToString("yyyy-MM-dd") : ""));

            return line.ToString();
        }
    }
}
