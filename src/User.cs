using System;
using System.Text;

namespace AeriesExtract.Data
{
    /// <summary>
    /// One staff row for the user extract, written tab-delimited in declaration order. Unlike
    /// Transcript, no field here is cleared of tabs or line breaks, so a tab or newline in any
    /// value would shift or split the row.
    /// </summary>
    public class User
    {
        public string UserID { get; set; } // char 20 Y The unique identifier for the user.
        public string LastName { get; set; } // char 35 Y The user's legal last (family) name. Do not include user suffix in this field.
        public string FirstName { get; set; } // char 35 Y The user's legal first name.
        public string MiddleName { get; set; } // char 35 Y The user's legal middle name.
        public DateTime? BirthDate { get; set; } // date 10 N The user's birth date. Format: YYYY-MM-DD
        public string Gender { get; set; } // char 1 N The user's sex/gender. Valid values: M or F
        public string EMailAddress { get; set; } // char 60 N The primary email address for the user. This is also the email account AlmeVik will use for all account initiations and password changes.
        public string UserName { get; set; } // char 60 N They username the user will use when logging into the AlmeVik application.This must be unique across all users in the LEA.
        /// <summary>
        /// The password field is text in the spec and is written out as given, with no change.
        /// </summary>
        public string Password { get; set; } // char 40 N The password for the user in clear-text. AlmeVik uses a one-way hash encoding to match user passwords. Strong passwords are recommended! Default password requires: At least 7 characters in length, at least 1 lowercased and 1 number.
        public string StateUserOrEmployeeID { get; set; } // char 40 N A unique identifier for the student that is assigned by the state.
        public string NameSuffix { get; set; } // char 10 N The user's name suffix (Jr., Sr., III, IV, etc.).
        public string FormerFirstName { get; set; } // char 35 N The user's prior legal first name (e.g. Mary Elizabeth Anterology). Mary would be the legal first name and Elizabeth the legal middle name.
        public string FormerMiddleName { get; set; } // char 35 N The user's prior legal middle name.
        public string FormerLastName { get; set; } // char 35 N The user's prior legal last name (e.g. Jane Smith).
        public string PrimaryRace { get; set; } // char 1 N Field now deprecated; user races come from the userDemographicData extract. Indicates the user's primary race. See Table 28 - User Races.
        /// <summary>
        /// The spec's note says this column should hold Y or nothing, but ToString always writes 1
        /// or 0.
        /// </summary>
        public bool UserIsHispanic { get; set; } // boolean 1 N Field now deprecated; user ethnicities come from the userDemographicData extract. Indicates if the user identifies with latin hispanic ethnicities. Simple field: Y. If not Y, nothing should appear in this field. See Table 26 - User Ethnicities.
        public string Address { get; set; } // char 35 N The mailing address street for the user.
        public string City { get; set; } // char 35 N The mailing address city for the user.
        public string State { get; set; } // char 2 N The two-character postal abbreviation for the state where the user resides.
        public string Zip { get; set; } // char 10 N The five or nine-digit Zip code for the mailing address of the user.
        public string JobTitle { get; set; } // string 255 N The user's job title. (e.g. Math teacher)
        public string EducationLevel { get; set; } // char 4 N The student's mother's highest educational attainment as reported by the student's parent/guardian. See Table 31 - Parent Education Level
        public DateTime? HireDate { get; set; } // date 10 N The date the employee was hired. Format: YYYY-MM-DD
        public DateTime? ExitDate { get; set; } // date 10 N The date the employee last worked. Format: YYYY-MM-DD
        /// <summary>
        /// This is written as 1 or 0, as the spec asks. A bool cannot be null, so the column is
        /// never left empty.
        /// </summary>
        public bool Active { get; set; } // boolean 1 N Whether the user is active at this site or has left the LEA. Simple Field: 1 or 0

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.UserID);
            sb.Append("\t" + this.LastName);
            sb.Append("\t" + this.FirstName);
            sb.Append("\t" + this.MiddleName);
            // Each missing date leaves its column empty, so the number of columns stays the same.
            sb.Append("\t" + (this.BirthDate.HasValue ? this.BirthDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + this.Gender);
            sb.Append("\t" + this.EMailAddress);
            sb.Append("\t" + this.UserName);
            sb.Append("\t" + this.Password);
            sb.Append("\t" + this.StateUserOrEmployeeID);
            sb.Append("\t" + this.NameSuffix);
            sb.Append("\t" + this.FormerFirstName);
            sb.Append("\t" + this.FormerMiddleName);
            sb.Append("\t" + this.FormerLastName);
            sb.Append("\t" + this.PrimaryRace);
            sb.Append("\t" + (this.UserIsHispanic ? "1" : "0"));
            sb.Append("\t" + this.Address);
            sb.Append("\t" + this.City);
            sb.Append("\t" + this.State);
            sb.Append("\t" + this.Zip);
            sb.Append("\t" + this.JobTitle);
            sb.Append("\t" + this.EducationLevel);
            sb.Append("\t" + (this.HireDate.HasValue ? this.HireDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.ExitDate.HasValue ? this.ExitDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (this.Active ? "1" : "0"));

            return sb.ToString();
        }
    }
}
