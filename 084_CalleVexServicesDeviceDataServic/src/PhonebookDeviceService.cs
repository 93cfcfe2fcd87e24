/*
 * Serves phonebook data from a connected handset to the PIMS layer, either from the phone's own
 * phonebook or from one of two SIM phonebook stores, chosen by the data store passed to the
 * constructor. The constructor builds a PhonebookProfile for that store. For SIM stores it first
 * fills an XML template with limits from the device metadata parser, writes the result to an XML
 * file in the app data folder and loads that file back as the profile. It then registers one
 * PhonebookDeviceDataStore, and saved results arrive through OnResponseAllSaved, which replaces
 * the cached _data. GetItems and the count methods read that cache and, in two-phone mode, keep
 * only the Home or Business part of it, with group counts floored by the profile's default
 * business group index.
 */
using DeviceDataServiceLib;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;
using CalleVex.Services.FileServiceImpl;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// DeviceDataService interface class for PIMS serivice
    /// </summary>
    public class PhonebookDeviceService : PimsDeviceServiceBase<PhoneBookData>
    {
        private const uint MAX_PHOTO_SIZE = 3600; // default photo size of PB (bytes)
        /// <summary>
        /// Properties in metadata
        /// </summary>
        public const string DISPLAY_NAME = "DISPLAY_NAME";
        /// <summary>
        /// These names are the property keys that GetSimDeviceProfile passes to parser.GetProperty
        /// along with the SIM app name; a null result drops the name fields and zeros the email
        /// fields of the SIM profile.
        /// </summary>
        public const string TEL_NUM = "TEL_NUM";
        public const string EMAIL_ADDR = "EMAIL_ADDR";
        public const string READING_FIRST_NAME = "READING_FIRST_NAME";
        public const string TEL_DIAL = "TEL_DIAL";

        /// <summary>
        /// Which phonebook this service serves; it is set once in the constructor and handed on to
        /// the data store.
        /// </summary>
        private tagDATASTORE _dataStore;

        /// <summary>
        /// Set only by the two SIM branches of the constructor, from the SIM profile's FDN flag;
        /// the phone phonebook branch leaves it at its default.
        /// </summary>
        public bool IsFDNEnabled;

        #region WM Support shortcut
        /// <summary>
        /// check whether WM is support shortcut..
        /// <seealso cref="WMShortcutMinValue"/>
        /// <seealso cref="WMShortcutMaxValue"/>
        /// <seealso cref="WMShortcutLimit"/>
        /// </summary>
        public bool GetWMShortcutSupport { get; set; }
        /// <summary>
        /// get WM shortcutings minimum value
        /// </summary>
        public int WMShortcutMinValue { get; set; }
        /// <summary>
        /// get WM shortcutings maximum value
        /// </summary>
        public int WMShortcutMaxValue { get; set; }
        /// <summary>
        /// get WM shortcutings invalid values
        /// </summary>
        public String WMShortcutLimit { get; set; }
        #endregion WM Support shortcut

        public override IPimsProfile PIMSProfile
        {
            // The constructor leaves this unset when the connection is null, the device isn't
            // supported, or the PhonebookProfile constructor throws in the phone phonebook branch.
            get { return _pimsProfile; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceConnection">Device connection</param>
        /// <param name="stateChanged">Event handler for service state change events</param>
        /// <param name="isSupportedDevice">Model is in the supported list</param>
        public PhonebookDeviceService(IDeviceConnection deviceConnection, OnStateChanged stateChanged, bool isSupportedDevice)
            : this(deviceConnection, tagDATASTORE.DATA_STORE_PHONEBOOK, stateChanged, isSupportedDevice, null)
        {
            Log("");
        }

        /// <summary>
        /// Name field fragments. GetSimDeviceProfile fills their MaxLength token and inserts them
        /// into the template, or leaves them out when the metadata has no such property.
        /// </summary>
        private String _readingFirstName = @"<ReadingFirstName Type=""String"" CharSet=""Unicode"" MaxLength=""@ReadingFirstNameMaxLength"" />";
        private String _displayName = @"<DisplayName Type=""String"" CharSet=""Unicode"" MaxLength=""@DisplayNameMaxLength"" />";
        /// <summary>
        /// XML template for the SIM phonebook profile; every @-prefixed token is replaced in
        /// GetSimDeviceProfile. The field itself is rewritten, so once it is filled the tokens no
        /// longer exist for later calls on the same instance.
        /// </summary>
        private String _simPhonebookInf = @"<?xml version=""1.0"" encoding=""utf-8""?>
<SDP version=""0.9"">
  <Phonebook>
    <GUITemplate value=""SIM""/>
    <DialChar value=""@DialChar""/>
    <MaxItemCount value=""@MaxItemCount"" />
    <FDN value=""@FDN"" />
    <DataField>
      <Names>
        @ReadingFirstName
        @DisplayName
      </Names>
      <TelNumbers>
        <TelNumber Count=""@TelNumberCount"">
          <TelType Type=""TEL_TYPE"" Value=""1""/>
          <TelNum Type=""String"" CharSet=""Unicode"" MaxLength=""@TelNumMaxLength"" />
        </TelNumber>        
      </TelNumbers>
        <TelNumber2 Count=""@TelNumber2Count""/>
        <TelNumber3 Count=""@TelNumber3Count""/>
      <Emails>
        <Email Count=""@EmailCount"">
          <EmailType Type=""GENERAL_TYPE"" Value=""1""/>
          <EmailAddr Type=""String"" CharSet=""Unicode"" MaxLength=""@EmailAddrMaxLength"" />
        </Email>
      </Emails>
    </DataField>
  </Phonebook>
</SDP>
";

        /// <summary>
        /// Folder under the user's Templates special folder. The constructor creates it when it
        /// doesn't exist, whether or not the device is supported.
        /// </summary>
        private string _tempDeviceImagePath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath;
        /// <summary>
        /// Full constructor; the short one calls it with the phone phonebook store and no parser. A
        /// parser is created when none is given, and all profile and data store work runs only with
        /// a connection on a supported device, so otherwise no data store is added.
        /// </summary>
        public PhonebookDeviceService(IDeviceConnection deviceConnection, tagDATASTORE dataStore, OnStateChanged stateChanged, bool isSupportedDevice, DeviceMetadatParser parser)
        {
            _isSupportDevice = isSupportedDevice;
            _dataStore = dataStore;
            _deviceConnection = deviceConnection;
            // Registers the phonebook widget type in the privacy lock widget list.
            _privacyLockTyprForWidgets.Add(PrivacyWidgetType.PRIVACY_PHONEBOOK);

            // Used only by the SIM branches, where GetSimDeviceProfile reads the phone phonebook
            // profile through it to get the dial characters.
            ProfileAccessor pa = new ProfileAccessor(deviceConnection);

            if (parser == null)
            {
                parser = new DeviceMetadatParser(deviceConnection.DeviceConnectionID);
            }

            if (deviceConnection != null && _isSupportDevice)
            {
                // Resolved from the ServiceManager before the store is chosen, so it is set for
                // every supported store.
                _deviceDataService = ServiceManager.Resolve<IDeviceDataService>();

                string objID = "";
                string appName = "";
                tagDATATYPE dataType;

                // Each supported store sets the object ID, app name and data type that the data
                // store is created with; any other store value throws InvalidOperationException.
                if (dataStore == tagDATASTORE.DATA_STORE_PHONEBOOK)
                {
                    objID = "Phonebook";
                    appName = "PHONEBOOK";
                    dataType = tagDATATYPE.DATA_TYPE_PB;

                    InitDeviceProfileInfo("Phonebook");
                    // A PhonebookProfile constructor that throws is only logged, and the null
                    // check below then skips the shortcut settings.
                    try
                    {
                        _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser);
                    }
                    catch (Exception ee)
                    {
                        Log("PhonebookProfile constructor" + ee.ToString());
                    }

                    if (_pimsProfile != null)
                    {
                        GetWMShortcutSupport = (_pimsProfile as PhonebookProfile).IsWMSupportShortCut;
                        // Min, max and invalid-value shortcut settings are copied only when the
                        // profile reports shortcut support; otherwise they keep their defaults.
                        if (GetWMShortcutSupport)
                        {
                            WMShortcutLimit = (_pimsProfile as PhonebookProfile).WMShortCutInvalidValues;
                            WMShortcutMaxValue = (_pimsProfile as PhonebookProfile).WMShortCutMaxValue;
                            WMShortcutMinValue = (_pimsProfile as PhonebookProfile).WMShortCutMinValue;
                        }
                    }
                }
                else if (dataStore == tagDATASTORE.DATA_STORE_SIM_SST_PHONEBOOK)
                {
                    objID = "SIMPhonebook";
                    appName = "SIM_PHONEBOOK";
                    dataType = tagDATATYPE.DATA_TYPE_SIM;
                    // SIM stores set the storage location to SIM, which makes GetItems and
                    // GetItemCount skip two-phone filtering.
                    _storageLocation = StorageLocationType.SIM;

                    _simType = SIMType.SIMTYPE_GSM_SIM;

                    if (parser == null)
                    {
                        parser = new DeviceMetadatParser(deviceConnection.DeviceConnectionID);
                        if (parser != null)
                        {
                            parser.LoadXML();
                        }
                    }

                    // Builds and saves the SIM profile file and returns its path through
                    // _profileFilePath; both come back null when the metadata's max count is 0.
                    _deviceProfileForApp = GetSimDeviceProfile(pa, parser, "SIM_PHONEBOOK", out _profileFilePath);
                    // The device-level profile is taken from the connection's parent, separate
                    // from the app profile built above.
                    _deviceProfileForDevice = _deviceConnection.Parent.GetDeviceProfile("Device");
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser, _simType);

                    IsFDNEnabled = (_pimsProfile as PhonebookProfile).IsSIMFDNEnabled;
                }
                else if (dataStore == tagDATASTORE.DATA_STORE_SIM_UST_PHONEBOOK)
                {
                    objID = "SIMPhonebook2";
                    appName = "SIM_PHONEBOOK2";
                    dataType = tagDATATYPE.DATA_TYPE_SIM;
                    // The UST store differs from the SST store only in its object ID, its app name
                    // and the USIM type.
                    _simType = SIMType.USIM;

                    _storageLocation = StorageLocationType.SIM;

                    if (parser == null)
                    {
                        parser = new DeviceMetadatParser(deviceConnection.DeviceConnectionID);
                        if (parser != null)
                        {
                            parser.LoadXML();
                        }
                    }

                    _deviceProfileForApp = GetSimDeviceProfile(pa, parser, "SIM_PHONEBOOK2", out _profileFilePath);
                    _deviceProfileForDevice = _deviceConnection.Parent.GetDeviceProfile("Device");
                    _pimsProfile = new PhonebookProfile(_deviceProfileForApp, parser, _simType);

                    IsFDNEnabled = (_pimsProfile as PhonebookProfile).IsSIMFDNEnabled;
                }
                else
                {
                    throw new InvalidOperationException();
                }

                // The data store gets the resolved profile, the storage location and the current
                // two-phone mode, and it is the only entry this class adds to _dataStores.
                PhonebookDeviceDataStore ds = new PhonebookDeviceDataStore(deviceConnection, objID, appName, _dataStore, dataType, _storageLocation, _pimsProfile, _twoPhoneMode);
                _dataStores.Add(ds);
            }

            if (!Directory.Exists(_tempDeviceImagePath))
            {
                Directory.CreateDirectory(_tempDeviceImagePath);
            }
        }

        /// <summary>
        /// Finalizer path; it calls Dispose with false, the usual flag for cleanup run from a
        /// finalizer.
        /// </summary>
        ~PhonebookDeviceService()
        {
            Log("");
            Dispose(false);
        }

        protected override void OnResponseAllSaved(object sender, RunWorkerCompletedEventArgs e)
        {
            // The previous ProfileContent is carried over to the newly saved data. When there was
            // no cached data, or its content was empty, the new data gets an empty string.
            string profileContent = "";
            if (_data != null && !String.IsNullOrEmpty(_data.ProfileContent))
            {
                profileContent = _data.ProfileContent;
            }
            // This assumes e.Result is PhoneBookData. Any other type makes _data null and the next
            // line throws.
            _data = e.Result as PhoneBookData;
            _data.ProfileContent = profileContent;
        }

        #region SIM Profile

        /// <summary>
        /// Fills the SIM template from the metadata for appName, writes it to the app data folder
        /// as ModelName_appName.xml (for example M_SIM_PHONEBOOK.xml for model M) and loads that
        /// file as the profile. Returns null with a null path when the metadata's max count is 0.
        /// </summary>
        private IDeviceProfile GetSimDeviceProfile(ProfileAccessor pa, DeviceMetadatParser parser, String appName, out String path)
        {
            OBRARENLogger.Log("");
            OBRARENLogger.Log("GetSimDeviceProfile");
            // Dial characters come from the DialChar field of the phone phonebook profile; without
            // that profile or field, PhonebookItem.DefaultValidTelChars is used.
            IDeviceProfile phonebookProfile = pa.GetDeviceProfile("Phonebook");
            String validDialChar = PhonebookItem.DefaultValidTelChars;
            if (phonebookProfile != null)
            {
                DataFieldInfo dfdialchar = phonebookProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.DialChar);
                if (dfdialchar != null)
                {
                    validDialChar = dfdialchar.value;
                }
            }
            _simPhonebookInf = _simPhonebookInf.Replace("@DialChar", validDialChar);

            //Set Optional data
            DevPropertyWrapper propertyWrapper = parser.GetProperty(appName, DISPLAY_NAME);
            // Without a DISPLAY_NAME property the token is replaced by nothing, so Names has no
            // DisplayName entry; otherwise the fragment gets the property's MaxSize as its
            // MaxLength.
            if (propertyWrapper == null)
            {
                _simPhonebookInf = _simPhonebookInf.Replace("@DisplayName", "");
            }
            else
            {
                _displayName = _displayName.Replace("@DisplayNameMaxLength", propertyWrapper.MaxSize.ToString());
                _simPhonebookInf = _simPhonebookInf.Replace("@DisplayName", _displayName);
            }

            // Reading first name is handled the same way as the display name: dropped when the
            // property is missing, otherwise sized by its MaxSize.
            propertyWrapper = parser.GetProperty(appName, READING_FIRST_NAME);
            if (propertyWrapper == null)
            {
                _simPhonebookInf = _simPhonebookInf.Replace("@ReadingFirstName", "");
            }
            else
            {
                _readingFirstName = _readingFirstName.Replace("@ReadingFirstNameMaxLength", propertyWrapper.MaxSize.ToString());
                _simPhonebookInf = _simPhonebookInf.Replace("@ReadingFirstName", _readingFirstName);
            }

            propertyWrapper = parser.GetProperty(appName, TEL_NUM);
            // The tel tokens are filled only when TEL_NUM exists. MaxSize becomes the number
            // length, and MaxCntTelNum, MaxCntOfANR and MaxCntOfANRB become the counts of the
            // three number elements.
            if (propertyWrapper != null)
            {
                _simPhonebookInf = _simPhonebookInf.Replace("@TelNumMaxLength", propertyWrapper.MaxSize.ToString());
                OBRARENLogger.Log("telcount : " + propertyWrapper.MaxSize);
                _simPhonebookInf = _simPhonebookInf.Replace("@TelNumberCount", propertyWrapper.GetPropertyValueInt("MaxCntTelNum").ToString());
                OBRARENLogger.Log("telcount : " + propertyWrapper.GetPropertyValueInt("MaxCntTelNum"));
                _simPhonebookInf = _simPhonebookInf.Replace("@TelNumber2Count", propertyWrapper.GetPropertyValueInt("MaxCntOfANR").ToString());

                OBRARENLogger.Log("tel2 : " + propertyWrapper.GetPropertyValueInt("MaxCntOfANR"));
                _simPhonebookInf = _simPhonebookInf.Replace("@TelNumber3Count", propertyWrapper.GetPropertyValueInt("MaxCntOfANRB").ToString());

                OBRARENLogger.Log("tel3 :" + propertyWrapper.GetPropertyValueInt("MaxCntOfANRB"));
            }
            propertyWrapper = parser.GetProperty(appName, EMAIL_ADDR);
            // A missing EMAIL_ADDR property, or a MaxSize of 65535, turns email off by writing 0
            // for both its length and its count.
            if (propertyWrapper == null || propertyWrapper.MaxSize == 65535)
            {
                _simPhonebookInf = _simPhonebookInf.Replace("@EmailAddrMaxLength", "0");
                _simPhonebookInf = _simPhonebookInf.Replace("@EmailCount", "0");
            }
            else
            {
                _simPhonebookInf = _simPhonebookInf.Replace("@EmailAddrMaxLength", propertyWrapper.MaxSize.ToString());
                int emailcount = propertyWrapper.GetPropertyValueInt("MaxCntOfEmail");

                // A positive MaxCntOfEmail is used as it is, while 0 or a negative value still
                // allows one email. For example, MaxSize 40 with MaxCntOfEmail 0 gives MaxLength
                // 40 and Count 1.
                if (emailcount > 0)
                {
                    _simPhonebookInf = _simPhonebookInf.Replace("@EmailCount", propertyWrapper.GetPropertyValueInt("MaxCntOfEmail").ToString());
                }
                else
                {
                    _simPhonebookInf = _simPhonebookInf.Replace("@EmailCount", "1");
                }
            }

            int maxCnt = parser.GetMaxCount(appName);
            // A zero max count returns before the file is written, so the caller gets no profile
            // and no path.
            if (maxCnt == 0)
            {
                path = null;
                return null;
            }

            // Counts above 1000 are clamped and logged, e.g. 1500 is written as 1000; values up to
            // 1000 pass through unchanged.
            if (maxCnt > 1000)
            {
                Log(String.Format("MaxMem({0}) is invalid, so changed to 1000.", maxCnt));
                maxCnt = 1000;
            }
            _simPhonebookInf = _simPhonebookInf.Replace("@MaxItemCount", maxCnt.ToString());

            // save inf
            path = PimsEnvironment._appDataPath + String.Format("\\{0}_{1}.xml", ModelName, appName);
            if (path != null)
            {
                // Append is false, so each call overwrites the file with the latest filled
                // template for this model and app name.
                StreamWriter sw = new StreamWriter(path, false);
                sw.WriteLine(_simPhonebookInf);
                sw.Close();
            }
            else
            {
                return null;
            }

            // load as local profile
            IDeviceProfile profile = PhonebookLocalService.GetDeviceProfileFromFile(path);
            // The profile read from the file is bound to this service's connection when there is
            // one.
            if (_deviceConnection != null)
            {
                profile.Connection = _deviceConnection;
            }

            return profile;
        }
        #endregion SIM Profile

        #region Group handling
        /// <summary>
        /// Check the group support of the model by checking the GROUP attribute of the profile.
        /// </summary>
        /// <param name="service">PB service.</param>
        /// <returns>Returning false means that the model doesn't support Group.</returns>
        public static bool CheckGroupSupport(IService service)
        {
            // Without an app profile, group support is assumed.
            if (service.DeviceProfileForApp == null)
            {
                // By default, model supports group
                return true;
            }

            DataFieldInfo datafieldDialChar = null;
            // Support depends only on whether the profile has a PhonebookGroupMaxItemCount field;
            // the field's value is not read here.
            datafieldDialChar = service.DeviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.PhonebookGroupMaxItemCount);

            if (datafieldDialChar != null)
            {
                // Group supports
                return true;
            }

            return false;
        }

        /// <summary>
        /// It returns the maximum count of groups.
        /// </summary>
        /// <param name="service">PB service</param>
        /// <returns>if returning -1, it means that the model doesn't support Group.</returns>
        public static int GetGroupMaxCount(IService service)
        {
            if (service.DeviceProfileForApp == null)
            {
                // return -1 if the model doesn't support Group.
                return -1;
            }

            DataFieldInfo dfGroupMaxCount = null;
            // -1 means unsupported. It is returned when there is no profile, no field, or a value
            // that int.Parse rejects; for example "20" gives 20 and "abc" gives -1.
            dfGroupMaxCount = service.DeviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.PhonebookGroupMaxItemCount);

            int groupMaxCount;
            if (dfGroupMaxCount != null)
            {
                try
                {
                    groupMaxCount = int.Parse(dfGroupMaxCount.value);
                }
                catch
                {
                    groupMaxCount = -1;
                }
            }
            else
            {
                // return -1 if the model doesn't support Group.
                return -1;
            }

            return groupMaxCount;
        }
        #endregion Group handling

        public override object GetItems()
        {
            // Captured before the state check. It is the same object as _data, so the SupportGroup
            // value set below shows in it as well.
            PhoneBookData ret = _data;

            // Only the completed and empty states have data to hand out; any other state returns
            // null.
            if (State != ServiceState.STATE_COMPLETED && State != ServiceState.STATE_EMPTY)
            {
                Log("State is invalid.");
                return null;
            }
            // SupportGroup is written to the cached data itself, so both the clone and the
            // filtered copy carry it.
            _data.SupportGroup = CheckGroupSupport(this);

            // Standard mode and SIM stores return everything. In two-phone mode only the current
            // mode's part is returned, and any mode other than Home is treated as Business.
            if (_twoPhoneMode == TwoPhoneModeType.TWO_PHONE_MODE_STD || _storageLocation == StorageLocationType.SIM)
            {
                // A clone is returned, so callers cannot change the cached _data.
                return ret.Clone();
            }
            else
            {
                if (_twoPhoneMode == TwoPhoneModeType.Home)
                {
                    return FilterTwoPhoneData(PhonebookItem.TwoPhoneMode_Home);
                }
                else
                {
                    return FilterTwoPhoneData(PhonebookItem.TwoPhoneMode_Business);
                }
            }
        }

        public override int GetItemCount()
        {
            // With no braces, the last else belongs to the outer if, so missing or empty data
            // gives 0. An unknown two-phone mode also gives 0, while Home and Business counts are
            // floored by GetSpecificModeItemCount.
            if (_data != null && !_data.IsEmpty)
                if (_twoPhoneMode == TwoPhoneModeType.TWO_PHONE_MODE_STD || _storageLocation == StorageLocationType.SIM)
                {
                    return _data.dataList.Count();
                }
                else if (_twoPhoneMode == TwoPhoneModeType.Home)
                {
                    return GetSpecificModeItemCount(PhonebookItem.TwoPhoneMode_Home);
                }
                else if (_twoPhoneMode == TwoPhoneModeType.Business)
                {
                    return GetSpecificModeItemCount(PhonebookItem.TwoPhoneMode_Business);
                }
                else
                    return 0;
            else
                return 0;
        }

        /// <summary>
        /// Counts the other mode. With the two-phone service running, the opposite of the current
        /// mode is counted; without the service, or in a mode that is neither Home nor Business,
        /// the PhonebookItem minimum is returned. No two-phone support gives 0.
        /// </summary>
        public override int GetOtherModeItemCount()
        {
            if (_data != null && !_data.IsEmpty)
            {
                if (_twoPhoneSupport)
                {
                    if (_twoPhoneService)
                    {
                        if (_twoPhoneMode == TwoPhoneModeType.Home)
                        {
                            return GetSpecificModeItemCount(PhonebookItem.TwoPhoneMode_Business);
                        }
                        else if (_twoPhoneMode == TwoPhoneModeType.Business)
                        {
                            return GetSpecificModeItemCount(PhonebookItem.TwoPhoneMode_Home);
                        }
                        else
                        {
                            return PhonebookItem.TwoPhoneMode_OtherLeastNumber;
                        }
                    }
                    else
                    {
                        return PhonebookItem.TwoPhoneMode_OtherLeastNumber;
                    }
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Group counterpart of GetOtherModeItemCount, but it skips the IsEmpty check. When the
        /// other mode can't be counted it falls back to the profile's BizDefaultGroupIndex, then
        /// (only without the service) to the model property Phonebook.BizDefaultGroupID, and
        /// finally to the PhoneBookGroupItem minimum.
        /// </summary>
        public override int GetOtherModeGroupItemCount()
        {
            if (_data != null)
            {
                DataFieldInfo defaultGroupId;
                if (_twoPhoneSupport)
                {
                    if (_twoPhoneService)
                    {
                        if (_twoPhoneMode == TwoPhoneModeType.Home)
                        {
                            return GetSpecificModeGroupItemCount(PhonebookItem.TwoPhoneMode_Business);
                        }
                        else if (_twoPhoneMode == TwoPhoneModeType.Business)
                        {
                            return GetSpecificModeGroupItemCount(PhonebookItem.TwoPhoneMode_Home);
                        }
                        else
                        {
                            defaultGroupId = _deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.BizDefaultGroupIndex);
                            if (defaultGroupId != null && defaultGroupId.value != "")
                            {
                                // A non-numeric value makes int.Parse throw FormatException to the
                                // caller.
                                return int.Parse(defaultGroupId.value);
                            }
                            else
                                return PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;
                        }
                    }
                    else
                    {
                        defaultGroupId = _deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.BizDefaultGroupIndex);
                        if (defaultGroupId != null)
                        {
                            if (defaultGroupId.value != null && (defaultGroupId.value.Length > 0))
                            {
                                return int.Parse(defaultGroupId.value);
                            }
                            else
                            {
                                // Read only when the profile has the field but its value is null
                                // or empty.
                                string groupId = _deviceConnection.GetModelDBProperty("Phonebook.BizDefaultGroupID");
                                if (groupId != null && (groupId.Length > 0))
                                {
                                    return int.Parse(groupId);
                                }
                                else
                                {
                                    return PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;
                                }
                            }
                        }
                        else
                        {
                            return PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;
                        }
                    }
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts items whose TwophoneMode equals modeStr as an exact string match, then raises the
        /// result to PhonebookItem.TwoPhoneMode_OtherLeastNumber when it is lower.
        /// </summary>
        private int GetSpecificModeItemCount(String modeStr)
        {
            int count = 0;
            PhoneBookData temp = _data;
            foreach (var p in temp.dataList)
            {
                if (p.TwophoneMode == modeStr)
                {
                    count++;
                }
            }
            if (count < PhonebookItem.TwoPhoneMode_OtherLeastNumber)
            {
                count = PhonebookItem.TwoPhoneMode_OtherLeastNumber;
            }
            return count;
        }

        /// <summary>
        /// Counts groups in modeStr, adds one for Home, then raises the count to the profile's
        /// BizDefaultGroupIndex, or to the PhoneBookGroupItem minimum when that field is absent.
        /// For example, three Home groups give 4, which becomes 10 if the index is 10.
        /// </summary>
        private int GetSpecificModeGroupItemCount(String modeStr)
        {
            int count = 0;
            PhoneBookData temp = _data;
            foreach (var p in temp.groupList)
            {
                if (p.TwoPhoneMode == modeStr)
                {
                    count++;
                }
            }
            if (modeStr == PhonebookItem.TwoPhoneMode_Home)
            {
                count++;
            }
            DataFieldInfo defaultGroupId = _deviceProfileForApp.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.BizDefaultGroupIndex);
            int defaultBizGroupId = PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;

            if (defaultGroupId != null)
            {
                // Only an empty value is skipped here, so the floor stays at the
                // PhoneBookGroupItem minimum in that case.
                if (defaultGroupId.value != "")
                {
                    defaultBizGroupId = int.Parse(defaultGroupId.value);
                }
            }

            if (count < defaultBizGroupId)
            {
                count = defaultBizGroupId;
            }
            return count;
        }

        public override void RequestCancelData()
        {
            // Cancels every pending request, with ERROR_CANCELED as the reason carried in the
            // event arguments.
            ServiceEventArgs args = new ServiceEventArgs();
            args.err = SerivceErrorReason.ERROR_CANCELED;
            CancelAllRequests(args);
        }

        /// <summary>
        /// Builds a copy of _data that holds only the items and groups whose mode equals keyword,
        /// each of them cloned, plus the match entries that point at a kept group.
        /// </summary>
        PhoneBookData FilterTwoPhoneData(String keyword)
        {
            PhoneBookData ret = _data;

            // The clone keeps the other properties of _data, while the three lists are replaced with
            // empty ones that are then filled by mode.
            PhoneBookData tmp = ret.Clone() as PhoneBookData;
            tmp.dataList = new PhonebookItems();
            tmp.groupList = new PhoneBookGroupItems();
            tmp.matchList = new GroupMatchItems();

            if(ret.dataList.Count>0)
                foreach (PhonebookItem item in ret.dataList)
                {
                    if (item.TwophoneMode== keyword)
                    {
                        tmp.dataList.Add(item.Clone() as PhonebookItem);
                    }
                }

            if (ret.groupList.Count > 0)
                foreach (PhoneBookGroupItem item in ret.groupList)
                {
                    if(item.TwoPhoneMode == keyword)
                    {
                        tmp.groupList.Add(item.Clone() as PhoneBookGroupItem);
                    }
                }
            // A match entry is kept when its GROUP_ID equals a kept group's RecordID. For example,
            // with group 1 Home, group 2 Business and keyword Home, only entries for group 1
            // remain. The break adds each entry once, and entries are added without cloning.
            if(ret.matchList.Count > 0)
                foreach (GroupMacthItem item in ret.matchList)
                {

                    foreach (var group in tmp.groupList)
                    {
                        if (item.GROUP_ID == group.RecordID)
                        {
                            tmp.matchList.Add(item);
                            break;
                        }
                    }

                }
            return tmp;
        }
    }
}
