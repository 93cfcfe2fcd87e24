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
            Flickr,
            NaverBlog,
            Picasa,
            Kaixin,
            RenRen,
            Facebook,
            Myspace,
            daum = Daum,
            youtube = YouTube,
            flickr = Flickr,
            navermyblog = NaverBlog,
            picasa = Picasa,
            kaixin = Kaixin,
            renren = RenRen,
            // Names that the main stage's settings use.
            Youtube = YouTube,
            Photobucket = 9,
            // The store and service entries that the main stage (092) shows in the to-web bar.
            Music = Photobucket + 1,
            Tone = Photobucket + 2,
            Wallpaper = Photobucket + 3,
            Widget = Photobucket + 4,
            ContactShare = Photobucket + 5,
            Game = Photobucket + 6,
            Theme = Photobucket + 7,
            Application = Photobucket + 8,
            ContactService = Photobucket + 9,
            Add_On_App = Photobucket + 10
        }

        private const string SettingToWebSectionName = "\\Setting\\SETTING_TOWEB";

        /// <summary>
        /// Whether the site's panel is shown in the to-web dialog; shown unless turned off.
        /// </summary>
        public static bool IsToWebShow(SettingToWebType type)
        {
            return GetFlag(SettingToWebSectionName, "SHOW_" + (int)type, true);
        }

        public static void SetToWebShow(SettingToWebType type, bool show)
        {
            SetFlag(SettingToWebSectionName, "SHOW_" + (int)type, show);
        }

        /// <summary>
        /// Whether a title and text are asked for before an upload to the site; asked unless
        /// turned off.
        /// </summary>
        public static bool IsToWebInputUse(SettingToWebType type)
        {
            return GetFlag(SettingToWebSectionName, "INPUT_" + (int)type, true);
        }

        public static void SetToWebInputUse(SettingToWebType type, bool use)
        {
            SetFlag(SettingToWebSectionName, "INPUT_" + (int)type, use);
        }

        /// <summary>
        /// Whether the login remembers the user ID for the site; not unless turned on.
        /// </summary>
        public static bool IsToWebRememberID(SettingToWebType type)
        {
            return GetFlag(SettingToWebSectionName, "REMEMBERID_" + (int)type, false);
        }

        public static void SetToWebRememberID(SettingToWebType type, bool remember)
        {
            SetFlag(SettingToWebSectionName, "REMEMBERID_" + (int)type, remember);
        }

        public static string GetToWebUserID(SettingToWebType type)
        {
            return GetData(SettingToWebSectionName, "USERID_" + (int)type);
        }

        public static void SetToWebUserID(SettingToWebType type, string id)
        {
            SetValue(SettingToWebSectionName, "USERID_" + (int)type, id);
        }

        /// <summary>
        /// The site names of the dialog's panels in their order, each quoted and comma separated.
        /// </summary>
        public static void SetToWebSiteItemOrder(string order)
        {
            SetValue(SettingToWebSectionName, "SITEITEMORDER", order);
        }

        /// <summary>
        /// How the stage's background image fills the stage.
        /// </summary>
        public enum SettingImageFillType
        {
            Stretch = 0,
            UniformToFill,
            Tile,
            Center,
            Fill,
            Fit,
            Uniform,
            // Names that the image viewer's background menu uses.
            Strench = Stretch,
            Adjust = Fit,
            // Name the main stage (092) reads.
            Uniform_To_Fill = UniformToFill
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

        public static string GetLastestSavedFilePath(string widgetName)
        {
            return GetData(WidgetSection(widgetName), "LastestSavedFilePath");
        }

        public static void SetLastestSavedFilePath(string widgetName, string filePath)
        {
            SetValue(WidgetSection(widgetName), "LastestSavedFilePath", filePath);
        }

        /// <summary>
        /// The folder that the file dialog of the widget under this key last opened from.
        /// </summary>
        public static string GetLastOpenedFolder(string section)
        {
            return GetData(section, "LastOpenedFolder");
        }

        /// <summary>
        /// Remembers the folder of the first of the chosen files.
        /// </summary>
        public static void SetLastOpenedFolder(string section, string[] files)
        {
            if (files == null || files.Length == 0 || string.IsNullOrEmpty(files[0]))
                return;
            SetValue(section, "LastOpenedFolder", System.IO.Path.GetDirectoryName(files[0]));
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
            set { SetValue("", "IsDevServer", value.ToString()); }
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

        /// <summary>
        /// The program's registry key (full path).
        /// </summary>
        public static string Root
        {
            get { return _root; }
        }

        /// <summary>
        /// The newer of the common and the local version ("0.0.0.0" when neither is set).
        /// </summary>
        public static string CurrentVersion
        {
            get
            {
                string commonVersion = GetData("", "CommonVer");
                string localVersion = GetData("", "LocalVer");
                if (commonVersion.Length == 0) commonVersion = "0.0.0.0";
                if (localVersion.Length == 0) localVersion = "0.0.0.0";
                string[] common = commonVersion.Split('.');
                string[] local = localVersion.Split('.');
                for (int i = 0; i < Math.Min(common.Length, local.Length); i++)
                {
                    int c, l;
                    if (int.TryParse(common[i], out c) && int.TryParse(local[i], out l) && c != l)
                        return c > l ? commonVersion : localVersion;
                }
                return localVersion;
            }
        }

        /// <summary>
        /// The local version as shown to the user: its last dot becomes "_" ("2.0.1_100").
        /// </summary>
        public static string LocalVersion
        {
            get
            {
                string version = GetData("", "LocalVer");
                int last = version.LastIndexOf('.');
                return last < 0 ? version : version.Remove(last, 1).Insert(last, "_");
            }
        }

        /// <summary>
        /// False for English and Korean, the languages whose texts fit the layout as made.
        /// </summary>
        public static bool IsKorOrEngMode
        {
            get
            {
                string culture = LanguageCulture.ToLower();
                return !(culture.Contains("en-") || culture.Contains("ko-kr"));
            }
        }

        /// <summary>
        /// Whether the widget dock is shown (shown when never set).
        /// </summary>
        public static bool WidgetDockState
        {
            get { return GetFlag("WidgetDockSate", true); }
            set { SetFlag("WidgetDockSate", value); }
        }

        public static bool IsDeviceConectionInfoPopupDoNotShow
        {
            get { return GetFlag("IsDeviceConectionInfoPopupEnabled", false); }
            set { SetFlag("IsDeviceConectionInfoPopupEnabled", value); }
        }

        /// <summary>
        /// Whether the "do not ask later" box of a widget's notice popup was checked.
        /// </summary>
        public static bool? IsNotAskLaterPopupValue(string widgetName)
        {
            return GetFlag("NotAskLaterPopup" + widgetName, false);
        }

        public static void SetNotAskLaterPopupValue(string widgetName, bool value)
        {
            SetFlag("NotAskLaterPopup" + widgetName, value);
        }

        public static bool IsAndroidPatternLockSaved
        {
            get { return GetFlag("IsAndroidPatternLockSaved", false); }
            set { SetFlag("IsAndroidPatternLockSaved", value); }
        }

        /// <summary>
        /// Whether the connected device needs device authentication, as SetDeviceAuthentication
        /// keeps it.
        /// </summary>
        public static bool IsDeviceAuthenticated()
        {
            return GetData("", "DeviceAuthentication") == "1";
        }

        /// <summary>
        /// Namespaces of the installed widgets.
        /// </summary>
        public static string[] WidgetNamespaces
        {
            get { return GetList("WidgetNamespaces"); }
            set { SetValue("", "WidgetNamespaces", string.Join(";", value)); }
        }

        public static bool AddWidgetNamespace(string addWidgetNamespace)
        {
            if (addWidgetNamespace.Length == 0 || IsExistWidgetNamespace(addWidgetNamespace))
                return false;
            List<string> widgetList = new List<string>(WidgetNamespaces);
            widgetList.Add(addWidgetNamespace);
            WidgetNamespaces = widgetList.ToArray();
            return true;
        }

        public static bool IsExistWidgetNamespace(string widgetNamespace)
        {
            return Array.IndexOf(WidgetNamespaces, widgetNamespace) >= 0;
        }

        public static bool RemoveWidgetNamespace(string removeWidgetNamespace)
        {
            List<string> widgetList = new List<string>(WidgetNamespaces);
            if (!widgetList.Remove(removeWidgetNamespace))
                return false;
            WidgetNamespaces = widgetList.ToArray();
            return true;
        }

        /// <summary>
        /// Namespaces of the widgets whose packages were downloaded and installed on this machine.
        /// </summary>
        public static string[] InstalledWidgetNamespaces
        {
            get { return GetList("InstalledWidgetNamespaces"); }
            set { SetValue("", "InstalledWidgetNamespaces", string.Join(";", value)); }
        }

        public static bool RemoveInstalledWidgetNamespace(string removeWidgetNamespace)
        {
            List<string> widgetList = new List<string>(InstalledWidgetNamespaces);
            if (!widgetList.Remove(removeWidgetNamespace))
                return false;
            InstalledWidgetNamespaces = widgetList.ToArray();
            return true;
        }

        /// <summary>
        /// Namespaces of the widgets to uninstall at the next start.
        /// </summary>
        public static string[] UninstallWidgetNamespaces
        {
            get { return GetList("UninstallWidgetNamespaces"); }
            set { SetValue("", "UninstallWidgetNamespaces", string.Join(";", value)); }
        }

        public static bool AddUnInstallWidgetNamespace(string addUninstallWidgetNamespace)
        {
            if (addUninstallWidgetNamespace.Length == 0 || Array.IndexOf(UninstallWidgetNamespaces, addUninstallWidgetNamespace) >= 0)
                return false;
            List<string> widgetList = new List<string>(UninstallWidgetNamespaces);
            widgetList.Add(addUninstallWidgetNamespace);
            UninstallWidgetNamespaces = widgetList.ToArray();
            return true;
        }

        /// <summary>
        /// Last place and size of a widget's window; Rect.Empty when none was kept.
        /// </summary>
        public static System.Windows.Rect GetWidgetRect(string widgetNamespace)
        {
            int x, y, width, height;
            string section = "\\Widgets\\" + widgetNamespace;
            if (!int.TryParse(GetData(section, "WidgetXPos"), out x) || x < 0
                || !int.TryParse(GetData(section, "WidgetYPos"), out y) || y < 0
                || !int.TryParse(GetData(section, "WidgetWidth"), out width) || width <= 0
                || !int.TryParse(GetData(section, "WidgetHeight"), out height) || height <= 0)
                return System.Windows.Rect.Empty;
            return new System.Windows.Rect(x, y, width, height);
        }

        public static void SetWidgetRect(string widgetNamespace, System.Windows.Rect rect)
        {
            string key = _root + "\\Widgets\\" + widgetNamespace;
            Registry.SetValue(key, "WidgetXPos", (int)rect.X, RegistryValueKind.DWord);
            Registry.SetValue(key, "WidgetYPos", (int)rect.Y, RegistryValueKind.DWord);
            Registry.SetValue(key, "WidgetWidth", (int)rect.Width, RegistryValueKind.DWord);
            Registry.SetValue(key, "WidgetHeight", (int)rect.Height, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The download folder of the settings, made when missing; "" when none is set or it
        /// cannot be made.
        /// </summary>
        public static string GetDownloadFolderPath()
        {
            return MakeFolder(GetData(SettingGeneralSectionName, DownloadPathKeyName));
        }

        public static string GetDownloadAudioFolderPath()
        {
            return DownloadSubFolder("Audio");
        }

        public static string GetDownloadVideoFolderPath()
        {
            return DownloadSubFolder("Video");
        }

        public static string GetDownloadPhotoFolderPath()
        {
            return DownloadSubFolder("Photo");
        }

        /// <summary>
        /// The monitored folder of the settings, made when missing.
        /// </summary>
        public static string GetMonitoringFolderPath()
        {
            return MakeFolder(GetData(SettingGeneralSectionName, "SETTING_GENERAL_MONITORINGPATH"));
        }

        private static string DownloadSubFolder(string name)
        {
            string folder = GetData(SettingGeneralSectionName, DownloadPathKeyName);
            return folder.Length == 0 ? folder : MakeFolder(folder + "\\" + name);
        }

        private static string MakeFolder(string path)
        {
            if (path.Length == 0)
                return path;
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

        private static string[] GetList(string key)
        {
            return GetData("", key).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static bool GetFlag(string key, bool defaultValue)
        {
            int value;
            return int.TryParse(GetData("", key), out value) ? value != 0 : defaultValue;
        }

        private static void SetFlag(string key, bool value)
        {
            Registry.SetValue(_root, key, value ? 1 : 0, RegistryValueKind.DWord);
        }

        private static string WidgetSection(string widgetName)
        {
            return string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName);
        }

        private const string SettingUpdateSectionName = "\\Setting\\SETTING_UPDATE";
        private const string SettingAppearanceSectionName = "\\Setting\\SETTING_APPEARANCE";

        /// <summary>
        /// Raised by <see cref="CallRegistryChanged"/> once the settings screens have written their values.
        /// </summary>
        public static event RegistryEventHandler RegistryChanged;

        public static void CallRegistryChanged()
        {
            if (RegistryChanged != null)
                RegistryChanged();
        }

        private static bool GetFlag(string section, string key, bool defaultValue)
        {
            string value = GetData(section, key);
            if (value.Length == 0)
                return defaultValue;
            return value == "1" || string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
        }

        private static void SetFlag(string section, string key, bool value)
        {
            SetValue(section, key, value ? "1" : "0");
        }

        private static int GetInt(string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetData(section, key), out value) ? value : defaultValue;
        }

        public static bool IsAutoStartWhenDeviceConnect() { return GetFlag(SettingGeneralSectionName, "SETTING_GENERAL_AUTOSTART_DEVICECONNECT", true); }
        public static void SetAutoStartWhenDeviceConnect(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_AUTOSTART_DEVICECONNECT", value); }
        public static bool IsAutoStartDaemonWhenWindowStart() { return GetFlag(SettingGeneralSectionName, "SETTING_GENERAL_AUTOSTART_WINDOWSTART", true); }
        public static void SetAutoStartDaemonWhenWindowStart(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_AUTOSTART_WINDOWSTART", value); }
        public static bool IsFolderShortCutDel() { return GetFlag(SettingGeneralSectionName, "SETTING_GENERAL_FOLDERSHORTCUTDEL", false); }
        public static void SetFolderShortCutDel(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_FOLDERSHORTCUTDEL", value); }
        public static bool IsOpenFolderAfterTrans() { return GetFlag(SettingGeneralSectionName, "SETTING_GENERAL_OPENFOLDERAFTERTRANS", false); }
        public static void SetOpenFolderAfterTrans(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_OPENFOLDERAFTERTRANS", value); }
        public static bool IsNotShowAlertWhenSmall() { return GetFlag(SettingGeneralSectionName, "SETTING_GENERAL_NOTSHOWALERT", false); }
        public static void SetNotShowAlertWhenSmall(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_NOTSHOWALERT", value); }
        public static bool IsImageOptimizationTransfer() { return GetFlag(SettingGeneralSectionName, "SETTING_GENERAL_IMAGEOPTIMIZATION", false); }
        public static void SetImageOptimizationTransfer(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_IMAGEOPTIMIZATION", value); }
        public static void SetDisplayHideFile(bool value) { SetFlag(SettingGeneralSectionName, "SETTING_GENERAL_DISPLAYHIDEFILE", value); }
        public static void SetDownloadFolderPath(string path) { SetValue(SettingGeneralSectionName, DownloadPathKeyName, path); }
        public static void SetMonitoringFolderPath(string path) { SetValue(SettingGeneralSectionName, "SETTING_GENERAL_MONITORINGPATH", path); }

        public static bool IsWidgetShowBalloonHelp(string widgetNamespace) { return GetFlag("\\Widgets\\" + widgetNamespace, "ShowBalloonHelp", true); }
        public static void SetWidgetShowBalloonHelp(string widgetNamespace, bool value) { SetFlag("\\Widgets\\" + widgetNamespace, "ShowBalloonHelp", value); }

        public static void SetAppearanceStageCount(int count) { SetValue(SettingAppearanceSectionName, "StageCount", count.ToString()); }
        public static void SetAppearanceFontColorCount(int count) { SetValue(SettingAppearanceSectionName, "FontColorCount", count.ToString()); }
        public static void SetAppearanceFontColor(int index, System.Windows.Media.Color color) { SetValue(SettingAppearanceSectionName, "FontColor_" + index, color.ToString()); }
        public static void SetAppearanceBackColorCount(int count) { SetValue(SettingAppearanceSectionName, "BackColorCount", count.ToString()); }
        public static void SetAppearanceBackColor(int index, System.Windows.Media.Color color) { SetValue(SettingAppearanceSectionName, "BackColor_" + index, color.ToString()); }
        public static int GetAppearanceBackImageCount() { return GetInt(SettingAppearanceSectionName, "BackImageCount", 0); }
        public static void SetAppearanceBackImageCount(int count) { SetValue(SettingAppearanceSectionName, "BackImageCount", count.ToString()); }
        public static string GetAppearanceBackImagePath(int index) { return GetData(SettingAppearanceSectionName, "BackImagePath_" + index); }
        public static void SetAppearanceBackImagePath(int index, string path) { SetValue(SettingAppearanceSectionName, "BackImagePath_" + index, path); }
        public static int GetAppearanceSelectedFontColorIndex() { return GetInt(SettingAppearanceSectionName, "SelectedFontColorIndex", 0); }
        public static void SetAppearanceSelectedFontColorIndex(int index) { SetValue(SettingAppearanceSectionName, "SelectedFontColorIndex", index.ToString()); }
        public static int GetAppearanceSelectedBackgroundColorIndex() { return GetInt(SettingAppearanceSectionName, "SelectedBackColorIndex", 0); }
        public static void SetAppearanceSelectedBackgroundColorIndex(int index) { SetValue(SettingAppearanceSectionName, "SelectedBackColorIndex", index.ToString()); }
        public static int GetAppearanceSelectedBackgroundImageIndex() { return GetInt(SettingAppearanceSectionName, "SelectedBackImageIndex", 0); }
        public static void SetAppearanceSelectedBackgroundImageIndex(int index) { SetValue(SettingAppearanceSectionName, "SelectedBackImageIndex", index.ToString()); }
        public static SettingImageFillType GetAppearanceSelectedBackgroundImageFilltype() { return (SettingImageFillType)GetInt(SettingAppearanceSectionName, "SelectedBackImageFillType", 0); }
        public static void SetAppearanceSelectedBackgroundImageFilltype(SettingImageFillType fillType) { SetValue(SettingAppearanceSectionName, "SelectedBackImageFillType", ((int)fillType).ToString()); }
        public static bool IsAppearanceUseFontColor() { return GetFlag(SettingAppearanceSectionName, "UseFontColor", false); }
        public static void SetAppearanceUseFontColor(bool value) { SetFlag(SettingAppearanceSectionName, "UseFontColor", value); }
        public static bool IsAppearanceUseBackColor() { return GetFlag(SettingAppearanceSectionName, "UseBackColor", false); }
        public static void SetAppearanceUseBackColor(bool value) { SetFlag(SettingAppearanceSectionName, "UseBackColor", value); }
        public static bool IsAppearanceUseBackImage() { return GetFlag(SettingAppearanceSectionName, "UseBackImage", false); }
        public static void SetAppearanceUseBackImage(bool value) { SetFlag(SettingAppearanceSectionName, "UseBackImage", value); }

        /// <summary>
        /// "T" for the test update server, "A" (live updates) otherwise, as the update check reads it.
        /// </summary>
        public static string GetUpdateMode() { return GetData("", "UpdateMode") == "T" ? "T" : "A"; }

        /// <summary>
        /// The day up to which the user put off the software update; DateTime.MinValue when not put off.
        /// </summary>
        public static DateTime GetUpdateTime()
        {
            long ticks;
            return long.TryParse(GetData(SettingUpdateSectionName, "UpdateTime"), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
        }

        public static void SetUpdateTime(DateTime time) { SetValue(SettingUpdateSectionName, "UpdateTime", time.Ticks.ToString()); }

        public static void DelUpdateTime()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_root.Substring("HKEY_CURRENT_USER\\".Length) + SettingUpdateSectionName, true))
            {
                if (key != null)
                    key.DeleteValue("UpdateTime", false);
            }
        }

        /// <summary>
        /// Whether the settings screens have written their values once.
        /// </summary>
        public static bool IsSettingRegistryUsed() { return GetFlag("", "SettingRegistryUsed", false); }
        public static void SetSettingRegistryUsed(bool value) { SetFlag("", "SettingRegistryUsed", value); }

        /// <summary>
        /// How the image viewer sizes a picture in its view: Shrink fits a picture larger than the
        /// view and leaves a smaller one as it is, Actual shows it at its pixel size, Fit scales it
        /// up or down until it touches the view.
        /// </summary>
        public enum ImageViewerViewType
        {
            Shrink = 0,
            Actual,
            Fit,
            // Names that the viewer's settings page, context menu and older views use.
            FitInWindows = Shrink,
            View100PercentSize = Actual,
            ExpandToFullWindow = Fit,
            AUTO = Shrink,
            View_Fit = Shrink,
            Original = Actual,
            View_Original = Actual,
            View_Center = Actual,
            Full = Fit,
            View_Fill = Fit,
            View_BestFit = Fit,
            FixWidth = 3
        }

        /// <summary>
        /// Whether the slide show starts again after the last picture (Play) or ends there (Stop).
        /// </summary>
        public enum SlideShowRepeat
        {
            Stop = 0,
            Play,
            ADD = Play
        }

        /// <summary>
        /// The slide show's change from one picture to the next, in the order of the settings list.
        /// </summary>
        public enum SlideShowAnimType
        {
            FadeInFadeOut = 0,
            Accordion,
            BarWipe,
            Deal,
            Dissolve,
            Peek,
            Pico,
            Structure,
            Wipe
        }

        /// <summary>
        /// How long each slide shows, in the order of the settings list.
        /// </summary>
        public enum SlideShowAnimInterval
        {
            _5sec = 0,
            _10sec,
            _15sec,
            _20sec,
            // Names that the viewer's slide show timer uses.
            SLOW = _5sec,
            VERY_SLOW = _10sec,
            FAST = _20sec + 1
        }

        /// <summary>
        /// Whether the slide show turns pictures by their EXIF orientation.
        /// </summary>
        public enum SlideShowImageAutoRotate
        {
            _Enable = 0,
            _Disable,
            USE = _Enable
        }

        public static ImageViewerViewType GetImageViewType(string section) { return (ImageViewerViewType)GetInt(section, "ImageViewType", (int)ImageViewerViewType.FitInWindows); }
        public static void SetImageViewType(string section, ImageViewerViewType type) { SetValue(section, "ImageViewType", ((int)type).ToString()); }
        public static bool IsImageFitCloseNavi(string section) { return GetFlag(section, "ImageFitCloseNavi", false); }
        public static void SetIsImageFitCloseNavi(string section, bool value) { SetFlag(section, "ImageFitCloseNavi", value); }
        public static SlideShowRepeat GetSlideShowRepeat(string section) { return (SlideShowRepeat)GetInt(section, "SlideShowRepeat", (int)SlideShowRepeat.Play); }
        public static void SetSlideShowRepeat(string section, SlideShowRepeat repeat) { SetValue(section, "SlideShowRepeat", ((int)repeat).ToString()); }
        public static SlideShowAnimType GetSlideShowAnimtype(string section) { return (SlideShowAnimType)GetInt(section, "SlideShowAnimType", (int)SlideShowAnimType.FadeInFadeOut); }
        public static void SetSlideShowAnimtype(string section, SlideShowAnimType type) { SetValue(section, "SlideShowAnimType", ((int)type).ToString()); }
        public static SlideShowAnimInterval GetSlideShowAnimInterval(string section) { return (SlideShowAnimInterval)GetInt(section, "SlideShowAnimInterval", (int)SlideShowAnimInterval._10sec); }
        public static void SetSlideShowAnimInterval(string section, SlideShowAnimInterval interval) { SetValue(section, "SlideShowAnimInterval", ((int)interval).ToString()); }
        public static SlideShowImageAutoRotate GetSlideShowAutoRotate(string section) { return (SlideShowImageAutoRotate)GetInt(section, "SlideShowAutoRotate", (int)SlideShowImageAutoRotate._Disable); }
        public static void SetSlideShowAutoRotate(string section, SlideShowImageAutoRotate rotate) { SetValue(section, "SlideShowAutoRotate", ((int)rotate).ToString()); }

        /// <summary>
        /// The stage's background values by stage; stage 0 holds the values that the settings
        /// screen writes without a stage.
        /// </summary>
        private static string StageKey(string key, int stageIndex) { return stageIndex == 0 ? key : key + "_" + stageIndex; }

        public static void SetAppearanceUseBackImage(int stageIndex, bool value) { SetFlag(SettingAppearanceSectionName, StageKey("UseBackImage", stageIndex), value); }
        public static void SetAppearanceSelectedBackgroundImageIndex(int stageIndex, int index) { SetValue(SettingAppearanceSectionName, StageKey("SelectedBackImageIndex", stageIndex), index.ToString()); }
        public static void SetAppearanceSelectedBackgroundImageFilltype(int stageIndex, SettingImageFillType fillType) { SetValue(SettingAppearanceSectionName, StageKey("SelectedBackImageFillType", stageIndex), ((int)fillType).ToString()); }


        // What the main stage (092) reads and writes: its first-run and server flags, the widget
        // lists it keeps in step, the widgets to open at start, the appearance it paints, its
        // view and tooltip choices and the ActiveSync popups it holds back while it runs.

        /// <summary>
        /// Stage indexes under which the widget lists are kept; the main stage is the first.
        /// </summary>
        public static class Stage
        {
            public const int MAIN = 0;
        }

        /// <summary>
        /// Names of the widgets that a device connection loads, "None" first.
        /// </summary>
        public static readonly string[] DeviceLoadWidget = { "None", "Phonebook", "MessageManager", "MessageSender" };

        /// <summary>
        /// The widget that a device connection is loading now.
        /// </summary>
        public static string ProcessingWidget
        {
            get { return GetData("\\DeviceLoadState", "ProcessingWidget"); }
            set { SetValue("\\DeviceLoadState", "ProcessingWidget", value); }
        }

        /// <summary>
        /// 1 when the pages open in English, 0 otherwise (0 when not set).
        /// </summary>
        public static int IsEngPage
        {
            get { return GetInt("", "IsEngPage", 0); }
            set { SetValue("", "IsEngPage", value.ToString()); }
        }

        public static bool GetDevelperMode() { return GetFlag("", "DevelperMode", false); }
        public static bool IsDebugMode() { return GetFlag("", "DebugMode", false); }

        public static bool AddInstalledWidgetNamespace(string addWidgetNamespace)
        {
            if (addWidgetNamespace.Length == 0 || IsExistInstalledWidgetNamespace(addWidgetNamespace))
                return false;
            List<string> widgetList = new List<string>(InstalledWidgetNamespaces);
            widgetList.Add(addWidgetNamespace);
            InstalledWidgetNamespaces = widgetList.ToArray();
            return true;
        }

        public static bool IsExistInstalledWidgetNamespace(string widgetNamespace)
        {
            return Array.IndexOf(InstalledWidgetNamespaces, widgetNamespace) >= 0;
        }

        public static bool RemoveUnInstallWidgetNamespace(string removeWidgetNamespace)
        {
            List<string> widgetList = new List<string>(UninstallWidgetNamespaces);
            if (!widgetList.Remove(removeWidgetNamespace))
                return false;
            UninstallWidgetNamespaces = widgetList.ToArray();
            return true;
        }

        /// <summary>
        /// Widgets to open when stage <paramref name="stageIndex"/> starts (the -s argument and
        /// the widgets left open at the last close).
        /// </summary>
        public static string[] GetStartupWidgetNamespacesofStage(int stageIndex)
        {
            return GetList("StartupWidgetNamespacesofStage_" + stageIndex);
        }

        public static bool AddStartupWidgetNamespacesofStage(int stageIndex, string addWidgetNamespace)
        {
            List<string> widgetList = new List<string>(GetStartupWidgetNamespacesofStage(stageIndex));
            if (addWidgetNamespace.Length == 0 || widgetList.Contains(addWidgetNamespace))
                return false;
            widgetList.Add(addWidgetNamespace);
            SetValue("", "StartupWidgetNamespacesofStage_" + stageIndex, string.Join(";", widgetList.ToArray()));
            return true;
        }

        public static void RemoveStartupWidgetNamespacesofStage(int stageIndex)
        {
            SetValue("", "StartupWidgetNamespacesofStage_" + stageIndex, string.Empty);
        }

        public static bool GetWidgetMaximizeState(string widgetNamespace)
        {
            return GetFlag("\\Widgets\\" + widgetNamespace, "IsMaximized", false);
        }

        /// <summary>
        /// The stage's appearance is one for all stages; the stage index is not used.
        /// </summary>
        public static void SetAppearanceUseFontColor(int stageIndex, bool value) { SetAppearanceUseFontColor(value); }
        public static void SetAppearanceUseBackColor(int stageIndex, bool value) { SetAppearanceUseBackColor(value); }

        /// <summary>
        /// The font colour chosen on the appearance page; false when no font colour is used.
        /// </summary>
        public static bool GetSelectedFontColor(out System.Windows.Media.Color selectedColor)
        {
            selectedColor = System.Windows.Media.Colors.Black;
            if (!IsAppearanceUseFontColor())
                return false;
            return GetColor("FontColor_" + GetAppearanceSelectedFontColorIndex(), ref selectedColor);
        }

        /// <summary>
        /// The background colour chosen on the appearance page; false when none is used.
        /// </summary>
        public static bool GetSelectedBackgroundColor(out System.Windows.Media.Color selectedColor)
        {
            selectedColor = System.Windows.Media.Colors.White;
            if (!IsAppearanceUseBackColor())
                return false;
            return GetColor("BackColor_" + GetAppearanceSelectedBackgroundColorIndex(), ref selectedColor);
        }

        /// <summary>
        /// The background image chosen on the appearance page and how it fills the stage; false
        /// when no image is used (an empty path stands for the default image).
        /// </summary>
        public static bool GetSelectedBackImagePath(out string imagePath, out SettingImageFillType imageFillType)
        {
            imagePath = string.Empty;
            imageFillType = GetAppearanceSelectedBackgroundImageFilltype();
            if (!IsAppearanceUseBackImage())
                return false;
            imagePath = GetAppearanceBackImagePath(GetAppearanceSelectedBackgroundImageIndex());
            return true;
        }

        private static bool GetColor(string key, ref System.Windows.Media.Color color)
        {
            string value = GetData(SettingAppearanceSectionName, key);
            if (value.Length == 0)
                return false;
            try
            {
                color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static bool IsMyComputerThumbnailView
        {
            get { return GetFlag("", "IsMyComputerThumbnailViewEnabled", false); }
            set { SetFlag("", "IsMyComputerThumbnailViewEnabled", value); }
        }

        public static bool MainFrameTooltipDisabled
        {
            get { return GetFlag("", "MainFrameTooltipDisabled", false); }
            set { SetFlag("", "MainFrameTooltipDisabled", value); }
        }

        public static bool TooltipEnabled
        {
            get { return GetFlag("", "TooltipEnabled", true); }
            set { SetFlag("", "TooltipEnabled", value); }
        }

        private const string ActiveSyncKey = "Software\\Microsoft\\Windows CE Services";

        /// <summary>
        /// Lets ActiveSync ask for a partnership (GuestOnly off) or not.
        /// </summary>
        public static void SetActiveSyncSettingPopupEnable(bool isPopupEnable)
        {
            SetActiveSyncValue(Registry.LocalMachine, "GuestOnly", isPopupEnable ? 0 : 1);
        }

        /// <summary>
        /// Shows or hides ActiveSync's sync window.
        /// </summary>
        public static void SetActiveSyncWindowPopupEnable(bool isPopupEnable)
        {
            SetActiveSyncValue(Registry.CurrentUser, "Sync window display mode", isPopupEnable ? 1 : 0);
        }

        /// <summary>
        /// Keeps ActiveSync's own sync window setting once, before the stage changes it.
        /// </summary>
        public static void SaveActiveSyncWindowOriginalValue()
        {
            if (GetData("", "ActiveSyncPopup").Length > 0)
                return;
            object value = Registry.GetValue("HKEY_CURRENT_USER\\" + ActiveSyncKey, "Sync window display mode", 1);
            SetFlag("", "ActiveSyncPopup", value == null || value.ToString() != "0");
        }

        /// <summary>
        /// Gives ActiveSync back the sync window setting kept before (shown when none was kept).
        /// </summary>
        public static void SetActiveSyncWindowPopupOriginalValue()
        {
            SetActiveSyncWindowPopupEnable(GetFlag("", "ActiveSyncPopup", true));
        }

        public static void RemoveSavedActiveSyncWindowPopupOriginalValue()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies", true))
            {
                if (key != null)
                    key.DeleteValue("ActiveSyncPopup", false);
            }
        }

        private static void SetActiveSyncValue(RegistryKey hive, string name, int value)
        {
            try
            {
                using (RegistryKey key = hive.OpenSubKey(ActiveSyncKey, true))
                {
                    if (key != null)
                        key.SetValue(name, value, RegistryValueKind.DWord);
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[RegistryManager] " + name + " " + e.Message);
            }
        }

        /// <summary>
        /// The DLNA widget's values under its own key <paramref name="section"/>: whether its first-run
        /// wizard is done, its default folders and server name, and whether its services run.
        /// </summary>
        public static bool IsDLNAWizardCompleted(string section) { return GetFlag(section, "DLNA_Wizard", false); }

        public static void SetDLNAWizardCompleted(bool isCompleted, string section)
        {
            SetValueEx(section, "DLNA_Wizard", isCompleted ? 1 : 0, RegistryValueKind.DWord);
            CallRegistryChanged();
        }

        public static string GetDLNADefaultFolder(string section, string type) { return GetData(section, type); }

        public static void SetDLNADefaultFolder(string section, string type, string name)
        {
            SetValue(section, type, name);
            CallRegistryChanged();
        }

        /// <summary>
        /// Whether the service <paramref name="type"/> is on; <paramref name="defaultValue"/> (non-zero for on)
        /// when it was never set.
        /// </summary>
        public static bool GetDLNAState(string section, string type, object defaultValue)
        {
            return GetFlag(section, type, Convert.ToInt32(defaultValue) != 0);
        }

        public static void SetDLNAState(string section, string type, bool state)
        {
            SetValueEx(section, type, state ? 1 : 0, RegistryValueKind.DWord);
            CallRegistryChanged();
        }

        // The contents manager's own values: the layout of its music, video and photo lists,
        // its music update choices, its automatic scan and the music store's answer.
        private static string ContentsManagerSection { get { return WidgetSection("ContentsManager"); } }

        public static string GetVisibleColumns(Data.EContentsType type) { return GetData(ContentsManagerSection, "VisibleColumns_" + (int)type); }
        public static void SetVisibleColumns(string columns, Data.EContentsType type) { SetValue(ContentsManagerSection, "VisibleColumns_" + (int)type, columns); }
        public static string GetVisibleColumnsWidth(Data.EContentsType type) { return GetData(ContentsManagerSection, "VisibleColumnsWidth_" + (int)type); }
        public static void SetVisibleColumnsWidth(string widths, Data.EContentsType type) { SetValue(ContentsManagerSection, "VisibleColumnsWidth_" + (int)type, widths); }

        public static string GetGroupingColumnByViewStyle(Data.EContentsType type, Data.ViewStyle style) { return GetData(ContentsManagerSection, "GroupingColumn_" + (int)type + "_" + (int)style); }
        public static void SetGroupingColumnByViewStyle(Data.EContentsType type, Data.ViewStyle style, string column) { SetValue(ContentsManagerSection, "GroupingColumn_" + (int)type + "_" + (int)style, column); }

        public static long GetThumbnailSliderValue(Data.EContentsType type)
        {
            long value;
            return long.TryParse(GetData(ContentsManagerSection, "ThumbnailSlider_" + (int)type), out value) ? value : 0;
        }

        public static void SetThumbnailSliderValue(Data.EContentsType type, long value) { SetValue(ContentsManagerSection, "ThumbnailSlider_" + (int)type, value.ToString()); }

        public static bool GetLeftAreaOpen(Data.EContentsType type) { return GetFlag(ContentsManagerSection, "LeftAreaOpen_" + (int)type, true); }
        public static void SetLeftAreaOpen(Data.EContentsType type, bool open) { SetFlag(ContentsManagerSection, "LeftAreaOpen_" + (int)type, open); }

        public static double GetMusicRichInfoWidth()
        {
            double width;
            return double.TryParse(GetData(ContentsManagerSection, "MusicRichInfoWidth"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out width) ? width : 0;
        }

        public static void SetMusicRichInfoWidth(double width) { SetValue(ContentsManagerSection, "MusicRichInfoWidth", width.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        /// <summary>
        /// Whether to ask before the music information update; null until the user has answered.
        /// </summary>
        public static bool? IsMusicUpdateAskPopup()
        {
            string value = GetData(ContentsManagerSection, "MusicUpdateAskPopup");
            return value.Length == 0 ? (bool?)null : value != "0";
        }

        public static void SetMusicUpdateAskPopup(bool ask) { SetFlag(ContentsManagerSection, "MusicUpdateAskPopup", ask); }
        public static bool IsMusicUpdateAuto() { return GetFlag(ContentsManagerSection, "MusicUpdateAuto", false); }
        public static void SetMusicUpdateAuto(bool auto) { SetFlag(ContentsManagerSection, "MusicUpdateAuto", auto); }
        public static bool IsMusicUpdateFileSave() { return GetFlag(ContentsManagerSection, "MusicUpdateFileSave", false); }
        public static void SetMusicUpdateFileSave(bool save) { SetFlag(ContentsManagerSection, "MusicUpdateFileSave", save); }
        public static bool IsAutoScanCompleted() { return GetFlag(ContentsManagerSection, "AutoScanCompleted", false); }
        public static void SetAutoScanCompleted(bool completed) { SetFlag(ContentsManagerSection, "AutoScanCompleted", completed); }
        public static bool IsMusicStoreAvailable() { return GetFlag(ContentsManagerSection, "MusicStoreAvailable", false); }
        public static void SetMusicStoreAvailable(bool available) { SetFlag(ContentsManagerSection, "MusicStoreAvailable", available); }

        // The online shop's (094) sign-in and page settings: the saved ID and password (kept
        // encrypted by the caller), the save-ID and auto sign-in choices, its start and album
        // pages, whether its English page is shown and whether a download runs.
        public static string UserID
        {
            get { return GetData("", "UserID"); }
            set { SetValue("", "UserID", value); }
        }

        public static string UserPwd
        {
            get { return GetData("", "UserPwd"); }
            set { SetValue("", "UserPwd", value); }
        }

        public static int SaveIDOption
        {
            get { return GetInt("", "SaveIDOption", 0); }
            set { SetValue("", "SaveIDOption", value.ToString()); }
        }

        public static int AutoSignInOption
        {
            get { return GetInt("", "AutoSignInOption", 0); }
            set { SetValue("", "AutoSignInOption", value.ToString()); }
        }

        public static string OnlineShopMainPageUrl
        {
            get { return GetData("", "OnlineShopMainPageUrl"); }
            set { SetValue("", "OnlineShopMainPageUrl", value); }
        }

        public static string OnlineShopAlbumPageUrl
        {
            get { return GetData("", "OnlineShopAlbumPageUrl"); }
            set { SetValue("", "OnlineShopAlbumPageUrl", value); }
        }

        /// <summary>
        /// True while a download of the program is marked as running.
        /// </summary>
        public static bool IsDownloading
        {
            get { return GetFlag("IsDownloading", false); }
            set { SetFlag("IsDownloading", value); }
        }
    }
}
