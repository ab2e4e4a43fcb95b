/*
 * Builds a dBASE III table file from an embedded template and fills it through the Jet OLE DB
 * provider. The constructor copies the template bytes to a disk file whose base name is cut to
 * eight characters. AddFields then opens a connection on that file's folder, adds one column per
 * DbfField and drops column A. AddData inserts one row per list of strings, formatting each value
 * by the type recorded for its field. The calls must come in that order, because AddData reads the
 * field list that AddFields stores, and each failure is rethrown as a plain Exception carrying
 * only the original message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text;

//These classes can create a dbfbase table with 1 or more fields and add data to the table.
//
//USAGE:
//Dbf db = new Dbf(filename);
//db.AddFields(fields);
//db.AddData(data);

namespace TalneLor.Classes
{
    public class Dbf
    {
        /// <summary>
        /// Jet's dBASE driver treats the folder given as Data Source as the database and each .dbf
        /// file in it as a table, which is why the other methods pass the folder here and use the
        /// file name as the table name.
        /// </summary>
        private static string _formatConnectingString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};"
                                                 + "Extended Properties=dBASE III";
        /// <summary>
        /// Full path of the working file after its base name is shortened; set once by the
        /// constructor and used by both methods that open connections.
        /// </summary>
        private string _safeFileName;
        /// <summary>
        /// Field list stored by AddFields; AddData builds every INSERT from its names, lengths and
        /// types, and matches it position by position against each row's strings.
        /// </summary>
        private List<DbfField> _fields;

        public Dbf(string fileName)
        {
            // The name is shortened before the file is created, so customerlist.dbf becomes
            // customer.dbf in the same folder, and FileMode.Create replaces any file already there
            // under that name.
            _safeFileName = GetSafeDbfOperatingFileName(fileName);
            try
            {
                using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("TalneLor.Resources.dbase3.dbf"))
                {
                    using (FileStream output = new FileStream(_safeFileName, FileMode.Create))
                    {
                        byte[] resourceBytes = new byte[resource.Length];
                        resource.Read(resourceBytes, 0, (int)resource.Length);
                        output.Write(resourceBytes, 0, (int)resource.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message survives the rethrow; the original exception is not kept as an
                // inner exception.
                throw new Exception("Error extracting .dbf resource file. " + ex.Message);
            }
        }

        public void AddFields(List<DbfField> fields)
        {
            _fields = fields;
            // With the folder as Data Source, the table is addressed by its file name, extension
            // included.
            string tableName = Path.GetFileName(_safeFileName);
            try
            {
                using (OleDbConnection conn = new OleDbConnection(string.Format(_formatConnectingString, Path.GetDirectoryName(_safeFileName))))
                {
                    conn.Open();
                    using (OleDbCommand cmd = new OleDbCommand("", conn))
                    {
                        // One ALTER TABLE statement is run per field, in list order.
                        foreach (DbfField field in fields)
                        {
                            // Types map as follows: int to NUMERIC with FieldLength digits,
                            // DateTime to DATE, long to MEMO, and any other type, string included,
                            // to CHAR of FieldLength characters.
                            if (field.FieldType == typeof(int))
                            {
                                cmd.CommandText = String.Format("ALTER TABLE {0} ADD COLUMN {1} NUMERIC({2})", tableName, GetSafeDbfFieldName(field.FieldName), field.FieldLength);
                            }
                            else if (field.FieldType == typeof(DateTime))
                            {
                                cmd.CommandText = String.Format("ALTER TABLE {0} ADD COLUMN {1} DATE", tableName, GetSafeDbfFieldName(field.FieldName));
                            }
                            else if (field.FieldType == typeof(long))
                            {
                                cmd.CommandText = String.Format("ALTER TABLE {0} ADD COLUMN {1} MEMO", tableName, GetSafeDbfFieldName(field.FieldName));
                            }
                            else // string
                            {
                                cmd.CommandText = String.Format("ALTER TABLE {0} ADD COLUMN {1} CHAR({2})", tableName, GetSafeDbfFieldName(field.FieldName), field.FieldLength);
                            }
                            cmd.ExecuteNonQuery();
                        }
                        // Column A, taken over from the copied template, is removed only after the
                        // requested columns have been added.
                        cmd.CommandText = string.Format("ALTER TABLE {0} DROP COLUMN A", tableName);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error writing .dbf headers. " + ex.Message);
            }
        }

        /// <summary>
        /// Each inner list is one row and must hold at least as many strings as there are fields,
        /// read by position; with a shorter row the indexing throws and the error is wrapped like
        /// any other. AddFields must have run first on this instance, because the field list comes
        /// from there.
        /// </summary>
        public void AddData(List<List<string>> data)
        {
            string tableName = Path.GetFileName(_safeFileName);
            StringBuilder ins = new StringBuilder();
            string value = "";
            // Only a holder for DateTime.TryParse; its starting value is never written to the
            // table.
            DateTime date = DateTime.Now;
            try
            {
                using (OleDbConnection conn = new OleDbConnection(string.Format(_formatConnectingString, Path.GetDirectoryName(_safeFileName))))
                {
                    conn.Open();
                    // The inner catch labels failures while inserting and the outer catch wraps
                    // them again, so a bad number surfaces as "Error opening .dbf connection.
                    // Error writing .dbf data row(s). Invalid numeric value ...".
                    try
                    {
                        using (OleDbCommand cmd = new OleDbCommand("", conn))
                        {
                            // Rows are inserted one statement at a time with no transaction, so
                            // rows before a failing row stay in the file.
                            for (int k = 0; k < data.Count; k++)
                            {
                                List<string> currRow = data[k];
                                // Clears the builder so each row's statement starts empty.
                                ins.Length = 0;
                                ins.Append("INSERT INTO " + tableName + " (");
                                foreach (DbfField field in _fields)
                                {
                                    ins.Append(GetSafeDbfFieldName(field.FieldName) + ",");
                                }
                                // Removes the comma after the last column name.
                                ins.Length -= 1;
                                ins.Append(") VALUES (");
                                for (int j = 0; j < _fields.Count; j++)
                                {
                                    // Values are trimmed before any check, so a numeric value of
                                    // only spaces counts as empty and becomes NULL.
                                    value = currRow[j].Trim();
                                    if (_fields[j].FieldType == typeof(int))
                                    {
                                        if (String.IsNullOrEmpty(value))
                                        {
                                            ins.Append("NULL,");
                                        }
                                        else
                                        {
                                            // The text is cut to FieldLength characters before
                                            // checking, so with a length of 3 the value 12345 is
                                            // written as 123.
                                            string number = value.Substring(0, Math.Min(_fields[j].FieldLength, value.Length));
                                            decimal parsed;
                                            // Only an optional leading sign, digits and a decimal
                                            // point in invariant form are accepted, so 1,000 or
                                            // 1e3 fail; the checked text is then inserted unquoted
                                            // exactly as cut.
                                            if (!decimal.TryParse(number, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsed))
                                            {
                                                throw new FormatException("Invalid numeric value '" + number + "'.");
                                            }
                                            ins.Append(String.Format("{0},", number));
                                        }
                                    }
                                    else if (_fields[j].FieldType == typeof(DateTime))
                                    {
                                        // Parsing follows the current culture. The date is written
                                        // as a Jet #yyyy-MM-dd# literal with any time of day
                                        // dropped, and text that does not parse becomes NULL
                                        // instead of an error.
                                        if (DateTime.TryParse(value, out date))
                                        {
                                            ins.Append(String.Format("#{0:yyyy-MM-dd}#,", date));
                                        }
                                        else
                                        {
                                            ins.Append("NULL,");
                                        }
                                    }
                                    else
                                    {
                                        // Strings are cut to FieldLength before quotes are
                                        // doubled, so a cut value never ends in half of an escaped
                                        // quote. Memo text, whose length is ignored, is kept whole.
                                        ins.Append(String.Format("'{0}',", (_fields[j].FieldType == typeof(long) ? value : value.Substring(0, Math.Min(_fields[j].FieldLength, value.Length))).Replace("'", "''")));
                                    }
                                }
                                // Removes the comma after the last value before the list is
                                // closed.
                                ins.Length -= 1;
                                ins.Append(")");
                                cmd.CommandText = ins.ToString();
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error writing .dbf data row(s). " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error opening .dbf connection. " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the folder and extension and cuts the base name to its first eight characters, for
        /// example C:\out\customerlist.dbf becomes C:\out\customer.dbf; two names sharing those
        /// eight characters map to the same file.
        /// </summary>
        private static string GetSafeDbfOperatingFileName(string unsafeName)
        {
            string ext = Path.GetExtension(unsafeName);
            string fil = Path.GetFileNameWithoutExtension(unsafeName);
            if (fil.Length > 8)
            {
                fil = fil.Substring(0, 8);
            }
            return Path.Combine(Path.GetDirectoryName(unsafeName), fil + ext);
        }

        /// <summary>
        /// Cuts a field name to ten characters and brackets it, so CustomerNumber becomes
        /// [CustomerNu]. The same form is used when adding columns and when inserting, which keeps
        /// both in step, and names alike in their first ten characters give the same column.
        /// </summary>
        private static string GetSafeDbfFieldName(string unsafeName)
        {
            return "[" + unsafeName.Substring(0, Math.Min(10, unsafeName.Length)) + "]";
        }
    }

    /// <summary>
    /// FieldLength sets the width of NUMERIC and CHAR columns and the cut-off for their values on
    /// insert; DATE and MEMO columns ignore it.
    /// </summary>
    public struct DbfField
    {
        public string FieldName;
        public int FieldLength;
        public Type FieldType;
        public DbfField(string fieldName, int fieldLength, Type fieldType)
        {
            this.FieldName = fieldName;
            this.FieldLength = fieldLength;
            this.FieldType = fieldType;
        }
    }

}
