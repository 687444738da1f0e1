/*
 * Answers per-school and per-table questions about the student database. It chooses between an
 * Access database per school and one SQL Server database by Settings.AeriesType. The LOC lookups
 * read column E or U from the row whose CD equals the school code, using a positional ? parameter
 * for Access and a named one for SQL Server. IsElementary and UsesMasterSchedule both read E and
 * keep their answers in one shared static cache, so repeat calls for a school skip the query.
 * GetSessionType and GetLocU query on every call.
 */
#region using statements

using System;
using System.Data.SqlClient;
using System.Data.OleDb;

#endregion

namespace AeriesExtract.Data
{
    public class AeriesFunctions
    {
        #region Data Methods

        /// <summary>
        /// Shared by IsElementary and UsesMasterSchedule. It is keyed by school code plus a
        /// separate item name for each method, so the two answers for one school do not collide.
        /// </summary>
        private static DataCache _cache = new DataCache();

        /// <summary>
        /// Treats a table as a permanent-ID table when it is CSE, has a PID column, or has ID
        /// without SC. Each DbFieldExists call is its own query, so a table with PID costs one
        /// query and one without can cost up to three. It is always false for the Access product.
        /// </summary>
        public static bool IsPermIdTable(string table)
        {
            if(Settings.AeriesType == AeriesType.Aeries) { return false; }
            
            if(table == "CSE") { return true; }
            if(DbFieldExists(table, "PID")) { return true; }
            if(DbFieldExists(table, "ID") && !DbFieldExists(table, "SC")) { return true; }
            return false;
        }

        /// <summary>
        /// Looks the column up by name in the SQL Server catalog views sysobjects and syscolumns
        /// and returns true when the count is above zero. The ENR/ID pair is answered true without
        /// a query. The Access product, or an empty table or field name, gives false.
        /// </summary>
        public static bool DbFieldExists(string table, string field)
        {
            if(Settings.AeriesType == AeriesType.Aeries) { return false; }

            if(string.IsNullOrEmpty(table) || string.IsNullOrEmpty(field)) { return false; }
            if(table == "ENR" && field == "ID") { return true; }

            string select = "SELECT Count(*) FROM sysobjects LEFT OUTER JOIN syscolumns ON sysobjects.id = syscolumns.id WHERE (sysobjects.name = @TC AND syscolumns.name = @FC)";
            object result = SQLServerHelper.RunScalar(select, new SqlParameter[] { new SqlParameter("@TC", table), new SqlParameter("@FC", field) }, Settings.AeriesCSConnectionString);
            // Count(*) comes back as an int, so the cast holds; a null or DBNull result counts as
            // not found.
            if(result != null && result != DBNull.Value && (int)result > 0) { return true; }

            return false;
        }

        public static bool IsElementary(int schoolCode)
        {
            string select = "SELECT E FROM LOC WHERE CD = ";
            int type = 0;
            // A cached answer returns before any query. A school with no LOC row is cached as
            // false too, since type stays 0.
            if(_cache.ContainsItem(schoolCode, "IsElem")) { return (bool)_cache.GetItem(schoolCode, "IsElem"); }

            if(Settings.AeriesType == AeriesType.Aeries)
            {
                // OleDb binds ? markers by position, so only the order of the parameter array
                // matters here, not the parameter name.
                select += "?";
                OleDbParameter prm = new OleDbParameter("CD", OleDbType.Integer);
                prm.Value = schoolCode;
                object result = AccessHelper.RunScalar(select, new OleDbParameter[] { prm }, Settings.AeriesConnectionString(schoolCode));

                if(result != null) { type = int.Parse(result.ToString()); }
            }
            else
            {
                select += "@schoolCode";
                SqlParameter prm = new SqlParameter("@schoolCode", schoolCode);
                object result = SQLServerHelper.RunScalar(select, new SqlParameter[] { prm }, Settings.AeriesCSConnectionString);

                if(result != null) { type = int.Parse(result.ToString()); }
            }

            // Any nonzero E counts as elementary; for example, E = 1 and E = 2 both give true.
            _cache.CacheItem(schoolCode, "IsElem", type == 0 ? false : true);

            if(type == 0) { return false; }
            return true;
        }
        
        public static bool UsesMasterSchedule(int schoolCode)
        {
            string select = "SELECT E FROM LOC WHERE CD = ";
            int type = 0;
            if(_cache.ContainsItem(schoolCode, "UsesMasterSched")) { return (bool)_cache.GetItem(schoolCode, "UsesMasterSched"); }

            if(Settings.AeriesType == AeriesType.Aeries)
            {
                select += "?";
                OleDbParameter prm = new OleDbParameter("CD", OleDbType.Integer);
                prm.Value = schoolCode;
                object result = AccessHelper.RunScalar(select, new OleDbParameter[] { prm }, Settings.AeriesConnectionString(schoolCode));

                if(result != null) { type = int.Parse(result.ToString()); }
            }
            else
            {
                select += "@schoolCode";
                SqlParameter prm = new SqlParameter("@schoolCode", schoolCode);
                object result = SQLServerHelper.RunScalar(select, new SqlParameter[] { prm }, Settings.AeriesCSConnectionString);

                if(result != null) { type = int.Parse(result.ToString()); }
            }

            bool masterSch = false;
            // E of 0 or 2 means master schedule; 1 or any other value does not. So E = 2 is both
            // elementary and master schedule, while E = 1 is elementary without a master schedule,
            // the case AttendanceRecords sends to the daily-code query.
            switch(type)
            {
                case (0):
                case (2): masterSch = true; break;
            }
            _cache.CacheItem(schoolCode, "UsesMasterSched", masterSch);

            return masterSch;
        }

        /// <summary>
        /// Reads LOC.U as text and parses it into SessionType. Enum.Parse accepts either a member
        /// name or a number, and a missing row parses the default "0". Text that is neither throws
        /// ArgumentException.
        /// </summary>
        public static SessionType GetSessionType(int schoolCode)
        {
            string select;
            string result = "0";
            if(Settings.AeriesType == AeriesType.Aeries)
            {
                select = "SELECT U FROM LOC WHERE CD = ?";
                OleDbParameter prm = new OleDbParameter("CD", OleDbType.Integer);
                prm.Value = schoolCode;
                object tmpResult = AccessHelper.RunScalar(select, new OleDbParameter[] { prm }, Settings.AeriesConnectionString(schoolCode));

                if(tmpResult != null) { result = tmpResult.ToString(); }
            }
            else
            {
                select = "SELECT U FROM LOC WHERE CD = @schoolCode";
                SqlParameter prm = new SqlParameter("@schoolCode", schoolCode);
                object tmpResult = SQLServerHelper.RunScalar(select, new SqlParameter[] { prm }, Settings.AeriesCSConnectionString);

                if(tmpResult != null) { result = tmpResult.ToString(); }
            }

            return (SessionType)Enum.Parse(typeof(SessionType), result);
        }

        /// <summary>
        /// Same LOC.U value as GetSessionType, but as a plain int, and 0 when the school has no
        /// row. It is not cached, so each call runs a query.
        /// </summary>
        public static int GetLocU(int schoolCode)
        {
            string select;
            int result = 0;
            if(Settings.AeriesType == AeriesType.Aeries)
            {
                select = "SELECT U FROM LOC WHERE CD = ?";
                OleDbParameter prm = new OleDbParameter("CD", OleDbType.Integer);
                prm.Value = schoolCode;
                object tmpResult = AccessHelper.RunScalar(select, new OleDbParameter[] { prm }, Settings.AeriesConnectionString(schoolCode));

                if(tmpResult != null) { result = Convert.ToInt32(tmpResult); }
            }
            else
            {
                select = "SELECT U FROM LOC WHERE CD = @schoolCode";
                SqlParameter prm = new SqlParameter("@schoolCode", schoolCode);
                object tmpResult = SQLServerHelper.RunScalar(select, new SqlParameter[] { prm }, Settings.AeriesCSConnectionString);

                if(tmpResult != null) { result = Convert.ToInt32(tmpResult); }
            }

            return result;
        }

        /// <summary>
        /// Steps a two-digit year and wraps past 99: 98 gives 99, 99 gives 0, and any input of 99
        /// or more gives 0.
        /// </summary>
        public static int NextYear(int year)
        {
            if(year < 99) { return year + 1; }
            return 0;
        }

        #endregion
    }
}
