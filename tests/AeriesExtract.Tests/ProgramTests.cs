/*
 * Checks the work Main does around the extracts. Each test starts its own run with every Include-*
 * key off and changes only the settings under test. The tests cover the system-info.txt summary,
 * the message for an empty save path, a failing extract that does not stop the others, and SFTP
 * upload to the local server at SftpHome with both an accepted and a refused login.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace AeriesExtract.Tests
{
    /// <summary>
    /// Main's own jobs: system-info.txt, the save path check and the SFTP upload.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The login folder of the local OpenSSH server that stubs/start-sftp-server.sh starts.
        /// </summary>
        private const string SftpHome = "/home/aeriesftp";

        [Fact]
        public void SystemInfoListsTheSettingsInForceWithoutTheSftpPassword()
        {
            // With every extract off, system-info.txt is the only file written, as the last assert
            // checks.
            ExtractRun run = new ExtractRun(ExtractRun.AllExtracts(false));

            Assert.Contains("Done.", run.Output);
            string info = File.ReadAllText(Path.Combine(run.SaveLocation, "system-info.txt"));
            Assert.Contains("Version: ", info);
            Assert.Contains("AeriesSchoolCodes = 1,2", info);
            Assert.Contains("SFTPUserName = aeriesftp", info);
            // The SFTP user name is listed, but no line names the password key at all.
            Assert.DoesNotContain("SFTPPassword", info);
            Assert.Equal(new[] { "system-info.txt" }, Directory.GetFiles(run.SaveLocation).Select(Path.GetFileName));
        }

        [Fact]
        public void EmptySaveLocationPrintsWhereToSetIt()
        {
            Dictionary<string, string> settings = ExtractRun.AllExtracts(false);
            // The empty value replaces the save folder that ExtractRun sets by default.
            settings["SaveLocation"] = "";

            ExtractRun run = new ExtractRun(settings);

            Assert.Contains("No save path specificed.", run.Output);
            Assert.Contains("Please update setting in the AeriesExtract.exe.config file.", run.Output);
        }

        [Fact]
        public void AFailingProgramsExtractIsReportedAndTheRunGoesOn()
        {
            Dictionary<string, string> settings = ExtractRun.AllExtracts(false);
            settings["Include-Programs"] = "true";
            settings["Include-Attendance"] = "true";
            // A path relative to the run folder, so the program reads the copies made below rather
            // than stubs/data.
            settings["AeriesConnectionString"] = "Data Source=data/school{0}.sql";

            // The district file loses the FAR table that the programs extract reads unchecked.
            ExtractRun run = new ExtractRun(settings, r =>
            {
                Directory.CreateDirectory(Path.Combine(r.Folder, "data"));
                foreach (string file in Directory.GetFiles(Path.Combine(ExtractRun.RepoRoot, "stubs", "data")))
                    File.Copy(file, Path.Combine(r.Folder, "data", Path.GetFileName(file)));
                string district = Path.Combine(r.Folder, "data", "school0.sql");
                // A plain text replace renames every FAR in the file, so the programs extract asks
                // for a table that is gone.
                File.WriteAllText(district, File.ReadAllText(district).Replace("FAR", "FAR_OLD"));
            });

            // The SQLite error is shown, yet attendance, the other extract switched on, still
            // completes and the run reaches Done.
            Assert.Contains("no such table: FAR", run.Output);
            Assert.Contains("Attendance extract complete.", run.Output);
            Assert.Contains("Done.", run.Output);
        }

        [Fact]
        public void UploadPutsTheWrittenFilesOnTheServerAndSkipsAFileLeftOut()
        {
            // Clears .txt files left on the server, so an earlier upload cannot satisfy the checks
            // below.
            foreach (string file in Directory.GetFiles(SftpHome, "*.txt"))
                File.Delete(file);
            Dictionary<string, string> settings = ExtractRun.AllExtracts(false);
            settings["Include-Sites"] = "true";
            settings["SFTPEnabled"] = "true";

            // courses.txt is left in the save folder from an earlier run, but Include-Courses is
            // off.
            ExtractRun run = new ExtractRun(settings, r =>
            {
                Directory.CreateDirectory(r.SaveLocation);
                // A stale file this run does not write; it must stay off the server.
                File.WriteAllText(Path.Combine(r.SaveLocation, "courses.txt"), "old");
            });

            Assert.Contains("File upload complete!", run.Output);
            // sites.txt arrives with the same text as the local copy, and system-info.txt is
            // uploaded along with the extracts.
            Assert.Equal(File.ReadAllText(Path.Combine(run.SaveLocation, "sites.txt")), File.ReadAllText(Path.Combine(SftpHome, "sites.txt")));
            Assert.True(File.Exists(Path.Combine(SftpHome, "system-info.txt")));
            Assert.False(File.Exists(Path.Combine(SftpHome, "courses.txt")));
        }

        [Fact]
        public void ARefusedSftpLoginEndsTheRunWithTheErrorReport()
        {
            Dictionary<string, string> settings = ExtractRun.AllExtracts(false);
            settings["SFTPEnabled"] = "true";
            // A wrong password makes the server refuse the login, which ends the run through the
            // error report before anything is uploaded.
            settings["SFTPPassword"] = "not-the-password";

            ExtractRun run = new ExtractRun(settings);

            Assert.Contains("An error has occured", run.Output);
            Assert.Contains("Error: Permission denied (password).", run.Output);
            Assert.DoesNotContain("File upload complete!", run.Output);
        }
    }
}
