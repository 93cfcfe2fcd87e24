/*
 * Gives read access to per-user registry overrides under one fixed current-user key, plus saved
 * application settings and values taken from the plugin host's environment. The constructor opens
 * the key once and keeps it; each registry-backed property then reads it again on every access
 * through the two private helpers, so edits to the registry show up on the next read. The helpers
 * log any failure and return the caller's default, so a missing key still yields empty strings and
 * false. Dispose closes the key, after which the registry properties fall back to those defaults.
 */
#region

using System;
using Kies.Interface.Framework;
using Kies.Plugin.AStore.Properties;
using Microsoft.Win32;

#endregion

namespace Kies.Plugin.AStore.Controllers.Utils
{
    internal sealed class AStoreRegistryUtil
    {
        #region Const

        private const string _KEYSTRING_ASTOREMCC = @"AStoreGALSAREN";
        private const string _KEYSTRING_SERVERADDRESS = @"FixedServerAddr";
        private const string _KEY_STRING_ZIRCONIA = @"ZirconiaAddr";
        private const string _KEYSTRING_STORETYPE = @"StoreType";
        private const string _KEYSTRING_ISLOGGING = @"IsLogging";
        private const string _KEYSTRING_ISQA = @"IsQA";
        private const string _KEYSTRING_ISPAYMENTTESTING = @"IsPaymentTesting";

        private const string _KEYSTRING_EMERGENCYTIMESERVER = @"EmergencyTimeServer";
        private const string _KEYSTRING_EMERGENCYTIMESTART = @"EmergencyTimeStart";
        private const string _KEYSTRING_EMERGENCYTIMEEND = @"EmergencyTimeEnd";
        private const string _KEYSTRING_EMERGENCYCOUNTRYS = @"EmergencyCountrys";

        private const string _KEYSTRING_FAKECULTURECODE = @"fakeCultureCode";
        private const string _KEYSTRING_FAKESTORETHEME = @"fakeStoreTheme";

        private const string _KEYSTRING_ALLOWTESTDEVICE = @"isAllowTestDevice";
        private const string _KEYSTRING_ISTESTING = @"IsTesting";

        #endregion

        /// <summary>
        /// Opened read-only; OpenSubKey returns null when the key does not exist, and the helpers
        /// then hit the caught exception path rather than failing.
        /// </summary>
        private RegistryKey _kiesSettingsRegKey;
        private IPluginHost _pluginHost;

        #region Property

        public string AStoreGALSAREN
        {
            // A non-empty registry value wins over the saved setting and raises the static
            // IsRegistryGALSAREN flag. The flag is never cleared here, so it stays set for the process.
            get
            {
                var registryGALSAREN = GetRegValueString(_kiesSettingsRegKey, AStoreRegistryUtil._KEYSTRING_ASTOREMCC, string.Empty);
                if (!string.IsNullOrEmpty(registryGALSAREN))
                {
                    AStoreStatic.IsRegistryGALSAREN = true;
                    return registryGALSAREN;
                }
                else
                    return Settings.Default.AStoreGALSAREN;
            }
            set { Settings.Default.AStoreGALSAREN = value; }
        }
        /// <summary>
        /// These setters change only the in-memory Settings.Default values; nothing in this class
        /// calls Save, so persisting them is left to other code.
        /// </summary>
        public string UserEmail
        {
            get { return Settings.Default.EmailAddr; }
            set { Settings.Default.EmailAddr = value; }
        }

        public string UserPassword
        {
            get { return Settings.Default.ALP; }
            set { Settings.Default.ALP = value; }
        }

        public string DisclaimerCheckedStores
        {
            get { return Settings.Default.DisclaimerCheckedStores; }
            set { Settings.Default.DisclaimerCheckedStores = value; }
        }

        /// <summary>
        /// An absent value gives string.Empty, so callers can use IsNullOrEmpty to tell "no
        /// override" from a configured value.
        /// </summary>
        public string ServerAddr
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_SERVERADDRESS, string.Empty); }
        }
        public string ZirconiaAddr
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEY_STRING_ZIRCONIA, string.Empty); }
        }
        public string StoreType
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_STORETYPE, string.Empty); }
        }
        /// <summary>
        /// The boolean flags all pass false as the default, which matches what GetRegValueBool
        /// returns for a missing value anyway.
        /// </summary>
        public bool IsLogging
        {
            get { return GetRegValueBool(_kiesSettingsRegKey, _KEYSTRING_ISLOGGING, false); }
        }
        public bool IsQA
        {
            get { return GetRegValueBool(_kiesSettingsRegKey, _KEYSTRING_ISQA, false); }
        }
        public bool IsTesting
        {
            get { return GetRegValueBool(_kiesSettingsRegKey, _KEYSTRING_ISTESTING, false); }
        }
        public bool IsPaymentTesting
        {
            get { return GetRegValueBool(_kiesSettingsRegKey, _KEYSTRING_ISPAYMENTTESTING, false); }
        }

        public string EmergencyTimeServer
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_EMERGENCYTIMESERVER, string.Empty); }
        }
        public string EmergencyTimeStart
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_EMERGENCYTIMESTART, string.Empty); }
        }
        public string EmergencyTimeEnd
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_EMERGENCYTIMEEND, string.Empty); }
        }
        public string EmergencyCountrys
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_EMERGENCYCOUNTRYS, string.Empty); }
        }

        public string FakeCultureCode
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_FAKECULTURECODE, string.Empty); }
        }
        public string FakeStoreTheme
        {
            get { return GetRegValueString(_kiesSettingsRegKey, _KEYSTRING_FAKESTORETHEME, string.Empty); }
        }

        public bool IsAllowTestDevice
        {
            get { return GetRegValueBool(_kiesSettingsRegKey, _KEYSTRING_ALLOWTESTDEVICE, false); }
        }

        /// <summary>
        /// The next three values come from the host environment, not the registry; after Dispose
        /// sets _pluginHost to null, reading them throws because nothing catches it here.
        /// </summary>
        public string KiesRegion
        {
            get { return _pluginHost.EnvironVar.Region; }
        }

        public string KiesLocalVersion
        {
            get { return _pluginHost.EnvironVar.LocalVer; }
        }

        public string KiesLanguage
        {
            get { return _pluginHost.EnvironVar.Locale; }
        }

        #endregion

        #region Constructor & Destructor

        public AStoreRegistryUtil(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
            // Every registry-backed property reads through this one handle, so it must stay open
            // until Dispose.
            _kiesSettingsRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\Setting");

            AStoreLogger.Information(@"AStoreRegistryUtil is created");
        }

        /// <summary>
        /// The finalizer only logs; it does not close the registry key, so releasing the key
        /// depends on Dispose being called.
        /// </summary>
        ~AStoreRegistryUtil()
        {
            AStoreLogger.Information(@"AStoreRegistryUtil is destroyed");
        }

        /// <summary>
        /// Safe to call twice: the null check skips Close on the second call.
        /// </summary>
        public void Dispose()
        {
            if (_kiesSettingsRegKey != null)
            {
                _kiesSettingsRegKey.Close();
                _kiesSettingsRegKey = null;
            }

            _pluginHost = null;
        }

        #endregion
        #region Private Method

        private string GetRegValueString(RegistryKey regKey, string regName, string defaultValue)
        {
            var result = defaultValue;
            try
            {
                // The "as string" cast turns a value stored with a non-string registry type into
                // null rather than into the default.
                result = regKey.GetValue(regName, defaultValue) as string;
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("{0}\n{1}", e.Message, e.StackTrace));
                result = defaultValue;
            }
            return result;
        }

        private bool GetRegValueBool(RegistryKey regKey, string regName, bool defaultValue)
        {
            var result = defaultValue;
            try
            {
                // The value is read as text with string.Empty as the fallback, so a missing or
                // non-string value gives an empty string or null for TryParse.
                var regValue = regKey.GetValue(regName, string.Empty) as string;
                // TryParse writes false into result whenever parsing fails, so the default
                // survives only the exception path. It ignores case: "TRUE" gives true, while "1"
                // or "" give false.
                bool.TryParse(regValue, out result);
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("{0}\n{1}", e.Message, e.StackTrace));
                result = defaultValue;
            }
            return result;
        }

        #endregion
    }
}
