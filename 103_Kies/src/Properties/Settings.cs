using System.Configuration;

namespace Kies.Properties
{
    /// <summary>
    /// The main frame's user settings: the plug-in shown last, opened again at the next start.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentPlugin
        {
            get { return (string)this["CurrentPlugin"]; }
            set { this["CurrentPlugin"] = value; }
        }
    }
}
