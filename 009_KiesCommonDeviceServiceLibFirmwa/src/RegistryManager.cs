/*
 * Reads and writes per-user settings under one fixed HKEY_CURRENT_USER root through the Win32
 * registry API. Fixed properties read named values directly under that root, while the generic
 * GetValue and SetValue methods reach a subkey by appending a caller-given key to the root. Only
 * the generic setters raise RegistryChanged, after their write completes.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Win32;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Common
{
    /// <summary>
    /// RegistryManager:Manage application registry keys.
    /// </summary>
    /// <remarks>Application registry key root folder should be HKEY_CURRENT_USER\Software\Quavilor\Kies2.0</remarks>
    public static class RegistryManager
    {
        private static readonly string _root = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";
        private static readonly string VersionLocalKeyName = "LocalVer";
        private static readonly string VersionCommonKeyName = "CommonVer";

        public delegate void RegistryEventHandler(string path, object value);

        /// <summary>
        /// Raised only by the two SetValue methods; the LanguageCulture and WorkingFolder setters
        /// write without raising it.
        /// </summary>
        public static  event RegistryEventHandler RegistryChanged;

        public static string Root { get { return _root; } }

        public static string CurrentVersion
        {
            get
            {
                string commonVersion = (Registry.GetValue(_root, VersionCommonKeyName, @"0.0.0.0") as string) ?? @"0.0.0.0";
                string localVersion = (Registry.GetValue(_root, VersionLocalKeyName, @"0.0.0.0") as string) ?? @"0.0.0.0";
                string[] commonVersions = commonVersion.Split('.');
                string[] localVersions = localVersion.Split('.');
                int limit = commonVersions.Length > localVersions.Length ? localVersions.Length : commonVersions.Length;

                for(int i = 0 ; i < limit ; i++)
                {
                    int c = 0;
                    int l = 0;
                    if (int.TryParse(commonVersions[i], out c) && int.TryParse(localVersions[i], out l))
                    {
                        if (c > l)
                        {
                            return commonVersion;
                        }
                        else if (c < l)
                        {
                            return localVersion;
                        }
                    }
                }
                // All compared segments were equal, so the string with more segments wins, and a
                // tie returns the local version.
                if (commonVersions.Length > localVersions.Length)
                {
                    return commonVersion;
                }

                return localVersion;
            }
        }

	    /// <summary>
		/// Get local version
		/// 
		/// </summary>
		/// get 3 digit FUM version from registry.
		/// ex)1.1.0_8304U9U26
		public static string LocalVersion
		{
			get
			{
				// Returns null when the key is absent and "" when only the value is absent;
				// neither contains a dot, so both come back unchanged.
				string ver = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0", "LocalVer", "") as string;
				if (null != ver)
				{
					int last = ver.LastIndexOf('.');
					if (last >= 0)
					{
						// Replaces the last dot with an underscore, so "1.1.0.8304U9U26" becomes
						// "1.1.0_8304U9U26".
						ver = ver.Remove(last, 1);
						ver = ver.Insert(last , "_");
					}
				}	
				return ver;
			}
		}
		
        public static string LanguageCulture 
        { 
            // The cast throws InvalidCastException if the stored value is not a string.
            get { return (string)Registry.GetValue(_root, "Language", ""); }
            set { Registry.SetValue(_root, "Language", value, RegistryValueKind.String); }
        }

        public static string InstallPath { get { return (string)Registry.GetValue(_root, "InstallPath", ""); } }

        public static string WorkingFolder 
        { 
            get { return (string)Registry.GetValue(_root, "WorkingFolder", ""); }
            set { Registry.SetValue(_root, "WorkingFolder", value, RegistryValueKind.String); }
        }
        #region Utilities

        /// <summary>
        /// No separator is inserted, so key must begin with a backslash: a key of @"\Update" gives
        /// the root followed by \Update.
        /// </summary>
        private static string BuildPath(string key)
        {
            StringBuilder path = new StringBuilder(Root);
            path.Append(key);
            return path.ToString();
        }

        private static void NotifyRegistryChanged(string path, object value)
        {
            if (RegistryChanged != null)
            {
                RegistryChanged(path, value);
            }
        }
        #endregion Utilities
        #region Access Methods

        public static T GetValue<T>(string key, string item)
        {
            return GetValue<T>(key, item, default(T));
        }

        public static T GetValue<T>(string key, string item, T defaultValue)
        {
            object value = Registry.GetValue(BuildPath(key), item, defaultValue);
            if (value == null)
            {
                return defaultValue;
            }
            // Matching is by the stored runtime type: a DWORD comes back as a boxed int, so
            // GetValue<long> on it returns defaultValue.
            return (value is T) ? (T)value : defaultValue;
        }

        public static void SetValue<T>(string key, string item, T value)
        {
            string path = BuildPath(key);
            Registry.SetValue(path, item, value);
            // Subscribers receive the full key path and the item name.
            NotifyRegistryChanged(path, item);
        }

        public static void SetValue<T>(string key, string item, T value, RegistryValueKind valueKind)
        {
            string path = BuildPath(key);
            Registry.SetValue(path, item, value, valueKind);
            NotifyRegistryChanged(path, item);
        }
        #endregion Access Methods
    }
}
