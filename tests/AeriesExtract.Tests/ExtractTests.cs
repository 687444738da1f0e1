/*
 * Holds the extract checks that both data modes share. Each subclass supplies one cached run with
 * every Include-* key on and says through AccessMode which sample it reads, and the few expected
 * values that differ between modes are chosen from that flag. Most tests read tab-split output
 * files from that run and pick rows with Row, which also fails the test when the leading fields
 * match no row or more than one. Two tests need other settings, so each starts a run of its own
 * with every extract off except those under test, and with AeriesType chosen from AccessMode.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace AeriesExtract.Tests
{
    /// <summary>
    /// The extracts both modes write, each checked against the sample rows in stubs/data. One run
    /// of the program per mode, with every Include-* key on, serves all the tests of that mode.
    /// </summary>
    public abstract class ExtractTests
    {
        protected abstract ExtractRun Run { get; }

        protected abstract bool AccessMode { get; }

        /// <summary>
        /// The one row of the file whose leading fields are the given values.
        /// </summary>
        protected string[] Row(string file, params string[] start)
        {
            // Single fails the test when no row, or more than one, starts with these values, so
            // callers pass as many leading fields as it takes to single out one row;
            // Row("courses.txt", "3000") compares field 0 only.
            return Run.Rows(file).Single(row => row.Take(start.Length).SequenceEqual(start));
        }

        [Fact]
        public void SitesListTheDistrictAndBothSchools()
        {
            string[][] rows = Run.Rows("sites.txt");

            // Rows come district first, then school 1 and school 2, with the site code in column
            // 0.
            Assert.Equal(new[] { "9999999", "1", "2" }, rows.Select(row => row[0]));
            // CDS code from CC + DC + SC, LOC.LO 9 and HI 12 as grades 10 and 13, type HighSchool.
            Assert.Equal(new[] { "33672153331234", "10", "13", "1" }, rows[1].Skip(2).Take(4));
            // Column 5 is the site type, 1 for the high school checked above; the district row
            // gives 0 and school 2 gives 2.
            Assert.Equal(new[] { "0", "2" }, new[] { rows[0][5], rows[2][5] });
            Assert.Contains("Site extract complete.", Run.Output);
        }

        [Fact]
        public void TermsNameEachSchoolsTermsAndNumberThemUniquely()
        {
            string[][] school1 = Run.Rows("terms.txt").Where(row => row[0] == "1").ToArray();

            // Access mode names the quarter terms Z1 to Z4 and the other mode Q1 to Q4; the
            // semester and year codes are the same in both.
            string quarter = AccessMode ? "Z" : "Q";
            Assert.Equal(new[] { quarter + "1", quarter + "2", quarter + "3", quarter + "4", "S1", "S2", "FY" }, school1.Select(row => row[1]));
            // Index 6 is FY, the seventh term in the order just checked; its dates match the
            // enrollment and roster dates asserted below.
            Assert.Equal("1\tFY\t7\t2026-08-17\t2027-06-04\t0\t0\t2026-2027\t202600189", string.Join("\t", school1[6]));
            // The elementary school keeps its year term only.
            Assert.Equal(new[] { "FY" }, Run.Rows("terms.txt").Where(row => row[0] == "2").Select(row => row[1]));
        }

        [Fact]
        public void CoursesCarryDepartmentWeightAndSites()
        {
            Assert.Equal(new[] { "Social Science", "12", "12" }, Row("courses.txt", "3000").Skip(3).Take(3));
            Assert.Equal(new[] { "CP", "H", "AP" }, new[] { "1000", "2000", "3000" }.Select(course => Row("courses.txt", course)[9]));
            Assert.Equal("1", Row("courses.txt", "4000")[14]);
            Assert.Equal("0", Row("courses.txt", "5000")[7]);
            // Field 6 joins the site codes with commas, so a course given at both schools reads
            // 1,2.
            Assert.Equal("1,2", Row("courses.txt", "9000")[6]);
            // The modes differ here: in Access mode course 1000 at school 2 has a row of its own,
            // keyed 1000_2 and with another title, while the other mode lists 1000 once with both
            // sites.
            if (AccessMode)
                Assert.Equal(new[] { "1000_2", "Reading Intervention" }, Row("courses.txt", "1000_2").Take(2));
            else
                Assert.Equal("1,2", Row("courses.txt", "1000")[6]);
        }

        [Fact]
        public void StudentsAreListedOnceEachWithTheirDemographics()
        {
            Assert.Equal(new[] { "1001", "1002", "2001", "2002" }, Run.Rows("studemo.txt").Select(row => row[0]));
            string[] maria = Row("studemo.txt", "1001");
            Assert.Equal(new[] { "Garcia", "Maria", "Elena", "2010-03-14", "F" }, maria.Skip(2).Take(5));
            // LF 3 through LangFluencyXREF.
            Assert.Equal("EL", maria[13]);
            string[] daniel = Row("studemo.txt", "1002");
            Assert.Equal(new[] { "RFEP", "2022-05-16" }, daniel.Skip(13).Take(2));
            Assert.Contains("5.5", daniel);
            Assert.Equal("2027", daniel.Last());
        }

        [Fact]
        public void EnrollmentListsEachEnrollmentOfTheYear()
        {
            // Six lines in all; student 1002 has exactly one, since Row finds it by the ID alone.
            Assert.Equal(6, Run.Lines("enrollment.txt").Length);
            Assert.Equal("1234567891\tNguyen\tDaniel\tMinh\t2009-11-02\t1\t2026-08-17\t\t12\t2026-2027\t\tA\t\t1", string.Join("\t", Row("enrollment.txt", "1002").Skip(1)));
            // Eight leading fields, ending in the start date, are needed to pick this row of 2002;
            // its end date 2026-09-04 matches the span of teacher 601 in the roster test below.
            Assert.Equal(new[] { "2026-08-17", "2026-09-04", "1", "2026-2027", "", "", "110", "1" }, Row("enrollment.txt", "2002", "2234567891", "Johnson", "Ethan", "", "2020-09-09", "2", "2026-08-17").Skip(7));
        }

        [Fact]
        public void BeforeTheFirstDayEnrollmentsAndRostersComeFromTheStudentsSchedules()
        {
            // Every extract is off but the two under test, and the first day lies far ahead, so
            // the run takes place before school starts.
            Dictionary<string, string> settings = ExtractRun.AllExtracts(false);
            settings["AeriesType"] = AccessMode ? "Aeries" : "AeriesCS";
            settings["SchoolStartDate"] = "2099-08-17";
            settings["Include-Enrollments"] = "true";
            settings["Include-Rosters"] = "true";

            ExtractRun run = new ExtractRun(settings);

            // Every student is enrolled from the first day on, with no end.
            Assert.Equal(new[] { "1001", "1002", "2001", "2002", "2003" }, run.Rows("enrollment.txt").Select(row => row[0]));
            // Fields 7 and 8 joined with a tab: every row starts on the configured 2099-08-17 and
            // has an empty end.
            Assert.Equal(new[] { "2099-08-17\t" }, run.Rows("enrollment.txt").Select(row => row[7] + "\t" + row[8]).Distinct());
            // The secondary school's sections come from SEC, the elementary teacher from STU.CU.
            Assert.Equal(new[] { "1\t1\t1000\t501\t2099-08-17\t" }, run.Rows("roster.txt").Where(row => row[0] == "1001").Select(row => string.Join("\t", row.Skip(6).Take(6))));
            // Column 9 is the teacher; 2002 gets 602 then 503, and the 601 whose span ended
            // 2026-09-04 in the shared run does not appear.
            Assert.Equal(new[] { "602", "503" }, run.Rows("roster.txt").Where(row => row[0] == "2002").Select(row => row[9]));
        }

        [Fact]
        public void UsersAreTheStaffLinkedFromTeachers()
        {
            // Five staff in ID order, the same IDs that the schedule and roster tests show as
            // teachers.
            Assert.Equal(new[] { "501", "502", "503", "601", "602" }, Run.Rows("users.txt").Select(row => row[0]));
            Assert.Equal(new[] { "501", "Anderson", "Karen", "L", "1980-04-12", "F", "kanderson@rusd.example.org" }, Row("users.txt", "501").Take(7));
            Assert.Equal(new[] { "2005-08-15", "", "1" }, Row("users.txt", "501").Skip(22));
            Assert.Equal("1", Row("users.txt", "602")[15]);
        }

        [Fact]
        public void MasterScheduleGivesEachTeacherOfASectionALine()
        {
            // A section with two teachers takes two lines, so five leading fields, through teacher
            // 503 in field 4, are needed to single out one of them.
            Assert.Equal(6, Run.Lines("mastschd.txt").Length);
            Assert.Equal("1\tF\t2000\t503\t2\t2026-2027\t204\t1\t202600170\t0", string.Join("\t", Row("mastschd.txt", "2", "1", "F", "2000", "503").Skip(1).Take(10)));
        }

        [Fact]
        public void RostersPlaceStudentsWithTheirTeachers()
        {
            // Columns 8 to 11 are course, teacher, start and end; 1001 has course 2000 twice, once
            // for each teacher of its section, both ending 2026-12-18. For 2002, columns 6 and 8
            // are empty and column 7 is school 2; 601 runs to 2026-09-04, then 602 and 503 start
            // on 2026-09-08 with no end.
            Assert.Equal(new[] { "1000\t501\t2026-08-17\t2027-06-04", "2000\t502\t2026-08-17\t2026-12-18", "2000\t503\t2026-08-17\t2026-12-18" },
                Run.Rows("roster.txt").Where(row => row[0] == "1001").Select(row => string.Join("\t", row.Skip(8).Take(4))));
            // The elementary school has no master schedule: teachers come from the enrollments.
            Assert.Equal(new[] { "\t2\t\t601\t2026-08-17\t2026-09-04", "\t2\t\t602\t2026-09-08\t", "\t2\t\t503\t2026-09-08\t" },
                Run.Rows("roster.txt").Where(row => row[0] == "2002").Select(row => string.Join("\t", row.Skip(6).Take(6))));
        }

        [Fact]
        public void StateEducatorIDsStandForTheStaffIDs()
        {
            // Only the extracts that print staff IDs are on, with state educator IDs switched on.
            Dictionary<string, string> settings = ExtractRun.AllExtracts(false);
            settings["AeriesType"] = AccessMode ? "Aeries" : "AeriesCS";
            settings["UseStateEducatorID"] = "true";
            foreach (string extract in new[] { "Users", "Terms", "Schedules", "Rosters" })
                settings["Include-" + extract] = "true";

            ExtractRun run = new ExtractRun(settings);

            // Each staff ID gives way to the sample's state educator ID, 501 to 1000501 and so on,
            // alike in users, master schedule column 4 and roster column 9.
            Assert.Equal(new[] { "1000501", "1000502", "1000503", "1000601", "1000602" }, run.Rows("users.txt").Select(row => row[0]));
            // Teacher 101 has no co-teacher, 102 has 503.
            Assert.Equal(new[] { "1000501", "1000502", "1000503", "1000501", "1000502", "1000503" }, run.Rows("mastschd.txt").Select(row => row[4]));
            Assert.Equal(new[] { "1000501", "1000502", "1000503" }, run.Rows("roster.txt").Where(row => row[0] == "1001").Select(row => row[9]));
            Assert.Contains("Done.", run.Output);
        }

        [Fact]
        public void ContactsComeFromTheContactTableAndTheStudentParentFields()
        {
            Assert.Equal(5, Run.Lines("contacts.txt").Length);
            // The primary contact has no address and takes the student's; phone types from COD.
            string[] rosa = Row("contacts.txt", "1001", "1234567890", "Garcia", "Maria", "Elena", "2010-03-14", "Garcia");
            // Fields 7 to 19 of Rosa's row: her first name, the student's address, two phone
            // numbers each followed by its type, then 1, 1 and the relation.
            Assert.Equal(new[] { "Rosa", "123 Elm St", "", "Riverside", "CA", "92501", "951-555-0101", "Cell Phone", "951-555-0102", "Guardian Phone", "1", "1", "Mother" }, rosa.Skip(7).Take(13));
            // Both contacts of 1001 share the first six fields, so field 6 tells them apart:
            // Garcia for Rosa, Lucia Ramos for the second.
            Assert.Equal("1", Row("contacts.txt", "1001", "1234567890", "Garcia", "Maria", "Elena", "2010-03-14", "Lucia Ramos")[25]);
            // The contact of 1002 holds the whole name in field 6 and leaves field 7 empty.
            Assert.Equal(new[] { "Thanh Nguyen", "", "456 Maple Dr", "", "Riverside" }, Row("contacts.txt", "1002").Skip(6).Take(5));
        }

        [Fact]
        public void TranscriptsNameTheTermSiteAndTransferSchool()
        {
            Assert.Equal(5, Run.Lines("transcripts.txt").Length);
            // The two transcript rows of 1002 name their terms in field 11.
            Assert.Equal(new[] { "Semester 1", "Semester 2" }, Run.Rows("transcripts.txt").Where(row => row[0] == "1002").Select(row => row[11]));
            // Site 987 has no LOC row: the current school stands in and CHI names the transfer site.
            string[] algebra = Row("transcripts.txt", "1001", "1234567890", "Garcia", "Maria", "Elena", "2010-03-14", "2050");
            Assert.Equal(new[] { "2024-2025", "1", "Riverside High School", "Year", "9", "B", "10", "10" }, algebra.Skip(8).Take(8));
            Assert.Equal("Lincoln Middle School", algebra[22]);
        }

        [Fact]
        public void ProgramsListCodesPlacementsAndMealEligibility()
        {
            // Each row is reduced to the student ID and field 6, the program code, kept in file
            // order; the codes of one student are not sorted, since 1002 gives 127, CSE_PL_400,
            // then 175.
            string[] programs = Run.Rows("programs.txt").Select(row => row[0] + " " + row[6]).ToArray();

            Assert.Equal(new[] { "1001 101", "1001 175", "1002 127", "1002 CSE_PL_400", "1002 175", "2001 175", "2001 127", "2002 122", "2002 CSE_PL_200" }, programs);
            // No dates at all: the program starts on the first day of school.
            Assert.Equal(new[] { "", "", "2026-08-17", "", "2026-2027" }, Row("programs.txt", "2002", "2234567891", "Johnson", "Ethan", "", "2020-09-09", "122").Skip(7));
        }

        [Fact]
        public void AttendanceFlagsFollowTheAbsenceType()
        {
            // Access mode writes nine flag lines and the other mode six. First allows more than
            // one T line, while Single requires exactly one X line.
            Assert.Equal(AccessMode ? 9 : 6, Run.Lines("attend_flags.txt").Length);
            Assert.Equal("T\tTardy\tFalse\tFalse\tFalse\tTrue\tFalse\tTrue\tFalse", Run.Lines("attend_flags.txt").First(line => line.StartsWith("T\t")));
            Assert.Equal("X\tSchool Activity\tTrue\tFalse\tFalse\tFalse\tFalse\tFalse\tFalse", Run.Lines("attend_flags.txt").Single(line => line.StartsWith("X\t")));
        }

        [Fact]
        public void AttendancePeriodsSpanEachMonth()
        {
            // Each period spans four school weeks: 2026-08-17 is a Monday and 2026-09-11 the
            // fourth Friday after it, and the next period starts the following Monday. School 1
            // has three periods and school 2 has two, each numbered from 1 in the last field.
            Assert.Equal(new[]
            {
                "1\t2026-08-17\t2026-09-11\t2026-2027\t1", "1\t2026-09-14\t2026-10-09\t2026-2027\t2", "1\t2026-10-12\t2026-11-06\t2026-2027\t3",
                "2\t2026-08-17\t2026-09-11\t2026-2027\t1", "2\t2026-09-14\t2026-10-09\t2026-2027\t2"
            }, Run.Lines("attend_pers.txt"));
        }

        [Fact]
        public void AttendanceHasPeriodMarksAndDailyMarksOfTheConfiguredSchools()
        {
            string[][] rows = Run.Rows("attendance.txt");

            // Nine marks from both schools, with the school in field 22.
            Assert.Equal(9, rows.Length);
            Assert.Equal(new[] { "1", "2" }, rows.Select(row => row[22]).Distinct());
            // Fields 6 to 8: a mark of 1001 carries period 2, course 2000 and code E, while 2001
            // at school 2 has a daily mark with period 0 and no course.
            Assert.Equal(new[] { "2", "2000", "E" }, rows.Single(row => row[0] == "1001" && row[16] == "2026-09-16").Skip(6).Take(3));
            Assert.Equal(new[] { "0", "", "I" }, rows.Single(row => row[0] == "2001" && row[16] == "2026-09-16").Skip(6).Take(3));
        }

        [Fact]
        public void LanguageListsEachEnglishLearnerRecord()
        {
            // Three English learner records, one each for 1001, 1002 and 2001; 2002 has none.
            Assert.Equal(new[] { "1001", "1002", "2001" }, Run.Rows("language.txt").Select(row => row[0]));
            Assert.Equal(new[] { "2015-09-10", "2022-05-16", "02" }, Row("language.txt", "1002").Skip(6).Take(3));
            // The console also logs each entry as it is written, and this line names 1002.
            Assert.Contains("Writing entry (1002) - 2...", Run.Output);
        }
    }
}
