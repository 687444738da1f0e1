/*
 * Carries one student's demographic, language, program and identifier values and writes them as
 * one tab-separated line. ToString fixes the column order and how each kind of value is written.
 * Nullable dates become yyyy-MM-dd or empty, Gender and flags become short codes, and plain
 * strings are written as they stand. Not every property reaches the line, so adding a column means
 * editing ToString at the right position.
 */
using System;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    public class Student
    {
        public string StudentID { get; set; }
        public string SSID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        /// <summary>
        /// Nullable dates are written empty when unset. When set, only the date part goes out, so
        /// the time of day is dropped.
        /// </summary>
        public DateTime? BirthDate { get; set; }
        public Gender Gender { get; set; }
        public string Race { get; set; }
        public string Race2 { get; set; }
        public string Race3 { get; set; }
        public bool IsHispanic { get; set; }
        public string PrimaryLanguage { get; set; }
        public string CorrespondenceLanguage { get; set; }
        public string LangFluency { get; set; }
        public DateTime? ReclassificationDate { get; set; }
        public string PrimaryDisability { get; set; }
        public string MigrantEdID { get; set; }
        public DateTime? LEPDate { get; set; }
        public DateTime? USEntryDate { get; set; }
        public DateTime? SchoolMobility { get; set; }
        public DateTime? DistrictMobility { get; set; }
        public string ParentHighestEdLevel { get; set; }
        public string ResidentialStatus { get; set; }
        public string SpecialNeedsStatus { get; set; }
        public string SSTDate { get; set; }
        public string Prgm504Accommodations { get; set; }
        public string Prgm504ReviewDate { get; set; }
        public DateTime? SpecialEdExitDate { get; set; }
        public string BirthCity { get; set; }
        public string BirthState { get; set; }
        public string BirthCountry { get; set; }
        public string LunchID { get; set; }
        /// <summary>
        /// NSLP, NSLPStartDate, Gate, the GATE dates, SpecialEdPlacement, SpecialEd and Has504Plan
        /// are held here but are not written by ToString.
        /// </summary>
        public bool NSLP { get; set; }
        public DateTime? NSLPStartDate { get; set; }
        public short Gate { get; set; }
        public DateTime? GateStartDate { get; set; }
        public string AcademicYear { get; set; }
        public string StudentNameSuffix { get; set; }
        public string StudentLastNameAlias { get; set; }
        public string StudentFirstNameAlias { get; set; }
        public string StudentMiddleNameAlias { get; set; }
        public string StudentNameSuffixAlias { get; set; }
        public string SpecialEdPlacement { get; set; }
        public DateTime? GateEndDate { get; set; }
        public DateTime? GateEligibilityStartDate { get; set; }
        public DateTime? GateEligibilityEndDate { get; set; }
        public DateTime? GateIdentificationDate { get; set; }
        public bool SpecialEd { get; set; }
        public bool Has504Plan { get; set; }
        public string DistrictID { get; set; }
        public string SiteID { get; set; }
        public string ResidentLEACode { get; set; }
        public string BirthDateVerificationMethod { get; set; }
        public string HomelessDwellingType { get; set; }
        public bool PhotoRelease { get; set; }
        public bool MilitaryRecruitment { get; set; }
        public bool InternetUseRelease { get; set; }
        public DateTime? ExpectedGraduationDate { get; set; }
        public string GraduationStatus { get; set; }
        public decimal GraduationServiceLearningHours { get; set; }
        public string USCitizenBornAbroad { get; set; }
        public string MilitaryFamily { get; set; }
        public DateTime? HomeAddressVerificationDate { get; set; }
        public DateTime? SpecialEdEnterDate { get; set; }
        public string SecondaryDisabilityCode { get; set; }
        public DateTime? StateSchoolEntryDate { get; set; }
        public DateTime? USSchoolEntryDate { get; set; }
        public string DistrictStudentId { get; set; }
        public string SchoolStudentId { get; set; }
        public string OtherStudentId { get; set; }
        public int GraduationReqYear { get; set; }

        /// <summary>
        /// Builds the line field by field. Each Append after the first starts with a tab, so there
        /// is exactly one tab between neighbouring columns. A null string property comes out as an
        /// empty column rather than any text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.StudentID);
            sb.Append("\t" + this.SSID);
            // Only the three name parts go through RemoveCrLf and RemoveTabs; the other string
            // fields are appended as they are.
            sb.Append("\t" + this.LastName.RemoveCrLf().RemoveTabs());
            sb.Append("\t" + this.FirstName.RemoveCrLf().RemoveTabs());
            sb.Append("\t" + this.MiddleName.RemoveCrLf().RemoveTabs());
            // The custom format writes a four-digit year and two-digit month and day joined by
            // hyphens, so March gives month "03".
            sb.Append("\t" + (this.BirthDate.HasValue ? this.BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            // Unknown maps to empty and Male to "M". Every other Gender value, not just Female, is
            // written as "F".
            sb.Append("\t" + (this.Gender == AeriesExtract.Data.Gender.Unknown ? "" : this.Gender == AeriesExtract.Data.Gender.Male ? "M" : "F"));
            sb.Append("\t" + this.Race);
            sb.Append("\t" + this.Race2);
            sb.Append("\t" + this.Race3);
            // Flags are written as 1 or 0 here and for the three release flags below.
            sb.Append("\t" + (this.IsHispanic ? 1 : 0).ToString());
            sb.Append("\t" + this.PrimaryLanguage);
            sb.Append("\t" + this.CorrespondenceLanguage);
            sb.Append("\t" + this.LangFluency);
            sb.Append("\t" + (this.ReclassificationDate.HasValue ? this.ReclassificationDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.PrimaryDisability);
            sb.Append("\t" + this.MigrantEdID);
            sb.Append("\t" + (this.LEPDate.HasValue ? this.LEPDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.USEntryDate.HasValue ? this.USEntryDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.SchoolMobility.HasValue ? this.SchoolMobility.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.DistrictMobility.HasValue ? this.DistrictMobility.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.ParentHighestEdLevel);
            sb.Append("\t" + this.ResidentialStatus);
            sb.Append("\t" + this.SpecialNeedsStatus);
            // SSTDate and Prgm504ReviewDate are strings, so they are written as stored, not
            // reformatted like the DateTime fields.
            sb.Append("\t" + this.SSTDate);
            sb.Append("\t" + this.Prgm504Accommodations);
            sb.Append("\t" + this.Prgm504ReviewDate);
            sb.Append("\t" + (this.SpecialEdExitDate.HasValue ? this.SpecialEdExitDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.BirthCity);
            sb.Append("\t" + this.BirthState);
            sb.Append("\t" + this.BirthCountry);
            sb.Append("\t" + this.LunchID);
            sb.Append("\t" + this.AcademicYear);
            sb.Append("\t" + this.StudentNameSuffix);
            sb.Append("\t" + this.StudentLastNameAlias);
            sb.Append("\t" + this.StudentFirstNameAlias);
            sb.Append("\t" + this.StudentMiddleNameAlias);
            sb.Append("\t" + this.StudentNameSuffixAlias);
            // Adds an empty column between StudentNameSuffixAlias and DistrictID, which keeps the
            // later columns at their positions. Removing it would shift every following column
            // left by one.
            sb.Append("\t");
            sb.Append("\t" + this.DistrictID);
            sb.Append("\t" + this.SiteID);
            sb.Append("\t" + this.ResidentLEACode);
            sb.Append("\t" + this.BirthDateVerificationMethod);
            sb.Append("\t" + this.HomelessDwellingType);
            sb.Append("\t" + (this.PhotoRelease ? "1" : "0"));
            sb.Append("\t" + (this.MilitaryRecruitment ? "1" : "0"));
            sb.Append("\t" + (this.InternetUseRelease ? "1" : "0"));
            sb.Append("\t" + (this.ExpectedGraduationDate.HasValue ? this.ExpectedGraduationDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.GraduationStatus);
            // A decimal keeps its stored scale and uses the current culture's separator, so 12.50m
            // is written as "12.50" under a period-separator culture. A value of 0 is written as
            // "0", not empty.
            sb.Append("\t" + this.GraduationServiceLearningHours.ToString());
            sb.Append("\t" + this.USCitizenBornAbroad);
            sb.Append("\t" + this.MilitaryFamily);
            sb.Append("\t" + (this.HomeAddressVerificationDate.HasValue ? this.HomeAddressVerificationDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.SpecialEdEnterDate.HasValue ? this.SpecialEdEnterDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.SecondaryDisabilityCode);
            sb.Append("\t" + (this.StateSchoolEntryDate.HasValue ? this.StateSchoolEntryDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.USSchoolEntryDate.HasValue ? this.USSchoolEntryDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.DistrictStudentId);
            sb.Append("\t" + this.SchoolStudentId);
            sb.Append("\t" + this.OtherStudentId);
            // A value of 0, the default for an unset int, or any negative value gives an empty
            // last column. A positive value is written as its digits.
            sb.Append("\t" + (this.GraduationReqYear <= 0 ? "" : this.GraduationReqYear.ToString()));

            return sb.ToString();
        }
    }
}
