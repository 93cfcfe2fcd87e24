/*
 * Keeps the store's settings in step between the registry, reached through AStoreRegistryUtil, and
 * the rest of the widget. The constructor reads the Kies values, loads the disclaimer map and
 * applies any pending marketing-web launch request before it reads the store code. SetStoreInfo
 * must run first with the service country list. ChangeStoreInfo then switches store and keeps the
 * old one for a single BackStoreInfo undo. Each switch goes through SetStoreType, which picks the
 * store URI and free/paid flag and publishes them to AStoreStatic, StoreCommon and StaticModel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using CalleVex.Common.Data;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.StaticModels;


namespace CalleVex.Widget.AStore.Controllers.Engines
{
    public sealed class AStoreRegistryEngine
    {
        private AStoreRegistryUtil _registryUtil = new AStoreRegistryUtil();

        private RijndaelEncryption _encryption = new RijndaelEncryption();

        private AStoreBootingType _astoreBootingType;
        private string _marketingWebProductID;
        private List<Country> _serviceCountryList;

        /// <summary>
        /// One-step undo state: ChangeStoreInfo fills it, BackStoreInfo uses it and then clears it,
        /// and SetStoreInfo clears it.
        /// </summary>
        private string _prevStoreGALSAREN;
        private string _prevStoreNationCode;
        private string _prevStoreUri;

        private string _currentStoreGALSAREN;
        private string _currentStoreNationCode;
        private string _currentStoreUri;

        private bool _isGlobalFreeStore;

        private string _kiesLocalVersion;
        private string _kiesLanguage;

        /// <summary>
        /// Maps a three-character store code to the last disclaimer version accepted for it; a code
        /// saved without a version gets 0.0.0.0. The whole map is written back to the registry on
        /// each add.
        /// </summary>
        private Dictionary<string, string> _disclaimerCheckedStores = new Dictionary<string, string>();

        public string GetTestServerAddr
        {
            get { return _registryUtil.ServerAddr; }
        }

        public bool? IsGlobalFree
        {
            get { return _registryUtil.IsGlobalFree; }
        }

        public bool IsLogging
        {
            get { return _registryUtil.IsLogging; }
        }

        public bool IsTesting
        {
            get { return _registryUtil.IsTesting; }
        }

        public bool IsPaymentTesting
        {
            get { return _registryUtil.IsPaymentTesting; }
        }

        public string GetKiesLocalVersion
        {
            get { return _kiesLocalVersion; }
        }

        public string GetKiesLanguage
        {
            get { return _kiesLanguage; }
        }

        public string GetCurrentStoreGALSAREN
        {
            get { return _currentStoreGALSAREN; }
        }

        public string GetPreviousStoreGALSAREN
        {
            get
            {
                return _prevStoreGALSAREN;
            }
            set
            {
                _prevStoreGALSAREN = value;
            }
        }

        public string GetCurrentStoreNationCode
        {
            get
            {
                return _currentStoreNationCode;
            }
        }

        public string GetCurrentStoreUri
        {
            get
            {
                return _currentStoreUri;
            }
        }

        public bool IsGlobalFreeStore
        {
            get { return _isGlobalFreeStore; }
            // Also writes the value to AStoreStatic.IsGlobalFreeStore and StoreCommon.IsGlobalFree
            // so all three agree; SetStoreType is the only code that sets it.
            private set
            {
                AStoreStatic.IsGlobalFreeStore = _isGlobalFreeStore = value;
                Models.CommonResource.StoreCommon.IsGlobalFree = _isGlobalFreeStore;
            }
        }

        public string CachedEmail
        {
            get { return _registryUtil.UserEmail; }
            set { _registryUtil.UserEmail = value; }
        }

        /// <summary>
        /// Stored encrypted in the registry. An empty value, or a failed encryption or decryption,
        /// comes back as an empty string.
        /// </summary>
        public string CachedPassword
        {
            get { return Decrypting(_registryUtil.UserPassword); }
            set { _registryUtil.UserPassword = Encrypting(value); }
        }

        public AStoreBootingType CurrentAStoreBootingType
        {
            get
            {
                return _astoreBootingType;
            }

            set
            {
                _astoreBootingType = value;
            }
        }

        public string CurrentMarketingWebProductID
        {
            get
            {
                return _marketingWebProductID;
            }

            set
            {
                _marketingWebProductID = value;
            }
        }

        public AStoreRegistryEngine()
        {
            _kiesLocalVersion = _registryUtil.KiesLocalVersion;
            _kiesLanguage = _registryUtil.KiesLanguage;

            SetDisclaimerCheckedStores(_registryUtil.DisclaimerCheckedStores);

            CheckAStoreBootingType();

            // Read only after CheckAStoreBootingType, because a pending marketing-web nation has
            // just been written to AStoreGALSAREN, so the store starts in that nation.
            _currentStoreGALSAREN = _registryUtil.AStoreGALSAREN;
            AStoreLogger.Information(@"AStoreRegistryEngine is created.");
        }

        ~AStoreRegistryEngine()
        {
            AStoreLogger.Information(@"AStoreRegistryEngine is destroyed.");
        }

        /// <summary>
        /// Must run before ChangeStoreInfo or BackStoreInfo when IsGlobalFree is null, since
        /// SetStoreType then walks _serviceCountryList. Reloads the store code from the registry
        /// and drops any undo state.
        /// </summary>
        public void SetStoreInfo(List<Country> serviceCountries)
        {
            _prevStoreGALSAREN = string.Empty;
            _prevStoreNationCode = string.Empty;
            _prevStoreUri = string.Empty;

            _currentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN;
            _currentStoreNationCode = GalsarenConverter.GALSARENToAStoreNationCode(_currentStoreGALSAREN);
            _serviceCountryList = serviceCountries;

            SetStoreType(_currentStoreGALSAREN);
        }

        /// <summary>
        /// Saves the current store as the previous one, writes the new code to the registry and
        /// AStoreStatic, and recomputes the nation code, URI and store type.
        /// </summary>
        public void ChangeStoreInfo(string newGALSAREN)
        {
            _prevStoreGALSAREN = _currentStoreGALSAREN;
            _prevStoreNationCode = _currentStoreNationCode;
            _prevStoreUri = _currentStoreUri;

            _registryUtil.AStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _currentStoreGALSAREN = newGALSAREN;
            _currentStoreNationCode = GalsarenConverter.GALSARENToAStoreNationCode(_currentStoreGALSAREN);

            SetStoreType(_currentStoreGALSAREN);
        }

        /// <summary>
        /// Undoes one ChangeStoreInfo by restoring the previous code and nation. The URI is
        /// recomputed by SetStoreType rather than taken from _prevStoreUri. The previous values are
        /// cleared afterwards, so a second call has nothing to go back to.
        /// </summary>
        public void BackStoreInfo()
        {
            _registryUtil.AStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _currentStoreGALSAREN = _prevStoreGALSAREN;
            _currentStoreNationCode = _prevStoreNationCode;

            SetStoreType(_currentStoreGALSAREN);

            _prevStoreGALSAREN = string.Empty;
            _prevStoreNationCode = string.Empty;
            _prevStoreUri = string.Empty;
        }

        /// <summary>
        /// A registry IsGlobalFree of true selects the global free store. False selects a paid
        /// store whose host is built from the nation code. Null defers to the service country list.
        /// </summary>
        private void SetStoreType(string storeGALSAREN)
        {
            _currentStoreUri = string.Empty;

            if (IsGlobalFree != null)
            {
                if (IsGlobalFree.Value)
                {
                    _currentStoreUri = @"glb-ms.store.example";
                    IsGlobalFreeStore = true;
                }
                else
                {
                    _currentStoreUri = string.Format("{0}-ms.store.example", GalsarenConverter.GALSARENToAStoreNationCode(storeGALSAREN));
                    IsGlobalFreeStore = false;
                }
            }
            else
            {
                // The country whose GALSAREN matches supplies the domain; StoreType "paid" marks
                // it paid and any other value marks it free. With no match the URI stays empty and
                // IsGlobalFreeStore keeps its old value.
                foreach (var info in _serviceCountryList)
                {
                    if (info.GALSAREN.Equals(storeGALSAREN))
                    {
                        _currentStoreUri = info.Domain;

                        if (info.StoreType.Equals("paid"))
                        {
                            IsGlobalFreeStore = false;
                        }
                        else
                        {
                            IsGlobalFreeStore = true;
                        }
                    }
                }
            }

            // A non-empty test server address replaces whichever URI was chosen above but leaves
            // the free/paid flag as set.
            if (!string.IsNullOrEmpty(GetTestServerAddr))
            {
                _currentStoreUri = GetTestServerAddr;
            }

            // Uses _currentStoreGALSAREN, which each caller sets equal to storeGALSAREN before
            // calling.
            Nation nation = new Nation(_currentStoreGALSAREN, GalsarenConverter.GALSARENToCountryName(_currentStoreGALSAREN), _currentStoreUri);
            StaticModels.StaticModel.MainCurrentNation = nation;
        }

        /// <summary>
        /// Returns true when the stored version for the store is equal to or newer than
        /// serverVersion, comparing dot-separated integer parts from the left. Returns false when
        /// the stored version is older or the store has no entry. Example: stored 1.2.3.4.5 against
        /// server 1.2.4.0.0 first differs at the third part, where 3 &lt; 4, so the result is
        /// false.
        /// </summary>
        public bool IsDisclaimerCheckedStore(string storeGALSAREN, string serverVersion)
        {
            if (_disclaimerCheckedStores.ContainsKey(storeGALSAREN))
            {
                string localVersion = _disclaimerCheckedStores[storeGALSAREN];

                string[] storageVersionStrs = localVersion.Split('.');
                string[] infoVersionStrs = serverVersion.Split('.');

                // Any exception in here lands in the catch and counts as checked. This includes a
                // non-numeric part, or a version with fewer parts than the comparison reaches.
                try
                {
                    if (int.Parse(storageVersionStrs[0]) < int.Parse(infoVersionStrs[0]))
                    {
                        return false;
                    }
                    else if (int.Parse(storageVersionStrs[0]) > int.Parse(infoVersionStrs[0]))
                    {
                        return true;
                    }

                    if (int.Parse(storageVersionStrs[1]) < int.Parse(infoVersionStrs[1]))
                    {
                        return false;
                    }
                    else if (int.Parse(storageVersionStrs[1]) > int.Parse(infoVersionStrs[1]))
                    {
                        return true;
                    }

                    if (int.Parse(storageVersionStrs[2]) < int.Parse(infoVersionStrs[2]))
                    {
                        return false;
                    }
                    else if (int.Parse(storageVersionStrs[2]) > int.Parse(infoVersionStrs[2]))
                    {
                        return true;
                    }

                    if (int.Parse(storageVersionStrs[3]) < int.Parse(infoVersionStrs[3]))
                    {
                        return false;
                    }
                    else if (int.Parse(storageVersionStrs[3]) > int.Parse(infoVersionStrs[3]))
                    {
                        return true;
                    }

                    if (int.Parse(storageVersionStrs[4]) < int.Parse(infoVersionStrs[4]))
                    {
                        return false;
                    }
                    else if (int.Parse(storageVersionStrs[4]) > int.Parse(infoVersionStrs[4]))
                    {
                        return true;
                    }

                    return true;
                }
                catch
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds or updates the entry, then rewrites the whole map to the registry as code_version
        /// pairs joined by '|'. For example, ABC with 1.0.0.0.0 and DEF with 2.1.0.0.0 give
        /// ABC_1.0.0.0.0|DEF_2.1.0.0.0.
        /// </summary>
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

            string checkedStoreString = string.Empty;

            foreach (var kv in _disclaimerCheckedStores)
            {
                checkedStoreString += string.Format("{0}_{1}|", kv.Key, kv.Value);
            }

            // Drops the trailing '|' left by the loop.
            if (checkedStoreString.Length > 3)
            {
                checkedStoreString = checkedStoreString.Remove(checkedStoreString.Length - 1);
            }

            _registryUtil.DisclaimerCheckedStores = checkedStoreString;
        }

        /// <summary>
        /// Parses the string that AddDisclaimerCheckedStore writes. A bare three-character entry is
        /// kept with version 0.0.0.0. An entry of at least 11 characters must split on '_' into a
        /// three-character code and a version of at least seven characters, as in ABC_1.2.3.4. Any
        /// other entry is skipped.
        /// </summary>
        private void SetDisclaimerCheckedStores(string checkedStoreString)
        {
            string[] storeStrings = checkedStoreString.Split('|');

            foreach (string storeString in storeStrings)
            {
                if (storeString.Length == 3)
                {
                    _disclaimerCheckedStores.Add(storeString, "0.0.0.0");
                }
                else if (storeString.Length >= 11)
                {
                    string[] oneStoreString = storeString.Split('_');

                    if (oneStoreString.Length == 2 && oneStoreString[0].Length == 3 && oneStoreString[1].Length >= 7)
                    {
                        _disclaimerCheckedStores.Add(oneStoreString[0], oneStoreString[1]);
                    }
                }
            }
        }

        private string Encrypting(string inputString)
        {
            string return_data = string.Empty;

            if (!string.IsNullOrEmpty(inputString))
            {
                try
                {
                    return_data = _encryption.EncryptStringUnique(inputString);
                }
                catch
                {
                    return_data = string.Empty;
                }
            }

            return return_data;
        }

        private string Decrypting(string encryptedString)
        {
            string return_data = string.Empty;

            if (!string.IsNullOrEmpty(encryptedString))
            {
                try
                {
                    return_data = _encryption.DecryptStringUnique(encryptedString);
                }
                catch
                {
                    return_data = string.Empty;
                }
            }

            return return_data;
        }

        /// <summary>
        /// Turns a pending marketing-web launch request in the registry into the booting type. Type
        /// 1, an unknown value or no value give the store main page; 2 also takes the product ID; 3
        /// selects auto sign-up.
        /// </summary>
        private void CheckAStoreBootingType()
        {
            if (_registryUtil.MarketingWebType != null)
            {
                switch (_registryUtil.MarketingWebType)
                {
                    case "1": //Store Main
                        _astoreBootingType = AStoreBootingType.MarketingWebStoreMain;
                        break;

                    case "2": //Product Detail
                        _astoreBootingType = AStoreBootingType.MarketingWebProductDetail;
                        _marketingWebProductID = _registryUtil.MerketingWebID;
                        Application.Current.MainWindow.Topmost = true;
                        //It need for forcefully focus.
                        Application.Current.MainWindow.Topmost = false;
                        break;

                    case "3": //Facebook MerketingWeb
                        _astoreBootingType = AStoreBootingType.MarketingWebAutoSignUp;
                        Application.Current.MainWindow.Topmost = true;
                        //It need for forcefully focus.
                        Application.Current.MainWindow.Topmost = false;
                        break;

                    default:
                        _astoreBootingType = AStoreBootingType.MarketingWebStoreMain;
                        break;
                }
            }
            else
            {
                _astoreBootingType = AStoreBootingType.MarketingWebStoreMain;
            }

            // A pending nation code becomes the saved store code, which the constructor reads
            // next.
            string marketingWebNation = _registryUtil.MarketingWebNation;

            if (!string.IsNullOrEmpty(marketingWebNation))
            {
                _registryUtil.AStoreGALSAREN = GalsarenConverter.AStoreNationCodeToGALSAREN(marketingWebNation);
            }
            
            // Clears the request, so a later construction falls back to the store main page unless
            // the registry is set again.
            _registryUtil.MarketingWebNation = string.Empty;
            _registryUtil.MarketingWebType = string.Empty;
            _registryUtil.MerketingWebID = string.Empty;
        }
    }
}
