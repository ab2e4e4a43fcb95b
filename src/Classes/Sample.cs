/*
 * Holds one sample record as plain strings, either built empty or parsed from a comma-delimited
 * text line. Both constructors first run InitializeValues, so every property starts non-null, with
 * the first entry of its Constants list or an empty string; the parsing constructor then
 * overwrites fields in a fixed column order. Static tables keyed by property name give a display
 * name, a maximum length and a required flag, and IsRequiredDependancyMet waives some required
 * flags based on the sample type and on which coordinate set is filled. Column values outside the
 * Constants lists fall back to a fixed list entry and move their text into SampleNote.
 */
using System;
using System.Text.RegularExpressions;
using TalneLor.Classes;
using System.Collections.Generic;

namespace TalneLor.Classes
{
    [Serializable]
    public class Sample
    {
        /// <summary>
        /// Maximum length per property name, filled in the static constructor. Keys must match
        /// property names exactly, and OriginalSampleNumber has no entry. The setter is public, so
        /// callers can replace the whole table.
        /// </summary>
        public static Dictionary<string, int> FieldLengthMatrix { get; set; }
        /// <summary>
        /// Required flag per property name, set for only 16 properties; reading a name missing from
        /// the table with the indexer throws KeyNotFoundException. IsRequiredDependancyMet can
        /// still waive a true flag for a given record.
        /// </summary>
        public static Dictionary<string, bool> FieldRequiredMatrix { get; set; }
        /// <summary>
        /// Maps a property name to its display label and is read only through TranslateFieldName.
        /// </summary>
        private static Dictionary<string, string> _fieldTranslationMatrix;

        public string SRPID { get; set; }

        public string SampleDate { get; set; }

        public string SampleNumber { get; set; }

        public string SampleTime { get; set; }

        public string DuplicateSample { get; set; }

        public string Matrix { get; set; }

        public string FieldID { get; set; }

        public string AOCID { get; set; }

        public string LatitudeDegree { get; set; }

        public string LatitudeMinute { get; set; }

        public string LatitudeSecond { get; set; }

        public string LongitudeDegree { get; set; }

        public string LongitudeMinute { get; set; }

        public string LongitudeSecond { get; set; }

        public string StatePlaneX { get; set; }

        public string StatePlaneY { get; set; }

        public string DepthTop { get; set; }

        public string DepthBottom { get; set; }

        public string GroundElevation { get; set; }

        public string WellElevation { get; set; }

        public string SampleType { get; set; }

        public string DateToLaboratory { get; set; }

        public string SampleMethod { get; set; }

        public string SampleNote { get; set; }

        public string SubmitDate { get; set; }

        public string QAQC { get; set; }

        public string Coordmeth { get; set; }

        public string Coordnote { get; set; }

        public string DepToGwBef { get; set; }

        public string DepToGwPos { get; set; }
        
        public string Screentop { get; set; }
        
        public string Screenbot { get; set; }
        
        public string Wellpermit { get; set; }
        
        public string Srp_dir { get; set; }

        public string Samplabid { get; set; }

        public string OriginalSampleNumber { get; set; }

        /// <summary>
        /// Runs once before Sample is first used. Because Add throws on a repeated key, a name
        /// listed twice in any table makes type initialization fail.
        /// </summary>
        static Sample()
        {
            _fieldTranslationMatrix = new Dictionary<string, string>();
            _fieldTranslationMatrix.Add("SRPID", "SRP ID");
            _fieldTranslationMatrix.Add("SampleDate", "Sample Date");
            _fieldTranslationMatrix.Add("SampleNumber", "Sample Number");
            _fieldTranslationMatrix.Add("SampleTime", "Sample Time");
            _fieldTranslationMatrix.Add("DuplicateSample", "Duplicate Sample");
            _fieldTranslationMatrix.Add("Matrix", "Matrix");
            _fieldTranslationMatrix.Add("FieldID", "Field ID");
            _fieldTranslationMatrix.Add("AOCID", "AOC ID");
            _fieldTranslationMatrix.Add("LatitudeDegree", "Latitude Degrees");
            _fieldTranslationMatrix.Add("LatitudeMinute", "Latitude Minutes");
            _fieldTranslationMatrix.Add("LatitudeSecond", "Latitude Seconds");
            _fieldTranslationMatrix.Add("LongitudeDegree", "Longitude Degrees");
            _fieldTranslationMatrix.Add("LongitudeMinute", "Longitude Minutes");
            _fieldTranslationMatrix.Add("LongitudeSecond", "Longitude Seconds");
            _fieldTranslationMatrix.Add("StatePlaneX", "State Plane X");
            _fieldTranslationMatrix.Add("StatePlaneY", "State Plane Y");
            _fieldTranslationMatrix.Add("DepthTop", "Depth Top");
            _fieldTranslationMatrix.Add("DepthBottom", "Depth Bottom");
            _fieldTranslationMatrix.Add("GroundElevation", "Ground Elevation");
            _fieldTranslationMatrix.Add("WellElevation", "Well Elevation");
            _fieldTranslationMatrix.Add("SampleType", "Sample Type");
            _fieldTranslationMatrix.Add("DateToLaboratory", "Date to Laboratory");
            _fieldTranslationMatrix.Add("SampleMethod", "Sample Method");
            _fieldTranslationMatrix.Add("SampleNote", "Sample Note");
            _fieldTranslationMatrix.Add("SubmitDate", "Submit Date");
            _fieldTranslationMatrix.Add("QAQC", "QA/QC");
            _fieldTranslationMatrix.Add("Coordmeth", "Coordinate Method");
            _fieldTranslationMatrix.Add("Coordnote", "Coordinate Note");
            _fieldTranslationMatrix.Add("DepToGwBef", "Depth GW Prior Purging");
            _fieldTranslationMatrix.Add("DepToGwPos", "Depth GW After Purging");
            _fieldTranslationMatrix.Add("Screentop", "Depth top Well Screened");
            _fieldTranslationMatrix.Add("Screenbot", "Depth Bottom Well Screened");
            _fieldTranslationMatrix.Add("Wellpermit", "Well Permit");
            _fieldTranslationMatrix.Add("Srp_dir", "Srp Directory");
            _fieldTranslationMatrix.Add("Samplabid", "LabID");

            FieldLengthMatrix = new Dictionary<string, int>();
            FieldLengthMatrix.Add("SRPID", 24);
            FieldLengthMatrix.Add("SampleDate", 10);
            FieldLengthMatrix.Add("SampleNumber", 50);
            FieldLengthMatrix.Add("SampleTime", 25);
            FieldLengthMatrix.Add("DuplicateSample", 1);
            FieldLengthMatrix.Add("Matrix", 15);
            FieldLengthMatrix.Add("FieldID", 20);
            FieldLengthMatrix.Add("AOCID", 60);
            FieldLengthMatrix.Add("LatitudeDegree", 10);
            FieldLengthMatrix.Add("LatitudeMinute", 8);
            FieldLengthMatrix.Add("LatitudeSecond", 6);
            FieldLengthMatrix.Add("LongitudeDegree", 10);
            FieldLengthMatrix.Add("LongitudeMinute", 8);
            FieldLengthMatrix.Add("LongitudeSecond", 6);
            FieldLengthMatrix.Add("StatePlaneX", 14);
            FieldLengthMatrix.Add("StatePlaneY", 14);
            FieldLengthMatrix.Add("DepthTop", 6);
            FieldLengthMatrix.Add("DepthBottom", 6);
            FieldLengthMatrix.Add("GroundElevation", 6);
            FieldLengthMatrix.Add("WellElevation", 6);
            FieldLengthMatrix.Add("SampleType", 15);
            FieldLengthMatrix.Add("DateToLaboratory", 10);
            FieldLengthMatrix.Add("SampleMethod", 15);
            FieldLengthMatrix.Add("SampleNote", 254);
            FieldLengthMatrix.Add("SubmitDate", 10);
            FieldLengthMatrix.Add("QAQC", 15);
            FieldLengthMatrix.Add("Coordmeth", 15);
            FieldLengthMatrix.Add("Coordnote", 10);
            FieldLengthMatrix.Add("DepToGwBef", 7);
            FieldLengthMatrix.Add("DepToGwPos", 7);
            FieldLengthMatrix.Add("Screentop", 7);
            FieldLengthMatrix.Add("Screenbot", 7);
            FieldLengthMatrix.Add("Wellpermit", 20);
            FieldLengthMatrix.Add("Srp_dir", 8);
            FieldLengthMatrix.Add("Samplabid", 20);

            FieldRequiredMatrix = new Dictionary<string, bool>();
            FieldRequiredMatrix.Add("SRPID", false);
            FieldRequiredMatrix.Add("SampleDate", false);
            FieldRequiredMatrix.Add("SampleNumber", false);
            FieldRequiredMatrix.Add("DuplicateSample", false);
            FieldRequiredMatrix.Add("Matrix", false);
            FieldRequiredMatrix.Add("LatitudeDegree", true);
            FieldRequiredMatrix.Add("LatitudeMinute", true);
            FieldRequiredMatrix.Add("LatitudeSecond", true);
            FieldRequiredMatrix.Add("LongitudeDegree", true);
            FieldRequiredMatrix.Add("LongitudeMinute", true);
            FieldRequiredMatrix.Add("LongitudeSecond", true);
            FieldRequiredMatrix.Add("StatePlaneX", true);
            FieldRequiredMatrix.Add("StatePlaneY", true);
            FieldRequiredMatrix.Add("DepthTop", true);
            FieldRequiredMatrix.Add("SampleType", false);
            FieldRequiredMatrix.Add("DateToLaboratory", false);

        }

        /// <summary>
        /// Creates an empty record whose list-backed fields hold their first Constants entry and
        /// whose other fields are empty.
        /// </summary>
        public Sample()
        {
            InitializeValues();
        }

        /// <summary>
        /// Parses one line whose columns follow the order of the assignments below.
        /// InitializeValues runs first so that fields this constructor sets only conditionally,
        /// such as SampleNote, start from their defaults.
        /// </summary>
        public Sample(string delimitedLine)
        {
            // initialize values
            InitializeValues();
           
            // parse and assign delimited values from line; delimiters are captured, so every value is followed by its delimiter
            Regex delimiterRegex = new Regex(String.Format("({0}|\r\n|\n|\r)(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))", "\\,"));
            // The lookahead lets a comma or line break split only when an even number of double
            // quotes follows it, so delimiters inside quoted text stay part of the value. Because
            // the delimiter is a capture group, Split keeps it: a,"b,c",d gives a / , / "b,c" / ,
            // / d, which puts the values at even indexes.
            string[] values = delimiterRegex.Split(delimitedLine);

            // Index into values. Each read uses position++ and a second position++ skips the
            // captured delimiter, so SRPID reads index 0, SampleDate index 2, SampleNumber index
            // 4, and so on.
            int position = 0;
            
            SRPID = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            SampleDate = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            SampleNumber = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            SampleTime = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // A DuplicateSample value not in ListSampleDuplicate is replaced by that list's first
            // entry, the empty string, and the unmatched text is not kept anywhere.
            string temp = (string)Edd.FillValue(values, position++, typeof(string), true);
            position++;
            if (Constants.ListSampleDuplicate.Contains(temp))
            {
                DuplicateSample = temp;
            }
            else
            {
                DuplicateSample = Constants.ListSampleDuplicate[0];
            }
            // An empty Matrix column matches the list's first entry and stays empty. Any other
            // unlisted value sets Matrix to the list's last entry, OTHER, and keeps the raw text
            // as SampleNote.
            temp = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            if (Constants.ListSampleMatrix.Contains(temp))
            {
                Matrix = temp;
            }
            else
            {
                Matrix = Constants.ListSampleMatrix[Constants.ListSampleMatrix.Count-1];
                SampleNote = temp;
            }
            FieldID = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            AOCID = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            LatitudeDegree = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            LatitudeMinute = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            LatitudeSecond = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            LongitudeDegree = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            LongitudeMinute = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            LongitudeSecond = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            StatePlaneX = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            StatePlaneY = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            DepthTop = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            DepthBottom = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            GroundElevation = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            WellElevation = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // An unlisted SampleType likewise becomes the last list entry, OTHER. Its text is
            // appended to any note from the Matrix fallback after a space, and Trim drops that
            // space when SampleNote was still empty. Example: Matrix MUD and SampleType POND yield
            // SampleNote MUD POND.
            temp = (string)Edd.FillValue(values, position++, typeof(string), true);
            position++;
            if (Constants.ListSampleType.Contains(temp))
            {
                SampleType = temp;
            }
            else
            {
                SampleType = Constants.ListSampleType[Constants.ListSampleType.Count-1];
                SampleNote = (SampleNote + " " + temp).Trim();
            }
            DateToLaboratory = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            SampleMethod = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // The note column replaces SampleNote only when it is non-empty, so text saved by the
            // Matrix and SampleType fallbacks survives an empty note column but is overwritten by
            // a filled one.
            temp=(string)Edd.FillValue(values, position++, typeof(string), true);
            position++;
            if (temp != "")
            {
                SampleNote = temp;
            }
            SubmitDate = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            QAQC = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Coordmeth = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Coordnote = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            DepToGwBef = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            DepToGwPos = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Screentop = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Screenbot = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Wellpermit = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Srp_dir = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            Samplabid = (string)Edd.FillValue(values, position++, typeof(string), true); position++;
            // Keeps a separate copy of the parsed SampleNumber, so later assignments to
            // SampleNumber leave this value unchanged.
            OriginalSampleNumber = SampleNumber;
            }
         /// <summary>
         /// Gives every property a non-null starting value. DuplicateSample, Matrix and SampleType
         /// take index 0 of their Constants lists, which is the empty string, so on a freshly built
         /// record the IndexOf checks in IsRequiredDependancyMet do not meet null.
         /// </summary>
         private void InitializeValues()
        {
            SRPID = "";
            SampleDate = "";
            SampleNumber = "";
            SampleTime = "";
            DuplicateSample = Constants.ListSampleDuplicate[0];
            Matrix = Constants.ListSampleMatrix[0];
            FieldID = "";
            AOCID = "";
            LatitudeDegree = "";
            LatitudeMinute = "";
            LatitudeSecond = "";
            LongitudeDegree = "";
            LongitudeMinute = "";
            LongitudeSecond = "";
            StatePlaneX = "";
            StatePlaneY = "";
            DepthTop = "";
            DepthBottom = "";
            GroundElevation = "";
            WellElevation = "";
            SampleType = Constants.ListSampleType[0];
            DateToLaboratory = "";
            SampleMethod = "";
            SampleNote = "";
            SubmitDate = "";
            QAQC = "";
            Coordmeth = "";
            Coordnote = "";
            DepToGwBef = "";
            DepToGwPos = "";
            Screentop = "";
            Screenbot = "";
            Wellpermit = "";
            Srp_dir = "";
            Samplabid = "";
            OriginalSampleNumber = "";
        }
        /// <summary>
        /// Returns SampleNumber as the record's text form, which is an empty string for a
        /// default-constructed record.
        /// </summary>
        public override string ToString()
        {
            return SampleNumber;
        }
        /// <summary>
        /// Returns false when the required flag for fieldName is waived for this record, and true
        /// otherwise, including for any name the switch does not list. Any SampleType containing
        /// BLANK, such as BLANK - TRIP, waives the latitude, longitude, state plane and DepthTop
        /// requirements. Latitude and longitude parts are waived when both state plane values are
        /// non-empty.
        /// </summary>
        public bool IsRequiredDependancyMet(string fieldName)
        {
            switch (fieldName)
            {
                case "LatitudeDegree":
                case "LatitudeMinute":
                case "LatitudeSecond":
                case "LongitudeDegree":
                case "LongitudeMinute":
                case "LongitudeSecond":
                    // IndexOf is case-sensitive, so only upper-case BLANK triggers the waiver.
                    if (SampleType.IndexOf("BLANK") != -1)
                    {
                        return false;
                    }
                    // If state plane coordinates were given don't require it.
                    if (StatePlaneX != "" && StatePlaneY != "")
                    {
                        return false;
                    }
                    break;
                // State plane values are waived for blanks or when all six latitude and longitude
                // parts are non-empty; a single empty part, such as LongitudeSecond, keeps them
                // required.
                case "StatePlaneX":
                case "StatePlaneY":
                    if (SampleType.IndexOf("BLANK") != -1)
                    {
                        return false;
                    }
                    // If a full long and lat value was given don't require it.
                    if (LatitudeDegree != "" && LatitudeMinute != "" && LatitudeSecond != "" && LongitudeDegree != "" && LongitudeMinute != "" && LongitudeSecond != "")
                    {
                        return false;
                    }
                    break;
                // DepthTop is waived only for blank sample types, and filled coordinates do not
                // affect it.
                case "DepthTop":
                    if (SampleType.IndexOf("BLANK") != -1)
                    {
                        return false;
                    }
                    break;
            }
            // if gone thru the QC world with no false returned, we're not empty,  return true;
            return true;

        }
        /// <summary>
        /// Returns the display label for a property name, or the name itself when it has no label.
        /// For example, QAQC gives QA/QC and OriginalSampleNumber comes back unchanged. The lookup
        /// is case-sensitive, so qaqc is also returned as is.
        /// </summary>
        public static string TranslateFieldName(string fieldName)
        {
            if (_fieldTranslationMatrix.ContainsKey(fieldName))
            {
                return _fieldTranslationMatrix[fieldName];
            }
            return fieldName;
        }
    }
}
