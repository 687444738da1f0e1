/*
 * Static helpers that map raw Aeries codes to the program's own values: grade numbers, site types
 * from a school code plus a location code, term types from session types, and gender letters. The
 * race mapper returns its input unchanged. Each method is pure and independent of the others.
 */
using System;

namespace AeriesExtract.Data
{
    public class AlmeVik
    {
        /// <summary>
        /// Grades below 13 move up by one and the rest pass through: 0 becomes 1 and 12 becomes 13,
        /// while 13 and 14 stay as they are.
        /// </summary>
        public static int ConvertAeriesGrade(int grade)
        {
            if (grade < 13)
            {
                return grade + 1;
            }
            return grade;
        }

        // LOC_E: 0=US;1=ES;2=MS;OT=Other
        public static SiteType ConvertAeriesSiteType(int schoolCode, int LOC_E)
        {
            // School code 0 returns District whatever LOC_E holds.
            if (schoolCode == 0)
            {
                return SiteType.District;
            }

            switch (LOC_E)
            {
                case 0:
                    return SiteType.HighSchool;
                case 1:
                case 2:
                    return SiteType.ElementarySchool;
                default:
                    return SiteType.OtherSchoolsAndFacilities;
            }
        }

        public static TermSession GetAeriesTermType(SessionType schoolType)
        {
            switch (schoolType)
            {
                case SessionType.Intersession:
                case SessionType.Regular:
                    return TermSession.Normal;
                case SessionType.Summer:
                    return TermSession.Summer;
                default:
                    return TermSession.Normal;
            }
        }

        public static Gender TranslateAeresGender(String gender)
        {
            switch (gender.ToUpper())
            {
                case "G":
                case "F":
                    return Gender.Female;
                case "B":
                case "M":
                    return Gender.Male;
                default:
                    return Gender.Unknown;
            }
        }

        public static String TranslateAeriesRace(string race)
        {
            return race;
        }
    }
}
