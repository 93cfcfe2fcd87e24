/*
 * Keeps the store settings that live in the registry and the state of the currently selected
 * store. The constructor wraps the plugin host in an AStoreRegistryUtil, loads the stores whose
 * disclaimer was accepted from its pipe-separated string, and copies the saved GALSAREN into
 * AStoreStatic. SetStoreInfo supplies the list of service countries, which GetServiceCountry and
 * SetStoreType read, so it has to be called before a store change that relies on that list.
 * ChangeStoreInfo saves the current GALSAREN and nation code as the previous values and then
 * switches; BackStoreInfo restores them once. Each change writes the GALSAREN to the registry and
 * to AStoreStatic, and the free or paid flag to AStoreStatic and StoreCommon.
 */
using System;
using System.Collections.Generic;

using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Interface.Framework;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// AStore에서 사용하는 Registry 관리
    /// </summary>
    public sealed partial class AStoreRegistryEngine
    {
        #region << Constructor & destructor >>

        /// <summary>
        /// Maps a store GALSAREN to the disclaimer version accepted for it.
        /// AddDisclaimerCheckedStore writes it back to the registry as "GALSAREN_version" entries
        /// joined by '|'.
        /// </summary>
        private Dictionary<string, string> _disclaimerCheckedStores = new Dictionary<string, string>();

        /// <summary>
        /// 생성자
        /// </summary>
        public AStoreRegistryEngine(IPluginHost pluginHost)
        {
            // common util 생성
            _registryUtil = new AStoreRegistryUtil(pluginHost);

            // disclaimer checked된 store 설정
            SetDisclaimerCheckedStores(_registryUtil.DisclaimerCheckedStores);
            
            // static class, Store Common에 대한 설정 초기화            
            _currentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN;

            // Only the current GALSAREN is set here; the nation code, the URI and the free-store
            // flag keep their defaults until ChangeStoreInfo or BackStoreInfo runs.
            AStoreLogger.Information("AStoreRegistryEngine is created.");
        }

        /// <summary>
        /// 리소스 해제
        /// </summary>
        public void Dispose()
        {
            // Every property that reads _registryUtil throws once it is null, so the engine must
            // not be used after Dispose.
            if (_registryUtil != null)
            {
                _registryUtil.Dispose();
                _registryUtil = null;
            }
        }
        /// <summary>
        /// 소멸자
        /// </summary>
        ~AStoreRegistryEngine()
        {
            // Only logs; the registry helper is released by Dispose, not here.
            AStoreLogger.Information("AStoreRegistryEngine is destroyed.");
        }
        #endregion

        #region << Properties >>

        /// <summary>
        /// Created by the constructor and shared by every getter below; each getter reads through
        /// it on every access rather than caching the value.
        /// </summary>
        AStoreRegistryUtil _registryUtil;
        /// <summary>
        /// _registryUtil
        /// </summary>
        public string FixedServerAddr
        {
            get
            {
                // When this is non-empty, SetStoreType uses it as the store URI in place of the
                // one it derived.
                return _registryUtil.ServerAddr;
            }
        }
        /// <summary>
        /// _registryUtil
        /// </summary>
        public string ZirconiaAddr
        {
            get
            {
                return _registryUtil.ZirconiaAddr;
            }
        }
        /// <summary>
        /// _registryUtil
        /// </summary>
        private string StoreType
        {
            get
            {
                // Read by SetStoreType: "paid" and "free" force the URI pattern, and any other
                // value falls back to the service country list.
                return _registryUtil.StoreType;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public bool IsLogging
        {
            get
            {
                return _registryUtil.IsLogging;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public bool IsQA
        {
            get
            {
                return _registryUtil.IsQA;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public bool IsTesting
        {
            get
            {
                return _registryUtil.IsTesting;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public bool IsPaymentTesting
        {
            get
            {
                return _registryUtil.IsPaymentTesting;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string EmergencyTimeServer
        {
            get
            {
                return _registryUtil.EmergencyTimeServer;
            }
        }
        
        /// <summary>
        /// _registryUtil
        /// </summary>
        public string EmergencyTimeStart
        {
            get
            {
                return _registryUtil.EmergencyTimeStart;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string EmergencyTimeEnd
        {
            get
            {
                return _registryUtil.EmergencyTimeEnd;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string EmergencyCountrys
        {
            get
            {
                return _registryUtil.EmergencyCountrys;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string FakeCultureCode 
        {
            get
            {
                return _registryUtil.FakeCultureCode;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string FakeStoreTheme
        {
            get
            {
                return _registryUtil.FakeStoreTheme;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public bool IsAllowTestDevice
        {
            get
            {
                return _registryUtil.IsAllowTestDevice;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string KiesRegion
        {
            get
            {
                return _registryUtil.KiesRegion;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string KiesLocalVersion
        {
            get
            {
                return _registryUtil.KiesLocalVersion;
            }
        }

        /// <summary>
        /// _registryUtil
        /// </summary>
        public string KiesLanguage
        {
            get
            {
                return _registryUtil.KiesLanguage;
            }
        }

        /// <summary>
        /// 등록된 아이디
        /// </summary>
        public string CachedEmail
        {
            get { return _registryUtil.UserEmail; }
            set { _registryUtil.UserEmail = value; }
        }

        /// <summary>
        /// 등록된 비밀번호
        /// </summary>
        public string CachedPassword
        {
            // The registry holds only the encrypted form. Decrypting returns an empty string for
            // an empty value or a failed decryption, so callers never get null here.
            get { return Decrypting(_registryUtil.UserPassword); }
            // Encrypting turns null, empty or an encryption error into an empty string, which is
            // then written to the registry.
            set { _registryUtil.UserPassword = Encrypting(value); }
        }

        /// <summary>
        /// Filled by ChangeStoreInfo and consumed by BackStoreInfo; SetStoreInfo and BackStoreInfo
        /// reset them to empty strings.
        /// </summary>
        private string _prevStoreGALSAREN;
        private string _prevStoreNationCode;
        private string _prevStoreUri;

        private string _currentStoreGALSAREN;
        /// <summary>
        /// Holds the GALSAREN as requested, so for "212" or "10001" it differs from
        /// _currentStoreGALSAREN, which is then "293".
        /// </summary>
        private string _fakeCurrentStoreGALSAREN;
        private string _currentStoreNationCode;
        private string _currentStoreUri;
        private bool _isGlobalFreeStore;

        public string GetCurrentStoreGALSAREN { get { return _currentStoreGALSAREN; } }
        public string GetFakeCurrentStoreGALSAREN { get { return _fakeCurrentStoreGALSAREN; } }
        public string GetPreviousStoreGALSAREN { get { return _prevStoreGALSAREN; } }
        public string GetCurrentStoreNationCode { get { return _currentStoreNationCode; } }
        public string GetCurrentStoreUri { get { return _currentStoreUri; } }

        /// <summary>
        /// 완전 Free store여부
        /// </summary>
        public bool IsGlobalFreeStore
        {
            get { return _isGlobalFreeStore; }
            private set
            {
                // The same value is pushed to AStoreStatic and StoreCommon so code reading those
                // sees the current store type.
                _isGlobalFreeStore = AStoreStatic.IsGlobalFreeStore = value;
                StoreCommon.IsGlobalFree = _isGlobalFreeStore;
            }
        }

        #endregion

        #region << Public methods >>

        /// <summary>
        /// Full GALSAREN 정보 중 A-Store에서 서비스 지원하는 목록만 추려서 설정
        /// </summary>
        /// <param name="serviceCountries">국가 정보 리스트</param>
        public void SetStoreInfo(IEnumerable<Country> serviceCountries)
        {
            // Clearing the previous values means a BackStoreInfo right after a new country list
            // restores empty strings, not a store from the old list.
            _prevStoreGALSAREN = string.Empty;
            _prevStoreNationCode = string.Empty;
            _prevStoreUri = string.Empty;

            // Only the reference is kept, not a copy; it stays null until this is called.
            _serviceCountryList = serviceCountries;
        }

        private IEnumerable<Country> _serviceCountryList;
        /// <summary>
        /// MCC에 해당하는 A-Store 서비스 정보 반환
        /// </summary>
        /// <param name="galsaren">GALSAREN</param>
        /// <returns>A-Store 서비스 정보, 없으면 null</returns>
        public Country GetServiceCountry(string galsaren)
        {
            Country result = null;
            // The same aliasing as ChangeStoreInfo, so lookups by the requested code match the
            // "293" entry in the list.
            if (galsaren == "212" || galsaren == "10001")
                galsaren = "293";
            // If SetStoreInfo has not been called, iterating the null list throws; the error is
            // logged and null is returned.
            try
            {
                // 리스트에 존재하는지 확인
                foreach (var item in _serviceCountryList)
                {
                    if (item.GALSAREN.Equals(galsaren))
                    {
                        result = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                result = null;
            }

            // 없으면 null 반환
            return result;
        }

        /// <summary>
        /// 현재 Store 정보 변경
        /// </summary>
        /// <param name="newGALSAREN">변경할 GALSAREN</param>
        public void ChangeStoreInfo(string newGALSAREN)
        {
            // Saved before the switch so BackStoreInfo can return to this store; calling
            // ChangeStoreInfo twice keeps only the most recent previous store.
            _prevStoreGALSAREN = _currentStoreGALSAREN;
            _prevStoreNationCode = _currentStoreNationCode;
            _prevStoreUri = _currentStoreUri;

            // HK(212) MCC가 293으로 변경되었으므로, 212 MCC를 사용하는 경우 293 MCC로 설정
            if (newGALSAREN == "212"|| newGALSAREN == "10001")
            {
                // Lookups use 293, but the registry and AStoreStatic keep the original code.
                // GetFakeCurrentStoreGALSAREN exposes that original code.
                _currentStoreGALSAREN = "293";
                _fakeCurrentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN = newGALSAREN;
            }
            else
            {
                _currentStoreGALSAREN = _fakeCurrentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN = newGALSAREN;
            }
            // Derived from the aliased code, so "212" and "10001" get the nation code of "293".
            _currentStoreNationCode = GalsarenConverter.GALSARENToAStoreNationCode(_currentStoreGALSAREN);

            // The URI is not set directly here. SetStoreType derives it from the new GALSAREN.
            SetStoreType(_currentStoreGALSAREN);
        }

        /// <summary>
        /// Store 정보를 이전과 같도록 한다.
        /// </summary>
        public void BackStoreInfo()
        {
            // HK(212) MCC가 293으로 변경되었으므로, 212 MCC를 사용하는 경우 293 MCC로 설정
            if (_prevStoreGALSAREN == "212" || _prevStoreGALSAREN  == "10001")
            {
                // Mirrors ChangeStoreInfo: lookups use "293" while the registry and AStoreStatic
                // get the saved original code.
                _currentStoreGALSAREN = "293";
                _fakeCurrentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN = _prevStoreGALSAREN;
            }
            else
            {
                _currentStoreGALSAREN = _fakeCurrentStoreGALSAREN = AStoreStatic.CurrentGALSAREN = _registryUtil.AStoreGALSAREN = _prevStoreGALSAREN;
            }
            // The nation code is restored from the saved value rather than recomputed from the
            // GALSAREN.
            _currentStoreNationCode = _prevStoreNationCode;
            // Recomputes the URI and free-store flag from the restored GALSAREN instead of
            // restoring the saved URI, so a change to StoreType or FixedServerAddr since then is
            // applied.
            SetStoreType(_currentStoreGALSAREN);
            // Restoring works once: a second call without an intervening ChangeStoreInfo sets the
            // current GALSAREN and nation code to empty strings.
            _prevStoreGALSAREN = string.Empty;
            _prevStoreNationCode = string.Empty;
            _prevStoreUri = string.Empty;
        }

        /// <summary>
        /// 스토어가 Disclaimer 를 체크했는지 알려준다.
        /// </summary>
        /// <param name="storeGALSAREN">확인할 스토어의 GALSAREN</param>
        /// <param name="serverVersion"></param>
        /// <returns>Disclaimer 체크 상태</returns>
        public DisclaimerType IsDisclaimerCheckedStore(string storeGALSAREN, string serverVersion)
        {
            DisclaimerType result = DisclaimerType.UnChecked;
            // An unknown GALSAREN stays UnChecked. If either version fails to parse, the result is also
            // UnChecked, so the disclaimer is shown again.
            if (_disclaimerCheckedStores.ContainsKey(storeGALSAREN))
            {
                string storedVersionString = _disclaimerCheckedStores[storeGALSAREN];
                try
                {
                    AStoreVersion storedVersion = new AStoreVersion(storedVersionString);
                    AStoreVersion serverVersionValue = new AStoreVersion(serverVersion);

                    if (storedVersion < serverVersionValue)
                        result = DisclaimerType.VersionUpdated;
                    else
                        result = DisclaimerType.Checked;
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                    result = DisclaimerType.UnChecked;
                }
            }

            return result;
        }

        /// <summary>
        /// 특정 스토어를 Disclaimer 체크 스토어로 등록한다.
        /// </summary>
        /// <param name="storeGALSAREN">체크한 스토어의 GALSAREN</param>
        public void AddDisclaimerCheckedStore(string storeGALSAREN, string version)
        {
            // Overwrites the version of an existing entry rather than adding a second one, so each
            // GALSAREN appears once in the saved string.
            if (_disclaimerCheckedStores.ContainsKey(storeGALSAREN))
                _disclaimerCheckedStores[storeGALSAREN] = version;
            else
                _disclaimerCheckedStores.Add(storeGALSAREN, version);

            string dscString = string.Empty;
            foreach (var item in _disclaimerCheckedStores)
                dscString += string.Format("{0}_{1}|", item.Key, item.Value);

            // Drops the trailing '|' left by the loop.
            if (dscString.Length > 3)
                dscString = dscString.Remove(dscString.Length - 1);
            _registryUtil.DisclaimerCheckedStores = dscString;
        }
        #endregion

        #region << Private methods >>

        /// <summary>
        /// disclaimer checked store 리스트 업데이트
        /// </summary>
        private void SetDisclaimerCheckedStores(string checkedStoreString)
        {
            // Rebuilds from scratch, so entries not in the given string do not survive.
            _disclaimerCheckedStores.Clear();
            string[] galsarenArray = checkedStoreString.Split('|');
            foreach (string galsaren in galsarenArray)
            {
                if (galsaren.Length == 3)
                {
                    _disclaimerCheckedStores.Add(galsaren, "0.0.0.0");
                }
                else if (galsaren.Length >= 11)
                {
                    string[] galsarenVerionArray = galsaren.Split('_');

                    if (galsarenVerionArray.Length == 2)
                    {
                        // Only a three-character code or one of the two listed longer codes is
                        // accepted as the key; anything else is skipped.
                        if (galsarenVerionArray[0].Length == 3 || galsarenVerionArray[0] == "1000" || galsarenVerionArray[0] == "10001")
                        {
                            // Versions shorter than seven characters are skipped, so a malformed
                            // version never reaches AStoreVersion from here.
                            if (galsarenVerionArray[1].Length >= 7)
                                _disclaimerCheckedStores.Add(galsarenVerionArray[0], galsarenVerionArray[1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 타입을 결정한다.
        /// </summary>
        private void SetStoreType(string storeGALSAREN)
        {
            // Cleared first so a path that finds nothing leaves an empty URI instead of the
            // previous store's.
            _currentStoreUri = string.Empty;

            switch (StoreType)
            {
                case "paid":
                    // Paid stores use a host built from the nation code, "{nation
                    // code}-ms.appstore.example".
                    _currentStoreUri = string.Format("{0}-ms.appstore.example", GalsarenConverter.GALSARENToAStoreNationCode(storeGALSAREN));
                    IsGlobalFreeStore = false;
                    break;
                case "free":
                    // Free stores share one global host regardless of the GALSAREN.
                    _currentStoreUri = "glb-ms.appstore.example";
                    IsGlobalFreeStore = true;
                    break;
                default:
                    // With no forced type, the URI and free or paid type come from the service
                    // country entry, which requires SetStoreInfo to have been called.
                    Country srvCountry = GetServiceCountry(storeGALSAREN);
                    if (srvCountry != null)
                    {
                        _currentStoreUri = srvCountry.Domain;
                        // Any StoreType other than "paid", including one with different letter
                        // case, counts as free.
                        if (srvCountry.StoreType.Equals("paid"))
                            IsGlobalFreeStore = false;
                        else
                            IsGlobalFreeStore = true;
                    }
                    else
                    {
                        // An GALSAREN missing from the service list gets no URI and is treated as paid.
                        _currentStoreUri = string.Empty;
                        IsGlobalFreeStore = false;
                    }
                    break;
            }

            // Load-Balancing 을 위한, 지정 URI가 있는지 체크
            if (!string.IsNullOrEmpty(FixedServerAddr))
                _currentStoreUri = FixedServerAddr;
        }

        /// <summary>
        /// 문자열 암호화
        /// </summary>
        /// <param name="inputString">입력 문자열</param>
        /// <returns>암호화된 문자열</returns>
        private string Encrypting(string inputString)
        {
            // Empty input and encryption errors both produce an empty string, so callers cannot
            // tell them apart from the result alone.
            string encryptedString = string.Empty;

            if (!string.IsNullOrEmpty(inputString))
            {
                try
                {
                     encryptedString = AStoreCryptoUtil.Encrypt(inputString);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                    encryptedString = string.Empty;
                }
            }

            return encryptedString;
        }

        /// <summary>
        /// 암호화된 문자열을 복호화
        /// </summary>
        /// <param name="encryptedString">암호화된 문자열</param>
        /// <returns>복호화된 문자열</returns>
        private string Decrypting(string encryptedString)
        {
            // As with Encrypting, empty input and decryption errors both give an empty string.
            string decryptedString = string.Empty;

            if (!string.IsNullOrEmpty(encryptedString))
            {
                try
                {
                     decryptedString = AStoreCryptoUtil.Decrypt(encryptedString);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                    decryptedString = string.Empty;
                }
            }

            return decryptedString;
        }

        #endregion
    }
}
