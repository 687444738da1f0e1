using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AeriesExtract.Tests
{
    /// <summary>
    /// One run of the built AeriesExtract from its own folder, with the shipped App.config changed
    /// by the given settings, as a person would start it.
    /// </summary>
    public class ExtractRun
    {
        public static readonly string RepoRoot = FindRepoRoot();

        public string Folder { get; private set; }
        public string SaveLocation { get; private set; }
        public string Output { get; private set; }

        /// <summary>
        /// Copies the program's build output to a new folder, writes its AeriesExtract.dll.config
        /// (SaveLocation defaults to the folder's "out"), lets prepare put files in place, then
        /// runs it to the end.
        /// </summary>
        public ExtractRun(IDictionary<string, string> settings, Action<ExtractRun> prepare = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "aeriesextract-" + Guid.NewGuid().ToString("N"));
            SaveLocation = Path.Combine(Folder, "out");
            string build = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)));
            Copy(Path.Combine(RepoRoot, "src", "AeriesExtract", "bin", build, "net10.0"), Folder);

            string text = File.ReadAllText(Path.Combine(RepoRoot, "src", "AeriesExtract", "App.config"));
            XDocument config = XDocument.Parse(text.Replace("Data Source=stubs/", "Data Source=" + RepoRoot + "/stubs/"));
            Dictionary<string, string> values = new Dictionary<string, string> { { "SaveLocation", SaveLocation } };
            foreach (KeyValuePair<string, string> setting in settings)
                values[setting.Key] = setting.Value;
            foreach (KeyValuePair<string, string> value in values)
                config.Descendants("add").Single(add => (string)add.Attribute("key") == value.Key).SetAttributeValue("value", value.Value);
            config.Save(Path.Combine(Folder, "AeriesExtract.dll.config"));

            if (prepare != null)
                prepare(this);

            ProcessStartInfo start = new ProcessStartInfo("dotnet", "AeriesExtract.dll")
            {
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The program pads each line to the console width, which needs a terminal type.
            start.Environment["TERM"] = "dumb";
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Close();
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                if (!process.WaitForExit(120000))
                    process.Kill();
            }
        }

        /// <summary>
        /// Every Include-* key of the shipped config set to the given value.
        /// </summary>
        public static Dictionary<string, string> AllExtracts(bool include)
        {
            XDocument config = XDocument.Load(Path.Combine(RepoRoot, "src", "AeriesExtract", "App.config"));
            return config.Root.Element("appSettings").Elements("add").Select(add => (string)add.Attribute("key")).Where(key => key.StartsWith("Include-"))
                .ToDictionary(key => key, key => include ? "true" : "false");
        }

        public string[] Lines(string file)
        {
            return File.ReadAllLines(Path.Combine(SaveLocation, file));
        }

        /// <summary>
        /// The file's lines split at the tabs.
        /// </summary>
        public string[][] Rows(string file)
        {
            return Lines(file).Select(line => line.Split('\t')).ToArray();
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        private static string FindRepoRoot()
        {
            string folder = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "data")))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }
    }
}
