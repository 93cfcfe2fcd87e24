/*
 * Holds one contact as a serializable object. Scalar fields cover names and personal data, and
 * typed lists cover numbers, e-mails, addresses, companies, events and the rest; the constructor
 * creates every list empty so other members can index and enumerate them at once. Device or SIM
 * property lists are applied through PhonebookParseHelper, which sets each field from a property
 * name and text value. Properties such as NickName, CompanyName and Anniversary read and write the
 * first entry of their list, creating it on demand. Clone deep-copies list entries while sharing
 * or dropping groups, Compare and Equals decide whether two records match, and the RemoveExcess
 * and DeleteEmptyData methods trim lists to fixed caps or drop entries whose IsEmpty is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    #region PhonebookItem
    /// <summary>
    /// Serializable and read or written by XmlSerializer through its public fields and properties;
    /// members tagged XmlIgnore, such as Groups, bItemChanged and LastModificationTime, stay out of
    /// the XML.
    /// </summary>
    [Serializable]
    public class PhonebookItem : ICloneable
    {
        /// <summary>
        /// How a birthday or anniversary is dated; a fixed date is a solar one.
        /// </summary>
        public static class EVENT_DATE_TYPE
        {
            /// <summary>
            /// AnniversaryType returns 0 when there is no anniversary entry, which is the same
            /// value as EVENT_FIXED.
            /// </summary>
            public const int EVENT_FIXED = 0;
        }

        /// <summary>
        /// Default cap for RemoveExcessTelNumbers(): a contact holding 16 numbers gives left = 16 -
        /// 14 = 2, so the last two numbers are cut and the first 14 are kept in order.
        /// </summary>
        [XmlIgnore]
        public const int MAX_PHONENUMBER_CNT = 14;
        /// <summary>
        /// Default cap for RemoveExcessEmails(), applied the same way as the phone number cap
        /// above.
        /// </summary>
        [XmlIgnore]
        public const int MAX_EMAIL_CNT = 10;
        /// <summary>
        /// The combo value of the custom type, which the phone book plug-in (041) compares a type with.
        /// </summary>
        public enum PB_CUSTOMTYPE
        {
            CUSTOM = CommonTypeElement.TYPE.Custom,
        }
        /// <summary>
        /// This cap and the ones after it each set a parameterless RemoveExcess method to keep at
        /// most 10 entries of its list.
        /// </summary>
        [XmlIgnore]
        public const int MAX_URL_CNT = 10;
        [XmlIgnore]
        public const int MAX_ADDRESS_CNT = 10;
        [XmlIgnore]
        public const int MAX_IM_CNT = 10;
        [XmlIgnore]
        public const int MAX_NICKNAME_CNT = 10;
        [XmlIgnore]
        public const int MAX_COMPANY_CNT = 10;
        [XmlIgnore]
        public const int MAX_MEMO_CNT = 10;
        [XmlIgnore]
        public const int MAX_ANNIVERSARY_CNT = 10;
        [XmlIgnore]
        public const int MAX_EVENT_CNT = 10;
        [XmlIgnore]
        public const int MAX_RELATION_CNT = 10;

        public const string TwoPhoneMode_Home = "home";
        public const string TwoPhoneMode_Business = "business";
        public const int TwoPhoneMode_OtherLeastNumber = 100;

        /// <summary>
        /// Raw birthday text, kept apart from the DateTime behind Birthday; no member here keeps
        /// the two in step, and Clone copies each one separately.
        /// </summary>
        public string BirthdayString = null;
        /// <summary>
        /// Starts at DateTime.MinValue (year 1), which ToString treats as having no birthday.
        /// </summary>
        private DateTime _birthday = DateTime.MinValue;

        /// <summary>
        /// Gives most string properties an empty value and every list an empty instance, so the
        /// first-entry properties, CloneList targets and ToString work on a fresh item.
        /// ThumbNailPath, Photo, PhotoDecode, BloodType and TwophoneMode are left null.
        /// </summary>
        public PhonebookItem()
        {
            this.FirstName = string.Empty;
            this.LastName = string.Empty;
            this.MiddleName = string.Empty;
            this.SuffixName = string.Empty;
            this.DisplayName = string.Empty;
            this.TitleName = string.Empty;
            this.ReadingFirstName = string.Empty;
            this.ReadingLastName = string.Empty;
            this.ReadingMiddleName = string.Empty;
            this.FilterName = string.Empty;
            this.OfficeLocation = string.Empty;
            this.GovermentID = string.Empty;
            this.CustomerID = string.Empty;
            this.Account = string.Empty;
            this.Spouse = string.Empty;
            this.Children = string.Empty;
            this.AssistantName = string.Empty;
            this.AsisstantNumber = string.Empty;
            this.Manager = string.Empty;
            this.Hobby = string.Empty;
            this.Photo_Type = string.Empty;
            this.SyncAccountName = string.Empty;
            this.TelNum = new List<TelNumbers>();
            this.Email = new List<NormalData>();
            this.Url = new List<NormalData>();
            this.Address = new List<Addresses>();
            this.Messenger = new List<NormalData>();
            this.NickNameList = new List<NormalData>();
            this.MemoList = new List<NormalData>();
            this.CompanyList = new List<Organization>();
            this.EventList = new List<EventDay>();
            this.RelationList = new List<NormalData>();
            this.Anniversarys = new List<EventDay>();
            this.Groups = new List<PhoneBookGroupItem>();
            this.BirthdayYear = true;
            this.Favorite = false;
        }

        #region public method
        /// <summary>
        /// PhonebookItem 에 대한 string 을 리턴 한다.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Joins names, list entries and work fields with no separators, writes the result to
            // the console, and returns it. With FirstName "Ann", LastName "Lee" and everything
            // else at constructor defaults, every other append adds nothing and the result is
            // "AnnLee".
            StringBuilder tostring = new StringBuilder(this.FirstName);
            tostring.Append(this.ReadingFirstName);
            tostring.Append(this.ReadingLastName);
            tostring.Append(this.ReadingMiddleName);
            tostring.Append(this.MiddleName);
            tostring.Append(this.LastName);
            // The photoEx marker is added only when a thumbnail path is set and is not the fixed
            // default contact image path.
            if (this.ThumbNailPath != null && this.ThumbNailPath.Equals("pack://application:,,,/Kies.Theme;Component/Images/Contact/contact_default_image.png") == false)
            {
                tostring.Append("photoEx: true");
            }
            tostring.Append(this.TitleName);

            // Each entry adds its own ToString in list order. NickNameList, MemoList and
            // CompanyList are not walked here: they contribute only through NickName, Memo,
            // CompanyName and JobTitle below, so only their first entries count.
            this.TelNum.ForEach(delegate(TelNumbers item) { tostring.Append(item.ToString()); });
            this.Email.ForEach(delegate(NormalData item) { tostring.Append(item.ToString()); });
            this.Address.ForEach(delegate(Addresses item) { tostring.Append(item.ToString()); });
            this.Url.ForEach(delegate(NormalData item) { tostring.Append(item.ToString()); });
            this.Messenger.ForEach(delegate(NormalData item) { tostring.Append(item.ToString()); });
            this.EventList.ForEach(delegate(EventDay item) { tostring.Append(item.ToString()); });
            this.Anniversarys.ForEach(delegate(EventDay item) { tostring.Append(item.ToString()); });
            this.RelationList.ForEach(delegate(NormalData item) { tostring.Append(item.ToString()); });

            tostring.Append(this.CompanyName);
            tostring.Append(this.JobTitle);
            tostring.Append(this.Hobby);
            tostring.Append(this.Memo);
            // Year 1 means Birthday still holds the DateTime.MinValue default, so no date is
            // appended; otherwise the date is formatted in the current culture's short date
            // pattern.
            if (this.Birthday.Year != 1) tostring.Append(this.Birthday.ToShortDateString());
            tostring.Append(this.NickName);
            tostring.Append(this.NickName);
            System.Console.WriteLine("******[{0}]*******", tostring.ToString());
            return tostring.ToString();
        }

        /// <summary>
        /// 주어진 PhonebookItem 객체를 복사하여 반환한다.
        /// 그룹 복사, 이미 로딩된 그룹이 데이터 모델에 있을 경우 그룹을 복사하지 않고 참조한다.
        /// </summary>
        /// <returns>PhonebookItem</returns>
        public object Clone()
        {
            // Clone() keeps group membership by passing true, so the copy holds the same group
            // objects as the source.
            return Clone(true);
        }
        
        /// <summary>
        /// 주어진 PhonebookItem 객체를 복사하여 반환한다.
        /// 관계된 그룹도 복사한다.
        /// 그룹을 복사하지 않고 단순히 참조여부를 판단하기 위해 외부에서 호출할 경우 이 메서드를 사용할 필요가 없으며
        /// DiffState 를 비교함으로서 목적을 달성할 수 있다.  
        /// </summary>
        /// <param name="copyGroupsReferences">true 일 경우 이 Phonebook 과 관련된 그룹을 단순 참조할 수 있는 그룹만 복사한다.</param>
        /// <returns></returns>
        public object Clone(bool copyGroupsReferences)
        {
            // Scalar values are assigned directly and list entries go through each element's own
            // Clone, so editing a number or address on the copy does not touch the source.
            // LastModificationTime and the obsolete JoBTitle and JoBPart are not assigned, so the
            // copy keeps their defaults.
            PhonebookItem clone = new PhonebookItem();

            clone.RecordID = this.RecordID;
            clone.FilterName = this.FilterName;
            clone.FirstName = this.FirstName;
            clone.LastName = this.LastName;
            clone.Action_Code = this.Action_Code;
            clone.DisplayName = this.DisplayName;

            clone.ReadingFirstName = this.ReadingFirstName;
            clone.ReadingLastName = this.ReadingLastName;
            clone.ReadingMiddleName = this.ReadingMiddleName;
            clone.TitleName = this.TitleName;
            clone.SuffixName = this.SuffixName;
            clone.MiddleName = this.MiddleName;

            clone.OfficeLocation = this.OfficeLocation;
            clone.Favorite = this.Favorite;
            clone.BirthdayString = this.BirthdayString;
            clone.Birthday = this.Birthday; ;
            clone.BirthdayType = this.BirthdayType;
            clone.BirthdayYear = this.BirthdayYear;

            // Anniversaries are cloned entry by entry here, and the other lists through CloneList
            // below. Each result is cast with "as", so an element whose Clone returns another type
            // is added as null.
            foreach (EventDay e in this.Anniversarys)
            {
                clone.Anniversarys.Add(e.Clone() as EventDay);
            }

            clone.BloodType = this.BloodType;
            clone.Hobby = this.Hobby;
            clone.GovermentID = this.GovermentID;
            clone.CustomerID = this.CustomerID;
            clone.Account = this.Account;
            clone.Spouse = this.Spouse;
            clone.Children = this.Children;
            clone.AssistantName = this.AssistantName;
            clone.AsisstantNumber = this.AsisstantNumber;
            clone.Manager = this.Manager;
            clone.VoiceRecognition = this.VoiceRecognition;
            clone.TwophoneMode = this.TwophoneMode;

            clone.ThumbNailPath = this.ThumbNailPath;
            clone.Photo_Type = this.Photo_Type;
            clone.Photo = this.Photo;
            clone.PhotoDecode = this.PhotoDecode;

            // Carrying bItemChanged over means the copy reports the same change state as its
            // source.
            clone.bItemChanged = this.bItemChanged;

            // Groups
            if (this.Groups != null)
            {
                // This replaces the clone's constructor-made list with a new empty one. When
                // copyGroupsReferences is false the copy ends up with no groups; when the source's
                // Groups is null, the copy keeps its own empty list.
                clone.Groups = new List<PhoneBookGroupItem>();
                if (copyGroupsReferences)
                {
                    // Adds the same PhoneBookGroupItem instances rather than copies, so a change
                    // made through one item's group object shows through the other.
                    this.Groups.ForEach(group => clone.Groups.Add(group));
                }
            }

            // The clone's lists start empty from the constructor, so appending here gives the copy
            // the same count and order as the source.
            CloneList(this.TelNum, clone.TelNum);
            CloneList(this.Email, clone.Email);
            CloneList(this.Address, clone.Address);
            CloneList(this.Url, clone.Url);
            CloneList(this.MemoList, clone.MemoList);
            CloneList(this.NickNameList, clone.NickNameList);
            CloneList(this.CompanyList, clone.CompanyList);
            CloneList(this.Messenger, clone.Messenger);
            CloneList(this.EventList, clone.EventList);
            CloneList(this.RelationList, clone.RelationList);

            clone.SyncAccountName = this.SyncAccountName;
            return clone; 
        }

        /// <summary>
        /// Appends a clone of every src entry to dst without clearing dst first. A null src list or
        /// a null entry throws, because ForEach or Clone is called on it, and an entry whose Clone
        /// returns something other than T is added as null.
        /// </summary>
        public void CloneList<T>(List<T> src, List<T> dst) where T:class, ICloneable
        {
            src.ForEach(item => dst.Add(item.Clone() as T));
        }
        #endregion

        #region Properties

        public int RecordID { get; set; }
        public string TitleName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SuffixName { get; set; }
        public string DisplayName { get; set; }
        public string ReadingFirstName { get; set; }
        public string ReadingLastName { get; set; }
        public string ReadingMiddleName { get; set; }

        public List<NormalData> NickNameList { get; set; }
        public List<TelNumbers> TelNum { get; set; }
        public List<NormalData> Email { get; set; }
        public List<NormalData> Url { get; set; }
        public List<NormalData> Messenger { get; set; }
        public List<Addresses> Address { get; set; }
        public List<Organization> CompanyList { get; set; }
        public List<NormalData> MemoList { get; set; }
        public List<EventDay> EventList { get; set; }
        public List<NormalData> RelationList { get; set; }
        public string AssistantName { get; set; }
        public string AsisstantNumber { get; set; }
        public string Manager { get; set; }
        public string GovermentID { get; set; }
        public string CustomerID { get; set; }
        public string Account { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }
        public string BloodType { get; set; }
        public string Hobby { get; set; }
        public string OfficeLocation { get; set; }
        /// <summary>
        /// Plain wrapper over _birthday, where DateTime.MinValue stands for an unset birthday.
        /// </summary>
        public DateTime Birthday
        {
            get
            {
                return _birthday;
            }
            set
            {
                _birthday = value;
            }
        }
        public int BirthdayType { get; set; }
        public bool BirthdayYear { get; set; }
        public bool Favorite { get; set; }

        public List<EventDay> Anniversarys { get; set; }
        /// <summary>
        /// The getter yields the first entry's Value, or empty when there are no nicknames. The
        /// setter adds a new NormalData when the list is empty, so even assigning an empty string
        /// creates an entry.
        /// </summary>
        public string NickName
        {
            get
            {
                if (NickNameList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return NickNameList[0].Value;
                }
            }
            set
            {
                if (NickNameList.Count == 0)
                {
                    NickNameList.Add(new NormalData());
                }
                NickNameList[0].Value = value;
            }
        }

        /// <summary>
        /// CompanyName, Department and JobTitle all read and write CompanyList[0]. Setting
        /// Department on an item with no companies creates one Organization, and CompanyName then
        /// reads that entry's Name as Organization's own constructor left it.
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (CompanyList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return CompanyList[0].Name;
                }
            }
            set
            {
                if (CompanyList.Count == 0)
                {
                    CompanyList.Add(new Organization());
                }
                CompanyList[0].Name = value;
            }
        }

        public string Department
        {
            get
            {
                if (CompanyList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return CompanyList[0].Department;
                }
            }
            set
            {
                if (CompanyList.Count == 0)
                {
                    CompanyList.Add(new Organization());
                }
                CompanyList[0].Department = value;
            }
        }
        public string JobTitle
        {
            get
            {
                if (CompanyList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return CompanyList[0].Position;
                }
            }
            set
            {
                if (CompanyList.Count == 0)
                {
                    CompanyList.Add(new Organization());
                }
                CompanyList[0].Position = value;
            }
        }


        

        /// <summary>
        /// Same first-entry pattern as NickName, over MemoList; ToString reaches memos only through
        /// this property.
        /// </summary>
        public string Memo
        {
            get
            {
                if (MemoList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return MemoList[0].Value;
                }
            }
            set
            {
                if (MemoList.Count == 0)
                {
                    MemoList.Add(new NormalData());
                }
                MemoList[0].Value = value;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when there are no anniversaries. Anniversary and
        /// AnniversaryType share Anniversarys[0], so setting either one first creates the entry
        /// that the other then reads.
        /// </summary>
        public DateTime Anniversary
        {
            get
            {
                if (Anniversarys.Count == 0)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return Anniversarys[0].Date;
                }
            }
            set
            {
                if (Anniversarys.Count == 0)
                {
                    Anniversarys.Add(new EventDay());
                }
                Anniversarys[0].Date = value;
            }
        }
        /// <summary>
        /// Returns 0 with no entries; the setter creates an EventDay first, just as the Anniversary
        /// setter does.
        /// </summary>
        public int AnniversaryType
        {
            get
            {
                if (Anniversarys.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return Anniversarys[0].DateType;
                }
            }
            set
            {
                if (Anniversarys.Count == 0)
                {
                    Anniversarys.Add(new EventDay());
                }
                Anniversarys[0].DateType = value;
            }
        }
        /// <summary>
        /// The constructor sets this to an empty string, not to one of the named values below.
        /// </summary>
        public string Photo_Type { get; set; }
        public const string Photo_None = "NONE";
        public const string Photo_Image = "IMAGE_PHOTO";
        public const string Photo_Icon = "IMAGE_ICON";

        /// <summary>
        /// xxx.jpg 등의 경로
        /// </summary>
        public string ThumbNailPath { get; set; }

        /// <summary>
        /// 실제 데이터 (Base64 인코딩 된 프로피컹된 File Content
        /// 장치에서 추출된 곳에서 읽기, 읽어들인 File Content 를 서버에 저장하기 전 Base64 인코딩 하기
        /// </summary>
        public string Photo { get; set; }

        /// <summary>
        /// 메모리상에 Photo 실제 데이터를 Base64 Decoding 한 것 Binary Array 를 담는다.
        /// </summary>
        public string PhotoDecode { get; set; }

        public long Action_Code { get; set; }		// bit-mask operation

        /// <summary>
        /// Both strings spell the date of DateTime.MinValue, the value Birthday holds until it is
        /// set, in dashed and compact form.
        /// </summary>
        public const string DefaultDateTimeSting = "0001-01-01";
        public const string DefaultDateTimeSting2 = "00010101";

        public const string DefaultValidTelChars = "pPwW+*#";
        public bool VoiceRecognition { get; set; }
        public string TwophoneMode { get; set; }

        /// <summary>
        /// D2D Phonebook Item 생성 시 각 필드별 단말에서 추출된 마지막 수정 일시를 Xml 파일에 남기면
        /// 이 미디어가 다른 Kies 호환 단말로 이식될 때 각 필드별 데이터 수정 시간 차이를 판독할 수 있다.
        /// 12.17 개발기에서 사용하지 않는 기능이다.
        /// </summary>
        [XmlIgnore]
        public DateTime LastModificationTime { get; set; }

        /// <summary>
        /// 17.02.0x, 기존 PhonbookItem 에서 이동됨
        /// </summary>
        public string SyncAccountName { get; set; }
        /// <summary>
        /// Not written to XML, so a deserialized item carries only the empty list its constructor
        /// made.
        /// </summary>
        [XmlIgnore]             
        public List<PhoneBookGroupItem> Groups { get; set; }
        [Obsolete("for SBP 0.95 only")]
        public string JoBTitle { get; set; }
        [Obsolete("for SBP 0.95 only")]
        public string JoBPart { get; set; }
        /// <summary>
        /// 본 전화번호부의 변경 여부 판독하는 방식을 추가한다. 
        /// </summary>
        [XmlIgnore]
        public bool bItemChanged { get; set; }

        //NameFilter 용 문자열
        public string FilterName { get; set; }

        public bool IsLockGroupMember
        {
            get
            {
                // True when at least one group has IsLock set. An empty list gives false, and a
                // null Groups throws here.
                return Groups.Find(group => group.IsLock) != null;
            }
        }
        #endregion

      

        #region method
        /// <summary>
        /// 단말 디바이스 연락처 -> 중립화된 연락처 구조로 데이터 채우기 
        /// </summary>
        /// <param name="item"></param>
        public void MakeDevPhoneBookItemList(Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem item)
        {
            // Runs the full overload with an empty targetMarket.
            this.MakeDevPhoneBookItemList(item, "");
        }
        /// <summary>
        /// 단말 디바이스 연락처 -> 중립화된 연락처 구조로 데이터 채우기 
        /// </summary>
        /// <param name="item"></param>
        public void MakeDevPhoneBookItemList(Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem item, string targetMarket)
        {
            // Only these three name fields are cleared before the properties are applied; other
            // fields keep whatever they held before this call unless SetFields overwrites them.
            this.FirstName = String.Empty;
            this.LastName = String.Empty;
            this.DisplayName = String.Empty;

            foreach (IProperty property in item.PropertyList)
            {
                // A property whose Value is not a string becomes null through "as" and is skipped
                // along with empty strings, so SetFields only ever receives non-empty text.
                string val = property.Value as string;
                if (string.IsNullOrEmpty(val) == false)
                {
                    PhonebookItem pbItem = this;
                    PhonebookParseHelper.SetFields(pbItem, property.Name, val, targetMarket);
                }
            }           
        }

        /// <summary>
        /// SIM 연락처를 중립화된 연락처 구조로 채운다.
        /// </summary>
        /// <param name="item"></param>
        public void MakeDevSIMPhoneBookItemList(Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem item)
        {
            // Unlike the device overload, this one clears no name fields first and passes no
            // target market to the SIM parser.
            foreach (IProperty property in item.PropertyList)
            {
                string val = property.Value as string;
                // 연락처 이름 필드에 대한 인코딩 문제는 MOMScenario 쪽으로 이관됨 
                if (string.IsNullOrEmpty(val) == false)
                {
                    PhonebookItem pbItem = this;
                    PhonebookParseHelper.SetSIMFields(pbItem, property.Name, val);
                }
            }
        }

        #region comparison

        /// <summary>
        /// iPhone의 전화번호부 Filter에 "Include Name only~"
        /// Name, Tel, Email을 비교 한다.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="checkName"></param>
        /// <param name="checkTel"></param>
        /// <param name="checkEmail"></param>
        /// <returns></returns>
        public int Compare(
               PhonebookItem target,
               bool checkName,
               bool checkTel,
               bool checkEmail,
               bool checkMessanger)
        {
            // Returns -1 when target is null, 1 when the two items differ, and 0 when they are
            // treated as the same contact.
            if (target == null)
            {
                return -1;
            }
            PhonebookItem src = this;

            string srcVal = string.Empty;
            string dstVal = string.Empty;

            if (checkName)
            {
                srcVal = PhonebookItemHelper.ComposeDisplayNameFromName(src);
                dstVal = PhonebookItemHelper.ComposeDisplayNameFromName(target);
                // Taken together, these tests return 1 whenever the two composed display names are
                // not equal; two empty names pass.
                if (srcVal.Length != dstVal.Length ||
                    (srcVal.Length > 0 && dstVal.Length > 0 && srcVal != dstVal))
                {
                    return 1;
                }
            }
            bool same_tel = false;
            bool same_email = false;
            bool same_messanger = false;
            // Starts true and is cleared only when checkTel is on and neither item has a number.
            // The e-mail and messenger flags start true and are cleared by IsSameNormalData only
            // when both of those lists are empty.
            bool two_keyData_all_null = true;   // tel01, nickname01 이 모두 비었는가
            bool keyDataExist_email = true;     // email01 필드가 존재하는가
            bool keyDataExist_messanger = true; // messanger01 필드가 존재하는가
            if (checkTel)
            {
                if (src.TelNum.Count == 0 && target.TelNum.Count == 0)
                {
                    same_tel = false;
                    two_keyData_all_null = false;
                }
                else if (src.TelNum.Count == 0 || target.TelNum.Count == 0)
                {
                    same_tel = false;
                }
                else
                {
                    // Only the first number of each side is compared, after removing spaces and
                    // dashes, so "010-1234 5678" and "01012345678" count as the same number.
                    srcVal = src.TelNum[0].Value.Replace(" ", "").Replace("-", "");
                    dstVal = target.TelNum[0].Value.Replace(" ", "").Replace("-", "");
                    if (srcVal == dstVal)
                    {
                        same_tel = true;
                    }
                }

            }
            if (checkEmail)
            {
                same_email = IsSameNormalData(src.Email, target.Email, ref keyDataExist_email);
            }
            if (checkMessanger)
            {
                same_messanger = IsSameNormalData(src.Messenger, target.Messenger, ref keyDataExist_messanger);
            }

            // Returns 0 when phone, e-mail and messenger were all checked and both items lack all
            // three. Because each flag starts true, this early return needs all three checks
            // switched on.
            if (two_keyData_all_null == false && keyDataExist_email == false && keyDataExist_messanger == false)
            {
                return 0;
            }

            // Otherwise a single matching key field out of those checked is enough for 0. For
            // example, two items with different first numbers but equal first e-mails compare as
            // the same.
            if (same_tel == false && same_email == false && same_messanger == false) // "OR"
            {
                return 1;
            }
            else     
            {
                return 0;
            }
        }

        /// <summary>
        /// Both lists empty gives false and clears keyDataExist; exactly one empty list gives
        /// false. Otherwise the first Values are compared with null or empty read as empty, so a
        /// null Value on one side and "" on the other count as the same.
        /// </summary>
        private bool IsSameNormalData(List<NormalData> src, List<NormalData> dst, ref bool keyDataExist)
        {
            bool same = false;
            string srcVal = string.Empty;
            string dstVal = string.Empty;
            if (src.Count == 0 && dst.Count == 0)
            {
                same = false;
                keyDataExist = false;
            }
            else if (src.Count == 0 || dst.Count == 0)
            {
                same = false;
            }
            else
            {
                // NullReference Exception 원인...
                if (!string.IsNullOrEmpty(src[0].Value))
                {
                    srcVal = src[0].Value;
                }
                if (!string.IsNullOrEmpty(dst[0].Value))
                {
                    dstVal = dst[0].Value;
                }
                if (srcVal == dstVal)
                {
                    same = true;
                }
            }
            return same;
        }

        /// <summary>
        /// SBP - iPhone의 전화번호부 Filter "none"
        /// Name(first, last)Field만 비교하도록 한다.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="checkName"></param>
        /// <param name="profile"></param>
        /// <returns></returns>
        public int Compare(
            PhonebookItem target,
            bool checkName,
            PhonebookProfile profile)
        {
            // Same name rule as the other overload, but built from first and last names through
            // the profile. With checkName false it always returns 0 for a non-null target.
            if (target == null)
            {
                return -1;
            }
            PhonebookItem src = this;

            string srcVal = string.Empty;
            string dstVal = string.Empty;

            if (checkName)
            {              
                srcVal = PhonebookItemHelper.ComposeFirstAndLastName(src, profile);
                dstVal = PhonebookItemHelper.ComposeFirstAndLastName(target, profile);
                if (srcVal.Length != dstVal.Length ||
                    (srcVal.Length > 0 && dstVal.Length > 0 && srcVal != dstVal))
                {
                    return 1;
                }
            }

            return 0;
        }        
        #endregion
       
        /// <summary>
        /// 시스템에 저장된 전화번호부의 단축번화 데이터를 체크해서 중복되는 값을 -1로 설정한다.
        /// </summary>
        /// <param name="dataList"></param>
        public void WeedOutShortcutData(PhonebookItems dataList)
        {
            // Picks this item's numbers that carry a shortcut other than -1 when any item in
            // dataList already has a number with the same shortcut. The query is lazy and is
            // evaluated by the loop below. If this item is itself in dataList, every one of its
            // shortcuts matches itself and is cleared.
            IEnumerable<TelNumbers> telNumbers =
                from dstTelNums in TelNum                
                where dstTelNums.TelShortCut != -1                
                where dataList.Find(delegate(PhonebookItem srcItem)
                {
                    return srcItem.TelNum.Find(srcTelnum => srcTelnum.TelShortCut == dstTelNums.TelShortCut) != null;
                }
                                ) != null
                select dstTelNums;

            // For example, a shortcut of 3 that another stored contact also uses becomes -1, while
            // a shortcut of 5 that nobody else uses is kept.
            foreach (TelNumbers tel in telNumbers)
                tel.TelShortCut = -1;
        }

        /// <summary>
        /// 012.11.26. PBAPv1.2 송수신 시 필드 카운트 제한에 초과를 피하기 위해 잘라내는 작업.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="limit"></param>
        public static void RemoveExessedItems<T>(List<T> list, int limit) where T : IPhonoebookElement
        {
            // Keeps the first limit entries. With 12 entries and limit 10, left is 2 and
            // RemoveRange(10, 2) drops the last two; a count at or below the limit leaves the list
            // alone, and a limit of 0 empties it.
            int left = list.Count - limit;
            if (left > 0)
            {
                list.RemoveRange(limit, left); 
            }
        }

        public void RemoveExcessTelNumbers()
        {
            // Uses the 14-number cap; the int overload below lets callers pick another limit.
            this.RemoveExcessTelNumbers(MAX_PHONENUMBER_CNT);
        }

        /// <summary>
        /// 012.11.26.limit 개수를 초과하는 필드를 잘라낸다.
        /// </summary>
        /// <param name="limit"></param>
        public void RemoveExcessTelNumbers(int limit)
        {
            RemoveExessedItems(TelNum, limit); 
        }

        public void RemoveExcessEmails()
        {
            this.RemoveExcessEmails(MAX_EMAIL_CNT); 
        }

        /// <summary>
        /// 012.11.26. limit 개수를 초과하는 필드를 잘라낸다.
        /// </summary>
        /// <param name="limit"></param>
        public void RemoveExcessEmails(int limit)
        {
            RemoveExessedItems(Email, limit); 
        }

        public void RemoveExcessUrls()
        {
            this.RemoveExcessUrls(MAX_URL_CNT); 
        }

        /// <summary>
        /// From here on, each limit overload is private (addresses: internal), so outside callers
        /// can only apply the fixed caps to URLs, addresses, messengers, nicknames, memos,
        /// companies, anniversaries, events and relations.
        /// </summary>
        private void RemoveExcessUrls(int limit)
        {
            RemoveExessedItems(Url, limit); 
        }

      

        public void RemoveExcessAddresses()
        {   
            this.RemoveExcessAddresses(MAX_ADDRESS_CNT); 
        }

        internal void RemoveExcessAddresses(int limit)
        {
            RemoveExessedItems(Address, limit); 
        }

        public void RemoveExcessMessengers()
        {
            this.RemoveExcessMessengers(MAX_IM_CNT); 
        }

        private void RemoveExcessMessengers(int limit)
        {
            RemoveExessedItems(Messenger, limit); 
        }

        public void RemoveExcessNickNames()
        {
            this.RemoveExcessNickNames(MAX_NICKNAME_CNT); 
        }

        private void RemoveExcessNickNames(int limit)
        {
            RemoveExessedItems(NickNameList, limit); 
        }

        public void RemoveExcessMemos()
        {
            this.RemoveExcessMemos(MAX_MEMO_CNT); 
        }

        private void RemoveExcessMemos(int limit)
        {
            RemoveExessedItems(MemoList, limit); 
        }

        public void RemoveExcessCompanies()
        {
            this.RemoveExcessCompanies(MAX_COMPANY_CNT); 
        }

        private void RemoveExcessCompanies(int limit)
        {
            RemoveExessedItems(CompanyList, limit); 
        }

        public void RemoveExcessAnniversaries()
        {
            this.RemoveExcessAnniversaries(MAX_ANNIVERSARY_CNT); 
        }

        private void RemoveExcessAnniversaries(int limit)
        {
            RemoveExessedItems(Anniversarys, limit); 
        }


        public void RemoveExcessEvents()
        {
            this.RemoveExcessEvents(MAX_EVENT_CNT); 
        }

        private void RemoveExcessEvents(int limit)
        {
            RemoveExessedItems(EventList, limit); 
        }

        public void RemoveExcessRelations()
        {
            this.RemoveExcessRelations(MAX_RELATION_CNT); 
        }

        private void RemoveExcessRelations(int limit)
        {
            RemoveExessedItems(RelationList, limit); 
        }

        public void DeleteEmptyData()
        {
            // Each list is scanned into a temporary list before its entries are removed, because
            // removing from a List while foreach walks it throws InvalidOperationException. Null
            // lists are skipped.
            if (this.TelNum != null)
            {
                if (this.TelNum.Count > 0)
                {
                    List<TelNumbers> tmpList = new List<TelNumbers>();
                    foreach (TelNumbers data in TelNum)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (TelNumbers data in tmpList)
                    {
                        this.TelNum.Remove(data);
                    }
                }
            }

            if (this.Email != null)
            {
                if (this.Email.Count > 0)
                {
                    List<NormalData> tmpList = new List<NormalData>();
                    foreach (NormalData data in Email)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (NormalData data in tmpList)
                    {
                        this.Email.Remove(data);
                    }
                }
            }
            // Dropping empty organizations moves CompanyName, Department and JobTitle onto the
            // next remaining company, or to empty strings when none is left.
            if (this.CompanyList != null)
            {
                if (this.CompanyList.Count > 0)
                {
                    List<Organization> tmpList = new List<Organization>();
                    foreach (Organization data in CompanyList)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (Organization data in tmpList)
                    {
                        this.CompanyList.Remove(data);
                    }
                }
            }
            if (this.Address != null)
            {
                if (this.Address.Count > 0)
                {
                    List<Addresses> tmpList = new List<Addresses>();
                    foreach (Addresses data in this.Address)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (Addresses data in tmpList)
                    {
                        this.Address.Remove(data);
                    }
                }
            }
            if (this.MemoList != null)
            {
                if (this.MemoList.Count > 0)
                {
                    List<NormalData> tmpList = new List<NormalData>();
                    foreach (NormalData data in MemoList)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (NormalData data in tmpList)
                    {
                        this.MemoList.Remove(data);
                    }
                }
            }
            if (this.Messenger != null)
            {
                if (this.Messenger.Count > 0)
                {
                    List<NormalData> tmpList = new List<NormalData>();
                    foreach (NormalData data in Messenger)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (NormalData data in tmpList)
                    {
                        this.Messenger.Remove(data);
                    }
                }
            }
            if (this.NickNameList != null)
            {
                if (this.NickNameList.Count > 0)
                {
                    List<NormalData> tmpList = new List<NormalData>();
                    foreach (NormalData data in NickNameList)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (NormalData data in tmpList)
                    {
                        this.NickNameList.Remove(data);
                    }
                }
            }
            if (this.Url != null)
            {
                if (this.Url.Count > 0)
                {
                    List<NormalData> tmpList = new List<NormalData>();
                    foreach (NormalData data in Url)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (NormalData data in tmpList)
                    {
                        this.Url.Remove(data);
                    }
                }
            }
            // Removing an empty first anniversary moves Anniversary and AnniversaryType onto the
            // next entry, or to DateTime.MinValue and 0 when none is left.
            if (this.Anniversarys != null)
            {
                if (this.Anniversarys.Count > 0)
                {
                    List<EventDay> tmpList = new List<EventDay>();
                    foreach (EventDay data in Anniversarys)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (EventDay data in tmpList)
                    {
                        this.Anniversarys.Remove(data);
                    }
                }
            }
            if (this.EventList != null)
            {
                if (this.EventList.Count > 0)
                {
                    List<EventDay> tmpList = new List<EventDay>();
                    foreach (EventDay data in EventList)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (EventDay data in tmpList)
                    {
                        this.EventList.Remove(data);
                    }
                }
            }
            if (this.RelationList != null)
            {
                if (this.RelationList.Count > 0)
                {
                    List<NormalData> tmpList = new List<NormalData>();
                    foreach (NormalData data in RelationList)
                    {
                        if (data.IsEmpty)
                        {
                            tmpList.Add(data);
                        }
                    }
                    foreach (NormalData data in tmpList)
                    {
                        this.RelationList.Remove(data);
                    }
                }
            }
        }
        #endregion

        #region "Override"
        public override bool Equals(object obj)
        {
            bool bResult = false;
            // A null obj fails this type test, so null returns false.
            if (obj is PhonebookItem == false)
                return false;
            PhonebookItem target = obj as PhonebookItem;
            // Compares RecordID, the name fields, SyncAccountName and only the first phone
            // number's Value; display name, e-mails and every other field are ignored. An item
            // with no numbers equals one whose TelNum is empty or null, and items with numbers
            // ["1", "2"] and ["1"] are equal.
            if (this.RecordID == target.RecordID
                && this.FirstName == target.FirstName
                && this.LastName == target.LastName
                && this.MiddleName == target.MiddleName
                && this.SuffixName == target.SuffixName
                && this.SuffixName == target.SuffixName
                && this.TitleName == target.TitleName
                && this.ReadingFirstName == target.ReadingFirstName
                && this.ReadingLastName == target.ReadingLastName
                && this.ReadingMiddleName == target.ReadingMiddleName
                && ((this.TelNum.Count == 0 && target.TelNum == null) ||
                    (this.TelNum != null && target.TelNum != null && this.TelNum.Count == 0 && target.TelNum.Count == 0) ||
                   (this.TelNum != null && this.TelNum.Count > 0 && target.TelNum != null && target.TelNum.Count > 0 && this.TelNum[0].Value == target.TelNum[0].Value))
                && this.SyncAccountName == target.SyncAccountName)
            {
                bResult = true;
            }
            return bResult;
        }

        #endregion
    }
    #endregion
}
