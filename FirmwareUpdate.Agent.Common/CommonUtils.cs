using System;
using Microsoft.Win32;

namespace FirmwareUpdate.Agent.Common
{
    /// <summary>
    /// Paths and settings of the installed program that the update agent tools share. They come
    /// from the program's registry root, HKEY_CURRENT_USER\Software\Quavilor\Kies2.0.
    /// </summary>
    public static class CommonUtils
    {
        private const string RegRoot = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";

        /// <summary>
        /// Folder of the firmware update agent below the program's working folder.
        /// </summary>
        public const string MidPath = @"External\FirmwareUpdate\";

        /// <summary>
        /// The program's working folder (the current directory when it is not set), ending in a
        /// backslash.
        /// </summary>
        public static string GetApplicationWorkingFolder()
        {
            string folder = Registry.GetValue(RegRoot, "WorkingFolder", null) as string;
            if (string.IsNullOrEmpty(folder))
            {
                folder = Environment.CurrentDirectory;
            }
            if (!folder.EndsWith(@"\"))
            {
                folder = folder + @"\";
            }
            return folder;
        }

        /// <summary>
        /// The program's language (a culture name); "en-US" when it is not set.
        /// </summary>
        public static string GetApplicationLanguage()
        {
            string language = Registry.GetValue(RegRoot, "Language", null) as string;
            return string.IsNullOrEmpty(language) ? "en-US" : language;
        }
    }
}
