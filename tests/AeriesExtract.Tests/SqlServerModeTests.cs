/*
 * Runs every extract once in SQL Server mode and checks the output files line by line and field by
 * field. The settings come from ExtractRun.AllExtracts(true) with AeriesType set to "AeriesCS".
 * The single run is shared by every test through the Run property, and AccessMode reports false to
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace AeriesExtract.Tests
{
    /// <summary>
    /// The extracts on the SQL Server-mode sample (stubs/data/aeriescs.sql), health, discipline and
    /// special ed included.
    /// </summary>
    public class SqlServerModeTests : ExtractTests
    {
        /// <summary>
        /// The Lazy is static, so the extract runs only on the first use of Run and each test reads
        /// the same output. The default Lazy mode also builds only one run if tests touch it at
        /// once.
        /// </summary>
        private static readonly Lazy<ExtractRun> CsRun = new Lazy<ExtractRun>(() =>
        {
            Dictionary<string, string> settings = ExtractRun.AllExtracts(true);
            // The AeriesType setting must be changed before the ExtractRun constructor is given
            // the dictionary.
            settings["AeriesType"] = "AeriesCS";
            return new ExtractRun(settings);
        });

        protected override ExtractRun Run
        {
            get { return CsRun.Value; }
        }

        protected override bool AccessMode
        {
            get { return false; }
        }

        [Fact]
        public void HealthTbHasOneLinePerTestSlot()
        {
            Assert.Equal(3, Run.Lines("health_tb.txt").Length);
            // Skip(6).Take(5) compares only fields at index 6 through 10 of the row keyed "2001".
            Assert.Equal(new[] { "Mantoux Skin Test", "2026-08-05", "2026-08-07", "12", "P" }, Row("health_tb.txt", "2001").Skip(6).Take(5));
            Assert.Contains("Done.", Run.Output);
        }

        [Fact]
        public void VaccinationsHaveOneLinePerDoseDate()
        {
            Assert.Equal(18, Run.Lines("health_vaccinations.txt").Length);
            // 2001's record has no Td date, so only 1001 has a TD line.
            Assert.Equal(new[] { "1001 2021-09-01" }, Run.Rows("health_vaccinations.txt").Where(row => row[6] == "TD").Select(row => row[0] + " " + row[7]));
            // The three Polio dates for 1001 must appear as three separate lines, in this order.
            Assert.Equal(new[] { "2010-05-14", "2010-07-14", "2011-01-10" }, Run.Rows("health_vaccinations.txt").Where(row => row[0] == "1001" && row[6] == "Polio").Select(row => row[7]));
        }

        [Fact]
        public void ImmunizationSummaryHasTheRequirementsAndWaivers()
        {
            Assert.Equal(new[] { "1", "2021-09-01", "2026-08-01", "0", "0", "0" }, Row("health_immunization_summary.txt", "1001").Skip(13).Take(6));
            // With no Take, the row must end in exactly these two fields after index 30, so it has
            // 32 fields.
            Assert.Equal(new[] { "1", "2020-01-15" }, Row("health_immunization_summary.txt", "2001").Skip(30));
        }

        [Fact]
        public void DisciplineHasIncidentsWithReferrerAndExpulsion()
        {
            Assert.Equal(3, Run.Lines("discipline.txt").Length);
            string[] weapon = Row("discipline.txt", "1002");
            // The location is ADS.LCN, not the school.
            Assert.Equal(new[] { "1", "Patel", "2026-10-02", "2026-10-02", "WP", "Weapon Possession", "PK", "", "Patel" }, weapon.Skip(6).Take(9));
            Assert.Equal(new[] { "Expulsion recommended", "2026-10-09" }, weapon.Skip(22).Take(2));
        }

        [Fact]
        public void SpecialEdHasEachCase()
        {
            Assert.Equal(new[] { "1002", "2002" }, Run.Rows("specialed.txt").Select(row => row[0]));
            Assert.Equal(new[] { "2021-09-20", "2021-10-05", "100" }, Row("specialed.txt", "1002").Skip(6).Take(3));
            // Last() checks only the final field, whatever the row's length.
            Assert.Equal("290", Row("specialed.txt", "1002").Last());
        }
    }
}
