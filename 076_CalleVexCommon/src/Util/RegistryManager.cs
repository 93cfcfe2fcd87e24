using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// The program's settings in the registry, under its key in HKEY_CURRENT_USER; a widget's
    /// own values lie under Widgets\CalleVex.Widget.{name}.{name}Widget.
    /// </summary>
    public static class RegistryManager
    {
        private static readonly string _root = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies";

        private const string SettingGeneralSectionName = "\\Setting\\SETTING_GENERAL";
        private const string DownloadPathKeyName = "SETTING_GENERAL_DOWNLOADPATH";

        /// <summary>
        /// Web services that shared files can be sent to.
        /// </summary>
        public enum SettingToWebType
        {
            Daum = 0,
            YouTube,
            Flickr
        }

        /// <summary>
        /// Folder the program is installed in.
        /// </summary>
        public static string WorkingFolder
        {
            get { return GetData("", "WorkingFolder"); }
            set { SetValue("", "WorkingFolder", value); }
        }

        /// <summary>
        /// Culture name of the language the user chose ("ko-KR", ...); "" when none is set.
        /// </summary>
        public static string LanguageCulture
        {
            get { return GetData("", "Language"); }
            set { SetValue("", "Language", value); }
        }

        /// <summary>
        /// Country code of the installed version ("KR", ...).
        /// </summary>
        public static string Region
        {
            get { return GetData("", "Region"); }
            set { SetValue("", "Region", value); }
        }

        /// <summary>
        /// The text of value <paramref name="key"/> under the root key plus
        /// <paramref name="section"/> ("" for the root itself), or "" when it is not set.
        /// </summary>
        public static string GetData(string section, string key)
        {
            object value = Registry.GetValue(_root + section, key, null);
            return value == null ? string.Empty : value.ToString();
        }

        public static void SetValue(string section, string key, string value)
        {
            Registry.SetValue(_root + section, key, value ?? string.Empty, RegistryValueKind.String);
        }

        /// <summary>
        /// The value of <paramref name="key"/> as stored, or <paramref name="defaultValue"/>
        /// when it is not set.
        /// </summary>
        public static object GetDataEx(string section, string key, object defaultValue)
        {
            return Registry.GetValue(KeyPath(section), key, defaultValue) ?? defaultValue;
        }

        public static void SetValueEx(string section, string key, object value, RegistryValueKind kind)
        {
            Registry.SetValue(KeyPath(section), key, value, kind);
        }

        /// <summary>
        /// Marks whether the connected device needs device authentication.
        /// </summary>
        public static void SetDeviceAuthentication(bool required)
        {
            SetValue("", "DeviceAuthentication", required ? "1" : "0");
        }

        private static string KeyPath(string section)
        {
            return section.StartsWith("HKEY_", StringComparison.OrdinalIgnoreCase) ? section : _root + section;
        }

        /// <summary>
        /// True only in the regions that have the lyrics service: KR, CN, HK and TW.
        /// </summary>
        public static bool IsLyricsServiceAvailable()
        {
            string region = Region.ToUpper();
            return region == "KR" || region == "CN" || region == "HK" || region == "TW";
        }

        /// <summary>
        /// True unless the installer marked the program as not installed from the web ("0").
        /// </summary>
        public static bool IsWebInstallVer()
        {
            int flag;
            return !int.TryParse(GetData("", "IsWebInstalld"), out flag) || flag != 0;
        }

        /// <summary>
        /// True when the contents manager is set to use the real AMG metadata server.
        /// </summary>
        public static bool IsRealAMGServer()
        {
            int flag;
            return int.TryParse(GetData(WidgetSection("ContentsManager"), "AMGRealServer"), out flag) && flag != 0;
        }

        public static string GetLastestOpenedFilePath(string widgetName)
        {
            return GetData(WidgetSection(widgetName), "LastestOpenedFilePath");
        }

        public static void SetLastestOpenedFilePath(string widgetName, string filePath)
        {
            SetValue(WidgetSection(widgetName), "LastestOpenedFilePath", filePath);
        }

        /// <summary>
        /// The "Applications" folder in the download folder of the settings, made when missing; ""
        /// when no download folder is set or the folder cannot be made.
        /// </summary>
        public static string GetDownloadAppFolderPath()
        {
            string downloadFolder = GetData(SettingGeneralSectionName, DownloadPathKeyName);
            if (downloadFolder.Length == 0)
                return string.Empty;

            string path = downloadFolder + "\\Applications";
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return path;
        }

        /// <summary>
        /// The lowest level the log writes; DEBUG when it is not set or out of range.
        /// </summary>
        public static LOG_LEVEL GetLogLevel()
        {
            int level;
            if (!int.TryParse(GetData("", "LogLevel"), out level) || level < 0 || level >= (int)LOG_LEVEL.MAX)
                return LOG_LEVEL.DEBUG;
            return (LOG_LEVEL)level;
        }

        /// <summary>
        /// Value <paramref name="key"/> under the root key plus <paramref name="section"/> (or under
        /// <paramref name="section"/> when it is a full key path), as text when <paramref name="kind"/>
        /// is String; null when it is not set.
        /// </summary>
        public static object GetValueEx(string section, string key, RegistryValueKind kind)
        {
            object value = Registry.GetValue(KeyPath(section), key, null);
            if (value != null && kind == RegistryValueKind.String)
                return value.ToString();
            return value;
        }

        /// <summary>
        /// Whether the file browsers show hidden files (general setting, "1" or "True").
        /// </summary>
        public static bool IsDisplayHideFile()
        {
            string value = GetData(SettingGeneralSectionName, "SETTING_GENERAL_DISPLAYHIDEFILE");
            return value == "1" || string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 0 for the product servers, 1 for the development servers (0 when not set).
        /// </summary>
        public static int IsDevServer
        {
            get
            {
                int flag;
                return int.TryParse(GetData("", "IsDevServer"), out flag) ? flag : 0;
            }
        }

        /// <summary>
        /// Namespaces of the widgets docked on stage <paramref name="stageIndex"/>, in dock order.
        /// </summary>
        public static string[] GetWidgetNamespacesofStage(int stageIndex)
        {
            return GetData("", "WidgetNamespacesofStage_" + stageIndex).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Docks the widget on the stage; false when it is docked there already.
        /// </summary>
        public static bool AddWidgetNamespacesofStage(int stageIndex, string addWidgetNamespace)
        {
            if (addWidgetNamespace.Length == 0 || IsExistWidgetNamespacesInStage(stageIndex, addWidgetNamespace))
                return false;
            List<string> widgetList = new List<string>(GetWidgetNamespacesofStage(stageIndex));
            widgetList.Add(addWidgetNamespace);
            SetValue("", "WidgetNamespacesofStage_" + stageIndex, string.Join(";", widgetList.ToArray()));
            return true;
        }

        public static bool RemoveWidgetNamespacesofStage(int stageIndex, string removeWidgetNamespace)
        {
            List<string> widgetList = new List<string>(GetWidgetNamespacesofStage(stageIndex));
            if (!widgetList.Remove(removeWidgetNamespace))
                return false;
            SetValue("", "WidgetNamespacesofStage_" + stageIndex, string.Join(";", widgetList.ToArray()));
            return true;
        }

        public static bool IsExistWidgetNamespacesInStage(int stageIndex, string widgetNamespace)
        {
            return Array.IndexOf(GetWidgetNamespacesofStage(stageIndex), widgetNamespace) >= 0;
        }

        private static string WidgetSection(string widgetName)
        {
            return string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName);
        }
    }
}
