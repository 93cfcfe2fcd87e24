/*
 * Static wrapper over the Win32 private-profile calls that reads and writes string values in one
 * INI file, along with the section and key names used with it. The file defaults to Setting.ini in
 * the application base directory. It can be replaced through the write-only INIFilePathName.
 * Because the path lives in one static field, a change applies to every later read and write in
 * the app domain.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CalleVex.Common.Util
{
    public static class INIFileManager
    {
        /// <summary>
        /// Shared by every call; the INIFilePathName setter replaces it for all later reads and
        /// writes.
        /// </summary>
        static string _strINIFilePath = AppDomain.CurrentDomain.BaseDirectory + "Setting.ini";

        /// <summary>
        /// CharSet.Ansi marshals the strings in the system ANSI code page, so characters outside
        /// that code page do not survive a write and read.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        public static string INIFilePathName
        {
            set { _strINIFilePath = value; }
        }

        /// <summary>
        /// As the Win32 call defines it, a null Value removes the key and a null Key removes the
        /// whole section.
        /// </summary>
        public static void WriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, _strINIFilePath);
        }

        /// <summary>
        /// Reads into a 2000-character buffer with an empty default, so a missing key, section or
        /// file gives an empty string, and a longer value comes back truncated.
        /// </summary>
        public static string ReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(2000);
            int i = GetPrivateProfileString(Section, Key, "", temp, 2000, _strINIFilePath);
            return temp.ToString();
        }

        /// <summary>
        /// Setting
        /// </summary>
        public readonly static string SettingSettingSectionName = "\\Setting";
        /// <summary>
        /// The key, under a device's \DeviceDB\{connection id} section, of the drive that holds its database.
        /// </summary>
        public readonly static string DeviceDBActiveDrive = "ActiveDrive";
        /// <summary>
        /// Section names begin with a backslash and nest with further backslashes; they reach the
        /// Win32 calls as literal section names, not as file paths.
        /// </summary>
        public readonly static string[] SettingSettingNames = new string[]{
            "SETTING_USED"
        };

        /// <summary>
        /// General
        /// </summary>
        public readonly static string SettingGeneralSectionName = "\\Setting\\SETTING_GENERAL";
        /// <summary>
        /// Each KeyNames array lists the keys used under its matching SectionName. Any code that
        /// picks a key by position depends on the order, so add new keys at the end rather than
        /// reordering.
        /// </summary>
        public readonly static string[] SettingGeneralKeyNames = new string[]{
            "SETTING_GENERAL_ISAUTORUNONDEVICECONNECT",
            "SETTING_GENERAL_ISAUTORUNCAPTUREONWINSTARTUP",
            "SETTING_GENERAL_SELECTEDLANGUAGE",
            "SETTING_GENERAL_MONITORINGPATH",
            "SETTING_GENERAL_DOWNLOADPATH"
        };

        /// <summary>
        /// Update
        /// </summary>
        public readonly static string SettingUpdateSectionName = "\\Setting\\SETTING_UPDATE";
        public readonly static string[] SettingUpdateKeyNames = new string[]{
            "SETTING_UPDATE_ISSELTYPE1OFUPDATE",
            "SETTING_UPDATE_ISSELTYPE2OFUPDATE",
            "SETTING_UPDATE_ISSELTYPE3OFUPDATE",
            "SETTING_UPDATE_UPDATEDAY",
            "SETTING_UPDATE_UPDATETIME"
        };

        /// <summary>
        /// Store
        /// </summary>
        public readonly static string SettingStoreSectionName = "\\Setting\\SETTING_STORE";
        /// <summary>
        /// The keys in an array share their section's name as a prefix; for example,
        /// SETTING_STORE_SERVICENAME belongs under SETTING_STORE.
        /// </summary>
        public readonly static string[] SettingStoreKeyNames = new string[]{
            "SETTING_STORE_SERVICESCOUNT",
            "SETTING_STORE_ISSERVICEUSE",
            "SETTING_STORE_SERVICENAME",
            "SETTING_STORE_AUDIODOWNLOADPATH",
            "SETTING_STORE_VIDEODOWNLOADPATH",
            "SETTING_STORE_PHOTODOWNLOADPATH"
        };

        /// <summary>
        /// MTP Service
        /// </summary>
        public readonly static string SettingServiceSectionName = "\\Setting\\SETTING_SERVICE";
        public readonly static string[] SettingServiceKeyNames = new string[]{
            "SETTING_SERVICE_SERVICESCOUNT",
            "SETTING_SERVICE_ISSERVICEUSE",
            "SETTING_SERVICE_SERVICENAME",
            "SETTING_SERVICE_ISAUTOLOGIN"
        };

        /// <summary>
        /// Appearance
        /// </summary>
        public readonly static string SettingAppearanceSectionName = "\\Setting\\SETTING_APPEARANCE";
        public readonly static string[] SettingAppearanceKeyNames = new string[]{
            "SETTING_APPEARANCE_STAGECOUNT",
            "SETTING_APPEARANCE_COLORCOUNT",
            "SETTING_APPEARANCE_COLORS",
            "SETTING_APPEARANCE_IMAGECOUNT",
            "SETTING_APPEARANCE_IMAGES",
            "SETTING_APPEARANCE_COLORSELECT",
            "SETTING_APPEARANCE_IMAGESELECT",
            "SETTING_APPEARANCE_IMAGEFILLTYPE",
            "SETTING_APPEARANCE_BACKGROUNDTYPE"
        };
    }
}
