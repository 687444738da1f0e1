/*
 * Holds one student's immunization summary and writes it as one tab-separated line of 32 columns,
 * of which only some positions carry data and the rest stay empty.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class HealthImmunizationSummary
    {
        public string StudentID { get; set; }

        public string SSID { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public DateTime? BirthDate { get; set; }

        public Boolean AllRequirementsMet { get; set; }

        public DateTime? DateAllReqMet { get; set; }

        public DateTime? CurrentlyUpToDate { get; set; }

        public string Notes { get; set; }

        public Boolean PermWaiverMedical { get; set; }

        public Boolean TempWaiverMedical { get; set; }

        public Boolean PersonalBeliefsWaiver { get; set; }

        public Boolean VaricellaVaccineExemption { get; set; }

        public DateTime? VaricellaVaccineExemptionDate { get; set; }

        /// <summary>
        /// Column order is fixed: ID, SSID, three names and birth date, then seven empty columns.
        /// The requirements flag and its two dates fill columns 14 to 16 and the three waiver flags
        /// 17 to 19, followed by six empty columns. Notes sits at 26, then four empty columns, then
        /// the varicella flag and date at 31 and 32. Adding or removing a tab shifts every later
        /// field.
        /// </summary>
        public override string ToString()
        {
            var line = new StringBuilder();

            line.Append(this.StudentID);
            line.Append("\t" + this.SSID);
            // Name fields pass through RemoveCrLf and then RemoveTabs before being written, so
            // free text does not split or shift the row.
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.LastName)));
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.FirstName)));
            line.Append("\t" + Extensions.RemoveTabs(Extensions.RemoveCrLf(this.MiddleName)));
            // Dates print as yyyy-MM-dd, or as an empty field when null.
            line.Append("\t" + (this.BirthDate.HasValue ? this.BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            // Booleans print as 1 or 0, never blank.
            line.Append("\t" + (this.AllRequirementsMet ? "1" : "0"));
            line.Append("\t" + (this.DateAllReqMet.HasValue ? this.DateAllReqMet.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + (this.CurrentlyUpToDate.HasValue ? this.CurrentlyUpToDate.Value.ToString("yyyy-MM-dd") : ""));
            line.Append("\t" + (this.PermWaiverMedical ? "1" : "0"));
            line.Append("\t" + (this.TempWaiverMedical ? "1" : "0"));
            line.Append("\t" + (this.PersonalBeliefsWaiver ? "1" : "0"));
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            // Notes runs through the same two cleaners in the opposite order, tabs first.
            line.Append("\t" + Extensions.RemoveCrLf(Extensions.RemoveTabs(this.Notes)));
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t");
            line.Append("\t" + (this.VaricellaVaccineExemption ? "1" : "0"));
            line.Append("\t" + (this.VaricellaVaccineExemptionDate.HasValue ? this.VaricellaVaccineExemptionDate.Value.ToString("yyyy-MM-dd") : ""));

            return line.ToString();
        }
    }
}
