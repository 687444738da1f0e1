/*
 * Holds one course as exported and renders it as a single tab-separated line.
 * Courses.ProcessCourses fills the properties from a query result. ToString writes all 24
 * properties in declaration order, separated by tabs, with no trailing tab.
 */
namespace AeriesExtract.Data
{
    public class Course
    {
        public string CourseID { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string DepartmentName { get; set; }
        public int LowGradeLevel { get; set; }
        public int HighGradeLevel { get; set; }
        /// <summary>
        /// A comma-separated list of school codes, such as "3,5", taken from the SC column that
        /// Courses builds, so one column can carry several schools.
        /// </summary>
        public string SiteList { get; set; }
        public bool Active { get; set; }
        public string AGCodes { get; set; }
        public string CourseWeight { get; set; }
        public string CourseDescription { get; set; }
        public string CreditsPossible { get; set; }
        public string VariableCreditClass { get; set; }
        public string MaxCredit { get; set; }
        public bool SpecialEd { get; set; }
        public string MaxCapacity { get; set; }
        public bool InterventionClass { get; set; }
        public string NCLBInstLvl { get; set; }
        public string CourseContent { get; set; }
        public string EducationService { get; set; }
        public string InstructionalStrategy { get; set; }
        public string ProgramFundingSource { get; set; }
        public string CTEFundingProvider { get; set; }
        public bool TechPrep { get; set; }

        /// <summary>
        /// Column position is fixed by the order of these appends, so inserting a field shifts
        /// every later column. A null string property concatenates as nothing, which leaves an
        /// empty column, so the line keeps its 24 columns either way.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder line = new System.Text.StringBuilder();
            line.Append(CourseID);
            line.Append("\t" + FullName);
            line.Append("\t" + ShortName);
            line.Append("\t" + DepartmentName);
            line.Append("\t" + LowGradeLevel.ToString());
            line.Append("\t" + HighGradeLevel.ToString());
            line.Append("\t" + SiteList);
            // Booleans are written as 1 or 0, not True or False, and the same holds for SpecialEd,
            // InterventionClass and TechPrep.
            line.Append("\t" + (Active ? "1" : "0"));
            line.Append("\t" + AGCodes);
            line.Append("\t" + CourseWeight);
            line.Append("\t" + CourseDescription);
            line.Append("\t" + CreditsPossible);
            line.Append("\t" + VariableCreditClass);
            line.Append("\t" + MaxCredit);
            line.Append("\t" + (SpecialEd ? "1" : "0"));
            line.Append("\t" + MaxCapacity);
            line.Append("\t" + (InterventionClass ? "1" : "0"));
            line.Append("\t" + NCLBInstLvl);
            line.Append("\t" + CourseContent);
            line.Append("\t" + EducationService);
            line.Append("\t" + InstructionalStrategy);
            line.Append("\t" + ProgramFundingSource);
            line.Append("\t" + CTEFundingProvider);
            line.Append("\t" + (TechPrep ? "1" : "0"));
            return line.ToString();
        }
    }
}
