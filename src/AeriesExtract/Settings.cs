using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.Linq;
using AeriesExtract.Data;

namespace AeriesExtract
{
    /// <summary>
    /// The program's settings, read from the appSettings of AeriesExtract.dll.config on every call.
    /// Lists are comma-separated.
    /// </summary>
    public static class Settings
    {
        public static string SaveLocation
        {
            get { return ConfigurationManager.AppSettings["SaveLocation"]; }
        }

        public static AeriesType AeriesType
        {
            get { return (AeriesType)Enum.Parse(typeof(AeriesType), ConfigurationManager.AppSettings["AeriesType"], true); }
        }

        /// <summary>
        /// One Access database per school: {0} in the setting becomes the school code.
        /// </summary>
        public static string AeriesConnectionString(int schoolCode)
        {
            return string.Format(ConfigurationManager.AppSettings["AeriesConnectionString"], schoolCode);
        }

        /// <summary>
        /// The central SQL Server database, from the typed setting's connectionStrings entry.
        /// </summary>
        public static string AeriesCSConnectionString
        {
            get { return Properties.Settings.Default.DST09000AeriesDemo_IDConnectionString; }
        }

        public static int[] AeriesSchoolCodes
        {
            get { return Split("AeriesSchoolCodes").Select(code => int.Parse(code)).ToArray(); }
        }

        /// <summary>
        /// The school codes joined with commas, as the queries splice them into IN (...).
        /// </summary>
        public static string AeriesSchoolString
        {
            get { return string.Join(",", AeriesSchoolCodes); }
        }

        public static int AeriesSchoolYear
        {
            get { return int.Parse(ConfigurationManager.AppSettings["AeriesSchoolYear"]); }
        }

        public static DateTime SchoolStartDate
        {
            get { return DateTime.Parse(ConfigurationManager.AppSettings["SchoolStartDate"], CultureInfo.InvariantCulture); }
        }

        public static bool UseStateEducatorID
        {
            get { return bool.Parse(ConfigurationManager.AppSettings["UseStateEducatorID"]); }
        }

        public static ContactsLocation ContactsLocation
        {
            get { return (ContactsLocation)Enum.Parse(typeof(ContactsLocation), ConfigurationManager.AppSettings["ContactsLocation"], true); }
        }

        /// <summary>
        /// FRE, FRM or FAR; empty tries all three.
        /// </summary>
        public static string FreeReducedTable
        {
            get { return ConfigurationManager.AppSettings["FreeReducedTable"] ?? string.Empty; }
        }

        /// <summary>
        /// Pairs such as "1=EO,3=EL" mapping a STU.LF value to its export text; null when the
        /// setting is empty.
        /// </summary>
        public static Hashtable LangFluencyXREF
        {
            get
            {
                string[] pairs = Split("LangFluencyXREF");
                if (pairs.Length == 0)
                    return null;

                Hashtable xref = new Hashtable();
                foreach (string pair in pairs)
                {
                    string[] parts = pair.Split('=');
                    xref[parts[0].Trim()] = parts[1].Trim();
                }
                return xref;
            }
        }

        public static string[] ProgramExclusions
        {
            get { return Split("ProgramExclusions"); }
        }

        /// <summary>
        /// True only when the key (such as "Include-Sites") is set to true.
        /// </summary>
        public static bool ShouldIncludeExtract(string key)
        {
            bool include;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out include) && include;
        }

        public static bool SFTPEnabled
        {
            get { return bool.Parse(ConfigurationManager.AppSettings["SFTPEnabled"]); }
        }

        public static string SFTPHost
        {
            get { return ConfigurationManager.AppSettings["SFTPHost"]; }
        }

        public static string SFTPUserName
        {
            get { return ConfigurationManager.AppSettings["SFTPUserName"]; }
        }

        public static string SFTPPassword
        {
            get { return ConfigurationManager.AppSettings["SFTPPassword"]; }
        }

        private static string[] Split(string key)
        {
            return (ConfigurationManager.AppSettings[key] ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).ToArray();
        }
    }
}
