/*
 * Builds a list of User objects from staff records held in one of two backend databases, chosen by
 * Settings.AeriesType. Both loaders read teacher rows and staff rows, take up to three positive
 * staff IDs from each teacher row, and copy each matching staff row into a DataTable keyed by
 * UserId. IDs already in that table are skipped, so each staff member appears once. The Access
 * loader repeats this for each positive school code over a per-school connection, while the SQL
 * Server loader runs one teacher query filtered to those codes. Both pass the table to
 * ProcessUsers, which turns each row into a User.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    /// <summary>
    /// Stateless holder of static loaders, with no fields, so calls can come in any order and share
    /// nothing between them.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Only the exact value AeriesType.Aeries uses the Access path. Every other value falls
        /// through to the SQL Server path.
        /// </summary>
        public static List<User> GetUsers()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
                return GetAeriesUsers();
            else
                return GetAeriesCSUsers();
        }

        public static List<User> GetAeriesUsers()
        {
            // The {0} placeholder is filled with the school code as a literal, so each teacher row
            // carries that code as its SC column instead of a stored value.
            string teacher_sql = "SELECT DISTINCTROW {0} As [SC], [TN], [TE], [TF], [TLN], [ID], [ID2], [ID3] FROM [TCH]";
            string staff_sql = "SELECT DISTINCTROW [ID], [FN], [LN], [MN], [SX], [BD], [EM], [SID], [LNP], [FNP], [MNP], [RC1], [ETH], [AD], [CY], [ST], [ZC], [TI], [EL], [HD], [LD], [TG] FROM [STF]";
            // The columns match the table in GetAeriesCSUsers, except that Active is a string
            // column here and a bool column there.
            DataTable combined_data = new DataTable();
            combined_data.Columns.Add(new DataColumn("UserId", typeof(string)));
            combined_data.Columns.Add(new DataColumn("StateId", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FirstName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("LastName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("MiddleName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("BirthDate", typeof(DateTime)));
            combined_data.Columns.Add(new DataColumn("Gender", typeof(string)));
            combined_data.Columns.Add(new DataColumn("EmailAddress", typeof(string)));
            combined_data.Columns.Add(new DataColumn("StateUserOrEmployeeID", typeof(string)));
            combined_data.Columns.Add(new DataColumn("NameSuffix", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FormerFirstName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FormerMiddleName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FormerLastName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("PrimaryRace", typeof(string)));
            combined_data.Columns.Add(new DataColumn("UserIsHispanic", typeof(string)));
            combined_data.Columns.Add(new DataColumn("Address", typeof(string)));
            combined_data.Columns.Add(new DataColumn("City", typeof(string)));
            combined_data.Columns.Add(new DataColumn("State", typeof(string)));
            combined_data.Columns.Add(new DataColumn("Zip", typeof(string)));
            combined_data.Columns.Add(new DataColumn("JobTitle", typeof(string)));
            combined_data.Columns.Add(new DataColumn("EducationLevel", typeof(string)));
            combined_data.Columns.Add(new DataColumn("HireDate", typeof(DateTime)));
            combined_data.Columns.Add(new DataColumn("ExitDate", typeof(DateTime)));
            combined_data.Columns.Add(new DataColumn("Active", typeof(string)));
            // With UserId as primary key, adding a second row with the same UserId would throw,
            // which is why each ID is checked with Select before any row is added.
            combined_data.PrimaryKey = new DataColumn[] { combined_data.Columns["UserId"] };

            // combined_data is shared across all school iterations, so IDs seen at an earlier
            // school are skipped at later ones.
            int[] school_codes = Settings.AeriesSchoolCodes;
            foreach (int school_code in school_codes)
            {
                // Codes of zero or below are ignored, and no database is opened for them.
                if (school_code > 0)
                { 
                    // Staff and teacher rows both come from the same school's connection string,
                    // so a teacher's IDs are only matched against that school's staff table.
                    DataTable sd = AccessHelper.GetDataTable(staff_sql, null, Settings.AeriesConnectionString(school_code));
                    DataTable td = AccessHelper.GetDataTable(string.Format(teacher_sql, school_code), null, Settings.AeriesConnectionString(school_code));
                    sd.PrimaryKey = new DataColumn[] { sd.Columns["ID"] };

                    // When a school has no staff rows, its teacher rows are not examined at all
                    // and add nothing.
                    if (sd != null && sd.Rows.Count >= 1)
                    {
                        foreach (DataRow lrow in td.Rows)
                        {
                            List<int> ids = new List<int>();
                            // A DBNull ID becomes 0 and is then dropped by the > 0 test. For
                            // ID=12, ID2=null and ID3=40, ids becomes [12, 40].
                            int tmpid = Convert.ToInt32(Convert.IsDBNull(lrow["ID"]) ? 0 : lrow["ID"]);
                            if (tmpid > 0)
                                ids.Add(tmpid);
                            tmpid = Convert.ToInt32(Convert.IsDBNull(lrow["ID2"]) ? 0 : lrow["ID2"]);
                            if (tmpid > 0)
                                ids.Add(tmpid);
                            tmpid = Convert.ToInt32(Convert.IsDBNull(lrow["ID3"]) ? 0 : lrow["ID3"]);
                            if (tmpid > 0)
                                ids.Add(tmpid);
                            if (ids.Count > 0)
                            {
                                foreach (int id in ids)
                                {
                                    // The same ID can occur twice in one teacher row. For ids [12,
                                    // 12], the first pass adds user 12, and the second finds it
                                    // here and leaves new_row null.
                                    DataRow[] dup_rows = combined_data.Select("UserId = '" + id.ToString() + "'");
                                    DataRow new_row = null;
                                    if (dup_rows == null || dup_rows.Length < 1)
                                    {
                                        // When no staff row has this ID, new_row stays null and
                                        // the teacher reference is silently dropped, so only staff
                                        // referenced from a teacher row ever become users.
                                        DataRow[] rows = sd.Select("ID = " + id.ToString());
                                        if (rows != null && rows.Length > 0)
                                        {
                                            new_row = combined_data.NewRow();
                                            new_row["UserId"] = id.ToString();
                                            // ToString on a DBNull field gives an empty string, so
                                            // the text columns hold "" rather than DBNull for
                                            // missing values.
                                            new_row["FirstName"] = rows[0]["FN"].ToString();
                                            new_row["LastName"] = rows[0]["LN"].ToString();
                                            new_row["MiddleName"] = rows[0]["MN"].ToString();
                                            // Dates keep DBNull instead of a default date, so
                                            // ProcessUsers can turn a missing date into null.
                                            new_row["BirthDate"] = rows[0]["BD"] != DBNull.Value ? (object)Convert.ToDateTime(rows[0]["BD"]) : DBNull.Value;
                                            new_row["Gender"] = rows[0]["SX"].ToString();
                                            new_row["EmailAddress"] = rows[0]["EM"].ToString();
                                            new_row["StateId"] = rows[0]["SID"].ToString();
                                            new_row["FormerFirstName"] = rows[0]["FNP"].ToString();
                                            new_row["FormerMiddleName"] = rows[0]["MNP"].ToString();
                                            new_row["FormerLastName"] = rows[0]["LNP"].ToString();
                                            new_row["PrimaryRace"] = rows[0]["RC1"].ToString();
                                            new_row["UserIsHispanic"] = rows[0]["ETH"].ToString();
                                            new_row["Address"] = rows[0]["AD"].ToString();
                                            new_row["City"] = rows[0]["CY"].ToString();
                                            new_row["State"] = rows[0]["ST"].ToString();
                                            new_row["Zip"] = rows[0]["ZC"].ToString();
                                            new_row["JobTitle"] = rows[0]["TI"].ToString();
                                            new_row["EducationLevel"] = rows[0]["EL"].ToString();
                                            new_row["HireDate"] = rows[0]["HD"] != DBNull.Value ? (object)Convert.ToDateTime(rows[0]["HD"]) : DBNull.Value;
                                            new_row["ExitDate"] = rows[0]["LD"] != DBNull.Value ? (object)Convert.ToDateTime(rows[0]["LD"]) : DBNull.Value;
                                            // Because Active is a string column in this table, the
                                            // value is stored as its text "True", and
                                            // Convert.ToBoolean in ProcessUsers reads it back as
                                            // true.
                                            new_row["Active"] = true;
                                        }
                                    }
                                    if (new_row != null)
                                        combined_data.Rows.Add(new_row);
                                }
                            }

                        }
                    }
                }
            }

            // Rows were added in teacher-row order across the schools, and ProcessUsers keeps that
            // order in the list it returns.
            return ProcessUsers(combined_data);
        }

        /// <summary>
        /// Same merge as GetAeriesUsers, but against a single SQL Server database holding all
        /// schools. Rows flagged with DEL other than 0 are left out.
        /// </summary>
        public static List<User> GetAeriesCSUsers()
        {
            DataTable combined_data = new DataTable();
            combined_data.Columns.Add(new DataColumn("UserId", typeof(string)));
            combined_data.Columns.Add(new DataColumn("StateId", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FirstName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("LastName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("MiddleName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("BirthDate", typeof(DateTime)));
            combined_data.Columns.Add(new DataColumn("Gender", typeof(string)));
            combined_data.Columns.Add(new DataColumn("EmailAddress", typeof(string)));
            combined_data.Columns.Add(new DataColumn("StateUserOrEmployeeID", typeof(string)));
            combined_data.Columns.Add(new DataColumn("NameSuffix", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FormerFirstName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FormerMiddleName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("FormerLastName", typeof(string)));
            combined_data.Columns.Add(new DataColumn("PrimaryRace", typeof(string)));
            combined_data.Columns.Add(new DataColumn("UserIsHispanic", typeof(string)));
            combined_data.Columns.Add(new DataColumn("Address", typeof(string)));
            combined_data.Columns.Add(new DataColumn("City", typeof(string)));
            combined_data.Columns.Add(new DataColumn("State", typeof(string)));
            combined_data.Columns.Add(new DataColumn("Zip", typeof(string)));
            combined_data.Columns.Add(new DataColumn("JobTitle", typeof(string)));
            combined_data.Columns.Add(new DataColumn("EducationLevel", typeof(string)));
            combined_data.Columns.Add(new DataColumn("HireDate", typeof(DateTime)));
            combined_data.Columns.Add(new DataColumn("ExitDate", typeof(DateTime)));
            // Active is a bool column here, and Convert.ToBoolean in ProcessUsers accepts both
            // this and the string form used by the Access path.
            combined_data.Columns.Add(new DataColumn("Active", typeof(bool)));
            combined_data.PrimaryKey = new DataColumn[] { combined_data.Columns["UserId"] };

            int[] school_codes = Settings.AeriesSchoolCodes;

            StringBuilder teacher_sql = new StringBuilder();
            // Both queries filter on DEL = 0, so teacher or staff rows whose DEL is not 0 never
            // produce users.
            teacher_sql.Append("SELECT DISTINCT [SC], [TN], [TE], [TF], [TLN], [ID], [ID2], [ID3] FROM [TCH] WHERE [DEL] = 0");
            // The prefix is empty before the first accepted code and a comma after it. Codes {0,
            // 5, 12} give " AND [SC] IN (5,12)".
            string prefix = "";
            teacher_sql.Append(" AND [SC] IN (");
            foreach (int school_code in school_codes)
            {
                if (school_code > 0)
                {
                    teacher_sql.Append(prefix + school_code.ToString());
                    prefix = ",";
                }
            }
            teacher_sql.Append(")");

            string staff_sql = "SELECT DISTINCT [ID], [FN], [LN], [MN], [SX], [BD], [EM], [SID], [LNP], [FNP], [MNP], [RC1], [ETH], [AD], [CY], [ST], [ZC], [TI], [EL], [HD], [LD], [TG] FROM [STF] WHERE [DEL] = 0";
            // One connection string serves every school, so staff IDs are matched against a single
            // STF table rather than one per school.
            DataTable td = SQLServerHelper.GetDataTable(teacher_sql.ToString(), null, Settings.AeriesCSConnectionString);
            DataTable sd = SQLServerHelper.GetDataTable(staff_sql, null, Settings.AeriesCSConnectionString);
            sd.PrimaryKey = new DataColumn[] { sd.Columns["ID"] };

            // With no staff rows at all, no teacher row is examined, and an empty list is
            // returned.
            if (sd != null && sd.Rows.Count >= 1)
            {
                foreach (DataRow lrow in td.Rows)
                {
                    List<int> ids = new List<int>();
                    // DBNull IDs become 0 and are skipped, as on the Access path.
                    int tmpid = Convert.ToInt32(Convert.IsDBNull(lrow["ID"]) ? 0 : lrow["ID"]);
                    if (tmpid > 0)
                        ids.Add(tmpid);
                    tmpid = Convert.ToInt32(Convert.IsDBNull(lrow["ID2"]) ? 0 : lrow["ID2"]);
                    if (tmpid > 0)
                        ids.Add(tmpid);
                    tmpid = Convert.ToInt32(Convert.IsDBNull(lrow["ID3"]) ? 0 : lrow["ID3"]);
                    if (tmpid > 0)
                        ids.Add(tmpid);
                    if (ids.Count > 0)
                    {
                        foreach (int id in ids)
                        {
                            // Duplicate check against rows already merged. It keeps the first
                            // staff row found for an ID and avoids the primary-key exception on
                            // Rows.Add.
                            DataRow[] dup_rows = combined_data.Select("UserId = '" + id.ToString() + "'");
                            DataRow new_row = null;
                            if (dup_rows == null || dup_rows.Length < 1)
                            {
                                // Lookup on the staff table by numeric ID. With no match, the ID
                                // is dropped.
                                DataRow[] rows = sd.Select("ID = " + id.ToString());
                                if (rows != null && rows.Length > 0)
                                {
                                    new_row = combined_data.NewRow();
                                    new_row["UserId"] = id.ToString();
                                    new_row["FirstName"] = rows[0]["FN"].ToString();
                                    new_row["LastName"] = rows[0]["LN"].ToString();
                                    new_row["MiddleName"] = rows[0]["MN"].ToString();
                                    // Missing dates stay DBNull so they become null in
                                    // ProcessUsers.
                                    new_row["BirthDate"] = rows[0]["BD"] != DBNull.Value ? (object)Convert.ToDateTime(rows[0]["BD"]) : DBNull.Value;
                                    new_row["Gender"] = rows[0]["SX"].ToString();
                                    new_row["EmailAddress"] = rows[0]["EM"].ToString();
                                    new_row["StateId"] = rows[0]["SID"].ToString();
                                    new_row["FormerFirstName"] = rows[0]["FNP"].ToString();
                                    new_row["FormerMiddleName"] = rows[0]["MNP"].ToString();
                                    new_row["FormerLastName"] = rows[0]["LNP"].ToString();
                                    new_row["PrimaryRace"] = rows[0]["RC1"].ToString();
                                    new_row["UserIsHispanic"] = rows[0]["ETH"].ToString();
                                    new_row["Address"] = rows[0]["AD"].ToString();
                                    new_row["City"] = rows[0]["CY"].ToString();
                                    new_row["State"] = rows[0]["ST"].ToString();
                                    new_row["Zip"] = rows[0]["ZC"].ToString();
                                    new_row["JobTitle"] = rows[0]["TI"].ToString();
                                    new_row["EducationLevel"] = rows[0]["EL"].ToString();
                                    new_row["HireDate"] = rows[0]["HD"] != DBNull.Value ? (object)Convert.ToDateTime(rows[0]["HD"]) : DBNull.Value;
                                    new_row["ExitDate"] = rows[0]["LD"] != DBNull.Value ? (object)Convert.ToDateTime(rows[0]["LD"]) : DBNull.Value;
                                    // The column is typed bool here, so the value is stored as a
                                    // real boolean.
                                    new_row["Active"] = true;
                                }
                            }
                            if (new_row != null)
                                combined_data.Rows.Add(new_row);
                        }
                    }

                }
            }
            return ProcessUsers(combined_data);
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows. The row's
        /// UserId, StateId, LastName, FirstName, MiddleName, BirthDate, Gender, EmailAddress,
        /// FormerFirstName, FormerMiddleName, FormerLastName, PrimaryRace, UserIsHispanic, Address,
        /// City, State, Zip, JobTitle, EducationLevel, HireDate, ExitDate and Active columns are
        /// read by name.
        /// </summary>
        internal static List<User> ProcessUsers(DataTable data)
        {
            if (data == null)
                return null;
            // The setting is read once and applies to every row of this call.
            bool use_state_id = Settings.UseStateEducatorID;
            List<User> users = new List<User>();
            foreach (DataRow row in data.Rows)
            {
                User user = new User();
                // When the setting is on, the state ID becomes the UserID. A staff row with an
                // empty SID then gets an empty UserID, even though its local UserId was unique.
                user.UserID = use_state_id ? row["StateId"].ToString() : row["UserId"].ToString();
                user.LastName = row["LastName"].ToString();
                user.FirstName = row["FirstName"].ToString();
                user.MiddleName = row["MiddleName"].ToString();
                user.BirthDate = row["BirthDate"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["BirthDate"]);
                user.Gender = row["Gender"].ToString();
                user.EMailAddress = row["EmailAddress"].ToString();
                // This field is filled from StateId whatever the setting, so with the setting on
                // it equals UserID.
                user.StateUserOrEmployeeID = row["StateId"].ToString();
                user.FormerFirstName = row["FormerFirstName"].ToString();
                user.FormerMiddleName = row["FormerMiddleName"].ToString();
                user.FormerLastName = row["FormerLastName"].ToString();
                user.PrimaryRace = row["PrimaryRace"].ToString();
                // Case-insensitive match on "Y": both "Y" and "y" give true, while "N", an empty
                // string (from DBNull) or any other text gives false.
                user.UserIsHispanic = string.Compare(row["UserIsHispanic"].ToString(), "Y", true) == 0 ? true : false;
                user.Address = row["Address"].ToString();
                user.City = row["City"].ToString();
                user.State = row["State"].ToString();
                user.Zip = row["Zip"].ToString();
                user.JobTitle = row["JobTitle"].ToString();
                user.EducationLevel = row["EducationLevel"].ToString();
                // DBNull maps to a null date; any other value is converted with
                // Convert.ToDateTime.
                user.HireDate = row["HireDate"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["HireDate"]);
                user.ExitDate = row["ExitDate"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(row["ExitDate"]);
                // Works for both loaders: the bool column on the SQL Server path and the "True"
                // string on the Access path both convert to true.
                user.Active = Convert.ToBoolean(row["Active"]);
                users.Add(user);
            }
            return users;
        }
    }
}
