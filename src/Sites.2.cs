/*
 * Reads SISDB.TCH rows whose FIRST is '*ADMINS' and whose MIDDLE is null, sorted by LAST, and maps
 * each to a Site.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Sites
    {
        public static List<Site> GetSites()
        {
            // SELECT * returns every column, and OnRead needs SchoolID, LAST, EmailAddress, TM,
            // TG, SS and AC to be among them.
            return DB.Execute<Site>("SELECT * FROM SISDB.TCH WHERE FIRST = '*ADMINS' AND MIDDLE IS NULL ORDER BY LAST", OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        public static Site OnRead(SqlDataReader reader)
        {
            Site read = new Site();

            read.SiteId = Convert.ToString(reader["SchoolID"]);
            read.SiteName = Convert.ToString(reader["LAST"]);
            read.AdministratorId = Convert.ToString(reader["EmailAddress"]);

            string address = Convert.ToString(reader["TM"]);
            string city = Convert.ToString(reader["TG"]);
            string state = Convert.ToString(reader["SS"]);
            string zipCode = Convert.ToString(reader["AC"]);

            // Joins four parts with pipes: values A, B, C and D give 'A|B|C|D', and all-null parts
            // give '|||'.
            read.Address = string.Format("{0}|{1}|{2}|{3}", address, city, state, zipCode);

            return read;
        }
    }
}
