using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TalneLor.Classes
{
    /// <summary>
    /// The samples of a dataset, sortable in a grid and saved inside the .hze file.
    /// </summary>
    public class SampleCollection : TalBindingList<Sample>
    {
        /// <summary>
        /// HZSAMPLE column names, in the column order Sample(string) reads.
        /// </summary>
        private static readonly string[] ExportNames =
        {
            "SRPID", "Sampdate", "Sampnum", "Samptime", "Dupsamp", "Matrix", "Fieldid", "Aocid",
            "Latdeg", "Latmin", "Latsec", "Longdeg", "Longmin", "Longsec", "Stplanex", "Stplaney",
            "Depthtop", "Depthbot", "Grndelev", "Wellelev", "Samptype", "Datelab", "Sampmeth",
            "Sampnote", "Submitdate", "QAQC", "Coordmeth", "Coordnote", "Deptogwbef", "Deptogwpos",
            "Screentop", "Screenbot", "Wellpermit", "Srp_dir", "Samplabid",
        };
        /// <summary>
        /// The Sample property written under each of ExportNames.
        /// </summary>
        private static readonly string[] ExportProperties =
        {
            "SRPID", "SampleDate", "SampleNumber", "SampleTime", "DuplicateSample", "Matrix", "FieldID", "AOCID",
            "LatitudeDegree", "LatitudeMinute", "LatitudeSecond", "LongitudeDegree", "LongitudeMinute", "LongitudeSecond", "StatePlaneX", "StatePlaneY",
            "DepthTop", "DepthBottom", "GroundElevation", "WellElevation", "SampleType", "DateToLaboratory", "SampleMethod",
            "SampleNote", "SubmitDate", "QAQC", "Coordmeth", "Coordnote", "DepToGwBef", "DepToGwPos",
            "Screentop", "Screenbot", "Wellpermit", "Srp_dir", "Samplabid",
        };

        /// <summary>
        /// Reads a sample file, one sample a line. Returns null when every line was read;
        /// otherwise the messages, and none of the file's samples are added.
        /// </summary>
        public List<string> Import(string fileName)
        {
            List<string> errorMessages = new List<string>();
            List<Sample> samples = new List<Sample>();
            string[] lines = File.ReadAllLines(fileName);

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                {
                    continue;
                }
                try
                {
                    samples.Add(new Sample(lines[i]));
                }
                catch (Exception e)
                {
                    errorMessages.Add(String.Format("Error reading line {0} of Sample file '{1}'. {2}", i + 1, fileName, e.Message));
                }
            }
            if (errorMessages.Count > 0)
            {
                return errorMessages;
            }
            foreach (Sample sample in samples)
            {
                this.Add(sample);
            }
            return null;
        }

        /// <summary>
        /// Writes the HZSAMPLE file: dBASE III for a .dbf name, tab-separated text otherwise.
        /// </summary>
        public void Export(string fileName)
        {
            List<DbfField> fields = new List<DbfField>();
            List<List<string>> rows = new List<List<string>>();

            for (int i = 0; i < ExportNames.Length; i++)
            {
                fields.Add(new DbfField(ExportNames[i], Sample.FieldLengthMatrix[ExportProperties[i]], typeof(String)));
            }
            foreach (Sample sample in this)
            {
                rows.Add(ExportProperties.Select(p => Convert.ToString(typeof(Sample).GetProperty(p).GetValue(sample, null))).ToList());
            }
            WriteTable(fileName, fields, rows);
        }

        /// <summary>
        /// Writes rows under the fields given: through Dbf for a .dbf name (any case), else as
        /// tab-separated text with a header row, each value cut to its field's width.
        /// </summary>
        internal static void WriteTable(string fileName, List<DbfField> fields, List<List<string>> rows)
        {
            if (Path.GetExtension(fileName).ToLower() == ".dbf")
            {
                Dbf dbf = new Dbf(fileName);
                dbf.AddFields(fields);
                dbf.AddData(rows);
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Join("\t", fields.Select(f => f.FieldName)));
            foreach (List<string> row in rows)
            {
                // A date field has width -1 and is written whole.
                sb.AppendLine(String.Join("\t", row.Select((value, i) => fields[i].FieldLength < 0 ? value : value.Substring(0, Math.Min(fields[i].FieldLength, value.Length)))));
            }
            File.WriteAllText(fileName, sb.ToString());
        }
    }
}
