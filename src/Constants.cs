/*
 * Holds the default file name and folder, plus the fixed value lists that Sample uses to validate
 * parsed columns and fill defaults. It also holds lists for project status, project phase and
 * filtered or unfiltered results.
 */
namespace TalneLor
{
    public static class Constants
    {
        public static readonly string DEFAULT_FILE_NAME = "GARREDORHazSite01.hze";
        public static readonly string DEFAULT_FILE_DIRECTORY = "FenbeRa GARREDOR HazSite EDDs";

        /// <summary>
        /// Index 0, the empty string, is both the default and the fallback that Sample assigns to
        /// an unlisted duplicate flag.
        /// </summary>
        public static System.Collections.Generic.List<string> ListSampleDuplicate = new System.Collections.Generic.List<string>()
		{
			"",
			"N",
			"Y",
		};
        /// <summary>
        /// Order matters: Sample uses index 0 as the default and the last entry, OTHER, as the
        /// fallback for unlisted values, so adding an entry after OTHER would change that fallback.
        /// Every entry containing BLANK waives the coordinate and depth requirements.
        /// </summary>
        public static System.Collections.Generic.List<string> ListSampleType = new System.Collections.Generic.List<string>()
		{
			"",
			"AIR STRIPPER",
			"AMBIENT",
			"BACKGROUND",
			"BLANK",
			"BLANK - AMB AIR",
			"BLANK - FIELD",
			"BLANK - TRIP",
			"BUILDING FLOOR",
			"BUILDING WALL",
			"CHIP",
			"DEBRIS",
			"DRUM",
			"EFFLUENT",
			"FLOWING WATER",
			"INFLUENT",
			"INJECTION WELL",
			"INTERIOR AIR",
			"LEACHATE",
			"MONITOR WELL",
			"NEAR SLAB",
			"POTABLE WELL",
			"RAD SAMPLE",
			"SANITARY SEWER",
			"SEPTIC SYSTEM",
			"SLUDGE",
			"SOILGASEXTERIOR",
			"STANDING WATER",
			"STORM SEWER",
			"SUBSLAB",
			"SUBSURFACE SOIL",
			"SUMP BASEMENT",
			"SUMP EXCAVATION",
			"SURFACE SOIL",
			"TCLP",
			"TEMP PILE",
			"TEMP WELL",
			"TEST PIT",
			"WIPE",
			"OTHER"
		};
        /// <summary>
        /// Same layout as ListSampleType: an empty default first and OTHER last as Sample's
        /// fallback.
        /// </summary>
        public static System.Collections.Generic.List<string> ListSampleMatrix = new System.Collections.Generic.List<string>()
		{
			"",
			"SOIL",
			"SURFACE WATER",
			"GROUND WATER",
			"AIR",
			"SEDIMENT",
			"SOLID",
			"WASTE",
			"BLANK",
			"QC WATER",
			"QC AIR",
			"SOIL_GAS",
			"RINSATE",
			"WIPE",
			"PRODUCT",
			"QC SOIL",
			"ELUTRIATE",
			"TCLP WASTE",
			"TCLP SOIL",
			"SPLP SOIL",
			"TCLP SEDIMENT",
			"SPLP SEDIMENT",
			"OTHER",
		};

        public static System.Collections.Generic.List<string> ListProjectStatus = new System.Collections.Generic.List<string>()
		{
            "Pending",
            "Active",
            "Packaged",
		};
        public static System.Collections.Generic.List<string> ListProjectPhase = new System.Collections.Generic.List<string>()
		{
            "PI",
            "SI",
            "RI",
            "RA",
            "RAO",
            "MP",
		};

        public static System.Collections.Generic.List<string> ListResultFilteredUnfiltered = new System.Collections.Generic.List<string>()
		{
            "",
            "F",//"Filtered",
            "U",//"Unfiltered",
		};

    }
}
