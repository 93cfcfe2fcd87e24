using System;
using System.Collections.Generic;

using Kies.Interface.Framework;

using Kies.Plugin.StoreLib.Utils;

using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Models.StaticModels;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    /// <summary>
    /// Keeps store settings between sessions through AStoreRegistryUtil and mirrors the current
    /// store into AStoreStatic, StoreCommon and StaticModel.
    /// </summary>
    public sealed class AStoreRegistryEngine
    {
        // private

        private AStoreRegistryUtil _registryUtil;

        private RijndaelEncryption _encryption = new RijndaelEncryption();

        // for stores
        private List<Country> _serviceCountryList;

        // for change nation
        private string _prevStoreGALSAREN;
        /// <summary>
        /// Snapshot taken by ChangeStoreInfo so BackStoreInfo can undo one change; cleared to empty
        /// after use.
        /// </summary>
        private string _prevStoreNationCode;
        private string _prevStoreUri;

        // private
        private string _currentStoreGALSAREN;
        private string _currentStoreNationCode;
        private string _currentStoreUri;

        // for disclaimer
        private Dictionary<string, string> _disclaimerCheckedStores = new Dictionary<string, string>();

        /// <summary>
        /// Set only through the IsGlobalFreeStore setter so the two static copies stay in step.
        /// </summary>
        private bool _isGlobalFreeStore = false;

        // public

        public string FixedServerAddr
        {
            get { return _registryUtil.ServerAddr; }
        }

        private string StoreType
        {
            get { return _registryUtil.StoreType; }
        }

        public bool IsLogging
        {
            get { return _registryUtil.IsLogging; }
        }

        public bool IsQA
        {
            get { return _registryUtil.IsQA; }
        }

        public bool IsPaymentTesting
        {
            get { return _registryUtil.IsPaymentTesting; }
        }

        public string EmergencyTimeServer
        {
            get { return _registryUtil.EmergencyTimeServer; }
        }

        public string EmergencyTimeStart
        {
            get { return _registryUtil.EmergencyTimeStart; }
        }

        public string EmergencyTimeEnd
        {
            get { return _registryUtil.EmergencyTimeEnd; }
        }
        
        public string FakeCultureCode
        {
            get { return _registryUtil.FakeCultureCode; }
        }

        public string KiesRegion
        {
            get { return _registryUtil.KiesRegion; }
        }

        public string KiesLocalVersion
        {
            get { return _registryUtil.KiesLocalVersion; }
        }

        public string KiesLanguage
        {
            get { return _registryUtil.KiesLanguage; }
        }

        public string CachedEmail
        {
            get { return _registryUtil.UserEmail; }
            set { _registryUtil.UserEmail = value; }
        }

        public string CachedPassword
        {
            // An empty or undecryptable stored value reads back as an empty string, never null.
            get { return Decrypting(_registryUtil.UserPassword); }
            // Empty input, or an encryption failure, is stored as an empty string.
            set { _registryUtil.UserPassword = Encrypting(value); }
        }

        public string GetCurrentStoreGALSAREN
        {
            get { return _currentStoreGALSAREN; }
        }

        public string GetPreviousStoreGALSAREN
        {
            get { return _prevStoreGALSAREN; }
        }

        public string GetCurrentStoreNationCode
        {
            get { return _currentStoreNationCode; }
        }

        public string GetCurrentStoreUri
        {
            get { return _currentStoreUri; }
        }

        public bool IsGlobalFreeStore
        {
            get { return _isGlobalFreeStore; }
            // Writes AStoreStatic and StoreCommon as well, so other code sees the change without a
            // reference to this engine.
            private set { AStoreStatic.IsGlobalFreeStore = _isGlobalFreeStore = value; StoreCommon.IsGlobalFree = _isGlobalFreeStore; }
        }

        // methods

        public AStoreRegistryEngine(IPluginHost pluginHost)
        {
            // Must come first: the disclaimer list and the GALSAREN are both read from it.
            _registryUtil = new AStoreRegistryUtil(pluginHost);
            // for disclaimer
            SetDisclaimerCheckedStores(_registryUtil.DisclaimerCheckedStores);

            // Nation code and store URI are not filled in here; they stay null until
            // ChangeStoreInfo or BackStoreInfo runs.
            _currentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN;

            AStoreLogger.Information("AStoreRegistryEngine is created.");
        }

        // dispose
        
        public void Dispose()
        {
            if (_registryUtil != null)
            {
                _registryUtil.Dispose();
                _registryUtil = null;
            }
        }

        ~AStoreRegistryEngine()
        {
            AStoreLogger.Information("AStoreRegistryEngine is destroyed.");
        }
        
        // for store

        public void SetStoreInfo(List<Country> serviceCountries)
        {
            // Clears any pending undo from an earlier store list.
            _prevStoreGALSAREN = String.Empty;
            _prevStoreNationCode = String.Empty;
            _prevStoreUri = String.Empty;

            // for stores
            _serviceCountryList = serviceCountries;
        }

        // for store

        public Country GetServiceCountry(string galsaren)
        {
            Country country = null;

            try
            {
                // Throws if SetStoreInfo has not run or the list holds a country with a null GALSAREN;
                // the catch turns that into a null result.
                foreach (Country tempCountry in _serviceCountryList)
                {
                    if (tempCountry.GALSAREN.Equals(galsaren))
                    {
                        country = tempCountry;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                AStoreLogger.Error(String.Format("{0}\n{1}", exception.Message, exception.StackTrace));
                country = null;
            }

            return country;
        }

        // for stores

        public void ChangeStoreInfo(string newGALSAREN)
        {
            // Take the snapshot before overwriting so BackStoreInfo can restore it.
            _prevStoreGALSAREN = _currentStoreGALSAREN;
            _prevStoreNationCode = _currentStoreNationCode;
            _prevStoreUri = _currentStoreUri;

            // Saved to the registry at once, so the new country is kept even if the app closes
            // before anything else happens.
            _registryUtil.AStoreGALSAREN = _currentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = newGALSAREN;
            _currentStoreNationCode = GalsarenConverter.GALSARENToAStoreNationCode(_currentStoreGALSAREN);

            SetStoreType(_currentStoreGALSAREN);
        }

        // for store

        public void BackStoreInfo()
        {
            // The URI is not copied back; SetStoreType rebuilds it from the restored GALSAREN.
            _registryUtil.AStoreGALSAREN = _currentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _prevStoreGALSAREN;
            _currentStoreNationCode = _prevStoreNationCode;

            SetStoreType(_currentStoreGALSAREN);

            // Only one step of undo: a second call would set the GALSAREN to empty.
            _prevStoreGALSAREN = String.Empty;
            _prevStoreNationCode = String.Empty;
            _prevStoreUri = String.Empty;
        }

        // for disclaimer

        public DisclaimerType IsDisclaimerCheckedStore(string storeGALSAREN, string serverVersion)
        {
            DisclaimerType type = DisclaimerType.UnChecked;

            // A store never accepted stays UnChecked; an unparsable stored or server version is
            // treated the same.
            if (_disclaimerCheckedStores.ContainsKey(storeGALSAREN))
            {
                string clientVersion = _disclaimerCheckedStores[storeGALSAREN];

                try
                {
                    AStoreVersion clientAStoreVersion = new AStoreVersion(clientVersion);
                    AStoreVersion serverAStoreVersion = new AStoreVersion(serverVersion);

                    // Equal or newer client version counts as accepted; only an older one asks
                    // again.
                    if (clientAStoreVersion < serverAStoreVersion)
                    {
                        type = DisclaimerType.VersionUpdated;
                    }
                    else
                    {
                        // not changed
                        type = DisclaimerType.Checked;
                    }
                }
                catch (Exception exception)
                {
                    AStoreLogger.Error(String.Format("{0}\n{1}", exception.Message, exception.StackTrace));
                    type = DisclaimerType.UnChecked;
                }

            }

            return type;
        }


        public void AddDisclaimerCheckedStore(string storeGALSAREN, string version)
        {
            if (_disclaimerCheckedStores.ContainsKey(storeGALSAREN))
            {
                _disclaimerCheckedStores[storeGALSAREN] = version;
            }
            else
            {
                _disclaimerCheckedStores.Add(storeGALSAREN, version);
            }

            string disclaimerCheckStores = String.Empty;

            foreach (KeyValuePair<string, string> checkedStorePair in _disclaimerCheckedStores)
            {
                disclaimerCheckStores += String.Format("{0}_{1}|", checkedStorePair.Key, checkedStorePair.Value);
            }

            // Drops the trailing "|"; the list is never empty here, so the string always has one.
            if (disclaimerCheckStores.Length > 3)
            {
                disclaimerCheckStores = disclaimerCheckStores.Remove(disclaimerCheckStores.Length - 1);
            }

            _registryUtil.DisclaimerCheckedStores = disclaimerCheckStores;
        }

        // private

        private void SetDisclaimerCheckedStores(string checkedStoreString)
        {
            // for disclaimer

            _disclaimerCheckedStores.Clear();

            // Throws on a null registry value, which would fail the constructor.
            string[] checkedStores = checkedStoreString.Split("|".ToCharArray());

            foreach (string checkedStore in checkedStores)
            {
                if (checkedStore.Length == 3)
                {
                    // key = 3
                    _disclaimerCheckedStores.Add(checkedStore, "0.0.0.0");
                }
                else if (checkedStore.Length >= (3 + 1 + 7))
                {
                    // key(3) + _ + value[x.x.x.x, 7<x..]
                    string[] checkedPair = checkedStore.Split("_".ToCharArray());

                    if (checkedPair.Length == 2 && checkedPair[0].Length == 3 && checkedPair[1].Length >= 7)
                    {
                        // Add throws on a repeated GALSAREN, which would fail the constructor.
                        _disclaimerCheckedStores.Add(checkedPair[0], checkedPair[1]);
                    }
                }
            }
        }

        private void SetStoreType(string storeGALSAREN)
        {
            _currentStoreUri = String.Empty;

            Country country;
            Nation mainStoragedNation;

            // A "paid" or "free" setting overrides the per-country data; any other value uses the
            // service country list.
            switch (StoreType)
            {
            case "paid":

                _currentStoreUri = String.Format("{0}-ms.appstore.example", GalsarenConverter.GALSARENToAStoreNationCode(storeGALSAREN));
                IsGlobalFreeStore = false;

                break;
            case "free":

                _currentStoreUri = "glb-ms.appstore.example";
                IsGlobalFreeStore = true;

                break;
            default:

                country = GetServiceCountry(storeGALSAREN);

                if (country != null)
                {
                    _currentStoreUri = country.Domain;

                    if (country.StoreType.Equals("paid"))
                    {
                        IsGlobalFreeStore = false;
                    }
                    else
                    {
                        IsGlobalFreeStore = true;
                    }
                }
                else
                {
                    // An unknown GALSAREN gives an empty URI and a paid store.
                    _currentStoreUri = String.Empty;
                    IsGlobalFreeStore = false;
                }

                break;
            }

            // A fixed server address replaces whatever URI the store type chose, but the free/paid
            // flag keeps its value.
            if (!String.IsNullOrEmpty(FixedServerAddr))
            {
                _currentStoreUri = FixedServerAddr;
            }

            // Built from the current GALSAREN field, not the storeGALSAREN argument; callers set the field
            // first.
            mainStoragedNation = new Nation(_currentStoreGALSAREN, GalsarenConverter.GALSARENToCountryName(_currentStoreGALSAREN), _currentStoreUri);
            StaticModel.MainCurrentNation = mainStoragedNation;

        }

        private string Encrypting(string inputString)
        {
            string encryptedString = String.Empty;

            if (!String.IsNullOrEmpty(inputString))
            {
                try
                {
                    encryptedString = _encryption.EncryptStringUnique(inputString);
                }
                catch (Exception exception)
                {
                    AStoreLogger.Error(String.Format("{0}\n{1}", exception.Message, exception.StackTrace));
                    encryptedString = String.Empty;
                }
            }

            return encryptedString;
        }

        private string Decrypting(string encryptedString)
        {
            string decryptedString = String.Empty;

            if (!String.IsNullOrEmpty(encryptedString))
            {
                try
                {
                    decryptedString = _encryption.DecryptStringUnique(encryptedString);
                }
                catch (Exception exception)
                {
                    AStoreLogger.Error(String.Format("{0}\n{1}", exception.Message, exception.StackTrace));
                    decryptedString = String.Empty;
                }
            }

            return decryptedString;
        }
    }
}
