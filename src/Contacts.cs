/*
 * Builds the list of Contact records from student (STU) and contact (CON) rows.
 * Settings.AeriesType picks one of two databases: an Access path that queries each school code's
 * database and merges the results, or a SQL Server path that queries once with an SC IN list. Each
 * path builds its SQL from CON joined to STU, from STU alone, or from a UNION of both, as
 * Settings.ContactsLocation chooses. It then adds text descriptions from the COD code table and
 * hands the table to ProcessContacts, which turns each row into a Contact.
 */
#region Using Directives

using AeriesExtract.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

#endregion

namespace AeriesExtract.Data
{
  public class Contacts
  {
		/// <summary>
		/// Only the Aeries value takes the Access path; every other AeriesType value falls through
		/// to the SQL Server query.
		/// </summary>
		public static List<Contact> GetContacts()
		{
			if (Settings.AeriesType == AeriesType.Aeries)
			{
				return GetAeriesContacts();
			}
			else
			{
				return GetAeriesCSContacts();
			}
		}

		public static List<Contact> GetAeriesContacts()
		{
			// Every row in both SELECT lists below must keep the same columns in the same order,
			// because a UNION lines columns up by position, not by alias, and ProcessContacts
			// reads them by these alias names.
			StringBuilder sqlCON = new StringBuilder();

			sqlCON.Append("SELECT");
			sqlCON.Append(" [STU].[ID]");
			sqlCON.Append(", [STU].[CID]");
			sqlCON.Append(", [STU].[LN]"); 
			sqlCON.Append(", [STU].[FN]");
			sqlCON.Append(", [STU].[MN]");
			sqlCON.Append(", [STU].[BD]");
			sqlCON.Append(", [STU].[AD] AS [STU_AD]");
			sqlCON.Append(", [STU].[CY] AS [STU_CY]");
			sqlCON.Append(", [STU].[ST] AS [STU_ST]");
			sqlCON.Append(", [STU].[ZC] AS [STU_ZC]");
			sqlCON.Append(", [CON].[NM]");
			sqlCON.Append(", [CON].[FN] AS [C_FN]");
			sqlCON.Append(", [CON].[LN] AS [C_LN]");
			sqlCON.Append(", [CON].[AD]");
			sqlCON.Append(", [CON].[CY]");
			sqlCON.Append(", [CON].[ST]");
			sqlCON.Append(", [CON].[ZC]");
			sqlCON.Append(", [CON].[TL]");
			sqlCON.Append(", [CON].[WP]");
			sqlCON.Append(", [CON].[CP]");
			sqlCON.Append(", [CON].[CT1]");
			sqlCON.Append(", [CON].[CN1]");
			sqlCON.Append(", [CON].[CT2]");
			sqlCON.Append(", [CON].[CN2]");
			sqlCON.Append(", [CON].[CT3]");
			sqlCON.Append(", [CON].[CN3]");
			sqlCON.Append(", [CON].[CT4]");
			sqlCON.Append(", [CON].[CN4]");
			sqlCON.Append(", [CON].[RL]");
			sqlCON.Append(", [CON].[EM]");
			sqlCON.Append(", [CON].[CL]");
			sqlCON.Append(", [CON].[CD]");
			sqlCON.Append(", [STU].[FK]");
			sqlCON.Append(" FROM [STU] INNER JOIN [CON] ON [STU].[SN] = [CON].[SN]");
			sqlCON.Append(" WHERE [STU].[TG] <> '*'");

			// The STU-only query fills the CON column slots with literals or STU fields. PG stands
			// in for NM, MW and FW become the CN1 and CN2 numbers under fixed type labels, and RL
			// is a fixed 'Parent/Guardian'. Its STU_ address slots are empty, so the
			// primary-contact address fallback in ProcessContacts finds nothing to copy for these
			// rows.
			StringBuilder sqlSTU = new StringBuilder();

			sqlSTU.Append("SELECT");
			sqlSTU.Append(" [STU].[ID]");
			sqlSTU.Append(", [STU].[CID]");
			sqlSTU.Append(", [STU].[LN]");
			sqlSTU.Append(", [STU].[FN]");
			sqlSTU.Append(", [STU].[MN]");
			sqlSTU.Append(", [STU].[BD]");
			sqlSTU.Append(", '' AS [STU_AD]");
			sqlSTU.Append(", '' AS [STU_CY]");
			sqlSTU.Append(", '' AS [STU_ST]");
			sqlSTU.Append(", '' AS [STU_ZC]");
			sqlSTU.Append(", [STU].[PG] AS [NM]");
			sqlSTU.Append(", '' AS [C_FN]");
			sqlSTU.Append(", '' AS [C_LN]");
			sqlSTU.Append(", [STU].[AD]");
			sqlSTU.Append(", [STU].[CY]");
			sqlSTU.Append(", [STU].[ST]");
			sqlSTU.Append(", [STU].[ZC]");
			sqlSTU.Append(", [STU].[TL]");
			sqlSTU.Append(", '' AS [WP]");
			sqlSTU.Append(", '' AS [CP]");
			sqlSTU.Append(", 'Mothers Work' AS [CT1]");
			sqlSTU.Append(", [STU].[MW] AS [CN1]");
			sqlSTU.Append(", 'Fathers Work' AS [CT2]");
			sqlSTU.Append(", [STU].[FW] AS [CN2]");
			sqlSTU.Append(", '' AS [CT3]");
			sqlSTU.Append(", '' AS [CN3]");
			sqlSTU.Append(", '' AS [CT4]");
			sqlSTU.Append(", '' AS [CN4]");
			sqlSTU.Append(", 'Parent/Guardian' AS [RL]");
			sqlSTU.Append(", '' AS [EM]");
			sqlSTU.Append(", [STU].[CL] AS [CL]");
			sqlSTU.Append(", '' AS [CD]");
			sqlSTU.Append(", [STU].[FK]");
			sqlSTU.Append(" FROM [STU]");
			// A student qualifies only if at least one of TL, MW or FW is non-empty, so STU-only
			// rows never arrive without a phone number.
			sqlSTU.Append(" WHERE [STU].[TG] <> '*' AND ([STU].[TL] <> '' OR [STU].[MW] <> '' OR [STU].[FW] <> '')");

			DataTable data = new DataTable();
			int[] schoolCodes = Settings.AeriesSchoolCodes;
			string sql = String.Empty;

			if (Settings.ContactsLocation == ContactsLocation.Both)
			{
				// UNION also drops rows that are exact duplicates across the two queries. Append
				// changes sqlCON itself, but it is not used again afterwards.
				sql = sqlCON.Append(" UNION (" + sqlSTU.ToString() + ")").ToString();
			}
			else if (Settings.ContactsLocation == ContactsLocation.CON)
			{
				sql = sqlCON.ToString();
			}
			else
			{
				sql = sqlSTU.ToString();
			}

			// Each school code has its own connection string, so the same SQL runs once per school
			// and the per-school tables are gathered into data.
			foreach (int s in schoolCodes)
			{
				string conStr = Settings.AeriesConnectionString(s);
				DataTable con = AccessHelper.GetDataTable(sql,
					null,
					conStr);

				// The COD rows with TC 'CON' supply the descriptions for the RL and CTn codes in
				// the loop below.
				DataTable xlat = AccessHelper.GetDataTable(
					"SELECT [TC], [FC], [CD], [DE] FROM [COD] WHERE [TC] = 'CON'",
					null,
					conStr);
				xlat.PrimaryKey = new DataColumn[] { xlat.Columns["SC"], xlat.Columns["TC"], xlat.Columns["FC"], xlat.Columns["CD"] };

				con.Columns.Add("RL_DESC", typeof(string));
				con.Columns.Add("CT1_DESC", typeof(string));
				con.Columns.Add("CT2_DESC", typeof(string));
				con.Columns.Add("CT3_DESC", typeof(string));
				con.Columns.Add("CT4_DESC", typeof(string));

				// Clears ReadOnly on every column, the provider's as well as the five description
				// columns just added, before any row is edited.
				foreach (DataColumn c in con.Columns)
				{
					c.ReadOnly = false;
				}

				foreach (DataRow row in con.Rows)
				{
					// SingleOrDefault gives null when no COD row matches and throws if more than
					// one does. The null, or an empty DE, makes the step below fall back to the
					// raw code.
					string rl = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "RL" && c["CD"].ToString() == row["RL"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
					string ct1 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT1"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
					string ct2 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT2"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
					string ct3 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT3"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
					string ct4 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT4"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();

					// Example: if RL is "23" and COD has no matching RL row, RL_DESC becomes "23".
					// The four CTn_DESC columns follow the same rule.
					if (!string.IsNullOrEmpty(rl))
					{
						row["RL_DESC"] = rl;
					}
					else
					{
						row["RL_DESC"] = row["RL"].ToString();
					}
	
					if (!string.IsNullOrEmpty(ct1))
					{
						row["CT1_DESC"] = ct1;
					}
					else
					{
						row["CT1_DESC"] = row["CT1"].ToString();
					}

					if (!string.IsNullOrEmpty(ct2))
					{
						row["CT2_DESC"] = ct2;
					}
					else
					{
						row["CT2_DESC"] = row["CT2"].ToString();
					}
					if (!string.IsNullOrEmpty(ct3))
					{
						row["CT3_DESC"] = ct3;
					}
					else
					{
						row["CT3_DESC"] = row["CT3"].ToString();
					}
					if (!string.IsNullOrEmpty(ct4))
					{
						row["CT4_DESC"] = ct4;
					}
					else
					{
						row["CT4_DESC"] = row["CT4"].ToString();
					}
				}

				// AcceptChanges marks the edited rows Unchanged before the merge. The first Merge
				// into the empty data table also copies the schema, and later schools' rows are
				// added to it.
				con.AcceptChanges();
				data.Merge(con);
			}
			return ProcessContacts(data);
		}

		/// <summary>
		/// On SQL Server, DEL = 0 filters out deleted rows in STU, CON and COD, and SELECT DISTINCT
		/// removes repeated rows within each query.
		/// </summary>
		public static List<Contact> GetAeriesCSContacts()
		{
			// IsPermIdTable decides the join key. When it is true, CON rows link to students
			// through PID = STU.ID; otherwise they link through the SC and SN pair.
			bool pidExists = AeriesFunctions.IsPermIdTable("CON");
			StringBuilder sqlCON = new StringBuilder();

			sqlCON.Append("SELECT DISTINCT");
			sqlCON.Append(" [STU].[ID]");
			sqlCON.Append(", [STU].[CID]");
			sqlCON.Append(", [STU].[LN]");
			sqlCON.Append(", [STU].[FN]");
			sqlCON.Append(", [STU].[MN]");
			sqlCON.Append(", [STU].[BD]");
			sqlCON.Append(", [STU].[AD] AS [STU_AD]");
			sqlCON.Append(", [STU].[CY] AS [STU_CY]");
			sqlCON.Append(", [STU].[ST] AS [STU_ST]");
			sqlCON.Append(", [STU].[ZC] AS [STU_ZC]");
			sqlCON.Append(", [CON].[NM]");
			sqlCON.Append(", [CON].[FN] AS [C_FN]");
			sqlCON.Append(", [CON].[LN] AS [C_LN]");
			sqlCON.Append(", [CON].[AD]");
			sqlCON.Append(", [CON].[CY]");
			sqlCON.Append(", [CON].[ST]");
			sqlCON.Append(", [CON].[ZC]");
			sqlCON.Append(", [CON].[TL]");
			sqlCON.Append(", [CON].[WP]");
			sqlCON.Append(", [CON].[CP]");
			sqlCON.Append(", [CON].[CT1]");
			sqlCON.Append(", [CON].[CN1]");
			sqlCON.Append(", [CON].[CT2]");
			sqlCON.Append(", [CON].[CN2]");
			sqlCON.Append(", [CON].[CT3]");
			sqlCON.Append(", [CON].[CN3]");
			sqlCON.Append(", [CON].[CT4]");
			sqlCON.Append(", [CON].[CN4]");
			sqlCON.Append(", [CON].[RL]");
			sqlCON.Append(", [CON].[EM]");
			sqlCON.Append(", [CON].[CL]");
			sqlCON.Append(", [CON].[CD]");
			sqlCON.Append(", [STU].[FK]");
			sqlCON.Append(" FROM [STU] INNER JOIN [CON] ON ");
			if (pidExists)
			{
				sqlCON.Append("[STU].[ID]=[CON].[PID]");
			}
			else
			{
				sqlCON.Append("[STU].[SC]=[CON].[SC] AND [STU].[SN]=[CON].[SN]");
			}
			// This WHERE clause ends on "[STU]." on purpose; the shared "[SC] IN (...)" text
			// appended below completes it for both queries.
			sqlCON.Append(" WHERE [STU].[DEL] = 0 AND [CON].[DEL] = 0 AND [STU].[TG] <> '*' AND [STU].");

			StringBuilder sqlSTU = new StringBuilder();

			sqlSTU.Append("SELECT DISTINCT");
			sqlSTU.Append(" [STU].[ID]");
			sqlSTU.Append(", [STU].[CID]");
			sqlSTU.Append(", [STU].[LN]");
			sqlSTU.Append(", [STU].[FN]");
			sqlSTU.Append(", [STU].[MN]");
			sqlSTU.Append(", [STU].[BD]");
			sqlSTU.Append(", '' AS [STU_AD]");
			sqlSTU.Append(", '' AS [STU_CY]");
			sqlSTU.Append(", '' AS [STU_ST]");
			sqlSTU.Append(", '' AS [STU_ZC]");
			sqlSTU.Append(", [STU].[PG] AS [NM]");
			sqlSTU.Append(", '' AS [C_FN]");
			sqlSTU.Append(", '' AS [C_LN]");
			sqlSTU.Append(", [STU].[AD]");
			sqlSTU.Append(", [STU].[CY]");
			sqlSTU.Append(", [STU].[ST]");
			sqlSTU.Append(", [STU].[ZC]");
			sqlSTU.Append(", [STU].[TL]");
			sqlSTU.Append(", '' AS [WP]");
			sqlSTU.Append(", '' AS [CP]");
			sqlSTU.Append(", 'Mothers Work' AS [CT1]");
			sqlSTU.Append(", [STU].[MW] AS [CN1]");
			sqlSTU.Append(", 'Fathers Work' AS [CT2]");
			sqlSTU.Append(", [STU].[FW] AS [CN2]");
			sqlSTU.Append(", '' AS [CT3]");
			sqlSTU.Append(", '' AS [CN3]");
			sqlSTU.Append(", '' AS [CT4]");
			sqlSTU.Append(", '' AS [CN4]");
			sqlSTU.Append(", 'Parent/Guardian' AS [RL]");
			sqlSTU.Append(", '' AS [EM]");
			sqlSTU.Append(", [STU].[CL] AS [CL]");
			sqlSTU.Append(", '' AS CD");
			sqlSTU.Append(", [STU].[FK]");
			sqlSTU.Append(" FROM [STU]");
			sqlSTU.Append(" WHERE [STU].[DEL] = 0 AND [STU].[TG] <> '*' AND ([STU].[TL] <> '' OR [STU].[MW] <> '' OR [STU].[FW] <> '') AND [STU].");

			// Only positive school codes go into the list. Example: codes {0, 3, 5} give "[SC] IN
			// (3,5)".
			int[] schoolCodes = Settings.AeriesSchoolCodes;
			string comma = "";
			StringBuilder sc = new StringBuilder();
			sc.Append("[SC] IN (");
			foreach (int s in schoolCodes)
			{
				if (s > 0)
				{
					sc.Append(comma + s.ToString());
					comma = ",";
				}
			}
			sc.Append(")");
			sqlCON.Append(sc);
			sqlSTU.Append(sc);

			string sql = String.Empty;
			if (Settings.ContactsLocation == ContactsLocation.Both)
			{
				sql = sqlCON.Append(" UNION (" + sqlSTU.ToString() + ")").ToString();
			}
			else if (Settings.ContactsLocation == ContactsLocation.CON)
			{
				sql = sqlCON.ToString();
			}
			else
			{
				sql = sqlSTU.ToString();
			}
			
			DataTable con = SQLServerHelper.GetDataTable(sql,
				null,
				Settings.AeriesCSConnectionString);

			// The SC = 0 filter reads only the COD rows for school code 0, and that set is used to
			// translate every school's codes.
			DataTable xlat = SQLServerHelper.GetDataTable(
				"SELECT [SC], [TC], [FC], [CD], [DE] FROM [COD] WHERE [DEL] = 0 AND [SC] = 0 AND [TC] = 'CON'",
				null,
				Settings.AeriesCSConnectionString);
			xlat.PrimaryKey = new DataColumn[] { xlat.Columns["SC"], xlat.Columns["TC"], xlat.Columns["FC"], xlat.Columns["CD"] };

			con.Columns.Add("RL_DESC", typeof(string));
			con.Columns.Add("CT1_DESC", typeof(string));
			con.Columns.Add("CT2_DESC", typeof(string));
			con.Columns.Add("CT3_DESC", typeof(string));
			con.Columns.Add("CT4_DESC", typeof(string));

			foreach (DataColumn c in con.Columns)
			{
				c.ReadOnly = false;
			}

			foreach (DataRow row in con.Rows)
			{
				string rl = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "RL" && c["CD"].ToString() == row["RL"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
				string ct1 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT1"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
				string ct2 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT2"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
				string ct3 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT3"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();
				string ct4 = xlat.AsEnumerable().Where(c => c["FC"].ToString() == "CT1" && c["CD"].ToString() == row["CT4"].ToString()).Select(c => c["DE"].ToString()).SingleOrDefault();

				if (!string.IsNullOrEmpty(rl))
				{
					row["RL_DESC"] = rl;
				}
				else
				{
					row["RL_DESC"] = row["RL"].ToString();
				}

				if (!string.IsNullOrEmpty(ct1))
				{
					row["CT1_DESC"] = ct1;
				}
				else
				{
					row["CT1_DESC"] = row["CT1"].ToString();
				}

				if (!string.IsNullOrEmpty(ct2))
				{
					row["CT2_DESC"] = ct2;
				}
				else
				{
					row["CT2_DESC"] = row["CT2"].ToString();
				}
				if (!string.IsNullOrEmpty(ct3))
				{
					row["CT3_DESC"] = ct3;
				}
				else
				{
					row["CT3_DESC"] = row["CT3"].ToString();
				}
				if (!string.IsNullOrEmpty(ct4))
				{
					row["CT4_DESC"] = ct4;
				}
				else
				{
					row["CT4_DESC"] = row["CT4"].ToString();
				}
			}

			// Only one table is built here, so it goes straight to ProcessContacts without a
			// merge.
			con.AcceptChanges();

			return ProcessContacts(con);
		}

		/// <summary>
		/// Null input gives null rather than an empty list. Rows are handled in ascending integer
		/// ID order, so one student's contacts come out next to each other; ID must read as int for
		/// Field&lt;int&gt; to work.
		/// </summary>
		internal static List<Contact> ProcessContacts(DataTable data)
		{
			if (data == null)
			{
				return null;
			}

			List<Contact> contacts = new List<Contact>();
			foreach (DataRow row in data.AsEnumerable().OrderBy(r => r.Field<int>("ID")))
			{
				var record = new Contact();
				record.StudentID = row["ID"].ToString();
				record.SSID = row["CID"].ToString();
				record.StudentLastName = row["LN"].ToString().Trim();
				record.StudentFirstName = row["FN"].ToString().Trim();
				record.StudentMiddleName = row["MN"].ToString().Trim();
				// A DBNull birth date becomes a null DateTime? instead of being converted.
				record.BirthDate = row["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["BD"]);
				record.ContactLastName = row["C_LN"].ToString().Trim();
				record.ContactFirstName = row["C_FN"].ToString().Trim();
				// Name rules: when both contact name parts are empty and NM has text, NM becomes
				// the last name. Otherwise a missing last name becomes "Unknown", even when a
				// first name exists. STU-only rows always take the NM branch when PG is set.
				if (string.IsNullOrEmpty(record.ContactLastName) && string.IsNullOrEmpty(record.ContactFirstName) && !string.IsNullOrEmpty(row["NM"].ToString().Trim()))
				{
					record.ContactLastName = row["NM"].ToString().Trim(); // solo name ... set as last name
				}
				else if (string.IsNullOrEmpty(record.ContactLastName))
				{
					record.ContactLastName = "Unknown"; // Default to "Unknown" if Contact info isn't filled in.
				}
				record.Address1 = row["AD"].ToString();
				record.Address2 = string.Empty;
				record.City = row["CY"].ToString();
				record.State = row["ST"].ToString();
				record.Zip = row["ZC"].ToString();
				// Each row holds a source column, a type label and a trimmed number, in priority
				// order: TL, WP, CP, then CN1 to CN4 labelled with their looked-up descriptions.
				string[,] phone = new string[,]
				{
					{ "TL", "Main", row["TL"].ToString().Trim() },
					{ "WP", "Work", row["WP"].ToString().Trim() },
					{ "CP", "Cell", row["CP"].ToString().Trim() },
					{ "CN1", row["CT1_DESC"].ToString().Trim(), row["CN1"].ToString().Trim() },
					{ "CN2", row["CT2_DESC"].ToString().Trim(), row["CN2"].ToString().Trim() },
					{ "CN3", row["CT3_DESC"].ToString().Trim(), row["CN3"].ToString().Trim() },
					{ "CN4", row["CT4_DESC"].ToString().Trim(), row["CN4"].ToString().Trim() }
				};
				// The first two non-empty numbers fill Phone1 and Phone2, and the loop stops once
				// Phone2 is set. Example: TL empty, WP and CP filled gives Phone1 = WP with type
				// "Work" and Phone2 = CP with type "Cell".
				for (int i = 0, l = phone.GetUpperBound(0); i <= l; i++)
				{
					if (!string.IsNullOrEmpty(phone[i, 2]))
					{
						if (string.IsNullOrEmpty(record.Phone1))
						{
							record.Phone1 = phone[i, 2];
							record.Phone1Type = phone[i, 1];
						}
						else if (string.IsNullOrEmpty(record.Phone2))
						{
							record.Phone2 = phone[i, 2];
							record.Phone2Type = phone[i, 1];
							break;
						}
					}
				}
				// A number whose label came out empty, such as a CNn with a blank CTn description,
				// gets the type "Unknown".
				if (!string.IsNullOrEmpty(record.Phone1) && string.IsNullOrEmpty(record.Phone1Type))
				{
					record.Phone1Type = "Unknown";
				}
				if (!string.IsNullOrEmpty(record.Phone2) && string.IsNullOrEmpty(record.Phone2Type))
				{
					record.Phone2Type = "Unknown";
				}
				// A CD of "P" marks the primary contact. If that contact's address or city is
				// blank, the student's address (STU_AD, STU_CY, STU_ST, STU_ZC) replaces all four
				// address fields together.
				if (row["CD"].ToString().Trim() == "P")
				{
					record.PrimaryContact = true;

					// Use Student address if Primary Contact doesn't have an address
					if (String.IsNullOrWhiteSpace(record.Address1) || String.IsNullOrWhiteSpace(record.City))
					{
						record.Address1 = row["STU_AD"].ToString();
						record.City = row["STU_CY"].ToString();
						record.State = row["STU_ST"].ToString();
						record.Zip = row["STU_ZC"].ToString();
					}
				}
				// A raw CTn code of "01" in any of the four slots sets LegalGuardian. The raw code
				// is tested, not its description.
				if (row["CT1"].ToString() == "01" || row["CT2"].ToString() == "01" || row["CT3"].ToString() == "01" || row["CT4"].ToString() == "01")
				{
					record.LegalGuardian = true;
				}
				// ContactType takes the looked-up RL description, or the raw RL code if there was
				// none.
				record.ContactType = row["RL_DESC"].ToString();
				record.ContactId = string.Empty;
				record.Email = row["EM"].ToString();
				record.CorrespondenceLanguage = row["CL"].ToString();
				record.RestrainingOrder = false;
				// FK must be present, because Convert.ToInt32 throws on DBNull.
				record.FamilyId = Convert.ToInt32(row["FK"]);
				record.EmergencyContact = false;
				// EmergencyContact is true when CD is "E" or when the raw RL code is "23";
				// otherwise it stays false.
				if (row["CD"].ToString().Trim() == "E" || row["RL"].ToString().Trim() == "23")
				{
					record.EmergencyContact = true;
				}
				contacts.Add(record);
			}
			return contacts;
		}
	}
}
