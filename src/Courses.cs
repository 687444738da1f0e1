/*
 * Loads course rows from an Aeries database and turns them into Course objects. GetCourses picks
 * the loader from Settings.AeriesType. The AeriesType.Aeries path queries one database per school
 * and merges the rows into a hand-built DataTable; every other type reads one SQL Server database
 * in a single query. Both loaders add a DC_DESC column from a COD lookup and fill SC with school
 * codes. Both then hand the table to ProcessCourses, which reads columns by these names.
 */
using System.Data;
using System.Linq;

namespace AeriesExtract.Data
{
    public class Courses
    {
        public static System.Collections.Generic.List<Course> GetCourses()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                return GetAeriesCourses();
            }
            return GetAeriesCSCourses();
        }
        public static System.Collections.Generic.List<Course> GetAeriesCourses()
        {
            // string.Format replaces the {0} placeholder with the school code, so each row carries
            // the school it came from in SC.
            string courseSQL = "SELECT [CN], [CO], [LO], [HI], [DC], '{0}' AS [SC], [TG], [E1], [NA], [CP], [CR], [MC], [CL], [NCC], [CA1], [E1] FROM [CRS]";

            // The merge table is defined by hand because rows from several per-school tables are
            // combined into it. DC_DESC has no source column and is filled from the COD lookup.
            DataTable data = new DataTable();
            data.Columns.Add("CN", typeof(string));
            data.Columns.Add("CO", typeof(string));
            data.Columns.Add("LO", typeof(string));
            data.Columns.Add("HI", typeof(string));
            data.Columns.Add("DC", typeof(string));
            data.Columns.Add("DC_DESC", typeof(string));
            data.Columns.Add("SC", typeof(string));
            data.Columns.Add("TG", typeof(string));
            data.Columns.Add("E1", typeof(string));
            data.Columns.Add("NA", typeof(string));
            data.Columns.Add("CP", typeof(string));
            data.Columns.Add("CR", typeof(string));
            data.Columns.Add("MC", typeof(string));
            data.Columns.Add("CL", typeof(string));
            data.Columns.Add("NCC", typeof(string));
            data.Columns.Add("CA1", typeof(string));

            // SC grows as schools are appended, for example "1,2,7", so it is made writable and
            // given room for up to 512 characters.
            data.Columns["SC"].ReadOnly = false;
            data.Columns["SC"].MaxLength = 512;
            foreach (int school in Settings.AeriesSchoolCodes)
            {
                var connectString = Settings.AeriesConnectionString(school);
                var table = AccessHelper.GetDataTable(string.Format(courseSQL, school), null, connectString);
                // Descriptions are read from each school's own database, so a DC code is described
                // by the school whose row is being added.
                var courseDesc = AccessHelper.GetDataTable("SELECT [CD], [DE] FROM [COD] WHERE [TC] = 'CRS' AND [FC] = 'DC'", null, connectString);
                foreach (DataRow row in table.Rows)
                {
                    // Apostrophes are doubled so that a CN value containing one still forms a
                    // valid DataTable filter expression.
                    DataRow[] foundRows = data.Select("CN = '" + row["CN"].ToString().Replace("'", "''") + "'");
                    if (foundRows != null && foundRows.Length > 0)
                    {
                        // Only the first match is compared. The same CN and the same CO, ignoring
                        // case and surrounding spaces, is treated as one course at another school,
                        // so only the school code is appended. A course seen first at school 1 and
                        // then at school 2 ends with SC "1,2".
                        if (string.Compare(foundRows[0]["CN"].ToString().Trim(), row["CN"].ToString().Trim(), true) == 0 &&
                            string.Compare(foundRows[0]["CO"].ToString().Trim(), row["CO"].ToString().Trim(), true) == 0)
                        {
                            foundRows[0]["SC"] = foundRows[0]["SC"] + "," + row["SC"].ToString();
                        }
                        else
                        {
                            // The same CN with a different CO is kept as a separate row whose CN
                            // gets the school as a suffix: CN 1234 from school 5 becomes "1234_5".
                            // Later schools are still matched against the unsuffixed row.
                            var newrow = data.NewRow();
                            newrow["CN"] = row["CN"].ToString() + "_" + school.ToString();
                            newrow["CO"] = row["CO"].ToString();
                            newrow["LO"] = row["LO"].ToString();
                            newrow["HI"] = row["HI"].ToString();
                            newrow["DC"] = row["DC"].ToString();
                            // SingleOrDefault gives null when no COD row has this DC code and
                            // throws if more than one does.
                            newrow["DC_DESC"] = (courseDesc.AsEnumerable().Where(c => c["CD"].ToString() == row["DC"].ToString())
                                .Select((c) => { return c["DE"].ToString(); })).SingleOrDefault();
                            newrow["SC"] = row["SC"].ToString();
                            newrow["TG"] = row["TG"].ToString();
                            newrow["E1"] = row["E1"].ToString();
                            newrow["NA"] = row["NA"].ToString();
                            newrow["CP"] = row["CP"].ToString();
                            newrow["CR"] = row["CR"].ToString();
                            newrow["MC"] = row["MC"].ToString();
                            newrow["CL"] = row["CL"].ToString();
                            newrow["NCC"] = row["NCC"].ToString();
                            newrow["CA1"] = row["CA1"].ToString();
                            data.Rows.Add(newrow);
                        }
                    }
                    else
                    {
                        var newrow = data.NewRow();
                        newrow["CN"] = row["CN"].ToString();
                        newrow["CO"] = row["CO"].ToString();
                        newrow["LO"] = row["LO"].ToString();
                        newrow["HI"] = row["HI"].ToString();
                        newrow["DC"] = row["DC"].ToString();
                        newrow["DC_DESC"] = (courseDesc.AsEnumerable().Where(c => c["CD"].ToString() == row["DC"].ToString())
                                .Select((c) => { return c["DE"].ToString(); })).SingleOrDefault();
                        newrow["SC"] = row["SC"].ToString();
                        newrow["TG"] = row["TG"].ToString();
                        newrow["E1"] = row["E1"].ToString();
                        newrow["NA"] = row["NA"].ToString();
                        newrow["CP"] = row["CP"].ToString();
                        newrow["CR"] = row["CR"].ToString();
                        newrow["MC"] = row["MC"].ToString();
                        newrow["CL"] = row["CL"].ToString();
                        newrow["NCC"] = row["NCC"].ToString();
                        newrow["CA1"] = row["CA1"].ToString();
                        data.Rows.Add(newrow);
                    }
                }
            }

            return ProcessCourses(data);
        }
        public static System.Collections.Generic.List<Course> GetAeriesCSCourses()
        {
            System.Text.StringBuilder courseSQL = new System.Text.StringBuilder();
            // The empty SC is a placeholder that is overwritten below, and only rows whose DEL is
            // 0 are read.
            courseSQL.Append("SELECT [CN], [CO], [LO], [HI], [DC], '' AS [SC], [TG], [NA], [CP], [CR], [MC], [CL], [NCC], [CA1], [E1] FROM [CRS] WHERE [DEL] = 0");

            int[] schools = Settings.AeriesSchoolCodes;
            System.Text.StringBuilder schoolList = new System.Text.StringBuilder();
            string delimiter = "";
            // Builds a comma list of the configured schools, so codes 3, 5 and 9 give "3,5,9". The
            // delimiter is empty before the first code, so there is no leading comma.
            foreach (int school in schools)
            {
                schoolList.Append(delimiter + school.ToString());
                delimiter = ",";
            }

            DataTable data = SQLServerHelper.GetDataTable(courseSQL.ToString(), null, Settings.AeriesCSConnectionString);
            data.Columns.Add("DC_DESC", typeof(string));
            // SC comes straight from the query result, so it is made writable and widened before
            // the school list is written into it.
            data.Columns["SC"].ReadOnly = false;
            data.Columns["SC"].MaxLength = 512;
            // Descriptions come only from COD rows with SC = 0, and every course shares this one
            // list.
            DataTable courseDesc = SQLServerHelper.GetDataTable("SELECT [CD], [DE] FROM [COD] WHERE [TC] = 'CRS' AND [FC] = 'DC' AND [DEL] = 0 AND [SC] = 0", null, Settings.AeriesCSConnectionString);
            foreach (DataRow row in data.Rows)
            {
                // Every course gets the same list of all configured schools; this loader does not
                // record which school offers which course.
                row["SC"] = schoolList.ToString();
                row["DC_DESC"] = (courseDesc.AsEnumerable().Where(c => c["CD"].ToString() == row["DC"].ToString()).Select((c) => { return c["DE"].ToString(); })).SingleOrDefault();
            }
            data.AcceptChanges();

            return ProcessCourses(data);
        }

        internal static System.Collections.Generic.List<Course> ProcessCourses(DataTable data)
        {
            // A null table gives a null list, while a table with no rows gives an empty list.
            if (data == null)
            {
                return null;
            }

            System.Collections.Generic.List<Course> courseList = new System.Collections.Generic.List<Course>();
            foreach (DataRow row in data.Rows)
            {
                Course course = new Course();
                course.CourseID = row["CN"].ToString();
                course.FullName = row["CO"].ToString();
                course.ShortName = "";
                course.DepartmentName = row["DC_DESC"].ToString();
                // LO and HI must convert to integers. Convert.ToInt32 throws on an empty string or
                // on DBNull, and the classic loader stores these values as text.
                course.LowGradeLevel = AlmeVik.ConvertAeriesGrade(System.Convert.ToInt32(row["LO"]));
                course.HighGradeLevel = AlmeVik.ConvertAeriesGrade(System.Convert.ToInt32(row["HI"]));
                course.SiteList = row["SC"].ToString();
                // A TG that is blank after trimming means the course is active; any other value
                // marks it inactive.
                course.Active = row["TG"].ToString().Trim() == string.Empty;
                course.AGCodes = row["E1"].ToString();
                // The checks run in order and the first match wins: CL "30" gives AP, else NA "H"
                // gives H, else CP "P" gives CP, else the result is empty. A row with CL "30" and
                // NA "H" is therefore weighted AP.
                course.CourseWeight = row["CL"].ToString() == "30" ? "AP" : row["NA"].ToString() == "H" ? "H" : row["CP"].ToString() == "P" ? "CP" : "";
                course.CourseDescription = string.Empty;
                course.CreditsPossible = row["CR"].ToString();
                course.MaxCredit = row["MC"].ToString();
                // SpecialEd is also read from CL, so CL "36" sets it while the weight falls
                // through to the NA and CP checks.
                course.SpecialEd = row["CL"].ToString() == "36";
                course.InterventionClass = false;
                course.NCLBInstLvl = row["NCC"].ToString();
                course.CourseContent = row["CA1"].ToString();
                course.TechPrep = false;
                // VariableCreditClass, MaxCapacity, EducationService, InstructionalStrategy,
                // ProgramFundingSource and CTEFundingProvider are not set here, so they stay null
                // and come out as empty columns in Course.ToString.
                courseList.Add(course);
            }

            return courseList;
        }
    }
}
