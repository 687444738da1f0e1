/*
 * Builds the list of attendance codes from the ABS table and turns each code's TY value into
 * AttendFlag booleans. Get picks one of two paths, and both end in Process. The Access path
 * queries each school's database and merges the tables. The SQL Server path runs one query over
 * the configured schools.
 */
#region using statements

using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;

#endregion

namespace AeriesExtract.Data
{
    public class AttendFlags
    {
        #region Static Methods

        public static List<AttendFlag> Get()
        {
            if(Settings.AeriesType == AeriesType.Aeries)
            {
                return GetAeriesData();
            }
            else { return GetAeriesCSData(); }
        }

        public static List<AttendFlag> GetAeriesData()
        {
            // DISTINCT applies within one school's database only. When the tables carry no primary
            // key, Merge appends rows, so a code defined at two schools appears twice.
            string sql = "SELECT DISTINCT [CD], [TI], [TY] FROM [ABS] ORDER BY [CD]";

            DataTable dt = new DataTable();
            int[] schoolCds = Settings.AeriesSchoolCodes;
            foreach(int schoolCode in schoolCds)
            {
                DataTable temp = AccessHelper.GetDataTable(sql, null, Settings.AeriesConnectionString(schoolCode));
                dt.Merge(temp);
            }

            return Process(dt);
        }

        public static List<AttendFlag> GetAeriesCSData()
        {
            StringBuilder sql = new StringBuilder();
            // Only rows with DEL = 0 are read, and only positive school numbers enter the IN list;
            // if none are positive, the text ends in IN (), which SQL Server rejects.
            sql.Append("SELECT DISTINCT [CD], [TI], [TY] FROM [ABS] WHERE [DEL] = 0");
            int[] schoolCds = Settings.AeriesSchoolCodes;
            string sep = "";
            sql.Append(" AND [SC] IN (");
            foreach(int schoolCode in schoolCds)
            {
                if(schoolCode > 0)
                {
                    sql.Append(sep + schoolCode.ToString());
                    sep = ",";
                }
            }
            sql.Append(")");

            DataTable dt = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);
            return Process(dt);
        }

        #region Process

        internal static List<AttendFlag> Process(DataTable data)
        {
            // A null table gives null, but a table with no rows gives an empty list.
            if(data == null) { return null; }

            List<AttendFlag> tmpList = new List<AttendFlag>();
            foreach(DataRow row in data.Rows)
            {
                AttendFlag item = new AttendFlag();
                item.OneCharacterAttendanceCode = row["CD"].ToString();
                item.ShortDescription = row["TI"].ToString();

                // Default all values to false
                item.CountsAsPresent = false;
                item.CountsAsExcused = false;
                item.CountsAsReconciled = false;
                item.CountsAsTardy = false;
                item.CountsTowardIrregularAttendanceCounts = false;
                item.CountsTowardTardyCounts = false;
                item.CountsTowardTruancyCounts = false;

                int tyValue = Convert.ToInt32(row["TY"]);
                // Every flag starts false and TY sets some of them: 2 is excused, 4 is irregular
                // attendance, 5 and 9 are tardy and counted toward tardies, 8 is tardy but not
                // counted, and 6 is present. Any other TY, such as 1 or 3, leaves all flags false.
                // CountsAsReconciled and CountsTowardTruancyCounts are never set true here.
                switch(tyValue)
                {
                    case(2):
                        item.CountsAsExcused = true;
                        break;
                    case(5):
                        item.CountsAsTardy = true;
                        item.CountsTowardTardyCounts = true;
                        break;
                    case(8):
                        item.CountsAsTardy = true;
                        break;
                    case(9):
                        item.CountsAsTardy = true;
                        item.CountsTowardTardyCounts = true;
                        break;
                    case(4):
                        item.CountsTowardIrregularAttendanceCounts = true;
                        break;
                    case(6):
                        item.CountsAsPresent = true;
                        break;
                }

                tmpList.Add(item);
            }
            return tmpList;
        }
        
        #endregion

        #endregion
    }
}
