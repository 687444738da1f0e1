/*
 * Reads all SISDB.TRM rows, sorted by S# then TERM, into Term records. Program keeps this list for
 * the schedule query.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class Terms
    {
        public static List<Term> GetTerms()
        {
            return DB.Execute<Term>("SELECT * FROM SISDB.TRM ORDER BY S#, TERM", OnRead, OnFillParameters);
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }

        /// <summary>
        /// D1 and D2 must be non-null dates and DN a non-null number, or the conversions throw.
        /// </summary>
        public static Term OnRead(SqlDataReader reader)
        {
            Term read = new Term();

            read.SiteId = Convert.ToString(reader["S#"]);
            read.TermID = Convert.ToString(reader["TERM"]);
            read.TermName = Convert.ToString(reader["TX"]);
            read.TermStartDate = Convert.ToDateTime(reader["D1"]);
            read.TermEndDate = Convert.ToDateTime(reader["D2"]);
            read.TermDays = Convert.ToInt32(reader["DN"]);

            return read;
        }
    }
}
