using Microsoft.Win32;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    /// <summary>
    /// The program's settings under HKEY_CURRENT_USER\Software\Quavilor\Kies2.0; a key is a
    /// path below that root ("" for the root itself, "\Debug", ...).
    /// </summary>
    public static class RegistryManager
    {
        public const string Root = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";

        /// <summary>
        /// The value, or defaultValue when it is missing or of another type.
        /// </summary>
        public static T GetValue<T>(string key, string name, T defaultValue)
        {
            object value = Registry.GetValue(Root + key, name, defaultValue);
            return value is T ? (T)value : defaultValue;
        }

        /// <summary>
        /// A text value, or defaultValue (which may be null) when it is missing or not text.
        /// </summary>
        public static string GetValue(string key, string name, string defaultValue)
        {
            return GetValue<string>(key, name, defaultValue);
        }

        /// <summary>
        /// Stores the value with the kind the registry gives its type (text as a string, an int as
        /// a DWORD).
        /// </summary>
        public static void SetValue<T>(string key, string name, T value)
        {
            Registry.SetValue(Root + key, name, value);
        }

        public static void SetValue<T>(string key, string name, T value, RegistryValueKind valueKind)
        {
            // A string value is stored as the value's text (Windows does so itself; Mono's
            // emulated registry wants a string).
            object data = valueKind == RegistryValueKind.String ? (object)value.ToString() : value;
            Registry.SetValue(Root + key, name, data, valueKind);
        }

        /// <summary>
        /// Folder of the installed program.
        /// </summary>
        public static string WorkingFolder
        {
            get { return GetValue(string.Empty, "WorkingFolder", string.Empty); }
        }

        /// <summary>
        /// Base address of the update server.
        /// </summary>
        public static string ServerURL
        {
            get { return GetValue(string.Empty, "ServerURL", string.Empty); }
        }

        /// <summary>
        /// Region code of the installation.
        /// </summary>
        public static string Region
        {
            get { return GetValue(string.Empty, "Region", string.Empty); }
        }

        /// <summary>
        /// Culture name of the program's language ("ko-KR", ...); empty when none is set.
        /// </summary>
        public static string LanguageCulture
        {
            get { return GetValue(string.Empty, "Language", string.Empty); }
        }

        /// <summary>
        /// Version of the installed program.
        /// </summary>
        public static string LocalVersion
        {
            get { return GetValue(string.Empty, "LocalVer", string.Empty); }
        }

        /// <summary>
        /// Logging level; DEBUG when it is missing or out of range.
        /// </summary>
        public static LOG_LEVEL LogLevel
        {
            get
            {
                int level = GetValue(string.Empty, "LogLevel", (int)LOG_LEVEL.DEBUG);
                if (level < (int)LOG_LEVEL.DEBUG || level >= (int)LOG_LEVEL.MAX)
                    level = (int)LOG_LEVEL.DEBUG;
                return (LOG_LEVEL)level;
            }
        }
    }
}
