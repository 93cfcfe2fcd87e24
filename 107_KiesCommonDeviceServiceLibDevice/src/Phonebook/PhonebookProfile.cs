/*
 * Wraps a device phonebook profile and an optional metadata parser, and answers capability
 * questions such as maximum counts, maximum byte lengths, support flags, code pages and combo-box
 * type lists by looking up numeric profile paths through per-instance caches.
 * ConvertValidTargetItem is the main write path: it takes a PhonebookItem and edits it in place so
 * that its names, phone numbers, emails, URLs, addresses, relations, dates and photo fit what the
 * connected device's template and limits allow. Phone-number filtering depends on static fields
 * (_validTelChars, _validTelCount, _validEmailCount) that every instance shares. GetValidTypeList
 * fills those fields only while _validTelTypes is empty, so it has to run before any number is
 * filtered. When a COMException is caught during a profile-item lookup, the code clears
 * _isDeviceManagerRunning and returns an empty result rather than throwing.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
    using Kies.Common.Util;
    using Kies.Interface.Device;
    using Kies.UI.Controls;

    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    public class PhonebookProfile : PimsProfile
    {
        /// <summary>
        /// GuiTemplate upper-cases the profile value with the invariant culture before it is
        /// compared with these constants, so the constants have to stay upper case to match.
        /// </summary>
        public const string _gui_local = "LOCAL";
        public const string _gui_25gsb = "2.5GSM";
        public const string _gui_cdma = "CDMA";
        public const string _gui_wm = "WM";
        public const string _gui_symbian = "SYMBIAN";
        public const string _gui_3gsm = "3GSM";
        public const string _gui_domestic = "DOMESTIC";
        public const string _gui_sim = "SIM";
        public const string _gui_paragon = "PARAGON";
        public const string _gui_android = "ANDROID";
        public const string _gui_touchwiz = "TOUCHWIZ";
        public const string _gui_touchwiz2 = "TOUCHWIZ2";
        /// <summary>
        /// These are compared with GuiTemplateRevision, which is also upper-cased. In this file,
        /// MustHaveDefaultGroup tests the first three.
        /// </summary>
        public const string _GuiTemplateRevision_Honeycomb = "HONEYCOMB";
        public const string _GuiTemplateRevision_Icecream = "ICECREAM";
        public const string _GuiTemplateRevision_Jellybean = "JELLYBEAN";
        public const string _GuiTemplateRevision_Tizen = "TIZEN";
        /// <summary>
        /// GetProfileValueInt and MaxItemCount both read -1 as "no limit" and turn it into
        /// int.MaxValue. For example, a profile value of "-1" makes MaxItemCount return 2147483647.
        /// </summary>
        public const int InfinityIntSymbol = -1;

        public static SettingInfo _info = new SettingInfo();

        public bool IsAccount { get; set; }

        public static string PhonebookIconCopyedPath = string.Empty;

        /// <summary>
        /// These static fields are shared by all instances. _validTelChars, _validTelCount and
        /// _validEmailCount are reloaded by GetValidTypeList only when _validTelTypes is empty.
        /// Until then the counts keep their initial 14 and 10. With _validTelChars still empty,
        /// ValidateTelNumberChar strips every W, P, plus sign, punctuation and space, so only
        /// digits survive.
        /// </summary>
        private static string _validTelChars = string.Empty;
        private static int _validTelCount = 14;
        private static int _validEmailCount = 10;

        /// <summary>
        /// Rebuilt by GetValidTypeList. It is also overwritten as a side effect of
        /// GetValidTypeStringList(template), whose GetRepeatEnumInfo call writes a fresh list into
        /// it through an out parameter.
        /// </summary>
        public List<string> _validTelTypes;
        public List<string> _validEmailTypes;

        // SIM type on a profile
        private bool IsLocal;
        /// <summary>
        /// Set only by the full constructor. TelNumCnt uses it to choose the SIM counting rules,
        /// and IsSupportOutlookSync uses it when the profile lacks the field that property tests.
        /// </summary>
        private SIMType _profileSIMType;
        /// <summary>
        /// _deviceProfile is the phonebook profile behind every numeric-path lookup.
        /// _deviceProfileDevice is the device-level profile, read by property index for platform
        /// type, operator, SIM count and UTF16 support. _deviceProfileDevice stays null in the
        /// single-argument constructor.
        /// </summary>
        private IDeviceProfile _deviceProfile;
        private IDeviceProfile _deviceProfileDevice;
        /// <summary>
        /// Read through GetPropertyFromDeviceMetadataCache, always under the "SIM_PHONEBOOK"
        /// section. When it is null, every metadata flag is false and every metadata number is 0.
        /// </summary>
        private DeviceMetadatParser _deviceMetadataParser;

        // additional member variable for Low Api Syncabler.
        private bool _localWMSupportShortCut = false;
        /// <summary>
        /// The _local* fields back the WM shortcut properties only when IsLocal is true, which only
        /// the single-argument constructor sets. FixShortcutInfo fills them. In every other case
        /// the setters drop the write and the getters read the TEL_DIAL metadata property.
        /// </summary>
        private string _localWMShortCutInvalidValues = string.Empty;
        private int _localWMShortCutMaxValue = 0;
        private int _localWMShortCutMinValue = 0;
        /// <summary>
        /// Comes from the model database property "ForceLastnameEnabled". When it is set,
        /// LastNameMaxByte borrows FirstNameMaxByte if the profile gives the last name no length.
        /// </summary>
        private bool _forceEnableLastname = false;

        public SIMType ProfileSimType
        {
            get
            {
                return _profileSIMType;
            }
        }

        public IDeviceProfile DeviceProfile
        {
            get
            {
                return _deviceProfile;
            }
        }

        /// <summary>
        /// IsSupportAsyncObex and AsyncObexFilePath read the same path. The field's presence means
        /// support, and its value is the file path. A missing field or an empty value gives
        /// string.Empty.
        /// </summary>
        public bool IsSupportAsyncObex
        {
            get
            {
                return GetProfileEnabled(327768);
            }
        }
        public string AsyncObexFilePath
        {
            get
            {
                DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(327768);
                if (null == fieldInfo || string.IsNullOrEmpty(fieldInfo.value))
                {
                    return string.Empty;
                }

                return fieldInfo.value;
            }
        }

        /// <summary>
        /// Empty when there is no phonebook profile or the field is missing or empty.
        /// ConvertValidTargetItem returns null in that case. Repeated reads are cheap because the
        /// field info is cached after the first lookup.
        /// </summary>
        public string GuiTemplate
        {
            get
            {
                DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(327682);
                if (null != fieldInfo && !string.IsNullOrEmpty(fieldInfo.value))
                {
                    return fieldInfo.value.ToUpper(CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// SupportOnlyAddressField checks the address limits only when this value is non-empty, so
        /// profiles without a revision always report false there.
        /// </summary>
        public string GuiTemplateRevision
        {
            get
            {
                DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(327781);
                if (null != fieldInfo && !string.IsNullOrEmpty(fieldInfo.value))
                {
                    return fieldInfo.value.ToUpper(CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// TargetMarket is copied from IDeviceInfo in the full constructor. When no device info is
        /// given it stays null, and both market checks return false.
        /// </summary>
        public bool IsKoreanTargetModel
        {
            get
            {
                return !string.IsNullOrEmpty(TargetMarket) && TargetMarket.ToUpper() == "KOREA";
            }
        }

        /// <summary>
        /// lunicolarCalendar uses this to choose ChineseLunisolarCalendar. Every other market,
        /// including an unset one, gets KoreanLunisolarCalendar.
        /// </summary>
        public bool IsChineseTargetModel
        {
            get
            {
                return !string.IsNullOrEmpty(TargetMarket) && TargetMarket.ToUpper() == "CHINA";
            }
        }

        public string TargetMarket { get; set; }
        
        /// <summary>
        /// Set in Init when the device property for platform type equals "space", compared without
        /// case. It stays false when there is no device profile.
        /// </summary>
        public bool IsPlatformSpace = false; // only for MPD XML changes.

        /// <summary>
        /// Lower-cased in Init. GetValidTelChar switches on the lower-case names, and only for the
        /// domestic template.
        /// </summary>
        public string Operator = string.Empty;

        public bool IsGoogleAccount { get; set; }

        public bool IsSupportUpgradeModel { get; set; }

        /// <summary>
        /// Init sets this to true. Any catch block that sees a COMException clears it, and nothing
        /// in this file sets it back.
        /// </summary>
        private bool _isDeviceManagerRunning = false;

        /// <summary>
        /// Uses the same condition as the first branch of ValidateAddressField: every structured
        /// address part has a limit of 0 and the extended part has room. For example, limits of
        /// 0,0,0,0,0,0 and an extended limit of 200 give true. Unlike ValidateAddressField, this
        /// property also requires a non-empty GuiTemplateRevision.
        /// </summary>
        public bool SupportOnlyAddressField
        {
            get
            {
                if (!string.IsNullOrEmpty(GuiTemplateRevision))
                {
                    if (AddressCountryMaxByte == 0 && AddressRegionMaxByte == 0 && AddressLocalityMaxByte == 0
                                   && AddressStreetMaxByte == 0 && AddressZipMaxByte == 0 && AddressPostalCodeMaxByte == 0
                                   && AddressExtendedMaxByte > 0)
                    {

                        return true;
                    }

                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// True when the metadata parser returns an "FDN" property under SIM_PHONEBOOK. False when
        /// there is no parser.
        /// </summary>
        public bool IsSIMFDNEnabled
        {
            get
            {
                return GetSIMMetadataEnabled("FDN");
            }
        }


        /// <summary>
        /// In local mode the value comes from the backing field that FixShortcutInfo sets.
        /// Otherwise the TEL_DIAL metadata property's presence decides, and assignments are
        /// silently ignored.
        /// </summary>
        private bool IsWMSupportShortCut
        {
            get
            {
                if (IsLocal)
                {
                    return _localWMSupportShortCut;
                }

                return GetMetadataEnabled("TEL_DIAL");
            }

            set
            {
                if (!IsLocal)
                {
                    return;
                }

                _localWMSupportShortCut = value;
            }
        }
        private string WMShortCutInvalidValues
        {
            get
            {
                if (IsLocal)
                {
                    return _localWMShortCutInvalidValues;
                }

                return GetMetadataLimitedValue("TEL_DIAL");
            }
            set
            {
                if (!IsLocal)
                {
                    return;
                }

                _localWMShortCutInvalidValues = value;
            }
        }
        private int WMShortCutMaxValue
        {
            get
            {
                if (IsLocal)
                {
                    return _localWMShortCutMaxValue;
                }

                return GetMetadataMaxValue("TEL_DIAL");
            }
            set
            {
                if (!IsLocal)
                {
                    return;
                }

                _localWMShortCutMaxValue = value;
            }
        }

        /// <summary>
        /// A missing field defaults to "false". The value is lower-cased and then parsed with
        /// bool.TryParse, so "TRUE" gives true, and an unparsable value such as "yes" gives false.
        /// </summary>
        public bool IsSupportBirthdayYear
        {
            get
            {
                bool boolean = false;
                string Value = GetProfileValueString(327794, "false").ToLower();
                bool res = bool.TryParse(Value, out boolean);
                if (res == false)
                {
                    return false;
                }
                else
                {
                    return boolean;
                }
            }

        }

        private int WMShortCutMinValue
        {
            get
            {
                if (IsLocal)
                {
                    return _localWMShortCutMinValue;
                }

                return GetMetadataMinValue("TEL_DIAL");
            }
            set
            {
                if (!IsLocal)
                {
                    return;
                }

                _localWMShortCutMinValue = value;
            }
        }

        /// <summary>
        /// The source depends on the template. WM reads the TEL_DIAL limited value (or, in local
        /// mode, the comma list from FixShortcutInfo). The domestic template reads its own path and
        /// defaults to empty. Every other template reads a shared path and also defaults to empty.
        /// </summary>
        public string SpeedDialInvalidValue
        {
            get
            {
                switch (GuiTemplate)
                {
                    case _gui_wm:
                        return WMShortCutInvalidValues;
                    case _gui_domestic:
                        return GetProfileValueString(327767, string.Empty);
                    default:
                        return GetProfileValueString(327714); 
                }
            }
        }

        /// <summary>
        /// WM takes the range from metadata or from FixShortcutInfo. Every other template takes it
        /// from profile counts, where a missing field gives 0.
        /// </summary>
        public int SpeedDialMinCnt
        {
            get
            {
                if (GuiTemplate == _gui_wm)
                {
                    return WMShortCutMinValue;
                }
                return GetProfileMaxCnt(327713); 
            }
        }

        /// <summary>
        /// A result of 0 turns IsSpeedDialSupport false, and ValidateTelNumberCharOfTelNumbers then
        /// sets each number's TelShortCut to -1.
        /// </summary>
        public int SpeedDialMaxCnt
        {
            get
            {
                if (GuiTemplate == _gui_wm)
                {
                    return WMShortCutMaxValue;
                }
                return GetProfileMaxCnt(327712); 
            }
        }

        public string MaxItemCountString
        {
            get
            {
                return GetProfileValueString(327690);
            }
        }


        /// <summary>
        /// A missing or unparsable field gives int.MaxValue, and a -1 value also gives
        /// int.MaxValue. For example, "500" gives 500.
        /// </summary>
        public int MaxItemCount
        {
            get
            {
                int item = GetProfileValueInt(327690, int.MaxValue);

                return item != -1 ? item : int.MaxValue;
            }
        }

        /// <summary>
        /// SIM, SIM2 and SIM3 get a count from 0 to 3, based on whether the number has any length
        /// and whether the two extra slot paths allow more than one entry. For example, a max byte
        /// of 20, a first slot count of 3 and a missing second slot return 2. USIM and every other
        /// type sum the per-type category counts, falling back to the plain count.
        /// </summary>
        public int TelNumCnt
        {
            get
            {
                switch (_profileSIMType)
                {
                    case SIMType.SIM:
                    case SIMType.SIM2:
                    case SIMType.SIM3:
                        if (TelNumMaxByte <= 1)
                        {
                            return 0;
                        }
                        else if (GetProfileMaxCnt(327710) <= 1)
                        {
                            return 1;
                        }


                        if (GetProfileMaxCnt(327711) <= 1)
                        {
                            return 2;
                        }

                        return 3;
                    case SIMType.USIM:
                    default:

                        return GetProfileMaxCnt(327709, 327706);
                }
            }
        }

        /// <summary>
        /// These count properties go through GetProfileMaxCnt, so a missing field gives 0.
        /// ValiateEmailFidld, ValiateUrlsField and the other trimming validators then cut the
        /// matching list down to empty.
        /// </summary>
        public int EmailMaxCnt
        {
            get
            {
                return GetProfileMaxCnt(327717); 
            }
        }

        public int ImMaxCnt
        {
            get
            {
                return GetProfileMaxCnt(327721); 
            }
        }

        public int MemoMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327760); 
            }
        }

        public int AddressMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327723); 
            }
        }

        public int NicknameMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327761); 
            }
        }

        public int OrganizationMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327762); 
            }
        }

        public int UrlMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327719); 
            }
        }

        /// <summary>
        /// Defaults to 100 when the field is missing or unparsable. A value of -1 becomes
        /// int.MaxValue through GetProfileValueInt.
        /// </summary>
        public int GroupMaxCount
        {
            get
            {
                return GetProfileValueInt(327771, 100); 
            }
        }

        /// <summary>
        /// Every *MaxByte property returns the field's maxLength, or 0 when the field is missing.
        /// The validators treat 0 as "field not supported". For example, ValiateRelations moves
        /// Spouse into RelationList when SpouseMaxByte is 0.
        /// </summary>
        public int FirstNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327697); 
            }
        }

        /// <summary>
        /// The fallback applies only when the profile gives 0 and _forceEnableLastname is set. For
        /// example, a profile with first name 30 and last name 0 then reports 30 here.
        /// </summary>
        public int LastNameMaxByte
        {
            get
            {
                int lastnameMaxByte = GetProfileMaxLength(327699);
                if (lastnameMaxByte == 0 && _forceEnableLastname == true && lastnameMaxByte == 0)
                {
                    lastnameMaxByte = FirstNameMaxByte;
                }
                return lastnameMaxByte;
            }
        }

        public int MiddleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327698); 
            }
        }

        public int ReadingFirstNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327703); 
            }
        }

        public int ReadingLastNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327704); 
            }
        }

        public int ReadingMiddleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327705); 
            }
        }

        public int DisplayNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327701); 
            }
        }

        public int TelNumMaxByte
        {
            get
            {
                return GetProfileMaxLength(327708); 
            }
        }


        public int EmailMaxByte
        {
            get
            {
                return GetProfileMaxLength(327716); 
            }
        }

        public int MessengerMaxByte
        {
            get
            {
                return GetProfileMaxLength(327720); 
            }
        }

        public int UrlMaxByte
        {
            get
            {
                return GetProfileMaxLength(327718); 
            }
        }

        public int MemoMaxByte
        {
            get
            {
                return GetProfileMaxLength(327744); 
            }
        }

        public int NicknameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327702); 
            }
        }

        public int GroupMaxByte
        {
            get
            {
                return GetProfileMaxLength(327772);
            }
        }

        public int TitleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327696); 
            }
        }

        public int SuffixNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327700); 
            }
        }

        public int SpouseMaxByte
        {
            get
            {
                return GetProfileMaxLength(327750); 
            }
        }

        public int ChildrenMaxByte
        {
            get
            {
                return GetProfileMaxLength(327751); 
            }
        }

        public int AssistantNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327736); 
            }
        }

        public int AssistantNumberMaxByte
        {
            get
            {
                return GetProfileMaxLength(327737); 
            }
        }

        public int OrganizationNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327732); 
            }
        }

        public int OrganizationDepartmentMaxByte
        {
            get
            {
                return GetProfileMaxLength(327733); 
            }
        }

        public int OrganizationPositionMaxByte
        {
            get
            {
                return GetProfileMaxLength(327734); 
            }
        }

        /// <summary>
        /// WMManagerMaxByte and ManagerMaxByte read the same path and always return the same value.
        /// </summary>
        public int WMOfficeLocationMaxByte
        {
            get
            {
                return GetProfileMaxLength(327735); 
            }
        }

        public int WMManagerMaxByte
        {
            get
            {
                return GetProfileMaxLength(327738); 
            }
        }

        public int AddressExtendedMaxByte
        {
            get
            {
                return GetProfileMaxLength(327728); 
            }
        }

        public int AddressCountryMaxByte
        {
            get
            {
                return GetProfileMaxLength(327729); 
            }
        }

        public int AddressRegionMaxByte
        {
            get
            {
                return GetProfileMaxLength(327725); 
            }
        }

        public int AddressLocalityMaxByte
        {
            get
            {
                return GetProfileMaxLength(327726); 
            }
        }

        public int AddressStreetMaxByte
        {
            get
            {
                return GetProfileMaxLength(327727); 
            }
        }

        public int AddressZipMaxByte
        {
            get
            {
                return GetProfileMaxLength(327724); 
            }
        }

        public int AddressPostalCodeMaxByte
        {
            get
            {
                return GetProfileMaxLength(327730); 
            }
        }

        public int ManagerMaxByte
        {
            get
            {
                return GetProfileMaxLength(327738); 
            }
        }

        public int GovermentIDMaxByte
        {
            get
            {
                return GetProfileMaxLength(327747); 
            }
        }

        public int AccountMaxByte
        {
            get
            {
                return GetProfileMaxLength(327749); 
            }
        }

        public int CustomerIDMaxByte
        {
            get
            {
                return GetProfileMaxLength(327748); 
            }
        }

        public int HobbyMaxByte
        {
            get
            {
                return GetProfileMaxLength(327743); 
            }
        }

        public int BloodyTypeMaxByte
        {
            get
            {
                return GetProfileMaxLength(327742); 
            }
        }
                
        /// <summary>
        /// Requires every condition at once: the _gui_android template, an account profile, a
        /// Google account, multi-group support, and a revision of HONEYCOMB, ICECREAM or JELLYBEAN.
        /// A TIZEN or empty revision gives false.
        /// </summary>
        public bool MustHaveDefaultGroup
        {
            get
            {
                return GuiTemplate == PhonebookProfile._gui_android && IsAccount && IsGoogleAccount && SupportMultiGroup &&
                       (GuiTemplateRevision == _GuiTemplateRevision_Honeycomb || GuiTemplateRevision == _GuiTemplateRevision_Icecream || GuiTemplateRevision == _GuiTemplateRevision_Jellybean);
            }
        }

        /// <summary>
        /// The rules differ by profile. For an _gui_android account profile, a missing value counts
        /// as supported, and only "false" or a disabled group move turns it off. For any other
        /// profile, a missing value means unsupported. For example, a null value gives true on an
        /// account profile whose group move is allowed, but false on a non-account profile.
        /// </summary>
        public bool SupportMultiGroup
        {
            get
            {
                bool nProfileValue = false;
                string value = GetProfileValueString(327775, null);
                if (GuiTemplate == PhonebookProfile._gui_android && IsAccount == true)
                {
                    nProfileValue = ((value != null && value.ToLower().Equals("false") == true) || IsGroupMoveDisabled == true) ? false : true;
                }
                else
                {
                    nProfileValue = (value == null || value.ToLower().Equals("false") == true) ? false : true;
                }

                return nProfileValue;
            }
        }

        /// <summary>
        /// For an _gui_android account profile, a missing value gives 65535. A "false" value or a
        /// disabled group move gives 1. Otherwise the count field is read with a default of 1.
        /// Every other profile reads the count field directly, still with 1 as the default.
        /// </summary>
        public int GroupDuplicateMaxCount
        {
            get
            {
                int nProfileValue = 1;
                if (GuiTemplate == PhonebookProfile._gui_android && IsAccount == true)
                {
                    string value = GetProfileValueString(327775, null);
                    if (value == null)
                    {
                        nProfileValue = 65535;
                    }
                    else
                    {
                        nProfileValue = (value.ToLower().Equals("false") == true || IsGroupMoveDisabled == true) ? 1 : GetProfileValueInt(327776, 1);
                    }
                }
                else
                {
                    nProfileValue = GetProfileValueInt(327776, 1);
                }

                return nProfileValue;
            }
        }
                
        /// <summary>
        /// A field accepts line breaks when its profile dataType is "text", compared without case.
        /// A missing field yields an empty type and therefore false.
        /// </summary>
        public bool AddressExtendedAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327728).ToLower() == "text";
            }
        }

        public bool AddressCountryAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327729).ToLower() == "text";
            }
        }

        public bool AddressRegionAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327725).ToLower() == "text";
            }
        }

        public bool AddressLocalityAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327726).ToLower() == "text";
            }
        }

        public bool AddressStreetAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327727).ToLower() == "text";
            }
        }

        public bool AddressPostalCodeAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327730).ToLower() == "text";
            }
        }

        public bool AddressZipAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327724).ToLower() == "text";
            }
        }

        public bool IsMemoAcceptReturn
        {
            get
            {
                if (GetProfileFieldType(327744).ToLower() == "text")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// For the SIM template, the answer depends on the device profile's UTF16 flag: "9998" when
        /// it is set, "9999" otherwise. ValidateSIMNameFields int.Parses this string and passes it
        /// to the GSM size helper. Other templates take the first-name field's charset, mapped
        /// through Charset2CodePage.
        /// </summary>
        public string CodePage
        {
            get
            {
                if (GuiTemplate == _gui_sim)
                {
                    string simSupportUTF16 = _deviceProfileDevice.GetPropertyValue(18);

                    if (!string.IsNullOrEmpty(simSupportUTF16) && simSupportUTF16.ToUpper() == "UTF16")
                        return "9998"; //return UCS2
                    else
                        return "9999";
                }
                else
                {
                    return GetCodePage(327697); // see ftphonebook.dpc
                }
            }
        }

        /// <summary>
        /// Uses the group-name field's charset, with no template special case. A field without a
        /// charset gives "65001".
        /// </summary>
        public string GroupNameCodePage
        {
            get
            {
                    return GetCodePage(327772);                
            }
        }

        public bool IsSpeedDialSupport
        {
            get
            {                
                return SpeedDialMaxCnt > 0;
            }
        }

        public bool IsGroupSupported
        {
            get
            {
                return GetProfileEnabled(327771);
            }
        }

        /// <summary>
        /// The _gui_android template always reports photo support. Other templates need the photo
        /// field to be present. InitializeNotSupportedFields clears the item's photo when this is
        /// false.
        /// </summary>
        public bool IsPhotoSupported
        {
            get
            {
                if (GuiTemplate == _gui_android)
                {
                    return true;
                }
                else
                {
                    return GetProfileEnabled(327691);
                }
            }
        }

        /// <summary>
        /// A missing field defaults to "FALSE". Only "TRUE", compared without case, enables it. The
        /// null check covers a field that is present but has no value.
        /// </summary>
        public bool IsSupportFullSizePhotoLoading
        {
            get
            {
                String nProfileValue = GetProfileValueString(327769, "FALSE");
                return (nProfileValue != null && nProfileValue.ToUpper() == "TRUE" );
            }
        }

        public bool IsSupportFavorite
        {
            get
            {
                String nProfileValue = GetProfileValueString(327770, "FALSE");
                return (nProfileValue != null && nProfileValue.ToUpper() == "TRUE");
            }
        }

        public bool IsIconPhotoSupported
        {
            get
            {
                return GetProfileEnabled(327692);
            }
        }

        /// <summary>
        /// For the domestic template, birthday and anniversary share one field. An empty or missing
        /// value means birthday is supported, and a non-empty value means anniversary is supported,
        /// so exactly one of the two is true.
        /// </summary>
        public bool IsBirthdaySupported
        {
            get
            {
                if (GuiTemplate == _gui_domestic)
                {
                    DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(327741);
                    return null == fieldInfo || string.IsNullOrEmpty(fieldInfo.value);
                }

                return GetProfileEnabled(327739);
            }
        }

        /// <summary>
        /// This is the mirror of IsBirthdaySupported under the domestic template. Other templates
        /// read their own anniversary path.
        /// </summary>
        public bool IsAnniversarySupported
        {
            get
            {
                if (GuiTemplate == _gui_domestic)
                {
                    DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(327741);
                    return null != fieldInfo && !string.IsNullOrEmpty(fieldInfo.value);
                }

                return GetProfileEnabled(327740);
            }
        }

        public bool IsMultiAnniversarySupported
        {
            get
            {
                return GetProfileEnabled(327784);
            }
        }

        /// <summary>
        /// A count of 0 falls back to 1 when a single anniversary is supported and to 0 otherwise.
        /// For example, a missing multi-anniversary field with anniversary support returns 1, and a
        /// count of 3 returns 3.
        /// </summary>
        public int AnniversaryMaxCount
        {
            get
            {
                int item = GetProfileMaxCnt(327784);
            
                return item == 0 ? IsAnniversarySupported ? 1 : 0 : item;
            }
        }

        public bool IsGroupMoveDisabled
        {
            get
            {
                return GetProfileEnabled(327777);
            }
        }

        /// <summary>
        /// Always the negation of IsGroupMoveDisabled, since both test the presence of the same
        /// field.
        /// </summary>
        public bool IsGroupMoveSupported
        {
            get
            {
                return !GetProfileEnabled(327777);
            }
        }


        public bool IsLunarSupported
        {
            get
            {
                return GetProfileEnabled(327694); 
            }
        }

        /// <summary>
        /// The profile value is treated as an exclusive upper bound, so 1 is subtracted. The
        /// default 2100 gives 2099, and "2037" gives 2036.
        /// </summary>
        public int MaximumYear
        {
            get
            {
                int year = GetProfileValueInt(327792, 2100) - 1;
                    return year;
            }
        }

        public int MinimumYear
        {
            get
            {
                return GetProfileValueInt(327793, 1900);
            }
        }

        /// <summary>
        /// The default "pPwW+*#" applies only when the field is missing. A field that is present
        /// but empty makes GetValidTelChar use the same default.
        /// </summary>
        public string DialChar
        {
            get
            {
                return GetProfileValueString(327693, "pPwW+*#");
            }
        }

        public string IconPath
        {
            get
            {
                return GetProfileValueString(327692); 
            }
        }

        public string GroupIconPath
        {
            get
            {
                return GetProfileValueString(327774);
            }
        }

        /// <summary>
        /// Caches the icon count. -1 means not yet computed. A result of 0 or less is recomputed on
        /// each read, so a folder found empty is checked again later.
        /// </summary>
        private int _iconCount = -1;
        private int IconCount
        {
            get
            {
                if (!IsIconPhotoSupported)
                {
                    return -1;
                }
                else if (_iconCount <= 0)
                {
                    // The count comes from the icon files under
                    // PhonebookDeviceDataStore.PhonebookIconCopyedPath.
                    // InitializeNotSupportedFields compares icon indexes against it.
                    _iconCount = PhonebookIconHelper.GetIconCount(PhonebookDeviceDataStore.PhonebookIconCopyedPath);
                }   

                return _iconCount;
            }
        }

        /// <summary>
        /// Returns 0 with no device profile or without dual-SIM support. With support, the swap
        /// flag gives 2, the dual flag gives 3, and neither gives 1. The swap flag is tested first,
        /// so having both set gives 2.
        /// </summary>
        public int SupportSIMCount
        {
            get
            {
                if (_deviceProfileDevice == null)
                {
                    return 0; 
                }
                else
                {
                    // The null-coalescing keeps ToLower from running on a missing property, which
                    // then simply counts as "not dual SIM".
                    string DualSIMSupport = (_deviceProfileDevice.GetPropertyValue(72) ?? string.Empty).ToLower();
                    if (DualSIMSupport == "true")
                    {
                        string swap = _deviceProfileDevice.GetPropertyValue(16);
                        string dual = _deviceProfileDevice.GetPropertyValue(17);

                        if (swap != null && swap.ToLower() == "true")
                        {
                            return 2;
                        }
                        else if (dual != null && dual.ToLower() == "true")
                        {
                            return 3;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 0; 
                    }                    
                }
            }         
        }

        public bool IsSupportSuffixName
        {
            get
            {
                return GetProfileEnabled(327700);
            }
        }

        public bool IsSupportReadingFirstName
        {
            get
            {
                return GetProfileEnabled(327703);
            }
        }

        public bool IsSupportReadingMiddleName
        {
            get
            {
                return GetProfileEnabled(327705);
            }
        }

        public bool IsSupportReadingLastName
        {
            get
            {
                return GetProfileEnabled(327704);
            }
        }

        public bool IsSupportAddress
        {
            get
            {
                return GetProfileEnabled(327722);
            }
        }

        /// <summary>
        /// The field must be present and parse to a non-zero value. A non-numeric value parses to
        /// the default 0 and fails. A value of -1 becomes int.MaxValue and passes.
        /// </summary>
        public bool IsSupportPhotoGroup
        {
            get
            {
                return GetProfileEnabled(327773) && GetProfileValueInt(327773) != 0;
            }
        }

        public bool IsSupportDisplayName
        {
            get
            {
                return GetProfileEnabled(327701);
            }
        }

        public int BizDefaultGroupIndex
        {
            get
            {
                return GetProfileValueInt(327695, 5);
            }
        }

        /// <summary>
        /// Only the presence of the field matters, not its value.
        /// </summary>
        public bool IsMultipleAccountSupport
        {
            get
            {
                return null != GetFieldInfoFromDeviceProfileCache(327764);
            }
        }

        /// <summary>
        /// A missing field returns an empty string, so the comparison yields false rather than
        /// throwing.
        /// </summary>
        public bool IsAccountGroupSeperated
        {
            get
            {
                return GetProfileValueString(327765).ToUpper() == "TRUE";
            }
        }

        /// <summary>
        /// Groups count as editable when the first field is "FALSE" or the second is "TRUE",
        /// compared without case. Missing fields give empty strings and count as neither.
        /// </summary>
        public bool IsGroupEditable
        {
            get
            {
                return (GetProfileValueString(327778).ToUpper() == "FALSE" || GetProfileValueString(327779).ToUpper() == "TRUE"); 
            }
        }

        public int EventMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327789);
            }
        }

        public int RelationMaxCount
        {
            get
            {
                return GetProfileMaxCnt(327786);
            }
        }

        public int RelationMaxByte
        {
            get
            {
                return GetProfileMaxLength(327788);
            }
        }

        public bool IsDomestic
        {
            get
            {
                return GuiTemplate == _gui_domestic;
            }
        }

        public bool IsSupportIcon
        {
            get
            {
                return GetProfileEnabled(327692);
            }
        }

        /// <summary>
        /// With no phonebook profile the answer is true. A missing field allows it only when the
        /// SIM type is None. A present field allows it unless its value is "FALSE", compared
        /// without case, and a null value counts as allowed.
        /// </summary>
        public bool IsSupportOutlookSync
        {
            get
            {
                if (_deviceProfile == null)
                {
                    return true;
                }
                else
                {
                    DataFieldInfo isOutlookSupported = _deviceProfile.GetFieldInfo(327766);
                    if (isOutlookSupported == null)
                    {
                        return _profileSIMType == SIMType.None;
                    }
                    else
                    {
                        return isOutlookSupported.value == null || isOutlookSupported.value.ToUpper() != "FALSE";
                    }
                }
            }
        }

        public bool IsDeviceManagerRunning
        {
            get
            {
                return _isDeviceManagerRunning;
            }
        }

//================================================================================================================
// Cached Properties.
//================================================================================================================
        #region _cached Profiles _enumCaches, _infoCaches, _infoProps, _profileItemCaches
        Dictionary<int, DataFieldInfo> _infoCaches = new Dictionary<int, DataFieldInfo>();
        /// <summary>
        /// These caches are keyed by profile path or property name and are never cleared. Null
        /// answers are stored too, so a missing field costs one device lookup per instance. A
        /// lookup that throws stores nothing and is retried on the next call.
        /// </summary>
        Dictionary<int, EnumInfo> _enumCaches = new Dictionary<int, EnumInfo>();
        Dictionary<int, IProfileItem> _profileItemCaches = new Dictionary<int, IProfileItem>();

        Dictionary<string, DevPropertyWrapper> _infoProps = new Dictionary<string, DevPropertyWrapper>();
        #endregion _cached Profiles _enumCaches, _infoCaches, _infoProps, _profileItemCaches      

//================================================================================================================
// Ctors.
//================================================================================================================
        #region Constructors: PhonebookProfile()
        public PhonebookProfile()
        {            
        }

        /// <summary>
        /// Delegates with isAccount false, so IsAccount stays false and the _gui_android account
        /// rules in SupportMultiGroup and GroupDuplicateMaxCount do not apply.
        /// </summary>
        public PhonebookProfile(IDeviceProfile deviceProfilePhonebook, DeviceMetadatParser metaData, SIMType simType, IDeviceProfile deviceProfileDevice, IDeviceInfo deviceInfo, SyncAccountInfo account)
            : this(deviceProfilePhonebook, metaData, simType, deviceProfileDevice, deviceInfo, false, account)
        {        
        }

        /// <summary>
        /// The SIM type is stored before Init runs. deviceInfo and account may be null: the market,
        /// last-name and upgrade flags then keep their defaults, and IsGoogleAccount stays false.
        /// </summary>
        public PhonebookProfile(IDeviceProfile deviceProfilePhonebook, DeviceMetadatParser metaData, SIMType simType, IDeviceProfile deviceProfileDevice, IDeviceInfo deviceInfo, bool isAccount, SyncAccountInfo account)
        {
            _profileSIMType = simType;
            Init(deviceProfilePhonebook, metaData, deviceProfileDevice);
            
            if (deviceInfo != null)
            {
                _forceEnableLastname = deviceInfo.GetModelDBProperty("ForceLastnameEnabled") == "true";
                TargetMarket = deviceInfo.TargetMarket;
                IsSupportUpgradeModel = deviceInfo.IsSupportUpgrageModel();
            }

            IsAccount = isAccount;
            if(account != null) IsGoogleAccount = SyncAccountInfo.IsGoogleAccountName(account.Name);
        }

        /// <summary>
        /// Local mode. With no metadata parser and no device profile, the WM shortcut properties
        /// use their local fields, and device-level properties such as SupportSIMCount return 0.
        /// </summary>
        public PhonebookProfile(IDeviceProfile deviceProfilePhonebook)
        {
            IsLocal = true;
            Init(deviceProfilePhonebook,null,null);            
        }

        /// <summary>
        /// A null deviceProfileDevice leaves _deviceProfileDevice, IsPlatformSpace and Operator at
        /// their defaults. The phonebook profile and parser are stored even when they are null.
        /// </summary>
        private void Init(IDeviceProfile deviceProfile, DeviceMetadatParser metaData, IDeviceProfile deviceProfileDevice)
        {
            if (deviceProfileDevice != null)
            {
                _deviceProfileDevice = deviceProfileDevice;
                string platformType = deviceProfileDevice.GetPropertyValue(5);
                IsPlatformSpace = platformType != null && platformType.ToLower() == "space";                
                string @operator = deviceProfileDevice.GetPropertyValue(7);
                if (@operator != null)
                {
                    Operator = @operator.ToLower();
                }
            }
            _deviceProfile = deviceProfile;
            _deviceMetadataParser = metaData;

            _isDeviceManagerRunning = true;
        }
        #endregion Constructors: PhonebookProfile() 

        /// <summary>
        /// Returns false when there is no parser, and otherwise the parser's LoadXML result.
        /// Metadata lookups store their first answer per name in _infoProps, so a lookup made
        /// before loading keeps that answer.
        /// </summary>
        public bool InitMetadata()
        {
            if (_deviceMetadataParser == null)
            {
                return false;
            }
            return _deviceMetadataParser.LoadXML();
        }

        
      
        /// <summary>
        /// Derives the shortcut range and the invalid slots from the item's shortcut list.
        /// ShortcutList must have at least one entry, because index 0 is read. For example, 9
        /// shortcuts starting at 1, with slots "3" and "7" invalid, give min 1, max 9 and "3,7".
        /// Outside local mode the setters ignore all of this.
        /// </summary>
        public void FixShortcutInfo(PhoneBookData tempData)
        {
            this.IsWMSupportShortCut = true;
            this.WMShortCutMinValue = tempData.ShortcutList[0].StartNumber;
            this.WMShortCutMaxValue = tempData.ShortcutList.Count - 1 + this.WMShortCutMinValue;
            string str = string.Empty;
            bool flag = true;
            foreach (ShortcutItem item in tempData.ShortcutList)
            {
                if (item.InvalidNumber)
                {
                    str = flag ? item.StrIndex : string.Format("{0},{1}", str, item.StrIndex);
                    flag = false;
                }
            }
            this.WMShortCutInvalidValues = str;
        }
/// <summary>        
/// TelNumCnt profile에 대해 enumpath를 추가했는데 
/// template가 sim일 경우 터치위즈 및 기타 template와는 다르게 처리하는 부분이 있음 
/// </summary>
/// <param name="deviceProfile"></param>
/// <returns></returns>
        private int GetProfileTypesMaxCnt(IDeviceProfile deviceProfile, string template)
        {
            // For the SIM template, the count is 1 plus one for each extra slot path whose count
            // is positive, so both slots present give 3. Other templates sum the per-type category
            // counts, for example Mobile 2 plus Home 1 gives 3, and fall back to TelNumCnt when
            // there are no categories. GetValidTypeList stores the result as the static
            // _validTelCount.
            int item = 0;                       

            if (template == _gui_sim)
            {
                item = 1;
                DataFieldInfo itemInfo = deviceProfile.GetFieldInfo(327710);

                if (itemInfo != null && itemInfo.count > 0)
                {
                    item++;
                }

                itemInfo = deviceProfile.GetFieldInfo(327711);
                if (itemInfo != null && itemInfo.count > 0)
                {
                    item++;
                }                
            }
            else
            {
                Dictionary<string, int> dicTypeCategory = GetTypeCategoryMaxCountDic(327706);

                if (dicTypeCategory == null || dicTypeCategory.Count == 0)
                {
                    return TelNumCnt;
                }

                Dictionary<string, int>.ValueCollection telNumberValues = dicTypeCategory.Values;
                foreach (int telNumberValue in telNumberValues)
                {
                    item += telNumberValue;
                }
            }            
            return item;
        }

        /// <summary>
        /// Profile에 대해 email type count을 enumpath로 return
        /// </summary>
        /// <param name="deviceProfile"></param>
        /// <returns></returns>
        private int GetProfileEmailMaxCnt(IDeviceProfile deviceProfile)
        {
            // Returns 0 without a profile, the email field's count when the field exists, and 10
            // otherwise. GetValidTypeList stores this in the static _validEmailCount, which
            // ValidateSIMFields then decrements.
            if (_deviceProfile == null)
                return 0;

            DataFieldInfo emailNumberProfile = _deviceProfile.GetFieldInfo(327717);

            if (emailNumberProfile != null)
            {
                return emailNumberProfile.count;
            }
            return 10;
        }


       
      

//================================================================================================================
// GuiTemplate에 종속적인 Valid한 Type 정의.
//================================================================================================================
        /// <summary>
        /// Return valid chars of telnumber for DB sync
        /// </summary>
        private string GetValidTelChar(IDeviceProfile deviceprofile, string template)
        {
            // The checks run in order. An empty DialChar gives the default set. Otherwise a
            // non-domestic template or an empty Operator returns DialChar unchanged, and only
            // domestic profiles with a known operator get a fixed set. For example, domestic with
            // "skt" gives "P*#+", and domestic with an unlisted operator gives "P*#".
            string telValidChar = string.Empty;
            
            if (string.IsNullOrEmpty(DialChar)) //default
            {
                return "pPwW+*#";
            }

            if (string.IsNullOrEmpty(Operator) || !IsDomestic)
            {
                return DialChar;
            }

            switch (this.Operator)
            {
                case "skt":
                case "s1":
                    return "P*#+";
                case "renlenix":
                    return "P*#+W";
                default:
                    return "P*#";
            }
        }

        #region Template에 종속적인 Tel 정의.
        /// <summary>
        /// For the SIM template the result is always the single "Mobile.Private". Otherwise the
        /// repeat enum's names are returned with '-' turned into '.', so "Mobile-Private" becomes
        /// "Mobile.Private" and matches TelNumbers type keys.
        /// </summary>
        private List<string> GetValidTypeStringList(string template)
        {
            EnumInfo repeatEnumInfo;
            GetRepeatEnumInfo(out _validTelTypes, out repeatEnumInfo, template);

            List<string> enumStrList = new List<string>();
            if (template == _gui_sim)
            {
                enumStrList.Add("Mobile.Private");
                return enumStrList;
            }

            if (repeatEnumInfo != null)
            {
                foreach (EnumElement enumelement in repeatEnumInfo.elements)
                {
                    if (enumelement != null)
                    {
                        if (enumelement.name != null)
                        {
                            enumStrList.Add(enumelement.name.Replace("-", "."));
                        }
                    }
                }
            }
            return enumStrList;
        }

        /// <summary>
        /// Names are upper-cased here because ValidateTypeOfNormalDataType and
        /// ValidateTypeOfAddressType upper-case the item's key before comparing. Uses the cached
        /// enum info for the path, so a null enum gives an empty list.
        /// </summary>
        private List<string> GetValidTypeStringList(string template, int ePath)
        {
            EnumInfo enumInfo = GetEnumInfoFromDeviceProfileCache(ePath);
            List<string> enumStrList = new List<string>();

            if (enumInfo != null)
            {
                foreach (EnumElement enumelement in enumInfo.elements)
                {
                    if (enumelement != null)
                    {
                        if (enumelement.name != null)
                        {
                            enumStrList.Add(enumelement.name.ToUpper());
                        }
                    }
                }
            }
            return enumStrList;
        }

        /// <summary>
        /// Edits the number in place using the shared static _validTelChars. Internet-phone types
        /// are left as they are. For example, with "pPwW+*#", "+1 (555) p123,4" becomes "+1 (555)
        /// P123P4", then loses the parentheses and spaces, ending as "+1555P123P4".
        /// </summary>
        private static void ValidateTelNumberChar(TelNumbers telItem, string guiTemplateName)
        {
            if (_validTelChars != null) // container must have
            {
                if (telItem.Type == TelNumbers.TEL_TYPE.InternetPhone ||
                    telItem.Type == TelNumbers.TEL_TYPE.InternetPhoneBusiness ||
                    telItem.Type == TelNumbers.TEL_TYPE.InternetPhonePrivate)
                {
                    return;
                }

                string tempTelNumber = telItem.Value;
                // convert capital char
                tempTelNumber = tempTelNumber.Replace('p', 'P').Replace('w', 'W');

                // P/W case handle
                if (_validTelChars.Contains(";")) // valid container include W char
                {
                    tempTelNumber = tempTelNumber.Replace("W", ";").Replace("w", ";");
                }
                else if (_validTelChars.Contains("W")) // valid container include ";" char not ";"
                {
                    tempTelNumber = tempTelNumber.Replace(";", "W");
                }
                else // valid container not include W,; set ""
                {
                    tempTelNumber = tempTelNumber.Replace("W", string.Empty).Replace("w", string.Empty).Replace(";", string.Empty);
                }

                if (_validTelChars.Contains("P")) 
                {
                    tempTelNumber = tempTelNumber.Replace(",", "P");
                }
                else if (_validTelChars.Contains(","))
                {
                    tempTelNumber = tempTelNumber.Replace("P", ",").Replace("p", ","); 
                }
                else
                {
                    tempTelNumber = tempTelNumber.Replace("P", string.Empty).Replace("p", string.Empty).Replace(",", string.Empty); 
                }

                if (!_validTelChars.Contains("+"))
                {
                    tempTelNumber = tempTelNumber.Replace("+", string.Empty);
                }
                else if (guiTemplateName != _gui_android)
                {
                    // When '+' is allowed but the template is not _gui_android, a plus sign
                    // survives only if the number starts with one. For example, "12+34" becomes
                    // "1234", while "+1234" is kept.
                    if (tempTelNumber != null && tempTelNumber.Length > 0 && tempTelNumber[0] != '+')
                    {
                        tempTelNumber = tempTelNumber.Replace("+", string.Empty);
                    }
                }
                
                if (!_validTelChars.Contains(@"("))
                {
                    tempTelNumber = tempTelNumber.Replace("(", string.Empty);
                }

                if (!_validTelChars.Contains(@")"))
                {
                    tempTelNumber = tempTelNumber.Replace(")", string.Empty);
                }

                if (!_validTelChars.Contains(@"N"))
                {
                    tempTelNumber = tempTelNumber.Replace("N", string.Empty);
                }

                if (!_validTelChars.Contains(@"*"))
                {
                    tempTelNumber = tempTelNumber.Replace("*", string.Empty);
                }

                if (!_validTelChars.Contains(@"#"))
                {
                    tempTelNumber = tempTelNumber.Replace("#", string.Empty);
                }

                if (!_validTelChars.Contains(@"/"))
                {
                    tempTelNumber = tempTelNumber.Replace("/", string.Empty);
                }

                if (!_validTelChars.Contains(@"-"))
                {
                    tempTelNumber = tempTelNumber.Replace("-", string.Empty);
                }

                if (!_validTelChars.Contains(@"."))
                {
                    tempTelNumber = tempTelNumber.Replace(".", string.Empty);
                }

                if (!_validTelChars.Contains(" "))
                {
                    tempTelNumber = System.Text.RegularExpressions.Regex.Replace(tempTelNumber, @"\s", "");
                }

                // The allowed characters go inside a regex character class. They are escaped so
                // that ']' cannot close the class, '-' cannot form a range, and '^' cannot negate
                // it. The backslash is escaped first so that the backslashes added later are not
                // doubled.
                string strPattern = _validTelChars + "WwPp ";

                //regex keyword check
                strPattern = strPattern.Replace("\\", "\\\\");
                strPattern = strPattern.Replace("^", "\\^");
                strPattern = strPattern.Replace("[", "\\[");
                strPattern = strPattern.Replace("]", "\\]");
                strPattern = strPattern.Replace("$", "\\$");
                strPattern = strPattern.Replace("(", "\\(");
                strPattern = strPattern.Replace(")", "\\)");
                strPattern = strPattern.Replace("|", "\\|");
                strPattern = strPattern.Replace("*", "\\*");
                strPattern = strPattern.Replace("+", "\\+");
                strPattern = strPattern.Replace("?", "\\?");
                strPattern = strPattern.Replace("{", "\\{");
                strPattern = strPattern.Replace("}", "\\}");
                strPattern = strPattern.Replace("-", "\\-");

                strPattern = "[0-9" + strPattern + "]";
                // Concatenating the single-character matches drops every character outside the
                // class, so anything the Replace steps above missed is removed as well.
                System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(tempTelNumber, strPattern);

                tempTelNumber = string.Empty;
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    tempTelNumber += match.Value;
                }

                telItem.Value = tempTelNumber.ToString();
            }
        }

        /// <summary>
        /// Calls GetValidTypeList first, so the shared valid characters exist before filtering.
        /// Unlike ValidateTelNumberChar, it tests ',' before 'P', has no internet-phone exception,
        /// and returns a new string instead of changing an item. For example, when both ',' and 'P'
        /// are allowed, "123p4" becomes "123,4" here but "123P4" in ValidateTelNumberChar.
        /// </summary>
        public string ValidateTelNumberCharForOutlook(string telNumber, string guiTemplateName)
        {
            _validTelTypes = this.GetValidTypeList(this.GuiTemplate);
            
            if (_validTelChars != null) // container must have
            {
                string tempTelNumber = telNumber;
                // convert capital char
                tempTelNumber = tempTelNumber.Replace('p', 'P').Replace('w', 'W');

                // P/W case handle
                if (_validTelChars.Contains(";")) // valid container include W char
                {
                    tempTelNumber = tempTelNumber.Replace("W", ";").Replace("w", ";");
                }
                else if (_validTelChars.Contains("W")) // valid container include ";" char not ";"
                {
                    tempTelNumber = tempTelNumber.Replace(";", "W");
                }
                else // valid container not include W,; set ""
                {
                    tempTelNumber = tempTelNumber.Replace("W", string.Empty).Replace("w", string.Empty).Replace(";", string.Empty);
                }

                if (_validTelChars.Contains(","))
                {
                    tempTelNumber = tempTelNumber.Replace("P", ",").Replace("p", ",");
                }
                else if( _validTelChars.Contains("P"))
                {
                    tempTelNumber = tempTelNumber.Replace(",", "P");
                }
                else
                {
                    tempTelNumber = tempTelNumber.Replace("P", string.Empty).Replace("p", string.Empty).Replace(",", string.Empty);
                }

                if (!_validTelChars.Contains("+"))
                {
                    tempTelNumber = tempTelNumber.Replace("+", string.Empty);
                }
                else if (guiTemplateName != _gui_android)
                {
                    if (tempTelNumber != null && tempTelNumber.Length > 0 && tempTelNumber[0] != '+')
                    {
                        tempTelNumber = tempTelNumber.Replace("+", string.Empty);
                    }
                }

                if (!_validTelChars.Contains(@"("))
                {
                    tempTelNumber = tempTelNumber.Replace("(", string.Empty);
                }

                if (!_validTelChars.Contains(@")"))
                {
                    tempTelNumber = tempTelNumber.Replace(")", string.Empty);
                }

                if (!_validTelChars.Contains(@"N"))
                {
                    tempTelNumber = tempTelNumber.Replace("N", string.Empty);
                }

                if (!_validTelChars.Contains(@"*"))
                {
                    tempTelNumber = tempTelNumber.Replace("*", string.Empty);
                }

                if (!_validTelChars.Contains(@"#"))
                {
                    tempTelNumber = tempTelNumber.Replace("#", string.Empty);
                }

                if (!_validTelChars.Contains(@"/"))
                {
                    tempTelNumber = tempTelNumber.Replace("/", string.Empty);
                }

                if (!_validTelChars.Contains(@"-"))
                {
                    tempTelNumber = tempTelNumber.Replace("-", string.Empty);
                }

                if (!_validTelChars.Contains(@"."))
                {
                    tempTelNumber = tempTelNumber.Replace(".", string.Empty);
                }

                if (!_validTelChars.Contains(" "))
                {
                    tempTelNumber = System.Text.RegularExpressions.Regex.Replace(tempTelNumber, @"\s", "");
                }

                string strPattern = _validTelChars + "WwPp ";

                //regex keyword check
                strPattern = strPattern.Replace("\\", "\\\\");
                strPattern = strPattern.Replace("^", "\\^");
                strPattern = strPattern.Replace("[", "\\[");
                strPattern = strPattern.Replace("]", "\\]");
                strPattern = strPattern.Replace("$", "\\$");
                strPattern = strPattern.Replace("(", "\\(");
                strPattern = strPattern.Replace(")", "\\)");
                strPattern = strPattern.Replace("|", "\\|");
                strPattern = strPattern.Replace("*", "\\*");
                strPattern = strPattern.Replace("+", "\\+");
                strPattern = strPattern.Replace("?", "\\?");
                strPattern = strPattern.Replace("{", "\\{");
                strPattern = strPattern.Replace("}", "\\}");
                strPattern = strPattern.Replace("-", "\\-");

                strPattern = "[0-9" + strPattern + "]";

                System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(tempTelNumber, strPattern);

                tempTelNumber = string.Empty;
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    tempTelNumber += match.Value;
                }

                return tempTelNumber;   
            }
            return "";
        }

        /// <summary>
        /// The SIM template gets the fixed list ["Mobile.Private"] and a null enum. An upgrade
        /// model with a Google account reads the text-value type path. Every other case reads the
        /// template-specific path from GetValidTelTypePathByTemplate.
        /// </summary>
        private void GetRepeatEnumInfo(out List<string> typeList, out EnumInfo repeatEnumInfo, string template)
        {
            typeList = new List<string>();
            repeatEnumInfo = null;
            if (template == _gui_sim)
            {
                typeList.Add("Mobile.Private");
            }
            else if (IsSupportUpgradeModel && IsGoogleAccount)
            {
                repeatEnumInfo = GetRepeatEnumInfo(_deviceProfile, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_TELTYPE_TEXT_VALUE, template);
            }
            else
            {
                PROFILECATEGORY_PHONEBOOK ePath = GetValidTelTypePathByTemplate(template);
                repeatEnumInfo = GetRepeatEnumInfo(_deviceProfile, (int)ePath, template);
            }
        }

        /// <summary>
        /// Maps TOUCHWIZ, TOUCHWIZ2, DOMESTIC, LOCAL and ANDROID to the TouchWiz type path, and
        /// every other template to the generic type path. An empty template takes the generic path.
        /// </summary>
        public static PROFILECATEGORY_PHONEBOOK GetValidTelTypePathByTemplate(string template)
        {
            switch (template)
            {
                 case _gui_touchwiz:
                 case _gui_touchwiz2:
                 case _gui_domestic:
                 case _gui_local:
                 case _gui_android:
                     return PROFILECATEGORY_PHONEBOOK.PIMS_PB_TELTYPE_TOUCHWIZ_VALUE;
                 default:
                     return PROFILECATEGORY_PHONEBOOK.PIMS_PB_TELTYPE_VALUE;
             }
        }

        #region log
        protected void Log(string msg)
        {
            // Every message gets a fixed "[PhonebookProfile/SIM_Profile/...]" prefix and is
            // written at level 3.
            OBRARENLogger.Log(string.Format("[{0}/{1}/{2}]", "PhonebookProfile", "SIM_Profile", msg), 3);
        }

        /// <summary>
        /// A null result is cached just like a real field, so later reads skip the device. If the
        /// profile call throws, the exception is logged, null is returned, and nothing is cached.
        /// </summary>
        private DataFieldInfo GetFieldInfoFromDeviceProfileCache(int enumPath)
        {
            if (_deviceProfile == null)
            {
                return null;
            }

            if (_infoCaches.ContainsKey(enumPath))
            {
                return _infoCaches[enumPath];
            }

            try
            {
                _infoCaches[enumPath] = _deviceProfile.GetFieldInfo(enumPath);
                return _infoCaches[enumPath];

            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// The first call for a path fixes the result, using the GuiTemplate value at that moment.
        /// The template only matters for the _gui_android rename done in GetRepeatEnumInfo.
        /// </summary>
        private EnumInfo GetEnumInfoFromDeviceProfileCache(int enumPath)
        {
            if (_enumCaches.ContainsKey(enumPath) == false)
            {
                _enumCaches[enumPath] = GetRepeatEnumInfo(_deviceProfile, enumPath, GuiTemplate);
            }

            return _enumCaches[enumPath];
        }

        /// <summary>
        /// For the _gui_android template, a first element named "Mobile.Private" is renamed to
        /// "Mobile". The rename changes the element object held in the returned EnumInfo, and other
        /// templates get the enum unchanged.
        /// </summary>
        public static EnumInfo GetRepeatEnumInfo(IDeviceProfile deviceProfile, int ePath, string template)
        {
            if (deviceProfile == null)
            {
                return null;
            }

            EnumInfo repeatEnumInfo = deviceProfile.GetEnumInfo(ePath);
            if (!string.IsNullOrEmpty(template) && template.ToUpper(CultureInfo.InvariantCulture) == _gui_android
                && repeatEnumInfo != null && repeatEnumInfo.elements != null && repeatEnumInfo.elements.Length > 0)
            {
                // If legacy profile that does not have Revision value (that's why use Mobile.Private) is used, then remove Private from Mobile.Private
                if (repeatEnumInfo.elements[0].name == "Mobile.Private")
                {
                    repeatEnumInfo.elements[0].name = "Mobile";
                }
            }

            return repeatEnumInfo;
        }

        /// <summary>
        /// A COMException clears _isDeviceManagerRunning, is logged, and yields null. Any other
        /// exception is rethrown. Successful answers, including null, are cached per path.
        /// </summary>
        private IProfileItem GetProfileItemFromDeviceProfileCache(int enumPath)
        {
            try
            {
                if (_profileItemCaches == null || _deviceProfile == null)
                {
                    return null;
                }

                if (_profileItemCaches.ContainsKey(enumPath) == false)
                {
                    _profileItemCaches[enumPath] = _deviceProfile.GetProfileItem(enumPath); ;
                }

                return _profileItemCaches[enumPath];
            }
            catch (Exception ex)
            {
                //com 실패시 종료.. 그러나 인자로 넘어오는 단말리스트로 재시작할 방법이 없네?
                if (ex is COMException)
                {
                    this._isDeviceManagerRunning = false;
                }
                else
                {
                    //com 실패가 아닌 경우 무조건 던짐. 예전로직 유지
                    throw ex;
                }

                OBRARENLogger.Log(string.Format("[{0}/{1}]", "PhonebookProfile", ex.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Lookups always use the "SIM_PHONEBOOK" section, and the first answer for each name, even
        /// null, is kept for the life of the instance.
        /// </summary>
        private DevPropertyWrapper GetPropertyFromDeviceMetadataCache(string propName)
        {
            if (_deviceMetadataParser == null)
            {
                return null;
            }

            if (!_infoProps.ContainsKey(propName))
            {
                _infoProps[propName] = _deviceMetadataParser.GetProperty("SIM_PHONEBOOK", propName);
            }            
            return _infoProps[propName];
        }
        #endregion log

        #region getDataFromProfile
        /// <summary>
        /// Converts the field's charset name through ImportPrePIMSData.Charset2CodePage. A missing
        /// field or empty charset falls back to "65001".
        /// </summary>
        private string GetCodePage(int enumPath)
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);

            if (fieldInfo != null && !string.IsNullOrEmpty(fieldInfo.charset))
            {
                return ImportPrePIMSData.Charset2CodePage(fieldInfo.charset).ToString();
            }
            return "65001"; // Default. UTF8
        }

        /// <summary>
        /// Caps the profile count at minValue. For example, a count of 12 with minValue 5 gives 5.
        /// </summary>
        private int GetProfileMaxCntOverbyMinvalue(int enumPath, int minValue)
        {
            return Math.Min(GetProfileMaxCnt(enumPath), minValue);
        }

        /// <summary>
        /// A non-null field implies _deviceProfile is set, since the cache returns null without a
        /// profile. Profiles of version "0.9" with count 0 give the parsed value when maxLength is
        /// 0, and otherwise 1. Other profiles prefer a positive count and otherwise use the parsed
        /// value or 0. For example, version "1.0" with count 0 and value "5" gives 5.
        /// </summary>
        private int GetProfileMaxCnt(int enumPath)
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (fieldInfo == null)
            {
                return 0;
            }

            if (_deviceProfile.Version == "0.9" && fieldInfo.count == 0)
            {
                if (fieldInfo.maxLength == 0)
                {
                    int res = 0;
                    if (int.TryParse(fieldInfo.value, out res))
                    {
                        return res;
                    }
                }
                return 1;
            }
            else
            {
                int res = 0;
                int.TryParse(fieldInfo.value, out res);
                if (fieldInfo.count > 0)
                    return fieldInfo.count;
                else
                    return res;
            }
        }

        /// <summary>
        /// The field's presence means enabled. Its value is never read here.
        /// </summary>
        private bool GetProfileEnabled(int enumPath)
        {
            if (_deviceProfile == null)
            {
                return false;
            }

            return null != GetFieldInfoFromDeviceProfileCache(enumPath);
        }

        private int GetProfileMaxLength(int enumPath)
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (fieldInfo != null)
            {
                return fieldInfo.maxLength;
            }

            return 0;
        }

        /// <summary>
        /// Returns the MaxLength of the first "TelNum" child that parses. Children whose MaxLength
        /// fails to parse are skipped, and no match gives 0. COM failures clear the running flag
        /// and return 0, and other exceptions are rethrown.
        /// </summary>
        public int GetTypeCategoryMaxLength(IProfileItem item)
        {
            try
            {
                if (item == null || item.ChildItemCount <= 0)
                {
                    return 0;
                }

                for (IProfileItem childItem = item.FirstChild; childItem != null; childItem = childItem.NextSibling)
                {
                    if (childItem.name == "TelNum")
                    {
                        int maxLength = 0;
                        if (int.TryParse(childItem.GetAttribute("MaxLength"), out maxLength))
                        {
                            return maxLength;
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                //com 실패시 종료.. 그러나 인자로 넘어오는 단말리스트로 재시작할 방법이 없네?
                if (ex is COMException)
                {
                    this._isDeviceManagerRunning = false;
                }
                else
                {
                    //com 실패가 아닌 경우 무조건 던짐. 예전로직 유지
                    throw ex;
                }

                OBRARENLogger.Log(string.Format("[{0}/{1}]", "PhonebookProfile", ex.ToString()));

                return 0;
            }
        }

        /// <summary>
        /// Reads the first "TelType" child's "value" attribute, trying "Value" when the first
        /// spelling is missing, so the result can be null. With no such child, or after a COM
        /// failure, it returns an empty string. Callers skip both null and empty names.
        /// </summary>
        private string GetTypeCategoryName(IProfileItem item)
        {
            if (item != null)
            {
                try
                {
                    for (IProfileItem childItem = item.FirstChild; childItem != null; childItem = childItem.NextSibling)
                    {
                        if (childItem.name == "TelType")
                        {
                            string typeName = childItem.GetAttribute("value");
                            if (typeName == null)
                            {
                                typeName = childItem.GetAttribute("Value");
                            }

                            return typeName;
                        }
                    }
                }
                catch (Exception ex)
                {
                    //com 실패시 종료.. 그러나 인자로 넘어오는 단말리스트로 재시작할 방법이 없네?
                    if (ex is COMException)
                    {
                        this._isDeviceManagerRunning = false;
                    }
                    else
                    {
                        //com 실패가 아닌 경우 무조건 던짐. 예전로직 유지
                        throw ex;
                    }

                    OBRARENLogger.Log(string.Format("[{0}/{1}]", "PhonebookProfile", ex.ToString()));
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The attribute spellings are tried in order, and the first non-empty one decides. If that
        /// value does not parse, the loop stops and 0 is returned, without trying the other
        /// spellings.
        /// </summary>
        private string[] _attrsTypeCategoryMaxCnt = new string[] { "Count", "count", "COUNT" };
        private int GetTypeCategoryMaxCount(IProfileItem item)
        {
            string tmpValue = null;
            if (item != null)
            {
                foreach (string counterAttribute in _attrsTypeCategoryMaxCnt)
                {
                    tmpValue = item.GetAttribute(counterAttribute);
                    if (!string.IsNullOrEmpty(tmpValue))
                    {
                        int counter;
                        if (!int.TryParse(tmpValue, out counter))
                        {
                            break;
                        }
                        return counter;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The category counts are summed. For example, {Mobile: 2, Home: 1, Work: 1} gives 4. An
        /// empty or missing category dictionary falls back to the single-path count.
        /// </summary>
        private int GetProfileMaxCnt(int enumPath, int enumCategoryPath)
        {
            Dictionary<string, int> dicTypeCategory = GetTypeCategoryMaxCountDic(enumCategoryPath);


            if (dicTypeCategory == null || dicTypeCategory.Count == 0)
            {
                return  GetProfileMaxCnt(enumPath);


            }


            Dictionary<string, int>.ValueCollection telNumberValues = dicTypeCategory.Values;
            int item = 0;
            foreach (int telNumberValue in telNumberValues)
            {
                item += telNumberValue;
            }

            return item;
        }

        private int GetProfileValueInt(int enumPath)
        {
            return GetProfileValueInt(enumPath, 0);
        }

        /// <summary>
        /// A missing field or an unparsable value gives defaultValue, and a parsed -1 gives
        /// Int32.MaxValue. For example, with default 100, "abc" gives 100 and "-1" gives
        /// 2147483647.
        /// </summary>
        private int GetProfileValueInt(int enumPath, int defaultValue)
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (fieldInfo != null)
            {
                int value = 0;
                if (int.TryParse(fieldInfo.value, out value))
                {
                    if (value == -1)
                    {
                        return Int32.MaxValue;
                    }
                    return value;
                }
            }

            return defaultValue;
        }

        private string GetProfileFieldType(int enumPath)
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (fieldInfo != null)
            {
                return fieldInfo.dataType;
            }

            return string.Empty;
        }

        private string GetProfileValueString(int enumPath)
        {
            return GetProfileValueString(enumPath, string.Empty);
        }

        /// <summary>
        /// The default applies only when the field is missing. A field that is present returns its
        /// value as stored, even when that value is null or empty.
        /// </summary>
        private string GetProfileValueString(int enumPath, string defaultValue)
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);

            if (fieldInfo != null)
            {
                return fieldInfo.value;
            }

            return defaultValue;
        }

        /// <summary>
        /// The GetMetadata* and GetSIMMetadata* helpers read the same SIM_PHONEBOOK cache. Without
        /// a parser or a matching property, they return false, string.Empty or 0.
        /// </summary>
        private bool GetMetadataEnabled(string propName)
        {
            return null != GetPropertyFromDeviceMetadataCache(propName);
        }

        private string GetMetadataLimitedValue(string propName)
        {
            DevPropertyWrapper prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.LimitedValue;
            }

            return string.Empty;
        }

        private int GetMetadataMaxValue(string propName)
        {
            DevPropertyWrapper prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MaxValue;
            }

            return 0;
        }

        private int GetMetadataMinValue(string propName)
        {
            DevPropertyWrapper prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MinValue;
            }

            return 0;
        }
        private bool GetSIMMetadataEnabled(string propName)
        {
            return null != GetPropertyFromDeviceMetadataCache(propName);
        }

        private string GetSIMMetadataLimitedValue(string propName)
        {
            DevPropertyWrapper prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.LimitedValue;
            }

            return string.Empty;
        }

        private int GetSIMMetadataMaxValue(string propName)
        {
            DevPropertyWrapper prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MaxValue;
            }

            return 0;
        }

        private int GetSIMMetadataMinValue(string propName)
        {
            DevPropertyWrapper prop = GetPropertyFromDeviceMetadataCache(propName);
            if (prop != null)
            {
                return prop.MinValue;
            }

            return 0;
        }
        #endregion getDataFromProfile

        #endregion Template에 종속적인 Tel 정의.
        
/// <summary>
/// Convert to DB data about invalid to valid tel to device data. It returns all invalida type
/// </summary>
/// <param name="srcItem"></param>
        public PhonebookItem ConvertValidTargetItem(PhonebookItem srcItem)
        {
            // Runs the full conversion with no source template, so the WM-to-_gui_android suffix
            // handling in ValidateNameFields does not fire.
            return ConvertValidTargetItem(srcItem, string.Empty, true);
        }

        /// <summary>
        /// srcItem에 전달된 정보를 정제하여 sgtemplate로 변환하는 부분.
        /// </summary>
        /// <param name="srcItem"></param>
        /// <returns></returns>
        public PhonebookItem ConvertValidTargetItem(PhonebookItem srcItem, string srcGuiTemplate, bool checkValid)
        {
            // Edits srcItem in place and returns the same object, or null when there is no
            // profile, no item or no template. DeleteEmptyData runs first, so blank entries do not
            // use up the count limits applied later. GetValidTypeList must run before number
            // validation, because the character filter reads the static fields it fills.
            if (_deviceProfile == null || srcItem == null)
            {
                return null;
            }

            if (GuiTemplate.Length == 0)
            {
                return null;
            }

            srcItem.DeleteEmptyData();

            _validTelTypes = GetValidTypeList(GuiTemplate);
			string useType = string.Empty;
			if (srcItem.TelNum.Count > 0 && _validTelTypes != null)
			{
                useType =  ValidatelTelNumbers(srcItem, GuiTemplate);
			}
            ValidateNameFields(srcItem, GuiTemplate, srcGuiTemplate);            

            // Only the touchwiz template trims addresses to AddressMaxCount and fills in messenger
            // types, and only the SIM template applies the SIM email, length and reading-name
            // rules.
            if (GuiTemplate == _gui_touchwiz)
            {
                srcItem.RemoveExcessAddresses(AddressMaxCount);
                ValiateMessages(srcItem);
            }
            else if (GuiTemplate == _gui_sim)
            {
                ValidateSIMFields(srcItem, this);
            }

            ValiateRelations(srcItem);          
            
            ValiateEmailFidld(srcItem, GuiTemplate);
            ValiateUrlsField(srcItem, GuiTemplate);

            ValidateAddressField(srcItem);

            InitializeNotSupportedFields(srcItem);

            ValidateNickNameField(srcItem);
            ValidateMemoField(srcItem);
            ValidateCompanyField(srcItem);
            ValidateNoteField(srcItem);

            return srcItem;
            
        }

        /// <summary>
        /// Clears the photo when photos are unsupported, or when an icon photo is unsupported or
        /// out of range. For example, with IconCount 10, Photo "12" is reset to "NONE". An
        /// IMAGE_ICON Photo must hold an integer for int.Parse. Unsupported anniversaries are all
        /// removed unless multi-anniversary is supported, and a single-anniversary device keeps
        /// only the first.
        /// </summary>
        private void InitializeNotSupportedFields(PhonebookItem srcItem)
        {
            if (!IsPhotoSupported || (srcItem.Photo_Type == "IMAGE_ICON" && (!IsIconPhotoSupported || (IsIconPhotoSupported && int.Parse(srcItem.Photo) >= IconCount))))
            {
                srcItem.Photo_Type = "NONE";
                srcItem.ThumbNailPath = null;
            }

            if (!IsBirthdaySupported)
            {
                DateTime initDate;
                // Parsing uses the current culture. If it fails, the constructor builds the same
                // 0001-01-01 value.
                if (!DateTime.TryParse("0001-01-01", out initDate))
                {
                    Log("Parse Error : change to Constructor");
                    srcItem.Birthday = new DateTime(1, 1, 1);

                }
                else
                {
                    srcItem.Birthday = initDate;
                }

            }

            if (!IsAnniversarySupported)
            {
                if (!IsMultiAnniversarySupported && srcItem.Anniversarys.Count > 0)
                {
                    srcItem.Anniversarys.RemoveRange(0, srcItem.Anniversarys.Count);
                }
            }
            else
            {
                if (!IsMultiAnniversarySupported && srcItem.Anniversarys.Count > 1)
                {
                    srcItem.Anniversarys.RemoveRange(1, srcItem.Anniversarys.Count - 1);
                }
            }
        }

        /// <summary>
        /// Emails are governed by the static _validEmailCount shared across calls. While it is
        /// positive, each item keeps one email, and the counter drops for each item that had any.
        /// For example, starting at 2, the first two items with email keep one each and the third
        /// loses all. The reading first name falls back to the first nickname entry, then NickName,
        /// then SuffixName.
        /// </summary>
        private static void ValidateSIMFields(PhonebookItem srcItem, PhonebookProfile profile)
        {
            if (_validEmailCount == 0 )
            {
                srcItem.RemoveExcessEmails(0);
            }
            else
            {
                int nCount = srcItem.Email.Count;

                srcItem.RemoveExcessEmails(1);
                //if email is 1 then decrease email counter 
                if ( nCount != 0 )
                _validEmailCount--;
            }

            ValidateSIMNameFields(srcItem, profile);

            if (string.IsNullOrEmpty(srcItem.ReadingFirstName))
            {
                if (srcItem.NickNameList.Count() > 0 && !string.IsNullOrEmpty(srcItem.NickNameList[0].Value))
                {
                    srcItem.ReadingFirstName = srcItem.NickNameList[0].Value;
                }
                else if (!string.IsNullOrEmpty(srcItem.NickName))
                {
                    srcItem.ReadingFirstName = srcItem.NickName;
                }
                else if (!string.IsNullOrEmpty(srcItem.SuffixName))
                {
                    srcItem.ReadingFirstName = srcItem.SuffixName;
                }
            }
        }

        /// <summary>
        /// Compares the display name's encoded size, as measured by GSMEncodingHelper for the
        /// profile code page, with DisplayNameMaxByte. It then grows a prefix one character at a
        /// time until the prefix reaches the limit, and keeps the prefix before it. For example, a
        /// limit of 10 bytes with 2-byte characters keeps 4 characters (8 bytes).
        /// </summary>
        private static void ValidateSIMNameFields(PhonebookItem srcItem, PhonebookProfile profile)
        {
            // get ABSIM maxbytes() by codepage.
            // find best value by NameFields.
            int maxLengthAsPerCodePage = profile.DisplayNameMaxByte;
            int codePage = int.Parse(profile.CodePage);

            string prevString = srcItem.DisplayName;
            string curString = srcItem.DisplayName;
            char[] szReturnBuff = curString.ToCharArray();
            int lengthDelta = GSMEncodingHelper.WmGetSimCodeSizeN(codePage, szReturnBuff, szReturnBuff.Length) - maxLengthAsPerCodePage;

            if (lengthDelta > 0)
            {
                int cutTrail = 1;
                for (;;)
                {
                    prevString = curString;
                    curString = srcItem.DisplayName.Substring(0, cutTrail);                    

                    szReturnBuff = curString.ToCharArray();                    
                    lengthDelta = GSMEncodingHelper.WmGetSimCodeSizeN(codePage, szReturnBuff, szReturnBuff.Length) - maxLengthAsPerCodePage;
                    if (lengthDelta >= 0)
                    {
                        srcItem.DisplayName = prevString;
                        break;
                    }
                    cutTrail++;
                }
            }
        }

        /// <summary>
        /// When only the extended part has room, each address is folded into AddrExt and the
        /// structured parts are cleared. When every part has room, a lone AddrExt moves into an
        /// empty AddrStreet. Mixed limits leave the parts unchanged. Address types are checked
        /// first in both cases.
        /// </summary>
        private void ValidateAddressField(PhonebookItem srcItem)
        {
            // Validate address Type
            this.ValidateTypeOfAddressType(srcItem.Address);

            // If ext address is supported but street is not supported...
            if (AddressCountryMaxByte == 0 && AddressRegionMaxByte == 0 && AddressLocalityMaxByte == 0
                && AddressStreetMaxByte == 0 && AddressZipMaxByte == 0 && AddressPostalCodeMaxByte == 0
                && AddressExtendedMaxByte > 0)
            {
                foreach (Addresses address in srcItem.Address)
                {
                    // Move ext address to ext address
                    address.AddrExt = PhonebookItemHelper.ComposeFullAddressFromAddress(address);
                    address.AddrCountry = string.Empty;
                    address.AddrRegion = string.Empty;
                    address.AddrLocality = string.Empty;
                    address.AddrStreet = string.Empty;
                    address.AddrPostalCode = string.Empty;
                    address.AddrPobox = string.Empty;
                    address.AddrNeighbor = string.Empty;
                }
            }
            else if (AddressCountryMaxByte > 0 && AddressRegionMaxByte > 0 && AddressLocalityMaxByte > 0
                && AddressStreetMaxByte > 0 && AddressZipMaxByte > 0 && AddressPostalCodeMaxByte > 0
                && AddressExtendedMaxByte > 0)
            {
                foreach (Addresses address in srcItem.Address)
                {
                    if (!string.IsNullOrEmpty(address.AddrExt) && string.IsNullOrEmpty(address.AddrStreet))
                    {
                        address.AddrStreet = address.AddrExt;
                        address.AddrExt = string.Empty;
                    }
                }
            }
        }


        /// <summary>
        /// When relations are supported, each of Spouse, Children, Manager and AssistantName that
        /// lacks its own field moves into RelationList while there is room. For example, with
        /// RelationMaxCount 1, Spouse moves and Children stays. Without relation support, each
        /// field that has room and is empty takes the first matching relation, and then the list is
        /// cleared.
        /// </summary>
        private void ValiateRelations(PhonebookItem srcItem)
        {
            if (RelationMaxCount > 0)
            {
                if (SpouseMaxByte == 0 && !string.IsNullOrEmpty(srcItem.Spouse)
                    && srcItem.RelationList.Count < RelationMaxCount)
                {
                    NormalData spouse = new NormalData();
                    spouse.Type = CommonTypeElement.TYPE.SPOUSE;
                    spouse.Value = srcItem.Spouse;
                    srcItem.RelationList.Add(spouse);
                    srcItem.Spouse = string.Empty;
                }
                if (ChildrenMaxByte == 0 && !string.IsNullOrEmpty(srcItem.Children)
                    && srcItem.RelationList.Count < RelationMaxCount)
                {
                    NormalData children = new NormalData();
                    children.Type = CommonTypeElement.TYPE.CHILD;
                    children.Value = srcItem.Children;
                    srcItem.RelationList.Add(children);
                    srcItem.Children = string.Empty;
                }
                if (ManagerMaxByte == 0 && !string.IsNullOrEmpty(srcItem.Manager)
                    && srcItem.RelationList.Count < RelationMaxCount)
                {
                    NormalData manager = new NormalData();
                    manager.Type = CommonTypeElement.TYPE.MANAGER;
                    manager.Value = srcItem.Manager;
                    srcItem.RelationList.Add(manager);
                    srcItem.Manager = string.Empty;
                }
                if (AssistantNameMaxByte == 0 && !string.IsNullOrEmpty(srcItem.AssistantName)
                    && srcItem.RelationList.Count < RelationMaxCount)
                {
                    NormalData assistant = new NormalData();
                    assistant.Type = CommonTypeElement.TYPE.ASSISTANT;
                    assistant.Value = srcItem.AssistantName;
                    srcItem.RelationList.Add(assistant);
                    srcItem.AssistantName = string.Empty;
                }
            }
            else if (srcItem.RelationList.Count > 0)
            {
                bool spouseRestore = false;
                bool childrenRestore = false;
                bool managerRestore = false;
                bool assistantRestore = false;

                if (SpouseMaxByte > 0 && string.IsNullOrEmpty(srcItem.Spouse))
                {
                    spouseRestore = true;
                }

                if (ChildrenMaxByte > 0 && string.IsNullOrEmpty(srcItem.Children))
                {
                    childrenRestore = true;
                }

                if (ManagerMaxByte > 0 && string.IsNullOrEmpty(srcItem.Manager))
                {
                    managerRestore = true;
                }

                if (AssistantNameMaxByte > 0 && string.IsNullOrEmpty(srcItem.AssistantName))
                {
                    assistantRestore = true;
                }

                if (spouseRestore || childrenRestore || managerRestore || assistantRestore)
                {
                    foreach (NormalData rel in srcItem.RelationList)
                    {
                        if (spouseRestore && rel.Type == CommonTypeElement.TYPE.SPOUSE)
                        {
                            srcItem.Spouse = rel.Value;
                            spouseRestore = false;
                        }
                        if (childrenRestore && rel.Type == CommonTypeElement.TYPE.CHILD)
                        {
                            srcItem.Children = rel.Value;
                            childrenRestore = false;
                        }
                        if (managerRestore && rel.Type == CommonTypeElement.TYPE.MANAGER)
                        {
                            srcItem.Manager = rel.Value;
                            managerRestore = false;
                        }
                        if (assistantRestore && rel.Type == CommonTypeElement.TYPE.ASSISTANT)
                        {
                            srcItem.AssistantName = rel.Value;
                            assistantRestore = false;
                        }

                        if (spouseRestore == false && childrenRestore == false
                            && managerRestore == false && assistantRestore == false)
                        {
                            break;
                        }
                    }

                    srcItem.RelationList.Clear();
                }
            }
        }
        #region lunar calendar handling
        /// <summary>
        /// Copies the lunar year, month and day into a plain DateTime. In a leap year the lunisolar
        /// calendar can number a month 13, which DateTime rejects with an exception. ValiateDates
        /// catches that exception.
        /// </summary>
        public static DateTime SolarDateTimeToLunarDateTimeDateTime(DateTime dateTime, EastAsianLunisolarCalendar lunarCalendar)
        {
            int lunarYear = lunarCalendar.GetYear(dateTime);
            int lunarMonth = lunarCalendar.GetMonth(dateTime);
            int lunarDay = lunarCalendar.GetDayOfMonth(dateTime);

            return new DateTime(lunarYear, lunarMonth, lunarDay);
        }

        private EastAsianLunisolarCalendar _lunicolarCalendar;

        /// <summary>
        /// Created on first use and kept afterwards, so a later change to TargetMarket does not
        /// switch calendars.
        /// </summary>
        private EastAsianLunisolarCalendar lunicolarCalendar
        {
            get
            {
                if (_lunicolarCalendar == null)
                {
                    if (IsChineseTargetModel)
                    {
                        _lunicolarCalendar = new ChineseLunisolarCalendar();
                    }
                    else
                    {
                        _lunicolarCalendar = new KoreanLunisolarCalendar();
                    }
                }

                return _lunicolarCalendar;
            }
        }

        #endregion

        /// <summary>
        /// For lunar birthdays, type 2 requires the converted month to match the leap month, and
        /// any failure sets Birthday to MinValue. Results from ToDateTime are discarded, because
        /// those calls only need to throw on invalid input. Anniversaries with a mismatched type 2
        /// are collected and removed after the loop, since a list cannot change during foreach.
        /// Anniversaries that throw are only logged.
        /// </summary>
        private void ValiateDates(PhonebookItem srcItem)
        {

            DateTime chkConvertible = DateTime.Now;

            DateTime solBirthday = srcItem.Birthday;
            if (srcItem.BirthdayType > 0 &&
                srcItem.Birthday != DateTime.MinValue &&
                srcItem.Birthday != DateTime.MaxValue)
            {
                try
                {
                    chkConvertible = SolarDateTimeToLunarDateTimeDateTime(solBirthday, lunicolarCalendar);
                    if (srcItem.BirthdayType == 2)
                    {
                        if (lunicolarCalendar.GetLeapMonth(chkConvertible.Year) - 1 != chkConvertible.Month)
                        {
                            // means wrong day
                            Log(string.Format("Invalid Date Time : {0} : {1} : {2}", srcItem.BirthdayType, solBirthday, chkConvertible));
                            srcItem.Birthday = DateTime.MinValue;
                        }
                    }
                    else
                    {

                        if (lunicolarCalendar.IsLeapYear(chkConvertible.Year))
                        {
                            if (chkConvertible.Month >= lunicolarCalendar.GetLeapMonth(chkConvertible.Year) || srcItem.BirthdayType == 2)
                            {
                                lunicolarCalendar.ToDateTime(solBirthday.Year, solBirthday.Month + 1, solBirthday.Day, 0, 0, 0, 0);
                                // Lunar2Solar + 1
                            }
                            else
                            {
                                lunicolarCalendar.ToDateTime(solBirthday.Year, solBirthday.Month, solBirthday.Day, 0, 0, 0, 0);
                                // Lunar2Solar
                            }
                        }
                        else
                        {
                            lunicolarCalendar.ToDateTime(solBirthday.Year, solBirthday.Month, solBirthday.Day, 0, 0, 0, 0);
                        }
                    }
                }
                catch
                {
                    Log(string.Format("Invalid Date Time : {0} : {1} : {2}", srcItem.BirthdayType, solBirthday, chkConvertible));
                    srcItem.Birthday = DateTime.MinValue;
                }
            }

            DateTime solDate;
            List<EventDay> invalidList = new List<EventDay>();

            foreach (EventDay DayEvent in srcItem.Anniversarys)
            {
                solDate = DayEvent.Date;
                if (DayEvent.DateType > 0 &&
                    DayEvent.Date != DateTime.MinValue &&
                    DayEvent.Date != DateTime.MaxValue)
                {
                    try
                    {
                        chkConvertible = SolarDateTimeToLunarDateTimeDateTime(solDate, lunicolarCalendar);
                        if (DayEvent.DateType == 2 && lunicolarCalendar.GetLeapMonth(chkConvertible.Year) - 1 != chkConvertible.Month - 1)
                        {
                            Log(string.Format("Invalid Date Time : {0} : {1} : {2}", DayEvent.DateType, DayEvent.Date, chkConvertible));
                            DayEvent.Date = DateTime.MinValue;
                            invalidList.Add(DayEvent);
                        }
                        else
                        {

                            if (lunicolarCalendar.IsLeapYear(chkConvertible.Year))
                            {
                                if (chkConvertible.Month >= lunicolarCalendar.GetLeapMonth(chkConvertible.Year) || DayEvent.DateType == 2)
                                {
                                    lunicolarCalendar.ToDateTime(DayEvent.Date.Year, DayEvent.Date.Month + 1, DayEvent.Date.Day, 0, 0, 0, 0);
                                    // Lunar2Solar + 1
                                }
                                else
                                {
                                    lunicolarCalendar.ToDateTime(DayEvent.Date.Year, DayEvent.Date.Month, DayEvent.Date.Day, 0, 0, 0, 0);
                                    // Lunar2Solar
                                }
                            }
                            else
                            {
                                lunicolarCalendar.ToDateTime(DayEvent.Date.Year, DayEvent.Date.Month, DayEvent.Date.Day, 0, 0, 0, 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                        Log(string.Format("Invalid Date Time : {0} : {1} : {2}", DayEvent.DateType, DayEvent.Date, chkConvertible));
                    }
                }
            }

            foreach (EventDay DayEvent in invalidList)
            {
                srcItem.Anniversarys.Remove(DayEvent);
            }
        }

        /// <summary>
        /// Fills in only Unknown messenger types, using the first type the profile offers. The loop
        /// stops at the first empty value, so entries after it are left unchanged. Nothing happens
        /// when messengers have no length or no combo types exist. The combo list is stored in
        /// _messengerTypesCahche.
        /// </summary>
        private void ValiateMessages(PhonebookItem srcItem)
        {
            if (MessengerMaxByte > 0)
            {
                _messengerTypesCahche = GetMessengerComboItems();
                if (_messengerTypesCahche != null && _messengerTypesCahche.Count > 0)
                {
                    foreach (NormalData item in srcItem.Messenger)
                    {
                        if (string.IsNullOrEmpty(item.Value))
                        {
                            break;
                        }

                        if (item.Type == CommonTypeElement.TYPE.Unknown)
                        {
                            // get first valid type
                            item.Type = (CommonTypeElement.TYPE)_messengerTypesCahche[0].ItemValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a last name, the domestic template folds the full name into FirstName, and other
        /// templates move LastName into an empty FirstName. Without a display name, that name is
        /// spread into whichever of first or last exists, and DisplayName is cleared. With a
        /// display name but neither first nor last, the parts are composed into DisplayName.
        /// </summary>
        private void ValidateNameFields(PhonebookItem srcItem, string template, string srcTemplate)
        {
            if (LastNameMaxByte == 0)
            {
                if (template == _gui_domestic)
                {
                    srcItem.FirstName = PhonebookItemHelper.ComposeDisplayNameFromName(srcItem);
                    srcItem.LastName = string.Empty;
                }

                if (srcItem.FirstName == null || srcItem.FirstName.Length == 0)
                {
                    srcItem.FirstName = srcItem.LastName;
                    srcItem.LastName = string.Empty;
                }
            }
            
            if (DisplayNameMaxByte == 0)
            {
                if (FirstNameMaxByte > 0)
                {
                    if (string.IsNullOrEmpty(srcItem.FirstName))
                    {
                        if (srcItem.LastName != srcItem.DisplayName)
                        {
                            srcItem.FirstName = srcItem.DisplayName;
                        }
                    }
                }
                else if (LastNameMaxByte > 0)
                {
                    if (string.IsNullOrEmpty(srcItem.LastName))
                    {
                        srcItem.LastName = srcItem.DisplayName;
                    }
                }

                if (LastNameMaxByte == 0 && !string.IsNullOrEmpty(srcItem.LastName))
                {
                    srcItem.FirstName = PhonebookItemHelper.ComposeDisplayNameFromName(srcItem);
                    srcItem.LastName = string.Empty;
                }
                else if (LastNameMaxByte > 0 && FirstNameMaxByte == 0 && !string.IsNullOrEmpty(srcItem.FirstName))
                {
                    srcItem.LastName = PhonebookItemHelper.ComposeDisplayNameFromName(srcItem);
                    srcItem.FirstName = string.Empty;
                }

                srcItem.DisplayName = string.Empty;
            }
            else
            {
                if (string.IsNullOrEmpty(srcItem.DisplayName) && FirstNameMaxByte == 0 && LastNameMaxByte == 0)
                {
                    //for WM
                    srcItem.DisplayName = PhonebookItemHelper.ComposeDisplayNameFromName(srcItem);
                    srcItem.FirstName = string.Empty;
                    srcItem.LastName = string.Empty;
                }
            }

            // A suffix coming from a WM source into an _gui_android profile without suffix support
            // becomes the first organization's Position when that slot is empty and positions are
            // supported. The suffix is cleared either way.
            if (template == _gui_android && !IsSupportSuffixName && !string.IsNullOrEmpty(srcItem.SuffixName))
            {
                if (srcTemplate == _gui_wm)
                {
                    if (OrganizationPositionMaxByte > 0)
                    {
                        if (srcItem.CompanyList.Count == 0)
                        {
                            srcItem.CompanyList.Add(new Organization());
                        }

                        if (string.IsNullOrEmpty(srcItem.CompanyList[0].Position))
                        {
                            srcItem.CompanyList[0].Position = srcItem.SuffixName;
                        }
                    }
                    srcItem.SuffixName = string.Empty;
                }
            }
        }

       
        /// <summary>
        /// Excess numbers are trimmed first to the static _validTelCount, and then types are fixed.
        /// typeList gathers the types already assigned, so the character pass and the WM slot
        /// search can see them. The result is the key of the last typed number.
        /// </summary>
        private string ValidatelTelNumbers(PhonebookItem srcItem, string template)
        {
            string validTypeName = string.Empty; 

            List<string> typeList = new List<string>();
            srcItem.RemoveExcessTelNumbers(_validTelCount);
            validTypeName = ValidateTelTypeOfTelNumbers(srcItem, template, typeList);
            ValidateTelNumberCharOfTelNumbers(srcItem, typeList);
            return validTypeName;
        }

        /// <summary>
        /// Keeps the first UrlMaxCount entries, so a limit of 0 removes them all. The result is the
        /// last type key checked by ValidateTypeOfNormalDataType.
        /// </summary>
        private string ValiateUrlsField(PhonebookItem srcItem, string template)
        {
            int count = srcItem.Url.Count;
            if (count > UrlMaxCount)
            {
                srcItem.Url.RemoveRange(UrlMaxCount, count - UrlMaxCount);
            }

            return ValidateTypeOfNormalDataType(srcItem.Url);
        }

        /// <summary>
        /// Works the same way as ValiateUrlsField with EmailMaxCnt. For example, 5 emails and a
        /// limit of 3 remove indexes 3 and 4.
        /// </summary>
        private string ValiateEmailFidld(PhonebookItem srcItem, string template)
        {
            int count = srcItem.Email.Count;
            if (count > EmailMaxCnt)
            {
                srcItem.Email.RemoveRange(EmailMaxCnt, count - EmailMaxCnt);
            }

            return ValidateTypeOfNormalDataType(srcItem.Email);
        }


        private void ValidateNickNameField(PhonebookItem srcItem)
        {
            int count = srcItem.NickNameList.Count;
            if (count > NicknameMaxCount)
            {
                srcItem.NickNameList.RemoveRange(NicknameMaxCount, count - NicknameMaxCount);
            }
            ValidateTypeOfNormalDataType(srcItem.NickNameList);
        }

        private void ValidateMemoField(PhonebookItem srcItem)
        {
            int count = srcItem.MemoList.Count;
            if (count > MemoMaxCount)
            {
                srcItem.MemoList.RemoveRange(MemoMaxCount, count - MemoMaxCount);
            }
            ValidateTypeOfNormalDataType(srcItem.MemoList);
        }

        private void ValidateCompanyField(PhonebookItem srcItem)
        {
            int count = srcItem.CompanyList.Count;
            if (count > OrganizationMaxCount)
            {
                srcItem.CompanyList.RemoveRange(OrganizationMaxCount, count - OrganizationMaxCount);
            }            
        }

        /// <summary>
        /// Memo is cut by character count, even though the limit is a byte length. For example, a
        /// 300-character memo with MemoMaxByte 256 keeps 256 characters.
        /// </summary>
        private void ValidateNoteField(PhonebookItem srcItem)
        {
            int count = srcItem.Memo.Length;
            if (count > MemoMaxByte)
            {
                srcItem.Memo = srcItem.Memo.Substring(0, MemoMaxByte);
            }
        }
                        
        /// <summary>
        /// Filters each number's characters and then records its type as used when the value
        /// survives and the type is valid. Shortcuts are cleared when the profile offers no
        /// speed-dial slots.
        /// </summary>
        private void ValidateTelNumberCharOfTelNumbers(PhonebookItem srcItem, List<string> usedTypeList)
        {
            foreach (TelNumbers telItem in srcItem.TelNum)
            {
                if (telItem != null)
                {
                    ValidateTelNumberChar(telItem, GuiTemplate);
                    if ((!string.IsNullOrEmpty(telItem.Value)) && (_validTelTypes.Contains(TelNumbers.GetTypeKeyString(telItem.Type))))
                    {
                        usedTypeList.Add(TelNumbers.GetTypeKeyString(telItem.Type));
                    }
                    if (this.SpeedDialMaxCnt == 0)
                    {
                        telItem.TelShortCut = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Compares upper-cased type keys with the general type list. Any non-empty item whose key
        /// is unknown becomes Other, and items whose key is empty are left unchanged. Returns the
        /// last key checked, or empty when none was.
        /// </summary>
        private string ValidateTypeOfNormalDataType(List<NormalData> data)
        {
            string validTypeName = string.Empty;
            List<string> validTypes = GetValidTypeStringList(GuiTemplate, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE);
            string enumKeyString;

            foreach (NormalData item in data)
            {
                if (item.IsEmpty == false)
                {
                    enumKeyString = item.GetTypeKeyString(item.Type);
                    if (!string.IsNullOrEmpty(enumKeyString))
                    {
                        validTypeName = enumKeyString.ToUpper();
                        if (validTypes.Contains(validTypeName) == false)
                        {
                            item.Type = CommonTypeElement.TYPE.Other;
                        }
                    }
                }
            }

            return validTypeName;
        }

        /// <summary>
        /// Works like ValidateTypeOfNormalDataType, but for address types and without the empty-key
        /// check, so GetTypeKeyString must return a non-null string here.
        /// </summary>
        private string ValidateTypeOfAddressType(List<Addresses> data)
        {
            string validTypeName = string.Empty;
            List<string> validTypes = GetValidTypeStringList(GuiTemplate, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_ADDR_TYPE_VALUE);
            
            foreach (Addresses item in data)
            {
                if (item.IsEmpty == false)
                {
                    validTypeName = item.GetTypeKeyString(item.Type).ToUpper();
                    if (validTypes.Contains(validTypeName) == false)
                    {
                        item.Type = CommonTypeElement.TYPE.Other;
                    }
                }
            }

            return validTypeName;
        }

        /// <summary>
        /// For the _gui_android template, only untyped, internet, car or "etc" numbers are changed,
        /// all to Etc. Other invalid types are left as they are. Every other template asks
        /// GetValidTelType for a replacement, which can be None. Numbers with empty values are
        /// never touched.
        /// </summary>
        private string ValidateTelTypeOfTelNumbers(PhonebookItem srcItem, string template, List<string> usedTypeList)
        {
            string validTypeName = string.Empty;
            if (srcItem == null || srcItem.TelNum == null)
            {
                return "";
            }

            if (_validTelTypes == null)
            {
                _validTelTypes = GetValidTypeList(template);
            }

            foreach (TelNumbers item in srcItem.TelNum)
            {
                if (!string.IsNullOrEmpty(item.Value))
                {
                    validTypeName = TelNumbers.GetTypeKeyString(item.Type);
                    if (_validTelTypes.Contains(validTypeName) == false)
                    {
                        if (template == _gui_android)
                        {
                            if (((validTypeName == null) && item.Type == TelNumbers.TEL_TYPE.None) || (item.Type == TelNumbers.TEL_TYPE.InternetPhone || item.Type == TelNumbers.TEL_TYPE.InternetPhonePrivate ||
                                item.Type == TelNumbers.TEL_TYPE.InternetPhoneBusiness || validTypeName.ToLower() == "etc" || item.Type == TelNumbers.TEL_TYPE.CarPhone))
                            {
                                item.Type = TelNumbers.TEL_TYPE.Etc;
                            }
                        }
                        else
                        {
                            item.Type = GetValidTelType(_deviceProfile, _validTelTypes, usedTypeList, item, template);
                        }
                    }
                }
            }

            return validTypeName;
        }

        /// <summary>
        /// The static tel count, characters and email count are reloaded only while the type list
        /// is empty. Once it has entries, later calls return it unchanged, even for a different
        /// template.
        /// </summary>
        private List<string> GetValidTypeList(string template)
        {
            if (_validTelTypes == null)
            {
                _validTelTypes = new List<string>();
            }

            if (_validTelTypes.Count == 0)
            {
				_validTelCount = GetProfileTypesMaxCnt(_deviceProfile,template);
                _validTelTypes = GetValidTypeStringList(template);
                _validTelChars = GetValidTelChar(_deviceProfile, template);
                _validEmailCount = GetProfileEmailMaxCnt(_deviceProfile);
            }
            return _validTelTypes;
        }

        /// <summary>
        /// Records the chosen key in usedTypeList so the WM search does not reuse it. A null match
        /// gives TEL_TYPE.None, and nothing is recorded.
        /// </summary>
        private static TelNumbers.TEL_TYPE GetValidTelType(IDeviceProfile deviceProfile, List<string> validTypeList, List<string> usedTypeList, TelNumbers telItem, string template)
        {
            string similarTypeString = string.Empty;
            pbComboItem item = GetValidSimilarTelType(validTypeList, usedTypeList, telItem, template, ref similarTypeString);

            if (item == null)
            {
                return TelNumbers.TEL_TYPE.None;
            }
            else
            {
                TelNumbers.TEL_TYPE type = (TelNumbers.TEL_TYPE)item.ItemValue;
                usedTypeList.Add(similarTypeString);
                return type;
            }
        }
        
/// <summary>
/// Tries a series of fallbacks in order. An empty type gives Etc. A "2" variant such as "Home2"
/// gives "Home" when that type is valid. Otherwise the first valid dictionary type sharing a
/// category bit wins, returning at once unless it is only Home or Work. Last comes a per-template
/// fallback: the WM free slot, SIM "Mobile.Private", or the first valid type or Etc.
/// </summary>
private static pbComboItem GetValidSimilarTelType(List<string> validTypeList, List<string> usedTypeList, TelNumbers telItem, string template, ref string similarTypeString)
{
	TypeCategory telTypeCategory = telItem.GetTypeCategory();
	string typeString = telItem.GetTypeString();
	similarTypeString = string.Empty;

            if (string.IsNullOrEmpty(typeString))
            {
                return TelNumbers.TypeDic["Etc"];
            }

            //Copy "Home" or "Mobile" of "Home2" or "Mobile2"
            if (typeString.Contains("2"))
            {
                    similarTypeString = typeString.Replace("2", null);

                if (validTypeList.Contains(similarTypeString))
                {
                    return TelNumbers.TypeDic[similarTypeString];
                }
            }
            // Find similar type from dictionary telType.
            // =======================================
            
            if (telTypeCategory != TypeCategory.Other)
            {
                bool isWince = (template == _gui_wm) ? true : false;
                pbComboItem primaryPbcomboItem = null;

                foreach (KeyValuePair<string, pbComboItem> keyValue in TelNumbers.TypeDic)
                {
                    similarTypeString = keyValue.Key;

                    if (validTypeList.Contains(similarTypeString))
                    {
                        pbComboItem item = keyValue.Value; 
                        TypeCategory iconTypeContains = item.Icon & telTypeCategory;

                        if (iconTypeContains != TypeCategory.Other)
                        {
                            // On WM a type already given to another number is skipped, so each WM
                            // type holds at most one number. Other templates may reuse a type.
                            if (!isWince || !usedTypeList.Contains(similarTypeString))
                            {
                                if (primaryPbcomboItem == null)
                                {
                                    primaryPbcomboItem = TelNumbers.TypeDic[similarTypeString];
                                }

                                if (IsPrimaryType(iconTypeContains))
                                {
                                    return TelNumbers.TypeDic[similarTypeString];
                                }
                            }
                        }
                    }
                }

                if (primaryPbcomboItem != null)
                {
                    return primaryPbcomboItem;
                }
            }
//==================================================================================================
            
            // Find valid type string to apply and return
            // ==========================================
            if (template == _gui_wm)
            {
                TelNumbers.TEL_TYPE type = GetEmptyTelTypeSlotForWindowMobile(validTypeList, usedTypeList);
                if (type == TelNumbers.TEL_TYPE.None)
                {
                    return null;
                }
                else
                {
                    similarTypeString = TelNumbers.GetTypeKeyString(type);
                }
            }
            else if (template == _gui_sim)
            {
                similarTypeString = "Mobile.Private";
            }
            else
            {
                if (validTypeList.Count > 0 && !validTypeList.Contains("Etc"))
                {
                    similarTypeString = validTypeList[0];
                }
                else
                {
                    similarTypeString = "Etc";
                }
            }
            
            return TelNumbers.TypeDic[similarTypeString];
//==================================================================================================
        }

        /// <summary>
        /// Home and Work are the broad categories. A match limited to them only becomes the
        /// fallback, while any other overlap returns immediately.
        /// </summary>
        private static bool IsPrimaryType(TypeCategory itemValue)
        {
            if (itemValue == TypeCategory.Home || itemValue == TypeCategory.Work)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first valid type not yet used and marks it used at once, so the next call
        /// gets the following slot. If every slot is taken, it returns None.
        /// </summary>
        private static TelNumbers.TEL_TYPE GetEmptyTelTypeSlotForWindowMobile(List<string> validTypeList, List<string> usedTypeList)
        {
            foreach (string validTypeName in validTypeList)
            {
                if (usedTypeList.Contains(validTypeName) == false)
                {
                    usedTypeList.Add(validTypeName);
                    return TelNumbers.GetTypeByString(validTypeName);
                }
            }

            return TelNumbers.TEL_TYPE.None;
        }


        /// <summary>
        /// Calling this replaces the public _validTelTypes through the out parameter in
        /// GetRepeatEnumInfo. Afterward _validTelTypes holds the list built inside
        /// GetRepeatEnumInfo, not the one returned here.
        /// </summary>
        public List<string> GetValidTypeStringList()
        {
            return GetValidTypeStringList(GuiTemplate);
        }

        #region COMBOBOX
        #region COMBO BOX
        /// <summary>
        /// Filled by ValiateMessages from GetMessengerComboItems.
        /// </summary>
        private pbComboItems _messengerTypesCahche; // Need caching this value;

        /// <summary>
        /// Upgrade models on a Google account use the text-value type path, and every other profile
        /// uses PhonebookItemHelper's template mapping.
        /// </summary>
        public pbComboItems GetTelComboItems()
        {
            if (IsSupportUpgradeModel && IsGoogleAccount)
            {
                return GetComboBoxItemsFromProfile(TelNumbers.TypeDic, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_TELTYPE_TEXT_VALUE);
            }

            return GetComboBoxItemsFromProfile(TelNumbers.TypeDic, (int)PhonebookItemHelper.GetValidTelTypePathByTemplate(GuiTemplate));
        }

        public pbComboItems GetNormalComboItems()
        {
            return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE);
        }

        public pbComboItems GetEmailTypeComboItems()
        {
            return GetComboBoxItemsFromProfile(CommonTypeElement.GeneralTypeDic, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE);
        }

        /// <summary>
        /// On WM, email types exist only when the email type flag is present, and otherwise the
        /// combo is empty. Other templates use the general-type dictionary.
        /// </summary>
        public pbComboItems GetEmailComboItems()
        {
            if (GuiTemplate == _gui_wm)
            {
                if (GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_EMAIL_TYPE_FLAG)) // wm6 uses this code for email
                {
                    return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE);
                }

                return new pbComboItems();
            }

            return GetEmailTypeComboItems();
        }

        /// <summary>
        /// Uses the same WM rule as GetEmailComboItems, but with the nickname path. Other templates
        /// get the normal type list.
        /// </summary>
        public pbComboItems GetNicknameComboItems()
        {
            if (GuiTemplate == _gui_wm)
            {
                if (GetProfileEnabled(327757))
                {
                    return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE);
                }
                return new pbComboItems();
            }

            return GetNormalComboItems();
        }

        /// <summary>
        /// The flag field's dataType names the type category, which GetValidtypeEnumPath maps to an
        /// enum path. A missing flag gives an empty combo.
        /// </summary>
        public pbComboItems GetMessengerComboItems()
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_MSGR_TYPE_FLAG);
            if(fieldInfo != null)
            {
                return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)GetValidtypeEnumPath(fieldInfo.dataType, PROFILECATEGORY_PHONEBOOK.PIMS_PB_MESSAGE_TYPE_VALUE));
            }
            return new pbComboItems();
        }

        public pbComboItems GetUrlComboItems()
        {
            if (GetProfileEnabled((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_URL_TYPE_FLAG))
            {
                return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE);
            }
            return new pbComboItems();
        }

        public pbComboItems GetAddressComboItems()
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_ADDR_TYPE_FLAG);
            if (fieldInfo != null)
            {
                return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)GetValidtypeEnumPath(fieldInfo.dataType, PROFILECATEGORY_PHONEBOOK.PIMS_PB_ADDR_TYPE_VALUE));
            }
            return new pbComboItems();
        }

        public pbComboItems GetOrgCombItems()
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_ORG_TYPE_FLAG);
            if (fieldInfo != null)
            {
                return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)GetValidtypeEnumPath(fieldInfo.dataType, PROFILECATEGORY_PHONEBOOK.PIMS_PB_ORG_TYPE_VALUE));
            }
            return new pbComboItems();
        }

        public pbComboItems GetEventComboItems()
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_EVENT_TYPE_FLAG);
            if (fieldInfo != null)
            {
                return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)GetValidtypeEnumPath(fieldInfo.dataType, PROFILECATEGORY_PHONEBOOK.PIMS_PB_EVENT_TYPE_VALUE));
            }
            return new pbComboItems();
        }

        /// <summary>
        /// Relations are built without the '-' to '.' conversion, so their enum names must match
        /// the dictionary keys as written.
        /// </summary>
        public pbComboItems GetRelationComboItems()
        {
            DataFieldInfo fieldInfo = GetFieldInfoFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_REL_TYPE_FLAG);
            if (fieldInfo != null)
            {
                return GetComboBoxItemsFromProfile(CommonTypeElement.TypeDic, (int)GetValidtypeEnumPath(fieldInfo.dataType, PROFILECATEGORY_PHONEBOOK.PIMS_PB_REL_TYPE_VALUE), false);
            }
            return new pbComboItems();
        }
        #region Record Types

        /// <summary>
        /// Builds and caches a name-to-count map from the children of the profile item, and empty
        /// maps are cached too. Dictionary.Add throws on a repeated name, and that exception is
        /// rethrown as a non-COM error. After a COM failure, the partial map built so far is
        /// cached.
        /// </summary>
        public Dictionary<string, int> GetTypeCategoryMaxCountDic(int ePath)
        {
            if (_typeCategoryMaxCountDicCaches.ContainsKey(ePath))
            {
                return _typeCategoryMaxCountDicCaches[ePath];
            }

            Dictionary<string, int> dicTypeCategory = new Dictionary<string, int>();
            IProfileItem item = GetProfileItemFromDeviceProfileCache(ePath);            

            if (item != null)
            {
                try
                {
                    for (IProfileItem childItem = item.FirstChild; childItem != null; childItem = childItem.NextSibling)
                    {
                        string name = GetTypeCategoryName(childItem);
                        int countNum = GetTypeCategoryMaxCount(childItem);

                        if (!string.IsNullOrEmpty(name))
                        {
                            //Type 이름한번등록
                            dicTypeCategory.Add(name, countNum);
                        }
                    }
                }
                catch (Exception ex)
                {
                    //com 실패시 종료.. 그러나 인자로 넘어오는 단말리스트로 재시작할 방법이 없네?
                    if(ex is COMException)
                    {
                        this._isDeviceManagerRunning = false;
                    }
                    else
                    {
                        //com 실패가 아닌 경우 무조건 던짐. 예전로직 유지
                        throw ex;
                    }

                    OBRARENLogger.Log(string.Format("[{0}/{1}]", "PhonebookProfile", ex.ToString()));
                }
            }

            _typeCategoryMaxCountDicCaches.Add(ePath, dicTypeCategory);
            return dicTypeCategory;
        }


#region Caches and members for Record Types Dictionaries
        Dictionary<int, Dictionary<string, int>> _typeCategoryMaxCountDicCaches = new Dictionary<int, Dictionary<string, int>>();
        Dictionary<int, Dictionary<string, bool>> _typeCategoryItemDicCaches = new Dictionary<int, Dictionary<string, bool>>();
        Dictionary<int, Dictionary<string, int>> _typeCategoryMaxLengthDicCaches = new Dictionary<int, Dictionary<string, int>>();
        Dictionary<int, pbComboItems> _dicTypeList = new Dictionary<int, pbComboItems>();
#endregion 

        /// <summary>
        /// The first named child is marked true and all later ones false. There is no exception
        /// handling here, and the result, empty or not, is cached per path.
        /// </summary>
        public Dictionary<string, bool> GetTypeCategoryItemDic(int ePath)
        {
            if (_typeCategoryItemDicCaches.ContainsKey(ePath))
            {
                return _typeCategoryItemDicCaches[ePath];
            }

            Dictionary<string, bool> dicTypeCategory = new Dictionary<string, bool>(); IProfileItem item = GetProfileItemFromDeviceProfileCache(ePath);
            if (item != null)
            {
                IProfileItem childItem = item.FirstChild;
                bool bPrimary = true;
                for (; childItem != null; childItem = childItem.NextSibling)
                {
                    string name = GetTypeCategoryName(childItem);
                    if (!string.IsNullOrEmpty(name))
                    {
                        //Type 이름한번등록
                        dicTypeCategory.Add(name, bPrimary);
                        bPrimary = false;
                    }
                }
            }

            _typeCategoryItemDicCaches.Add(ePath, dicTypeCategory);
            return dicTypeCategory; 
        }

        /// <summary>
        /// Pairs each category name with its TelNum MaxLength, which is 0 when missing, and caches
        /// the map per path.
        /// </summary>
        public Dictionary<string, int> GetTypeCategoryMaxLengthDic(int ePath)
        {
            if (_typeCategoryMaxLengthDicCaches.ContainsKey(ePath))
            {
                return _typeCategoryMaxLengthDicCaches[ePath];
            }

            Dictionary<string, int> dicTypeCategory = new Dictionary<string, int>();
            
            IProfileItem item = GetProfileItemFromDeviceProfileCache(ePath);

            if (item != null && item.ChildItemCount > 0)
            {
                for (IProfileItem childItem = item.FirstChild; childItem != null; childItem = childItem.NextSibling)
                {
                    string name = GetTypeCategoryName(childItem);
                    int maxLength = GetTypeCategoryMaxLength(childItem);

                    if (!string.IsNullOrEmpty(name))
                    {
                        //Type 이름한번등록
                        dicTypeCategory.Add(name, maxLength);
                    }
                }
            }
            _typeCategoryMaxLengthDicCaches.Add(ePath, dicTypeCategory);
            return dicTypeCategory;
        }
#endregion

        #region private method

        /// <summary>
        /// "radiotel" is matched as "Radio". Failing an exact key, the lower-cased original key is
        /// tried. A hit adds a new item copied from the dictionary entry, with the enum's type
        /// string attached, and a miss returns false without adding anything.
        /// </summary>
        private static bool AddComboBoxItem(pbComboItems items, Dictionary<string, pbComboItem> dic, string key, string type)
        {
            string item = key;
            //Device Model told temporally convert String "RadioTel" to "Radio" 
            if (item.ToLowerInvariant() == "radiotel")
            {
                item = "Radio";
            }
            
            if (!dic.ContainsKey(item))
            {
                item = key.ToLower();
                if (!dic.ContainsKey(item))
                {
                    return false;
                }
            }

            items.Add(new pbComboItem(dic[item].ItemName, dic[item].ItemValue, dic[item].Icon, true, type));
            return true;
        }

        private pbComboItems GetComboBoxItemsFromProfile(Dictionary<string, pbComboItem> dic, int ePath)
        {
            return GetComboBoxItemsFromProfile(dic, ePath, true);
        }

        /// <summary>
        /// The list is cached per path, and callers get a clone, so changes they make do not reach
        /// the cache. A name with no dictionary entry becomes Etc when the enum lists Etc and that
        /// key exists, and otherwise Other. For example, an unknown "Pager2" in an enum without Etc
        /// adds Other.
        /// </summary>
        private pbComboItems GetComboBoxItemsFromProfile(Dictionary<string, pbComboItem> dic, int ePath, bool IsExchangeBarToDot)
        {
            if (_dicTypeList.ContainsKey(ePath))
            {
                return _dicTypeList[ePath].Clone() as pbComboItems;
            }

            EnumInfo enumInfo = GetEnumInfoFromDeviceProfileCache(ePath);
            pbComboItems items = new pbComboItems();

            if (enumInfo != null)
            {
                foreach (EnumElement typeNameItem in enumInfo.elements)
                {
                    if ((typeNameItem != null) && (typeNameItem.name != null))
                    {
                        if (!AddComboBoxItem(items, dic, IsExchangeBarToDot ? typeNameItem.name.Replace("-", ".") : typeNameItem.name, typeNameItem.type))
                        {
                            if (!HasEnum(enumInfo.elements, "Etc") ||
                                !AddComboBoxItem(items, dic, "Etc", typeNameItem.type))
                            {
                                AddComboBoxItem(items, dic, "Other", typeNameItem.type);
                            }
                        }
                    }
                }
            }

            _dicTypeList.Add(ePath, items.Clone() as pbComboItems);
            return items;
        }


        /// <summary>
        /// Exact, case-sensitive comparison of element names. The array must not contain null
        /// elements.
        /// </summary>
        private bool HasEnum(EnumElement[] enums, string name)
        {
            foreach (EnumElement ele in enums)
            {
                if (ele.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks for a type child whose "value" or "name" attribute equals categoryName. Five known
        /// names map to fixed paths, and any other match or no match gives defaultVal. Unlike the
        /// other lookups, this one also logs non-COM exceptions and falls back to the default
        /// rather than rethrowing.
        /// </summary>
        private PROFILECATEGORY_PHONEBOOK GetValidtypeEnumPath(string categoryName, PROFILECATEGORY_PHONEBOOK defaultVal)
        {
            if (!string.IsNullOrEmpty(categoryName))
            {
                IProfileItem categoryItIr = GetProfileItemFromDeviceProfileCache((int)PROFILECATEGORY_PHONEBOOK.PIMS_PB_TYPES);                

                if(categoryItIr != null)
                {                    
                    try
                    {
                        for (IProfileItem item = categoryItIr.FirstChild; item != null; item = item.NextSibling)
                                {
                                    if ((item.GetAttribute("value") == categoryName) || (item.GetAttribute("name") == categoryName))
                                    {
                                        switch (categoryName)
                                        {
                                            case "GENERAL_TYPE":
                                                return PROFILECATEGORY_PHONEBOOK.PIMS_PB_GENERAL_TYPE_VALUE;
                                            case "ADDRESS_TYPE":
                                                return PROFILECATEGORY_PHONEBOOK.PIMS_PB_ADDR_TYPE_VALUE;
                                            case "MESSENGER_TYPE":
                                                return PROFILECATEGORY_PHONEBOOK.PIMS_PB_MESSAGE_TYPE_VALUE;
                                            case "ORG_TYPE":
                                                return PROFILECATEGORY_PHONEBOOK.PIMS_PB_ORG_TYPE_VALUE;
                                            case "RELATION_TYPE":
                                                return PROFILECATEGORY_PHONEBOOK.PIMS_PB_REL_TYPE_VALUE; //PIMS_PB_RELATION_TYPE_VALUE does not exist;
                                            default:
                                                return defaultVal;
                                        }
                                    }
                                }
                    }
                    catch (Exception ex)
                    {
                        // com 실패시 종료.. 그러나 인자로 넘어오는 단말리스트로 재시작할 방법이 없네?

                        if (ex is COMException)
                        {
                            this._isDeviceManagerRunning = false;
                        }
                        
                        OBRARENLogger.Log(string.Format("[{0}/{1}]", "PhonebookProfile", ex.ToString()));

                    }
                }
            }
            return defaultVal;
        }
        #endregion private method

        #endregion COMBO BOX
        #endregion COMBOBOX
    }
}
