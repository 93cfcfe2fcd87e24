/*
 * Backs the contact editing form of the phonebook widget. It wraps a cloned PhonebookItem, exposes
 * its fields for binding, and turns a device profile into field limits, labels and feature
 * switches. Profile lookups go through a per-instance cache keyed by numeric field id. Each
 * repeated entry kind (numbers, emails, messengers, addresses, memos, websites, nicknames,
 * organizations) is wrapped lazily in a list of row view models bound to slots of the item's
 * arrays. Relay commands add and remove rows, manage the photo or icon, cycle the solar/lunar/leap
 * date mode and keep the speed-dial list in step with the numbers; the Build methods validate and
 * compact rows back into the item and rebuild the group match list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.Data;
using CalleVex.Widget.PhoneBook.Popups;
namespace CalleVex.Widget.PhoneBook.ViewModel
{
    #region -   데이터 엔트리   -
    /// <summary>
    /// Two constructors exist: the parameterless one leaves the item and profile null, so any
    /// binding that touches Item fails and every profile-driven getter falls back to 0, empty or
    /// false.
    /// </summary>
    internal class PhonebookDetailViewModel : ViewModelBase
    {
        #region fields

        /// <summary>
        /// Set once in the constructor to the upper-cased device type from the profile, and left
        /// empty when the profile has no device type. Almost every template-specific branch below
        /// compares against this string, so its spelling must match exactly, for example "WM",
        /// "DOMESTIC", "TOUCHWIZ", "ANDROID".
        /// </summary>
        public string GUITEMPLATE = "";

        /// <summary>
        /// Item value that the organization, email and messenger add handlers refuse to pick as the
        /// first free type; they fall back to the last other entry instead.
        /// </summary>
        private const int TypeOtherValue = 5;
        /// <summary>
        /// The phone-number counterpart of TypeOtherValue, used only by OnAddTelNum when it picks a
        /// default type for a new row.
        /// </summary>
        private const int TelTypeOtherValue = 43;

        /// <summary>
        /// Starts at 1 and is overwritten only for the DOMESTIC template, where the constructor
        /// parses the profile value with int.Parse.
        /// </summary>
        private int _multiGroupLimit = 1;
        public PhonebookItem Item { get; set; }
        public GroupMatchItems MatchList { get; set; }
        public PhoneBookGroupItems NewGroupList { get; set; }
        /// <summary>
        /// Raw group records handed in by the caller; GroupList wraps them together with MatchList
        /// the first time it is read.
        /// </summary>
        public PhoneBookGroupItems _rawgroupList;
        /// <summary>
        /// Speed-dial entries shared with the caller when one is passed in, so adding or removing
        /// shortcuts here changes the caller's collection as well. The constructor replaces a null
        /// argument with an empty list, so the handlers never see null.
        /// </summary>
        public ShortcutDatas _shortcutList;
        /// <summary>
        /// Meaningful only for the DOMESTIC template, where it decides that either the birthday or
        /// the anniversary field is shown, never both.
        /// </summary>
        private bool _supportAnniversary = false;
        /// <summary>
        /// Row lists below are created on first read of their public property and stay null while
        /// the matching profile count is 0.
        /// </summary>
        private TelNumVMs _telNums;
        private NormalEntryVMs _emails;
        private MessengerVMs _messengers;
        private AddressVMs _addresses;
        private NormalEntryVMs _memos;
        private OrganizationVMs _organizations;
        private NormalEntryVMs _websites;
        private NormalEntryVMs _nicknames;
        private string _photoSource;
        private string _birthdayText = string.Empty;  // Spec업체에서 입력한 Text. // 생일
        private string _anniversaryText = string.Empty;  // Spec업체에서 입력한 Text. // 기념일
        /// <summary>
        /// Left at the enum default, Visibility.Visible, unless the constructor finds an existing
        /// photo path or ShowAddPhoto flips it.
        /// </summary>
        private Visibility _photoAddBtnVisibility;
        private Visibility _photoDelBtnVisibility;
        private Stretch _photoStretch = Stretch.None;
        private WMShortcutData _wmShortcutData;
        private IDeviceProfile _deviceProfile;
        private GroupVMs _groupList;
        private List<string> _bloodTypeList;
        /// <summary>
        /// Last text typed into the lunar and solar date boxes; switching IsBirthdayLunar copies
        /// the matching one into Birthday.
        /// </summary>
        private string _birthdayLunar;
        private string _birthdaySunny;
        private bool _isBirthLunar = false;
        private bool _isBirthLeap = false;
        private string _anniversaryLunar;
        private string _anniversarySunny;
        private bool _isAnniversaryLunar = false;
        private bool _isAnniversaryLeap = false;

        private RelayCommand _addNickCommand;
        private RelayCommand _delNickCommand;
        private RelayCommand _addWebsiteCommand;
        private RelayCommand _delWebsiteCommand;
        private RelayCommand _addTelNumCommand;
        private RelayCommand _delTelNumCommand;
        private RelayCommand _addEmailCommand;
        private RelayCommand _delEmailCommand;
        private RelayCommand _addMessengerCommand;
        private RelayCommand _delMessengerCommand;
        private RelayCommand _addAddrCommand;
        private RelayCommand _delAddrCommand;
        private RelayCommand _addMemoCommand;
        private RelayCommand _delMemoCommand;
        private RelayCommand _addOrganizationCommand;
        private RelayCommand _delOrganizationCommand;
        private RelayCommand _addGroupCommand;
        private RelayCommand _addPhotoCommand;
        private RelayCommand _delPhotoCommand;
        private RelayCommand _birthdayTypeChangeCommand;
        private RelayCommand _anniversaryTypeChangeCommand;
        private RelayCommand _telShortCutSettingCommand;
        private RelayCommand _telTypeSelectedCommand;
        private RelayCommand _telTypeOpenedCommand;
        /// <summary>
        /// Holds one DataFieldInfo per profile id, including null results, so a field missing from
        /// the profile is looked up only once per instance.
        /// </summary>
        private Dictionary<int, DataFieldInfo> _infoCaches = new Dictionary<int, DataFieldInfo>();
        #endregion fields

        /// <summary>
        /// Static, so every instance of this view model shares the same value.
        /// </summary>
        static public SubFrame PopupView { get; set; }
        public int MultiGroupLimit
        {
            get { return _multiGroupLimit; }
            set { _multiGroupLimit = value; }
        }
        public bool IsDevice { get; set; }
        public string ServiceName { get; set; }
        public bool IsCultureWestern { get; set; }

        /// <summary>
        /// Within this class it is only ever assigned false, by the tel and email validators when
        /// they reject the item.
        /// </summary>
        public bool isValidate { get; set; } // 이 값이 false 일때에는 추가나 수정 한지 점검후 Error 표시

        /// <summary>
        /// Tells the caller which field failed validation: Tel when no row holds a number at all,
        /// Email when an address fails the format check.
        /// </summary>
        public enum PopoupError
        {
            None = 0,
            Tel,
            Email
        }

        public PopoupError PopupErrorType { get; set; }
        /// <summary>
        /// Index of the failing row in EmailItemList; it is written only by the email validator and
        /// keeps its old value otherwise.
        /// </summary>
        public int PopupErrorLine { get; set; }

        #region 필드에 대한 Visibility 연관성 정의

        #region 주소항목 세부 항목에 대한 컨트롤에 대한 제어

        /// <summary>
        /// Keys for GetUIFieldString, one per address or organization label whose text can depend
        /// on the device template.
        /// </summary>
        private enum UIFieldType
        {
            AddrExt,
            AddrStreet,
            AddrLocality,
            AddrRegion,
            AddrCountry,
            AddrPostalCode,
            AddrPobox,
            OfficialTitle,
            Organization,
        }

        /// <summary>
        /// - 특정 TeamSpec 에 따라 Display 이름이 변경 될수 있는 UI항목들의 Display 이름을 반환한다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetUIFieldString(UIFieldType type)
        {
            switch (type)
            {
                case UIFieldType.AddrExt:
                    // The ANDROID and WM branches return from both sides of their if, so only
                    // TOUCHWIZ with a language other than KR or EN, or a template with no case
                    // here, reaches the default resource below.
                    switch (this.GUITEMPLATE)
                    {
                        case "ANDROID":
                        case "ANDROID_KOREA":
                            if (RegistryManager.LanguageCulture == "ko-KR")
                                return "기타 주소";
                            return Res.PHB_PEP_Neighbor;
                        case "WM":
                            if (RegistryManager.LanguageCulture == "ko-KR")
                                return "읍/면/동 번지";
                            else
                                return Res.PHB_PEP_Addr_Street;
                        case "DOMESTIC":
                            return Res.PHB_PostalAddress;
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                                return "상세정보";
                            else if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return "Additional information";
                            break;
                    }
                    return Res.PHB_PEP_Addr_ExtendedAddress;

                case UIFieldType.AddrStreet:
                    switch (this.GUITEMPLATE)
                    {
                        case "ANDROID":
                        case "ANDROID_KOREA":
                            if (RegistryManager.LanguageCulture == "ko-KR")
                                return "읍/면/동 번지";
                            break;
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                                return "주소";
                            else if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return "Address";
                            break;
                    }
                    return Res.PHB_PEP_Addr_Street;

                case UIFieldType.AddrLocality:
                    switch (this.GUITEMPLATE)
                    {
                        case "ANDROID":
                        case "ANDROID_KOREA":
                            if (RegistryManager.LanguageCulture == "ko-KR")
                                return "시/군/구";
                            break;
                        // DOMESTIC gets an empty label here and for region, country, postal code
                        // and PO box.
                        case "DOMESTIC":
                            return "";
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                                return "도시";
                            else if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return "City";
                            break;
                    }
                    return Res.PHB_PEP_Addr_Locality;

                case UIFieldType.AddrRegion:
                    switch (this.GUITEMPLATE)
                    {
                        case "DOMESTIC":
                            return "";
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                                return "지역";
                            else if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return "County";
                            break;
                    }
                    return Res.PHB_PEP_Addr_Region;

                case UIFieldType.AddrCountry:
                    switch (this.GUITEMPLATE)
                    {
                        case "DOMESTIC":
                            return "";
                        default:
                            return Res.PHB_PEP_Addr_Country;
                    }

                case UIFieldType.AddrPostalCode:
                    switch (this.GUITEMPLATE)
                    {
                        case "DOMESTIC":
                            return "";
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return "Post Code";
                            break;
                    }
                    return Res.PHB_PEP_Addr_Zip;

                case UIFieldType.AddrPobox:
                    switch (this.GUITEMPLATE)
                    {
                        case "DOMESTIC":
                        case "3GSM":
                        // For these four templates the PO box label is empty; TOUCHWIZ gets an
                        // English literal only in EN and otherwise shares the default resource.
                        case "2.5GSM":
                        case "WM":
                            return "";
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return "Post office box";
                            break;
                    }
                    return Res.PHB_PEP_Addr_POBox;

                case UIFieldType.OfficialTitle:
                    switch (this.GUITEMPLATE)
                    {
                        case "ANDROID":
                        case "ANDROID_KOREA":
                            if (RegistryManager.LanguageCulture == "ko-KR")
                                return "직위";
                            else
                                return Res.PHB_OFFICIAL_TITLE;
                    }
                    return Res.PHB_OFFICIAL_TITLE;

                case UIFieldType.Organization:
                    switch (this.GUITEMPLATE)
                    {
                        case "TOUCHWIZ":
                            if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                                return "조직";
                            else if (PhonebookItem.CurrentLanguage == ProgramLanguage.EN)
                                return Res.PHB_CompanyInfo;
                            break;
                    }
                    return Res.PHB_CompanyInfo;

            }

            return "";
        }

        /// <summary>
        /// The label is recomputed on every read and no change notification is raised, so a later
        /// change of GUITEMPLATE or language is seen only when the binding reads it again.
        /// </summary>
        public string UINameAddrExt
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrExt);
            }
        } 

        public string UINameAddrStreet
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrStreet);
            }

        }

        public string UINameAddrLocality
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrLocality);
            }

        }

        public string UINameAddrRegion
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrRegion);
            }

        }

        public string UINameAddrCountry
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrCountry);
            }

        }

        public string UINameAddrPostalCode
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrPostalCode);
            }

        }

        public string UINameAddrPoBox
        {
            get
            {
                return GetUIFieldString(UIFieldType.AddrPobox);
            }
        }

        #endregion

        #region 직위/조직도
        public string UINameOfficialTitle
        {
            get
            {
                return GetUIFieldString(UIFieldType.OfficialTitle);
            }
        }

        public string UINameOrganization
        {
            get
            {
                return GetUIFieldString(UIFieldType.Organization);
            }
        }
        #endregion

        #endregion

        #region Spec업체 의존성 필드들

        #region 단축번호

        /// <summary>
        /// The source depends on the template: WM reads the value carried by the WM shortcut data,
        /// DOMESTIC reads its field straight from the profile, bypassing the cache, and returns
        /// empty when it has no value, and every other template reads the cached profile value.
        /// </summary>
        public string SpeedDialInvalidValue
        {

            get
            {
                if (this.GUITEMPLATE == "WM")
                {
                    return _wmShortcutData.WMShortcutLimit;
                }
                else if (this.GUITEMPLATE == "DOMESTIC")
                {
                    DataFieldInfo speedDialInvalid = null;
                    speedDialInvalid = this._deviceProfile.GetFieldInfo(327763);
                    if (speedDialInvalid != null && speedDialInvalid.value != null && speedDialInvalid.value.Length > 0)
                    {
                        return speedDialInvalid.value;
                    }

                    return  "";
                }
                else
                {
                    return GetProfileValueString(327713);   // "PBDATA/PBEDITFIELD/ContactRapidDial/Rule"
                }
            }
        }

        public int SpeedDialStartIndex
        {
            get
            {
                if (this.GUITEMPLATE == "WM")
                {
                    // _wmShortcutData comes from the constructor argument; these WM branches read
                    // it without a null check.
                    return _wmShortcutData.WMShortcutMinValue;
                }
                return GetProfileValueInt(327712);  // "PBDATA/PBEDITFIELD/ContactRapidDial/MinValue"
            }
        }
        public int SpeedDialMaxCnt
        {
            get
            {
                if (this.GUITEMPLATE == "WM")
                {
                    return _wmShortcutData.WMShortcutMaxValue;
                }
                // With no profile entry this yields 0, which also makes IsSpeedDialSupport false.
                return GetProfileCount(327711); //"PBDATA/PBEDITFIELD/ContactRapidDial/Count"
            }
        }

        #endregion

        /// <summary>
        /// When the tel type field lists categories with counts, the limit is the sum of those
        /// counts; otherwise the plain count field is used. See GetProfileMaxCnt.
        /// </summary>
        public int TelNumCnt
        {
            get { return GetProfileMaxCnt(327708, 327705); }    // "PBDATA/PBEDITFIELD/TelInfo/MaxCount", "PBDATA/PBEDITFIELD/TelInfo/TelType"
        }
        public int EmailMaxCnt
        {
            get { return GetProfileCount(327716); } //"PBDATA/PBEDITFIELD/EmailInfo/Count"
        }
        public int ImMaxCnt
        {
            get { return GetProfileCount(327720); } //"PBDATA/PBEDITFIELD/MessengerInfo/Count"
        }
        public int MemoMaxCount
        {
            get { return GetProfileCount(327756); } //"PBDATA/PBEDITFIELD/MemoInfo/Count"
        }
        public int AddressMaxCount
        {
            get { return GetProfileCount(327722); } //"PBDATA/PBEDITFIELD/AddressInfo/Count"
        }
        public int NicknameMaxCount
        {
            get { return GetProfileCount(327757); } //"PBDATA/PBEDITFIELD/NicknameInfo/Count"
        }
        public int OrganizationMaxCount //최대가 얼마인지 확인
        {
            get
            {
                return GetProfileCount(327758); //"PBDATA/PBEDITFIELD/CompanyInfo/Count"
            }
        }
        public int UrlMaxCount
        {
            get
            {
                return GetProfileCount(327718); //"PBDATA/PBEDITFIELD/UrlInfo/Count"
            }
        }
        /// <summary>
        /// Parsed from the field's value text rather than its count attribute; a missing field or
        /// non-numeric text gives 0, which then blocks group addition.
        /// </summary>
        public int GroupMaxCount
        {
            get
            {
                return GetProfileValueInt(327764); //"PBDATA/PBEDITFIELD/MultiGroup/Value"
            }
        }
        #region 문자형데이터 MaxByte 수치
        /// <summary>
        /// Each MaxByte property returns the field's maxLength from the profile, or 0 when the
        /// profile does not define the field.
        /// </summary>
        public int FirstNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327696); //"PBDATA/PBEDITFIELD/FirstName/MaxLength"
            }
        }
        public int LastNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327698); //"PBDATA/PBEDITFIELD/LastName/MaxLength"
            }
        }
        public int MiddleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327697); //"PBDATA/PBEDITFIELD/MiddleName/MaxLength"
            }
        }
        public int ReadingFirstNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327702); //"PBDATA/PBEDITFIELD/ReadingFirstName/MaxLength"
            }
        }
        public int ReadingLastNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327703); //"PBDATA/PBEDITFIELD/ReadingLastName/MaxLength"
            }
        }
        public int ReadingMiddleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327704); //"PBDATA/PBEDITFIELD/ReadingMiddleName/MaxLength"
            }
        }
        public int DisplayNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327700); //"PBDATA/PBEDITFIELD/DisplayFormat/MaxLength"
            }
        }
        public int TelNumMaxByte
        {
            get
            {
                return GetProfileMaxLength(327707); //"PBDATA/PBEDITFIELD/TelInfo/MaxLength"
            }
        }
        public int EmailMaxByte
        {
            get
            {
                return GetProfileMaxLength(327715); //"PBDATA/PBEDITFIELD/EmailInfo/MaxLength"
            }
        }
        public int MessengerMaxByte
        {
            get
            {
                return GetProfileMaxLength(327719); //"PBDATA/PBEDITFIELD/MessengerInfo/MaxLength"
            }
        }
        public int UrlMaxByte
        {
            get
            {
                return GetProfileMaxLength(327717); //"PBDATA/PBEDITFIELD/UrlInfo/MaxLength"
            }
        }
        public int MemoMaxByte
        {
            get
            {
                return GetProfileMaxLength(327742); //"PBDATA/PBEDITFIELD/MemoInfo/MaxLength"
            }
        }
        public int NicknameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327701); //"PBDATA/PBEDITFIELD/NicknameInfo/MaxLength"
            }
        }
        public int GroupMaxByte
        {
            get
            {
                return GetProfileMaxLength(327765); //"PBDATA/PBEDITFIELD/GroupName/MaxLength"
            }
        }
        public int TitleNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327695); //"PBDATA/PBEDITFIELD/TitleName/MaxLength"
            }
        }
        public int SuffixNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327699); //"PBDATA/PBEDITFIELD/SuffixName/MaxLength"
            }
        }
        public int SpouseMaxByte
        {
            get
            {
                return GetProfileMaxLength(327748); //"PBDATA/PBEDITFIELD/SpouseNameInfo/MaxLength"
            }
        }
        public int ChildrenMaxByte
        {
            get
            {
                return GetProfileMaxLength(327749); //"PBDATA/PBEDITFIELD/ChildrenNameInfo/MaxLength"
            }
        }
        public int AssistantNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327734); //"PBDATA/PBEDITFIELD/AssistantNameInfo/MaxLength"
            }
        }
        public int AssistantNumberMaxByte
        {
            get
            {
                return GetProfileMaxLength(327735); //"PBDATA/PBEDITFIELD/AssistantPhoneNumberInfo/MaxLength"
            }
        }
        public int OrganizationNameMaxByte
        {
            get
            {
                return GetProfileMaxLength(327730); //"PBDATA/PBEDITFIELD/CompanyInfo/Name/MaxLength"
            }
        }
        public int OrganizationDepartmentMaxByte
        {
            get
            {
                return GetProfileMaxLength(327731); //"PBDATA/PBEDITFIELD/CompanyInfo/Department/MaxLength"
            }
        }
        public int OrganizationPositionMaxByte
        {
            get
            {
                return GetProfileMaxLength(327732); //"PBDATA/PBEDITFIELD/CompanyInfo/Position/MaxLength"
            }
        }
        public int WMOfficeLocationMaxByte
        {
            get
            {
                return GetProfileMaxLength(327733); //"PBDATA/PBEDITFIELD/OfficeLocationInfo/MaxLength"
            }
        }
        public int WMManagerMaxByte
        {
            get
            {
                return GetProfileMaxLength(327736); //"PBDATA/PBEDITFIELD/Manager/MaxLength"
            }
        }
        public int AddressExtendedMaxByte
        {
            get
            {
                return GetProfileMaxLength(327727); //"PBDATA/PBEDITFIELD/AddressInfo/ExtendedAddress/MaxLength"
            }
        }
        public int AddressCountryMaxByte
        {
            get
            {
                return GetProfileMaxLength(327728); //"PBDATA/PBEDITFIELD/AddressInfo/Country/MaxLength"
            }
        }
        public int AddressRegionMaxByte
        {
            get
            {
                return GetProfileMaxLength(327724); //"PBDATA/PBEDITFIELD/AddressInfo/Region/MaxLength"
            }
        }
        public int AddressLocalityMaxByte
        {
            get
            {
                return GetProfileMaxLength(327725); //"PBDATA/PBEDITFIELD/AddressInfo/Locality/MaxLength"
            }
        }
        public int AddressStreetMaxByte
        {
            get
            {
                return GetProfileMaxLength(327726); //"PBDATA/PBEDITFIELD/AddressInfo/Street/MaxLength"
            }
        }
        public int AddressZipMaxByte
        {
            get
            {
                return GetProfileMaxLength(327723); //"PBDATA/PBEDITFIELD/AddressInfo/POBoxExtension/MaxLength"
            }
        }
        public int AddressPostalCodeMaxByte
        {
            get
            {
                return GetProfileMaxLength(327729); //"PBDATA/PBEDITFIELD/AddressInfo/PostalCode/MaxLength"
            }
        }
        /// <summary>
        /// Reads the same profile id as WMManagerMaxByte, so the two always return the same limit.
        /// </summary>
        public int ManagerMaxByte
        {
            get
            {
                return GetProfileMaxLength(327736); //"PBDATA/PBEDITFIELD/ManagerNameInfo/MaxLength"
            }
        }
        public int GovermentIDMaxByte
        {
            get
            {
                return GetProfileMaxLength(327745); //"PBDATA/PBEDITFIELD/GovernmentIDInfo/MaxLength"
            }
        }
        public int AccountMaxByte
        {
            get
            {
                return GetProfileMaxLength(327747); //"PBDATA/PBEDITFIELD/BankAccountInfo/MaxLength"
            }
        }
        public int CustomerIDMaxByte
        {
            get
            {
                return GetProfileMaxLength(327746); //"PBDATA/PBEDITFIELD/CustomerIDInfo/MaxLength"
            }
        }
        public int HobbyMaxByte
        {
            get
            {
                return GetProfileMaxLength(327741); //"PBDATA/PBEDITFIELD/HobbyInfo/MaxLength"
            }
        }
        public int BloodyTypeMaxByte
        {
            get
            {
                return GetProfileMaxLength(327740); //"PBDATA/PBEDITFIELD/BlodType/MaxLength"
            }
        }
        #endregion
        #region 문자형데이터 멀티라인 지원여부
        /// <summary>
        /// A field accepts line breaks only when its profile data type is "text". This one
        /// lower-cases first, so "TEXT" also counts; the properties below compare case-sensitively.
        /// </summary>
        public bool AddressExtendedAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327727).ToLower() == "text";
            }
        }
        public bool AddressCountryAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327728) == "text";
            }
        }
        public bool AddressRegionAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327724) == "text";
            }
        }
        public bool AddressLocalityAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327725) == "text";
            }
        }
        public bool AddressStreetAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327726) == "text";
            }
        }
        public bool AddressPostalCodeAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327729) == "text";
            }
        }
        public bool MemoAcceptReturn
        {
            get
            {
                return GetProfileFieldType(327742) == "text";
            }
        }
        #endregion
        /// <summary>
        /// Both code page properties convert the profile charset through
        /// ImportPrePIMSData.Charset2CodePage and fall back to the string "65001" when no charset
        /// is given.
        /// </summary>
        public string CodePage
        {
            get
            {
                return GetCodePage(327696);
            }
        }
        public string GroupNameCodePage
        {
            get
            {
                return GetCodePage(327765);
            }
        }
        #endregion

        #region 그룹 UI 및 관련 필드 정의
        /// <summary>
        /// True whenever the speed-dial maximum is positive, so for WM it follows the WM shortcut
        /// data and for other templates the profile count.
        /// </summary>
        public bool IsSpeedDialSupport
        {
            get { return SpeedDialMaxCnt > 0 ? true : false; }
        }
        /// <summary>
        /// Only the presence of the profile entry matters; its value is not read.
        /// </summary>
        public bool IsGroupSupported
        {
            get { return GetProfileEnabled(327764); }     // "PBDATA/PBEDITFIELD/MultiGroup", "PBDATA/PBEDITFIELD/Group"
        }
        /// <summary>
        /// The order of checks decides the result: a non-device service whose name ends in an
        /// extension containing "csv" returns false before anything else, the ANDROID template then
        /// returns true regardless of the profile, and only after that is the profile entry
        /// consulted. Example: ServiceName "book.csv" gives extension ".csv", so the result is
        /// false even on ANDROID.
        /// </summary>
        public bool IsPhotoSupported
        {
            get
            {
                bool isCsvVcard = false;
                // Names of four characters or fewer, and names with no dot, skip the extension
                // test entirely.
                if (!string.IsNullOrEmpty(ServiceName) && ServiceName.Length > 4)
                {
                    int idx = ServiceName.LastIndexOf(".");
                    if (idx != -1)
                    {
                        string ext = ServiceName.Substring(idx, ServiceName.Length - idx);
                        if (ext.ToLower().Contains("csv"))
                        {
                            isCsvVcard = true;
                        }
                    }
                }

                if (isCsvVcard == true)
                {
                    return false;
                }

                if(GUITEMPLATE == "ANDROID")
                {
                    return true;
                }
                return GetProfileEnabled(327690); //"PBDATA/PBEDITFIELD/PhotoSupport", "PBDATA/PBEDITFIELD/PhotoInfo"
            }
        }
        /// <summary>
        /// Same shape as IsPhotoSupported, but both "vcf" and "csv" extensions disable icons, and
        /// the LOCAL template rather than ANDROID forces true.
        /// </summary>
        public bool IsIconPhotoSupported
        {
            get
            {
                bool isVcardOrCsvVcard = false;
                if (!string.IsNullOrEmpty(ServiceName) && ServiceName.Length > 4)
                {
                    int idx = ServiceName.LastIndexOf(".");
                    if (idx != -1)
                    {
                        string ext = ServiceName.Substring(idx, ServiceName.Length - idx);
                        if (ext.ToLower().Contains("vcf") || ext.ToLower().Contains("csv"))
                        {
                            isVcardOrCsvVcard = true;
                        }
                    }
                }

                if (isVcardOrCsvVcard == true)
                {
                    return false;
                }

                if (GUITEMPLATE == "LOCAL")
                {
                    return true;
                }
                return GetProfileEnabled(327691); //"PBDATA/PBEDITFIELD/IconInfo"
            }
        }
        /// <summary>
        /// Outside DOMESTIC this depends on the profile entry; inside DOMESTIC it is the inverse of
        /// _supportAnniversary, so exactly one of birthday and anniversary is offered.
        /// </summary>
        public bool IsBirthdaySupported
        {
            get
            {
                if (this.GUITEMPLATE != "DOMESTIC")
                {
                    return GetProfileEnabled(327737); //"PBDATA/PBEDITFIELD/BirthDayInfo"
                }

                return !_supportAnniversary;
            }
        }
        public bool IsAnniversarySupported
        {
            get
            {
                if (this.GUITEMPLATE != "DOMESTIC")
                {
                    return GetProfileEnabled(327738); //"PBDATA/PBEDITFIELD/AnniversaryDayInfo"
                }

                return _supportAnniversary;
            }
        }
        public bool IsLunarSupported
        {
            get
            {
                return GetProfileEnabled(327693); //"PBDATA/PBEDITFIELD/DateInfo/Calendar"
            }
        }

        public string DialChar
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
                return GetProfileValueString(327691); //"PBDATA/PBEDITFIELD/IconInfo"
            }
        }
        public bool IsSupportSuffixName
        {
            get
            {
                return GetProfileEnabled(327699);
            }
        }
        public bool IsSupportReadingFirstName
        {
            get
            {
                return GetProfileEnabled(327702);
            }
        }
        public bool IsSupportReadingMiddleName
        {
            get
            {
                return GetProfileEnabled(327704);
            }
        }
        public bool IsSupportReadingLastName
        {
            get
            {
                return GetProfileEnabled(327703);
            }
        }
        public bool IsSupportAddress // 주소
        {
            get
            {
                return GetProfileEnabled(327721); //"PBDATA/PBEDITFIELD/AddressInfo"
            }
        }
        /// <summary>
        /// Needs both the profile entry and a non-zero integer value; a missing or unparsable value
        /// counts as 0.
        /// </summary>
        public bool IsSupportPhotoGroup // 포토그룹
        {
            get
            {
                return GetProfileEnabled(327766) && GetProfileValueInt(327766) != 0;
            }
        }

        #region accountn 에 대한 group define part
        //GROUPSEPARATION
        public bool IsAccountGroupSeperated
        {
            get
            {
                // A missing field yields an empty string and therefore false; only a value equal
                // to "true" in any letter case turns separated groups on.
                return this.GetProfileValueString(327761).ToUpper() == "TRUE";
            }
        }

        public SyncAccountInfos SyncAccountList { get; set; }
        /// <summary>
        /// Looks the account up by the item's SyncAccountName on each read, so SetSyncAccountList
        /// must have supplied a list first. Setting null is ignored and leaves the current name.
        /// </summary>
        public SyncAccountInfo SelectedSyncAccount
        {
            get
            {
                return this.SyncAccountList.Find(this.Item.SyncAccountName);
            }

            set
            {
                if (value != null)
                {
                    this.Item.SyncAccountName = value.Name;
                }
            }
        }
        #endregion
        #endregion

        #region non field rule
        /// <summary>
        /// These pass-through properties write straight into Item and read it back through
        /// SafeStringReturn, so bindings never receive null; none of them raises a change
        /// notification.
        /// </summary>
        public string Spouse
        {
            get { return SafeStringReturn(Item.Spouse); }
            set { Item.Spouse = value; }
        }
        public string Children
        {
            get { return SafeStringReturn(Item.Children); }
            set { Item.Children = value; }
        }
        public string AssistantName
        {
            get { return SafeStringReturn(Item.AssistantName); }
            set { Item.AssistantName = value; }
        }
        public string AssistantNumber
        {
            get { return SafeStringReturn(Item.AsisstantNumber); }
            set { Item.AsisstantNumber = value; }
        }
        public string Manager
        {
            get { return SafeStringReturn(Item.Manager); }
            set { Item.Manager = value; }
        }
        public string GovermentID
        {
            get { return SafeStringReturn(Item.GovermentID); }
            set { Item.GovermentID = value; }
        }
        public string Account
        {
            get { return SafeStringReturn(Item.Account); }
            set { Item.Account = value; }
        }
        public string CustomerID
        {
            get { return SafeStringReturn(Item.CustomerID); }
            set { Item.CustomerID = value; }
        }
        public string Hobby
        {
            get { return SafeStringReturn(Item.Hobby); }
            set { Item.Hobby = value; }
        }
        public string BloodyType
        {
            get { return SafeStringReturn(Item.BloodType); }
            set { Item.BloodType = value; }
        }
        public string DisplayName
        {
            get { return SafeStringReturn(Item.DisplayName); }
            set { Item.DisplayName = value; }
        }
        public string FirstName
        {
            get { return SafeStringReturn(Item.FirstName); }
            set { Item.FirstName = value; }
        }
        public string LastName
        {
            get { return SafeStringReturn(Item.LastName); }
            set { Item.LastName = value; }
        }
        public string TitleName
        {
            get { return SafeStringReturn(Item.TitleName); }
            set { Item.TitleName = value; }
        }
        public string MiddleName
        {
            get { return SafeStringReturn(Item.MiddleName); }
            set { Item.MiddleName = value; }
        }
        public string SuffixName
        {
            get { return SafeStringReturn(Item.SuffixName); }
            set { Item.SuffixName = value; }
        }
        public string ReadingFirstName
        {
            get { return SafeStringReturn(Item.ReadingFirstName); }
            set { Item.ReadingFirstName = value; }
        }
        public string ReadingMiddleName
        {
            get { return SafeStringReturn(Item.ReadingMiddleName); }
            set { Item.ReadingMiddleName = value; }
        }
        public string ReadingLastName
        {
            get { return SafeStringReturn(Item.ReadingLastName); }
            set { Item.ReadingLastName = value; }
        }
        #endregion

        #region photo 관련 field
        #region 사진 항목에 대한 처리
        /// <summary>
        /// The stored path is returned only while a photo type other than none is set and the file
        /// still exists on disk. Otherwise the getter also resets PhotoType to none as a side
        /// effect and returns the packaged placeholder image URI.
        /// </summary>
        public string ThunmbnailPath 
        {
            get
            {
                if (PhotoType != null 
                    && PhotoType != PhonebookItem.Photo_None
                    && Item.ThumbNailPath != null 
                    && System.IO.File.Exists(Item.ThumbNailPath))
                {
                    return Item.ThumbNailPath;
                }
                else
                {
                    PhotoType = PhonebookItem.Photo_None;
                    return @"pack://application:,,,/CalleVex.Widget.PhoneBook;component/images/tmpPlus.png";
                }
            }
            set
            {
                Item.ThumbNailPath = value;
            }
        }
        #endregion
        public Visibility PhotoMinusBtnVisibility
        {
            get { return _photoDelBtnVisibility; }
        }
        public Visibility PhotoAddBtnVisibility
        {
            get { return _photoAddBtnVisibility; }
        }
        /// <summary>
        /// Mirrors Item.Photo_Type, which AddPhoto, AddIcon, OnDelPhoto and the thumbnail getter
        /// switch between image, icon and none.
        /// </summary>
        public string PhotoType
        {
            get { return Item.Photo_Type; }
            set { Item.Photo_Type = value; }
        }

        public string PhotoSource
        {
            get { return _photoSource; }
        }
        public Stretch PhotoStretch
        {
            get { return _photoStretch; }
        }
        #endregion

        #region ListView에 부분화 하는 과정
        /// <summary>
        /// Built once from Item.TelNum, the tel combo items from the profile, the per-number byte
        /// limit and speed-dial support, so later profile changes do not rebuild it. It stays null
        /// while TelNumCnt is 0.
        /// </summary>
        public TelNumVMs TelItemList
        {
            get
            {
                if (_telNums == null && TelNumCnt > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetTelComboItems(_deviceProfile);
                    _telNums = new TelNumVMs(Item.TelNum, comboItems, TelNumMaxByte, IsSpeedDialSupport);
                }
                return _telNums; 
            }
        }

        public bool IsEnableTelAddition
        {
            get
            {
                // The zero check comes first because TelItemList is null when the limit is 0 and
                // reading its Count would throw. The other IsEnable properties below follow the
                // same order.
                if (TelNumCnt == 0)
                {
                    return false;
                }
                else if (TelItemList.Count < TelNumCnt)
                {
                    return true;
                }

                return false;
            }   
        }

        public NormalEntryVMs EmailItemList
        {
            get
            {
                if (_emails == null && EmailMaxCnt > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetNormalComboItems(_deviceProfile);
                    _emails = new NormalEntryVMs(Item.Email, comboItems, EmailMaxCnt);
                }
                return _emails;
            }
        }

        public bool IsEnableEmailAddition
        {
            get
            {
                if (EmailMaxCnt == 0)
                {
                    return false;
                }
                else if (EmailItemList.Count < EmailMaxCnt)
                {
                    return true;
                }

                return false;
            }   
        }

        /// <summary>
        /// Memo rows get no type list, so their combo argument is null.
        /// </summary>
        public NormalEntryVMs MemoItemList
        {
            get
            {
                if (_memos == null && MemoMaxCount > 0)
                {
                    _memos = new NormalEntryVMs(Item.MemoList, null, MemoMaxCount);
                }
                return _memos;
            }
        }

        public bool IsEnableMemoAddition
        {
            get
            {
                if (MemoMaxCount == 0)
                {
                    return false;
                }
                else if (MemoItemList.Count < MemoMaxCount)
                {
                    return true;
                }

                return false;
            }   
        }

        public MessengerVMs MessengerItemList
        {
            get
            {
                if (_messengers == null && ImMaxCnt > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetMessengerComboItems(_deviceProfile);
                    _messengers = new MessengerVMs(Item.Messenger, comboItems, ImMaxCnt);
                }
                return _messengers;
            }
        }

        public bool IsEnableMessengerAddition
        {
            get
            {
                if (ImMaxCnt == 0)
                {
                    return false;
                }
                else if (MessengerItemList.Count < ImMaxCnt)
                {
                    return true;
                }

                return false;
            }   
        }

        public NormalEntryVMs WebsiteList
        {
            get
            {
                if (_websites == null && UrlMaxCount > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetUrlComboItems(_deviceProfile);
                    _websites = new NormalEntryVMs(Item.Url, comboItems, UrlMaxCount);
                }
                return _websites;
            }
        }

        public bool IsEnableWebsiteAddition
        {
            get
            {
                if (UrlMaxCount == 0)
                {
                    return false;
                }
                else if (WebsiteList.Count < UrlMaxCount)
                {
                    return true;
                }

                return false;
            }   
        }

        public NormalEntryVMs NicknameList
        {
            get
            {
                if (_nicknames == null && NicknameMaxCount > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetNormalComboItems(_deviceProfile);
                    _nicknames = new NormalEntryVMs(Item.NickNameList, comboItems, NicknameMaxCount);
                }
                return _nicknames;
            }
        }

        public bool IsEnableNickNameAddition
        {
            get
            {
                if (NicknameMaxCount == 0)
                {
                    return false;
                }
                else if (NicknameList.Count < NicknameMaxCount)
                {
                    return true;
                }

                return false;
            }   
        }

        public AddressVMs AddressItemList
        {
            get
            {
                if (_addresses == null && AddressMaxCount > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetAddressComboItems(_deviceProfile);
                    _addresses = new AddressVMs(Item.Address, comboItems, AddressMaxCount);
                }
                return _addresses;
            }
        }

        public bool IsEnableAddressAddition
        {
            get
            {
                if (AddressMaxCount == 0)
                {
                    return false;
                }
                else if (AddressItemList.Count < AddressMaxCount)
                {
                    return true;
                }

                return false;
            }   
        }

        public OrganizationVMs OrganizationItemList
        {
            get
            {
                if (_organizations == null && OrganizationMaxCount > 0)
                {
                    pbComboItems comboItems = pbComboItem.GetOrgCombItems(_deviceProfile);
                    // Unlike the other lists, the organization list also receives the whole item,
                    // not only its company array.
                    _organizations = new OrganizationVMs(Item, Item.CompanyList, comboItems, OrganizationMaxCount);
                }
                return _organizations;
            }
        }

        public bool IsEnableOrganizationAddition
        {
            get
            {
                if (OrganizationMaxCount == 0)
                {
                    return false;
                }
                else if (OrganizationItemList.Count < OrganizationMaxCount)
                {
                    return true;
                }

                return false;
            }   
        }

        /// <summary>
        /// Always created on first read, even when groups are not supported, by pairing the raw
        /// groups with MatchList.
        /// </summary>
        public GroupVMs GroupList
        {
            get
            {
                if (_groupList == null)
                {
                    _groupList = new GroupVMs(this, _rawgroupList, MatchList);
                }
                return _groupList;
            }
        }
        public List<string> BloodTypeList
        {
            get 
            {
                // Four blood type labels followed by the "none" label, built once from resources.
                if (_bloodTypeList == null)
                {
                    _bloodTypeList = new List<string>();
                    _bloodTypeList.Add(Res.PHB_BLOOD_TYPE_1);
                    _bloodTypeList.Add(Res.PHB_BLOOD_TYPE_2);
                    _bloodTypeList.Add(Res.PHB_BLOOD_TYPE_3);
                    _bloodTypeList.Add(Res.PHB_BLOOD_TYPE_4);
                    _bloodTypeList.Add(Res.PHB_None);
                }
                return _bloodTypeList;
            }
        }
        #endregion

        #region attr
        /// <summary>
        /// Joins the names of checked groups with ";". A separator is left out only when the
        /// checked group is the final entry of GroupList, so with groups A, B, C and only A and C
        /// checked the text is "A;C".
        /// </summary>
        public string GroupDisplayText
        {
            get
            {
                string dispText = "";
                foreach (GroupVM vm in GroupList)
                {
                    if (vm.Checked)
                    {
                        dispText += vm.Text;
                        if (vm != GroupList[GroupList.Count - 1])
                        {
                            dispText += ";";
                        }           
                    }
                }
                return dispText;
            }
        }

        /// <summary>
        /// Addition needs both room under GroupMaxCount and an editable account; a GroupMaxCount of
        /// 0 always disables it.
        /// </summary>
        public bool IsEnableGroupAddition
        {
            get
            {        
                if (GroupList.Count < GroupMaxCount && _isGroupEditable)
                {
                    return true;
                }
                else
                {
                    return false;
                }   
            }   
        }

        #region To know is it possible to edit group -> account saperate ability
        private bool _isGroupEditable
        {
            get
            {
                // With separated groups off this is true at once; with them on,
                // SelectedSyncAccount is read, so SyncAccountList must hold an account matching
                // the item's name.
                return
                    (!IsAccountGroupSeperated) || // group edit is possible if the 'SeparatedGroups' is off, for the non-local group
                    (SelectedSyncAccount.IsLocal); // group edit is only supported in local, if the 'SeparatedGroups' is on
            }
        }
        #endregion

        /// <summary>
        /// Clearing the text also clears the stored date: setting Birthday to an empty string fails
        /// the parse and writes DateTime.MinValue.
        /// </summary>
        public string BirthdayText // Spec업체에서 입력한 생일
        {
            get { return _birthdayText; }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.Birthday = value;
                }
                _birthdayText = value; 
            }
        }
        /// <summary>
        /// Returns null rather than an empty string for an unset date, so the control can tell "no
        /// initial value" apart from text.
        /// </summary>
        public string BirthdayInitial // 음력 Textbox의 초기값
        {
            get
            {
                if (Item.Birthday != DateTime.MinValue)
                {
                    return Item.Birthday.ToString("yyyy.MM.dd");
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reading this property has side effects: it maps BirthdayType to the lunar and leap flags
        /// through their setters, which can rewrite BirthdayType and raise change notifications.
        /// Type 0 means solar; type 2 means lunar leap; any other value, 1 included, means lunar
        /// without leap.
        /// </summary>
        public string Birthday
        {
            get
            {
                if (Item.BirthdayType == 0)
                {
                    IsBirthdayLunar = false;
                }
                else if (Item.BirthdayType == 2)
                {
                    IsBirthdayLunar = true;
                    IsBirthdayLeap = true;
                }
                else
                {
                    IsBirthdayLunar = true;
                    IsBirthdayLeap = false;
                }
                // The date is shown in yyyy.MM.dd form unless its yyyy-MM-dd form equals
                // PhonebookItem.DefaultDateTimeSting, in which case an empty string stands for "no
                // date".
                if (Item.Birthday.ToString().Length > 0
                    && Item.Birthday.ToString("yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting)
                {
                    return Item.Birthday.ToString("yyyy.MM.dd");
                }

                return "";
            }
            // BirthdayType is derived from the two flags, not from the text: lunar gives 1, lunar
            // plus leap gives 2, and solar gives 0. The text is then parsed with
            // DateTime.TryParse; an empty or unparsable value stores DateTime.MinValue rather than
            // keeping the old date.
            set
            {
                if (IsBirthdayLunar)
                {
                    Item.BirthdayType = 1;
                    if(IsBirthdayLeap)
                    {
                        Item.BirthdayType = 2;
                    }
                }
                else
                {
                    Item.BirthdayType = 0;
                }
                DateTime outDate;
                if (DateTime.TryParse(value, out outDate))
                {
                    Item.Birthday = outDate;
                    return;
                }
                Item.Birthday = DateTime.MinValue;
                return;
            }

        }
        public string BirthdayLunar
        {
            get { return _birthdayLunar; }
            // Storing the text always happens, but it reaches Item.Birthday only while the lunar
            // mode is active; BirthdaySunny below does the same for solar mode.
            set
            {
                _birthdayLunar = value;
                if (IsBirthdayLunar)
                {
                    Birthday = _birthdayLunar;
                }
            }
        }
        public string BirthdaySunny
        {
            get { return _birthdaySunny; }
            set
            {
                _birthdaySunny = value;
                if (!IsBirthdayLunar)
                {
                    Birthday = _birthdaySunny;
                }
            }
        }

        public bool IsBirthdayLunar
        {

            get { return _isBirthLunar; }
            // The flag is stored first, so the Birthday setter called below already sees the new
            // mode. With no BirthdayText the method returns before touching the item and without
            // raising a notification.
            set
            {   
                _isBirthLunar = value; 
                if (string.IsNullOrEmpty(BirthdayText))
                {
                    return;
                }
                // The type written here is provisional: the Birthday setter recomputes it from
                // both flags, so with IsBirthdayLeap still true the stored type ends up as 2, not
                // 1.
                if (value)
                {
                    Item.BirthdayType = 1; // 음력
                    Birthday = _birthdayLunar;
                }
                else
                {
                    Item.BirthdayType = 0; // 양력
                    Birthday = _birthdaySunny;
                }
                OnPropertyChanged("IsBirthdayLunar");
            }
        }
        public bool IsBirthdayLeap
        {

            get { return _isBirthLeap; }
            // Setting true forces type 2; setting false leaves BirthdayType as it was, so callers
            // clear leap together with a change of IsBirthdayLunar, as OnBirthdayTypeChange does.
            set
            { 
                _isBirthLeap = value; 
                if (value)
                {
                    Item.BirthdayType = 2;
                }
                OnPropertyChanged("IsBirthdayLeap");
            }
        }
        /// <summary>
        /// Read by OnBirthdayTypeChange to decide whether the lunar-leap step exists in the mode
        /// cycle; nothing in this class sets it.
        /// </summary>
        public bool IsCurrentBirthdayHaveLeap { get; set; }

        /// <summary>
        /// The anniversary members below mirror the birthday ones field for field, with the same
        /// 0/1/2 type encoding and the same side effects when read.
        /// </summary>
        public string AnniversaryText //Spec 업체에서 입력한 날짜
        {
            get { return _anniversaryText; }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.Anniversary = value;
                }
                _anniversaryText = value; 
            }
        }
        public string AnniversaryInitial
        {
            get
            {
                if (Item.Anniversary != DateTime.MinValue)
                {
                    return Item.Anniversary.ToString("yyyy.MM.dd");
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Reading this, like Birthday, rewrites the lunar and leap flags from AnniversaryType and
        /// can raise their change notifications.
        /// </summary>
        public string Anniversary
        {
            get
            {
                if (Item.AnniversaryType == 0)
                {
                    IsAnniversaryLunar = false;
                }
                else if (Item.AnniversaryType == 2)
                {
                    IsAnniversaryLunar = true;
                    IsAnniversaryLeap = true;
                }
                else
                {
                    IsAnniversaryLunar = true;
                    IsAnniversaryLeap = false;
                }

                // As with Birthday, the yyyy-MM-dd form is compared against DefaultDateTimeSting.
                if (Item.Anniversary.ToString().Length > 0
                    && Item.Anniversary.ToString("yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting)
                {
                    return Item.Anniversary.ToString("yyyy.MM.dd");
                }

                return "";
            }
            // An empty or unparsable string stores DateTime.MinValue, which AnniversaryInitial
            // then reports as null.
            set
            {
                if (IsAnniversaryLunar)
                {
                    Item.AnniversaryType = 1;
                    if (IsAnniversaryLeap)
                    {
                        Item.AnniversaryType = 2;
                    }
                }
                else
                {
                    Item.AnniversaryType = 0;
                }
                DateTime outDate;
                if (DateTime.TryParse(value, out outDate))
                {
                    Item.Anniversary = outDate;
                    return;
                }
                Item.Anniversary = DateTime.MinValue;
                return;
            }

        }
        public string AnniversaryLunar
        {
            get { return _anniversaryLunar; }
            set
            {
                _anniversaryLunar = value;
                if (IsAnniversaryLunar)
                {
                    Anniversary = _anniversaryLunar;
                }
            }
        }
        public string AnniversarySunny
        {
            get { return _anniversarySunny; }
            set
            {
                _anniversarySunny = value;
                if (!IsAnniversaryLunar)
                {
                    Anniversary = _anniversarySunny;
                }
            }
        }
        public bool IsAnniversaryLunar
        {

            get { return _isAnniversaryLunar; }
            // Returns early without notification when AnniversaryText is empty, exactly as
            // IsBirthdayLunar does for the birthday.
            set
            {
                _isAnniversaryLunar = value;
                if (string.IsNullOrEmpty(AnniversaryText))
                {
                    return;
                }
                if (value)
                {
                    Item.AnniversaryType = 1; // 음력
                    Anniversary = _anniversaryLunar;
                }
                else
                {
                    Item.AnniversaryType = 0; // 양력
                    Anniversary = _anniversarySunny;
                }
                OnPropertyChanged("IsAnniversaryLunar");
            }
        }
        public bool IsAnniversaryLeap
        {

            get { return _isAnniversaryLeap; }
            set
            {
                _isAnniversaryLeap = value;
                if (value)
                {
                    Item.AnniversaryType = 2;
                }
                OnPropertyChanged("IsAnniversaryLeap");
            }
        }
        public bool IsCurrentAnniversaryHaveLeap { get; set; }


        /// <summary>
        /// Keeps bindings free of null by turning null into an empty string; any other value,
        /// including whitespace, passes through unchanged.
        /// </summary>
        private string SafeStringReturn(string str)
        {
            if (str == null)
            {
                return "";
            }
            return str;
        }
        #endregion

        /// <summary>
        /// Owner frame passed to the file, icon and shortcut popups so they open over this editor.
        /// </summary>
        public SubFrame View { get; set; }

        #region Command
        /// <summary>
        /// Each command is created on first read and then reused. Add commands ignore their
        /// parameter; delete commands expect the row view model and ignore anything of another
        /// type.
        /// </summary>
        public ICommand AddOrganizationCommand
        {
            get
            {
                if (_addOrganizationCommand == null)
                {
                    _addOrganizationCommand = new RelayCommand(param => this.OnAddOrganization());
                }
                return _addOrganizationCommand;
            }
        }

        public ICommand DelOrganizationCommand
        {
            get
            {
                if (_delOrganizationCommand == null)
                {
                    _delOrganizationCommand = new RelayCommand(param => this.OnDelOrganization(param));
                }
                return _delOrganizationCommand;
            }
        }

        public ICommand AddWebsiteCommand
        {
            get
            {
                if (_addWebsiteCommand == null)
                {
                    _addWebsiteCommand = new RelayCommand(param => this.OnAddWebsite());
                }
                return _addWebsiteCommand;
            }
        }

        public ICommand DelWebsiteCommand
        {
            get
            {
                if (_delWebsiteCommand == null)
                {
                    _delWebsiteCommand = new RelayCommand(param => this.OnDelWebsite(param));
                }
                return _delWebsiteCommand;
            }
        }

        public ICommand AddNicknameCommand
        {
            get
            {
                if (_addNickCommand == null)
                {
                    _addNickCommand = new RelayCommand(param => this.OnAddNickname());
                }
                return _addNickCommand;
            }
        }

        public ICommand DelNicknameCommand
        {
            get
            {
                if (_delNickCommand == null)
                {
                    _delNickCommand = new RelayCommand(param => this.OnDelNickname(param));
                }
                return _delNickCommand;
            }
        }

        public ICommand AddTelNumCommand
        {
            get
            {
                if (_addTelNumCommand == null)
                {
                    _addTelNumCommand = new RelayCommand(param => this.OnAddTelNum());
                }
                return _addTelNumCommand;
            }
        }

        public ICommand DelTelNumCommand
        {
            get
            {
                if (_delTelNumCommand == null)
                {
                    _delTelNumCommand = new RelayCommand(param => this.OnDelTelNum(param));
                }
                return _delTelNumCommand;
            }
        }

        public ICommand AddEmailCommand
        {
            get
            {
                if (_addEmailCommand == null)
                {
                    _addEmailCommand = new RelayCommand(param => this.OnAddEmail());
                }
                return _addEmailCommand;
            }
        }

        public ICommand DelEmailCommand
        {
            get
            {
                if (_delEmailCommand == null)
                {
                    _delEmailCommand = new RelayCommand(param => this.OnDelEmail(param));
                }
                return _delEmailCommand;
            }
        }

        public ICommand AddMessengerCommand
        {
            get
            {
                if (_addMessengerCommand == null)
                {
                    _addMessengerCommand = new RelayCommand(param => this.OnAddMessenger());
                }
                return _addMessengerCommand;
            }
        }

        public ICommand DelMessengerCommand
        {
            get
            {
                if (_delMessengerCommand == null)
                {
                    _delMessengerCommand = new RelayCommand(param => this.OnDelMessenger(param));
                }
                return _delMessengerCommand;
            }
        }

        public ICommand AddAddrCommand
        {
            get
            {
                if (_addAddrCommand == null)
                {
                    _addAddrCommand = new RelayCommand(param => this.OnAddAddr());
                }
                return _addAddrCommand;
            }
        }

        public ICommand DelAddrCommand
        {
            get
            {
                if (_delAddrCommand == null)
                {
                    _delAddrCommand = new RelayCommand(param => this.OnDelAddr(param));
                }
                return _delAddrCommand;
            }
        }

        public ICommand AddMemoCommand
        {
            get
            {
                if (_addMemoCommand == null)
                {
                    _addMemoCommand = new RelayCommand(param => this.OnAddMemo());
                }
                return _addMemoCommand;
            }
        }

        public ICommand DelMemoCommand
        {
            get
            {
                if (_delMemoCommand == null)
                {
                    _delMemoCommand = new RelayCommand(param => this.OnDelMemo(param));
                }
                return _delMemoCommand;
            }
        }

        public ICommand AddGroupCommand
        {
            get
            {
                if (_addGroupCommand == null)
                {
                    _addGroupCommand = new RelayCommand(param => this.OnAddGroup(param));
                }
                return _addGroupCommand;
            }
        }

        public ICommand AddPhotoCommand
        {
            get
            {
                if (_addPhotoCommand == null)
                {
                    _addPhotoCommand = new RelayCommand(param => this.OnAddPhoto(param));
                }
                return _addPhotoCommand;
            }
        }

        public ICommand DelPhotoCommand
        {
            get
            {
                if (_delPhotoCommand == null)
                {
                    _delPhotoCommand = new RelayCommand(param => this.OnDelPhoto());
                }
                return _delPhotoCommand;
            }
        }

        public ICommand BirthdayTypeChangeCommand
        {
            get
            {
                if (_birthdayTypeChangeCommand == null)
                {
                    _birthdayTypeChangeCommand = new RelayCommand(param => this.OnBirthdayTypeChange());
                }
                return _birthdayTypeChangeCommand;
            }
        }

        public ICommand AnniversaryTypeChangeCommand
        {
            get
            {
                if (_anniversaryTypeChangeCommand == null)
                {
                    _anniversaryTypeChangeCommand = new RelayCommand(param => this.OnAnniversaryTypeChange());
                }
                return _anniversaryTypeChangeCommand;
            }
        }

        public ICommand TelShortCutSettingCommand
        {
            get
            {
                if (_telShortCutSettingCommand == null)
                {
                    _telShortCutSettingCommand = new RelayCommand(param => this.OnTelShortCutSetting(param));
                }
                return _telShortCutSettingCommand;
            }
        }

        public ICommand TelTypeSelectedCommand
        {
            get
            {
                if (_telTypeSelectedCommand == null)
                {
                    _telTypeSelectedCommand = new RelayCommand(param => this.OnTelTypeSelected());
                }
                return _telTypeSelectedCommand;
            }
        }

        public ICommand TelTypeOpenedCommand
        {
            get
            {
                if (_telTypeOpenedCommand == null)
                {
                    _telTypeOpenedCommand = new RelayCommand(param => this.OnTelTypeOpened());
                }
                return _telTypeOpenedCommand;
            }
        }
        #endregion

        #region Command Action
        /// <summary>
        /// The index is taken before the limit check and is the count of existing rows, so the new
        /// row binds to the first unused slot of Item.CompanyList. This relies on the array being
        /// longer than the row list whenever addition is enabled.
        /// </summary>
        public void OnAddOrganization()
        {
            int index = OrganizationItemList.Count;
                            
            if (IsEnableOrganizationAddition)
            {
                pbComboItems comboItems = pbComboItem.GetOrgCombItems(_deviceProfile);
                OrganizationVM newVM = new OrganizationVM(Item, Item.CompanyList[index], comboItems);

                // 직장의 타입은 기타보다 선행해야함
                pbComboItem cloneItem = new pbComboItem();
                // The fallback type is a clone of the last combo entry whose value is not
                // TypeOtherValue; it stays an empty pbComboItem if every entry is that value.
                for (int i = comboItems.Count - 1; i >= 0; i--)
                {
                    if (comboItems[i].ItemValue != TypeOtherValue)
                    {
                        cloneItem = comboItems[i].Clone() as pbComboItem;
                        break;
                    }
                }

                // For each existing row, the first combo entry with the same value is removed, so
                // the first remaining entry is the first unused type. Example: values [1, 2, 5]
                // with rows typed 1 and 2 leave [5]; 5 is the "other" value, so the new row gets
                // the clone of 2.
                for (int i = 0; i < OrganizationItemList.Count; i++)
                {
                    for (int j = 0; j < comboItems.Count; j++)
                    {
                        OrganizationVM oVM = OrganizationItemList[i] as OrganizationVM;
                        if (oVM.Type.ItemValue == comboItems[j].ItemValue)
                        {
                            comboItems.RemoveAt(j);
                            break;
                        }
                    }
                }
                if (comboItems.Count > 0 && comboItems[0].ItemValue != TypeOtherValue)
                {
                    newVM.Type = comboItems[0];
                }
                else
                {
                    newVM.Type = cloneItem;
                }

                OrganizationItemList.Add(newVM);
                // Raised after the add so the add button re-reads IsEnableOrganizationAddition and
                // disables itself once the limit is reached.
                OnPropertyChanged("IsEnableOrganizationAddition");                       
            } 
        }

        public void OnDelOrganization(object parameter)
        {
            OrganizationVM vm = parameter as OrganizationVM;

            if (vm != null)
            {
                OrganizationItemList.RemoveVM(vm);
                OnPropertyChanged("IsEnableOrganizationAddition");
            }
        }      

        /// <summary>
        /// Nickname rows get no type list and no default type; the row simply binds to the next
        /// free slot of Item.NickNameList.
        /// </summary>
        public void OnAddNickname()
        {          
            int index = NicknameList.Count;

            if (IsEnableNickNameAddition)
            {
                NormalEntryVM newVM = new NormalEntryVM(Item.NickNameList[index], null);
                NicknameList.Add(newVM);
                OnPropertyChanged("IsEnableNickNameAddition");                    
            }
        }

        public void OnDelNickname(object parameter)
        {
            NormalEntryVM vm = parameter as NormalEntryVM;

            if (vm != null)
            {
                // The text is cleared before the row is removed, so the bound slot no longer holds
                // the old value once the row is gone.
                vm.Text = "";
                NicknameList.RemoveVM(vm);
                OnPropertyChanged("IsEnableNickNameAddition");
            }
        }   
     
        public void OnAddWebsite()
        {
            int index = WebsiteList.Count;

            if (IsEnableWebsiteAddition)
            {
                pbComboItems comboItems = pbComboItem.GetUrlComboItems(_deviceProfile);
                NormalEntryVM newVM = new NormalEntryVM(Item.Url[index], comboItems);
                WebsiteList.Add(newVM);
                OnPropertyChanged("IsEnableWebsiteAddition");                    
            }
        }

        public void OnDelWebsite(object parameter)
        {
            NormalEntryVM vm = parameter as NormalEntryVM;

            if (vm != null)
            {
                vm.Text = "";
                WebsiteList.RemoveVM(vm);
                OnPropertyChanged("IsEnableWebsiteAddition");
            }
        }       

        /// <summary>
        /// The new row's type choice runs in stages: drop types whose category quota is already
        /// used, pick a default type where the template allows it, add the row, then refresh the
        /// byte limit of every row from its category and, on TOUCHWIZ, which rows may hold a speed
        /// dial.
        /// </summary>
        public void OnAddTelNum()
        {
            int index = TelItemList.Count;

            if (IsEnableTelAddition)
            {
                pbComboItems comboItems = pbComboItem.GetTelComboItems(_deviceProfile);
                // Maps each tel type category to its maximum count in the profile; an empty map
                // means categories carry no quotas and this pruning is skipped.
                Dictionary<string, int> dic = GetTypeCategoryMaxCountDic(_deviceProfile, 327705);
                if (dic != null && dic.Count > 0)
                {
                    ObservableCollection<pbComboItem> delItems = new ObservableCollection<pbComboItem>();
                    foreach (pbComboItem item in comboItems)
                    {
                        if (!string.IsNullOrEmpty(item.Category) && dic.ContainsKey(item.Category))
                        {
                            // Counts down the category's quota once per existing row of that
                            // category. Example: quota 2 for a category with two rows already
                            // typed in it reaches 0, so every combo entry of that category is
                            // removed.
                            int count = dic[item.Category];
                            for (int i = 0; i < TelItemList.Count; i++)
                            {
                                if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                                    && ((TelItemVM)TelItemList[i]).TelType.Category == item.Category)
                                {
                                    --count;
                                }
                            }
                            if (count <= 0)
                            {
                                delItems.Add(item);
                            }
                        }
                    }
                    foreach (pbComboItem item in delItems)
                    {
                        comboItems.Remove(item);
                    }
                    delItems.Clear();
                    delItems = null;
                }

                // 직장의 타입은 기타보다 선행해야함
                pbComboItem cloneItem = new pbComboItem();
                // The fallback is the last remaining entry whose value is not TelTypeOtherValue,
                // computed after the quota pruning so it never falls in an exhausted category.
                for (int i = comboItems.Count - 1; i >= 0; i--)
                {
                    if (comboItems[i].ItemValue != TelTypeOtherValue)
                    {
                        cloneItem = comboItems[i].Clone() as pbComboItem;
                        break;
                    }
                }
                TelItemVM newVM = new TelItemVM(Item.TelNum[index], comboItems, TelNumMaxByte, IsSpeedDialSupport);
                DataFieldInfo deviceinfo = _deviceProfile.GetFieldInfo(327682); // "PBDATA/DeviceType"
                // Only when the device type is neither TOUCHWIZ nor TOUCHWIZ2 does the new row get
                // a default type; for those two the row keeps whatever type its constructor chose.
                if (deviceinfo != null && deviceinfo.value.ToUpper() != "TOUCHWIZ2" 
                    && deviceinfo.value.ToUpper() != "TOUCHWIZ" 
                    && TelItemList != null && TelItemList.Count > 0 && comboItems != null)
                {
                    for (int i = 0; i < TelItemList.Count; i++)
                    {
                        for (int j = 0; j < comboItems.Count; j++)
                        {
                            TelItemVM oVM = TelItemList[i] as TelItemVM;
                            if (oVM.TelType.ItemValue == comboItems[j].ItemValue)
                            {
                                comboItems.RemoveAt(j);
                                break;
                            }
                        }
                    }
                    if (comboItems.Count > 0 && comboItems[0].ItemValue != TelTypeOtherValue)
                    {
                        newVM.TelType = comboItems[0];
                    }
                    else
                    {
                        newVM.TelType = cloneItem;
                    }
                }
                TelItemList.Add(newVM);

                // The same variable now holds per-category byte limits, applied to every row whose
                // type belongs to a listed category; rows in other categories keep their current
                // MaxLength.
                dic = GetTypeCategoryMaxLengthDic(_deviceProfile, 327705);
                if (dic != null && dic.Count > 0)
                {
                    for (int i = 0; i < TelItemList.Count; i++)
                    {
                        if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                            && dic.ContainsKey(((TelItemVM)TelItemList[i]).TelType.Category))
                        {
                            ((TelItemVM)TelItemList[i]).MaxLength = dic[((TelItemVM)TelItemList[i]).TelType.Category];
                        }
                    }
                }

                // On TOUCHWIZ only the first category listed in the profile allows a speed dial,
                // and every row's flag is refreshed to match its category.
                if (GUITEMPLATE == "TOUCHWIZ")
                {
                    Dictionary<string, bool> dic2 = GetTypeCategorySupportShortCutOnTouchWizTemplate(
                        _deviceProfile, 327705, IsSpeedDialSupport);
                    if (dic2 != null && dic2.Count > 0)
                    {
                        for (int i = 0; i < TelItemList.Count; i++)
                        {
                            if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                                && dic2.ContainsKey(((TelItemVM)TelItemList[i]).TelType.Category))
                            {
                                ((TelItemVM)TelItemList[i]).IsSpeedDialSupport = dic2[((TelItemVM)TelItemList[i]).TelType.Category];
                            }
                        }
                    }
                }
                OnPropertyChanged("IsEnableTelAddition");
                                
            }
        }

        /// <summary>
        /// Removes the row and, if its number had a shortcut, the speed-dial entry for the same
        /// number; when several entries share that number, the last one found is removed.
        /// </summary>
        public void OnDelTelNum(object parameter)
        {
            TelItemVM vm = parameter as TelItemVM;

            if (vm != null)
            {
                // The shortcut check uses the bound TelNumbers data, while the lookup below
                // matches entries by the row's current text.
                if (vm.Item != null && vm.Item.TelShortCut != -1)
                {
                    int radix=-1;
                    foreach (ShortcutData item in _shortcutList)
                    {
                        if (item.TelNumber == vm.TelContent)
                        {
                            radix = _shortcutList.IndexOf(item);
                        }
                    }
                    if (radix != -1)
                    {
                        _shortcutList.RemoveAt(radix);
                    }
                }
                TelItemList.RemoveVM(vm);
                OnPropertyChanged("IsEnableTelAddition");
               
            }
        }

        /// <summary>
        /// Uses the generic type combo, picks the default type the same way as OnAddOrganization,
        /// and binds the row to the next free slot of Item.Email.
        /// </summary>
        public void OnAddEmail()
        {            
            int index = EmailItemList.Count;

            if (IsEnableEmailAddition)
            {
                pbComboItems comboItems = pbComboItem.GetNormalComboItems(_deviceProfile);
                NormalEntryVM newVM = new NormalEntryVM(Item.Email[index], comboItems);

                // 직장의 타입은 기타보다 선행해야함
                pbComboItem cloneItem = new pbComboItem();
                for (int i = comboItems.Count - 1; i >= 0; i--)
                {
                    if (comboItems[i].ItemValue != TypeOtherValue)
                    {
                        cloneItem = comboItems[i].Clone() as pbComboItem;
                        break;
                    }
                }

                // Each existing row removes the first combo entry with its type value, so the
                // first remaining entry is the first unused type. Example: values [1, 2, 5] with
                // one row typed 1 leave [2, 5], so the new row gets 2.
                for (int i = 0; i < EmailItemList.Count; i++)
                {
                    for (int j = 0; j < comboItems.Count; j++)
                    {
                        NormalEntryVM oVM = EmailItemList[i] as NormalEntryVM;
                        if (oVM.Type.ItemValue == comboItems[j].ItemValue)
                        {
                            comboItems.RemoveAt(j);
                            break;
                        }
                    }
                }
                if (comboItems.Count > 0 && comboItems[0].ItemValue != TypeOtherValue)
                {
                    newVM.Type = comboItems[0];
                }
                else
                {
                    newVM.Type = cloneItem;
                }
                EmailItemList.Add(newVM);
                OnPropertyChanged("IsEnableEmailAddition");                        
            }
          
        }

        public void OnDelEmail(object parameter)
        {
            NormalEntryVM vm = parameter as NormalEntryVM;

            if (vm != null)
            {
                EmailItemList.RemoveVM(vm);
                OnPropertyChanged("IsEnableEmailAddition");    
            }
        }   
      
        public void OnAddMessenger()
        {            
            int index = MessengerItemList.Count;

            if (IsEnableMessengerAddition)
            {
                pbComboItems comboItems = pbComboItem.GetMessengerComboItems(_deviceProfile);
                MessengerVM newVM = new MessengerVM(Item.Messenger[index], comboItems);
                // Type pruning runs only when the profile provides messenger types; without them
                // the row is added with the type its constructor gave it.
                if (comboItems != null)
                {
                                    
                    // 직장의 타입은 기타보다 선행해야함
                    pbComboItem cloneItem = new pbComboItem();
                    for (int i = comboItems.Count - 1; i >= 0; i--)
                    {
                        if (comboItems[i].ItemValue != TypeOtherValue)
                        {
                            cloneItem = comboItems[i].Clone() as pbComboItem;
                            break;
                        }
                    }
                    for (int i = 0; i < MessengerItemList.Count; i++)
                    {
                        for (int j = 0; j < comboItems.Count; j++)
                        {
                            MessengerVM oVM = MessengerItemList[i] as MessengerVM;
                            if (oVM.Type.ItemValue == comboItems[j].ItemValue)
                            {
                                comboItems.RemoveAt(j);
                                break;
                            }
                        }
                    }
                    if (comboItems.Count > 0 && comboItems[0].ItemValue != TypeOtherValue)
                    {
                        newVM.Type = comboItems[0];
                    }
                    else
                    {
                        newVM.Type = cloneItem;
                    }
                }
                MessengerItemList.Add(newVM);
                OnPropertyChanged("IsEnableMessengerAddition");                  
            }
        }

        public void OnDelMessenger(object parameter)
        {
            // The parameter is cast to NormalEntryVM, so only rows of that type or a subtype are
            // removed.
            NormalEntryVM vm = parameter as NormalEntryVM;

            if (vm != null)
            {
                vm.Text = "";
                MessengerItemList.RemoveVM(vm);
                OnPropertyChanged("IsEnableMessengerAddition");                  
            }
        }

        /// <summary>
        /// Address rows get the address type combo but no default type selection and no pruning of
        /// used types.
        /// </summary>
        public void OnAddAddr()
        {           
            int index = AddressItemList.Count;

            if (IsEnableAddressAddition)
            {
                pbComboItems comboItems = pbComboItem.GetAddressComboItems(_deviceProfile);
                AddressVM newVM = new AddressVM(Item.Address[index], comboItems);

                AddressItemList.Add(newVM);
                OnPropertyChanged("IsEnableAddressAddition");                       
            } 
        }

        public void OnDelAddr(object parameter)
        {
            AddressVM vm = parameter as AddressVM;

            if (vm != null)
            {
                AddressItemList.RemoveVM(vm);
                OnPropertyChanged("IsEnableAddressAddition");                           
            }
        }

        public void OnAddMemo()
        {
            // This early return keeps the code from reading MemoItemList, which is null when the
            // memo limit is 0.
            if (MemoMaxCount == 0)
            {
                return;
            }

            int index = MemoItemList.Count;
            if (IsEnableMemoAddition)
            {
                NormalEntryVM newVM = new NormalEntryVM(Item.MemoList[index], null);
                MemoItemList.Add(newVM);
                OnPropertyChanged("IsEnableMemoAddition");
            }
                   
        }

        public void OnDelMemo(object parameter)
        {
            NormalEntryVM vm = parameter as NormalEntryVM;

            if (vm != null)
            {
                MemoItemList.RemoveVM(vm);
                OnPropertyChanged("IsEnableMemoAddition");                          
            }
        }

        /// <summary>
        /// With both photos and icons supported, a context menu with one entry for each is built on
        /// the clicked button and opened at once. With only one supported, that handler runs
        /// directly; with neither, nothing happens.
        /// </summary>
        public void OnAddPhoto(object addButton)
        {
            System.Windows.Controls.Button btn = addButton as System.Windows.Controls.Button;

            if (btn == null) return;

            if (IsPhotoSupported && IsIconPhotoSupported)
            {
                btn.ContextMenu = new System.Windows.Controls.ContextMenu();
                System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                menuItem.Header = Res.CMN_Photo;
                menuItem.Click += new RoutedEventHandler(AddPhoto);
                btn.ContextMenu.Items.Add(menuItem);

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.Header = Res.MYD_Icon;
                menuItem.Click += new RoutedEventHandler(AddIcon);
                btn.ContextMenu.Items.Add(menuItem);

                btn.ContextMenu.IsOpen = true;
                return;
            }

            if (!IsPhotoSupported && IsIconPhotoSupported)
            {
                AddIcon(null, null);
                return;
            }

            if (IsPhotoSupported && !IsIconPhotoSupported)
            {
                AddPhoto(null, null);
            }
        }

        /// <summary>
        /// Opens a single-file picker in a popup, and acts only when the popup returned OK with an
        /// existing file. The item is marked as having an image and given the path before the
        /// checks, so the catch block must reset both if any check throws.
        /// </summary>
        private void AddPhoto(object sender, RoutedEventArgs e)
        {
            OpenFileWindow window = new OpenFileWindow();
            window.MultiSelect = false;
            window.Filter = PhoneBookMainViewModel.SupportPhotoImageFormat;
            MessageBoxFrame popup = new MessageBoxFrame(window,Res.PHB_ADD_MEMBER);
            // The popup result is read right after this call, so the file choice must be complete
            // when PopupSubFrame returns.
            WidgetEventAgent.PopupSubFrame(this.View,popup, true);

            if (popup.ReturnMessageBoxResult == MessageBoxResult.OK && !string.IsNullOrEmpty(window.FileName)
                && System.IO.File.Exists(window.FileName))
            {

                try
                {
                    Item.Photo_Type = PhonebookItem.Photo_Image;
                    Item.ThumbNailPath = window.FileName;
                    // CheckImage throws for any extension other than jpg, png or bmp and for
                    // content its decoder cannot read, which sends control to the catch block.
                    CheckImage(window.FileName);
                    BitmapImage bmpPhoto = new BitmapImage();
                    bmpPhoto.BeginInit();
                    bmpPhoto.UriSource = new Uri(Item.ThumbNailPath);
                    bmpPhoto.DecodePixelWidth = 70;
                    bmpPhoto.EndInit();

                    _photoSource = Item.ThumbNailPath;

                    ShowAddPhoto(false);
                }
                catch
                {
                    // 파일 불량으로 등록된 항목이 존재하면 지운다.
                    System.Diagnostics.Trace.WriteLine("[PhoneBookWidget]이미지 등록중에 애러 발생");
                    // Any failure shows the wrong-format alert and returns the item and the
                    // buttons to the no-photo state.
                    WidgetEventAgent.MessageBoxPopup(
                        this,
                        TypedMessagePanel.MessageType.Alert,
                        Res.PHB_RegisterWrongImageFormat,
                        "");
                    Item.Photo_Type = PhonebookItem.Photo_None;
                    Item.ThumbNailPath = null;
                    ShowAddPhoto(true);
                }
            }
        }

        /// <summary>
        /// Makes sure the icon template folder exists under the user's Templates folder before the
        /// icon popup opens.
        /// </summary>
        private void AddIcon(object sender, RoutedEventArgs e)
        {
            string icon_folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + "\\Template";
			
			if (!System.IO.Directory.Exists(icon_folder))
            {
                System.IO.Directory.CreateDirectory(icon_folder);
            }

			// The popup receives an empty string for a device contact and "PC" otherwise.
			string attachPCname = (IsDevice) ? string.Empty  : "PC";

                IconItem tmpIcon = PhoneIconEditPopup.Popup(this.View, attachPCname);
                if (tmpIcon != null)
                {
                    try
                    {
                        Item.Photo_Type = PhonebookItem.Photo_Icon;
                        Item.ThumbNailPath = tmpIcon.FilePath;
                        // For icons the item keeps both the icon's file path, for display, and its
                        // index as text in Photo.
                        Item.Photo = tmpIcon.Index.ToString();

                        BitmapImage bmpPhoto = new BitmapImage();
                        bmpPhoto.BeginInit();
                        bmpPhoto.UriSource = new Uri(Item.ThumbNailPath);
                        bmpPhoto.DecodePixelWidth = 70;
                        bmpPhoto.EndInit();
                        _photoSource = Item.ThumbNailPath;
                        ShowAddPhoto(false);
                    }
                    catch
                    {
                        // 파일 불량으로 등록된 항목이 존재하면 지운다.
                        System.Diagnostics.Trace.WriteLine("[PhoneBookWidget]d아이콘 등록중에 애러 발생");
                        WidgetEventAgent.MessageBoxPopup(
                            this,
                            TypedMessagePanel.MessageType.Alert,
                            Res.PHB_RegisterWrongImageFormat,
                            "");
                        Item.Photo_Type = PhonebookItem.Photo_None;
                        Item.ThumbNailPath = null;
                        ShowAddPhoto(true);
                    }
                }
        }

        /// <summary>
        /// Does nothing when there is no item or when the placeholder is already showing; otherwise
        /// clears the photo type and path and shows the placeholder with the add button.
        /// </summary>
        private void OnDelPhoto()
        {
            string noImagePath = @"pack://application:,,,/CalleVex.Widget.PhoneBook;component/images/tmpPlus.png";

            if (Item == null)
            {
                return;
            }
            if (this.PhotoSource.ToString().Equals(noImagePath))
            {
                return;
            }

            Item.Photo_Type = PhonebookItem.Photo_None;
            Item.ThumbNailPath = null;

            ImageSourceConverter converter = new ImageSourceConverter();
            ImageSource imageSource = (ImageSource)converter.ConvertFromString(noImagePath);
            _photoSource = noImagePath;
            ShowAddPhoto(true);
        }

        /// <summary>
        /// Each call advances the birthday mode one step: solar goes to lunar, lunar goes to lunar
        /// leap when IsCurrentBirthdayHaveLeap is set and otherwise back to solar, and lunar leap
        /// goes back to solar.
        /// </summary>
        private void OnBirthdayTypeChange()
        {
            if (IsBirthdayLunar == false)
            {
                // Lunar is set before leap is cleared; since leap is already false in this branch,
                // the Birthday setter sees lunar without leap and stores type 1.
                IsBirthdayLunar = true;
                IsBirthdayLeap = false;

            }
            else if (IsBirthdayLunar == true && IsBirthdayLeap == false)
            {
                if (IsCurrentBirthdayHaveLeap)
                {
                    IsBirthdayLunar = true;
                    IsBirthdayLeap = true;
                }
                else
                {
                    IsBirthdayLunar = false;
                    IsBirthdayLeap = false;
                }
            }
            else if (IsBirthdayLunar == true && IsBirthdayLeap == true)
            {
                IsBirthdayLunar = false;
                IsBirthdayLeap = false;
            }
        }

        /// <summary>
        /// Same three-step cycle as OnBirthdayTypeChange, driven by IsCurrentAnniversaryHaveLeap.
        /// </summary>
        private void OnAnniversaryTypeChange()
        {
            if (IsAnniversaryLunar == false)
            {
                IsAnniversaryLunar = true;
                IsAnniversaryLeap = false;
            }
            else if (IsAnniversaryLunar == true && IsAnniversaryLeap == false)
            {
                if (IsCurrentAnniversaryHaveLeap)
                {
                    IsAnniversaryLunar = true;
                    IsAnniversaryLeap = true;
                }
                else
                {
                    IsAnniversaryLunar = false;
                    IsAnniversaryLeap = false;
                }
            }
            else if (IsAnniversaryLunar == true && IsAnniversaryLeap == true)
            {
                IsAnniversaryLunar = false;
                IsAnniversaryLeap = false;
            }
        }

        /// <summary>
        /// Opens the shortcut pad for one number row, fed with the speed-dial range, the invalid
        /// values and the current shortcut list, then applies the choice both to _shortcutList and
        /// to the row.
        /// </summary>
        private void OnTelShortCutSetting(object telItem)
        {
            if (telItem == null || !(telItem is TelItemVM))
            {
                return;
            }

            TelItemVM tItem = telItem as TelItemVM;
            ChooseShortcut2 shortcutSelector = new ChooseShortcut2(tItem.TelContent);

            shortcutSelector.Maximum = SpeedDialMaxCnt;
            shortcutSelector.ShortcutMinValue = SpeedDialStartIndex;
            shortcutSelector.LimitNumbers = SpeedDialInvalidValue;
            shortcutSelector.RenderPad(_shortcutList, tItem.TelShortcut);
            MessageBoxFrame popUp = new MessageBoxFrame(shortcutSelector, Res.PHB_Set_Shortcut_No);
            
            shortcutSelector.SubFrameInstance = popUp;
            WidgetEventAgent.PopupSubFrame(this.View, popUp, true);

            // -1 means no shortcut was chosen, so the entry for this number is removed; the last
            // matching entry is the one removed.
            if (shortcutSelector.SelectedNumber == -1)
            {
                int index = -1;
                foreach (ShortcutData item in _shortcutList)
                {
                    if (item.TelNumber == tItem.TelContent)
                    {
                        index = _shortcutList.IndexOf(item);
                    }
                }
                if (index != -1)
                {
                    _shortcutList.RemoveAt(index);
                }
            }
            else
            {
                // Every entry already holding this number takes the new shortcut; only when none
                // does is a new entry appended.
                bool isSucceed = false;
                foreach (ShortcutData item in _shortcutList)
                {
                    if (item.TelNumber == tItem.TelContent)
                    {
                        item.Shortcut = shortcutSelector.SelectedNumber;
                        isSucceed = true;
                    }
                }
                if (!isSucceed)
                {
                    ShortcutData newData = new ShortcutData();
                    newData.TelNumber = tItem.TelContent;
                    newData.Shortcut = shortcutSelector.SelectedNumber;
                    _shortcutList.Add(newData);
                }
            }
            // Written in both branches, so clearing a shortcut also sets the row's shortcut to -1.
            tItem.TelShortcut = shortcutSelector.SelectedNumber;
        }

        /// <summary>
        /// Runs when a row's type drop-down opens. It refreshes byte limits, computes which types
        /// are still free, then rewrites each row's own type list so it offers the free types plus
        /// the row's current type.
        /// </summary>
        private void OnTelTypeOpened()
        {
            // LengthControll is need even if it is not Touchwiz
            Dictionary<string, int> dic = GetTypeCategoryMaxLengthDic(_deviceProfile, 327705);
            if (dic != null && dic.Count > 0)
            {
                for (int i = 0; i < TelItemList.Count; i++)
                {
                    if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                        && dic.ContainsKey(((TelItemVM)TelItemList[i]).TelType.Category))
                    {
                        ((TelItemVM)TelItemList[i]).MaxLength = dic[((TelItemVM)TelItemList[i]).TelType.Category];
                    }
                }
            }

            pbComboItems comboItems = pbComboItem.GetTelComboItems(_deviceProfile);
            Dictionary<string, int> dicCount = GetTypeCategoryMaxCountDic(_deviceProfile, 327705);
            DataFieldInfo deviceinfo = GetFieldInfoFromDeviceProfileCache(327682); // "PBDATA/DeviceType"
            string strinfo = string.Empty;
            if (deviceinfo != null && !string.IsNullOrEmpty(deviceinfo.value))
            {
                strinfo = deviceinfo.value;
            }
            // Without category quotas or tel types there is nothing to prune, except on WM, where
            // each type may be used once even without quotas.
            if (dicCount.Count <= 0 || comboItems == null)
            {
                if (strinfo != "WM")
                {
                    return;
                }
            }

            ObservableCollection<pbComboItem> delItems = new ObservableCollection<pbComboItem>();

            // WM without quotas treats every type already used by some row as taken. Example: rows
            // typed 1 and 3 mark types 1 and 3 for removal from the other rows' lists.
            if ((strinfo == "WM") && dicCount.Count == 0)
            {
                foreach (pbComboItem item in comboItems)
                {
                    bool IsContinue = false;
                    for (int i = 0; i < TelItemList.Count; i++)
                    {
                        if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                            && ((TelItemVM)TelItemList[i]).TelType.ItemValue == item.ItemValue)
                        {
                            IsContinue = true;
                        }
                    }
                    if (IsContinue)
                    {
                        delItems.Add(item);
                    }
                }
            }
            else
            {
                // Otherwise a type is taken when its category quota is used up, counted exactly as
                // in OnAddTelNum.
                foreach (pbComboItem item in comboItems)
                {
                    if (!string.IsNullOrEmpty(item.Category) && dicCount.ContainsKey(item.Category))
                    {
                        int count = dicCount[item.Category];
                        for (int i = 0; i < TelItemList.Count; i++)
                        {
                            if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                                && ((TelItemVM)TelItemList[i]).TelType.Category == item.Category)
                            {
                                --count;
                            }
                        }
                        if (count <= 0)
                        {
                            delItems.Add(item);
                        }
                    }
                }
            }

            foreach (pbComboItem item in delItems)
            {
                comboItems.Remove(item);
            }

            // Each row drops the taken types except its own current type, and on the quota path
            // also keeps types in its current type's category, so a row can still switch within
            // its own category.
            for (int i = 0; i < TelItemList.Count; i++)
            {
                if (TelItemList[i] is TelItemVM)
                {
                    TelItemVM vm = TelItemList[i] as TelItemVM;
                    if (vm.TelType != null && vm.TelTypeList != null)
                    {
                        foreach (pbComboItem item in delItems)
                        {
                            pbComboItem originItem = null;
                            foreach (pbComboItem iter in vm.TelTypeList)
                            {
                                if (iter.ItemValue == item.ItemValue)
                                {
                                    originItem = iter;
                                    break;
                                }
                            }
                            if (strinfo == "WM" && dicCount.Count == 0)
                            {
                                if (originItem != null && originItem.ItemValue != vm.TelType.ItemValue)
                                {
                                    vm.TelTypeList.Remove(originItem);
                                }
                            }
                            else
                            {
                                if (originItem != null && originItem.ItemValue != vm.TelType.ItemValue
                                    && originItem.Category != vm.TelType.Category)
                                {
                                    vm.TelTypeList.Remove(originItem);
                                }
                            }
                        }

                        // Free types missing from a row's list are appended, so types freed by
                        // deleting or retyping another row come back.
                        foreach (pbComboItem item in comboItems)
                        {
                            bool isOk = false;
                            foreach (pbComboItem iter in vm.TelTypeList)
                            {
                                if (iter.ItemValue == item.ItemValue)
                                {
                                    isOk = true;
                                    break;
                                }
                            }
                            if (!isOk)
                            {
                                vm.TelTypeList.Add(item);
                            }

                        }
                    }
                }
            }
            comboItems.Clear();
            comboItems = null;
            delItems.Clear();
            delItems = null;
        }

        /// <summary>
        /// On TOUCHWIZ, after a type change, each row's speed-dial flag follows its new category; a
        /// row whose category loses speed-dial support also has its shortcut cleared to -1.
        /// </summary>
        private void OnTelTypeSelected()
        {
            if (GUITEMPLATE == "TOUCHWIZ")
            {
                Dictionary<string, bool> dic = GetTypeCategorySupportShortCutOnTouchWizTemplate(
                    _deviceProfile, 327705, IsSpeedDialSupport);
                if (dic != null && dic.Count > 0)
                {
                    for (int i = 0; i < TelItemList.Count; i++)
                    {
                        if (TelItemList[i] is TelItemVM && ((TelItemVM)TelItemList[i]).TelType != null
                            && dic.ContainsKey(((TelItemVM)TelItemList[i]).TelType.Category))
                        {
                            ((TelItemVM)TelItemList[i]).IsSpeedDialSupport = dic[((TelItemVM)TelItemList[i]).TelType.Category];
                            if (!((TelItemVM)TelItemList[i]).IsSpeedDialSupport)
                            {
                                ((TelItemVM)TelItemList[i]).TelShortcut = -1;
                            }
                        }
                    }
                }
            }
        }

        private void OnAddGroup(object parentWnd)
        {
        }

        #endregion

        /// <summary>
        /// Raises the PhotoSource change first and then toggles the add and delete buttons
        /// together, so exactly one of them is visible; a photo is stretched to fill while the
        /// placeholder keeps its natural size.
        /// </summary>
        private void ShowAddPhoto(bool value)
        {
            OnPropertyChanged("PhotoSource");
            if (value)
            {
                _photoAddBtnVisibility = Visibility.Visible;
                _photoDelBtnVisibility = Visibility.Collapsed;
                _photoStretch = Stretch.None;
            }
            else
            {
                _photoAddBtnVisibility = Visibility.Collapsed;
                _photoDelBtnVisibility = Visibility.Visible;
                _photoStretch = Stretch.Fill;
            }
            OnPropertyChanged("PhotoAddBtnVisibility");
            OnPropertyChanged("PhotoMinusBtnVisibility");
            OnPropertyChanged("PhotoStretch");
        }

        private void mouseAction(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Chooses a decoder from the text after the last dot, trimmed and upper-cased. Example:
        /// "face.Png" gives "PNG" and a PngBitmapDecoder, while "face.jpeg" gives "JPEG" and throws
        /// NotSupportedException. Building the decoder makes it read the file, so unreadable
        /// content throws as well.
        /// </summary>
        protected void CheckImage(string FileName)
        {
            string[] parts = FileName.Split('.');
            switch (parts[parts.Length - 1].Trim().ToUpper())
            {
                case "JPG":
                    new JpegBitmapDecoder(new Uri(FileName), BitmapCreateOptions.None, BitmapCacheOption.Default);
                    break;
                case "PNG":
                    new PngBitmapDecoder(new Uri(FileName), BitmapCreateOptions.None, BitmapCacheOption.Default);
                    break;
                case "BMP":
                    new BmpBitmapDecoder(new Uri(FileName), BitmapCreateOptions.None, BitmapCacheOption.Default);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        #region deviceProfile 사용법 Method
        /// <summary>
        /// A cached entry is returned even when it is null. With no profile, the result is null and
        /// nothing is cached, so a profile assigned later is still consulted.
        /// </summary>
        private DataFieldInfo GetFieldInfoFromDeviceProfileCache(int enumPath)
        {
            if (_infoCaches.ContainsKey(enumPath))
            {
                return _infoCaches[enumPath];
            }
            if (null == _deviceProfile)
            {
                return null;
            }
            _infoCaches[enumPath] = _deviceProfile.GetFieldInfo(enumPath);
            return _infoCaches[enumPath];
        }

        /// <summary>
        /// Each of these helpers treats a field missing from the profile as its neutral value: 0,
        /// an empty string or false.
        /// </summary>
        private int GetProfileMaxLength(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null && info != null)
            {
                return info.maxLength;
            }
            return 0;
        }

        private string GetProfileFieldType(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null && info != null)
            {
                return info.dataType;
            }
            return "";
        }

        /// <summary>
        /// Presence alone means enabled; the field's value is not read here.
        /// </summary>
        private bool GetProfileEnabled(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Profiles whose version is "0.9" are read differently: a field with count and maxLength
        /// both 0 takes its count from the numeric value text, and any other field with a count of
        /// 0 or less counts as 1. Example: count 0, maxLength 0, value "3" gives 3; count 0,
        /// maxLength 40 gives 1. Other versions return the count attribute as is.
        /// </summary>
        private int GetProfileCount(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null)
            {
                if (this._deviceProfile.Version == "0.9")
                {
                    int value = 0;
                    if (info.count == 0 && info.maxLength == 0 && int.TryParse(info.value, out value))
                    {
                        return value;
                    }
                    else if (info.count <= 0)
                    {
                        return 1;
                    }
                }
                return info.count;
            }
            return 0;
        }

        /// <summary>
        /// Sums the per-category counts when the category field defines any. Example: categories
        /// with counts 2, 1 and 3 allow 6 numbers. Otherwise the plain count field of enumPath is
        /// used.
        /// </summary>
        private int GetProfileMaxCnt(int enumPath, int enumCategoryPath)
        {
            Dictionary<string, int> dic = GetTypeCategoryMaxCountDic(_deviceProfile, enumCategoryPath);
            if (dic == null || dic.Count == 0)
            {
                return GetProfileCount(enumPath);
            }
            Dictionary<string, int>.ValueCollection vc = dic.Values;
            int sum = 0;
            foreach (int i in vc)
            {
                sum += i;
            }
            return sum;
        }

        /// <summary>
        /// Parses the field's value text; a missing field or non-numeric text both give 0.
        /// </summary>
        private int GetProfileValueInt(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null && info != null)
            {
                int value = 0;
                if (int.TryParse(info.value, out value))
                {
                    return value;
                }
                else
                {
                    return 0;
                }
            }
            return 0;
        }

        private string GetProfileValueString(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null && info != null)
            {
                return info.value;
            }
            return "";
        }

        private string GetCodePage(int enumPath)
        {
            DataFieldInfo info = null;
            info = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null && info != null && !string.IsNullOrEmpty(info.charset))
            {
                return ImportPrePIMSData.Charset2CodePage(info.charset).ToString();
            }
            return "65001";
        }

        /// <summary>
        /// Walks the children of the profile item and maps each child's category name to its count.
        /// Children without a category name are skipped; a repeated name makes Dictionary.Add throw
        /// ArgumentException. Always returns a dictionary, empty when the item is missing or has no
        /// children.
        /// </summary>
        private Dictionary<string, int> GetTypeCategoryMaxCountDic(IDeviceProfile profile, int ePath)
        {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            IProfileItem iPI = profile.GetProfileItem(ePath);
            if (iPI != null && iPI.ChildItemCount > 0)
            {
                IProfileItem child = iPI.FirstChild;
                for (; child != null; child = child.NextSibling)
                {
                    string category = GetTypeCategoryName(child);
                    int count = GetTypeCategoryMaxCount(child);
                    if (!string.IsNullOrEmpty(category))
                    {
                        dic.Add(category, count);
                    }
                }
            }
            return dic;
        }

        private Dictionary<string, int> GetTypeCategoryMaxLengthDic(IDeviceProfile profile, int ePath)
        {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            IProfileItem iPI = profile.GetProfileItem(ePath);
            if (iPI != null && iPI.ChildItemCount > 0)
            {
                IProfileItem child = iPI.FirstChild;
                for (; child != null; child = child.NextSibling)
                {
                    string category = GetTypeCategoryName(child);
                    int count = GetTypeCategoryMaxLength(child);
                    if (!string.IsNullOrEmpty(category))
                    {
                        dic.Add(category, count);
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// The category name is the "value" attribute of the first child named "TelType"; an item
        /// without such a child yields an empty string and is left out of the dictionaries.
        /// </summary>
        private string GetTypeCategoryName(IProfileItem item)
        {
            if (item == null || item.ChildItemCount <= 0)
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
        /// Reads the MaxLength attribute of the first child named "TelNum"; if that child's
        /// attribute does not parse, later children are still searched, and 0 is returned if none
        /// parse.
        /// </summary>
        private int GetTypeCategoryMaxLength(IProfileItem item)
        {
            if (item == null || item.ChildItemCount <= 0)
            {
                return 0;
            }
            for (IProfileItem child = item.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.name == "TelNum")
                {
                    int maxLength=0;
                    if(int.TryParse(child.GetAttribute("MaxLength"), out maxLength))
                    {
                        return maxLength;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Tries the attribute spellings "Count", "count" and "COUNT" in that order; a missing or
        /// non-numeric value gives 0, which marks the category as full from the start.
        /// </summary>
        private int GetTypeCategoryMaxCount(IProfileItem item)
        {
            if (item == null)
            {
                return 0;
            }
            string strcount = item.GetAttribute("Count");
            if (string.IsNullOrEmpty(strcount))
            {
                strcount = item.GetAttribute("count");
                if (string.IsNullOrEmpty(strcount))
                {
                    strcount = item.GetAttribute("COUNT");
                }
            }
            int count=0;
            if (int.TryParse(strcount, out count))
            {
                return count;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when speed dial is off altogether, so callers skip the update. Otherwise
        /// the first named category maps to true and every later one to false.
        /// </summary>
        private Dictionary<string, bool> GetTypeCategorySupportShortCutOnTouchWizTemplate(IDeviceProfile profile, int ePath, bool defaultValue)
        {
            if (!defaultValue)
            {
                return null;
            }
            Dictionary<string, bool> dic = new Dictionary<string, bool>();
            IProfileItem iPI = profile.GetProfileItem(ePath);
            if (iPI != null && iPI.ChildItemCount > 0)
            {
                IProfileItem child = iPI.FirstChild;
                bool candy = true;
                for (; child != null; child = child.NextSibling)
                {
                    string category = GetTypeCategoryName(child);
                    if (!string.IsNullOrEmpty(category))
                    {
                        dic.Add(category, candy);
                        candy = false;
                    }
                }
            }
            return dic;
        }
        #endregion

        public PhonebookDetailViewModel()
        {
        }

        /// <summary>
        /// The order of steps matters: the item is cloned first so edits stay off the caller's
        /// object until the Build methods run, the template comes from the profile before anything
        /// reads GUITEMPLATE, and _deviceProfile must be assigned before DialChar is read, because
        /// profile lookups return nothing while it is null.
        /// </summary>
        public PhonebookDetailViewModel(IDeviceProfile profile,            
                                        PhonebookItem item, 
                                        PhoneBookGroupItems groupList, 
                                        GroupMatchItems matchList,
                                        ShortcutDatas shortcutData,
                                        bool isDevice,
                                        WMShortcutData wmData,
                                        string serviceName)
        {
            string noImagePath = @"pack://application:,,,/CalleVex.Widget.PhoneBook;component/images/tmpPlus.png";
			
			//아이템이 없이 생성 할 경우 NULL인 필드는 비워서 생성하도록 한다.
            if (item == null)
            {
                // A new empty item shows the placeholder and hides the delete button; the add
                // button stays visible through its default.
                Item = new PhonebookItem();
                _photoSource = noImagePath;
                _photoDelBtnVisibility = Visibility.Collapsed;
            }
            else
            {
                Item = item.Clone() as PhonebookItem;
                _photoSource = Item.ThumbNailPath;
                #region 추가된 사진이 존재 할 경우 표시 되도록 한다. 17812
                // An item that already has a photo path shows it stretched with the delete button;
                // a null path is replaced by the placeholder.
                if (_photoSource != noImagePath && _photoSource != null)
                {
                    _photoAddBtnVisibility = Visibility.Collapsed;
                    _photoDelBtnVisibility = Visibility.Visible;
                    _photoStretch = Stretch.Fill;
                }
                else
                {
                    _photoSource = noImagePath;
                }
                #endregion
                // The date flags are set through their fields, not their properties, so no change
                // notifications are raised and BirthdayType is not rewritten. Types other than 0,
                // 1 and 2 leave both flags false.
                switch (Item.BirthdayType)
                {
                    case 0:
                        _isBirthLunar = false;
                        _isBirthLeap = false;
                        break;
                    case 1:
                        _isBirthLunar = true;
                        _isBirthLeap = false;
                        break;
                    case 2:
                        _isBirthLunar = true;
                        _isBirthLeap = true;
                        break;
                }
                switch (Item.AnniversaryType)
                {
                    case 0:
                        _isAnniversaryLunar = false;
                        _isAnniversaryLeap = false;
                        break;
                    case 1:
                        _isAnniversaryLunar = true;
                        _isAnniversaryLeap = false;
                        break;
                    case 2:
                        _isAnniversaryLunar = true;
                        _isAnniversaryLeap = true;
                        break;
                }
            }

            DataFieldInfo deviceInfo = null;
            deviceInfo = profile.GetFieldInfo(327682);      // "PBDATA/DeviceType"
            if (deviceInfo != null && deviceInfo.value != null && deviceInfo.value.Length > 0)
            {
                // GUITEMPLATE keeps its empty initial value when the profile has no device type.
                GUITEMPLATE = deviceInfo.value.ToUpper();
                if (deviceInfo.value.ToUpper() == "DOMESTIC")
                {
                    // Anniversary support for DOMESTIC depends only on whether this profile field
                    // has a non-empty value.
                    deviceInfo = profile.GetFieldInfo(327739);
                    if (deviceInfo != null && deviceInfo.value.Length > 0)
                    {
                        _supportAnniversary = true;
                    }

                    deviceInfo = profile.GetFieldInfo(327768); //"PBDATA/PBEDITFIELD/MaxPhotoGroup"
                    if (deviceInfo != null && deviceInfo.value != null && deviceInfo.value.Length > 0)
                    {
                        // int.Parse throws FormatException on non-numeric text, which aborts
                        // construction.
                        this._multiGroupLimit = int.Parse(deviceInfo.value);
                    }
                }
            }

            // The match list is cloned, so BuildMatchItems later changes only this copy; a null
            // matchList argument makes this call throw.
            this.MatchList = matchList.Clone() as GroupMatchItems;
            _rawgroupList = groupList;
            _deviceProfile = profile;
            // PhoneNumberInputRule.DialChar is reached through the type name, so it is shared
            // state: each new instance overwrites the characters allowed in phone numbers for
            // every editor.
            if (string.IsNullOrEmpty(this.DialChar))
            {
                Data.PhoneNumberInputRule.DialChar = PhonebookItem.DefaultValidTelChars;
            }
            else
            {
                Data.PhoneNumberInputRule.DialChar = this.DialChar;
            }
            if (this.GUITEMPLATE != null && this.GUITEMPLATE.ToUpper() == "DOMESTIC")
            {
                // DOMESTIC rewrites the allowed characters: commas are removed, the rest
                // upper-cased, each "W" replaced by "wW", and "#*pP" appended. Example:
                // "0123456789W," becomes "0123456789wW#*pP".
                string dialchar = Data.PhoneNumberInputRule.DialChar.Replace(",", "").ToUpper();
                dialchar = dialchar.Replace("W","wW");
                Data.PhoneNumberInputRule.DialChar = dialchar + "#*pP";
            }
            if (shortcutData == null)
            {
                _shortcutList = new ShortcutDatas();
            }
            else
            {
                _shortcutList = shortcutData;
            }
            // Only the region "KR" counts as non-western; any other region, an empty one included,
            // is treated as western.
            if (RegistryManager.Region == "KR")
            {
                this.IsCultureWestern = false;
            }
            else
            {
                this.IsCultureWestern = true;
            }
            _wmShortcutData = wmData;
            IsDevice = isDevice;
            // ServiceName is kept only for non-device sources, so on a device the extension checks
            // in the photo properties never run.
            if (!isDevice)
            {
                ServiceName = serviceName;
            }
        }

        /// <summary>
        /// An empty list is ignored and leaves SyncAccountList unchanged. Otherwise the list is
        /// stored, and the given account is copied into the item only when the item has no account
        /// name yet.
        /// </summary>
        public void SetSyncAccountList(SyncAccountInfos syncAccountList, SyncAccountInfo selectedSyncAccount)
        {
            if (syncAccountList.Count == 0)
            {
                return;
            }

            this.SyncAccountList = syncAccountList;

            if (string.IsNullOrEmpty(this.Item.SyncAccountName) && selectedSyncAccount != null && !string.IsNullOrEmpty(selectedSyncAccount.Name))
            {
                this.Item.SyncAccountName = selectedSyncAccount.Name; 
            }
        }

        /// <summary>
        /// Rebuilds MatchList in place from the checked groups, one record per group carrying its
        /// record id; reading GroupList here creates it if needed.
        /// </summary>
        public void BuildMatchItems()
        {
            if (this.MatchList == null)
            {
                this.MatchList = new GroupMatchItems();
            }
            else
            {
                this.MatchList.Clear();
            }
            foreach (GroupVM vm in this.GroupList)
            {
                if (vm.Checked)
                {
                    GroupMacthItem item = new GroupMacthItem();
                    item.GROUP_ID = vm._item.RecordID;
                    this.MatchList.Add(item);
                }
            }
        }

        /// <summary>
        /// Display name, numbers and emails are validated in that order and the first failure
        /// returns false with PopupErrorType set. Memos, messengers and addresses are only
        /// compacted, and only when the profile allows them.
        /// </summary>
        public bool BuildValidItemList()
        {
            bool result = true;
            if (!BuildDisplayName()) return false;
            if (!BuildValidTelItemList()) return false;
            if (!BuildValidEmailItemList()) return false;
            if (MemoMaxCount > 0)
            {
                BuildValidMemoItemList();
            }
            if (ImMaxCnt > 0)
            {
                BuildValidMessengerItemList();
            }
            if (AddressMaxCount > 0)
            {
                BuilValidAddressItemList();
            }
            return result;
        }

        /// <summary>
        /// On WM with no display-name length in the profile, the display name is composed from the
        /// name parts; it always returns true.
        /// </summary>
        private bool BuildDisplayName()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            if (GUITEMPLATE == "WM")
            {
                if (DisplayNameMaxByte == 0)
                {
                    Item.DisplayName = PhonebookEditPopupHelper.ComposeDisplayNameFromName(Item);
                }
            }
            return true;
        }

        /// <summary>
        /// Compacts websites, organizations and nicknames when the profile allows them; it has no
        /// failing case and always returns true.
        /// </summary>
        public bool BuildValiteItemListEx()
        {
            bool result = true;
            if (UrlMaxCount > 0)
            {
                BuildValidWebSiteItemList();
            }
            if (OrganizationMaxCount > 0)
            {
                BuildValidOrganizationItemList();
            }
            if (NicknameMaxCount > 0)
            {
                BuildValidNickNameItemList();
            }
            return result;
        }

        // 웹 사이트 항목
        private bool BuildValidWebSiteItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            // Non-empty rows are copied to the front of Item.Url in order and every slot after
            // them is reset. Example: rows "", "a.com", "b.com" leave a.com in slot 0, b.com in
            // slot 1 and fresh entries from slot 2 on.
            int i = 0;
            for (int j = 0; j < WebsiteList.Count; j++)
            {
                NormalEntryVM entry = WebsiteList[j] as NormalEntryVM;
                if (entry.Text != null && entry.Text.Length > 0)
                {
                    this.Item.Url[i].Value = entry.Text;
                    ++i;
                }
            }

            for (int j = i; j < this.Item.Url.Length; j++)
            {
                this.Item.Url[j] = new NormalData();
            }
            return true;
        }

        // 조직(회사) 항목
        private bool BuildValidOrganizationItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < OrganizationItemList.Count; j++)
            {
                OrganizationVM entry = OrganizationItemList[j] as OrganizationVM;
                // A company row is kept when any one of name, department or position is filled;
                // the row's type is not copied back here.
                if (!string.IsNullOrEmpty(entry.Name) || !string.IsNullOrEmpty(entry.Department) || !string.IsNullOrEmpty(entry.Position))
                {
                    this.Item.CompanyList[i].Name = entry.Name;
                    this.Item.CompanyList[i].Department = entry.Department;
                    this.Item.CompanyList[i].Position = entry.Position;
                    ++i;
                }
            }
            // The tail is reset through index 9 here and in the nickname and memo builders, which
            // assumes those arrays hold at least ten slots.
            for (int j = i; j < 10; j++)
            {
                this.Item.CompanyList[j] = new Organization();
            }
            return true;
        }

        // 별칭 항목
        private bool BuildValidNickNameItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < NicknameList.Count; j++)
            {
                NormalEntryVM entry = NicknameList[j] as NormalEntryVM;
                if (entry.Text != null && entry.Text.Length > 0)
                {
                    this.Item.NickNameList[i].Value = entry.Text;
                    ++i;
                }
            }
            for (int j = i; j < 10; j++)
            {
                this.Item.NickNameList[j] = new NormalData();
            }
            return true;
        }

        /// <summary>
        /// Fails when no slot of Item.TelNum holds a number; the check reads the item's own array,
        /// not the row list. On success the rows are compacted into the array like the other lists.
        /// </summary>
        private bool BuildValidTelItemList()
        {      
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < Item.TelNum.Length; j++)
            {
                if( (Item.TelNum[j] != null) && 
                    (Item.TelNum[j].TelNum != null) && 
                    (Item.TelNum[j].TelNum.Length > 0) )
                {
                    ++i;
                    break;
                }
            }

            // With no number at all the error type becomes Tel and false is returned before
            // anything is compacted.
            if (i == 0)
            {
                PopupErrorType = PopoupError.Tel;
                this.isValidate = false;
                return false;
            }
            else
            {
                PopupErrorType = PopoupError.None;
            }

            i = 0;


            for (int j = 0; j < TelItemList.Count; j++)
            {
                TelItemVM infoVm = TelItemList[j] as TelItemVM;

                if (infoVm.TelContent != null && infoVm.TelContent.Length > 0)
                {
                    Item.TelNum[i].TelNum = infoVm.TelContent;
                    Item.TelNum[i].TelShortCut = infoVm.TelShortcut;
                    // The type is copied only for rows that have a type list; otherwise the slot
                    // keeps its previous type.
                    if( (infoVm.TelTypeList != null) && (infoVm.TelTypeList.Count > 0) )
                    {
                        // MANTA CRASH Sanity
                        Item.TelNum[i].TelType = (TelNumbers.TEL_TYPE)infoVm.TelType.ItemValue;
                    }
                    ++i;
                }
            }

            // Every slot after the last non-empty row is replaced by a fresh TelNumbers object.
            for (int j = i; j < Item.TelNum.Length; j++)
            {
                Item.TelNum[j] = new TelNumbers();
            }

            return true;
        }

        /// <summary>
        /// Each non-empty row is trimmed and format-checked in list order, and the first invalid
        /// address stops the build. Example: rows "", "bad" set PopupErrorLine to 1, the index of
        /// the failing row in EmailItemList, not its compacted position.
        /// </summary>
        private bool BuildValidEmailItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < EmailItemList.Count; j++)
            {
                if ((EmailItemList[j].Text != null) && (EmailItemList[j].Text.Length > 0))
                {
                    NormalEntryVM infoVm = EmailItemList[j] as NormalEntryVM;

                    // 이메일 체킹 정상 --> True 반환.
                    if (!PhonebookItem.CheckEmailFormat(infoVm.Text.Trim()))
                    {
                        PopupErrorType = PopoupError.Email;
                        PopupErrorLine = j;
                        this.isValidate = false;
                        return false;
                    }
                    else
                    {
                        PopupErrorType = PopoupError.None;
                    }

                    this.Item.Email[i].Value = infoVm.Text.Trim();
                    if( (infoVm.TypeList != null) && 
                        (infoVm.TypeList.Count > 0) )
                    {
                        // A row with a type list but no selected type takes the first type in its
                        // list.
                        if (infoVm.Type != null)
                        {
                            this.Item.Email[i].Type = (NormalData.TYPE)infoVm.Type.ItemValue;
                        }
                        else
                        {
                            this.Item.Email[i].Type = (NormalData.TYPE)infoVm.TypeList[0].ItemValue;
                        }
                    }
                    ++i;
                }
            }
            for (int j = i; j < Item.Email.Length; j++)
            {
                Item.Email[j] = new NormalData();
            }
            return true;
        }

        /// <summary>
        /// Copies non-empty memo text to the front of Item.MemoList; memo rows have no type, so
        /// only text is written.
        /// </summary>
        private void BuildValidMemoItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < MemoItemList.Count; j++)
            {
                if (MemoItemList[j].Text != null && MemoItemList[j].Text.Length > 0)
                {
                    NormalEntryVM infoVm = MemoItemList[j] as NormalEntryVM;
                    this.Item.MemoList[i].Value = infoVm.Text;
                    ++i;
                }
            }
            for (int j = i; j < 10; j++)
            {
                this.Item.MemoList[j] = new NormalData();
            }
        }

        /// <summary>
        /// Messenger rows are compacted like email rows but without a format check, and the build
        /// cannot fail.
        /// </summary>
        private void BuildValidMessengerItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < MessengerItemList.Count; j++)
            {
                if (MessengerItemList[j].Text != null && MessengerItemList[j].Text.Length > 0)
                {
                    NormalEntryVM infoVm = MessengerItemList[j] as NormalEntryVM;
                    this.Item.Messenger[i].Value = infoVm.Text;
                    if ((infoVm.TypeList != null) && (infoVm.TypeList.Count > 0) )
                    {
                        // MANTA CRASH Sanity
                        if (infoVm.Type != null)
                        {
                            this.Item.Messenger[i].Type = (NormalData.TYPE)infoVm.Type.ItemValue;
                        }
                        else
                        {
                            // A messenger row without a selection takes the first type in its
                            // own list instead.
                            this.Item.Messenger[i].Type = (NormalData.TYPE)infoVm.TypeList[0].ItemValue;
                        }
                    }
                    ++i;
                }
            }
            for (int j = i; j < this.Item.Messenger.Length; j++)
            {
                this.Item.Messenger[j] = new NormalData();
            }
        }
        /// <summary>
        /// An address row is kept when any one of its seven parts is non-empty; all seven parts are
        /// then copied, empty ones included.
        /// </summary>
        private void BuilValidAddressItemList()
        {
            if (Item == null)
            {
                Item = new PhonebookItem();
            }
            int i = 0;
            for (int j = 0; j < AddressItemList.Count; j++)
            {
                AddressVM infoVm = AddressItemList[j] as AddressVM;

                if ( ( (infoVm.AddrCountry != null) && (infoVm.AddrCountry.Length > 0) )
                    || ( (infoVm.AddrExt != null) && (infoVm.AddrExt.Length > 0) )
                    || ( (infoVm.AddrLocality != null) && (infoVm.AddrLocality.Length > 0) )
                    || ( (infoVm.AddrPobox != null) && (infoVm.AddrPobox.Length > 0) )
                    || ( (infoVm.AddrPostalCode != null) && (infoVm.AddrPostalCode.Length > 0) )
                    || ( (infoVm.AddrRegion != null) && (infoVm.AddrRegion.Length > 0) )
                    || ( (infoVm.AddrStreet != null) && (infoVm.AddrStreet.Length > 0) ) )
                {
                    this.Item.Address[i].AddrCountry = infoVm.AddrCountry;                    
                    this.Item.Address[i].AddrExt = infoVm.AddrExt;
                    this.Item.Address[i].AddrLocality = infoVm.AddrLocality;                    
                    this.Item.Address[i].AddrPobox = infoVm.AddrPobox;                    
                    this.Item.Address[i].AddrPostalCode = infoVm.AddrPostalCode;                    
                    this.Item.Address[i].AddrRegion = infoVm.AddrRegion;
                    this.Item.Address[i].AddrStreet = infoVm.AddrStreet;

                    // The type is copied only when the row has a type list, reading the row's
                    // selected Type.
                    if( (infoVm.TypeList != null) && (infoVm.TypeList.Count > 0) )
                    {
                        // MANTA CRASH Sanity
                        this.Item.Address[i].AddrType = (NormalData.TYPE)infoVm.Type.ItemValue;
                    }

                    ++i;
                }
            }

            for (int j = i; j < Item.Address.Length; j++)
            {
                Item.Address[j] = new Addresses();
            }

        }

        /// <summary>
        /// These labels use a Korean literal when the program language is KR and the shared
        /// resource text for any other language, with no template check.
        /// </summary>
        public string Resource_Address_Extended//상세정보
        {
            get
            {
                if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                {
                    return "상세정보";
                }
                return Res.PHB_PEP_Addr_ExtendedAddress;
            }
        }
        public string Resource_Address_Locality// 도시
        {
            get
            {
                if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                {
                    return "도시";
                }
                return Res.PHB_PEP_Addr_Locality;
            }
        }
        public string Resource_Address_Region// 지역
        {
            get
            {
                
                if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                {
                    return "지역";
                }
                return Res.PHB_PEP_Addr_Region;
            }
        }
        public string Resource_Address_Street// 주소
        {
            get
            {
                
                if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                {
                    return "주소";
                }
                return Res.PHB_PEP_Addr_Street;
            }
        }

        public string Resource_Children //어린이 
        {
 
            get 
            {
                if (PhonebookItem.CurrentLanguage == ProgramLanguage.KR)
                {
                    return "어린이";
                }
                return Res.PHB_PEP_Children;
            }

        }

    }
    #endregion
}
