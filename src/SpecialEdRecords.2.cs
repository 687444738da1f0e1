/*
 * Reads SISDB.SPE rows that have a non-empty DISABIL and a SP_ED_PLACEMENT, and keeps only the
 * first row for each student ID. Rows are mapped from the DataTable that DB.Execute returns rather
 * than through a reader callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace AeriesExtract.Data
{
    public class SpecialEdRecords
    {
        public static List<SpecialEd> Get()
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("    ID AS StudentID,");
            cmdText.AppendLine("    DISABIL AS DisabilityPrimary,");
            cmdText.AppendLine("    DISABIL2 AS DisabilitySecondary,");
            cmdText.AppendLine("    SP_ED_PLACEMENT AS InstructPlacement");
            cmdText.AppendLine("FROM");
            cmdText.AppendLine("    SISDB.SPE");
            cmdText.AppendLine("WHERE");
            // Rows with DISABIL null or empty, or with the placement null, are left out. DISABIL2
            // may still be null, and it then becomes an empty string.
            cmdText.AppendLine("    (DISABIL IS NOT NULL) AND");
            cmdText.AppendLine("    DISABIL != '' AND");
            cmdText.AppendLine("    SP_ED_PLACEMENT IS NOT NULL");

            DataTable returnValue = DB.Execute(cmdText.ToString(), OnFillParameters);
            List<SpecialEd> results = new List<SpecialEd>();

            foreach (DataRow row in returnValue.Rows)
            {
                SpecialEd read = new SpecialEd();

                read.StudentID = Convert.ToString(row["StudentID"]);
                read.DisabilityPrimary = Convert.ToString(row["DisabilityPrimary"]);
                read.DisabilitySecondary = Convert.ToString(row["DisabilitySecondary"]);
                read.InstructPlacement = Convert.ToString(row["InstructPlacement"]);
                read.Manual = false;

                // The first row read for a student wins, and later rows with the same StudentID
                // are dropped. Exists scans the list each time, so the work grows with the square
                // of the row count. Matching uses exact string equality.
                if (!results.Exists(s => s.StudentID == read.StudentID))
                {
                    results.Add(read);
                }
            }

            return results;
        }

        public static void OnFillParameters(SqlCommand cmd)
        {
        }
    }
}
