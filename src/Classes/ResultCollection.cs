using System;
using System.Collections.Generic;
using System.IO;

namespace TalneLor.Classes
{
    /// <summary>
    /// The results of a dataset, sortable in a grid and saved inside the .hze file.
    /// </summary>
    public class ResultCollection : TalBindingList<Result>
    {
        /// <summary>
        /// HZRESULT column names. Sampvol comes last, as it is written only for air results.
        /// </summary>
        private static readonly string[] ExportNames =
        {
            "SRPID", "Sampdate", "Sampnum", "Labsampid", "Matrix", "Filtered", "Analmeth", "Analdate",
            "Paramname", "Casno", "Result", "Qualifier", "Units", "Mdl", "Sampvol",
        };
        /// <summary>
        /// The Result property written under each of ExportNames.
        /// </summary>
        private static readonly string[] ExportProperties =
        {
            "SRPID", "SampleDate", "SampleNumber", "LaboratoryID", "Matrix", "Filtered", "AnalysisMethod", "AnalysisDate",
            "ParameterName", "CasNumber", "ResultValue", "Qualifier", "Units", "DetectionLimit", "SampleVolume",
        };
        /// <summary>
        /// The width of each of ExportNames; -1 for the date.
        /// </summary>
        private static readonly int[] ExportWidths = { 24, 10, 50, 20, 15, 1, 15, -1, 60, 12, 14, 5, 10, 14, 10 };

        /// <summary>
        /// True once a result whose matrix contains AIR has been imported.
        /// </summary>
        public bool IsAir { get; set; }

        /// <summary>
        /// Reads a result file, one result a line. A line that can't be read is skipped with a
        /// message, and the rest are kept. Returns null when there are no messages.
        /// </summary>
        public List<string> Import(string fileName)
        {
            List<string> errorMessages = new List<string>();
            string[] lines = File.ReadAllLines(fileName);

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                {
                    continue;
                }
                try
                {
                    Result result = new Result(lines[i]);
                    this.Add(result);
                    if (result.Matrix.IndexOf("AIR") != -1)
                    {
                        this.IsAir = true;
                    }
                }
                catch (Exception e)
                {
                    errorMessages.Add(String.Format("Error reading line {0} of Result file '{1}'. {2}", i + 1, fileName, e.Message));
                }
            }
            return (errorMessages.Count > 0 ? errorMessages : null);
        }

        /// <summary>
        /// Writes the HZRESULT file: dBASE III for a .dbf name, tab-separated text otherwise.
        /// The Sampvol column is written only when isAir is true.
        /// </summary>
        public void Export(string fileName, bool isAir)
        {
            bool isDbf = Path.GetExtension(fileName).ToLower() == ".dbf";
            int count = isAir ? ExportNames.Length : ExportNames.Length - 1;
            List<DbfField> fields = new List<DbfField>();
            List<List<string>> rows = new List<List<string>>();

            for (int i = 0; i < count; i++)
            {
                fields.Add(new DbfField(ExportNames[i], ExportWidths[i], ExportWidths[i] < 0 ? typeof(DateTime) : typeof(String)));
            }
            foreach (Result result in this)
            {
                List<string> row = new List<string>();
                for (int i = 0; i < count; i++)
                {
                    if (ExportProperties[i] == "AnalysisDate")
                    {
                        // Text holds mm/dd/yy; Dbf parses the date and stores it as a dBASE date.
                        row.Add(result.AnalysisDate == DateTime.MinValue ? "" : result.AnalysisDate.ToString(isDbf ? "yyyy-MM-dd" : "MM/dd/yy"));
                    }
                    else
                    {
                        row.Add(Convert.ToString(typeof(Result).GetProperty(ExportProperties[i]).GetValue(result, null)));
                    }
                }
                rows.Add(row);
            }
            SampleCollection.WriteTable(fileName, fields, rows);
        }
    }
}
