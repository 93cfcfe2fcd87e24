/*
 * Works out what a target device's phonebook can hold, and rewrites a contact so that it fits.
 * Most properties read one field of the device profile through GetFieldInfoFromDeviceProfileCache,
 * or one metadata property through GetPropertyFromDeviceMetadataCache, so a field that was read
 * once is not fetched again. The metadata section used depends on the SIM type given to the
 * constructor. Init must run first: it stores the profile, loads the metadata XML and fixes
 * GuiTemplate, which decides most later branches. ConvertValidTargetItem uses these limits to trim
 * phone numbers, e-mails, names, addresses and photo data, and on its first pass with a template
 * it fills static phone-number settings that every instance then shares.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalleVex.Common.Util;
using System.Windows.Forms;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Services.DeviceDataServiceImpl.Phonebook
{
    /// <summary>
    /// Each instance wraps one device profile and one metadata parser, and keeps two lookup caches
    /// of its own. The phone-number settings used during conversion are static, so they are shared
    /// by every instance.
    /// </summary>
    public class PhonebookProfile : IPimsProfile
    {
        public static string PhonebookIconCopyedPath = "";

        /// <summary>
        /// Valid phone type names, matched against TelNumbers.ConvertTypeToString results with
        /// Contains. Null until ConvertValidTargetItem runs with a profile and a non-empty
        /// GuiTemplate, and never reset to null here.
        /// </summary>
        public static List<string> _validTelTypes = null;

        /// <summary>
        /// Dial characters allowed on the target, read by ValidateTelNumberChar. Filled together
        /// with _validTelTypes.
        /// </summary>
        private static string _validTelChars = "";

        /// <summary>
        /// Number of phone slots that keep their numbers. The default of 14 equals the slot loop
        /// bound in ConvertValidTargetItem, so until it is replaced every slot is kept.
        /// </summary>
        private static int _validTelCount = 14;

        /// <summary>
        /// E-mail limit for the target. The SIM template clears every e-mail only when this is 0,
        /// and GetProfileEmailMaxCnt gives 10 when the field is absent.
        /// </summary>
        private static int _validEmailCount = 10;

        /// <summary>
        /// Returned by SIMProfilePath only when the profile is bound to a SIM.
        /// </summary>
        private string _SIMprofilePath = string.Empty;

        /// <summary>
        /// Chooses the metadata section and the defaults in SIMProfilePath and
        /// IsSupportOutlookSync. Only the three-argument constructor sets it.
        /// </summary>
        private SIMType _profileSIMType;

        /// <summary>
        /// Profile fields keyed by PROFILECATEGORY_PHONEBOOK value. A null answer is cached as
        /// well, so a missing field is asked for only once. A lookup that throws is not cached and
        /// is tried again on the next call.
        /// </summary>
        private Dictionary<int, DataFieldInfo> _infoCaches = new Dictionary<int, DataFieldInfo>();

        /// <summary>
        /// Metadata properties keyed by name only. The section is fixed by _profileSIMType, which
        /// does not change after construction, so one key per name is enough.
        /// </summary>
        private Dictionary<string, DevPropertyWrapper> _infoProps = new Dictionary<string, DevPropertyWrapper>();

        private IDeviceProfile _deviceProfile;

        private DeviceMetadatParser _deviceMetadataParser;

        /// <summary>
        /// True only when GuiTemplate is "DOMESTIC". It is set once in Init and is used with
        /// Operator to choose dial characters.
        /// </summary>
        public bool IsDomestic = false;

        /// <summary>
        /// Set in Init when the Device profile's Platform value equals "space" in any letter case.
        /// It stays false when there is no connection.
        /// </summary>
        public bool IsPlatformSpace = false;

        /// <summary>
        /// Lower-cased operator name from the connection's device info, read by GetValidTelChar. It
        /// stays empty when there is no connection or no operator.
        /// </summary>
        public string Operator = string.Empty;

        /// <summary>
        /// Upper-cased template captured once in Init. Unlike GUITEMPLATE it is not read again, and
        /// the branches of ConvertValidTargetItem compare against it.
        /// </summary>
        public string GuiTemplate = string.Empty;
        public IDeviceProfile DeviceProfile
        {
            get
            {
                return _deviceProfile;
            }
        }

        /// <summary>
        /// Reads the template field through the cache on every call and upper-cases it. It returns
        /// empty when the field is absent or blank.
        /// </summary>
        public string GUITEMPLATE
        {
            get
            {
                var item = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.GuiTemplate);

                if (item != null && !string.IsNullOrEmpty(item.value))
                {
                    return item.value.ToUpper();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// True when the metadata section chosen by SIM type has an "FDN" property. Only presence
        /// counts.
        /// </summary>
        public bool IsSIMFDNEnabled
        {
            get
            {
                return GetSIMMetadataEnabled("FDN");
            }
        }

        /// <summary>
        /// True when the section has a "TEL_DIAL" property. The next three properties read that
        /// property's limited values, maximum and minimum, which are empty or 0 when it is absent.
        /// </summary>
        public bool IsWMSupportShortCut
        {
            get
            {
                return GetMetadataEnabled("TEL_DIAL");
            }
        }

        public string WMShortCutInvalidValues
        {
            get
            {
                return GetMetadataLimitedValue("TEL_DIAL");
            }
        }

        public int WMShortCutMaxValue
        {
            get
            {
                return GetMetadataMaxValue("TEL_DIAL");
            }
        }

        public int WMShortCutMinValue
        {
            get
            {
                return GetMetadataMinValue("TEL_DIAL");
            }
        }

        /// <summary>
        /// The speed-dial members are aliases of the shortcut members, so both read the same
        /// "TEL_DIAL" metadata.
        /// </summary>
        public string SpeedDialInvalidValue
        {
            get
            {
                return this.WMShortCutInvalidValues;
            }
        }

        public int SpeedDialMinCnt
        {
            get
            {
                return this.WMShortCutMinValue;
            }
        }

        public int SpeedDialMaxCnt
        {
            get
            {
                return this.WMShortCutMaxValue;
            }
        }

        /// <summary>
        /// Raw string of the item-count field, empty when the field is absent. It is not parsed.
        /// </summary>
        public string MaxItemCountString
        {
            get
            {
                return GetProfileValueString((int)PROFILECATEGORY_PHONEBOOK.MemberMaxItemCount);
            }
        }

        /// <summary>
        /// Sums the per-type counts listed under TelCategory, and falls back to the TelCount field
        /// only when no type is listed. Example: types with counts 2 and 1 give 3, whatever
        /// TelCount says.
        /// </summary>
        public int TelNumCnt
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.TelCount, (int)PROFILECATEGORY_PHONEBOOK.TelCategory);
            }
        }

        /// <summary>
        /// Like the count properties below, this goes through GetProfileMaxCnt: an absent field
        /// gives 0, and a profile of version "0.9" may give 1 or a value parsed from the field.
        /// </summary>
        public int EmailMaxCnt
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.EmailCount);
            }
        }

        public int ImMaxCnt
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.InstantMessengerCount);
            }
        }

        public int MemoMaxCount
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.MemoCount);
            }
        }

        public int AddressMaxCount
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.AddressCount);
            }
        }

        public int NicknameMaxCount
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.NickNameCount);
            }
        }

        public int OrganizationMaxCount
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.OrgCount);
            }
        }

        public int UrlMaxCount
        {
            get
            {
                return GetProfileMaxCnt((int)PROFILECATEGORY_PHONEBOOK.UrlCount);
            }
        }

        /// <summary>
        /// Parses the GROUP_COUNT value. An absent or non-numeric value gives 100, while
        /// IsGroupSupported tests presence alone.
        /// </summary>
        public int GroupMaxCount
        {
            get
            {
                return GetProfileValueInt((int)PROFILECATEGORY_PHONEBOOK.GROUP_COUNT, 100);
            }
        }

        /// <summary>
        /// Each MaxByte property returns the field's maxLength, or 0 when the field is absent.
        /// ConvertValidTargetItem treats 0 as meaning the target has no such field.
        /// </summary>
        public int FirstNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.FirstName);
            }
        }

        public int LastNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.LastName);
            }
        }

        public int MiddleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.MiddleName);
            }
        }

        public int ReadingFirstNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ReadingFirstName);
            }
        }

        public int ReadingLastNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ReadingLastName);
            }
        }

        public int ReadingMiddleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ReadingMiddleName);
            }
        }

        /// <summary>
        /// Reads the NickName field, the same one NicknameMaxByte reads, so the display-name and
        /// nickname limits are always equal.
        /// </summary>
        public int DisplayNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.NickName);
            }
        }

        public int TelNumMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.TelNumbers);
            }
        }

        public int EmailMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.EMAIL);
            }
        }

        public int MessengerMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.InstantMessenger);
            }
        }

        public int UrlMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.URL);
            }
        }

        public int MemoMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Memo);
            }
        }

        public int NicknameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.NickName);
            }
        }

        public int GroupMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.GROUPNAME);
            }
        }

        public int TitleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.TitleName);
            }
        }

        public int SuffixNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.SuffixName);
            }
        }

        public int SpouseMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Spouse);
            }
        }

        public int ChildrenMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Children);
            }
        }

        public int AssistantNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AssistantName);
            }
        }

        public int AssistantNumberMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AssistantTel);
            }
        }

        public int OrganizationNameMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.CompanyName);
            }
        }

        public int OrganizationDepartmentMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.DepartmentName);
            }
        }

        public int OrganizationPositionMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Position);
            }
        }

        public int WMOfficeLocationMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.JobTitle);
            }
        }

        public int WMManagerMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Manager);
            }
        }

        public int AddressExtendedMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressExtended);
            }
        }

        public int AddressCountryMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressCountry);
            }
        }

        public int AddressRegionMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressRegion);
            }
        }

        public int AddressLocalityMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressLocality);
            }
        }

        public int AddressStreetMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressStreet);
            }
        }

        public int AddressZipMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressPostalCode);
            }
        }

        public int AddressPostalCodeMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressZip);
            }
        }

        public int ManagerMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Manager);
            }
        }

        public int GovermentIDMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.GovernmentID);
            }
        }

        public int AccountMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Account);
            }
        }

        public int CustomerIDMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.CustomerID);
            }
        }

        public int HobbyMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Hobby);
            }
        }

        public int BloodyTypeMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.BloodType);
            }
        }

        /// <summary>
        /// Code page for names, taken from the FirstName field's charset. GetCodePage gives the
        /// fallback.
        /// </summary>
        public string CodePage
        {
            get
            {
                return GetCodePage((int)PROFILECATEGORY_PHONEBOOK.FirstName);
            }
        }

        public string GroupNameCodePage
        {
            get
            {
                return GetCodePage((int)PROFILECATEGORY_PHONEBOOK.GROUPNAME);
            }
        }

        /// <summary>
        /// True only when the "TEL_DIAL" maximum is above 0, so an absent property means no speed
        /// dial.
        /// </summary>
        public bool IsSpeedDialSupport
        {
            get
            {
                return SpeedDialMaxCnt > 0;
            }
        }

        /// <summary>
        /// The presence of GROUP_COUNT is enough here; its value is not checked.
        /// </summary>
        public bool IsGroupSupported
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.GROUP_COUNT);
            }
        }

        /// <summary>
        /// The "ANDROID" template always reports photo support, whatever PhotoSupport says. Other
        /// templates need the field to be present.
        /// </summary>
        public bool IsPhotoSupported
        {
            get
            {
                if (GUITEMPLATE == "ANDROID")
                {
                    return true;
                }

                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.PhotoSupport);
            }
        }

        public bool IsIconPhotoSupported
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.ItemIcon);
            }
        }

        /// <summary>
        /// Outside "DOMESTIC" this is the presence of the Birthday field. Inside it, this is the
        /// opposite of IsAnniversarySupported: a non-empty ANNIVERSARY_TYPE value turns birthday
        /// off and anniversary on, and an absent or empty value does the reverse.
        /// </summary>
        public bool IsBirthdaySupported
        {
            get
            {
                if (GUITEMPLATE != "DOMESTIC")
                {
                    return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.Birthday);
                }
                var item = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.ANNIVERSARY_TYPE);
                if (item != null && item.value.Length > 0)
                {
                    return false;
                }
                return true;

            }
        }

        public bool IsAnniversarySupported
        {
            get
            {
                if (GUITEMPLATE != "DOMESTIC")
                {
                    return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.Anniversary);
                }
                var item = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.ANNIVERSARY_TYPE);
                if (item != null && item.value.Length > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsLunarSupported
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.LunarCalendar);
            }
        }

        /// <summary>
        /// Falls back to PhonebookItem.DefaultValidTelChars only when the field is absent. A field
        /// that is present but empty is returned empty, and GetValidTelChar then takes its own
        /// fallback.
        /// </summary>
        public string DialChar
        {
            get
            {
                return GetProfileValueString((int)PROFILECATEGORY_PHONEBOOK.DialChar, PhonebookItem.DefaultValidTelChars);
            }
        }

        public string IconPath
        {
            get
            {
                return GetProfileValueString((int)PROFILECATEGORY_PHONEBOOK.ItemIcon);
            }
        }

        public string GroupIconPath
        {
            get
            {
                return GetProfileValueString((int)PROFILECATEGORY_PHONEBOOK.GroupIcon);
            }
        }

        public bool IsSupportSuffixName
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.SuffixName);
            }
        }

        public bool IsSupportReadingFirstName
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.ReadingFirstName);
            }
        }

        public bool IsSupportReadingMiddleName
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.ReadingMiddleName);
            }
        }

        public bool IsSupportReadingLastName
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.ReadingLastName);
            }
        }

        public bool IsSupportAddress
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.Address);
            }
        }

        /// <summary>
        /// Needs the GroupPhoto field to be present and its value a non-zero integer. A non-numeric
        /// value is read as 0 and gives false.
        /// </summary>
        public bool IsSupportPhotoGroup
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.GroupPhoto)
                    && GetProfileValueInt((int)PROFILECATEGORY_PHONEBOOK.GroupPhoto) != 0;
            }
        }

        public bool IsSupportDisplayName
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.NickName);
            }
        }

        /// <summary>
        /// Case-insensitive match on "TRUE". An absent field yields "" and so false.
        /// </summary>
        public bool IsAccountGroupSeperated
        {
            get
            {
                return GetProfileValueString((int)PROFILECATEGORY_PHONEBOOK.DIV_ACCT_GROUP).ToUpper() == "TRUE";
            }
        }

        /// <summary>
        /// A profile built for SIM_NONE always reports an empty path.
        /// </summary>
        public string SIMProfilePath
        {
            get
            {
                if (_profileSIMType == SIMType.SIM_NONE)
                {
                    return string.Empty;
                }

                return _SIMprofilePath;
            }
        }

        public bool IsSupportIcon
        {
            get
            {
                return GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.ItemIcon);
            }
        }

        /// <summary>
        /// The presence of the MultipleAccount field alone decides this.
        /// </summary>
        public bool IsMultipleAccountSupport
        {
            get
            {
                return GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.MultipleAccount) != null;
            }
        }

        /// <summary>
        /// Reads the profile directly and bypasses the field cache. With no profile the answer is
        /// true. A present field is true unless its value is "false" in any case: the value "False"
        /// gives false, and the value "0" gives true.
        /// </summary>
        public bool IsSupportOutlookSync
        {
            get
            {
                DataFieldInfo item = null;

                if (_deviceProfile == null)
                {
                    return true;
                }

                item = _deviceProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.OutlookSync);
                if (item == null)
                {
                    // for phone sim, if there is no key in profile, it is enabled by default
                    // for uim sim, it is disabled by default
                    if (_profileSIMType == SIMType.SIM_NONE)
                    {
                        return true;
                    }

                    return false;
                }

                if(item.value != null && item.value.ToUpper() == "FALSE")
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The SIM type is stored before Init runs, so later metadata lookups use the matching
        /// section.
        /// </summary>
        public PhonebookProfile(IDeviceProfile deviceProfile, DeviceMetadatParser metaData, SIMType simType)
        {
            _profileSIMType = simType;
            Init(deviceProfile, metaData);
        }

        /// <summary>
        /// Leaves _profileSIMType at the enum's default value.
        /// </summary>
        public PhonebookProfile(IDeviceProfile deviceProfile, DeviceMetadatParser metaData)
        {
            Init(deviceProfile, metaData);
        }

        /// <summary>
        /// _deviceProfile must be stored before the template lookup at the end, because
        /// GetFieldInfoFromDeviceProfileCache reads through it. The connection block only sets the
        /// platform and operator, and it is skipped when there is no connection.
        /// </summary>
        private void Init(IDeviceProfile deviceProfile, DeviceMetadatParser metaData)
        {
            var connection = deviceProfile.Connection;

            // retrive platform and operator info
            if (connection != null)
            {
                var accessor = new ProfileAccessor(connection);
                // A new accessor reads the "Device" profile to get the platform name. A null
                // platform leaves IsPlatformSpace false.
                var deviceProf = accessor.GetDeviceProfile("Device");
                var platform = deviceProf.GetPropertyValue((int)PROFILECATEGORY_DEVICE.Platform);
                if (platform != null)
                    IsPlatformSpace = (platform.ToLower() == "space");
                else
                    IsPlatformSpace = false;

                var deviceInfo = connection.GetDeviceProfileInfo() as DeviceProfileInfo;
                if (deviceInfo.Operator != null)
                {
                    Operator = deviceInfo.Operator.ToLower();
                }
            }
            _deviceProfile = deviceProfile;
            if (metaData != null )
            {
                // The XML is loaded here, before any metadata property is read through the cache.
                metaData.LoadXML();
            }
            _deviceMetadataParser = metaData;

            DataFieldInfo guiTemplateInfo = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.GuiTemplate);
            // Blank when the field is absent, and IsDomestic depends on this value.
            GuiTemplate = (guiTemplateInfo != null) ? guiTemplateInfo.value.ToUpper() : "";
            IsDomestic = (GuiTemplate == "DOMESTIC");

        }


        // common
        private DataFieldInfo GetFieldInfoFromDeviceProfileCache(int enumPath)
        {
            if (_infoCaches.ContainsKey(enumPath))
            {
                return _infoCaches[enumPath];
            }

            try
            {
                _infoCaches[enumPath] = _deviceProfile.GetFieldInfo(enumPath);
                return _infoCaches[enumPath];
            }
            catch(Exception e)
            {
                Log(e.ToString());
                return null;
            }            
        }

        /// <summary>
        /// Picks the section "SIM_PHONEBOOK", "SIM_PHONEBOOK2" or "PHONEBOOK" by SIM type, and
        /// caches the property under its name, null included.
        /// </summary>
        private DevPropertyWrapper GetPropertyFromDeviceMetadataCache(string propName)
        {
            if (_infoProps.ContainsKey(propName))
            {
                return _infoProps[propName];
            }

            if (_profileSIMType == SIMType.SIM_1)
            {
                _infoProps[propName] = _deviceMetadataParser.GetProperty("SIM_PHONEBOOK", propName);
            }
            else if (_profileSIMType == SIMType.SIM2)
            {
                _infoProps[propName] = _deviceMetadataParser.GetProperty("SIM_PHONEBOOK2", propName);
            }
            else if (_profileSIMType == SIMType.SIM_NONE)
            {
                _infoProps[propName] = _deviceMetadataParser.GetProperty("PHONEBOOK", propName);
            }

            return _infoProps[propName];
        }

        /// <summary>
        /// Turns the field's charset into a code-page number string. An absent field or an empty
        /// charset gives "65001".
        /// </summary>
        private string GetCodePage(int enumPath)
        {
            DataFieldInfo item = null;

            item = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (item != null && !string.IsNullOrEmpty(item.charset))
            {
                return ImportPrePIMSData.Charset2CodePage(item.charset).ToString();
            }

            return "65001";
        }

        /// <summary>
        /// Caps the count at minValue: a count of 5 with minValue 3 returns 3, and a count of 2
        /// returns 2.
        /// </summary>
        private int GetProfileMaxCntOverbyMinvalue(int enumPath, int minValue)
        {
            int cnt = GetProfileMaxCnt(enumPath);
            if (cnt > minValue)
            {
                return minValue;
            }
            return cnt;
        }
        /// <summary>
        /// Returns the field's count, or 0 when the field is absent. For profile version "0.9",
        /// when count and maxLength are both 0 and the value parses as an int, the parsed value
        /// wins (a value of "4" gives 4). Otherwise a count of 0 or less becomes 1.
        /// </summary>
        private int GetProfileMaxCnt(int enumPath)
        {
            DataFieldInfo item = null;

            item = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (item != null)
            {
                // for CDMA2.0 workaround, count = 0 ==> 1
                if (_deviceProfile.Version == "0.9")
                {
                    int cnt = 0;
                    if (item.count == 0 && item.maxLength == 0 && int.TryParse(item.value, out cnt))
                    {
                        return cnt;
                    }

                    if (item.count <= 0)
                    {
                        return 1;
                    }
                }
                return item.count;
            }

            return 0;
        }

        /// <summary>
        /// Support here means only that the field exists; its value is never read.
        /// </summary>
        private bool GetProfileEnabled(int enumPath)
        {
            DataFieldInfo item = null;

            item = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (item != null)
            {
                return true;
            }

            return false;
        }

        private int GetProfileMaxLength(int enumPath)
        {
            DataFieldInfo item = null;

            item = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (item != null)
            {
                return item.maxLength;
            }

            return 0;
        }

        /// <summary>
        /// Scans the direct children for one named "TelType" and returns its value attribute. The
        /// first match wins, and no match or no children give empty.
        /// </summary>
        private string GetTypeCategoryName(IProfileItem item)
        {
            if (item == null
                || item.ChildItemCount == 0)
            {
                return string.Empty;
            }

            for (IProfileItem child = item.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.name == "TelType")
                {
                    return child.GetAttribute("value");
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Tries the attribute spellings "Count", "count" and "COUNT" in turn. A missing value, or
        /// one that does not parse as an int, gives 0.
        /// </summary>
        private int GetTypeCategoryMaxCount(IProfileItem item)
        {
            if (item == null)
            {
                return 0;
            }

            var value = item.GetAttribute("Count");
            if (string.IsNullOrEmpty(value))
            {
                value = item.GetAttribute("count");
                if(string.IsNullOrEmpty(value))
                {
                    value = item.GetAttribute("COUNT");
                }
            }

            int cnt = 0;
            if (int.TryParse(value, out cnt))
            {
                return cnt;
            }

            return 0;
        }

        /// <summary>
        /// Maps a type name to its count for each child of the category item that has a TelType
        /// child; children without one are skipped. A repeated type name makes Dictionary.Add
        /// throw. An absent category gives an empty dictionary.
        /// </summary>
        private Dictionary<string, int> GetTypeCategoryMaxCountDic(int ePath)
        {
            Dictionary<string, int> typeMaxCount = new Dictionary<string, int>();
            IProfileItem baseProfileItem = _deviceProfile.GetProfileItem(ePath);
            if (baseProfileItem != null && baseProfileItem.ChildItemCount > 0)
            {
                for (IProfileItem itemChild = baseProfileItem.FirstChild; itemChild != null; itemChild = itemChild.NextSibling)
                {
                    var typeCategoryName = GetTypeCategoryName(itemChild);
                    var typeCategoryMaxCount = GetTypeCategoryMaxCount(itemChild);
                    if (!string.IsNullOrEmpty(typeCategoryName))
                    {
                        typeMaxCount.Add(typeCategoryName, typeCategoryMaxCount);
                    }
                }
            }

            return typeMaxCount;
        }

        /// <summary>
        /// Sum of the per-type counts. The single-field count is used only when the category lists
        /// no types.
        /// </summary>
        private int GetProfileMaxCnt(int enumPath, int enumCategoryPath)
        {
            Dictionary<string, int> dic = GetTypeCategoryMaxCountDic(enumCategoryPath);
            if (dic == null || dic.Count == 0)
            {
                return GetProfileMaxCnt(enumPath);
            }

            Dictionary<string, int>.ValueCollection Values = dic.Values;
            int iCount = 0;
            foreach (int iValue in Values)
                iCount += iValue;
            return iCount;
        }

        /// <summary>
        /// Int values default to 0 unless a default is given. A present field whose value is not
        /// numeric also gets the default.
        /// </summary>
        private int GetProfileValueInt(int enumPath)
        {
            return GetProfileValueInt(enumPath, 0);
        }

        private int GetProfileValueInt(int enumPath, int defaultValue)
        {
            DataFieldInfo item = null;

            item = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (item != null)
            {
                int value = 0;

                if (int.TryParse(item.value, out value))
                {
                    return value;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// An absent field gives the default. A present field returns its value unchanged, with no
        /// trimming or case change.
        /// </summary>
        private string GetProfileValueString(int enumPath)
        {
            return GetProfileValueString(enumPath, "");
        }

        private string GetProfileValueString(int enumPath, string defaultValue)
        {
            DataFieldInfo item = null;

            item = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (item != null)
            {
                return item.value;
            }

            return defaultValue;
        }

        /// <summary>
        /// The metadata helpers return the property's presence, limited value, maximum or minimum,
        /// and false, empty or 0 when it is absent.
        /// </summary>
        private bool GetMetadataEnabled(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return true;
            }

            return false;
        }

        private string GetMetadataLimitedValue(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.LimitedValue;
            }

            return "";
        }

        private int GetMetadataMaxValue(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MaxValue;
            }

            return 0;
        }

        private int GetMetadataMinValue(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MinValue;
            }

            return 0;
        }

        /// <summary>
        /// Same lookup as GetMetadataEnabled. The GetSIMMetadata variants read the section chosen
        /// by _profileSIMType just as the plain ones do.
        /// </summary>
        private bool GetSIMMetadataEnabled(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return true;
            }

            return false;
        }

        private string GetSIMMetadataLimitedValue(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.LimitedValue;
            }

            return "";
        }

        private int GetSIMMetadataMaxValue(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MaxValue;
            }

            return 0;
        }

        private int GetSIMMetadataMinValue(string propName)
        {
            DevPropertyWrapper prop = null;

            prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MinValue;
            }

            return 0;
        }

        /// <summary>
        /// Number of phone slots the target keeps. For the "SIM" template it is 1, plus 1 for each
        /// of TELEPHONE_H2 and TELEPHONE_O2 with a count above 0, so at most 3. For other templates
        /// it is the per-type sum under TelCategory, falling back to TelNumCnt.
        /// </summary>
        private int GetProfileTypesMaxCnt(IDeviceProfile deviceProfile)
        {
            if (GuiTemplate == "SIM")
            {
                int maxCnt = 1;
                DataFieldInfo infoOffice = null;
                DataFieldInfo infoHome = null;

                infoHome = deviceProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.TELEPHONE_H2);
                if (infoHome != null && infoHome.count > 0)
                {
                    maxCnt++;
                }

                infoOffice = deviceProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.TELEPHONE_O2);
                if (infoOffice != null && infoOffice.count > 0)
                {
                    maxCnt++;
                }

                return maxCnt;
            }
            else
            {
                Dictionary<string, int> dic = GetTypeCategoryMaxCountDic((int)PROFILECATEGORY_PHONEBOOK.TelCategory);
                if (dic == null || dic.Count == 0)
                {
                    return TelNumCnt;
                }

                Dictionary<string, int>.ValueCollection Values = dic.Values;
                int iCount = 0;
                foreach (int iValue in Values)
                    iCount += iValue;
                return iCount;
            }
        }

        /// <summary>
        /// Reads EmailCount straight from the stored profile, not from the argument and not from
        /// the cache. With no profile it gives 0, with the field absent it gives 10, and otherwise
        /// it gives the field's count.
        /// </summary>
        private int GetProfileEmailMaxCnt(IDeviceProfile deviceProfile)
        {
            if (_deviceProfile == null)
            {
                return 0;
            }

            DataFieldInfo item = null;

            item = _deviceProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.EmailCount);
            if (item != null)
            {
                return item.count;
            }

            return 10;
        }

        // get valid dial char for new type of mobile
        // skt, renlenix, lgt, kor // OP name(variable)
        private string GetValidTelChar(IDeviceProfile deviceprofile, string template)
        {
            string dialChar = "";
            if (!string.IsNullOrEmpty(DialChar))
            {
                if (!string.IsNullOrEmpty(Operator) && IsDomestic)
                {
                    if (Operator == "skt")
                        dialChar = "P*#+";
                    else if (Operator == "renlenix")
                        dialChar = "P*#+W";
                    else
                        dialChar = "P*#";
                }
                else
                {
                    dialChar = DialChar;
                }
            }
            else
            {
                // dalradex does not use dial char
                dialChar = PhonebookItem.DefaultValidTelChars;
            }
            return dialChar;
        }

        /// <summary>
        /// convert srcItem's type into target device response, record quantity etc.
        /// </summary>
        public PhonebookItem ConvertValidTargetItem(PhonebookItem srcItem)
        {
            // srcItem is changed in place before it is cloned: its phone numbers, and for a SIM
            // target with no e-mail room its e-mails. Every later step edits only the clone.
            DataFieldInfo item = null;
            PhonebookItem convertedItem = new PhonebookItem();

            // The phone-number settings below are static, so the first profile that gets here
            // fills them for every later instance, whatever its template or SIM type. If the
            // template is empty the settings are not filled, the numbers are left as they are,
            // and a later call tries again.
            if (_validTelTypes == null && _deviceProfile != null && GuiTemplate != "")
            {
                // The slot count and the type list are computed before the dial characters.
                // GetValidTypeStringList also writes _validTelTypes through an out argument before
                // its result is assigned here.
                _validTelTypes = new List<string>();
                string template = GuiTemplate;
                _validTelCount = GetProfileTypesMaxCnt(_deviceProfile);
                _validTelTypes = GetValidTypeStringList();
                _validTelChars = GetValidTelChar(_deviceProfile, template);
                _validEmailCount = GetProfileEmailMaxCnt(_deviceProfile);
            }
            // #2 convert telType
            if (srcItem.TelNum != null && srcItem.TelNum.Length > 0 && _validTelTypes != null)
            {
                // Collects the valid types already held by kept numbers, so that remapping does
                // not hand those types out again on the templates that check.
                List<string> usedTypes = new List<string>();
                // maximum count handle
                for (int i = 0; i < 14; ++i)
                {
                    // Slots inside the limit are cleaned by ValidateTelNumberChar, and a non-empty
                    // number with a valid type is recorded as used. Slots past the limit are
                    // blanked until the first empty number, which ends the loop. Example: a limit
                    // of 3 with numbers in slots 0 to 4 keeps slots 0 to 2 and blanks slots 3 and
                    // 4.
                    if (i < _validTelCount)
                    {
                        if (srcItem.TelNum != null && srcItem.TelNum[i] != null)
                        {
                            TelNumbers telItem = srcItem.TelNum[i];
                            ValidateTelNumberChar(telItem);
                            if (!string.IsNullOrEmpty(telItem.TelNum) && telItem.TelNum.Length > 0
                                && _validTelTypes.Contains(TelNumbers.ConvertTypeToString(telItem.TelType)))
                            {
                                usedTypes.Add(TelNumbers.ConvertTypeToString(telItem.TelType));
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(srcItem.TelNum[i].TelNum))
                        {
                            break;
                        }
                        else
                        {
                            srcItem.TelNum[i] = new TelNumbers();
                        }
                    }
                }

                // fill type name according to the extra field
                foreach (TelNumbers telItem in srcItem.TelNum)
                {
                    // This second pass covers every slot. A non-empty number whose type the target
                    // lacks gets a new type: on "ANDROID" an "etc" type becomes TEL_OTHER, and
                    // elsewhere GetValidTelType picks a type and adds it to usedTypes.
                    if (!string.IsNullOrEmpty(telItem.TelNum)
                        && telItem.TelNum.Length > 0
                        && !_validTelTypes.Contains(TelNumbers.ConvertTypeToString(telItem.TelType)))
                    {
                        //WM->Android ETC Type Mapping
                        if (GuiTemplate == "ANDROID"
                            && TelNumbers.ConvertTypeToString(telItem.TelType).ToLower() == "etc")
                        {
                            telItem.TelType = TelNumbers.TEL_TYPE.TEL_OTHER;
                        }
                        else
                        {
                            // if not valid, fill target type
                            telItem.TelType = GetValidTelType(_deviceProfile, _validTelTypes, usedTypes, telItem, GuiTemplate);
                        }
                    }
                }
            }

            // With no e-mail room on a SIM target, ten e-mail slots of the source are cleared
            // before cloning.
            if (GuiTemplate == "SIM" && _validEmailCount == 0 && srcItem != null && srcItem.Email != null)
            {
                for (int i = 0; i < 10; i++)
                {
                    srcItem.Email[i] = new NormalData();
                }
            }
            // Every step after this edits the clone only.
            convertedItem = srcItem.Clone() as PhonebookItem;

            // #1 if new item has no lastname, use firstname instead
            if (LastNameMaxByte == 0)
            {
                // On a target without last names, "DOMESTIC" moves the whole composed name into
                // FirstName. Otherwise a last name moves into FirstName only when FirstName is
                // empty.
                if (GuiTemplate == "DOMESTIC")
                {
                    convertedItem.FirstName = PhonebookEditPopupHelper.ComposeDisplayNameFromName(convertedItem);
                    convertedItem.LastName = "";
                }
                if (convertedItem.FirstName == null || convertedItem.FirstName.Length == 0)
                {
                    convertedItem.FirstName = convertedItem.LastName;
                    convertedItem.LastName = "";
                }
            }

            // #2 if target device does not support display name, use firstname, or compose
            if (DisplayNameMaxByte == 0)
            {
                // if use first name
                if (FirstNameMaxByte > 0)
                {
                    // but first name is empty, use displayname
                    if (convertedItem.FirstName == null || convertedItem.FirstName.Length == 0)
                    {
                        convertedItem.FirstName = convertedItem.DisplayName;
                    }
                }

                // if didn't use first name to store name
                if (LastNameMaxByte == 0
                    && !string.IsNullOrEmpty(convertedItem.FirstName))
                {
                    // suppose displayname item already exist
                    // use new composed displayname, not additional info
                    convertedItem.FirstName = PhonebookEditPopupHelper.ComposeDisplayNameFromName(convertedItem);
                    // This runs after the display name may have been copied into FirstName above,
                    // so a target that has only first names keeps one composed name there.
                    convertedItem.LastName = string.Empty;
                }

                // The target has no display-name field, so the value is dropped once any copy into
                // the name parts is done.
                convertedItem.DisplayName = string.Empty;
            }

            // #3 last processing. if source has no displayname, create it
            else if (convertedItem.DisplayName == null || convertedItem.DisplayName.Length == 0)
            {
                // Only when the target has neither first nor last names does the composed name
                // become the display name, with both name parts cleared.
                if (FirstNameMaxByte == 0 && LastNameMaxByte == 0)
                {
                    convertedItem.DisplayName = PhonebookEditPopupHelper.ComposeDisplayNameFromName(convertedItem);
                    convertedItem.FirstName = "";
                    convertedItem.LastName = "";
                }
            }

            // A birthday the target cannot hold is reset to the parsed default date string, rather
            // than being left as it is.
            if (!IsBirthdaySupported)
            {
                convertedItem.Birthday = System.DateTime.Parse(PhonebookItem.DefaultDateTimeSting);
            }

            // #5 allow but suppose only store first position for each field
            // more would be redundant but useless
            // some decive has one blank address or messenger. trim the blank field.

            if (GuiTemplate == "TOUCHWIZ")
            {
                if (AddressMaxCount > 0)
                {
                    // Address slots from AddressMaxCount up to 10 are blanked until the first
                    // empty one. Example: a limit of 2 blanks slot 2 onward for as long as those
                    // slots hold text.
                    for (int i = AddressMaxCount; i < 10; ++i)
                    {
                        if (string.IsNullOrEmpty(convertedItem.Address[i].ToString()))
                        {
                            break;
                        }
                        else
                        {
                            convertedItem.Address[i] = new Addresses();
                        }
                    }
                }

                // Only when the profile has a MessengerType field: messengers of type Other take
                // the value of the first combo item, and the walk stops at the first empty
                // messenger.
                var imType1 = _deviceProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.MessengerType);
                if (imType1 != null)
                {
                    var comboItems = pbComboItem.GetMessengerComboItems(_deviceProfile);
                    if (comboItems != null && comboItems.Count > 0)
                    {
                        foreach (NormalData im in convertedItem.Messenger)
                        {
                            if (string.IsNullOrEmpty(im.Value))
                            {
                                break;
                            }

                            if (im.Type == NormalData.TYPE.Other)
                            {
                                im.Type = (NormalData.TYPE)comboItems[0].ItemValue;
                            }
                        }
                    }
                }
            }

            if (GuiTemplate == "SIM")
            {
                // #6 cut over sim count's email 
                {
                    // Keeps only the first e-mail, copied from the source item. A source with one
                    // e-mail or fewer is left as it was cloned.
                    int cnt = 1;
                    if (srcItem.Email.Length > cnt)
                    {
                        convertedItem.Email = new NormalData[cnt];
                        for (int i = 0; i < cnt; ++i)
                        {
                            convertedItem.Email[i] = srcItem.Email[i].Clone() as NormalData;
                        }
                    }

                    // reading name is mandatory filed
                    //  make reading name 
                    if (convertedItem.ReadingFirstName.Length == 0)
                    {
                        // An empty reading first name is filled from the first non-empty of these,
                        // in order: the first nickname-list entry, NickName, then SuffixName.
                        if (convertedItem.NickNameList.Count() > 0 && convertedItem.NickNameList[0].Value != null && convertedItem.NickNameList[0].Value.Length > 0)
                        {
                            convertedItem.ReadingFirstName = convertedItem.NickNameList[0].Value;
                        }
                        else if (convertedItem.NickName != null && convertedItem.NickName.Length > 0)
                        {
                            convertedItem.ReadingFirstName = convertedItem.NickName;
                        }
                        else if (convertedItem.SuffixName != null && convertedItem.SuffixName.Length > 0)
                        {
                            convertedItem.ReadingFirstName = convertedItem.SuffixName;
                        }
                    }
                }
            }

            // #7 photo release
            if (!IsPhotoSupported)
            {
                // Without photo support, both the photo type and the thumbnail path are cleared.
                convertedItem.Photo_Type = PhonebookItem.Photo_None;
                convertedItem.ThumbNailPath = null;
            }
            return convertedItem;
        }

        /// <summary>
        /// Gets the closest type pair. A null combo item means no free slot and gives None.
        /// Otherwise the chosen name is marked as used, so later numbers in the same item avoid it
        /// where the template checks.
        /// </summary>
        private static TelNumbers.TEL_TYPE GetValidTelType(IDeviceProfile deviceProfile, List<string> validTypeList, List<string> usedTypeList, TelNumbers telItem, string template)
        {
            KeyValuePair<string, pbComboItem> keyValuePair;
            keyValuePair = GetValidSimilarTelTypeKeyValuePair(validTypeList, usedTypeList, telItem, template); 

            if (keyValuePair.Value == null)
                return TelNumbers.TEL_TYPE.None;
            string validTypeString;
            TelNumbers.TEL_TYPE validTelType;
            validTypeString = keyValuePair.Key;
            validTelType = (TelNumbers.TEL_TYPE)keyValuePair.Value.ItemValue;
            usedTypeList.Add(validTypeString);
            return validTelType;
        }
        private static KeyValuePair<string, pbComboItem> GetValidSimilarTelTypeKeyValuePair(List<string> validTypeList, List<string> usedTypeList, TelNumbers telItem, string template)
        {
            //obtain similar type name in the following order
            //TelNumbers.TEL_TYPE.TEL_MOBILE : -> if not -> TelNumbers.TEL_TYPE.TEL_HOME --> else ETC
            //TelNumbers.TEL_TYPE.TEL_WORK  : -> if not -> TelNumbers.TEL_TYPE.TEL_HOME --> else ETC
            //ALL OTHER TYPES : -> if not ETC or GENERAL -> else ETC

            //When source type is mob2,W2,H2, Check if target has corresponding X2 type,
            //put it to the dictionary, 
            //if mob2,W2,H2 does not exist, try to check mob only, and etc.
            var type = telItem.GetTypeString();
            // Every "2" is removed from the type name, and the result is returned directly if it
            // is valid, without checking usedTypeList.
            if (type.Contains("2"))
            {
                type = type.Replace("2", "");
                if (validTypeList.Contains(type))
                {
                    return new KeyValuePair<string, pbComboItem>(type, TelNumbers.TypeDic[type]);
                }
            }
            // Next, the first TypeDic entry with the same icon that the target allows wins. For
            // the three named templates, used types are skipped. Types with the etc icon skip this
            // search.
            IconType iType = PhonebookTypedItemHelper.GetIconType(TelNumbers.TypeDic, (int)telItem.TelType);
            if (iType != IconType.Iconetc)
            {
                foreach (var kvp in TelNumbers.TypeDic)
                {
                    var value = kvp.Value;
                    type = kvp.Key;

                    // The reason to requrie IconType to conform:  To group btew picture property and data property together.
                    // e.g. In blackberry, without this, when the source data type is home, then the result might be "Business" rather than "Home"
                    // for the icon; however, the data is still home.  It is weird!
                    //PhonebookTypedItemHelper.getIconType return IconTypeEtc if the input type is TelNumbers.TEL_TYPE.TEL_OTHER,
                    //but when fill the value using TelNumbers.TypeDic, which has no enum for TEL_OTHER, it is matched with target enums
                    //which has this icon types.

                    //HP has different approach to access the type string mentioned above. target data in "HP Work Email" won't be
                    //filled if only mob Mobile IconType has this checking--
                    if (value.Icon == iType
                      && validTypeList.Contains(type)
                      && !((template == "WM" || template == "TOUCHWIZ" || template == "TOUCHWIZ2") && usedTypeList.Contains(type)))
                    {
                        return kvp;
                    }
                }
            }

            TelNumbers.TEL_TYPE validTelType = TelNumbers.TEL_TYPE.None;
            // The fallback depends on the template. "WM" takes the first unused valid type, or
            // returns a null combo item when all are used. "SIM" always gets "Mobile.Private".
            // Every other template gets "ETC".
            if (template == "WM")
            {
                validTelType = GetEmptyTelTypeSlotForWindowMobile(validTypeList, usedTypeList);
                if (validTelType == TelNumbers.TEL_TYPE.None)
                {
                    return new KeyValuePair<string, pbComboItem>("", null);
                }
                else
                {
                    type = TelNumbers.ConvertTypeToString(validTelType);
                }
            }
            else if (template == "SIM")
            {
                //sim maximum 2 type should be filled formerly in other phonebook's type format
                //if not matched - mob2-->mob-->An
                //Sim has only a dial string field. 
                //For SIM, always use "Mobile Private" in Win app(pb group) to combine the mob,mob2,home,home2,work,work2
                //i.e. in SIM, there is no way to identify type as mob,home, etc. all in one.
                type = "Mobile.Private";
            }
            else
            {
                //if not matched - First obtain 
                type = "ETC";
                return new KeyValuePair<string, pbComboItem>(type, TelNumbers.TypeDic[type]);
            }
            return new KeyValuePair<string, pbComboItem>(type, TelNumbers.TypeDic[type]);
        }
        /// <summary>
        /// Walks validTypeList in order and claims the first type not yet used, adding it to
        /// usedTypeList. When every type is used it returns None. Example: valid [A, B, C] with
        /// used [A] gives B.
        /// </summary>
        private static TelNumbers.TEL_TYPE GetEmptyTelTypeSlotForWindowMobile(List<string> validTypeList, List<string> usedTypeList)
        {
            for (int i = 0; i < validTypeList.Count; ++i)
            {
                if (!usedTypeList.Contains(validTypeList[i]))
                {
                    usedTypeList.Add(validTypeList[i]);
                    return TelNumbers.GetTelType(validTypeList[i]);
                }
            }
            return TelNumbers.TEL_TYPE.None;
        }
        private List<string> GetValidTypeStringList()
        {
            EnumInfo enumInfo;
            // The out argument writes the static _validTelTypes directly. This method itself uses
            // only the enum info.
            GetRepeatEnumInfo(out _validTelTypes, out enumInfo);

            List<string> validTypeList = new List<string>();
            // For "SIM" the list is just "Mobile.Private". Otherwise each enum element name
            // becomes a type with every "-" turned into ".", so "Mobile-Private" becomes
            // "Mobile.Private". No enum info gives an empty list.
            if(GuiTemplate != null && GuiTemplate == "SIM")
            {
                validTypeList.Add("Mobile.Private");
                return validTypeList;
            }
            string type = "";
            if (enumInfo != null)
            {
                foreach (EnumElement item in enumInfo.elements)
                {
                    if (item != null)
                    {
                        type = item.name;
                        //convert OEM string style
                        type = type.Replace("-", ".");
                        validTypeList.Add(type);

                    }
                }
            }
            return validTypeList;
        }
        /// <summary>
        /// Rewrites the number so it keeps only characters in _validTelChars. If ";" is allowed, W
        /// and w become ";"; if only "W" is allowed, ";" becomes "w"; otherwise all three are
        /// removed. P, p and "," follow the same rule. Then each of + ( ) N * # / that is not
        /// allowed is removed. Example with allowed "P*#": "+1(555),123;4" becomes "1555P1234".
        /// </summary>
        private static void ValidateTelNumberChar(TelNumbers telItem)
        {
            if (_validTelChars != null)
            {
                if (_validTelChars.Contains(";"))
                {
                    telItem.TelNum = telItem.TelNum.Replace("W", ";");
                    telItem.TelNum = telItem.TelNum.Replace("w", ";");
                }
                else if (_validTelChars.Contains("W"))
                {
                    telItem.TelNum = telItem.TelNum.Replace(";", "w");
                }
                else
                {
                    telItem.TelNum = telItem.TelNum.Replace("W", "");
                    telItem.TelNum = telItem.TelNum.Replace("w", "");
                    telItem.TelNum = telItem.TelNum.Replace(";", "");
                }
                if (_validTelChars.Contains(","))
                {
                    telItem.TelNum = telItem.TelNum.Replace("P", ",");
                    telItem.TelNum = telItem.TelNum.Replace("p", ",");
                }
                else if (_validTelChars.Contains("P"))
                {
                    telItem.TelNum = telItem.TelNum.Replace(",", "P");
                }
                else
                {
                    telItem.TelNum = telItem.TelNum.Replace("P", "");
                    telItem.TelNum = telItem.TelNum.Replace("p", "");
                    telItem.TelNum = telItem.TelNum.Replace(",", "");
                }
            }

            if (!_validTelChars.Contains("+"))
            {
                telItem.TelNum = telItem.TelNum.Replace("+", "");
            }
            if (!_validTelChars.Contains("("))
            {
                telItem.TelNum = telItem.TelNum.Replace("(", "");
            }
            if (!_validTelChars.Contains(")"))
            {
                telItem.TelNum = telItem.TelNum.Replace(")", "");
            }
            if (!_validTelChars.Contains("N"))
            {
                telItem.TelNum = telItem.TelNum.Replace("N", "");
            }
            if (!_validTelChars.Contains("*"))
            {
                telItem.TelNum = telItem.TelNum.Replace("*", "");
            }
            if (!_validTelChars.Contains("#"))
            {
                telItem.TelNum = telItem.TelNum.Replace("#", "");
            }
            if (!_validTelChars.Contains("/"))
            {
                telItem.TelNum = telItem.TelNum.Replace("/", "");
            }
        }
        /// <summary>
        /// For the SIM template this gives a one-entry list and null enum info. Otherwise it gives
        /// an empty list and the enum info found at the path chosen by
        /// GetValidTelTypePathByTemplate.
        /// </summary>
        public void GetRepeatEnumInfo(out List<string> typeList, out EnumInfo repeatEnumInfo)
        {
            typeList = new List<string>();

            repeatEnumInfo = null;
            if (GuiTemplate.ToUpper() == "SIM")
            {
                typeList.Add("Mobile.Private");
                return;
            }

            repeatEnumInfo = _deviceProfile.GetEnumInfo((int)GetValidTelTypePathByTemplate(GuiTemplate));
        }

        public static PROFILECATEGORY_PHONEBOOK GetValidTelTypePathByTemplate(string template)
        {
            // The listed templates are compared upper-cased, and the "ANDROID" test is a
            // case-sensitive substring check on the template as given. All of these read
            // ANDROID_ACCOUNT, and every other template reads WM_TELCATEGORY.
            if (template.ToUpper() == "TOUCHWIZ2"  || 
                template.ToUpper() == "TOUCHWIZ"   || 
                template.ToUpper() == "DOMESTIC"   || 
                template.Contains("ANDROID")       ||
                template.ToUpper() == "LOCAL")
            {
                return PROFILECATEGORY_PHONEBOOK.ANDROID_ACCOUNT;
            }
            return PROFILECATEGORY_PHONEBOOK.WM_TELCATEGORY;
        }

        protected void Log(string msg)
        {
            // Wraps msg with fixed class and tag names before passing it to the logger at level 3.
            OBRARENLogger.Log(string.Format("[{0}/{1}/{2}]", "PhonebookProfile", "SIM_Profile", msg), 3);
        }
    }

}
