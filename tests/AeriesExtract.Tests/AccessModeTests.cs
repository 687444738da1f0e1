/*
 * Runs the shared extract checks on the Access-mode sample. Every test of the class reads one run
 * with every Include-* key on, started lazily on first use. It also checks that the health extract
 * fails with an unsupported-method error, so that run never reaches Done.
 */
using System;
using Xunit;

namespace AeriesExtract.Tests
{
    /// <summary>
    /// The extracts on the Access-mode sample: one file per school (stubs/data/school*.sql).
    /// </summary>
    public class AccessModeTests : ExtractTests
    {
        private static readonly Lazy<ExtractRun> AccessRun = new Lazy<ExtractRun>(() => new ExtractRun(ExtractRun.AllExtracts(true)));

        protected override ExtractRun Run
        {
            get { return AccessRun.Value; }
        }

        protected override bool AccessMode
        {
            get { return true; }
        }

        [Fact]
        public void HealthExtractEndsTheRunWithTheErrorReport()
        {
            Assert.Contains("Error: Specified method is not supported.", Run.Output);
            Assert.Contains("HealthTbRecords.Get()", Run.Output);
            Assert.DoesNotContain("Done.", Run.Output);
        }
    }
}
