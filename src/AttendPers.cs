/*
 * Lists attendance periods, one per school and month, spanning the first to last DAY date. Get
 * chooses by Settings.AeriesType: querying each school's database and merging the tables, or one
 * SQL Server query over the listed codes. Either table goes to Process, which maps rows to
 * AttendPer.
 */
namespace AeriesExtract.Data
{
	#region Using directives...

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Linq;
	using System.Text;

	#endregion

	public class AttendPers
	{
		public static List<AttendPer> Get()
		{
			if (Settings.AeriesType == AeriesType.Aeries)
			{
				return GetAeriesData();
			}
			else
			{
				return GetAeriesCSData();
			}
		}

		public static List<AttendPer> GetAeriesData()
		{
			// {0} takes the school code as a literal SC column, since each school's database is
			// grouped by month only.
			string sql = "SELECT {0} AS [SC], [MO], MIN([DT]) AS [START], MAX([DT]) AS [END] FROM [DAY] GROUP BY [MO] ORDER BY [MO]";

			DataTable data = new DataTable();
			foreach (int schoolCode in Settings.AeriesSchoolCodes)
			{
				var temp = AccessHelper.GetDataTable(String.Format(sql, schoolCode), null, Settings.AeriesConnectionString(schoolCode));
				// Merge appends each school's rows; with no codes the table stays empty and
				// Process returns an empty list.
				data.Merge(temp);
			}
			return Process(data);
		}

		public static List<AttendPer> GetAeriesCSData()
		{
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT [SC], [MO], MIN([DT]) AS [START], MAX([DT]) AS [END] FROM [DAY] WHERE [DEL] = 0");
			int[] codes = Settings.AeriesSchoolCodes;
			string separator = "";
			sql.Append(" AND [SC] IN (");
			foreach (int schoolCode in codes)
			{
				// Codes of zero or less are left out of the IN list.
				if (schoolCode > 0)
				{
					sql.Append(separator + schoolCode);
					separator = ",";
				}
			}
			sql.Append(")");
			sql.Append(" GROUP BY [SC], [MO] ORDER BY [SC], [MO]");
			var data = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);
			return Process(data);
		}

		internal static List<AttendPer> Process(DataTable data)
		{
			// A null table yields null, not an empty list.
			if (data == null)
			{
				return null;
			}

			var result = new List<AttendPer>();

			foreach (DataRow dr in data.Rows)
			{
				var ap = new AttendPer();
				ap.SiteID = dr["SC"].ToString();
				ap.StartDate = (dr["START"] == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(dr["START"]);
				ap.EndDate = (dr["END"] == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(dr["END"]);
				ap.AcademicYear = String.Format("{0}-{1}", Settings.AeriesSchoolYear, Settings.AeriesSchoolYear + 1);
				ap.AttendanceMonthNumber = dr["MO"].ToString();

				result.Add(ap);
			}

			return result;
		}
	}
}
