/*
 * Carries one attendance period for a site and academic year and prints it as a tab-separated
 * line.
 */
#region using statements

using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;

#endregion

namespace AeriesExtract.Data
{
    public class AttendPer
    {
        #region Properties

        public string SiteID { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string AcademicYear { get; set; }
        public string AttendanceMonthNumber { get; set; }
        #endregion

        #region Formatting

        /// <summary>
        /// Dates print as yyyy-MM-dd with no time. A missing date leaves its field empty, so the
        /// line always keeps five tab-separated fields.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(SiteID);
            sb.Append("\t" + (StartDate.HasValue ? StartDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + (EndDate.HasValue ? EndDate.Value.ToString("yyyy-MM-dd") : ""));
            sb.Append("\t" + AcademicYear);
            sb.Append("\t" + AttendanceMonthNumber);
            

            return sb.ToString();
        }

        #endregion
    }
}
