/*
 * Holds one project's header fields together with its samples and results, and moves that data
 * between files and memory. Import reads each result file, then reads a matching .smp sample file
 * or builds samples from the results, and appends both to Results and Samples while setting
 * Directory and IsAir. Export writes three files, one each for project, samples and results, from
 * the current state. ExportProjectInfo writes the project file as tab-separated text or hands it
 * to ExportDbf. Serialize and Deserialize save and load the whole object as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace TalneLor.Classes
{
    /// <summary>
    /// The attribute plus the public parameterless constructor let XmlSerializer create and fill
    /// instances in Deserialize.
    /// </summary>
    [Serializable]
    public class Edd
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public Edd()
        {
            // Every string starts empty rather than null, so the Substring and Length calls in
            // ExportProjectInfo do not throw on a fresh instance.
            this.SampleFileName = "";
            this.ResultFileName = "";
            this.SRPID = "";
            this.Directory = "";
            this.Description = "";
            this.Consultant = "";
            // Phase and Status take the first entry of the Constants lists, so those lists must be
            // non-empty or construction throws.
            this.Phase = Constants.ListProjectPhase[0];
            this.Status = Constants.ListProjectStatus[0];
            this.Transmit = "";
            this.SubmitDate = "";
            this.PackageNumber = "";
            this.ConName = "";
            this.ConTel = "";
            this.ConText = "";
            this.ContEmail = "";
            // Both collections are created here because Import only adds to them and never creates
            // them.
            this.Samples = new SampleCollection();
            this.Results = new ResultCollection();
            // IsAir starts false, and Import sets it to true when results come from air.
            this.IsAir = false;
        }



        /// <summary>
        /// filenames (including paths) for sample and result files.
        /// </summary>
        public string SampleFileName { get; set; }
        public string ResultFileName { get; set; }

        /// <summary>
        /// Site Remediation Program ID
        /// </summary>
        public string SRPID { get; set; }
        /// <summary>
        /// SRPD's directory number in ECMS.
        /// </summary>
        public string Directory { get; set; }
        /// <summary>
        /// Project description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Name of consultant .
        /// </summary>
        public string Consultant { get; set; }
        /// <summary>
        /// Project Phase.
        /// </summary>
        public string Phase { get; set; }
        /// <summary>
        /// Project status.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Indicates whether project is transmitted to GARREDOR EDD Task Interface (T) or Not (N).
        /// </summary>
        public string Transmit { get; set; }
        /// <summary>
        /// Date project is to be transmitted to GARREDOR HIR EDD Task Interface yyyy/mm/dd.
        /// </summary>
        public string SubmitDate { get; set; }
        /// <summary>
        /// Project package number.  Required if part of multi-project submittal.
        /// </summary>
        public string PackageNumber { get; set; }
        /// <summary>
        /// Name of contact.
        /// </summary>
        public string ConName { get; set; }
        /// <summary>
        /// Telephone number of project contact.
        /// </summary>
        public string ConTel { get; set; }
        /// <summary>
        /// Telephone number extention for project contact's telephone.
        /// </summary>
        public string ConText { get; set; }
        /// <summary>
        /// E-mail address of project contact.
        /// </summary>
        public string ContEmail { get; set; }
        /// <summary>
        /// Samples.
        /// </summary>
        public SampleCollection Samples { get; set; }
        /// <summary>
        /// Result.
        /// </summary>
        public ResultCollection Results { get; set; }
        /// <summary>
        /// Indicates whether a project has results from air matrix.
        /// </summary>
        public bool IsAir { get; set; }

        /// <summary>
        /// Returns SRPID, so wherever an Edd is turned into text, such as in a list or a debugger,
        /// it appears as its SRPID.
        /// </summary>
        public override string ToString()
        {
            return this.SRPID;
        }

        /// <summary>
        /// Imports result and sample data.
        /// </summary>
        /// <param name="resultFileNames">Result file name.</param>
        public List<string> Import(string[] resultFileNames)
        {
            // Gathers messages from every file passed in, and is returned only if at least one
            // message was added.
            List<string> errorMessages = new List<string>();
            // Collection Import calls return null when they have nothing to report, so only a
            // non-null list is copied into errorMessages.
            List<string> warningMessages = null;
            bool isCreateSampleRequired = false;
            string directory = "";
            string prevSampleNumber = "";
            string sampleFileName = "";

            ResultCollection resultItems = new ResultCollection();
            SampleCollection sampleItems = new SampleCollection();
            
            // A null or empty array returns null, the same value as a clean import, so callers
            // cannot tell the two apart.
            if ( resultFileNames == null || resultFileNames.Length == 0 )
            {
                return null;
            }

            // Each file is parsed into the cleared scratch collections and then appended to this
            // object's collections, so repeated calls to Import accumulate results and samples.
            foreach (string resultFileName in resultFileNames)
            {
                // Result
                resultItems.Clear();
                sampleItems.Clear();
                isCreateSampleRequired = false;
                // An empty name only adds an error and the loop moves on; nothing is appended
                // because the scratch collections were just cleared.
                if ( resultFileName != "" )
                {
                    if ( File.Exists(resultFileName))
                    {
                        directory = Path.GetDirectoryName(resultFileName);
                        string[] names = directory.Split(Path.DirectorySeparatorChar);
                        // Keeps at most the first 8 characters of the last folder name, so a file
                        // in a folder named ABC123456789 sets Directory to ABC12345. Each existing
                        // file overwrites it, so the last one wins.
                        this.Directory = names[names.Length - 1].Substring(0, Math.Min(8, names[names.Length - 1].Length));
                        warningMessages = resultItems.Import(resultFileName);
                        if (warningMessages != null)
                        {
                            errorMessages.AddRange(warningMessages);
                        }
                    }
                    else
                    {
                        // After this error the code still builds the sample path, but with no
                        // results the auto-populate step creates no samples.
                        errorMessages.Add(String.Format("Specified Result file '{0}' does not exist.", resultFileName));
                    }

                    // Sample
                    sampleFileName = Path.Combine(Path.GetDirectoryName(resultFileName), 
                                                  Path.GetFileNameWithoutExtension(resultFileName).Replace("result", "sample") + ".smp");
                    // The sample name swaps "result" for "sample" and forces a .smp extension, for
                    // example hzresult01.txt becomes hzsample01.smp. The Replace is
                    // case-sensitive, so HZRESULT01.txt becomes HZRESULT01.smp.
                    if (sampleFileName != "" && File.Exists(sampleFileName))
                    {
                        warningMessages = sampleItems.Import(sampleFileName);
                        if (warningMessages != null)
                        {
                            // A sample file that loads with warnings is treated as unusable, and
                            // samples are then generated from the results instead.
                            isCreateSampleRequired = true;
                            errorMessages.Add(String.Format("Error loading Sample file '{0}'. Auto populating instead.", sampleFileName));
                            errorMessages.AddRange(warningMessages);
                        }
                    }
                    else
                    {
                        isCreateSampleRequired = true;
                    }

                    if (isCreateSampleRequired)
                    {
                        prevSampleNumber = "";
                        // Sorting by SampleNumber puts equal numbers next to each other, so
                        // comparing with the previous number gives one Sample per distinct number.
                        // For example, results numbered B, A, B sort to A, B, B and yield samples
                        // A and B. A result whose SampleNumber is empty matches the initial "" and
                        // gets no sample.
                        foreach (Result result in resultItems.OrderBy(o => o.SampleNumber))
                        {
                            if (result.SampleNumber != prevSampleNumber)
                            {
                                // Each generated sample copies SRPID, date and lab ID from the
                                // first result of its group, and uses today's date in MM/dd/yyyy
                                // form as its SubmitDate.
                                sampleItems.Add(new Sample
                                {
                                    SRPID = result.SRPID,
                                    SampleNumber = result.SampleNumber,
                                    OriginalSampleNumber = result.SampleNumber,
                                    SampleDate = result.SampleDate,
                                    FieldID = result.SampleNumber,
                                    SubmitDate = DateTime.Now.ToString("MM/dd/yyyy"),
                                    Samplabid = result.LaboratoryID
                                });
                                prevSampleNumber = result.SampleNumber;
                            }
                        }
                    }
                }
                else
                {
                    // Result file is a must.
                    errorMessages.Add("A Result file is required.");
                }

                // IsAir property.
                if (resultItems.IsAir)
                {
                    // IsAir is only ever set to true here and never reset, so once any imported
                    // file is air it stays true across later files and calls.
                    this.IsAir = true;
                }

                // Adding parsed items to the collections of an Edd instance.
                foreach(Result result in resultItems)
                {
                    // Added to the existing collections, not replacing them.
                    Results.Add(result);
                }
                foreach(Sample sample in sampleItems)
                {
                    Samples.Add(sample);
                }
            }

            // Null signals that no file produced an error or warning.
            return (errorMessages.Count > 0 ? errorMessages : null);
        }
        /// <summary>
        /// Export result and sample information files.
        /// </summary>
        /// <param name="resultFileName"></param>
        public List<string> Export(string resultFileName)
        {
            List<string> errorMessages = new List<string>();
            string projectFileName = "";
            string sampleFileName = "";

            // A name containing HZRESULT in any case gets sibling names by substitution, for
            // example hzresult01.dbf gives DTST01.dbf and hzSAMPLE01.dbf. Any other name gets
            // suffixes, for example out.txt gives outDTST.txt and outSAMPLE.txt.
            if ( resultFileName.ToUpper().IndexOf("HZRESULT") > -1)
            {
                projectFileName = Path.Combine(Path.GetDirectoryName(resultFileName), Path.GetFileName(resultFileName).Replace("HZRESULT", "DTST", StringComparison.CurrentCultureIgnoreCase));
                sampleFileName = Path.Combine(Path.GetDirectoryName(resultFileName), Path.GetFileName(resultFileName).Replace("RESULT", "SAMPLE", StringComparison.CurrentCultureIgnoreCase));
            }
            else
            {
                projectFileName = Path.Combine(Path.GetDirectoryName(resultFileName), Path.GetFileNameWithoutExtension(resultFileName) + "DTST" + Path.GetExtension(resultFileName));
                sampleFileName = Path.Combine(Path.GetDirectoryName(resultFileName), Path.GetFileNameWithoutExtension(resultFileName) + "SAMPLE" + Path.GetExtension(resultFileName));
            }

            // Project(d_t_s_t)
            try
            {
                // Each of the three exports has its own try block, so a failure in one is recorded
                // and the other files are still written.
                this.ExportProjectInfo(projectFileName);
            }
            catch(Exception e)
            {
                errorMessages.Add("Error exporting project information. " + e.Message);
            }
            // Sample(_sample)
            try
            {
                this.Samples.Export(sampleFileName);
            }
            catch(Exception e)
            {
                errorMessages.Add("Error exporting sample information. " + e.Message);
            }
            // Result(hzresult_)
            try
            {
                // Send this.IsAir along with the result file name.
                this.Results.Export(resultFileName, this.IsAir);
            }
            catch(Exception e)
            {
                // Messages carry only the exception text, so the exception type and stack are not
                // passed on to the caller.
                errorMessages.Add("Error exporting result information. " + e.Message);
            }

            // Null means all three files were written without an exception.
            return (errorMessages.Count > 0 ? errorMessages : null);
        }
        /// <summary>
        /// Exports project information.
        /// </summary>
        /// <param name="fileName"></param>
        private void ExportProjectInfo(string fileName)
        {
            List<string> items = new List<string>();
            StringBuilder sb = new StringBuilder();
            DateTime dateTime;
            // Only a .dbf extension, in any case, selects the DBF writer; every other extension
            // produces tab-separated text.
            string extension = Path.GetExtension(fileName).ToLower() == ".dbf" ? "dbf" : "txt";

            if (extension == "dbf")
            {
                this.ExportDbf(fileName);
                return;
            }

            // The header names match the field names defined in ExportDbf, so both formats carry
            // the same columns.
            items.Clear();
            items.Add("Directory");
            items.Add("Desc");
            items.Add("SRPID");
            items.Add("Consultant");
            items.Add("Phase");
            items.Add("Status");
            items.Add("Transmit");
            items.Add("Submitdate");
            items.Add("Packnum");
            items.Add("Contactnam");
            items.Add("Contacttel");
            items.Add("Contactext");
            items.Add("Contactema");
            sb.AppendLine(String.Join("\t", items.ToArray()));

            items.Clear();
            // Each value is cut to the width of its DBF field. For example, a 50-character
            // Description keeps its first 40 characters, and a shorter value is left as it is.
            items.Add(this.Directory.Substring(0, Math.Min(8, this.Directory.Length)));
            items.Add(this.Description.Substring(0, Math.Min(40, this.Description.Length)));
            items.Add(this.SRPID.Substring(0, Math.Min(16, this.SRPID.Length)));
            items.Add(this.Consultant.Substring(0, Math.Min(40, this.Consultant.Length)));
            items.Add(this.Phase.Substring(0, Math.Min(12, this.Phase.Length)));
            items.Add(this.Status.Substring(0, Math.Min(10, this.Status.Length)));
            items.Add(this.Transmit.Substring(0, Math.Min(1, this.Transmit.Length)));            
            // Convert date format to mm/dd/yy.
            if (DateTime.TryParse(this.SubmitDate, out dateTime))
            {
                // A value that parses under the current culture is rewritten as two-digit month,
                // day and year, which is 8 characters, the same width the fallback branch keeps.
                items.Add(dateTime.ToString("MM/dd/yy"));
            }
            else
            {
                items.Add(this.SubmitDate.Substring(0, Math.Min(8, this.SubmitDate.Length)));
            }
            // Package number is cut to 2 characters, the width of the Packnum column.
            items.Add(this.PackageNumber.Substring(0, Math.Min(2, this.PackageNumber.Length)));
            items.Add(this.ConName.Substring(0, Math.Min(60, this.ConName.Length)));
            items.Add(this.ConTel.Substring(0, Math.Min(10, this.ConTel.Length)));
            items.Add(this.ConText.Substring(0, Math.Min(10, this.ConText.Length)));
            items.Add(this.ContEmail.Substring(0, Math.Min(254, this.ContEmail.Length)));
            sb.AppendLine(String.Join("\t", items.ToArray()));

            // Overwrites any existing file at this path.
            File.WriteAllText(fileName, sb.ToString());
        }
        /// <summary>
        /// Exports project information as a dbf format.
        /// </summary>
        /// <param name="fileName"></param>
        private void ExportDbf(string fileName)
        {
            try
            {
                // Field definitions and row values are listed in the same order and must stay
                // aligned. Unlike the text path, values are passed here untruncated, and the row
                // holds strings even for the DateTime and Int32 fields.
                Dbf dbf = new Dbf(fileName);
                List<DbfField> dbfFields = new List<DbfField>();
                dbfFields.Add(new DbfField("Directory", 8, typeof(String)));
                dbfFields.Add(new DbfField("Desc", 40, typeof(String)));
                dbfFields.Add(new DbfField("SRPID", 16, typeof(String)));
                dbfFields.Add(new DbfField("Consultant", 40, typeof(String)));
                dbfFields.Add(new DbfField("Phase", 12, typeof(String)));
                dbfFields.Add(new DbfField("Status", 10, typeof(String)));
                dbfFields.Add(new DbfField("Transmit", 1, typeof(String)));
                dbfFields.Add(new DbfField("Submitdate", -1, typeof(DateTime)));
                dbfFields.Add(new DbfField("Packnum", 2, typeof(Int32)));
                dbfFields.Add(new DbfField("Contactnam", 60, typeof(String)));
                dbfFields.Add(new DbfField("Contacttel", 10, typeof(String)));
                dbfFields.Add(new DbfField("Contactext", 10, typeof(String)));
                dbfFields.Add(new DbfField("Contactema", 254, typeof(String)));
                dbf.AddFields(dbfFields);
                // Add data
                List<string> datarow = new List<string>();
                datarow.Add(this.Directory);
                datarow.Add(this.Description);
                datarow.Add(this.SRPID);
                datarow.Add(this.Consultant);
                datarow.Add(this.Phase);
                datarow.Add(this.Status);
                datarow.Add(this.Transmit);
                datarow.Add(this.SubmitDate);
                datarow.Add(this.PackageNumber);
                datarow.Add(this.ConName);
                datarow.Add(this.ConTel);
                datarow.Add(this.ConText);
                datarow.Add(this.ContEmail);
                dbf.AddData(new List<List<string>> { datarow });
            }
            catch(Exception e)
            {
                // Only the inner message is kept, so Export reports the text as "Error exporting
                // project information. Error outputting .dbf. " followed by that message.
                throw new Exception("Error outputting .dbf. " + e.Message);
            }
        }
        /// <summary>
        /// Returns original value(from quotation if necessary) or appropriate default value
        /// </summary>
        /// <param name="tokens"></param>
        /// <param name="index"></param>
        /// <param name="type"></param>
        /// <param name="quoted"></param>
        /// <returns></returns>
        internal static object FillValue(string[] tokens, int index, Type type, bool quoted)
        {
            string val = "";

            // An index past the end or an empty token yields a default: DateTime.MinValue for
            // DateTime and "" for any other type. Every type other than DateTime comes back as a
            // string.
            if (index < tokens.Length && tokens[index].Length > 0)
            {
                val = tokens[index];
                if (quoted)
                {
                    // Quoting strips the first and last characters without checking what they are,
                    // so a quoted token must be at least two characters long. For example, "abc"
                    // in quotes gives abc, and an empty pair of quotes gives "".
                    val = val.Substring(1, val.Length - 2);
                }

                if (type == typeof(DateTime))
                {
                    if (val == "")
                    {
                        // Reached when the token was an empty pair of quotes.
                        return DateTime.MinValue;
                    }
                    else
                    {
                        // An unparsable value makes Convert.ToDateTime throw a FormatException,
                        // which reaches the caller.
                        return Convert.ToDateTime(val);
                    }
                }
                else
                {
                    return val;
                }
            }
            else
            {
                if (type == typeof(DateTime))
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Saves the current state of the object as file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="edd"></param>
        public static void Serialize(string fileName, Edd edd)
        {
            // Uses the runtime type of the instance passed in, not the declared type.
            XmlSerializer xs = new XmlSerializer(edd.GetType());
            // The new XML goes to a .tmp sibling first, so an existing file is untouched until
            // serialization has succeeded. For example, proj.edd uses proj.tmp and proj.old.
            string tempFileName = Path.ChangeExtension(fileName, ".tmp");
            string oldFileName = Path.ChangeExtension(fileName, ".old");

            // Create directory if not exist. A bare file name has no directory part and is saved
            // in the current directory.
            if (!String.IsNullOrEmpty(Path.GetDirectoryName(fileName)) && !System.IO.Directory.Exists(Path.GetDirectoryName(fileName)))
            {
                // Creates any missing folders in the path.
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName ( fileName ) );
            }

            // Save as file first
            using (FileStream fs = new FileStream(tempFileName, FileMode.Create))
            {
                xs.Serialize(fs, edd);
            }

            // Move existing file aside
            if (File.Exists(fileName))
            {
                // File.Move throws if the destination exists, so a proj.old left from an earlier
                // run stops the save at this point.
                File.Move(fileName, oldFileName);
            }
            // Rename file
            File.Move(tempFileName, fileName);
            // Remove old file;
            if ( File.Exists(oldFileName))
            {
                // The previous version is deleted only after the new file has taken its name.
                File.Delete(oldFileName);
            }
        }
        /// <summary>
        /// Load the file to rehydrate the objecdt's state.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Edd Deserialize(string fileName)
        {
            // A missing file returns this default instance, never null.
            Edd edd = new Edd();
            FileInfo fi = new FileInfo(fileName);
            XmlSerializer xs = null;

            // Clearing the read-only flag changes the attribute on disk, not just for this read.
            if (fi.Exists)
            {
                // Remove read-only attribute
                fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
                xs = new XmlSerializer(edd.GetType());
                using (FileStream fs = new FileStream(fi.FullName, FileMode.Open))
                {
                    // XmlSerializer builds the object through the parameterless constructor, so
                    // properties absent from the XML keep the constructor defaults.
                    edd = (Edd)xs.Deserialize(fs);
                }
            }

            return edd;
        }
    }
}
