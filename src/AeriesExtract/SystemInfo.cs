using System;
using System.Configuration;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace AeriesExtract
{
    /// <summary>
    /// The text of system-info.txt: version, machine, OS, runtime and the settings in force.
    /// </summary>
    internal static class SystemInfo
    {
        public static string GetInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            sb.AppendLine("Machine: " + Environment.MachineName);
            sb.AppendLine("OS: " + RuntimeInformation.OSDescription);
            sb.AppendLine("Runtime: " + RuntimeInformation.FrameworkDescription);
            sb.AppendLine("Run: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine();
            sb.AppendLine("Settings:");
            // The SFTP password is left out of a file that is itself uploaded.
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                if (key != "SFTPPassword")
                    sb.AppendLine(key + " = " + ConfigurationManager.AppSettings[key]);
            }
            sb.AppendLine("AeriesCSConnectionString = " + Settings.AeriesCSConnectionString);
            return sb.ToString();
        }
    }
}
