/*
 * Builds one SQL Server query that lists every recorded vaccination date for active students in
 * the configured schools, runs it, and turns the rows into HealthVaccination objects. Get rejects
 * the Access-based database type, then GetAeriesCSData assembles the SQL and hands the resulting
 * DataTable to Process. Each vaccine's dose columns in IMM are unpivoted into one row per recorded
 * date and tagged with a type label, and UNION stacks the branches into one result. Whether IMM
 * links to STU by PID or by school and student number is decided once per call and applied to
 * every branch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace AeriesExtract.Data
{
    /// <summary>
    /// Holds no state; Get is the entry point, and it calls the other two methods in order.
    /// </summary>
    public class HealthVaccinations
    {
        /// <summary>
        /// Exports Vaccinations
        /// Only supported for the SQL Server (CS) database; the Access based Aeries database is not supported.
        /// </summary>
        public static List<HealthVaccination> Get()
        {
            // The check runs before any query, so the Access type fails with NotSupportedException
            // and never reaches GetAeriesCSData.
            if(Settings.AeriesType == AeriesType.Aeries)
            {
                throw new NotSupportedException();
            }

            return GetAeriesCSData();
        }

        public static List<HealthVaccination> GetAeriesCSData()
        {
            // IsPermIdTable decides the join key used in every branch: true selects PID and joins
            // it to STU.ID, while false selects SC and SN and joins on both.
            bool pidTable = AeriesFunctions.IsPermIdTable("IMM");

            StringBuilder q = new StringBuilder();
            // Each branch returns the same eight columns in the same order, which UNION needs, and
            // the result takes its column names from this first branch.
            q.Append("SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'Polio' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU");
            // UNPIVOT turns each undeleted IMM row into one row per non-null dose column, so a
            // record with P1 and P2 set and P3 to P5 NULL yields two Polio rows. VAC holds the
            // source column name but is not selected.
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", P1, P2, P3, P4, P5 FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (P1, P2, P3, P4, P5)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            // Only students with DEL = 0 and a TG other than '*' are kept, and every branch
            // repeats this filter.
            q.Append("\tAND [STU].[TG] <> '*'");
            // AeriesSchoolString is pasted into the IN list as it stands, so it must already be a
            // comma-separated list that the SQL accepts.
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            // UNION drops duplicate rows. Because VAC is not selected, two dose columns holding
            // the same date for one student collapse into a single row.
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'DTP/TD' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU ");
            // The DTP/TD branch also unpivots DB alongside D1 to D5, giving up to six dates per
            // record.
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", D1, D2, D3, D4, D5, DB FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (D1, D2, D3, D4, D5, DB)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'MMR' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU ");
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", A1, A2, A3 FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (A1, A2, A3)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'HIB' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU ");
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", Y1, Y2, Y3, Y4 FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (Y1, Y2, Y3, Y4)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'HB' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU ");
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", I1, I2, I3, I4 FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (I1, I2, I3, I4)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'HA' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU ");
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", HA1, HA2 FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (HA1, HA2)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            q.Append("\t, 'Varicella' AS [TYPE]");
            q.Append("\t, IMM.VDATE");
            q.Append(" FROM");
            q.Append("\tSTU");
            q.Append("\t\tINNER JOIN (SELECT " + (pidTable ? "PID" : "SC, SN") + ", V1, V2 FROM IMM WHERE DEL = 0) P UNPIVOT (VDATE FOR VAC IN (V1, V2)) AS IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            q.Append(" UNION");
            q.Append(" SELECT DISTINCT");
            q.Append("\tSTU.ID");
            q.Append("\t, STU.CID");
            q.Append("\t, STU.LN");
            q.Append("\t, STU.FN");
            q.Append("\t, STU.MN");
            q.Append("\t, STU.BD");
            // This branch reads the single TB column without UNPIVOT, so records whose TB is NULL
            // are left out in WHERE, as UNPIVOT skips them in the other branches.
            q.Append("\t, 'TD' AS [TYPE]");
            // The result takes its column names from the first branch, so TB comes back under the
            // name VDATE, which is the name Process reads.
            q.Append("\t, IMM.TB");
            q.Append(" FROM");
            q.Append("\tSTU");
            // IMM is joined directly here, so its DEL filter sits in WHERE instead of in a
            // subquery.
            q.Append("\t\tINNER JOIN IMM");
            q.Append("\t\tON " + (pidTable ? "IMM.PID = STU.ID" : "IMM.SC = STU.SC AND IMM.SN = STU.SN"));
            q.Append(" WHERE ");
            q.Append("\tSTU.DEL = 0 AND IMM.DEL = 0 AND IMM.TB IS NOT NULL");
            q.Append("\tAND [STU].[TG] <> '*'");
            q.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");

            // The query carries no parameters, hence the null argument; every value is already in
            // the text.
            DataTable data = SQLServerHelper.GetDataTable(q.ToString(), null, Settings.AeriesCSConnectionString);
            return Process(data);
        }

        /// <summary>
        /// Maps each result row to a HealthVaccination. A null table, or one with no rows, returns
        /// null rather than an empty list, so callers must check for null.
        /// </summary>
        internal static List<HealthVaccination> Process(DataTable data)
        {
            if (data == null)
            {
                return null;
            }

            if (data.Rows == null || data.Rows.Count < 1)
            {
                return null;
            }

            List<HealthVaccination> vaccinations = new List<HealthVaccination>();

            HealthVaccination vaccination;

            foreach (DataRow vaccRow in data.Rows)
            {
                vaccination = new HealthVaccination();

                // ID and CID are copied as text without trimming, while the three name fields are
                // trimmed.
                vaccination.StudentID = vaccRow["ID"].ToString();
                vaccination.SSID = vaccRow["CID"].ToString();
                vaccination.LastName = vaccRow["LN"].ToString().Trim();
                vaccination.FirstName = vaccRow["FN"].ToString().Trim();
                vaccination.MiddleName = vaccRow["MN"].ToString().Trim();
                // A DBNull birth date or vaccination date becomes a null DateTime?, and any other
                // value goes through Convert.ToDateTime.
                vaccination.BirthDate = vaccRow["BD"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(vaccRow["BD"]);
                // TYPE carries the literal label from its branch, such as 'MMR' or 'HB'.
                vaccination.VaccinationType = vaccRow["TYPE"].ToString();
                vaccination.VaccinationDate = vaccRow["VDATE"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(vaccRow["VDATE"]);

                vaccinations.Add(vaccination);
            }

            return vaccinations;
        }
    }
}
