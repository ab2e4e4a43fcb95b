/*
 * Holds one laboratory result row and builds it from a quoted, comma-separated line. The line
 * constructor splits only on unquoted delimiters, then reads fifteen columns in fixed order
 * through Edd.FillValue, stepping over each captured delimiter. Both constructors start from
 * InitializeValues, so every string field begins empty, Filtered begins at the first allowed entry
 * and AnalysisDate at DateTime.MinValue.
 */
using System;
using System.Text.RegularExpressions;

namespace TalneLor.Classes
{
    /// <summary>
    /// One laboratory result of a sample.
    /// </summary>
    [Serializable]
    public class Result
    {
        public string SRPID { get; set; }

        public string SampleDate { get; set; }

        public string SampleNumber { get; set; }

        public string LaboratoryID { get; set; }

        public string Matrix { get; set; }

        /// <summary>
        /// One of Constants.ListResultFilteredUnfiltered.
        /// </summary>
        public string Filtered { get; set; }

        public string AnalysisMethod { get; set; }

        /// <summary>
        /// DateTime.MinValue when the file gives no date.
        /// </summary>
        public DateTime AnalysisDate { get; set; }

        public string ParameterName { get; set; }

        public string CasNumber { get; set; }

        public string ResultValue { get; set; }

        public string Qualifier { get; set; }

        public string Units { get; set; }

        public string DetectionLimit { get; set; }

        /// <summary>
        /// Sample volume, given for air samples.
        /// </summary>
        public string SampleVolume { get; set; }

        /// <summary>
        /// Used where a Result is made without a line; afterwards no string property is null.
        /// </summary>
        public Result()
        {
            this.InitializeValues();
        }

        /// <summary>
        /// Parses one delimited record of quoted, comma-separated values into the fields below,
        /// in fixed column order, as Sample(string) does.
        /// </summary>
        public Result(string delimitedLine)
        {
            this.InitializeValues();

            // Delimiters are captured, so every value is followed by its delimiter.
            Regex delimiterRegex = new Regex(String.Format("({0}|\r\n|\n|\r)(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))", "\\,"));
            // The lookahead lets a comma or line break split only when an even number of double
            // quotes follows it, that is, when it stands outside a quoted value; a comma inside
            // quotes stays part of its value.
            string[] values = delimiterRegex.Split(delimitedLine);
            // Field k sits at index 2k because each value is followed by its delimiter: for
            // "A","B" the split gives "A", ",", "B", so SRPID is read at 0, the second position++
            // skips the comma at 1, and SampleDate is read at 2.
            int position = 0;

            this.SRPID = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.SampleDate = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.SampleNumber = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.LaboratoryID = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.Matrix = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // Filtered goes into a temporary first so it can be checked against the allowed list
            // before it is stored.
            string temp = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // A value not in ListResultFilteredUnfiltered becomes its first entry, the empty string.
            this.Filtered = Constants.ListResultFilteredUnfiltered.Contains(temp) ? temp : Constants.ListResultFilteredUnfiltered[0];
            this.AnalysisMethod = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // The only column read as a DateTime; the other fourteen stay text as they appear in
            // the line.
            this.AnalysisDate = (DateTime)Edd.FillValue(values, position++, typeof(DateTime), true); position++;
            this.ParameterName = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.CasNumber = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.ResultValue = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.Qualifier = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.Units = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.DetectionLimit = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            this.SampleVolume = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
        }

        private void InitializeValues()
        {
            this.SRPID = "";
            this.SampleDate = "";
            this.SampleNumber = "";
            this.LaboratoryID = "";
            this.Matrix = "";
            // Uses the same first list entry that the line constructor falls back to, so a new
            // Result and one with an unknown Filtered value agree.
            this.Filtered = Constants.ListResultFilteredUnfiltered[0];
            this.AnalysisMethod = "";
            this.AnalysisDate = DateTime.MinValue;
            this.ParameterName = "";
            this.CasNumber = "";
            this.ResultValue = "";
            this.Qualifier = "";
            this.Units = "";
            this.DetectionLimit = "";
            this.SampleVolume = "";
        }

        /// <summary>
        /// Shows the sample number wherever a Result is displayed as text.
        /// </summary>
        public override string ToString()
        {
            return this.SampleNumber;
        }
    }
}
