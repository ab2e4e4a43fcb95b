using System.Configuration;

namespace TalneLor.Properties
{
    /// <summary>
    /// User-scoped option values, kept between runs of the program.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        /// <summary>
        /// The settings instance the program reads and saves.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Default consultant of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionProjectConsultant
        {
            get { return (string)this["OptionProjectConsultant"]; }
            set { this["OptionProjectConsultant"] = value; }
        }

        /// <summary>
        /// Default transmit flag of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionProjectTransmit
        {
            get { return (string)this["OptionProjectTransmit"]; }
            set { this["OptionProjectTransmit"] = value; }
        }

        /// <summary>
        /// Default phase of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionProjectPhase
        {
            get { return (string)this["OptionProjectPhase"]; }
            set { this["OptionProjectPhase"] = value; }
        }

        /// <summary>
        /// Default status of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionProjectStatus
        {
            get { return (string)this["OptionProjectStatus"]; }
            set { this["OptionProjectStatus"] = value; }
        }

        /// <summary>
        /// Default contact name of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionContactName
        {
            get { return (string)this["OptionContactName"]; }
            set { this["OptionContactName"] = value; }
        }

        /// <summary>
        /// Default contact telephone number of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionContactTel
        {
            get { return (string)this["OptionContactTel"]; }
            set { this["OptionContactTel"] = value; }
        }

        /// <summary>
        /// Default contact telephone extension of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionContactExt
        {
            get { return (string)this["OptionContactExt"]; }
            set { this["OptionContactExt"] = value; }
        }

        /// <summary>
        /// Default contact e-mail address of a new dataset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionContactEm
        {
            get { return (string)this["OptionContactEm"]; }
            set { this["OptionContactEm"] = value; }
        }

        /// <summary>
        /// Default AOC ID of a new sample.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionSampleAocId
        {
            get { return (string)this["OptionSampleAocId"]; }
            set { this["OptionSampleAocId"] = value; }
        }

        /// <summary>
        /// Default sample method of a new sample.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionSampleMethod
        {
            get { return (string)this["OptionSampleMethod"]; }
            set { this["OptionSampleMethod"] = value; }
        }

        /// <summary>
        /// Default matrix of a new sample.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionSampleMatrix
        {
            get { return (string)this["OptionSampleMatrix"]; }
            set { this["OptionSampleMatrix"] = value; }
        }

        /// <summary>
        /// Default duplicate flag of a new sample.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionSampleDuplicate
        {
            get { return (string)this["OptionSampleDuplicate"]; }
            set { this["OptionSampleDuplicate"] = value; }
        }

        /// <summary>
        /// Default sample type of a new sample.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OptionSampleType
        {
            get { return (string)this["OptionSampleType"]; }
            set { this["OptionSampleType"] = value; }
        }
    }
}
