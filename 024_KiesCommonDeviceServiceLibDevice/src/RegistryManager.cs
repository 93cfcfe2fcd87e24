/*
 * Reads and writes the application's per-user settings in the Windows registry, mostly under one
 * root key but also in a few Windows keys outside it. Nearly every member builds a full key path
 * by appending a subkey to _root and calls the static Registry.GetValue or Registry.SetValue,
 * mapping a missing key or value to a per-setting default. The GetData, GetDataEx, SetValue and
 * SetValueEx helpers do the same for callers that pass a relative subkey, and the settings
 * sections below are built on them. Lists are stored as one semicolon-joined string that is split
 * on read and rejoined on write. Stage-, slot- or entry-indexed settings append the number to a
 * fixed value name. A few setters raise the static RegistryChanged event after writing so that
 * listeners can reread state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public static class RegistryManager
    {
        /// <summary>
        /// Full key path including the hive name, which is the form the static Registry.GetValue
        /// and Registry.SetValue calls expect. Registry.GetValue returns null when this key (or a
        /// subkey built from it) does not exist, and returns the supplied default when only the
        /// value name is missing. That is why many readers below check for both null and empty
        /// text.
        /// </summary>
        private static string _root = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0";
        /// <summary>
        /// Path of an INI file in the application's base directory. The only shown code that
        /// touches it is the INIFilePathName setter, which replaces it.
        /// </summary>
        private static string _strINIFilePath = AppDomain.CurrentDomain.BaseDirectory + "Setting.ini";

        /// <summary>
        /// Value names under _root that CurrentVersion compares to pick the newer of two version
        /// strings.
        /// </summary>
        static private string VersionLocalKeyName = "LocalVer";
        static private string VersionCommonKeyName = "CommonVer";

        /// <summary>
        /// Subkey for the device-load values used by ProcessingWidget, DeviceID1 and DeviceID2. It
        /// starts with a backslash because it is concatenated directly onto _root.
        /// </summary>
        public static readonly string DeviceLoadState = "\\DeviceLoadState";
        public static readonly string[] DeviceLoadWidget =
        {
            "None",
            "Phonebook",
            "MessageManager",
            "MessageSender"
        };

        private static readonly string SettingSettingSectionName = "\\Setting";
        private static readonly string[] SettingSettingNames =
        {
            "SETTING_USED"
        };

        /// <summary>
        /// Subkey for the general settings. The readers and writers below address its key names by
        /// position: index 0 is auto start, 3 the monitoring path, 4 the download path and 5 to 9
        /// boolean flags. Inserting or reordering entries would silently change the meaning of
        /// every later lookup.
        /// </summary>
        private static readonly string SettingGeneralSectionName = "\\Setting\\SETTING_GENERAL";
        private static readonly string[] SettingGeneralKeyNames =
        {
            "SETTING_GENERAL_ISAUTORUNONDEVICECONNECT",
            "SETTING_GENERAL_ISAUTORUNCAPTUREONWINSTARTUP",
            "SETTING_GENERAL_SELECTEDLANGUAGE",
            "SETTING_GENERAL_MONITORINGPATH",
            "SETTING_GENERAL_DOWNLOADPATH",
            "SETTING_GENERAL_ISDOCKAUTOHIDE",
            "SETTING_GENERAL_ISDELFOLDERSHORTCUT",
            "SETTING_GENERAL_ISOPENFOLDERAFTERTRANS",
            "SETTING_GENERAL_ISSHOWALERTWHENSMALL",
            "SETTING_GENERAL_ISDISPLAYHIDEFILE"
        };

        private static readonly string SettingServiceSectionName = "\\Setting\\SETTING_SERVICE";
        /// <summary>
        /// The web-function region addresses these by index. Indexes 0 to 3 and 4 to 7 are the use,
        /// user, password and auto-login values of the first two sites. Indexes 8 to 12 are the
        /// third site's use flag, user count, selected slot, and the prefixes of the per-slot ID
        /// and token names, which get a slot number appended (for example
        /// SETTING_SERVICE_FLICKERUSER0). Indexes 13 to 15 are remember-ID flags and 16 is the site
        /// order.
        /// </summary>
        private static readonly string[] SettingServiceKeyNames =
        {
			"SETTING_SERVICE_ISDAUMUSE",					// daum use state
			"SETTING_SERVICE_DAUMUSER",						// daum auto-login ID ( user  )
			"SETTING_SERVICE_DAUMPASS",						// daum auto-login PassWord
			"SETTING_SERVICE_ISDAUMAUTOLOGIN",				// daum auto-login  state
			"SETTING_SERVICE_ISYOUTUBEUSE",					// youtube use state
			"SETTING_SERVICE_YOUTUBEUSER",					// youtube auto-login ID
			"SETTING_SERVICE_YOUTUBEPASS",					// youtube auto-login PassWord
			"SETTING_SERVICE_ISYOUTUBEAUTOLOGIN",			// youtube auto-login  state
			"SETTING_SERVICE_ISFLICKERUSE",					// flicker use state
			"SETTING_SERVICE_FLICKERUSERCOUNT",				// flicker auto-login UserCount
			"SETTING_SERVICE_FLICKERUSERSELECTED",			// flicker auto-login UserSelectedIndex
			"SETTING_SERVICE_FLICKERUSER",					// flicker auto-login User Name ( user  )
			"SETTING_SERVICE_FLICKERUSERTOKEN",				// flicker auto-login User Token 
			"SETTING_SERVICE_ISDAUMPANELIDREMEMBER",		// daum auto-login  state
			"SETTING_SERVICE_ISYOUTUBEPANELIDREMEMBER",		// youtube auto-login  state
			"SETTING_SERVICE_ISFLICKERPANELIDREMEMBER",		// flicker auto-login  state
			"SETTING_SERVICE_SITEORDER"
        };

        private static readonly string SettingAppearanceSectionName = "\\Setting\\SETTING_APPEARANCE";
        /// <summary>
        /// Most of these names get a stage number appended, for example
        /// SETTING_APPEARANCE_COLORSELECT0 for stage 0. COLORS, IMAGES and BACKCOLORS (indexes 2, 4
        /// and 11) get a list entry index instead. Indexes 0, 1, 3 and 10 hold plain counts with no
        /// suffix.
        /// </summary>
        private static readonly string[] SettingAppearanceKeyNames = {
			"SETTING_APPEARANCE_STAGECOUNT",
			"SETTING_APPEARANCE_COLORCOUNT",
			"SETTING_APPEARANCE_COLORS",
			"SETTING_APPEARANCE_IMAGECOUNT",
			"SETTING_APPEARANCE_IMAGES",
			"SETTING_APPEARANCE_COLORSELECT",
			"SETTING_APPEARANCE_IMAGESELECT",
			"SETTING_APPEARANCE_IMAGEFILLTYPE",
			"SETTING_APPEARANCE_ISUSINGFONTCOLOR",
			"SETTING_APPEARANCE_ISUSINGBACKIMAGE",
			"SETTING_APPEARANCE_BACKCOLORCOUNT",
			"SETTING_APPEARANCE_BACKCOLORS",
			"SETTING_APPEARANCE_BACKCOLORSELECT",
			"SETTING_APPEARANCE_ISUSINGBACKCOLOR"
			};
		
        /// <summary>
        /// Selects the site a web-function call works on. Each method maps a member to fixed
        /// indexes in SettingServiceKeyNames, so adding a member also needs new branches in those
        /// switches.
        /// </summary>
        public enum SettingToWebType
        {
			Daum = 0,
			YouTube,
			Flickr
		}
		public enum SettingLanguageType
		{
			Korean = 0,
			English
		}

        /// <summary>
        /// The numbers 0 to 3 are what SetAppearanceSelectedBackgroundImageFilltype stores and what
        /// both fill-type readers map back. Renumbering these members would change how existing
        /// stored settings are read.
        /// </summary>
        public enum SettingImageFillType
		{
			Stretch = 0,
			Tile,
			Uniform,
			Actual
		}



        /// <summary>
        /// Raised only through CallRegistryChanged. In the shown code that happens in
        /// SetAutoScanCompleted, the ProcessingWidget and DeviceID setters, and the DLNA setters.
        /// Every other write changes the registry without notifying listeners.
        /// </summary>
        public static event RegistryEventHandler RegistryChanged;
        public static string Root { get { return _root; } }

        /// <summary>
        /// The stored value goes through ToString and Int32.Parse, so either a DWORD or a numeric
        /// string works. A missing value gives the 0 default, while non-numeric text throws
        /// FormatException.
        /// </summary>
        public static int IsRunPDManager
        {
            get  
            {
                object o = Registry.GetValue(_root, "IsRunPDManager", 0);

                return Int32.Parse(o.ToString());
            }    
        }

        public static string CurrentVersion
        {
            get
            {
                string commonVersion = Registry.GetValue(_root, VersionCommonKeyName, "0.0.0.0") as string ?? "0.0.0.0";
                string localVersion = Registry.GetValue(_root, VersionLocalKeyName, "0.0.0.0") as string ?? "0.0.0.0";

                string[] commonVerSplit = commonVersion.Split('.');
                string[] localVerSplit = localVersion.Split('.');


                // Only the overlapping parts are compared, so indexing past the end of the shorter
                // array cannot happen.
                int lenth = commonVerSplit.Length > localVerSplit.Length ? localVerSplit.Length : commonVerSplit.Length;

                for (int i = 0; i < lenth; i++)
                {
                    int cVer, lVer;
                    // A pair where either part is not an integer, such as "3a", neither wins nor
                    // stops the loop; comparison continues with the next part.
                    if (Int32.TryParse(commonVerSplit[i], out cVer) && Int32.TryParse(localVerSplit[i], out lVer))
                    {
                        if (cVer > lVer)
                            return commonVersion;
                        else if (cVer < lVer)
                            return localVersion;
                    }
                }

                // All compared parts matched, so the string with more parts wins. With equal part
                // counts, or with common "1.2" against local "1.2.0", the local string is
                // returned.
                if (commonVerSplit.Length > localVerSplit.Length)
                    return commonVersion;

                return localVersion;
            }
            
        }

        static public string LocalVersion
        {
            get
            {
                string Version = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies", "LocalVer", "") as string;
                int lastindex = Version.LastIndexOf('.');
                Version = Version.Remove(lastindex, 1);
                Version = Version.Insert(lastindex, "_"); 

                return Version;
            }
        }

        /// <summary>
        /// A value under the program's key (a path below it, "" for the key itself), or
        /// defaultValue when it is missing; the same settings that Kies.Common.Util's manager reads.
        /// </summary>
        public static T GetValue<T>(string key, string name, T defaultValue)
        {
            return Kies.Common.Util.RegistryManager.GetValue<T>(key, name, defaultValue);
        }

        public static string InstallPath
        {
            // The (string) cast gives null when the _root key does not exist and throws
            // InvalidCastException if the value is stored as a non-string kind.
            get { return (string)Registry.GetValue(_root, "InstallPath", ""); }
        }

        public static string WorkingFolder 
        {
            get { return (string)Registry.GetValue(_root, "WorkingFolder", ""); } 
            set { Registry.SetValue(_root, "WorkingFolder", value, RegistryValueKind.String); } 
        }

        public static string Region
        {
            get { return (string)Registry.GetValue(_root, "Region", ""); }
            set { Registry.SetValue(_root, "Region", value, RegistryValueKind.String); } 
        }

        public static string LanguageCulture
        {
            get { return (string)Registry.GetValue(_root, "Language", ""); }
            set { Registry.SetValue(_root, "Language", value, RegistryValueKind.String); }
        }

        /// <summary>
        /// Lower-cases the stored culture name and returns false when it contains "en-" or "ko-kr",
        /// and true otherwise. Examples: "en-US" and "ko-KR" give false, while "fr-FR" or an empty
        /// value give true.
        /// </summary>
        public static bool IsKorOrEngMode
        {
            get
            {
                if (LanguageCulture.ToLower().Contains("en-") || LanguageCulture.ToLower().Contains("ko-kr"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Stored as a single string value with the namespaces joined by ';'. The setter joins them
        /// without a trailing separator, so ["A","B"] is written as "A;B".
        /// </summary>
        public static string[] InstalledWidgetNamespaces 
        {
            get 
            {
                string installedWidgetString = (string)Registry.GetValue(_root, "InstalledWidgetNamespaces", "");
                // A null result (missing key) and an empty string both give an empty array.
                // RemoveEmptyEntries drops gaps, so "A;;B;" reads back as two items.
                if (installedWidgetString != null && installedWidgetString.Length > 0)
                {
                    char[] charSeparators = new char[] { ';' };
                    string[] installedWidget = installedWidgetString.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

                    return installedWidget;
                }
                else 
                {
                    return new string[0];
                }
            }
            set {  
                string installedWidgetString = "";
                for (int i = 0; i < value.Length; ++i)
                {
                    installedWidgetString += value[i];
                    if (i < value.Length - 1)
                        installedWidgetString += ";";
                }
                Registry.SetValue(_root, "InstalledWidgetNamespaces", installedWidgetString, RegistryValueKind.String); } 
        }

        /// <summary>
        /// Read from the Connect subkey. A non-empty value must parse as an integer, and any
        /// non-zero number means on. A missing key or value gives false.
        /// </summary>
        static bool DevMode
        {
            get
            {
                object obj = Registry.GetValue(_root + "\\Connect", "DevMode", "");
                string strVal = obj != null ? obj.ToString() : string.Empty;
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Uses the same ';'-joined storage as InstalledWidgetNamespaces. When DevMode is on and
        /// the stored list is not empty, two fixed widget namespaces are appended if absent, so the
        /// getter can return entries that are not in the stored string. Any caller that reads,
        /// modifies and writes back through the setter stores those additions too. An empty stored
        /// value returns an empty array without them.
        /// </summary>
        public static string[] WidgetNamespaces
        {
            get
            {
                string widgetString = (string)Registry.GetValue(_root, "WidgetNamespaces", "");
                if (widgetString != null && widgetString.Length > 0)
                {
                    char[] charSeparators = new char[] { ';' };
                    string[] widgets = widgetString.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                    List<string> ret = new List<string>();
                    ret.InsertRange(0, widgets);
                    if (DevMode)
                    {
                        // The existence checks use exact, case-sensitive comparison, so the same
                        // namespace is not appended twice when it is already stored.
                        if (!ret.Exists(delegate(string x) { return x == "CalleVex.Widget.DLNA"; }))
                            ret.Add("CalleVex.Widget.DLNA");
                        if (!ret.Exists(delegate(string x) { return x == "CalleVex.Widget.PodCast"; }))
                            ret.Add("CalleVex.Widget.PodCast");
                    }

                    return ret.ToArray();
                }
                else {
                    return new string[0];
                }
            }
            set { 
                string widgetString = "";
                for (int i = 0; i < value.Length; ++i)
                {
                    widgetString += value[i];
                    if (i < value.Length - 1)
                        widgetString += ";";
                }
                Registry.SetValue(_root, "WidgetNamespaces", widgetString, RegistryValueKind.String); 
            }
        }

        /// <summary>
        /// A list kept separate from InstalledWidgetNamespaces and WidgetNamespaces. It uses the
        /// same ';'-joined format and is maintained by AddUnInstallWidgetNamespace and
        /// RemoveUnInstallWidgetNamespace.
        /// </summary>
        public static string[] UninstallWidgetNamespaces
        {
            get
            {
                string widgetString = (string)Registry.GetValue(_root, "UninstallWidgetNamespaces", "");
                if (widgetString != null && widgetString.Length > 0)
                {
                    char[] charSeparators = new char[] { ';' };
                    string[] widgets = widgetString.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                    return widgets;
                }
                else
                {
                    return new string[0];
                }
            }
            set
            {
                string widgetString = "";
                for (int i = 0; i < value.Length; ++i)
                {
                    widgetString += value[i];
                    if (i < value.Length - 1)
                        widgetString += ";";
                }
                Registry.SetValue(_root, "UninstallWidgetNamespaces", widgetString, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Returns false for an empty name or for one already in the list (exact, case-sensitive
        /// match). Otherwise it appends the name at the end and rewrites the whole stored value
        /// through the property setter. The name must not be null, because its Length is read
        /// first.
        /// </summary>
        public static bool AddUnInstallWidgetNamespace(string addUninstallWidgetNamespace)
        {
            if (addUninstallWidgetNamespace.Length == 0)
                return false;

            string[] uninstallWidgetNamespaces = UninstallWidgetNamespaces;
            List<string> widgetList = new List<string>(uninstallWidgetNamespaces);

            for (int i = 0; i < uninstallWidgetNamespaces.Length; ++i)
            {
                if (uninstallWidgetNamespaces[i] == addUninstallWidgetNamespace)
                    return false;
            }

            widgetList.Add(addUninstallWidgetNamespace);
            UninstallWidgetNamespaces = widgetList.ToArray();
            return true;
        }

        /// <summary>
        /// List.Remove deletes only the first matching entry. The value is rewritten only when
        /// something was removed, and the result tells the caller whether that happened.
        /// </summary>
        public static bool RemoveUnInstallWidgetNamespace(string removeWidgetNamespace)
        {
            string[] uninstallWidgetNamespaces = UninstallWidgetNamespaces;
            List<string> widgetList = new List<string>(uninstallWidgetNamespaces);

            if (widgetList.Remove(removeWidgetNamespace))
            {
                UninstallWidgetNamespaces = widgetList.ToArray();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Invokes the static event when at least one handler is attached. Handlers run
        /// synchronously on the calling thread before the setter that called this returns.
        /// </summary>
        public static void CallRegistryChanged()
        {
            if(RegistryChanged != null)
                RegistryChanged();
        }

        /// <summary>
        /// Follows the same rules as AddUnInstallWidgetNamespace: an empty or duplicate name
        /// returns false without writing anything.
        /// </summary>
        public static bool AddInstalledWidgetNamespace(string addWidgetNamespace)
        {
            if (addWidgetNamespace.Length == 0)
                return false;

            string[] installedWidgetNamespaces = InstalledWidgetNamespaces;
            List<string> widgetList = new List<string>(installedWidgetNamespaces);

            for (int i = 0; i < installedWidgetNamespaces.Length; ++i)
            {
                if (installedWidgetNamespaces[i] == addWidgetNamespace)
                    return false;
            }

            widgetList.Add(addWidgetNamespace);
            InstalledWidgetNamespaces = widgetList.ToArray();
            return true;
        }

        /// <summary>
        /// Tests membership against a fresh read of the stored list, with case-sensitive
        /// comparison.
        /// </summary>
        public static bool IsExistInstalledWidgetNamespace(string WidgetNamespace)
        {
            string[] installedWidgetNamespaces = InstalledWidgetNamespaces;
            List<string> widgetList = new List<string>(installedWidgetNamespaces);

            return widgetList.Contains(WidgetNamespace);
        }

        public static bool RemoveInstalledWidgetNamespace(string removeWidgetNamespace)
        {
            string[] installedWidgetNamespaces = InstalledWidgetNamespaces;
            List<string> widgetList = new List<string>(installedWidgetNamespaces);

            if (widgetList.Remove(removeWidgetNamespace))
            {
                InstalledWidgetNamespaces = widgetList.ToArray();
                return true;
            }
            return false;
        }

		/// <summary>
		/// Reads through the WidgetNamespaces getter. With DevMode on, the duplicate check
		/// therefore also sees the two appended namespaces, and the rewrite stores them.
		/// </summary>
		public static bool AddWidgetNamespace(string addWidgetNamespace)
		{
			if (addWidgetNamespace.Length == 0)
				return false;
			
			string[] widgetNamespaces = WidgetNamespaces;
            List<string> widgetList = new List<string>(widgetNamespaces);

			for (int i = 0; i < widgetNamespaces.Length; ++i)
			{
				if (widgetNamespaces[i] == addWidgetNamespace)
					return false;
			}

			widgetList.Add(addWidgetNamespace);
			WidgetNamespaces = widgetList.ToArray();
			return true;
		}

        /// <summary>
        /// Goes through the WidgetNamespaces getter, so with DevMode on the two added namespaces
        /// count as present even when they are not stored.
        /// </summary>
        public static bool IsExistWidgetNamespace(string WidgetNamespace)
        {
            string[] WidgetNamespaces = RegistryManager.WidgetNamespaces;
            List<string> widgetList = new List<string>(WidgetNamespaces);

            return widgetList.Contains(WidgetNamespace);
        }

        public static bool RemoveWidgetNamespace(string removeWidgetNamespace)
        {
            string[] widgetNamespaces = WidgetNamespaces;
            List<string> widgetList = new List<string>(widgetNamespaces);

            if (widgetList.Remove(removeWidgetNamespace))
            {
                WidgetNamespaces = widgetList.ToArray();
                return true;
            }
            return false;
        }


		/// <summary>
		/// Each stage keeps its widget list in its own value named "WidgetNamespacesofStage_" plus
		/// the stage number, for example WidgetNamespacesofStage_2 for stage 2. Empty entries and
		/// empty values are handled the same way as in the other ';'-joined lists.
		/// </summary>
		public static string[] GetWidgetNamespacesofStage(int stageIndex)
		{
			string widgetString = (string)Registry.GetValue(_root, "WidgetNamespacesofStage_" + stageIndex, "");

			if (widgetString != null && widgetString.Length > 0)
			{
				char[] charSeparators = new char[] { ';' };
				string[] widgets = widgetString.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
				
				return widgets;
			}
			else
				return new string[0];
		}
		/// <summary>
		/// Returns false for an empty name or one already listed for that stage. Otherwise it
		/// appends the name at the end of that stage's list only.
		/// </summary>
		public static bool AddWidgetNamespacesofStage(int stageIndex, string addWidgetNamespace)
		{
			if (addWidgetNamespace.Length == 0)
				return false;

			string[] widgetNamespaces = GetWidgetNamespacesofStage(stageIndex);
			List<string> widgetList = new List<string>(widgetNamespaces);
			
			for (int i = 0; i < widgetNamespaces.Length; ++i)
			{
				if (widgetNamespaces[i] == addWidgetNamespace)
					return false;
			}
			
			widgetList.Add(addWidgetNamespace);
			SetWidgetNamespacesofStage(stageIndex, widgetList.ToArray());
			return true;
		}

		/// <summary>
		/// A separate per-stage list under the "StartupWidgetNamespacesofStage_" prefix. It is read
		/// the same way and is independent of the stage's regular widget list.
		/// </summary>
		public static string[] GetStartupWidgetNamespacesofStage(int stageIndex)
		{
			string widgetString = (string)Registry.GetValue(_root, "StartupWidgetNamespacesofStage_" + stageIndex, "");
			if (widgetString != null && widgetString.Length > 0)
			{
				char[] charSeparators = new char[] { ';' };
				string[] widgets = widgetString.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
				
				return widgets;
			}
			else
				return new string[0];
		}
		public static bool AddStartupWidgetNamespacesofStage(int stageIndex, string addWidgetNamespace)
		{
			if (addWidgetNamespace.Length == 0)
				return false;

			List<string> widgetList = new List<string>(GetStartupWidgetNamespacesofStage(stageIndex));
			
			for (int i = 0; i < widgetList.Count; ++i)
			{
				if (widgetList[i] == addWidgetNamespace)
					return false;
			}
			
			widgetList.Add(addWidgetNamespace);
			SetStartupWidgetNamespacesofStage(stageIndex, widgetList.ToArray());
			return true;
		}

		/// <summary>
		/// Joins with ';' and no trailing separator. An empty array stores an empty string, which
		/// the getter reads back as no entries.
		/// </summary>
		private static void SetStartupWidgetNamespacesofStage(int stageIndex, string[] widgetNamespaces)
		{
			string widgetString = "";
			for (int i = 0; i < widgetNamespaces.Length; ++i)
			{
				widgetString += widgetNamespaces[i];
				if (i < widgetNamespaces.Length - 1)
					widgetString += ";";
			}
					
			Registry.SetValue(_root, "StartupWidgetNamespacesofStage_" + stageIndex, widgetString, RegistryValueKind.String);
		}

		/// <summary>
		/// Clears the stage's whole startup list by writing an empty string rather than deleting
		/// the value. GetStartupWidgetNamespacesofStage then returns an empty array.
		/// </summary>
		public static void RemoveStartupWidgetNamespacesofStage(int stageIndex)
		{
			Registry.SetValue(_root, "StartupWidgetNamespacesofStage_" + stageIndex, "", RegistryValueKind.String);
		}

        public static bool IsExistWidgetNamespacesInStage(int stageIndex, string WidgetNamespace)
        {
            string[] widgetNamespaces = GetWidgetNamespacesofStage(stageIndex);
            List<string> widgetList = new List<string>(widgetNamespaces);

            return widgetList.Contains(WidgetNamespace);
        }

		/// <summary>
		/// Inserts the namespace, or moves it, so that it lands before the item that was at
		/// insertIndex in the original list. If the name is already present, its first occurrence
		/// is removed, and the target drops by one when that occurrence sat before insertIndex.
		/// Example: [A,B,C,D] with A and insertIndex 3 removes A, which makes the target 2, and
		/// yields [B,C,A,D]. insertIndex must lie between 0 and the count after removal, or
		/// List.Insert throws. The method returns true whenever it returns at all.
		/// </summary>
		public static bool InsertWidgetNamespacesofStage(int stageIndex, string addWidgetNamespace, int insertIndex)
		{
			int index = insertIndex;
			string[] widgetNamespaces = GetWidgetNamespacesofStage(stageIndex);
			List<string> widgetList = new List<string>(widgetNamespaces);
				
			for (int i = 0; i < widgetNamespaces.Length; ++i)
			{
				if (widgetNamespaces[i] == addWidgetNamespace)
				{
					if (i < insertIndex)
						index--;
						
					widgetList.RemoveAt(i);
					break;
				}
			}
			
			widgetList.Insert(index  , addWidgetNamespace);
			SetWidgetNamespacesofStage(stageIndex, widgetList.ToArray());
			return true;
		}

		public static bool RemoveWidgetNamespacesofStage(int stageIndex, string removeWidgetNamespace)
		{
			string[] widgetNamespaces = GetWidgetNamespacesofStage(stageIndex);
			List<string> widgetList = new List<string>(widgetNamespaces);

			if (widgetList.Remove(removeWidgetNamespace))
			{
				SetWidgetNamespacesofStage(stageIndex, widgetList.ToArray());
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the stage's regular list in the same format that
		/// SetStartupWidgetNamespacesofStage uses.
		/// </summary>
		private static void SetWidgetNamespacesofStage(int stageIndex, string[] widgetNamespaces)
		{
			string widgetString = "";
			for (int i = 0; i < widgetNamespaces.Length; ++i)
			{
				widgetString += widgetNamespaces[i];
				if (i < widgetNamespaces.Length - 1)
					widgetString += ";";
			}

			Registry.SetValue(_root, "WidgetNamespacesofStage_" + stageIndex, widgetString, RegistryValueKind.String);
		}

		/// <summary>
		/// Each widget's bounds live in its own subkey under "\Widgets\" as four DWORD values. All
		/// four must be present, x and y must be at least 0, and width and height must be above 0.
		/// The first check that fails returns Rect.Empty. The -1 default marks a missing value and
		/// a missing key yields null, and both lead to Rect.Empty. Each value is unboxed with an
		/// int cast, so it must be stored as a DWORD.
		/// </summary>
		public static Rect GetWidgetRect(string widgetNamespace)
		{
			int xpos = 0;
			int ypos = 0;
			int width = 0;
			int height = 0;

            object xPosVal = Registry.GetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetXPos", -1);
            if (xPosVal != null && ((int)xPosVal) >= 0)
            {
                xpos = (int)xPosVal;
            }
            else
                return System.Windows.Rect.Empty;
            xPosVal = Registry.GetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetYPos", -1);
            if (xPosVal != null && ((int)xPosVal) >= 0)
            {
                ypos = (int)xPosVal;
            }
            else
                return System.Windows.Rect.Empty;
            xPosVal = Registry.GetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetWidth", -1);
            // Width and height use a strict greater-than test, so a stored 0 counts as missing; x
            // and y accept 0.
            if (xPosVal != null && ((int)xPosVal) > 0)
            {
                width = (int)xPosVal;
            }
            else
                return System.Windows.Rect.Empty;
            xPosVal = Registry.GetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetHeight", -1);
            if (xPosVal != null && ((int)xPosVal) > 0)
            {
                height = (int)xPosVal;
            }
            else
                return System.Windows.Rect.Empty;

			System.Windows.Rect rect = new System.Windows.Rect(xpos, ypos, width, height);
			return rect;
		}

		/// <summary>
		/// Rect's double coordinates are written with the DWORD kind, so the registry API converts
		/// them to 32-bit integers. Fractional positions do not survive a round trip through
		/// GetWidgetRect; for example, an X of 10.4 reads back as 10.
		/// </summary>
		public static void SetWidgetRect(string widgetNamespace, System.Windows.Rect rect)
		{
			Registry.SetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetXPos", rect.X, RegistryValueKind.DWord);
			Registry.SetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetYPos", rect.Y, RegistryValueKind.DWord);
            Registry.SetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetWidth", rect.Width, RegistryValueKind.DWord);
			Registry.SetValue(_root + "\\Widgets\\" + widgetNamespace, "WidgetHeight", rect.Height, RegistryValueKind.DWord);
		}

		/// <summary>
		/// A missing key gives false. Otherwise the value is turned into text and parsed as an
		/// integer, and any non-zero number means maximized. SetWidgetMaximizeState writes the bool
		/// as a DWORD (1 or 0), which reads back through this parse.
		/// </summary>
		public static bool GetWidgetMaximizeState(string widgetNamespace)
		{
            object obj = Registry.GetValue(_root + "\\Widgets\\" + widgetNamespace, "IsMaximized", "");
            if (obj == null)
            {
                return false;
            }
            string strVal = obj.ToString();
            if (strVal.Length > 0)
            {
                int allowedValue = int.Parse(strVal);
                return Convert.ToBoolean(allowedValue);
            }
            else
                return false;
        }

		public static void SetWidgetMaximizeState(string widgetNamespace, bool isMaximized)
		{
			Registry.SetValue(_root + "\\Widgets\\" + widgetNamespace, "IsMaximized", isMaximized, RegistryValueKind.DWord);
		}

		/// <summary>
		/// Maps the three content types to value names under the contents-manager widget key. Any
		/// other type returns an empty string without touching the registry. A missing key gives an
		/// empty string, and a missing value gives the "" default.
		/// </summary>
		public static string GetVisibleColumns(EContentsType type)
		{
			
			string widget_type = string.Empty;
			if(type == EContentsType.MUSIC)
				 widget_type = "MusicManager";
			else if(type == EContentsType.VIDEO)
				widget_type = "VideoManager";
			else if(type == EContentsType.PHOTO)
				widget_type = "PhotoManager";
			else 
				return string.Empty;

			object columns = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget\\", widget_type, "");
			if(columns != null)
				return columns.ToString();

			return string.Empty;
		}

		/// <summary>
		/// For content types other than the three handled here, widget_type stays empty and nothing
		/// is written.
		/// </summary>
		public static void SetVisibleColumns(string visibleColumnNames, EContentsType type)
		{
			string widget_type = string.Empty;
			if(type == EContentsType.MUSIC)
				widget_type = "MusicManager";
			else if(type == EContentsType.VIDEO)
				widget_type = "VideoManager";
			else if(type == EContentsType.PHOTO)
				widget_type = "PhotoManager";

			if((widget_type != string.Empty) && (widget_type.Length>0))
			Registry.SetValue(
									_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget\\", 
									widget_type, 
									visibleColumnNames, 
									RegistryValueKind.String);
		}

        /// <summary>
        /// Stores 1 or 0 as a DWORD. IsMusicStoreAvailable parses it back with Int64.Parse and
        /// treats any non-zero number as available.
        /// </summary>
        public static void SetMusicStoreAvailable(bool isAvailable)
		{
            Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget\\",
								 "MusicStoreAvailable",
								 isAvailable ? 1 : 0,
								 RegistryValueKind.DWord);
		}

        /// <summary>
        /// The null default makes a missing value and a missing key look the same, and both give
        /// false.
        /// </summary>
        public static bool IsMusicStoreAvailable()
        {
            object val = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget\\",
                                "MusicStoreAvailable",
                                null);

            if (val != null)
            {
                Int64 isAvailable = Int64.Parse(val.ToString());
                if (isAvailable == 0)
                    return false;

                return true;
            }

            return false;
        }

		/// <summary>
		/// Column widths are stored as REG_BINARY bytes holding ASCII text, so the getter accepts
		/// only a byte array and decodes it. A string, a DWORD or a missing value all yield an
		/// empty string. Widths must therefore be written through SetVisibleColumnsWidth, which
		/// produces the matching binary form.
		/// </summary>
		public static string GetVisibleColumnsWidth(EContentsType type)
		{
			string widthType = string.Empty;
			if(type == EContentsType.MUSIC)
                widthType = "MusicManagerColumnWidth";
			else if(type == EContentsType.VIDEO)
                widthType = "VideoManagerColumnWidth";
			else if(type == EContentsType.PHOTO)
                widthType = "PhotoManagerColumnWidth";

            string returnValue = string.Empty;
            object obj = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget\\", widthType, "");

            if (obj != null)
            {
                byte[] data = obj as byte[];
                if (data != null)
                {
                    System.Text.ASCIIEncoding converter = new System.Text.ASCIIEncoding();
                    returnValue = converter.GetString(data, 0, data.Length);
                }
            }

			return returnValue;
		}

		/// <summary>
		/// ASCIIEncoding replaces characters outside the 7-bit range with '?'. The width text
		/// should therefore stay plain ASCII, such as digits and separators, to read back
		/// unchanged.
		/// </summary>
		public static void SetVisibleColumnsWidth(string columnWidth, EContentsType type)
		{
			string widget_type = string.Empty;
			if (type == EContentsType.MUSIC)
                widget_type = "MusicManagerColumnWidth";
			else if (type == EContentsType.VIDEO)
                widget_type = "VideoManagerColumnWidth";
			else if (type == EContentsType.PHOTO)
                widget_type = "PhotoManagerColumnWidth";

			if((widget_type != string.Empty) && (widget_type.Length> 0))
			{
                System.Text.ASCIIEncoding converter = new System.Text.ASCIIEncoding();
                byte[] data = converter.GetBytes(columnWidth);
			    Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget\\",
									 widget_type,
									 data,
									 RegistryValueKind.Binary);
			}
		}

		/// <summary>
		/// Writes under HKEY_LOCAL_MACHINE, which needs write access to that hive. A missing key is
		/// skipped, and any exception, including an access failure, is logged and swallowed. The
		/// stored value is the inverse of the argument, so enabling the popup writes 0.
		/// </summary>
		public static void SetActiveSyncSettingPopupEnable(bool isPopupEnable)
		{
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\\\Microsoft\\\\Windows CE Services", true);
                if (key != null)
                {
                    key.SetValue("GuestOnly", !isPopupEnable, RegistryValueKind.DWord);
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[RegistryManager] SetActiveSyncSettingPopupEnable" + e.ToString());
            }
		}

		/// <summary>
		/// Writes under the current user's Windows CE Services key, with the bool converted to a
		/// DWORD (true becomes 1). A missing key is skipped, and exceptions are logged instead of
		/// thrown.
		/// </summary>
		public static void SetActiveSyncWindowPopupEnable(bool isPopupEnable)
		{
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\\\Microsoft\\\\Windows CE Services", true);
                if (key != null)
                {
                    key.SetValue("Sync window display mode", isPopupEnable, RegistryValueKind.DWord);
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[RegistryManager] SetActiveSyncWindowPopupEnable" + e.ToString());
            }
		}

		/// <summary>
		/// Restores the display mode saved by SaveActiveSyncWindowOriginalValue. When nothing was
		/// saved, it falls back to true (enabled).
		/// </summary>
		public static void SetActiveSyncWindowPopupOriginalValue()
		{
			bool? bSavedOriginalValue = GetSavedActiveSyncWindowPopupOriginalValue();
			if (null == bSavedOriginalValue)
				bSavedOriginalValue = true;	// default value
			SetActiveSyncWindowPopupEnable(bSavedOriginalValue.Value);
		}

		/// <summary>
		/// Saves the current sync-window display mode only when no saved value exists yet, so
		/// repeated calls keep the first value seen. Call this before
		/// SetActiveSyncWindowPopupEnable changes the mode. Otherwise the value saved would already
		/// be the changed one, and SetActiveSyncWindowPopupOriginalValue could not restore the
		/// user's own setting.
		/// </summary>
		public static void SaveActiveSyncWindowOriginalValue()
		{
			bool? bSavedOriginalValue = GetSavedActiveSyncWindowPopupOriginalValue();
			if (null == bSavedOriginalValue)
			{
				// The default 1 covers a missing value and the null branch covers a missing key,
				// and both count as enabled. A present value is parsed as an integer, where
				// non-zero means true.
				object bActiveSyncWindowOriginalValue = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows CE Services\", "Sync window display mode", 1);
                if (bActiveSyncWindowOriginalValue == null)
                {
                    bSavedOriginalValue = true;
                }
                else
                {
                    string strVal = bActiveSyncWindowOriginalValue.ToString();
                    if (strVal.Length > 0)
                    {
                        int allowedValue = int.Parse(strVal);
                        bSavedOriginalValue = Convert.ToBoolean(allowedValue);
                    }
                    else
                        bSavedOriginalValue = true;

                }
				Registry.SetValue(_root, "ActiveSyncPopup",
								bSavedOriginalValue,
								RegistryValueKind.DWord);
			}
		}

		/// <summary>
		/// Returns null when nothing is saved (missing key or value, or empty text). This lets
		/// callers tell "not saved yet" apart from a saved false.
		/// </summary>
		public static bool? GetSavedActiveSyncWindowPopupOriginalValue()
		{
            object obj =  Registry.GetValue(_root, "ActiveSyncPopup", null);
            if (obj == null)
            {
                return null;
            }
            string strVal = obj.ToString();
            if (strVal.Length > 0)
            {
                int allowedValue = int.Parse(strVal);
                return Convert.ToBoolean(allowedValue);
            }
            else
                return null;
		}

		/// <summary>
		/// Deletes the saved value from the HKEY_CURRENT_USER subkey opened here. DeleteValue
		/// throws when the name is absent, and that exception is logged rather than passed on.
		/// </summary>
		public static void RemoveSavedActiveSyncWindowPopupOriginalValue()
		{            
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies", true);
                if (key != null)
                {
                    key.DeleteValue("ActiveSyncPopup");
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[RegistryManager] RemoveSavedActiveSyncWindowPopupOriginalValue" + e.ToString());
            }
		}

		/// <summary>
		/// Uses the integer-flag pattern shared by several readers below. A non-empty value must
		/// parse as an integer and any non-zero number means true. An empty or missing value gives
		/// false, while non-numeric text throws FormatException.
		/// </summary>
		public static bool IsDebugMode()
		{
            object obj = Registry.GetValue(_root, "DebugMode", "");
            string strVal = obj.ToString();
            if (strVal.Length > 0)
            {
                int allowedValue = int.Parse(strVal);
                return Convert.ToBoolean(allowedValue);
            }
            else
                return false;

        }

        public static bool IsAutoScanCompleted()
        {
            object obj = Registry.GetValue(_root, "AutoScanCompleted", "");
            string strVal = obj.ToString();
            if (strVal.Length > 0)
            {
                int allowedValue = int.Parse(strVal);
                return Convert.ToBoolean(allowedValue);
            }
            else
                return false;
        }

        /// <summary>
        /// Written as a DWORD and followed by RegistryChanged, so listeners see the new state right
        /// after the write.
        /// </summary>
        public static void SetAutoScanCompleted(bool isCompleted)
        {
            Registry.SetValue(_root, "AutoScanCompleted", isCompleted, RegistryValueKind.DWord);
            CallRegistryChanged();
        }

        public static bool IsDeviceAuthenticated()
        {
            object obj = Registry.GetValue(_root, "DeviceAuthenticated", "");
            string strVal = obj.ToString();
            if (strVal.Length > 0)
            {
                int allowedValue = int.Parse(strVal);
                return Convert.ToBoolean(allowedValue);
            }
            else
                return false;
        }

        public static void SetDeviceAuthentication(bool isAuthenticated)
        {
            Registry.SetValue(_root, "DeviceAuthenticated", isAuthenticated, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The getter treats a missing value as false, meaning tooltips are not disabled. The
        /// setter writes 1 or 0 as a DWORD, the form the getter parses.
        /// </summary>
        public static bool MainFrameTooltipDisabled
        {
            get
            {
                object obj = Registry.GetValue(_root, "MainFrameTooltipDisabled", "");
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            set
            {
                if (value)
                    Registry.SetValue(_root, "MainFrameTooltipDisabled", 1, RegistryValueKind.DWord);
                if (!value)
                    Registry.SetValue(_root, "MainFrameTooltipDisabled", 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Backed by the value named IsDeviceConectionInfoPopupEnabled. A non-zero number there
        /// makes this property true, and setting the property to true writes 1 to that value. A
        /// missing value reads as false.
        /// </summary>
        public static bool IsDeviceConectionInfoPopupDoNotShow
        {
            get
            {
                object obj = Registry.GetValue(_root, "IsDeviceConectionInfoPopupEnabled", "");
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            set
            {
                if (value)
                    Registry.SetValue(_root, "IsDeviceConectionInfoPopupEnabled", 1, RegistryValueKind.DWord);
                if (!value)
                    Registry.SetValue(_root, "IsDeviceConectionInfoPopupEnabled", 0, RegistryValueKind.DWord);
            }
        }
        
        public static bool IsDeviceConectionInfoForeignPopupDoNotShow
        {
            get
            {
                object obj = Registry.GetValue(_root, "IsDeviceConectionInfoForeignPopupEnabled", "");
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            set
            {
                if (value)
                    Registry.SetValue(_root, "IsDeviceConectionInfoForeignPopupEnabled", 1, RegistryValueKind.DWord);
                if (!value)
                    Registry.SetValue(_root, "IsDeviceConectionInfoForeignPopupEnabled", 0, RegistryValueKind.DWord);
            }
        }

		public static bool IsAndroidPatternLockSaved
		{
			get
			{
				object obj = Registry.GetValue(_root, "IsAndroidPatternLockSaved", "");
				string strVal = obj.ToString();
				if (strVal.Length > 0)
				{
					int allowedValue = int.Parse(strVal);
					return Convert.ToBoolean(allowedValue);
				}
				else
					return false;
			}
			set
			{
				if (value)
					Registry.SetValue(_root, "IsAndroidPatternLockSaved", 1, RegistryValueKind.DWord);
				if (!value)
					Registry.SetValue(_root, "IsAndroidPatternLockSaved", 0, RegistryValueKind.DWord);
			}
		}


        public static bool IsMyComputerThumbnailView
        {
            get
            {
                object obj = Registry.GetValue(_root, "IsMyComputerThumbnailViewEnabled", "");
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            set
            {
                if (value)
                    Registry.SetValue(_root, "IsMyComputerThumbnailViewEnabled", 1, RegistryValueKind.DWord);
                if (!value)
                    Registry.SetValue(_root, "IsMyComputerThumbnailViewEnabled", 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Unlike most flags here, a missing or empty value reads as true. The value name is
        /// spelled "WidgetDockSate", and changing it would stop existing data from being read.
        /// </summary>
        public static bool WidgetDockState
        {
            get
            {
                object obj = Registry.GetValue(_root, "WidgetDockSate", "");
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return true;
            }
            set
            {
                if (value)
                    Registry.SetValue(_root, "WidgetDockSate", 1, RegistryValueKind.DWord);
                if (!value)
                    Registry.SetValue(_root, "WidgetDockSate", 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A missing or empty value reads as true, so tooltips stay enabled until a 0 is stored.
        /// </summary>
        public static bool TooltipEnabled
        {
            get
            {
                object obj = Registry.GetValue(_root, "TooltipEnabled", "");
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return true;
            }
            set
            {
                if (value)
                    Registry.SetValue(_root, "TooltipEnabled", 1, RegistryValueKind.DWord);
                if (!value)
                    Registry.SetValue(_root, "TooltipEnabled", 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// The bool argument is converted to a DWORD (1 or 0) under MusicUpdateAuto, which
        /// IsMusicUpdateAuto parses back.
        /// </summary>
        public static void SetMusicUpdateAuto(bool isPopup)
        {
            Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget", "MusicUpdateAuto",
                                isPopup, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Handles missing data three ways. A missing key gives true. An existing key without the
        /// value gives false, because the "" default is empty. Text that fails to parse is caught
        /// and gives true.
        /// </summary>
        public static bool IsMusicUpdateAuto()
        {
            try
            {
                object valNever = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget",
                                                    "MusicUpdateAuto", "");
                if (valNever == null)
                    return true;
                string strVal = valNever.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
    
        public static void SetMusicUpdateFileSave( bool isFileSave )
        {
            Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget", "MusicUpdateFileSave",
                                isFileSave, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Every missing, empty or unreadable case gives false; only a stored non-zero integer
        /// gives true.
        /// </summary>
        public static bool IsMusicUpdateFileSave()
        {
            try
            {
                object issave = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget",
                                                 "MusicUpdateFileSave", "");
                if (issave == null || issave.ToString() == "")
                    return false;
                string strVal = issave.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void SetMusicUpdateAskPopup(bool isPopup)
        {
            Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget", "MusicUpdateAskPopup",
                               isPopup, RegistryValueKind.DWord);

        }

        /// <summary>
        /// Returns one of three states. It gives null when the key or value is missing or empty,
        /// and the parsed flag when a number is stored. When parsing throws, it gives true.
        /// </summary>
        public static bool? IsMusicUpdateAskPopup()
        {
            try
            {
                object valNever = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget",
                                                    "MusicUpdateAskPopup", "");
                if (valNever == null)
                    return null;
                string strVal = valNever.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return (Convert.ToBoolean(allowedValue));
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// A double written with the DWORD kind is converted to a 32-bit integer, so the fraction
        /// is lost. For example, 250.6 is stored as 251, and GetMusicRichInfoWidth returns 251.0.
        /// </summary>
        public static void SetMusicRichInfoWidth(double width)
        {
            Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget", "RichInfoWidth",
                               width, RegistryValueKind.DWord);
        }
        
        /// <summary>
        /// Returns -1 when the key or value is missing or empty. Otherwise the stored number's text
        /// is parsed as a double, which throws on non-numeric text.
        /// </summary>
        public static double GetMusicRichInfoWidth()
        {
            object rInfoW = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget",
                                                    "RichInfoWidth", "");
            if (rInfoW == null || rInfoW.ToString() == "")
                return -1;
            string strVal = rInfoW.ToString();
            if (strVal.Length >= 0)
            {
                return Double.Parse(strVal);
            }
            return -1;
        }
        
        /// <summary>
        /// Reads the value named "IsWebInstalld". A missing key, an empty value and a parse error
        /// all give true, so only a stored 0 gives false.
        /// </summary>
        public static bool IsWebInstallVer()
        {
            try
            {
                object valNever = Registry.GetValue(_root,
                                                    "IsWebInstalld", "");
                if (valNever == null)
                    return true;
                string strVal = valNever.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return (Convert.ToBoolean(allowedValue));
                }
                else
                    return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// A missing key, a missing value and unreadable text all give false; only a non-zero
        /// integer gives true.
        /// </summary>
        public static bool IsRealAMGServer()
        {
            try
            {
                object valNever = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.ContentsManager.ContentsManagerWidget", 
                                                    "AMGRealServer", "");
                if (valNever == null)
                    return false;
                string strVal = valNever.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the integer-flag pattern, with an explicit null check: a missing key, a missing
        /// value or empty text give false.
        /// </summary>
        public static bool GetDevelperMode()
        {
            object obj = Registry.GetValue(_root, "IsDeveloperMode", "");
            if (obj == null)
            {
                return false;
            }
            string strVal = obj.ToString();
            if (strVal.Length > 0)
            {
                int allowedValue = int.Parse(strVal);
                return Convert.ToBoolean(allowedValue);
            }
            else
                return false;
        }

        /// <summary>
        /// Appends key to _root, so key must start with a backslash, or be empty for the root key
        /// itself. Returns string.Empty when the key is missing and the "" default when only the
        /// value is missing. A stored non-string, such as a DWORD, comes back as null because of
        /// the as-cast. Most readers below compare the result with string.Empty and parse anything
        /// else.
        /// </summary>
        public static string GetData(string key, string item)
        {
            object obj = Registry.GetValue(_root + key, item, "");
            if (obj != null)
            {
                return (obj as string);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Unlike a bare Registry.GetValue call, a missing key also yields defaultValue. Callers
        /// therefore get the default for both a missing key and a missing value, and receive the
        /// stored object unconverted otherwise.
        /// </summary>
        public static object GetDataEx(string key, string item, object defaultValue)
        {
            object ret = Registry.GetValue(_root + key, item, defaultValue);
            if (ret == null)
                ret = defaultValue;

            return ret;
        }

        /// <summary>
        /// A null value is stored as an empty string. Without an explicit kind, the registry API
        /// stores a string as REG_SZ, which GetData reads back as text.
        /// </summary>
        public static void SetValue(string key, string item, string value)
        {
            if (value == null)
                value = string.Empty;


            Registry.SetValue(_root + key, item, value);
        }

        public static void SetValueEx(string key, string item, object value, RegistryValueKind valueKind)
        {
            Registry.SetValue(_root + key, item, value, valueKind);
        }

        /// <summary>
        /// Returns the stored object as is. It gives a boxed -1L when the value name is missing and
        /// null when the key is missing.
        /// </summary>
        public static object GetValueEx(string key, string item, RegistryValueKind valueKind)
        {
            return Registry.GetValue(_root + key, item, -1L);
        }

        /// <summary>
        /// Each widget's values live under "\Widgets\" in a key built by repeating widgetName. For
        /// example, "Photo" gives a key ending in "Widget.Photo.PhotoWidget". The matching getters
        /// below use the same format and return null when the key is missing or the stored value is
        /// not a string.
        /// </summary>
        public static void SetLastestSavedFilePath(string widgetName, string filePath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestSavedFilePath", filePath, RegistryValueKind.String);
        }

        public static string GetLastestSavedFilePath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestSavedFilePath", "") as string;
        }
        
        public static void SetLastestOpenedFilePath(string widgetName, string filePath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestOpenedFilePath", filePath, RegistryValueKind.String);
        }

        public static string GetLastestOpenedFilePath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestOpenedFilePath", "") as string;
        }

        public static void SetLastestOpendFodlerPath(string widgetName, string folderPath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestOpendFodlerPath", folderPath, RegistryValueKind.String);
        }

        public static string GetLastestOpendFodlerPath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestOpendFodlerPath", "") as string;
        }

        public static void SetLastestNokiaOpendFodlerPath(string widgetName, string folderPath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestNokiaOpendFodlerPath", folderPath, RegistryValueKind.String);
        }

        public static string GetLastestNokiaOpendFodlerPath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestNokiaOpendFodlerPath", "") as string;
        }

        public static void SetLastestLGOpendFodlerPath(string widgetName, string folderPath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestLGOpendFodlerPath", folderPath, RegistryValueKind.String);
        }

        public static string GetLastestLGOpendFodlerPath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestLGOpendFodlerPath", "") as string;
        }

        public static void SetLastestLGOpendFilePath(string widgetName, string folderPath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestLGOpendFilePath", folderPath, RegistryValueKind.String);
        }

        public static string GetLastestLGOpendFilePath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestLGOpendFilePath", "") as string;
        }

        public static void SetLastestBlackberryOpendFodlerPath(string widgetName, string folderPath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestBlackberryOpendFodlerPath", folderPath, RegistryValueKind.String);
        }

        public static string GetLastestBlackberryOpendFodlerPath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestBlackberryOpendFodlerPath", "") as string;
        }

        public static void SetLastestBlackberryOpendFilePath(string widgetName, string folderPath)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestBlackberryOpendFilePath", folderPath, RegistryValueKind.String);
        }

        public static string GetLastestBlackberryOpendFilePath(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "LastestBlackberryOpendFilePath", "") as string;
        }
        /// <summary>
        /// Stored as the text "True" or "False" from bool.ToString. IsFirstShowMDGGuidePopup reads
        /// a missing or empty value as true and parses anything else with bool.Parse.
        /// </summary>
        public static void SetFirstShowMDGGuidePopup(string widgetName, bool isFirst)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "FirstShowMDGGuidePopup", isFirst.ToString());
        }

        public static bool IsFirstShowMDGGuidePopup(string widgetName)
        {
            string value = Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "FirstShowMDGGuidePopup", "") as string;

            if (string.IsNullOrEmpty(value))
                return true;
            else
                return bool.Parse(value);
        }

        /// <summary>
        /// The argument is stored under SkipTransferPodcastXMLFile as "True"/"False" text.
        /// GetSkipTransferPodcastXMLFile returns it unchanged and treats a missing value as false.
        /// </summary>
        public static void SetSkipTransferPodcastXMLFile(string widgetName, bool doTransfer)
        {
            Registry.SetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "SkipTransferPodcastXMLFile", doTransfer.ToString());
        }

        public static bool GetSkipTransferPodcastXMLFile(string widgetName)
        {
            string value = Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "SkipTransferPodcastXMLFile", "") as string;

            if (string.IsNullOrEmpty(value))
                return false;
            else
                return bool.Parse(value);
        }


		/// <summary>
		/// Goes through SetValue, so the relative widget subkey is appended to _root.
		/// IsNotAskLaterPopupValue reads the same text back with bool.Parse and treats empty as
		/// false.
		/// </summary>
		public static void SetNotAskLaterPopupValue(string widgetName, bool IsAsk)
		{
			SetValue(string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "AskLater", IsAsk.ToString());
			return;
		}

		public static bool IsNotAskLaterPopupValue(string widgetName)
		{
			string val = string.Empty;

			if (string.Empty !=
				(val =
				RegistryManager.GetData(
					string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName),
					"AskLater")))
			{
				return bool.Parse(val);
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Returns the raw text: null when the widget key is missing and "" when only the value is
        /// missing.
        /// </summary>
        public static string GetIsCheckDuplicate(string widgetName)
        {
            return Registry.GetValue(_root + string.Format("\\Widgets\\CalleVex.Widget.{0}.{0}Widget", widgetName), "IsCheckDuplicate", "") as string;
        }

        /// <summary>
        /// A stored "T" in either case gives "T". Anything else, including an empty or missing
        /// value, gives "A".
        /// </summary>
        public static string GetUpdateMode()
        {
            object strModeState = Registry.GetValue(_root, "UpdateMode", "");

            string strStateString = strModeState.ToString();
            if (strStateString.ToUpper() == "T")
            {
                return "T";
            }
            else
            {
                return "A";
            }
        }

        #region For Web Function




		/// <summary>
		/// The slot count is read from index 9, and each ID from the index-11 name with the slot
		/// number appended (…USER0, …USER1 and so on). A missing count gives an empty array.
		/// Missing slots inside the count come back as empty strings.
		/// </summary>
		public static string[] GetToWebFlickrIDs()
		{
			int userCount = 0;

			string temp = string.Empty;

			if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[9])))
			{
				userCount = int.Parse(temp);
			}

			string[] retIDs = new string[userCount];

			for (int i = 0; i < userCount; i++)
				retIDs[i] = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[11] + i.ToString());
				
			return retIDs;
		}

		/// <summary>
		/// Works like GetToWebFlickrIDs but reads the index-12 token names, so the two arrays line
		/// up slot by slot.
		/// </summary>
		public static string[] GetToWebFlickrTokens()
		{
			int userCount = 0;

			string temp = string.Empty;

			if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[9])))
			{
				userCount = int.Parse(temp);
			}

			string[] retIDs = new string[userCount];

			for (int i = 0; i < userCount; i++)
				retIDs[i] = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[12] + i.ToString());

			return retIDs;
		}


		/// <summary>
		/// Removes slot nIDIndex by copying every later ID and token one slot down, then lowers the
		/// count and sets the selection to -1. Example: with count 3, deleting slot 1 copies slot
		/// 2's ID and token into slot 1 and stores count 2. Slot 2's old values stay in the
		/// registry but lie beyond the count, so the readers above skip them. With a count of 0,
		/// only the selection is reset.
		/// </summary>
		public static void DelToWebFlickrIDandToken(int nIDIndex)
		{
			int userCount = 0;

			string val = string.Empty;

			if (string.Empty != (val = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[9])))
			{
				userCount = int.Parse(val);
			}

			if (userCount == 0)
			{
				SetValue(SettingServiceSectionName, SettingServiceKeyNames[10], "-1");
				return;
			}


			// IDs and tokens are shifted in two separate passes over the same range, which keeps
			// them paired by slot.
			for (int i = nIDIndex; i < userCount - 1; i++)
			{
				val = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[11] + (i + 1).ToString());
				SetValue(SettingServiceSectionName, SettingServiceKeyNames[11] + i.ToString(), val);
			}


			for (int i = nIDIndex; i < userCount - 1; i++)
			{
				val = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[12] + (i + 1).ToString());
				SetValue(SettingServiceSectionName, SettingServiceKeyNames[12] + i.ToString(), val);
			}

			userCount = userCount - 1;

			SetValue(SettingServiceSectionName, SettingServiceKeyNames[9], userCount.ToString());
			SetValue(SettingServiceSectionName, SettingServiceKeyNames[10], "-1");
			
		}

		/// <summary>
		/// if site value is selected returen true 
		/// </summary>
		/// <param name="web"></param>
		/// <returns></returns>
		public static bool IsToWebShow(SettingToWebType web)
		{
			// Defaults to true, so a site with no stored flag is shown. A stored flag must be
			// "True" or "False" text for Boolean.Parse.
			bool retVal = true;

			string temp = string.Empty;

			switch (web)
			{
				case SettingToWebType.Daum:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[0])))
						retVal = Boolean.Parse(temp);
					break;

				case SettingToWebType.YouTube:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[4])))
						retVal = Boolean.Parse(temp);
					break;

				case SettingToWebType.Flickr:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[8])))
						retVal = Boolean.Parse(temp);
					break;

				default:
					break;
			}

			return retVal;
		}

		/// <summary>
		/// For the first two sites, the single stored ID is returned. For SettingToWebType.Flickr,
		/// the selected slot from index 10 picks which slot's ID is returned. No selection, a
		/// selection of -1, or an empty slot all give an empty string.
		/// </summary>
		public static string GetToWebUserID(SettingToWebType web)
		{
			string temp = string.Empty;
			string strRetUser = string.Empty;
			int retIndex = -1;

			switch (web)
			{
				case SettingToWebType.Daum:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[1])))
						strRetUser = temp;
					break;

				case SettingToWebType.YouTube:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[5])))
						strRetUser = temp;
					break;

				case SettingToWebType.Flickr:
					retIndex = -1;
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[10])))
					{
						retIndex = int.Parse(temp);
					}

					if (retIndex != -1)
					{
						if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[11] + retIndex.ToString())))
							strRetUser = temp;
					}
					break;

				default:
					break;
			}

			return strRetUser;
		}

		//For Flickr, it is the token for the selected user.
		public static string GetToWebUserPWorToken(SettingToWebType web)
		{
			string temp = string.Empty;

			switch (web)
			{
				case SettingToWebType.Daum:
					temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[2]);
					break;

				case SettingToWebType.YouTube:
					temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[6]);
					break;

				case SettingToWebType.Flickr:
					// Here the slot defaults to 0 when no selection is stored, unlike
					// GetToWebUserID, which uses -1. A stored "-1" is used as is when building the
					// value name.
					int retIndex = 0;
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[10])))
					{
						retIndex = int.Parse(temp);
					}

					temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[12] + retIndex.ToString());
					break;

				default:
					break;
			}

			return temp;
		}

		/// <summary>
		/// auto login value is returen;
		/// </summary>
		/// <param name="web"></param>
		/// <returns></returns>
		public static bool IsToWebAutoLogin(SettingToWebType web)
		{
			bool retVal = false;

			string temp = string.Empty;

			// Only the first two sites keep an auto-login flag. SettingToWebType.Flickr falls
			// through to default and gives false.
			switch (web)
			{
				case SettingToWebType.Daum:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[3])))
						retVal = Boolean.Parse(temp);
					break;

				case SettingToWebType.YouTube:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[7])))
						retVal = Boolean.Parse(temp);
					break;

				default:
					break;
			}

			return retVal;
		}

		/// <summary>
		/// remember ID value is returned;
		/// </summary>
		/// <param name="web"></param>
		/// <returns></returns>
		public static bool IsToWebRememberID(SettingToWebType web)
		{
			bool retVal = false;

			string temp = string.Empty;

			// Each site has its own remember flag at indexes 13 to 15, and a missing flag gives
			// false.
			switch (web)
			{
				case SettingToWebType.Daum:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[13])))
						retVal = Boolean.Parse(temp);
					break;

				case SettingToWebType.YouTube:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[14])))
						retVal = Boolean.Parse(temp);
					break;

				case SettingToWebType.Flickr:
					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[15])))
						retVal = Boolean.Parse(temp);
					break;

				default:
					break;
			}

			return retVal;
		}


		/// <summary>
		/// Stores the flag as "True"/"False" text, the form IsToWebShow parses.
		/// </summary>
		public static void SetToWebShow(SettingToWebType web, bool IsUse)
		{
			switch (web)
			{
				case SettingToWebType.Daum:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[0], IsUse.ToString());
					break;

				case SettingToWebType.YouTube:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[4], IsUse.ToString());
					break;

				case SettingToWebType.Flickr:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[8], IsUse.ToString());
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// For the first two sites, the ID and password or token are overwritten in place. For
		/// SettingToWebType.Flickr, the stored slots are searched for the ID. A match gets its
		/// token updated when it differs and becomes the selected slot. No match appends a new slot
		/// at the current count and selects it. Example: with count 2 and a new ID, slot 2 is
		/// written, the selection becomes 2 and the count becomes 3.
		/// </summary>
		public static void SetToWebUserIDPWorToken(SettingToWebType web, string strUserID, string strPWorToken)
		{
			string temp = string.Empty;

			switch (web)
			{
				case SettingToWebType.Daum:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[1], strUserID);
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[2], strPWorToken);
					break;

				case SettingToWebType.YouTube:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[5], strUserID);
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[6], strPWorToken);
					break;

				case SettingToWebType.Flickr:
					int userCount = 0;
					bool bMatchFind = false;

					if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[9])))
					{
						userCount = int.Parse(temp);
					}

					for (int i = 0; i < userCount; i++)
					{
						if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[11] + i.ToString())))
						{
							if (temp == strUserID)
							{
								bMatchFind = true;
								string strToken = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[12] + i.ToString());
								if (strToken != strPWorToken)
									SetValue(SettingServiceSectionName, SettingServiceKeyNames[12] + i.ToString(), strPWorToken);

								SetValue(SettingServiceSectionName, SettingServiceKeyNames[10], i.ToString());
								break;
							}
						}
					}

					if (bMatchFind == false)
					{
						SetValue(SettingServiceSectionName, SettingServiceKeyNames[10], userCount.ToString());
						SetValue(SettingServiceSectionName, SettingServiceKeyNames[11] + userCount.ToString(), strUserID);
						SetValue(SettingServiceSectionName, SettingServiceKeyNames[12] + userCount.ToString(), strPWorToken);
						
						// The count is raised last, after the slot's ID and token are written.
						// Readers that go by the count therefore see the new slot only once its
						// data is in place.
						SetValue(SettingServiceSectionName, SettingServiceKeyNames[9], (userCount + 1).ToString());
					}
					break;
			}
		}

		/// <summary>
		/// SettingToWebType.Flickr has no auto-login flag, so a call for it writes nothing.
		/// </summary>
		public static void SetToWebAutoLogin(SettingToWebType web, bool IsAuto)
		{
			switch (web)
			{
				case SettingToWebType.Daum:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[3], IsAuto.ToString());
					break;

				case SettingToWebType.YouTube:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[7], IsAuto.ToString());
					break;

				default:
					break;
			}
		}

		public static void SetToWebRememberID(SettingToWebType web, bool IsMem)
		{
			switch (web)
			{
				case SettingToWebType.Daum:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[13], IsMem.ToString());
					break;

				case SettingToWebType.YouTube:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[14], IsMem.ToString());
					break;

				case SettingToWebType.Flickr:
					SetValue(SettingServiceSectionName, SettingServiceKeyNames[15], IsMem.ToString());
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Stored as given under index 16. The getter returns the same text, or an empty string
		/// when none is stored.
		/// </summary>
		public static void SetToWebSiteItemOrder(string value)
		{
			SetValue(SettingServiceSectionName, SettingServiceKeyNames[16], value);
		}
		public static string GetToWebSiteItemOrder()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingServiceSectionName, SettingServiceKeyNames[16])))
			{
				return temp;
			}

			return temp;
		}

		/// <summary>
		/// Returns the stored download path and creates the directory first if it does not exist.
		/// If creation throws, it returns an empty string instead of the path. A missing setting
		/// gives an empty string without touching the file system.
		/// </summary>
		public static string GetDownloadFolderPath()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[4])))
			{
				if (!System.IO.Directory.Exists(temp))
				{
					try
					{
						System.IO.Directory.CreateDirectory(temp);
					}
					catch
					{
						return string.Empty;
					}					
				}
				return temp;
			}

			return temp;
		}

		/// <summary>
		/// The directory is created before the setting is saved. If creation throws, the method
		/// returns without storing anything, so only paths that exist or could be created are
		/// saved.
		/// </summary>
		public static void SetDownloadFolderPath(string strDownloadPath)
		{
			if (!System.IO.Directory.Exists(strDownloadPath))
			{
				try
				{
					System.IO.Directory.CreateDirectory(strDownloadPath);
				}
				catch
				{
					return;
				}
			}
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[4], strDownloadPath);
		}

		/// <summary>
		/// Appends the Audio subfolder to the stored download path and creates it on demand; a
		/// failed creation gives an empty string. The Video, Photo and Applications getters below
		/// follow the same steps with their own folder names.
		/// </summary>
		public static string GetDownloadAudioFolderPath()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[4])))
			{
				if (!System.IO.Directory.Exists(temp + "\\Audio"))
				{
					try
					{
						System.IO.Directory.CreateDirectory(temp + "\\Audio");
					}
					catch
					{
						return string.Empty;
					}					
				}
				return (temp + "\\Audio");
			}

			return temp;
		}

		public static string GetDownloadVideoFolderPath()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[4])))
			{
				if (!System.IO.Directory.Exists(temp + "\\Video"))
				{
					try
					{
						System.IO.Directory.CreateDirectory(temp + "\\Video");
					}
					catch
					{
						return string.Empty;
					}					
				}
				return (temp + "\\Video");
			}

			return temp;
		}

		public static string GetDownloadPhotoFolderPath()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[4])))
			{
				if (!System.IO.Directory.Exists(temp + "\\Photo"))
				{
					try
					{
						System.IO.Directory.CreateDirectory(temp + "\\Photo");
					}
					catch
					{
						return string.Empty;
					}					
				}
				return (temp + "\\Photo");
			}

			return temp;
		}

		public static string GetDownloadAppFolderPath()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[4])))
			{
				if (!System.IO.Directory.Exists(temp + "\\Applications"))
				{
					try
					{
						System.IO.Directory.CreateDirectory(temp + "\\Applications");
					}
					catch
					{
						return string.Empty;
					}					
				}
				return (temp + "\\Applications");
			}

			return temp;
		}

		/// <summary>
		/// Follows the same rule as SetDownloadFolderPath: the folder is created first, and a
		/// failure leaves the stored monitoring path unchanged.
		/// </summary>
		public static void SetMonitoringFolderPath(string strMonitoringPath)
		{
			if (!System.IO.Directory.Exists(strMonitoringPath))
			{
				try
				{
					System.IO.Directory.CreateDirectory(strMonitoringPath);
				}
				catch
				{
					return;
				}
			}
			
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[3], strMonitoringPath);
		}

		public static string GetMonitoringFolderPath()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[3])))
			{
				if (!System.IO.Directory.Exists(temp))
				{
					try
					{
						System.IO.Directory.CreateDirectory(temp);
					}
					catch
					{
						return string.Empty;
					}					
					
				}
				return temp;
			}

			return temp;
		}

		/// <summary>
		/// Reads the stage-0 font color in three steps. The use flag ISUSINGFONTCOLOR0 must be
		/// "True". COLORSELECT0 gives a list index. COLORS plus that index holds the color as the
		/// decimal text of a 0xRRGGBB number. Returns false with black when the flag is off or
		/// missing.
		/// </summary>
		public static bool GetSelectedFontColor(out System.Windows.Media.Color SelectedColor)
		{
			SelectedColor = System.Windows.Media.Colors.Black;

			bool IsUsing = false;

			string temp = string.Empty;

			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[8] + 0.ToString())))
				IsUsing = bool.Parse(temp);

			if (IsUsing == false)
			{
				return false;
			}
			
			// If COLORSELECT0 is missing, temp is empty, and the next lookup reads the bare COLORS
			// name with no index.
			temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[5] + 0.ToString());

			string colorIndex = "0";

			byte B = 0;
			byte G = 0;
			byte R = 0;

			uint RGBValue = 0;
			// A missing color entry leaves RGBValue at 0, so the result is black while the method
			// still returns true.
			if (string.Empty != (colorIndex = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[2] + temp)))
				RGBValue = uint.Parse(colorIndex);

			// Blue is the low byte and red the third byte, which reverses the packing in
			// SetAppearanceFontColor. Example: "1193046" (0x123456) gives R 0x12, G 0x34 and B
			// 0x56.
			B = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			G = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			R = (byte)(RGBValue & 0xFF);

			SelectedColor = System.Windows.Media.Color.FromRgb(R, G, B);
			
			return true;
		}

		/// <summary>
		/// Uses the same three-step lookup as GetSelectedFontColor, with the BACKCOLOR names for
		/// stage 0. White is returned only when the use flag is off or missing. A missing color
		/// entry gives RGBValue 0 and therefore black, because the unpacking overwrites the 255
		/// starting values.
		/// </summary>
		public static bool GetSelectedBackgroundColor(out System.Windows.Media.Color SelectedColor)
		{
			SelectedColor = System.Windows.Media.Colors.White;

			bool IsUsing = false;

			string temp = string.Empty;

			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[13] + 0.ToString())))
				IsUsing = bool.Parse(temp);

			if (IsUsing == false)
			{
				return false;
			}

			temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[12] + 0.ToString());
			string colorIndex = "0";

			byte B = 255;
			byte G = 255;
			byte R = 255;

			uint RGBValue = 0;
			if (string.Empty != (colorIndex = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[11] + temp)))
				RGBValue = uint.Parse(colorIndex);

			B = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			G = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			R = (byte)(RGBValue & 0xFF);

			SelectedColor = System.Windows.Media.Color.FromRgb(R, G, B);
			
			return true;

		}

		/// <summary>
		/// Looks up the stage-0 background image in three steps. It checks the use flag
		/// ISUSINGBACKIMAGE0, then takes IMAGESELECT0 as an index into the IMAGES entries, then
		/// reads the fill type. A missing image entry leaves ImagePath empty while the method still
		/// returns true.
		/// </summary>
		public static bool GetSelectedBackImagePath(out string ImagePath, out SettingImageFillType ImageFillType)
		{
			ImagePath = string.Empty;

			ImageFillType = SettingImageFillType.Uniform;
			int imagefilltype = 0;

			bool IsUsing = false;

			string temp = string.Empty;

			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[9] + 0.ToString())))
				IsUsing = bool.Parse(temp);

			if (IsUsing == false)
			{
				return false;
			}

			// temp first holds the selected index and is then reused for the image path lookup
			// built from it.
			temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[6] + 0.ToString());
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[4] + temp)))
				ImagePath = temp;

			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[7] + 0.ToString())))
				imagefilltype = int.Parse(temp);

			// When the fill-type value is missing, imagefilltype stays 0 and Stretch is chosen.
			// The Uniform set at the top survives only for stored numbers outside 0 to 3.
			switch (imagefilltype)
			{
				case 0:
					ImageFillType = SettingImageFillType.Stretch;
					break;

				case 1:
					ImageFillType = SettingImageFillType.Tile;
					break;

				case 2:
					ImageFillType = SettingImageFillType.Uniform;
					break;

				case 3:
					ImageFillType = SettingImageFillType.Actual;
					break;

			}

			return true;
		}




		public static void SetWidgetDockAutoHide(bool IsHide)
		{
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[5], IsHide.ToString());
		}
		public static bool IsWidgetDockAutoHide()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[5])))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		public static void SetFolderShortCutDel(bool IsDel)
		{
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[6], IsDel.ToString());
		}
		public static bool IsFolderShortCutDel()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[6])))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		public static void SetOpenFolderAfterTrans(bool IsOpen)
		{
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[7], IsOpen.ToString());
		}
		public static bool IsOpenFolderAfterTrans()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[7])))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		public static void SetNotShowAlertWhenSmall(bool IsShow)
		{
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[8], IsShow.ToString());
		}
		public static bool IsNotShowAlertWhenSmall()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[8])))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		/// <summary>
		/// Stored under a DeviceDB subkey of _root rather than a settings section, as
		/// "True"/"False" text. The getter treats a missing value as false.
		/// </summary>
		public static void SetImageOptimizationTransfer(bool IsShow)
		{
            SetValue(@"\DeviceDB", "ForceConvertLCD", IsShow.ToString());
		}
		public static bool IsImageOptimizationTransfer()
		{
			string temp = string.Empty;
            if (string.Empty != (temp = RegistryManager.GetData(@"\DeviceDB", "ForceConvertLCD")))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		/// <summary>
		/// Each widget has its own subkey under SETTING_BALLOONHELP. The getter reads a missing
		/// flag as false.
		/// </summary>
		public static void SetWidgetShowBalloonHelp(string widgetNamespace, bool bIsShow)
		{
            SetValue(@"\Setting\SETTING_BALLOONHELP\"+widgetNamespace, "ShowBalloon", bIsShow.ToString());
		}
		public static bool IsWidgetShowBalloonHelp(string widgetNamespace)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(@"\Setting\SETTING_BALLOONHELP\"+widgetNamespace, "ShowBalloon")))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		public static void SetAutoStartWhenDeviceConnect(bool IsAutoStart)
		{
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[0], IsAutoStart.ToString());
		}
		/// <summary>
		/// A missing value reads as true here, unlike the other general flags, which default to
		/// false.
		/// </summary>
		public static bool IsAutoStartWhenDeviceConnect()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[0])))
			{
				return bool.Parse(temp);
			}

			return true;
		}

		/// <summary>
		/// Registry.CurrentUser.ToString() gives the hive name, so the path is the current user's
		/// Run key. Enabling stores WorkingFolder followed directly by the executable name, so
		/// WorkingFolder needs a trailing separator to form a valid path. Disabling writes an empty
		/// string instead of deleting the value.
		/// </summary>
		public static void SetAutoStartDaemonWhenWindowStart(bool IsAutoStart)
		{

			if (IsAutoStart)
			{

				Registry.SetValue(Registry.CurrentUser.ToString() + "\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", "KiesTrayAgent", WorkingFolder + "KiesTrayAgent.exe");
			}
			else
				Registry.SetValue(Registry.CurrentUser.ToString() + "\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", "KiesTrayAgent", "");
	
		}

		/// <summary>
		/// Returns true only when the Run value ends with the executable name. An empty value,
		/// which is what disabling leaves behind, gives false.
		/// </summary>
		public static bool IsAutoStartDaemonWhenWindowStart()
		{
			string temp;
			

			if ((temp = Registry.GetValue(Registry.CurrentUser.ToString() + "\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", "KiesTrayAgent", "").ToString()) != string.Empty)
			{

                if (temp.EndsWith("KiesTrayAgent.exe", StringComparison.CurrentCulture))
				
				{
					return true;
				}
				else
				{
					return false;
				}
			

			}
			else
				return false;

		}

		public static void SetDisplayHideFile(bool IsDisplay)
		{
			SetValue(SettingGeneralSectionName, SettingGeneralKeyNames[9], IsDisplay.ToString());
		}
		public static bool IsDisplayHideFile()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingGeneralSectionName, SettingGeneralKeyNames[9])))
			{
				return bool.Parse(temp);
			}

			return false;
		}

		/// <summary>
		/// Counts are stored as decimal text with no stage suffix. The count getters below return 0
		/// when nothing is stored and throw on non-numeric text.
		/// </summary>
		public static void SetAppearanceStageCount(int nStageCount)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[0], nStageCount.ToString());
		}

		public static int GetAppearanceStageCount()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[0])))
			{
				return int.Parse(temp);
			}

			return 0;
		}

		public static void SetAppearanceFontColorCount(int nFontColorCount)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[1], nFontColorCount.ToString());
		}

		public static int GetAppearanceFontColorCount()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[1])))
			{
				return int.Parse(temp);
			}

			return 0;
		}

		public static void SetAppearanceBackColorCount(int nBackColorCount)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[10], nBackColorCount.ToString());
		}

		public static int GetAppearanceBackColorCount()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[10])))
			{
				return int.Parse(temp);
			}

			return 0;
		}
		/// <summary>
		/// Packs the color as 0xRRGGBB and stores its decimal text under COLORS plus nIndex; for
		/// example, R 0x12, G 0x34 and B 0x56 become "1193046". Alpha is not stored, and the
		/// getters rebuild an opaque color with Color.FromRgb.
		/// </summary>
		public static void SetAppearanceFontColor(int nIndex, System.Windows.Media.Color fontColor)
		{
			uint RGB = 0;

			RGB |= fontColor.R;
			RGB <<= 8;
			RGB |= fontColor.G;
			RGB <<= 8;
			RGB |= fontColor.B;

			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[2] + nIndex.ToString(), RGB.ToString());
		}

		/// <summary>
		/// A missing entry leaves RGBValue at 0 and gives black.
		/// </summary>
		public static System.Windows.Media.Color GetAppearanceFontColor(int nIndex)
		{
			string temp = string.Empty;

			byte R = 0;
			byte G = 0;
			byte B = 0;

			uint RGBValue = 0;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[2] + nIndex.ToString())))
				RGBValue = uint.Parse(temp);

			B = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			G = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			R = (byte)(RGBValue & 0xFF);

			return System.Windows.Media.Color.FromRgb(R, G, B);
		}

		/// <summary>
		/// Uses the same packing as SetAppearanceFontColor, stored under the BACKCOLORS entry
		/// names.
		/// </summary>
		public static void SetAppearanceBackColor(int nIndex, System.Windows.Media.Color backColor)
		{
			uint RGB = 0;

			RGB |= backColor.R;
			RGB <<= 8;
			RGB |= backColor.G;
			RGB <<= 8;
			RGB |= backColor.B;

			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[11] + nIndex.ToString(), RGB.ToString());
		}

		public static System.Windows.Media.Color GetAppearanceBackColor(int nIndex)
		{
			string temp = string.Empty;

			byte R = 0;
			byte G = 0;
			byte B = 0;

			uint RGBValue = 0;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[11] + nIndex.ToString())))
				RGBValue = uint.Parse(temp);

			B = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			G = (byte)(RGBValue & 0xFF);
			RGBValue >>= 8;
			R = (byte)(RGBValue & 0xFF);

			return System.Windows.Media.Color.FromRgb(R, G, B);
		}

		public static void SetAppearanceBackImageCount(int nImageCount)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[3], nImageCount.ToString());
		}

		public static int GetAppearanceBackImageCount()
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[3])))
			{
				return int.Parse(temp);
			}

			return 0;

		}

		public static void SetAppearanceBackImagePath(int nIndex, string strImagePath)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[4] + nIndex.ToString(), strImagePath);
		}

		public static string GetAppearanceBackImagePath(int nIndex)
		{
			string temp = string.Empty;
			temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[4] + nIndex.ToString());
			
			return temp;
		}

		/// <summary>
		/// The stage number is appended to the value name. The overload without a stage writes
		/// stage 0, which is the stage GetSelectedBackgroundColor reads.
		/// </summary>
		public static void SetAppearanceSelectedBackgroundColorIndex(int nSelectStage, int nSelectedIndex)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[12] + nSelectStage.ToString(), nSelectedIndex.ToString());
		}
		public static void SetAppearanceSelectedBackgroundColorIndex(int nSelectedIndex)
		{
			SetAppearanceSelectedBackgroundColorIndex(0, nSelectedIndex);
		}

		/// <summary>
		/// Returns -1 when no selection is stored for that stage. This getter and the font and
		/// image index getters below share that convention.
		/// </summary>
		public static int GetAppearanceSelectedBackgroundColorIndex(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[12] + nSelectStage.ToString())))
			{
				return int.Parse(temp);
			}

			return -1;
		}
		public static int GetAppearanceSelectedBackgroundColorIndex()
		{
			return GetAppearanceSelectedBackgroundColorIndex(0);
		}

		public static void SetAppearanceSelectedFontColorIndex(int nSelectStage, int nSelectedIndex)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[5] + nSelectStage.ToString(), nSelectedIndex.ToString());
		}
		public static void SetAppearanceSelectedFontColorIndex(int nSelectedIndex)
		{
			SetAppearanceSelectedFontColorIndex(0, nSelectedIndex);
		}

		public static int GetAppearanceSelectedFontColorIndex(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[5] + nSelectStage.ToString())))
			{
				return int.Parse(temp);
			}

			return -1;
		}
		public static int GetAppearanceSelectedFontColorIndex()
		{
			return GetAppearanceSelectedFontColorIndex(0);
		}

		public static void SetAppearanceSelectedBackgroundImageIndex(int nSelectStage, int nSelectedIndex)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[6] + nSelectStage.ToString(), nSelectedIndex.ToString());
		}
		public static void SetAppearanceSelectedBackgroundImageIndex(int nSelectedIndex)
		{
			SetAppearanceSelectedBackgroundImageIndex(0, nSelectedIndex);
		}

		public static int GetAppearanceSelectedBackgroundImageIndex(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[6] + nSelectStage.ToString())))
			{
				return int.Parse(temp);
			}

			return -1;
		}
		public static int GetAppearanceSelectedBackgroundImageIndex()
		{
			return GetAppearanceSelectedBackgroundImageIndex(0);
		}

		/// <summary>
		/// Writes the enum's number 0 to 3 as text. A value outside the four members writes
		/// nothing.
		/// </summary>
		public static void SetAppearanceSelectedBackgroundImageFilltype(int nSelectStage, SettingImageFillType filltype)
		{
			if (filltype == SettingImageFillType.Stretch)
			{
				SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[7] + nSelectStage.ToString(), 0.ToString());
			}
			else if (filltype == SettingImageFillType.Tile)
			{
				SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[7] + nSelectStage.ToString(), 1.ToString());
			}
			else if (filltype == SettingImageFillType.Uniform)
			{
				SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[7] + nSelectStage.ToString(), 2.ToString());
			}
			else if (filltype == SettingImageFillType.Actual)
			{
				SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[7] + nSelectStage.ToString(), 3.ToString());
			}
		}
		public static void SetAppearanceSelectedBackgroundImageFilltype(SettingImageFillType filltype)
		{
			SetAppearanceSelectedBackgroundImageFilltype(0, filltype);
		}

		/// <summary>
		/// A missing value or a number outside 0 to 3 gives Uniform.
		/// </summary>
		public static SettingImageFillType GetAppearanceSelectedBackgroundImageFilltype(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[7] + nSelectStage.ToString())))
			{
				int filltype = int.Parse(temp);
				switch(filltype)
				{
					case 0:
						return SettingImageFillType.Stretch;
						
					case 1:
						return SettingImageFillType.Tile;
						
					case 2:
						return SettingImageFillType.Uniform;
						
					case 3:
						return SettingImageFillType.Actual;
						
				}
			}
			return SettingImageFillType.Uniform;
		}
		public static SettingImageFillType GetAppearanceSelectedBackgroundImageFilltype()
		{
			return GetAppearanceSelectedBackgroundImageFilltype(0);
		}

		/// <summary>
		/// Stored per stage as "True"/"False" text. The stage-0 flag gates
		/// GetSelectedBackgroundColor.
		/// </summary>
		public static void SetAppearanceUseBackColor(int nSelectStage, bool bIsUse)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[13] + nSelectStage.ToString(), bIsUse.ToString());
		}
		public static void SetAppearanceUseBackColor(bool bIsUse)
		{
			SetAppearanceUseBackColor(0, bIsUse);
		}

		public static bool IsAppearanceUseBackColor(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[13] + nSelectStage.ToString())))
			{
				return bool.Parse(temp);
			}

			return false;
		}
		public static bool IsAppearanceUseBackColor()
		{
			return IsAppearanceUseBackColor(0);
		}

		/// <summary>
		/// Stored per stage as text. The stage-0 flag gates GetSelectedFontColor.
		/// </summary>
		public static void SetAppearanceUseFontColor(int nSelectStage, bool bIsUse)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[8] + nSelectStage.ToString(), bIsUse.ToString());
		}
		public static void SetAppearanceUseFontColor(bool bIsUse)
		{
			SetAppearanceUseFontColor(0, bIsUse);
		}
		public static bool IsAppearanceUseFontColor(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[8] + nSelectStage.ToString())))
			{
				return bool.Parse(temp);
			}

			return false;
		}
		public static bool IsAppearanceUseFontColor()
		{
			return IsAppearanceUseFontColor(0);
		}

		/// <summary>
		/// Stored per stage as text. The stage-0 flag gates GetSelectedBackImagePath.
		/// </summary>
		public static void SetAppearanceUseBackImage(int nSelectStage, bool bIsUse)
		{
			SetValue(SettingAppearanceSectionName, SettingAppearanceKeyNames[9] + nSelectStage.ToString(), bIsUse.ToString());
		}
		public static void SetAppearanceUseBackImage(bool bIsUse)
		{
			SetAppearanceUseBackImage(0, bIsUse);
		}
		public static bool IsAppearanceUseBackImage(int nSelectStage)
		{
			string temp = string.Empty;
			if (string.Empty != (temp = RegistryManager.GetData(SettingAppearanceSectionName, SettingAppearanceKeyNames[9] + nSelectStage.ToString())))
			{
				return bool.Parse(temp);
			}

			return false;
		}
		public static bool IsAppearanceUseBackImage()
		{
			return IsAppearanceUseBackImage(0);
		}

        /// <summary>
        /// Stored as "yyyy-MM-dd" text directly under _root (empty subkey), so the time of day is
        /// dropped.
        /// </summary>
        public static void SetUpdateTime(DateTime time)
        {
            SetValue("", "NextUpdateCheck", time.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// A stored date is parsed with DateTime.Parse. An empty value, unparsable text, or a
        /// missing value all give DateTime.Now; a missing value comes back from GetValueEx as -1L,
        /// which fails the string cast.
        /// </summary>
        public static DateTime GetUpdateTime()
        {
            string str = "";
            try
            {
                str = (string)GetValueEx("", "NextUpdateCheck", RegistryValueKind.String);
                if (str != null && str != "")
                {
                    return DateTime.Parse(str);
                }
            }
            catch
            {
                return DateTime.Now;
            }
            return DateTime.Now;
        }


        /// <summary>
        /// Stored values from 0 to 4 are cast to LOG_LEVEL, and anything outside that range is
        /// replaced by LOG_DEBUG. A missing value yields the LOG_DEBUG default. A stored value must
        /// be a DWORD for the int unboxing to succeed.
        /// </summary>
        public static Kies.Interface.Util.LOG_LEVEL GetLogLevel()
        {
            int log = ((int)Registry.GetValue(RegistryManager._root, "LogLevel", LOG_LEVEL.LOG_DEBUG));
            
            if (log >= 5 || log < 0)
                log = (int) LOG_LEVEL.LOG_DEBUG;
            
            return (LOG_LEVEL)log;
        }

        /// <summary>
        /// Writes an empty string, which GetUpdateTime treats as no stored date.
        /// </summary>
        public static void DelUpdateTime()
        {
            SetValue("", "NextUpdateCheck", "");
        }

        public static void SetSettingRegistryUsed(bool bUse)
        {
            SetValue(SettingSettingSectionName, SettingSettingNames[0], bUse.ToString());
        }
        /// <summary>
        /// Returns true whenever the value holds any text, including "False". Only a missing or
        /// empty value gives false.
        /// </summary>
        public static bool IsSettingRegistryUsed()
        {
            string temp = RegistryManager.GetData(SettingSettingSectionName, SettingSettingNames[0]);
            if(temp == string.Empty)
            {
                return false;
            }

            return true;
        }
       
        /// <summary>
        /// The setter raises RegistryChanged after writing, so listeners learn which widget is
        /// being processed.
        /// </summary>
        static public string ProcessingWidget
        {
            get { return (string)Registry.GetValue(_root + DeviceLoadState, "ProcessingWidget", ""); }
            set { Registry.SetValue(_root + DeviceLoadState, "ProcessingWidget", value, RegistryValueKind.String); CallRegistryChanged(); }
        }

        /// <summary>
        /// GetDataEx's null default turns a missing key or value into -1. A stored value must be a
        /// DWORD for the int unboxing. The setter writes a DWORD and raises RegistryChanged;
        /// DeviceID2 below works the same way.
        /// </summary>
        static public int DeviceID1
        {
            get
            {
                object val = GetDataEx(DeviceLoadState, "DeviceID1", null);
                if (val != null)
                    return (int)val;
                else
                    return -1;
            }
            set
            {
                Registry.SetValue(_root + DeviceLoadState, "DeviceID1", value, RegistryValueKind.DWord);
                CallRegistryChanged();
            }
        }

        static public int DeviceID2
        {
            get
            {
                object val = GetDataEx(DeviceLoadState, "DeviceID2", null);
                if (val != null)
                    return (int)val;
                else
                    return -1;
            }
            set
            {
                Registry.SetValue(_root + DeviceLoadState, "DeviceID2", value, RegistryValueKind.DWord);
                CallRegistryChanged();
            }
        }

        static public string OnlineShopMainPageUrl
        {
            get { return (string)Registry.GetValue(_root, "OnlineShopMainPageUrl", ""); }
            set { Registry.SetValue(_root, "OnlineShopMainPageUrl", value, RegistryValueKind.String); }
        }
        static public string OnlineShopAlbumPageUrl
        {
            get { return (string)Registry.GetValue(_root, "OnlineShopAlbumPageUrl", ""); }
            set { Registry.SetValue(_root, "OnlineShopAlbumPageUrl", value, RegistryValueKind.String); }
        }
        static public string UserID
        {
            get { return (string)Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "UserID", ""); }
            set { Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "UserID", value, RegistryValueKind.String); }
        }
        static public string UserPwd
        {
            get { return (string)Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "UserPwd", ""); }
            set { Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "UserPwd", value, RegistryValueKind.String); }
        }
        /// <summary>
        /// A missing value gives the 0 default, and a missing key gives null, which also leaves 0.
        /// A stored value must be a DWORD. AutoSignInOption and IsEngPage below follow the same
        /// pattern.
        /// </summary>
        static public int SaveIDOption
        {
            get
            {
                int nSaveIDOption = 0;
                object objSaveIDOption = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "SaveIDOption", 0);
                if (objSaveIDOption != null)
                {
                    nSaveIDOption = (int)objSaveIDOption;
                }
                return nSaveIDOption;
            }
            set { Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "SaveIDOption", value, RegistryValueKind.DWord); }
        }
        static public int AutoSignInOption
        {
            get
            {
                int nAutoSignInOption = 0;
                object objAutoSignInOption = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "AutoSignInOption", 0);
                if (objAutoSignInOption != null)
                {
                    nAutoSignInOption = (int)objAutoSignInOption;
                }
                return nAutoSignInOption;
            }
            set { Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", 
            "AutoSignInOption", value, RegistryValueKind.DWord); }
        }
        /// <summary>
        /// A missing key or value gives -1, which stays distinct from a stored 0.
        /// </summary>
        static public int IsDevServer
        {
            get
            {
                int nIsDevServer = -1;
                object objIsDevServer = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "IsDevServer", -1);
                if (objIsDevServer != null)
                {
                    nIsDevServer = (int)objIsDevServer;
                }
                return nIsDevServer;
            }
            set { Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "IsDevServer", value, RegistryValueKind.DWord); }
        }
        static public int IsEngPage
        {
            get
            {
                int nIsEngPage = 0;
                object objIsEngPage = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "IsEngPage", 0);
                if (objIsEngPage != null)
                {
                    nIsEngPage = (int)objIsEngPage;
                }
                return nIsEngPage;
            }
            set { Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "IsEngPage", value, RegistryValueKind.DWord); }
        }
        /// <summary>
        /// Stored as a DWORD 1 or 0. Any non-zero stored number reads as true.
        /// </summary>
        static public bool IsDownloading
        {
            get
            {
                int nIsDownloading = 0;
                object objIsDownloading = Registry.GetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "IsDownloading", 0);
                if (objIsDownloading != null)
                {
                    nIsDownloading = (int)objIsDownloading;
                }
                if (nIsDownloading == 0)
                    return false;
                else 
                    return true;
            }
            set 
            {
                int nDownloading = 0;
                if (value)
                    nDownloading = 1;
                Registry.SetValue(_root + "\\Widgets\\CalleVex.Widget.Onlineshop.OnlineshopWidget", "IsDownloading", nDownloading, RegistryValueKind.DWord); 
            }
        }

        /// <summary>
        /// A setter only; it replaces the path that _strINIFilePath was initialised with.
        /// </summary>
        private static string INIFilePathName
        {
            set { _strINIFilePath = value; }
        }

        #endregion

        /// <summary>
        /// Uses the value name "lastOpenedFolder" under the given subkey.
        /// </summary>
        public static bool SetLastOpenedFolder(string key, string[] filepaths)
        {
            return SetLastOpenedFolder(key, "lastOpenedFolder", filepaths);
        }

        /// <summary>
        /// Only the first path decides. A file contributes its directory, a directory is used
        /// itself, and anything else is logged and returns false without checking later entries.
        /// Example: ["C:\a\b.txt", …] stores "C:\a". A null or empty array, or an empty first
        /// entry, returns false. If the registry write throws, the exception is logged and the
        /// method still returns true.
        /// </summary>
        public static bool SetLastOpenedFolder(string key, string item, string[] filepaths)
        {
            if (filepaths == null || filepaths.Length == 0 || string.IsNullOrEmpty(filepaths[0]) )
            {
                OBRARENLogger.Log("[RegistryManager] SetLastOpenedFolder : if (filepaths == null || filepaths.Length == 0 || string.IsNullOrEmpty(filepaths[0]))");
                return false;
            }

            string lastFolder = null;
            foreach (string filepath in filepaths)
            {
                if (System.IO.File.Exists(filepath))
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(filepath);
                    lastFolder = info.DirectoryName;
                    break;
                }
                else if (System.IO.Directory.Exists(filepath))
                {
                    lastFolder = filepath;
                    break;
                }
                else
                {
                    OBRARENLogger.Log("[RegistryManager] SetLastOpenedFolder : Unknown path");
                    return false;
                }
            }

            if ( string.IsNullOrEmpty(lastFolder) )
            {
                OBRARENLogger.Log("[RegistryManager] SetLastOpenedFolder : if (string.IsNullOrEmpty(lastFolder))");
                return false;
            }

            try
            {
                RegistryManager.SetValue(key, item, lastFolder);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[RegistryManager] SetLastOpenedFolder : " + e.ToString());
            }
           
            return true;
        }

        public static string GetLastOpenedFolder(string key)
        {
            return GetLastOpenedFolder(key, "lastOpenedFolder");
        }
        /// <summary>
        /// Goes through GetDataEx, so a missing key or value gives string.Empty. A stored
        /// non-string comes back as null from the as-cast.
        /// </summary>
        public static string GetLastOpenedFolder(string key, string item)
        {
            try
            {
                return RegistryManager.GetDataEx(key, item, string.Empty) as string;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[RegistryManager] GetLastOpenedFolder : " + e.ToString());
            }
            return string.Empty;
        }

        public enum ImageViewerViewType
        { 
            FitOnlyBigImage = 0,
            FitImage,
            NoFit,
        };

        /// <summary>
        /// An empty key returns without writing. Otherwise the enum's number is stored as a DWORD
        /// under _root plus the key.
        /// </summary>
        public static void SetImageViewType(string key, ImageViewerViewType type)
        {
            if( string.IsNullOrEmpty(key) )
                return;
            RegistryManager.SetValueEx(key, "ViewType", (long)(int)type, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The -1 default marks a missing value and gives FitOnlyBigImage. Any other stored number
        /// is cast to the enum without a range check, and a stored value must be a DWORD for the
        /// int unboxing.
        /// </summary>
        public static ImageViewerViewType GetImageViewType(string key)
        {
            long val = -1L;
            if( (val = (int)RegistryManager.GetDataEx(key, "ViewType", -1)) != -1L)
            {
                return (ImageViewerViewType) ((int)val);
            }

            return ImageViewerViewType.FitOnlyBigImage;
        }

        public static void SetIsImageFitCloseNavi(string key, bool IsFit)
        {
            if (string.IsNullOrEmpty(key))
                return;
            RegistryManager.SetValueEx(key, "FitWhenCloseNavi", IsFit, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The bool is stored as a DWORD 1 or 0. A missing value (-1) or 0 gives false, and any
        /// other number gives true.
        /// </summary>
        public static bool IsImageFitCloseNavi(string key)
        {
            long val = (int)RegistryManager.GetDataEx(key, "FitWhenCloseNavi", -1);

            if (val == -1L || val == 0L)
                return false;

            return true;
        }

        /// <summary>
        /// The enum numbers are what the slide-show setters store, so renumbering members would
        /// change how existing settings read back.
        /// </summary>
        public enum SlideShowRepeat
        {
            Once = 0,
            Repeat
        }
        public enum SlideShowAnimInterval
        {
            Seconds2 = 0,
            Seconds3,
            Seconds5,
            Seconds10
        }
        public enum SlideShowImageAutoRotate
        { 
            AutoRotate = 0,
            NonRotate,
        }
        public enum SlideShowAnimType
        {
            Fade = 0,
            PushLeft,
            PushRight,
            HorizonBlind,
            VerticalBlind, 
            HorizonSplitIn,
            HorizonSplitOut,
            RectSmaller,
            RectBigger,
        }

        public static void SetSlideShowRepeat(string key, SlideShowRepeat value)
        {
            if (string.IsNullOrEmpty(key))
                return;
            RegistryManager.SetValueEx(key, "SlideShowRepeat", (long)(int)value, RegistryValueKind.DWord);
        }
        /// <summary>
        /// Each slide-show getter treats -1 as a missing value and returns its own default: Once
        /// here, then Fade and Seconds3 below. Other numbers are cast to the enum without a range
        /// check.
        /// </summary>
        public static SlideShowRepeat GetSlideShowRepeat(string key)
        {
            long val = -1L;
            if ((val = (int)RegistryManager.GetDataEx(key, "SlideShowRepeat", -1)) != -1L)
            {
                return (SlideShowRepeat)((int)val);
            }

            return SlideShowRepeat.Once;
        }


        public static void SetSlideShowAnimtype(string key, SlideShowAnimType type)
        {
            if (string.IsNullOrEmpty(key))
                return;
            RegistryManager.SetValueEx(key, "SlideShowAniType", (long)(int)type, RegistryValueKind.DWord);
        }

        public static SlideShowAnimType GetSlideShowAnimtype(string key)
        {
            long val = -1L;
            if ((val = (int)RegistryManager.GetDataEx(key, "SlideShowAniType", -1)) != -1L)
            {
                return (SlideShowAnimType)((int)val);
            }

            return SlideShowAnimType.Fade;
        }

        public static void SetSlideShowAnimInterval(string key, SlideShowAnimInterval value)
        {
            if (string.IsNullOrEmpty(key))
                return;
            RegistryManager.SetValueEx(key, "SlideShowAniInterval", (long)(int)value, RegistryValueKind.DWord);
        }
        public static SlideShowAnimInterval GetSlideShowAnimInterval(string key)
        {
            long val = -1L;
            if ((val = (int)RegistryManager.GetDataEx(key, "SlideShowAniInterval", -1)) != -1L)
            {
                return (SlideShowAnimInterval)((int)val);
            }
            return SlideShowAnimInterval.Seconds3;
        }

        public static void SetSlideShowAutoRotate(string key, SlideShowImageAutoRotate value)
        {
            if (string.IsNullOrEmpty(key))
                return;
            RegistryManager.SetValueEx(key, "SlideShowAutoRotate", (long)(int)value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// A missing value gives NonRotate, not AutoRotate, even though AutoRotate is member 0.
        /// </summary>
        public static SlideShowImageAutoRotate GetSlideShowAutoRotate(string key)
        {
            long val = -1L;
            if ((val = (int)RegistryManager.GetDataEx(key, "SlideShowAutoRotate", -1)) != -1L)
            {
                return (SlideShowImageAutoRotate)((int)val);
            }

            return SlideShowImageAutoRotate.NonRotate;
        }




        /// <summary>
        /// The key is appended to _root. A non-empty value must parse as an integer, and non-zero
        /// means completed. A missing key or value gives false.
        /// </summary>
        public static bool IsDLNAWizardCompleted(string key)
        {
            object obj = Registry.GetValue(_root + key, "DLNA_Wizard", "");
            if (obj != null)
            {
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            return false;
        }

        public static void SetDLNAWizardCompleted(bool isCompleted, string key)
        {
            Registry.SetValue(_root + key, "DLNA_Wizard", isCompleted, RegistryValueKind.DWord);
            CallRegistryChanged();
        }

        /// <summary>
        /// type is used as the value name. A missing key or value gives an empty string.
        /// </summary>
        public static string GetDLNADefaultFolder(string key, string type)
        {
            object obj = Registry.GetValue(_root + key, type, "");
            string ret = "";
            if (obj != null)
            {
                ret = obj.ToString();
            }
            return ret;
        }

        public static void SetDLNADefaultFolder(string key, string type, string name)
        {
            Registry.SetValue(_root + key, type, name, RegistryValueKind.String);
            CallRegistryChanged();
        }

        /// <summary>
        /// A missing key gives true. A missing value falls back to defaultValue's text, which must
        /// then parse as an integer, and empty text gives false. Example: with no stored value,
        /// defaultValue 1 gives true and defaultValue "" gives false.
        /// </summary>
        public static bool GetDLNAState(string key, string type, object defaultValue)
        {
            object obj = Registry.GetValue(_root + key, type, defaultValue);
            if (obj != null)
            {
                string strVal = obj.ToString();
                if (strVal.Length > 0)
                {
                    int allowedValue = int.Parse(strVal);
                    return Convert.ToBoolean(allowedValue);
                }
                else
                    return false;
            }
            return true; //default
        }

        /// <summary>
        /// Stored as a DWORD 1 or 0, after which RegistryChanged is raised.
        /// </summary>
        public static void SetDLNAState(string key, string type, bool state)
        {
            Registry.SetValue(_root + key, type, state, RegistryValueKind.DWord);
            CallRegistryChanged();
        }

	}
}
