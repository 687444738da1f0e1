/*
 * String extensions that flatten text for one-line, tab-separated output; null or empty input
 * comes back as it is.
 */
using System;
using System.Text.RegularExpressions;

namespace AeriesExtract.Data
{
    public static class Extensions
    {
        public static String RemoveTabs(this String theString)
        {
            if (String.IsNullOrEmpty(theString))
            {
                return theString;
            }

            return theString.Replace("\t", " ");
        }

        public static String RemoveCrLf(this String theString)
        {
            if (String.IsNullOrEmpty(theString))
            {
                return theString;
            }

            // Each CR and each LF becomes its own space, so a CRLF pair yields two spaces.
            return Regex.Replace(theString, "(\r|\n)", " ");
        }
    }
}
