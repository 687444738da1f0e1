namespace AeriesExtract.Data
{
	#region Using directives...

	using System;
	using System.Data.SqlClient;
	using System.Linq;
	using System.Text;

	#endregion

	/// <summary>
	/// Data access
	/// </summary>
	public class Contact
	{
		#region properties
		/// <summary>
		/// Gets or sets the student id.
		/// </summary>
		/// <value>The student id.</value>
		public System.String StudentID { get; set; }

		/// <summary>
		/// Gets or sets the student state (pupil) id.
		/// </summary>
		/// <value>The student state (pupil) id.</value>
		public string SSID { get; set; }

		/// <summary>
		/// Gets or sets the student last name.
		/// </summary>
		/// <value>The student last name.</value>
		public System.String StudentLastName { get; set; }

		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		/// <value>The first name.</value>
		public System.String StudentFirstName { get; set; }

		/// <summary>
		/// Gets or sets the student middle name.
		/// </summary>
		/// <value>The student middle name.</value>
		public System.String StudentMiddleName { get; set; }

		/// <summary>
		/// Gets or sets the birthdate.
		/// </summary>
		/// <value>The birthdate.</value>
		public Nullable<DateTime> BirthDate { get; set; }

		/// <summary>
		/// Gets or sets the contact last name.
		/// </summary>
		/// <value>The contact last name.</value>
		public System.String ContactLastName { get; set; }

		/// <summary>
		/// Gets or sets the contact first name.
		/// </summary>
		/// <value>The contact first name.</value>
		public System.String ContactFirstName { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>The address.</value>
		public System.String Address1 { get; set; }

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>The address.</value>
		public System.String Address2 { get; set; }

		/// <summary>
		/// Gets or sets the city.
		/// </summary>
		/// <value>The city.</value>
		public System.String City { get; set; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		public System.String State { get; set; }

		/// <summary>
		/// Gets or sets the zip.
		/// </summary>
		/// <value>The zip.</value>
		public System.String Zip { get; set; }

		/// <summary>
		/// Gets or sets the phone1.
		/// </summary>
		/// <value>The phone1.</value>
		public System.String Phone1 { get; set; }

		/// <summary>
		/// Gets or sets the phone1 type.
		/// </summary>
		/// <value>The phone1 type.</value>
		public System.String Phone1Type { get; set; }

		/// <summary>
		/// Gets or sets the phone2.
		/// </summary>
		/// <value>The phone2.</value>
		public System.String Phone2 { get; set; }

		/// <summary>
		/// Gets or sets the phone2 type.
		/// </summary>
		/// <value>The phone2 type.</value>
		public System.String Phone2Type { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is LegalGuardian.
		/// </summary>
		/// <value><c>true</c> if this instance is LegalGuardian; otherwise, <c>false</c>.</value>
		public System.Boolean LegalGuardian { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is PrimaryContact.
		/// </summary>
		/// <value><c>true</c> if this instance is PrimaryContact; otherwise, <c>false</c>.</value>
		public System.Boolean PrimaryContact { get; set; }

		/// <summary>
		/// Gets or sets the contact type.
		/// </summary>
		/// <value>The contact type.</value>
		public System.String ContactType { get; set; }

		/// <summary>
		/// Gets or sets the contact id.
		/// </summary>
		/// <value>The contact id.</value>
		public System.String ContactId { get; set; }

		/// <summary>
		/// Email of contact
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Preferred language for correspondence
		/// </summary>
		public string CorrespondenceLanguage { get; set; }

		/// <summary>
		/// Restraining order
		/// </summary>
		public bool RestrainingOrder { get; set; }

		/// <summary>
		/// Family ID
		/// </summary>
		public int FamilyId { get; set; }

		/// <summary>
		/// Emergency contact
		/// </summary>
		public bool EmergencyContact { get; set; }

		#endregion

		#region do your thing

		/// <summary>
		/// Writes one tab-delimited export line with 26 fields. The field order is the file layout,
		/// so adding, removing or reordering any Append shifts every later column for the reader.
		/// Free-text fields have their tabs stripped so they cannot split a column, and names and
		/// address lines also have CR/LF stripped so one record stays on one line. City, State,
		/// Phone1, Phone2 and Email are only tab-stripped, so a line break in them would break the
		/// record. Zip, the phone types, ContactType, ContactId and CorrespondenceLanguage are
		/// written as they are.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(StudentID);
			sb.Append("\t" + SSID);
			sb.Append("\t" + StudentLastName.RemoveCrLf().RemoveTabs());
			sb.Append("\t" + StudentFirstName.RemoveCrLf().RemoveTabs());
			sb.Append("\t" + StudentMiddleName.RemoveCrLf().RemoveTabs());
			// The date is fixed to ISO form so the output does not depend on the machine's
			// culture. For example, 5 March 2008 becomes "2008-03-05", and a missing date leaves
			// the field empty.
			sb.Append("\t" + (BirthDate.HasValue ? BirthDate.Value.ToString("yyyy-MM-dd") : ""));
			sb.Append("\t" + ContactLastName.RemoveCrLf().RemoveTabs());
			sb.Append("\t" + ContactFirstName.RemoveCrLf().RemoveTabs());
			sb.Append("\t" + Address1.RemoveCrLf().RemoveTabs());
			sb.Append("\t" + Address2.RemoveCrLf().RemoveTabs());
			sb.Append("\t" + City.RemoveTabs());
			sb.Append("\t" + State.RemoveTabs());
			sb.Append("\t" + Zip);
			sb.Append("\t" + Phone1.RemoveTabs());
			sb.Append("\t" + Phone1Type);
			sb.Append("\t" + Phone2.RemoveTabs());
			sb.Append("\t" + Phone2Type);
			// Flags are written as "1" or "0" rather than True/False.
			sb.Append("\t" + (LegalGuardian ? "1" : "0"));
			sb.Append("\t" + (PrimaryContact ? "1" : "0"));
			sb.Append("\t" + ContactType);
			sb.Append("\t" + ContactId);
			sb.Append("\t" + Email.RemoveTabs());
			sb.Append("\t" + CorrespondenceLanguage);
			sb.Append("\t" + (RestrainingOrder ? "1" : "0"));
			// A FamilyId of zero or below is written as an empty field, so "0" never appears in
			// the output.
			sb.Append("\t" + (FamilyId > 0 ? FamilyId.ToString() : ""));
			sb.Append("\t" + (EmergencyContact ? "1" : "0"));
			return sb.ToString();
		}

		#endregion
	}
}
