// Stand-in for System.Data.OleDb and System.Data.SqlClient over SQLite (see README.md): rewrites the project's Jet and T-SQL forms for SQLite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.Data
{
    /// <summary>
    /// Rewrites only the Jet and T-SQL forms the project's queries use and SQLite lacks. String
    /// literals are swapped for placeholders first, so nothing inside them is touched.
    /// </summary>
    public static class SqlTranslator
    {
        private const char LiteralStart = '\u0001';
        private const char LiteralEnd = '\u0002';
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>
        /// Returns the SQLite text for a query. Each "?" becomes @p0, @p1 ... in order.
        /// </summary>
        public static string Translate(string sql)
        {
            List<string> literals = new List<string>();
            string s = Mask(sql, literals);
            s = Unpivot(s, literals);
            s = UnionParentheses(s);
            s = ReplaceCall(s, "CONVERT", args => ConvertCall(args, literals));
            s = ReplaceCall(s, "CSTR", args => args.Count == 1 ? "CAST(" + args[0] + " AS TEXT)" : null);
            s = ReplaceCall(s, "CDATE", args => args.Count == 1 ? DateLiteral(args[0], literals) : null);
            // "+" beside a string literal is T-SQL concatenation.
            s = Regex.Replace(s, "(?<=" + LiteralEnd + @"\s*)\+|\+(?=\s*" + LiteralStart + ")", "||");
            s = Regex.Replace(s, @"\bDISTINCTROW\b", "DISTINCT", Options);
            int next = 0;
            s = Regex.Replace(s, @"\?", m => "@p" + next++);
            return Unmask(s, literals);
        }

        /// <summary>
        /// Returns the items of the first SELECT's column list, e.g. "5 AS [SC]".
        /// </summary>
        public static List<string> SelectList(string sql)
        {
            List<string> literals = new List<string>();
            string s = Mask(sql, literals);
            Match head = Regex.Match(s, @"^\s*SELECT\s+(DISTINCT\s+)?", Options);
            if (!head.Success)
            {
                return new List<string>();
            }
            int from = head.Length;
            int depth = 0;
            Regex fromWord = new Regex(@"\GFROM\b", Options);
            for (; from < s.Length; from++)
            {
                if (s[from] == '(') { depth++; }
                else if (s[from] == ')') { depth--; }
                else if (depth == 0 && (char.IsWhiteSpace(s[from - 1]) || s[from - 1] == ')') && fromWord.IsMatch(s, from)) { break; }
            }
            return Split(s.Substring(head.Length, from - head.Length)).Select(item => Unmask(item, literals)).ToList();
        }

        /// <summary>
        /// "(SELECT k, c1, c2 FROM T) P UNPIVOT (V FOR N IN (c1, c2)) AS A" becomes a UNION ALL
        /// with one member per listed column, keeping the rows where that column is not NULL.
        /// </summary>
        private static string Unpivot(string s, List<string> literals)
        {
            Regex pivot = new Regex(@"\)\s*(\w+)\s+UNPIVOT\s*\(\s*(\w+)\s+FOR\s+(\w+)\s+IN\s*\(([^()]*)\)\s*\)\s*(?:AS\s+)?(\w+)", Options);
            Match m;
            while ((m = pivot.Match(s)).Success)
            {
                int open = MatchParenthesis(s, m.Index, -1);
                string inner = s.Substring(open + 1, m.Index - open - 1);
                List<string> listed = Split(m.Groups[4].Value);
                string selected = Regex.Match(inner, @"^\s*SELECT\s+(.*?)\s+FROM\s", Options).Groups[1].Value;
                List<string> keys = Split(selected).Select(ColumnName)
                    .Where(k => !listed.Any(c => ColumnName(c).Equals(k, StringComparison.OrdinalIgnoreCase))).ToList();
                string keyList = keys.Count > 0 ? string.Join(", ", keys) + ", " : "";
                IEnumerable<string> members = listed.Select(c => "SELECT " + keyList
                    + Literal("'" + ColumnName(c) + "'", literals) + " AS " + m.Groups[3].Value + ", " + c + " AS " + m.Groups[2].Value
                    + " FROM (" + inner + ") " + m.Groups[1].Value + " WHERE " + c + " IS NOT NULL");
                s = s.Substring(0, open) + "(" + string.Join(" UNION ALL ", members) + ") AS " + m.Groups[5].Value
                    + s.Substring(m.Index + m.Length);
            }
            return s;
        }

        /// <summary>
        /// "UNION (SELECT ...)" becomes "UNION SELECT ...".
        /// </summary>
        private static string UnionParentheses(string s)
        {
            Regex union = new Regex(@"\bUNION(\s+ALL)?\s*\((?=\s*SELECT\b)", Options);
            Match m;
            while ((m = union.Match(s)).Success)
            {
                int open = m.Index + m.Length - 1;
                int close = MatchParenthesis(s, open, 1);
                s = s.Substring(0, open) + " " + s.Substring(open + 1, close - open - 1) + " " + s.Substring(close + 1);
            }
            return s;
        }

        /// <summary>
        /// CONVERT(VARCHAR..., x) becomes CAST(x AS TEXT); CONVERT(DATETIME, x) becomes x, or the
        /// ISO date text when x is an 'MM/dd/yyyy' literal. Other types are left alone.
        /// </summary>
        private static string ConvertCall(List<string> args, List<string> literals)
        {
            string type = args[0].ToUpperInvariant();
            if (args.Count >= 2 && type.StartsWith("VARCHAR"))
            {
                return "CAST(" + args[1] + " AS TEXT)";
            }
            if (args.Count >= 2 && type == "DATETIME")
            {
                return DateLiteral(args[1], literals);
            }
            return null;
        }

        /// <summary>
        /// Turns an 'MM/dd/yyyy' literal into 'yyyy-MM-dd'; anything else is returned as is.
        /// </summary>
        private static string DateLiteral(string arg, List<string> literals)
        {
            Match m = Regex.Match(arg, "^" + LiteralStart + @"(\d+)" + LiteralEnd + "$");
            DateTime date;
            if (m.Success)
            {
                string quoted = literals[int.Parse(m.Groups[1].Value)];
                string text = quoted.Substring(1, quoted.Length - 2);
                if (DateTime.TryParseExact(text, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return Literal("'" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'", literals);
                }
            }
            return arg;
        }

        /// <summary>
        /// Replaces each call NAME(args) with what build returns for its arguments; null keeps the
        /// call unchanged.
        /// </summary>
        private static string ReplaceCall(string s, string name, Func<List<string>, string> build)
        {
            Regex call = new Regex(@"\b" + name + @"\s*\(", Options);
            int start = 0;
            Match m;
            while ((m = call.Match(s, start)).Success)
            {
                int open = m.Index + m.Length - 1;
                int close = MatchParenthesis(s, open, 1);
                string replacement = build(Split(s.Substring(open + 1, close - open - 1)));
                if (replacement == null)
                {
                    start = open + 1;
                    continue;
                }
                s = s.Substring(0, m.Index) + replacement + s.Substring(close + 1);
                start = m.Index;
            }
            return s;
        }

        /// <summary>
        /// Finds the parenthesis matching the one at index, searching forward (step 1) or back
        /// (step -1).
        /// </summary>
        private static int MatchParenthesis(string s, int index, int step)
        {
            int depth = 0;
            for (int i = index; i >= 0 && i < s.Length; i += step)
            {
                if (s[i] == '(') { depth += step; }
                else if (s[i] == ')') { depth -= step; }
                if (depth == 0) { return i; }
            }
            throw new InvalidOperationException("Unbalanced parentheses in SQL: " + s);
        }

        /// <summary>
        /// Splits at commas outside parentheses and trims each item.
        /// </summary>
        private static List<string> Split(string s)
        {
            List<string> items = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') { depth++; }
                else if (s[i] == ')') { depth--; }
                else if (s[i] == ',' && depth == 0)
                {
                    items.Add(s.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            items.Add(s.Substring(start).Trim());
            return items;
        }

        /// <summary>
        /// "IMM.[P1]" gives "P1".
        /// </summary>
        private static string ColumnName(string item)
        {
            return item.Substring(item.LastIndexOf('.') + 1).Trim().Trim('[', ']');
        }

        private static string Mask(string sql, List<string> literals)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                if (sql[i] != '\'')
                {
                    sb.Append(sql[i++]);
                    continue;
                }
                int j = i + 1;
                while (j < sql.Length && (sql[j] != '\'' || (j + 1 < sql.Length && sql[j + 1] == '\'')))
                {
                    j += sql[j] == '\'' ? 2 : 1;
                }
                j = Math.Min(j, sql.Length - 1);
                sb.Append(Literal(sql.Substring(i, j - i + 1), literals));
                i = j + 1;
            }
            return sb.ToString();
        }

        private static string Literal(string quoted, List<string> literals)
        {
            literals.Add(quoted);
            return LiteralStart + (literals.Count - 1).ToString(CultureInfo.InvariantCulture) + LiteralEnd;
        }

        private static string Unmask(string s, List<string> literals)
        {
            return Regex.Replace(s, LiteralStart + @"(\d+)" + LiteralEnd, m => literals[int.Parse(m.Groups[1].Value)]);
        }
    }
}
