/*
 * Exposes the DoNotAskLater flag by reading and writing it directly on the default settings
 * instance.
 */
using Kies.Plugin.ContentsManagerLib.Properties;

namespace Kies.Plugin.ContentsManagerLib
{
    public static class CommonSettings
    {
        public static bool DoNotAskLater
        {
            get { return Settings.Default.DoNotAskLater; }
            set { Settings.Default.DoNotAskLater = value; }
        }
    }
}
