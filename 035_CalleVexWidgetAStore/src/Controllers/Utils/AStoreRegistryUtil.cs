using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    /// <summary>
    /// AStore Widget 의 Registry 접근을 처리하는 클래스.
    /// </summary>
    internal sealed class AStoreRegistryUtil
    {
        /// <summary>
        /// Names of values stored under the add-on's own registry key. Changing a name makes values
        /// already saved under the old name unreadable.
        /// </summary>
        private const string _KEYSTRING_SERVERADDRESS = "FixedServerAddr";
        private const string _KEYSTRING_ISGLOBALFREE = "IsGlobalFree";
        private const string _KEYSTRING_ISLOGGING = "IsLogging";
        private const string _KEYSTRING_ISTESTING = "IsTesting";
        private const string _KEYSTRING_ISPAYMENTTESTING = "IsPaymentTesting";

        private const string _KEYSTRING_ASTOREMCC = "AStoreGALSAREN";
        private const string _KEYSTRING_EMAIL = "EmailAddr";
        /// <summary>
        /// The password is stored under this name as a Base64 string protected by DPAPI for the
        /// current user, so another Windows account cannot read it back.
        /// </summary>
        private const string _KEYSTRING_PASSWORD = "ALP";

        private const string _KEYSTRING_DISCLAIMERCHECKEDSTORES = "DisclaimerCheckedStores";
        
        private const string _KEYSTRING_LOCALVERSION = "LocalVer";
        /// <summary>
        /// Region, Language and LocalVer are read from the host app's key, which this class opens
        /// read-only and never writes.
        /// </summary>
        private const string _KEYSTRING_KIESREGION = "Region";
        private const string _KEYSTRING_KIESLANGUAGE = "Language";
     
        /// <summary>
        /// These three names live under the Java preferences key that this class opens and also
        /// writes.
        /// </summary>
        private const string _KEYSTRING_NATION = "nation";
        private const string _KEYSTRING_TYPE = "type";
        private const string _KEYSTRING_ID = "id";

        private RegistryKey _astoreRegKey;
        private RegistryKey _kiesRegKey;
        private RegistryKey _marketingWebRegKey;

        /// <summary>
        /// FixedServerAddr 값
        /// </summary>
        public string ServerAddr
        {
            get
            {
                return GetRegValueString(_astoreRegKey, _KEYSTRING_SERVERADDRESS, string.Empty);
            }
        }
        
        /// <summary>
        /// IsGlobalFree 값
        /// </summary>
        public bool? IsGlobalFree
        {
            get
            {
                // Returns null when the value is missing, empty or not a valid "True"/"False"
                // string, so callers can tell "not set" apart from false.
                return GetRegValueBool(_astoreRegKey, _KEYSTRING_ISGLOBALFREE, null);
            }
        }

        /// <summary>
        /// IsLogging 값
        /// </summary>
        public bool IsLogging
        {
            get
            {
                return GetRegValueBool(_astoreRegKey, _KEYSTRING_ISLOGGING, false);
            }
        }

        /// <summary>
        /// IsTesting 값
        /// </summary>
        public bool IsTesting
        {
            get
            {
                return GetRegValueBool(_astoreRegKey, _KEYSTRING_ISTESTING, false);
            }
        }

        /// <summary>
        /// IsPaymentTesting 값
        /// </summary>
        public bool IsPaymentTesting
        {
            get
            {
                return GetRegValueBool(_astoreRegKey, _KEYSTRING_ISPAYMENTTESTING, false);
            }
        }

        /// <summary>
        /// AStoreGALSAREN 값
        /// Kies Region 정보를 한번만 변환해서 사용하기 때문에 캐싱 사용
        /// </summary>
        public string AStoreGALSAREN
        {
            get
            {
                // On first read with no stored GALSAREN, the value is derived from the host Region, or
                // set to "222" when there is no Region. It is then written back so later reads
                // skip the conversion.
                string aStoreGALSAREN = GetRegValueString(_astoreRegKey, _KEYSTRING_ASTOREMCC, string.Empty);

                /// 별도의 AStoreGALSAREN 값이 존재하지 않을 경우 Kies Region 값을 참조
                if(string.IsNullOrEmpty(aStoreGALSAREN))
                {
                    string kiesRegion = GetRegValueString(_kiesRegKey, _KEYSTRING_KIESREGION, string.Empty);
                    if (string.IsNullOrEmpty(kiesRegion))
                    {
                        // Fallback GALSAREN used when neither AStoreGALSAREN nor the host Region is present.
                        aStoreGALSAREN = "222";
                    }
                    else
                    {
                        aStoreGALSAREN = KiesRegionToAStoreGALSAREN(kiesRegion);
                    }

                    /// Registry 에 최초 값 설정
                    SetRegValueString(_astoreRegKey, _KEYSTRING_ASTOREMCC, aStoreGALSAREN);
                }

                return aStoreGALSAREN;
            }
            set
            {
                SetRegValueString(_astoreRegKey, _KEYSTRING_ASTOREMCC, value);
            }
        }

        /// <summary>
        /// Login 할 User 의 Email 주소
        /// </summary>
        public string UserEmail
        {
            get
            {
                return GetRegValueString(_astoreRegKey, _KEYSTRING_EMAIL, string.Empty);
            }
            set
            {
                SetRegValueString(_astoreRegKey, _KEYSTRING_EMAIL, value);
            }
        }

        /// <summary>
        /// Login 할 User 의 Password (ALP)
        /// </summary>
        public string UserPassword
        {
            get
            {
                // A stored value that fails Base64 decoding or DPAPI unprotect is treated as plain
                // text, so it is returned as is and rewritten in protected form.
                string stored = GetRegValueString(_astoreRegKey, _KEYSTRING_PASSWORD, string.Empty);
                // An empty stored value means no saved password. It is returned without trying to
                // decrypt it.
                if (string.IsNullOrEmpty(stored))
                {
                    return stored;
                }

                string password;
                if (TryUnprotectPassword(stored, out password))
                {
                    return password;
                }

                /// 이전 형식으로 저장된 값은 보호된 형식으로 다시 저장
                SetRegValueString(_astoreRegKey, _KEYSTRING_PASSWORD, ProtectPassword(stored));
                // Returns the plain value read this time; the next read finds the protected form.
                return stored;
            }
            set
            {
                // Null or empty values are stored unchanged, without protection.
                SetRegValueString(_astoreRegKey, _KEYSTRING_PASSWORD, ProtectPassword(value));
            }
        }

        /// <summary>
        /// Disclaimer 를 이미 확인했기 때문에 Disclaimer 화면을 띄우지 않아도 되는 Store ID 목록
        /// "," 로 구분되어진 Store ID(AStoreNationCode) 목록 사용.
        /// </summary>
        public string DisclaimerCheckedStores
        {
            get
            {
                // Comma-separated store IDs, for example "A,B". A store listed here skips the
                // disclaimer screen.
                return GetRegValueString(_astoreRegKey, _KEYSTRING_DISCLAIMERCHECKEDSTORES, string.Empty);
            }
            set
            {
                SetRegValueString(_astoreRegKey, _KEYSTRING_DISCLAIMERCHECKEDSTORES, value);
            }
        }

        /// <summary>
        /// Kies 설치 폴더의 Thunder Version
        /// </summary>
        public string KiesLocalVersion
        {
            get
            {
                // Falls back to "0.0.1" when the host key or the value is missing.
                return GetRegValueString(_kiesRegKey, _KEYSTRING_LOCALVERSION, "0.0.1");
            }
        }

        /// <summary>
        /// Kies Language 값
        /// </summary>
        public string KiesLanguage
        {
            get
            {
                return GetRegValueString(_kiesRegKey, _KEYSTRING_KIESLANGUAGE, string.Empty);
            }
        }

        /// <summary>
        /// Marketing Web 에서 사용하고 있는 Nation 값
        /// </summary>
        public string MarketingWebNation
        {
            get
            {
                return GetRegValueString(_marketingWebRegKey, _KEYSTRING_NATION, string.Empty);
            }
            set
            {
                SetRegValueString(_marketingWebRegKey, _KEYSTRING_NATION, value);
            }
        }

        /// <summary>
        /// Marketing Web 에서 사용하고 있는 Type 값
        /// </summary>
        public string MarketingWebType
        {
            get
            {
                return GetRegValueString(_marketingWebRegKey, _KEYSTRING_TYPE, string.Empty);
            }
            set
            {
                SetRegValueString(_marketingWebRegKey, _KEYSTRING_TYPE, value);
            }
        }

        /// <summary>
        /// Marketing Web 에서 사용하고 있는 ID 값
        /// </summary>
        public string MerketingWebID
        {
            get
            {
                return GetRegValueString(_marketingWebRegKey, _KEYSTRING_ID, string.Empty);
            }
            set
            {
                SetRegValueString(_marketingWebRegKey, _KEYSTRING_ID, value);
            }
        }

        public AStoreRegistryUtil()
        {
            // Opened read-only and may be null when the host app is not installed. The getters
            // then return their defaults because they catch the resulting exception.
            _kiesRegKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies");
            // Opened writable so the setters can save values, and created when it does not exist
            // yet.
            _astoreRegKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.AStore.AStoreWidget", true);
            if (null == _astoreRegKey)
            {
                _astoreRegKey = Registry.CurrentUser.CreateSubKey("Software\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.AStore.AStoreWidget");
            }

            // Also opened writable and created on demand, for the same reason as the add-on key.
            _marketingWebRegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\JavaSoft\\Prefs\\appket\\ms", true);
            if (null == _marketingWebRegKey)
            {
                _marketingWebRegKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\JavaSoft\\Prefs\\appket\\ms");
            }

            AStoreLogger.Information("AStoreRegistryUtil is created");
        }

        /// <summary>
        /// The finalizer is the only place these keys are closed, so they stay open until garbage
        /// collection runs.
        /// </summary>
        ~AStoreRegistryUtil()
        {
            if (null != _kiesRegKey)
            {
                _kiesRegKey.Close();
                _kiesRegKey = null;
            }

            if (null != _astoreRegKey)
            {
                _astoreRegKey.Close();
                _astoreRegKey = null;
            }

            if (null != _marketingWebRegKey)
            {
                _marketingWebRegKey.Close();
                _marketingWebRegKey = null;
            }

            AStoreLogger.Information("AStoreRegistryUtil is destroyed");
        }

        /// <summary>
        /// Kies Region 값을 AStoreGALSAREN 로 변환하는 함수
        /// </summary>
        /// <returns>AStoreGALSAREN 값</returns>
        private string KiesRegionToAStoreGALSAREN(string kiesRegion)
        {
            // Two steps: host region code to store nation code, then nation code to GALSAREN.
            string nationCode = GalsarenConverter.KiesRegionCodeToAStoreNationCode(kiesRegion);

            return GalsarenConverter.AStoreNationCodeToGALSAREN(nationCode);
        }

        /// <summary>
        /// Password 를 현재 사용자 범위의 DPAPI 로 보호하여 Base64 문자열로 변환
        /// </summary>
        private static string ProtectPassword(string password)
        {
            // Null or empty input is returned unchanged so that "no password" stays empty in the
            // registry.
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }

            // CurrentUser scope ties the protected bytes to this Windows account. The same data
            // cannot be unprotected under another account.
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// 보호된 Password 문자열을 원래 값으로 복원
        /// </summary>
        private static bool TryUnprotectPassword(string stored, out string password)
        {
            // Only format and crypto failures are caught. They mark the value as not protected,
            // and any other exception reaches the caller.
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                password = Encoding.UTF8.GetString(data);
                return true;
            }
            catch (FormatException)
            {
            }
            catch (CryptographicException)
            {
            }

            password = null;
            return false;
        }

        /// <summary>
        /// Registry 에서 string type 의 값을 가져옴
        /// </summary>
        /// <param name="regKey"> Registry Key </param>
        /// <param name="regName"> Registry Name </param>
        /// <param name="defaultValue"> Registry Value for default </param>
        /// <returns> If registry doesn't exist, return 'defaultValue' </returns>
        private string GetRegValueString(RegistryKey regKey, string regName, string defaultValue)
        {
            string retVal = defaultValue;
            try
            {
                // A value of another registry kind, such as DWORD, becomes null through "as
                // string", not the default.
                retVal = regKey.GetValue(regName, defaultValue) as string;
            }
            catch
            {
                retVal = defaultValue;
            }

            return retVal;
        }

        /// <summary>
        /// Registry 에 string type 의 값을 설정함
        /// </summary>
        /// <param name="regKey"> Registry Key </param>
        /// <param name="regName"> Registry Name </param>
        /// <param name="regValue"> Registry Value </param>
        private void SetRegValueString(RegistryKey regKey, string regName, string regValue)
        {
            try
            {
                // Write failures are swallowed, so a setter can silently leave the old value in
                // place.
                regKey.SetValue(regName, regValue, RegistryValueKind.String);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Registry 에서 bool type 의 값을 가져옴
        /// </summary>
        /// <param name="regKey"> Registry Key </param>
        /// <param name="regName"> Registry Name </param>
        /// <param name="defaultValue"> Registry Value for default </param>
        /// <returns> If registry doesn't exist, return 'defaultValue' </returns>
        private bool GetRegValueBool(RegistryKey regKey, string regName, bool defaultValue)
        {
            bool retVal = defaultValue;
            try
            {
                // The flags are stored as strings. Convert.ToBoolean accepts "True"/"False" in any
                // case, and any other text throws, which is caught and becomes the default.
                string tmep = regKey.GetValue(regName, string.Empty) as string;
                if (string.IsNullOrEmpty(tmep))
                {
                    retVal = defaultValue;
                }
                else
                {
                    retVal = Convert.ToBoolean(tmep);
                }
            }
            catch
            {
                retVal = defaultValue;
            }

            return retVal;
        }

        /// <summary>
        /// Registry 에서 bool type 의 값을 가져옴, nullable
        /// </summary>
        /// <param name="regKey"> Registry Key </param>
        /// <param name="regName"> Registry Name </param>
        /// <param name="defaultValue"> Registry Value for default </param>
        /// <returns> If registry doesn't exist, return 'defaultValue' </returns>
        private bool? GetRegValueBool(RegistryKey regKey, string regName, bool? defaultValue)
        {
            bool? retVal = defaultValue;
            try
            {
                string tmep = regKey.GetValue(regName, string.Empty) as string;
                if (string.IsNullOrEmpty(tmep))
                {
                    retVal = defaultValue;
                }
                else
                {
                    retVal = Convert.ToBoolean(tmep);
                }
            }
            catch
            {
                retVal = defaultValue;
            }

            return retVal;
        }
    }
}
