/*
 * Exposes a device phonebook store, either the phone's own contacts or one of three SIM
 * phonebooks, as a service over PhoneBookData. The constructor picks the store, builds a
 * PhonebookProfile (for SIM stores from an XML template that GetSimDeviceProfile fills from the
 * metadata parser) and registers one PhonebookDeviceDataStore. Reads go through GetItems and the
 * count methods, which depend on the service State, the storage location, the two-phone mode and
 * the shared _data snapshot that OnResponseAllSaved replaces after a save. Phone-store results get
 * their speed-dial shortcut slots rebuilt from the profile on each GetItems call.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using DeviceDataServiceLib;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Interface.Device;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Phone book device data store's service.
    /// </summary>
    public class PhonebookDeviceService : PimsDeviceServiceBase<PhoneBookData>
    {
        private const uint MAX_PHOTO_SIZE = 3600; //100*3*12
        public const string DISPLAY_NAME = "DISPLAY_NAME";
        public const string TEL_NUM = "TEL_NUM";
        public const string EMAIL_ADDR = "EMAIL_ADDR";
        public const string READING_FIRST_NAME = "READING_FIRST_NAME";
        public const string TEL_DIAL = "TEL_DIAL";
        /// <summary>
        /// Set only by the SIM constructor branches from the profile's FDN flag; the phone store
        /// leaves it false.
        /// </summary>
        public bool IsFDNEnabled = false;
        DeviceMetadatParser _metaDataParser;
        public override IPimsProfile PIMSProfile
        {
            get
            {
                return _pimsProfile;
            }
        }

        /// <summary>
        /// Phone storage shows the localized mobile label; SIM stores use DisplayName.
        /// </summary>
        public override string ToString()
        {
            if (_storageLocation == StorageLocationType.Phone)
            {
                return Locale.Resources.Res.MNU_Mobile;
            }
            else
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Passes a null device helper; the DATASTORE_PB branch reads deviceHelper.Device, so that
        /// store needs the other overload.
        /// </summary>
        public PhonebookDeviceService(IDeviceConnection deviceConnection,
            tagDATASTORE dataStore, OnStateChanged stateChanged, bool isSupportedDevice, DeviceMetadatParser parser)
            : this(null, deviceConnection, dataStore, stateChanged, isSupportedDevice, parser)
        {
        }

        /// <summary>
        /// Fragments spliced into _simPhonebookInf. GetSimDeviceProfile overwrites each field with
        /// its length token filled, so after the first call the token is gone and later calls reuse
        /// the first length.
        /// </summary>
        string _readingFirstName = "<ReadingFirstName Type=\"String\" CharSet=\"gsm7\" MaxLength=\"@ReadingFirstNameMaxLength\" />";
        string _displayName = "<DisplayName Type=\"String\" CharSet=\"gsm7\" MaxLength=\"@DisplayNameMaxLength\" />";
        string _email = "<Email Count=\"@EmailCount\"><EmailType Type=\"GENERAL_TYPE\" Value=\"1\"/><EmailAddr Type=\"String\" CharSet=\"gsm7\" MaxLength=\"@EmailAddrMaxLength\" /></Email>";

        string _simPhonebookInf =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""0.9"">
  <Phonebook>
    <GUITemplate value=""SIM""/>
    <DialChar value=""@DialChar""/>
    <MaxItemCount value=""@MaxItemCount"" />
    <FDN value=""@FDN"" />
   <Enums>
          <Enum value=""TEL_TYPE"" >
                <Element name=""Mobile.Private""/>
            </Enum>
    </Enums>
    <DataField>
      <Names>
        @ReadingFirstName
        @DisplayName
      </Names>
      <TelNumbers>
        <TelNumber Count=""@TelNumberCount"">
          <TelType Type=""TEL_TYPE"" Value=""1""/>
          <TelNum Type=""String"" CharSet=""gsm7"" MaxLength=""@TelNumMaxLength"" />
        </TelNumber>
      </TelNumbers>
        <TelNumber2 Count=""@TelNumber2Count""/>
        <TelNumber3 Count=""@TelNumber3Count""/>
      <Emails>
        @Email
      </Emails>
    </DataField>
  </Phonebook>
</SDP>
";

        public PhonebookDeviceService(IDeviceHelper deviceHelper, IDeviceConnection deviceConnection,
            tagDATASTORE dataStore, OnStateChanged stateChanged, bool isSupportedDevice, DeviceMetadatParser parser)
        {
            _deviceConnection = deviceConnection;
            _stateChanged = stateChanged;
            _isSupportDevice = isSupportedDevice;
            _privacyLockTyprForWidgets.Add(PrivacyLockType.NONE_PH);
            _metaDataParser = parser;
            // Without a connection, or for an unsupported device, the service keeps no profile and
            // no data store.
            if (deviceConnection == null || !_isSupportDevice)
            {
                return;
            }

            string deviceDataStoreName = "";
            string domain = "";
            tagDATATYPE type;
            // Each case sets the store name, domain and data type passed to the data store below;
            // an unknown store throws before anything is added.
            switch (dataStore)
            {
                case tagDATASTORE.DATASTORE_PB:
                    deviceDataStoreName = "Phonebook";
                    domain = "PHONEBOOK";
                    type = tagDATATYPE.DATATYPE_PB;
                    _simType = SIMType.None;
                    // The phone store loads its profiles through InitDeviceProfileInfo, then seeds
                    // the telephone and common type tables from the profile's GUI template.
                    InitDeviceProfileInfo("Phonebook");
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser, _simType, _deviceProfileForDevice, deviceHelper.Device, null);
                    var main = _pimsProfile as PhonebookProfile;
                    if (main != null)
                    {
                        TelNumbers.InitTypeDictionary(((_pimsProfile as PhonebookProfile).GuiTemplate));
                        CommonTypeElement.InitTypeDictionary(((_pimsProfile as PhonebookProfile).GuiTemplate));
                    }
                    break;
                // The three SIM cases share DATATYPE_SIMPB and differ only in names and SIM slot;
                // each builds the app profile from the generated template, reads the general
                // device profile separately and takes the FDN flag from the new profile.
                case tagDATASTORE.DATASTORE_SIMPB:
                    deviceDataStoreName = "SIMPhonebook";
                    domain = "SIM_PHONEBOOK";
                    type = tagDATATYPE.DATATYPE_SIMPB;
                    _storageLocation = StorageLocationType.SIM;
                    _simType = SIMType.SIM;
                    _deviceProfileForApp = GetSimDeviceProfile("SIM_PHONEBOOK", out _profileFilePath);
                    _deviceProfileForDevice = _deviceConnection.Parent.GetDeviceProfile("Device");
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser, _simType,_deviceProfileForDevice,null,null);
                    IsFDNEnabled = (_pimsProfile as PhonebookProfile).IsSIMFDNEnabled;
                    break;
                case tagDATASTORE.DATASTORE_SIMPB2:
                    deviceDataStoreName = "SIMPhonebook2";
                    domain = "SIM_PHONEBOOK2";
                    type = tagDATATYPE.DATATYPE_SIMPB;
                    _simType = SIMType.SIM2;
                    _storageLocation = StorageLocationType.SIM;
                    _deviceProfileForApp = GetSimDeviceProfile("SIM_PHONEBOOK2", out _profileFilePath);
                    _deviceProfileForDevice = _deviceConnection.Parent.GetDeviceProfile("Device");
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser, _simType,_deviceProfileForDevice,null,null);
                    IsFDNEnabled = (_pimsProfile as PhonebookProfile).IsSIMFDNEnabled;
                    break;
                case tagDATASTORE.DATASTORE_SIMPB3:
                    deviceDataStoreName = "SIMPhonebook3";
                    domain = "SIM_PHONEBOOK3";
                    type = tagDATATYPE.DATATYPE_SIMPB;
                    _simType = SIMType.SIM3;
                    _storageLocation = StorageLocationType.SIM;
                    _deviceProfileForApp = GetSimDeviceProfile("SIM_PHONEBOOK3", out _profileFilePath);
                    _deviceProfileForDevice = _deviceConnection.Parent.GetDeviceProfile("Device");
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser, _simType, _deviceProfileForDevice, null, null);
                    IsFDNEnabled = (_pimsProfile as PhonebookProfile).IsSIMFDNEnabled;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // Exactly one data store is registered for each service.
            PhonebookDeviceDataStore ds = new PhonebookDeviceDataStore(deviceHelper, deviceConnection, deviceDataStoreName, domain, dataStore, type, _storageLocation, _pimsProfile, _twoPhoneMode);
            _dataStores.Add(ds);
        }

        ~PhonebookDeviceService()
        {
            Log("");
            Dispose(false);
        }

        protected override void OnResponseReloadMetaDataInternal(bool isEnd)
        {
            if (_pimsProfile == null)
            {
                return;
            }
            var profile = _pimsProfile as PhonebookProfile;
            // A failed metadata load cancels every pending request with LoadingMetaDataFailed and
            // skips the base handling; only success reaches the base class.
            if (!profile.InitMetadata())
            {
                ServiceEventArgs e = new ServiceEventArgs();
                e.err = SerivceErrorReason.LoadingMetaDataFailed;
                CancelAllRequests(e);
                return;
            }
            else
            {
                base.OnResponseReloadMetaDataInternal(isEnd);
            }
        }

        protected override void OnResponseAllSaved(object sender, RunWorkerCompletedEventArgs e)
        {
            // The previous ProfileContent is captured before _data is replaced and copied onto the
            // saved result so it survives the swap; if e.Result is not PhoneBookData, _data
            // becomes null and the content is dropped.
            var profileContent = _data != null && !string.IsNullOrEmpty(_data.ProfileContent) ?
                                _data.ProfileContent : string.Empty;
            _data = e.Result as PhoneBookData;
            if (_data != null)
            {
                _data.ProfileContent = profileContent;
            }
        }

        /// <summary>
        /// Fills _simPhonebookInf from parser metadata for appName and parses it with the device's
        /// profile path for that application. Returns null, with path null, when the parser reports
        /// a max count of 0, and null when the device has no profile path.
        /// </summary>
        private IDeviceProfile GetSimDeviceProfile(string appName, out string path)
        {
            OBRARENLogger.Log("");
            var parent = _deviceConnection.Parent;
            IDeviceProfile phonebookProfileForApp = parent.GetDeviceProfile("Phonebook");
            // Default dial characters, replaced by the phone profile's field value when that field
            // exists.
            string dialChar = "pPwW+*#";
            if (phonebookProfileForApp != null)
            {
                DataFieldInfo dialCharFieldInfo = phonebookProfileForApp.GetFieldInfo(327693);
                if (dialCharFieldInfo != null)
                {
                    dialChar = dialCharFieldInfo.value;
                }
            }

            StringBuilder sb = new StringBuilder(_simPhonebookInf);
            sb.Replace("@DialChar", dialChar);

            var prop = _metaDataParser.GetProperty(appName, DISPLAY_NAME);
            if (prop == null)
            {
                // StringBuilder.Replace with null removes the token, so the name element is left
                // out of the profile.
                sb.Replace("@DisplayName", null);
            }
            else
            {
                _displayName = _displayName.Replace("@DisplayNameMaxLength", prop.MaxSize.ToString());
                sb.Replace("@DisplayName", _displayName);
            }

            prop = _metaDataParser.GetProperty(appName, READING_FIRST_NAME);
            if (prop == null)
            {
                sb.Replace("@ReadingFirstName", null);
            }
            else
            {
                _readingFirstName = _readingFirstName.Replace("@ReadingFirstNameMaxLength", prop.MaxSize.ToString());
                sb.Replace("@ReadingFirstName", _readingFirstName);
            }

            // Without TEL_NUM metadata the four telephone tokens stay unreplaced.
            prop = _metaDataParser.GetProperty(appName, TEL_NUM);//type mapping, should be the same with dataparser
            if (prop != null)
            {
                sb.Replace("@TelNumMaxLength", prop.MaxSize.ToString());
                sb.Replace("@TelNumberCount", prop.GetPropertyValueInt("MaxCntTelNum").ToString());
                sb.Replace("@TelNumber2Count", prop.GetPropertyValueInt("MaxCntOfANR").ToString());
                sb.Replace("@TelNumber3Count", prop.GetPropertyValueInt("MaxCntOfANRB").ToString());
            }

            prop = _metaDataParser.GetProperty(appName, EMAIL_ADDR);
            // Email is left out when there is no metadata, MaxSize is 0xFFFF, or the email count
            // is 0. Example: MaxSize 40 and MaxCntOfEmail 2 give Count="2" and MaxLength="40".
            if (prop == null || prop.MaxSize == 0xFFFF || prop.GetPropertyValueInt("MaxCntOfEmail") == 0)
            {
                sb.Replace("@Email", null);
            }
            else
            {
                _email = _email.Replace("@EmailAddrMaxLength", prop.MaxSize.ToString())
                    .Replace("@EmailCount", Math.Max(prop.GetPropertyValueInt("MaxCntOfEmail"), 1).ToString());
                sb.Replace("@Email", _email);
            }

            // Returning here leaves @MaxItemCount and @FDN unreplaced in the stored template text.
            int maxCount = _metaDataParser.GetMaxCount(appName);
            if (maxCount == 0)
            {
                path = null;
                _simPhonebookInf = sb.ToString();
                return null;
            }

            // Counts above 1000 are logged and clamped; a reported 1500 becomes a MaxItemCount of
            // 1000.
            if (maxCount > 1000)
            {
                Log(string.Format("MaxMem({0}) is invalid, so changed to 1000.", maxCount));
                maxCount = 1000;
            }

            sb.Replace("@MaxItemCount", maxCount.ToString());

            prop = _metaDataParser.GetProperty(appName, "FDN");
            // FDN becomes true whenever the parser has an FDN property, whatever its value.
            sb.Replace("@FDN", prop == null ? "false" : "true");

            _simPhonebookInf = sb.ToString();
            path = parent.GetDeviceProfilePath(appName, false);
            if (path == null)
            {
                return null;
            }
            return PimsProfile.CreateDeviceProfileFromString(_simPhonebookInf, path);
        }

        /// <summary>
        /// A missing app profile counts as group-capable; otherwise groups are supported only when
        /// field 327771 exists.
        /// </summary>
        public static bool CheckGroupSupport(IService service)
        {
            if (service.DeviceProfileForApp == null)
            {
                return true;
            }
            return (service.DeviceProfileForApp.GetFieldInfo(327771) != null);
        }

        /// <summary>
        /// Returns that same field's value as an int, or -1 when the profile or field is missing or
        /// the value does not parse.
        /// </summary>
        public static int GetGroupMaxCount(IService service)
        {
            if (service.DeviceProfileForApp == null)
            {
                return -1;
            }
            DataFieldInfo fieldInfo = service.DeviceProfileForApp.GetFieldInfo(327771);
            if (fieldInfo == null)
            {
                return -1;
            }
            try
            {
                int total = int.Parse(fieldInfo.value);
                return total;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Only Loaded and Saved return data, after re-initializing metadata. SIM stores return the
        /// clone unfiltered; the phone store filters by two-phone mode and then fills shortcut
        /// slots.
        /// </summary>
        public override object GetItems()
        {
            switch (State)
            {
                case ServiceState.Loaded:
                case ServiceState.Saved:
                    PhoneBookData pbData = _data;
                    if (_pimsProfile != null && (_pimsProfile is PhonebookProfile))
                    {
                        (_pimsProfile as PhonebookProfile).InitMetadata();
                    }
                    if (_storageLocation == StorageLocationType.SIM)
                    {
                        return pbData.Clone();
                    }
                    switch (this._twoPhoneMode)
                    {
                        case TwoPhoneModeType.None:
                            return SetItemShortcut(pbData.Clone() as PhoneBookData);
                        case TwoPhoneModeType.Home:
                            return SetItemShortcut(pbData.GetFilteredClone("home") as PhoneBookData);
                        case TwoPhoneModeType.Business:
                        // Business and any unrecognized mode both return the business-filtered
                        // clone.
                        default:
                            return SetItemShortcut(pbData.GetFilteredClone("business") as PhoneBookData);
                    }

                case ServiceState.Saving: //now saving
                default:
                    Log("State is invalid.");
                    // While saving or in any other state, async OBEX devices get the live _data
                    // reference rather than a clone; others get null.
                    if (IsSupportAsyncObex)
                    {
                        return _data; // async obex.
                    }
                    return null;
            }
        }

        /// <summary>
        /// Counts follow GetItems: missing or empty data gives 0, SIM and mode None count every
        /// item, and Home or Business go through GetSpecificModeItemCount, which never returns
        /// below 100.
        /// </summary>
        public override int GetItemCount()
        {
            PhoneBookData pbData = _data;
            if (pbData == null || pbData.IsEmpty)
            {
                return 0;
            }
            if (_storageLocation == StorageLocationType.SIM)
            {
                return pbData.dataList.Count();
            }

            switch (this._twoPhoneMode)
            {
                case TwoPhoneModeType.None:
                    return pbData.dataList.Count();
                case TwoPhoneModeType.Home:
                    return GetSpecificModeItemCount("home");
                case TwoPhoneModeType.Business:
                    return GetSpecificModeItemCount("business");
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Reports the count for the mode not currently active. With two-phone support but no
        /// two-phone service, or with mode None, it returns 100; without support it returns 0.
        /// </summary>
        public override int GetOtherModeItemCount()
        {
            PhoneBookData pbData = _data;
            if (pbData == null || pbData.IsEmpty)
            {
                return 0;
            }
            if (_twoPhoneSupport)
            {
                if (_twoPhoneService)
                {
                    switch (this._twoPhoneMode)
                    {
                        case TwoPhoneModeType.None:
                            break;
                        case TwoPhoneModeType.Home:
                            return GetSpecificModeItemCount("business");
                        case TwoPhoneModeType.Business:
                            return GetSpecificModeItemCount("home");
                    }
                }
                return 100;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Only null data returns 0 here; empty data still goes on to the profile lookups.
        /// </summary>
        public override int GetOtherModeGroupItemCount()
        {
            PhoneBookData pbData = _data;
            if (pbData == null)
            {
                return 0;
            }
            if (_twoPhoneSupport)
            {
                DataFieldInfo fieldInfo = null;
                if (_twoPhoneService)
                {
                    switch (this._twoPhoneMode)
                    {
                        case TwoPhoneModeType.Home:
                            return GetSpecificModeGroupItemCount("business");
                        case TwoPhoneModeType.Business:
                            return GetSpecificModeGroupItemCount("home");
                        default:
                            // int.Parse here and below is unguarded, so a non-numeric field or
                            // model value throws FormatException.
                            fieldInfo = _deviceProfileForApp.GetFieldInfo(327695);
                            if (fieldInfo != null && !string.IsNullOrEmpty(fieldInfo.value))
                                return int.Parse(fieldInfo.value);
                            return PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;
                    }
                }
                fieldInfo = _deviceProfileForApp.GetFieldInfo(327695);
                if (fieldInfo != null)
                {
                    if (!string.IsNullOrEmpty(fieldInfo.value))
                        return int.Parse(fieldInfo.value);
                    else
                    {
                        // A field that exists but is empty falls back to the model database's
                        // default business group ID.
                        string value = _deviceConnection.Parent.GetModelDBProperty("Phonebook.BizDefaultGroupID");
                        if (!string.IsNullOrEmpty(value))
                            return int.Parse(value);
                    }
                }
                return PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 100 without counting when there are at most 100 items; otherwise counts items in
        /// the given mode, never below 100. Example: 250 items with 40 in "home" give 100; with 180
        /// in "home" they give 180.
        /// </summary>
        private int GetSpecificModeItemCount(string modeStr)
        {
            PhoneBookData pbData = _data;
            if (pbData == null || pbData.dataList.Count() <= 100)
            {
                return 100;
            }
            else
            {
                int count = 0;
                foreach (var item in pbData.dataList)
                {
                    if (item.TwophoneMode == modeStr)
                        count++;
                }
                return Math.Max(count, 100);
            }
        }

        private int GetSpecificModeGroupItemCount(string modeStr)
        {
            // The floor comes from field 327695 when it has a value, else from
            // TwoPhoneMode_OtherLeastNumber; a non-numeric value makes int.Parse throw.
            DataFieldInfo fieldInfo = _deviceProfileForApp.GetFieldInfo(327695);
            int otherLeastGroupNumber = (fieldInfo == null || string.IsNullOrEmpty(fieldInfo.value)) ?
                PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber : int.Parse(fieldInfo.value);
            PhoneBookData pbData = _data;
            if (pbData == null || pbData.groupList.Count() < otherLeastGroupNumber)
            {
                return otherLeastGroupNumber;
            }
            else
            {
                // Example with a floor of 5 and 8 groups: 4 "home" groups count 4 plus 1 = 5,
                // giving 5; 2 "business" groups give max(2, 5) = 5.
                int count = 0;
                foreach (var item in pbData.groupList)
                {
                    if (item.TwoPhoneMode == modeStr)
                        count++;
                }
                if (modeStr == "home")
                    count++;
                return Math.Max(count, otherLeastGroupNumber); // additional 1 is for the home two group(T9, no owner) on the device.
            }
        }

        /// <summary>
        /// Rebuilds data.ShortcutList in place and returns the same object: empty slots first, then
        /// one entry for each speed-dial number found on the contacts.
        /// </summary>
        private PhoneBookData SetItemShortcut(PhoneBookData data)
        {
            PhonebookProfile phonebookProfile = null;
            try
            {
                phonebookProfile = _pimsProfile as PhonebookProfile;
            }
            catch
            {
                return data;
            }
            // Without a PhonebookProfile or speed-dial support the data is returned untouched.
            if (phonebookProfile == null || !phonebookProfile.IsSpeedDialSupport)
            {
                return data;
            }
            pbComboItems comboItems = phonebookProfile.GetTelComboItems();
            Kies.Common.DeviceServiceLib.DeviceDataService.Data.ShortcutItem newItem = null;
            int minCount = 0;
            int maxCount = 0;
            minCount = phonebookProfile.SpeedDialMinCnt;
            // The loop includes maxCount, so slots run from SpeedDialMinCnt to SpeedDialMaxCnt -
            // 1. Example: min 1 and max count 10 give nine slots labelled "001" through "009".
            maxCount = phonebookProfile.SpeedDialMaxCnt - 1;
            // Only Clear is guarded; the Add calls below need ShortcutList to be non-null.
            if (data.ShortcutList != null && data.ShortcutList.Count > 0)
            {
                data.ShortcutList.Clear();
            }
            for (int i = minCount; i <= maxCount; ++i)
            {
                newItem = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.ShortcutItem(comboItems);
                newItem.StrIndex = string.Format("{0:000}", i);
                newItem.StartNumber = minCount;
                data.ShortcutList.Add(newItem);
            }
            foreach (PhonebookItem pbItem in data.dataList)
            {
                newItem = null;
                int index = -1;
                for (int i = 0; i < pbItem.TelNum.Count; ++i)
                {
                    // Only numbers with a value and a non-negative TelShortCut take a slot.
                    if (!string.IsNullOrEmpty(pbItem.TelNum[i].Value) &&
                        pbItem.TelNum[i].TelShortCut >= 0)
                    {
                        newItem = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.ShortcutItem(pbItem, i, comboItems);
                        // The slot index is shortcut number minus minCount. An index below zero
                        // or past the last slot is skipped. When two numbers share a slot, the
                        // last one wins.
                        index = newItem.ShortcutNumber - minCount;
                        if (index >= 0 && index < data.ShortcutList.Count)
                        {
                            // The new entry keeps the label of the empty slot it replaces, so
                            // labels stay in order.
                            newItem.StrIndex = data.ShortcutList[index].StrIndex;
                            newItem.StartNumber = minCount;
                            data.ShortcutList[index] = newItem;
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// A user cancel cancels every pending request with reason User.
        /// </summary>
        public override void RequestCancelData()
        {
            ServiceEventArgs e = new ServiceEventArgs();
            e.err = SerivceErrorReason.User;
            CancelAllRequests(e);
        }
    }
}
