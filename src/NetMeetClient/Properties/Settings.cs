namespace NetMeetClient.Properties
{
    /// <summary>
    /// The client's user settings: the meeting name and the meeting server's address and port
    /// that the logon dialog shows and saves, and the keypad tool kit's name.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("Meeting 1")]
        public string MeetName
        {
            get { return (string)this["MeetName"]; }
            set { this["MeetName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("127.0.0.1")]
        public string ConnectAddress
        {
            get { return (string)this["ConnectAddress"]; }
            set { this["ConnectAddress"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("8899")]
        public int ConnectPort
        {
            get { return (int)this["ConnectPort"]; }
            set { this["ConnectPort"] = value; }
        }

        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("ToolKitArsSev")]
        public string ToolKitName
        {
            get { return (string)this["ToolKitName"]; }
        }
    }
}
