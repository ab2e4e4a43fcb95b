// Stand-in for the Microsoft Jet 4.0 OLE DB provider's dBASE driver, which doesn't exist off
// Windows. It runs the three statements that TalneLor's Dbf class sends, on the table files.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    /// <summary>
    /// Runs ALTER TABLE t ADD COLUMN [n] CHAR(w), NUMERIC(w) or DATE; ALTER TABLE t DROP COLUMN n;
    /// and INSERT INTO t ([a],[b]) VALUES ('text', 12, #2024-03-15#, NULL). Anything else throws.
    /// </summary>
    public class OleDbCommand : IDisposable
    {
        private static readonly Regex AddColumn = new Regex(@"^ALTER TABLE (\S+) ADD COLUMN \[?([^\]\s]+)\]? (CHAR|NUMERIC|DATE)(?:\((\d+)\))?$", RegexOptions.IgnoreCase);
        private static readonly Regex DropColumn = new Regex(@"^ALTER TABLE (\S+) DROP COLUMN \[?([^\]\s]+)\]?$", RegexOptions.IgnoreCase);
        private static readonly Regex Insert = new Regex(@"^INSERT INTO (\S+) \(([^)]*)\) VALUES \((.*)\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Value = new Regex(@"\G\s*('(?:[^']|'')*'|#[^#]*#|NULL|[-+]?[0-9]*\.?[0-9]+)\s*(,|$)", RegexOptions.IgnoreCase);

        private OleDbConnection _connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            this.CommandText = commandText;
            this._connection = connection;
        }

        /// <summary>
        /// The statement to run.
        /// </summary>
        public string CommandText { get; set; }

        /// <summary>
        /// Runs the statement, rewriting the table file. Returns the number of records added.
        /// </summary>
        public int ExecuteNonQuery()
        {
            string text = this.CommandText.Trim();
            Match match;
            if ((match = AddColumn.Match(text)).Success)
            {
                DbaseTable table = this.Load(match.Groups[1].Value);
                string type = match.Groups[3].Value.ToUpper();
                if (type != "DATE" && !match.Groups[4].Success)
                {
                    throw new InvalidOperationException("A width is required: " + text);
                }
                table.AddField(match.Groups[2].Value, type[0], type == "DATE" ? 8 : int.Parse(match.Groups[4].Value));
                table.Save();
                return 0;
            }
            if ((match = DropColumn.Match(text)).Success)
            {
                DbaseTable table = this.Load(match.Groups[1].Value);
                table.DropField(match.Groups[2].Value);
                table.Save();
                return 0;
            }
            if ((match = Insert.Match(text)).Success)
            {
                DbaseTable table = this.Load(match.Groups[1].Value);
                string[] columns = match.Groups[2].Value.Split(',');
                List<string> values = ParseValues(match.Groups[3].Value);
                if (columns.Length != values.Count)
                {
                    throw new InvalidOperationException("The column and value counts differ: " + text);
                }
                Dictionary<string, string> record = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < columns.Length; i++)
                {
                    record[columns[i].Trim().Trim('[', ']')] = values[i];
                }
                table.AddRecord(record);
                table.Save();
                return 1;
            }
            throw new NotSupportedException("Statement not supported: " + text);
        }

        public void Dispose()
        {
        }

        private DbaseTable Load(string tableName)
        {
            return new DbaseTable(Path.Combine(this._connection.DataSource, tableName));
        }

        /// <summary>
        /// Splits a VALUES list: quoted text loses its quotes and its doubled quotes, a date
        /// becomes yyyyMMdd, a number stays as it is, and NULL becomes null.
        /// </summary>
        private static List<string> ParseValues(string list)
        {
            List<string> values = new List<string>();
            int position = 0;
            while (position < list.Length)
            {
                Match match = Value.Match(list, position);
                if (!match.Success || match.Length == 0)
                {
                    throw new InvalidOperationException("Unreadable value at: " + list.Substring(position));
                }
                string value = match.Groups[1].Value;
                if (value.StartsWith("'"))
                {
                    values.Add(value.Substring(1, value.Length - 2).Replace("''", "'"));
                }
                else if (value.StartsWith("#"))
                {
                    values.Add(DateTime.ParseExact(value.Trim('#'), "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("yyyyMMdd"));
                }
                else
                {
                    values.Add(value.ToUpper() == "NULL" ? null : value);
                }
                position += match.Length;
            }
            return values;
        }
    }
}
