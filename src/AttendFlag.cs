/*
 * Holds one attendance code with its description and the yes/no flags derived from its type, and
 * writes them as one tab-separated line.
 */
#region using statements

using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;

#endregion

namespace AeriesExtract.Data
{
    public class AttendFlag
    {
        #region Properties

        public string OneCharacterAttendanceCode { get; set; }
        public string ShortDescription { get; set; }
        public bool CountsAsPresent { get; set; }
        public bool CountsAsExcused { get; set; }
        public bool CountsAsReconciled { get; set; }
        public bool CountsAsTardy { get; set; }
        public bool CountsTowardTruancyCounts { get; set; }
        public bool CountsTowardTardyCounts { get; set; }
        public bool CountsTowardIrregularAttendanceCounts { get; set; }

        #endregion

        #region Formatting

        /// <summary>
        /// Field order is fixed: the code, the description, then the seven flags in declaration
        /// order, each printed by bool.ToString as True or False. A consumer splitting on tabs
        /// depends on this order, and a tab inside the description would shift every later field.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(OneCharacterAttendanceCode);
            sb.Append("\t" + ShortDescription);
            sb.Append("\t" + CountsAsPresent);
            sb.Append("\t" + CountsAsExcused);
            sb.Append("\t" + CountsAsReconciled);
            sb.Append("\t" + CountsAsTardy);
            sb.Append("\t" + CountsTowardTruancyCounts);
            sb.Append("\t" + CountsTowardTardyCounts);
            sb.Append("\t" + CountsTowardIrregularAttendanceCounts);

            return sb.ToString();
        }

        #endregion
    }
}
