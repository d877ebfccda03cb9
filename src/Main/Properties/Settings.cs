using System.Configuration;

namespace Main.Properties
{
    // The program's user settings: the local broker (Broker.cs) and the connection to it (MainForm).
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono writes a value that still is its default as blank, which reads back as empty, so
        /// every value is set once before it is stored.
        /// </summary>
        public override void Save()
        {
            if (Utils.IsMono)
                foreach (SettingsProperty property in Properties)
                    this[property.Name] = this[property.Name];
            base.Save();
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string Host
        {
            get { return (string)this["Host"]; }
            set { this["Host"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("18883")]
        public int Port
        {
            get { return (int)this["Port"]; }
            set { this["Port"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("instexec")]
        public string User
        {
            get { return (string)this["User"]; }
            set { this["User"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("instexec")]
        public string Pass
        {
            get { return (string)this["Pass"]; }
            set { this["Pass"] = value; }
        }
    }
}
