using System.Configuration;

namespace rF_Scan.Properties
{
    /// <summary>
    /// The user's options, saved per user by the settings provider and read again at the next
    /// start.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        internal static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool VerboseScan
        {
            get { return (bool)this["VerboseScan"]; }
            set { this["VerboseScan"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RunExternalApp
        {
            get { return (bool)this["RunExternalApp"]; }
            set { this["RunExternalApp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UseFullproc
        {
            get { return (bool)this["UseFullproc"]; }
            set { this["UseFullproc"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool rFHighVoltage
        {
            get { return (bool)this["rFHighVoltage"]; }
            set { this["rFHighVoltage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PathExternalApp
        {
            get { return (string)this["PathExternalApp"]; }
            set { this["PathExternalApp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastDriver
        {
            get { return (string)this["LastDriver"]; }
            set { this["LastDriver"] = value; }
        }
    }
}
