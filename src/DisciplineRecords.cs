/*
 * Reads student discipline records from an Aeries SQL Server database and maps them to Discipline
 * objects. Get supports only that database type. GetAeriesCSData builds one UNION query over ADS
 * and DIS joined to STU, and Process converts each result row, filling blank values with
 * "Unknown". Both halves of the query must return the same columns in the same order, because
 * Process reads the columns by their shared aliases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace AeriesExtract.Data
{
    public class DisciplineRecords
    {
        public static List<Discipline> Get()
        {
            if (Settings.AeriesType == AeriesType.Aeries)
            {
                // There is no loader for AeriesType.Aeries, so Get throws NotSupportedException
                // for it.
                throw new NotSupportedException();
            }
            else
            {
                return GetAeriesCSData();
            }
        }

        public static List<Discipline> GetAeriesCSData()
        {
            // The IsPermIdTable results pick the join keys below. When the result is true, rows
            // join on PID = STU.ID; when it is false, they join on the SC and SN pair.
            bool adsHasPID = AeriesFunctions.IsPermIdTable("ADS");
            bool disHasPID = AeriesFunctions.IsPermIdTable("DIS");

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT");
            sql.Append("\tSTU.ID");
            sql.Append("\t, STU.CID");
            sql.Append("\t, STU.LN");
            sql.Append("\t, STU.FN");
            sql.Append("\t, STU.MN");
            sql.Append("\t, STU.BD");
            sql.Append("\t, ADS.SCL AS [SITE_ID]");
            // CREADED_BY is spelled this way in both halves and in Process, so the alias must stay
            // the same in all three places.
            sql.Append("\t, ADS.RF AS [CREADED_BY]");
            sql.Append("\t, ADS.DT AS [CREATED_DATE]");
            sql.Append("\t, ADS.CD AS [CODE]");
            sql.Append("\t, COD.DE AS [CODE_DESC]");
            // A blank location code falls back to the school. The school is text here, as LCN is,
            // in both halves of the UNION.
            sql.Append("\t, CASE WHEN ADS.LCN = '' THEN CONVERT(VARCHAR(MAX), ADS.SCL) ELSE ADS.LCN END AS [LOCATION]");
            sql.Append("\t, ADS.RF AS [REF_BY]");
            // In SQL Server, + on strings yields NULL under the default setting if either side is
            // NULL, so a NULL CO2 empties the whole NOTES value.
            sql.Append("\t, CONVERT(VARCHAR(MAX), ADS.CO) + ' ' + CONVERT(VARCHAR(MAX), ADS.CO2) AS [NOTES]");
            sql.Append("\t, CONVERT(VARCHAR(MAX), EXP.CO) AS [EXP_NOTES]");
            sql.Append("\t, EXP.CHD AS [COM_DATE]");
            sql.Append("\t, EXP.BHD AS [BOARD_DATE]");
            sql.Append("\t, COD_WT.DE AS [WEAPON_TYPE]");
            sql.Append("\t, EXP.EMC AS [EXP_MOD]");
            sql.Append(" FROM");
            // The LEFT JOINs keep ADS rows that have no matching COD, weapon-type or EXP row, and
            // those columns then come back NULL. EXP rows are matched on the same student key plus
            // SQ.
            sql.Append("\tSTU INNER JOIN (((ADS");
            sql.Append("\t\tLEFT JOIN COD ON COD.TC = 'ADS' AND COD.FC = 'CD' AND COD.CD = ADS.CD AND COD.DEL = 0)");
            sql.Append("\t\tLEFT JOIN COD AS COD_WT ON COD_WT.TC = 'ADS' AND COD_WT.FC = 'WT' AND COD_WT.CD = ADS.WT AND COD_WT.DEL = 0)");
            sql.Append("\t\tLEFT JOIN EXP ON " + (adsHasPID ? "EXP.PID = ADS.PID" : "EXP.SC = ADS.SC AND EXP.SN = ADS.SN") + " AND EXP.SQ = ADS.SQ AND EXP.DEL = 0)");
            sql.Append("\t ON " + (adsHasPID ? "ADS.PID = STU.ID" : "ADS.SC = STU.SC AND ADS.SN = STU.SN"));
            sql.Append(" WHERE");
            sql.Append("\tSTU.DEL = 0 AND ADS.DEL = 0");
            // The text of Settings.AeriesSchoolString is spliced directly into the IN clause.
            sql.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            // UNION, not UNION ALL, drops duplicate rows from both halves. There is no ORDER BY,
            // so row order is not fixed.
            sql.Append(" UNION");
            sql.Append(" SELECT");
            sql.Append("\tSTU.ID");
            sql.Append("\t, STU.CID");
            sql.Append("\t, STU.LN");
            sql.Append("\t, STU.FN");
            sql.Append("\t, STU.MN");
            sql.Append("\t, STU.BD");
            sql.Append("\t, DIS.SCL AS [SITE_ID]");
            sql.Append("\t, DIS.UN AS [CREADED_BY]");
            sql.Append("\t, DIS.DT AS [CREATED_DATE]");
            sql.Append("\t, DIS.CD AS [CODE]");
            sql.Append("\t, COD.DE AS [CODE_DESC]");
            // DIS rows always take their school as the location, converted to text to match the
            // first half.
            sql.Append("\t, CONVERT(VARCHAR(MAX), DIS.SCL) AS [LOCATION]");
            sql.Append("\t, DIS.UN AS [REF_BY]");
            sql.Append("\t, CONVERT(VARCHAR(MAX), DIS.CO) AS [NOTES]");
            // DIS supplies no expulsion data, so these placeholders keep the column count and
            // order in line with the ADS half.
            sql.Append("\t, '' AS [EXP_NOTES]");
            sql.Append("\t, NULL AS [COM_DATE]");
            sql.Append("\t, NULL AS [BOARD_DATE]");
            sql.Append("\t, '' AS [WEAPON_TYPE]");
            sql.Append("\t, '' AS [EXP_MOD]");
            sql.Append(" FROM");
            sql.Append("\tSTU INNER JOIN (DIS ");
            sql.Append("\t\tLEFT JOIN COD ON COD.TC = 'DIS' AND COD.FC = 'CD' AND COD.CD = DIS.CD)");
            sql.Append("\t ON " + (disHasPID ? "DIS.PID = STU.ID" : "DIS.SC = STU.SC AND DIS.SN = STU.SN"));
            sql.Append(" WHERE");
            sql.Append("\tSTU.DEL = 0 AND DIS.DEL = 0");
            sql.Append("\tAND STU.SC IN (" + Settings.AeriesSchoolString + ")");
            DataTable data = SQLServerHelper.GetDataTable(sql.ToString(), null, Settings.AeriesCSConnectionString);

            return Process(data);
        }

        internal static List<Discipline> Process(DataTable data)
        {
            if (data == null)
            {
                return null;
            }

            // No rows gives null rather than an empty list, so callers must handle null both for a
            // null table and for an empty result.
            if (data.Rows == null || data.Rows.Count < 1)
            {
                return null;
            }

            List<Discipline> dataList = new List<Discipline>();
            foreach (DataRow row in data.Rows)
            {
                Discipline newDiscipline = new Discipline();
                newDiscipline.StudentID = row["ID"].ToString();
                newDiscipline.SSID = row["CID"].ToString();
                // Name parts are trimmed, while IDs and codes are kept as returned.
                newDiscipline.LastName = row["LN"].ToString().Trim();
                newDiscipline.FirstName = row["FN"].ToString().Trim();
                newDiscipline.MiddleName = row["MN"].ToString().Trim();
                // DBNull dates become null, and any other value goes through Convert.ToDateTime.
                // The NULL COM_DATE and BOARD_DATE from the DIS half always become null here.
                newDiscipline.BirthDate = (row["BD"] == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(row["BD"]);
                newDiscipline.SiteID = row["SITE_ID"].ToString();
                newDiscipline.RecordCreatedBy = row["CREADED_BY"].ToString();
                newDiscipline.RecordCreatedTime = (row["CREATED_DATE"] == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(row["CREATED_DATE"]);
                newDiscipline.ShortCode = row["CODE"].ToString();
                newDiscipline.ShortDescription = row["CODE_DESC"].ToString();
                newDiscipline.LocationCode = row["LOCATION"].ToString();
                newDiscipline.RefferedBy = row["REF_BY"].ToString();
                newDiscipline.Notes = row["NOTES"].ToString();
                newDiscipline.ExpulsionNotes = row["EXP_NOTES"].ToString();
                newDiscipline.ExpulsionCommitteeDate = (row["COM_DATE"] == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(row["COM_DATE"]);
                newDiscipline.ExpulsionDateToBoard = (row["BOARD_DATE"] == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(row["BOARD_DATE"]);
                newDiscipline.WeaponType = row["WEAPON_TYPE"].ToString();
                newDiscipline.ExpulsionModification = row["EXP_MOD"].ToString();

                // A blank or whitespace-only creator, referrer or code becomes "Unknown"; for
                // example, a CREADED_BY of three spaces. Other blank fields stay empty.
                if (string.IsNullOrWhiteSpace(newDiscipline.RecordCreatedBy))
                {
                    newDiscipline.RecordCreatedBy = "Unknown";
                }

                if (string.IsNullOrWhiteSpace(newDiscipline.RefferedBy))
                {
                    newDiscipline.RefferedBy = "Unknown";
                }

                if (string.IsNullOrWhiteSpace(newDiscipline.ShortCode))
                {
                    newDiscipline.ShortCode = "Unknown";
                }

                dataList.Add(newDiscipline);
            }

            return dataList;
        }

    }
}
