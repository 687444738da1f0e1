/*
 * Loads site rows from the LOC table and turns each row into a Site through ProcessSites. The rows
 * come either from per-school Access databases or from one SQL Server database, chosen by
 * Settings.AeriesType. Both paths include the district row, whose code is 0, beside the schools
 * listed in Settings.AeriesSchoolCodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;

namespace AeriesExtract.Data
{
    public class Sites
    {
        public static List<Site> GetSites()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                return GetAeriesSites();
            }
            else
            {
                return GetAeriesCSSites();
            }
        }

        public static List<Site> GetAeriesSites()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [CD], [NM], [CC], [DC], [SC], [AD], [CY], [ST], [ZC], [LO], [HI], [E] FROM [LOC] WHERE CD = ?");

            DataTable dt = null;
            int[] schoolCodes = Settings.AeriesSchoolCodes;
            // The district row is read first, with code 0 and the connection string for 0. Each
            // school's rows are then merged into that table.
            OleDbParameter sParam = new OleDbParameter("CD", OleDbType.Integer);
            sParam.Value = 0;
            dt = AccessHelper.GetDataTable(sb.ToString(), new OleDbParameter[] { sParam }, Settings.AeriesConnectionString(0));

            foreach (int sc in schoolCodes)
            {
                // A new parameter is made for each school because an OleDbParameter already added
                // to one command's collection cannot be added to another.
                sParam = new OleDbParameter("CD", OleDbType.Integer);
                sParam.Value = sc;
                DataTable tdt = AccessHelper.GetDataTable(sb.ToString(), new OleDbParameter[] { sParam }, Settings.AeriesConnectionString(sc));
                dt.Merge(tdt);
            }

            return ProcessSites(dt);
        }

        public static List<Site> GetAeriesCSSites()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [CD], [NM], [CC], [DC], [SC], [AD], [CY], [ST], [ZC], [LO], [HI], [E] FROM [LOC] WHERE [DEL] = 0");

            int[] schoolCodes = Settings.AeriesSchoolCodes;
            // The IN list starts with 0 so the district row is always selected, and codes of 0 or
            // below are skipped. For example, codes {10, 0, 20} give "IN (0,10,20)". The codes are
            // written as integers into the SQL text rather than bound as parameters.
            sb.Append(" AND [CD] IN (0");
            foreach (int sc in schoolCodes)
            {
                if (sc > 0) sb.Append("," + sc.ToString());
            }
            sb.Append(")");

            DataTable dt = SQLServerHelper.GetDataTable(sb.ToString(), null, Settings.AeriesCSConnectionString);

            return ProcessSites(dt);
        }

        internal static List<Site> ProcessSites(DataTable data)
        {
            // A null table gives null, not an empty list.
            if (data == null) return null;
            List<Site> retVal = new List<Site>();

            foreach (DataRow r in data.Rows)
            {
                Site s = new Site();
                s.SiteId = Convert.ToInt32(r["CD"]);
                bool districtRecord = s.SiteId == 0;
                // The district row gets the id 9999999 and the District type, while LocalSiteCode
                // below still keeps the raw "0" from CD.
                if (districtRecord) s.SiteId = 9999999;
                s.SiteName = r["NM"].ToString();
                // The CDS code is the three code columns joined as text, so "01", "23456" and
                // "7890123" give "01234567890123".
                s.CDSCode = r["CC"].ToString() + r["DC"].ToString() + r["SC"].ToString();
                s.Address1 = r["AD"].ToString();
                s.City = r["CY"].ToString();
                s.State = r["ST"].ToString();
                s.ZipCode = r["ZC"].ToString();
                s.StartGradeLevel = AlmeVik.ConvertAeriesGrade(Convert.ToInt32(r["LO"]));
                s.EndGradeLevel = AlmeVik.ConvertAeriesGrade(Convert.ToInt32(r["HI"]));
                s.SchoolTypeID = districtRecord ? SiteType.District : AlmeVik.ConvertAeriesSiteType(s.SiteId, Convert.ToInt32(r["E"]));
                s.LocalSiteCode = r["CD"].ToString();
                retVal.Add(s);
            }

            return retVal;
        }
    }
}
