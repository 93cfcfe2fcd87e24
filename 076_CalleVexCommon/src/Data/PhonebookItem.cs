/*
 * Holds one phonebook contact as scalar name and personal fields plus fixed-size arrays of phone
 * numbers, e-mails, URLs, addresses, messenger IDs, nicknames, memos and organizations, and
 * converts it to and from other forms. The constructor fills every array slot with an empty
 * object, and the slot-0 shortcut properties, the counters and the lookups all depend on that.
 * IDataItem property lists come in through the two Make... methods, which map named string
 * properties onto fields and then set KeyNumber. GetDataDictionary flattens the contact into named
 * strings, which GetDataDiff and GetMergeItemSource2Target compare key by key. Other members build
 * a numeric keypad search code, deep-copy the item, compare two items and check typed input.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;



namespace CalleVex.Common.Data
{
    /// <summary>
    /// 전화부 신호 기본 단위 class.
    /// </summary>
	[Serializable]
    public class PhonebookItem : ICloneable
    {
        #region Internal Consts

        /// <summary>
        /// These constants fix the length of each array built in the constructor. The importer's
        /// numbered field names stay inside them: TEL_NUM_0 through TEL_NUM_13 fill all 14 phone
        /// slots, and the other lists use suffixes 0 through 9 for their 10 slots.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_PHONENUMBER_CNT = 14;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_EMAIL_CNT = 10;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_URL_CNT = 10;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_ADDRESS_CNT = 10;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_IM_CNT = 10;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_NICKNAME_CNT = 10;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_COMPANY_CNT = 10;
        [System.Xml.Serialization.XmlIgnore]
        public const int MAX_MEMO_CNT = 10;

        #endregion

        #region Constructor & Methods

        /// <summary>
        /// Builds an empty contact. Most string fields start as string.Empty, and every array slot
        /// holds a new empty object, so code that reads slot 0 or walks the arrays never meets a
        /// null slot on a freshly built item.
        /// </summary>
        public PhonebookItem()
        {
            int i = 0;
            // Only the strings listed here start empty. Others, such as BloodType, Photo,
            // Photo_Type, ThumbNailPath, TwophoneMode, KeyEmail and PhotoDecode, start as null,
            // which is why readers elsewhere test them with string.IsNullOrEmpty.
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
            this.GroupName = string.Empty;

            this.KeyNumber = string.Empty;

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
            this.SyncAccountName = string.Empty;

            // Array lengths come from the MAX_..._CNT constants: 14 phone slots and 10 slots for
            // each other list. The Email length checks in GetDataDictionary and the index cases in
            // the importers assume these sizes.
            TelNum = new TelNumbers[MAX_PHONENUMBER_CNT];
            Email = new NormalData[MAX_EMAIL_CNT];
            Url = new NormalData[MAX_URL_CNT];
            Address = new Addresses[MAX_ADDRESS_CNT];
            Messenger = new NormalData[MAX_IM_CNT];
            NickNameList = new NormalData[MAX_NICKNAME_CNT];
            MemoList = new NormalData[MAX_MEMO_CNT];

            CompanyList = new Organization[MAX_COMPANY_CNT];

            // Every slot is filled because NickName, Memo, CompanyName, Department and JobTitle
            // read and write slot 0 directly. GetNumCount, GetEmailCount, GetUrlCount,
            // GetCompanyCount, GetPhoneNumber and GetAddressesInfo also dereference each slot
            // without a null check.
            for (i = 0; i < TelNum.Length; i++)
            {
                TelNum[i] = new TelNumbers();
            }
            for (i = 0; i < Email.Length; i++)
            {
                Email[i] = new NormalData();
            }
            for (i = 0; i < Url.Length; i++)
            {
                Url[i] = new NormalData();
            }
            for (i = 0; i < Address.Length; i++)
            {
                Address[i] = new Addresses();
            }
            for (i = 0; i < Messenger.Length; i++)
            {
                Messenger[i] = new NormalData();
            }
            for (i = 0; i < NickNameList.Length; i++)
            {
                NickNameList[i] = new NormalData();
            }
            for (i = 0; i < MemoList.Length; i++)
            {
                MemoList[i] = new NormalData();
            }

            for (i = 0; i < CompanyList.Length; i++)
            {
                CompanyList[i] = new Organization();
            }
        }

        /// <summary>
        /// Joins values with no separators and skips empty ones. The order is: first, middle and
        /// last name; phone slots 0 to 2; e-mail slots 0 and 1; seven parts of the first address;
        /// the first URL; company, job title, hobby and memo. For example, FirstName "Jin",
        /// LastName "Park" and TelNum[0] "0101234", with everything else empty, give
        /// "JinPark0101234".
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder(this.FirstName);
            if (string.IsNullOrEmpty(this.MiddleName) == false)
            {
                b.Append(this.MiddleName);
            }
            if (string.IsNullOrEmpty(this.LastName) == false)
            {
                b.Append(this.LastName);
            }
            // Only phone slots 0, 1 and 2 are read by index. A number stored in slot 3 or later
            // never appears in this string, even when the first three slots are empty.
            if (string.IsNullOrEmpty(this.TelNum[0].TelNum) == false)
            {
                b.Append(this.TelNum[0].TelNum);
            }
            if (string.IsNullOrEmpty(this.TelNum[1].TelNum) == false)
            {
                b.Append(this.TelNum[1].TelNum);
            }
            if (string.IsNullOrEmpty(this.TelNum[2].TelNum) == false)
            {
                b.Append(this.TelNum[2].TelNum);
            }
            // Only e-mail slots 0 and 1 are appended. The remaining eight slots do not take part.
            for (int i = 0; i < 2; i++)
            {
                if (string.IsNullOrEmpty(this.Email[i].Value) == false)
                {
                    b.Append(this.Email[i].Value);
                }
            }
            // Address parts come only from Address[0], in the order country, locality, extended
            // address, PO box, postal code, region, street. Other address slots are ignored.
            if (string.IsNullOrEmpty(this.Address[0].AddrCountry) == false)
            {
                b.Append(this.Address[0].AddrCountry);
            }
            if (string.IsNullOrEmpty(this.Address[0].AddrLocality) == false)
            {
                b.Append(this.Address[0].AddrLocality);
            }
            if (string.IsNullOrEmpty(this.Address[0].AddrExt) == false)
            {
                b.Append(this.Address[0].AddrExt);
            }
            if (string.IsNullOrEmpty(this.Address[0].AddrPobox) == false)
            {
                b.Append(this.Address[0].AddrPobox);
            }
            if (string.IsNullOrEmpty(this.Address[0].AddrPostalCode) == false)
            {
                b.Append(this.Address[0].AddrPostalCode);
            }
            if (string.IsNullOrEmpty(this.Address[0].AddrRegion) == false)
            {
                b.Append(this.Address[0].AddrRegion);
            }
            if (string.IsNullOrEmpty(this.Address[0].AddrStreet) == false)
            {
                b.Append(this.Address[0].AddrStreet);
            }
            // This tests the slot object, not its text. StringBuilder.Append with a null string
            // appends nothing, so an empty first URL adds no characters.
            if (this.Url[0] != null)
            {
                b.Append(this.Url[0].Value);
            }
            if (string.IsNullOrEmpty(this.CompanyName) == false)
            {
                b.Append(this.CompanyName);
            }
            if (string.IsNullOrEmpty(this.JobTitle) == false)
            {
                b.Append(this.JobTitle);
            }
            if (string.IsNullOrEmpty(this.Hobby) == false)
            {
                b.Append(this.Hobby);
            }
            if (string.IsNullOrEmpty(this.Memo) == false)
            {
                b.Append(this.Memo);
            }

            // Each call prints the built string to the console between asterisks before returning
            // it.
            System.Console.WriteLine("******[{0}]*******", b.ToString()); 
            return b.ToString();
        }

        /// <summary>
        /// Builds a new item through the constructor, copies the scalar fields, and deep-copies
        /// Groups and the array slots through each element's own Clone. Order matters: the
        /// NickName, CompanyName, Department, JobTitle and Memo assignments write into slot 0 of
        /// the new item's fresh arrays. The array loops below then replace those slot objects with
        /// clones of this item's slots, so slot 0 in the copy ends up as a full clone of the source
        /// slot. Properties not assigned here keep the values the constructor gives them.
        /// </summary>
        public object Clone()
        {
            PhonebookItem item = new PhonebookItem();

            item.RecordID = this.RecordID;
            item.itemType = this.itemType;
            item.FilterName = this.FilterName;
            item.IsLockGroupMember = this.IsLockGroupMember;
            item.FirstName = this.FirstName;
            item.LastName = this.LastName;
            item.Action_Code = this.Action_Code;
            item.DisplayName = this.DisplayName;
            item.NickName = this.NickName;
            item.ReadingFirstName = this.ReadingFirstName;
            item.ReadingLastName = this.ReadingLastName;
            item.ReadingMiddleName = this.ReadingMiddleName;
            item.TitleName = this.TitleName;
            item.SuffixName = this.SuffixName;
            item.MiddleName = this.MiddleName;
            item.CompanyName = this.CompanyName;
            item.JobTitle = this.JobTitle;
            item.Department = this.Department;
            item.OfficeLocation = this.OfficeLocation;
            item.Birthday = this.Birthday;
            item.BirthdayType = this.BirthdayType;
            item.Anniversary = this.Anniversary;
            item.AnniversaryType = this.AnniversaryType;
            item.BloodType = this.BloodType;
            item.Hobby = this.Hobby;
            item.Memo = this.Memo;
            item.GovermentID = this.GovermentID;
            item.CustomerID = this.CustomerID;
            item.Account = this.Account;
            item.Spouse = this.Spouse;
            item.Children = this.Children;
            item.AssistantName = this.AssistantName;
            item.AsisstantNumber = this.AsisstantNumber;
            item.Manager = this.Manager;
            item.VoiceRecognition = this.VoiceRecognition;
            item.TwophoneMode = this.TwophoneMode;
            item.ThumbNailPath = this.ThumbNailPath;
            item.Photo_Type = this.Photo_Type;
            item.Photo = this.Photo;
            
            // The copy gets a Groups collection only when the source has one. Each entry is passed
            // through its own Clone before it is added, rather than added as the same reference.
            if (this.Groups != null)
            {
                if (item.Groups == null)
                {
                    item.Groups = new PhoneBookGroupItems();
                }
                foreach (PhoneBookGroupItem groupItem in Groups)
                {
                    item.Groups.Add((groupItem.Clone() as PhoneBookGroupItem));
                }
            }
            item.GroupName = this.GroupName;

            int i = 0, iCount = 0;

            // Every slot is copied by index, so filled entries keep their positions in the clone.
            iCount = GetNumCount();
            for (i = 0; i < TelNum.Length; i++)
            {
                item.TelNum[i] = TelNum[i].Clone() as TelNumbers;
            }
            // KeyNumber in the copy is taken from TelNum[0] only when some slot holds a number.
            // Otherwise the copy keeps the constructor's empty string rather than this item's
            // KeyNumber. The count covers all 14 slots, but the value always comes from slot 0.
            if (iCount > 0)
            {
                item.KeyNumber = TelNum[0].TelNum;
            }

            for (i = 0; i < Email.Length; i++)
            {
                item.Email[i] = Email[i].Clone() as NormalData;
            }

            // Address, MemoList, NickNameList and Messenger slots are checked for null, and a null
            // source slot leaves the copy's fresh empty object in place. TelNum, Email, Url and
            // CompanyList slots are cloned directly, so those loops rely on every source slot
            // being non-null.
            for (i = 0; i < Address.Length; i++)
            {
                if (Address[i] != null)
                    item.Address[i] = Address[i].Clone() as Addresses;
            }

            for (i = 0; i < Url.Length; i++)
            {
                item.Url[i] = Url[i].Clone() as NormalData;
            }

            // MemoList and Messenger loops also stop at once when the whole source array is null.
            // The copy then keeps all of its constructor-built slots.
            for (i = 0; MemoList != null && i < MemoList.Length; i++)
            {
                if (MemoList[i] != null)
                    item.MemoList[i] = MemoList[i].Clone() as NormalData;
            }

            for (i = 0; i < NickNameList.Length; i++)
            {
                if (NickNameList[i] != null)
                    item.NickNameList[i] = NickNameList[i].Clone() as NormalData;
            }

            for (i = 0; i < CompanyList.Length; i++)
            {
                // Cloning the company slots here overwrites the slot-0 object that CompanyName,
                // Department and JobTitle were written into above. The copy's company data
                // therefore comes entirely from CompanyList.
                item.CompanyList[i] = CompanyList[i].Clone() as Organization;
            }

            for (i = 0; Messenger != null && i < Messenger.Length; i++)
            {
                if (Messenger[i] != null)
                    item.Messenger[i] = Messenger[i].Clone() as NormalData;
            }

            item.SyncAccountName = this.SyncAccountName;

            return item;

        }

        /// <summary>
        /// 이름으로부터 키패드 검색용 Action Code를 만든다.
        /// </summary>
        /// <param name="domesticVersion">이름(FirstName)만 사용할지 여부</param>
        public long GenerateActionCode(bool domesticVersion)
        {
            // Maps each character of the chosen name to a keypad key and appends the decimal
            // character code of that key. Each character therefore adds exactly two digits: '0' to
            // '9' become 48 to 57, '*' becomes 42 and '#' becomes 35. For example, "Kim" maps K to
            // '5', i to '4' and m to '6', giving the text "535254" and the result 535254.
            string name;
            if (domesticVersion)
            {
                if (string.IsNullOrEmpty(this.FirstName))
                {
                    // 48 is the character code of '0'. An item with no usable name gets the same
                    // code as a one-character name that maps to key '0', such as "0" or the jamo
                    // ㅁ.
                    return 48;
                }
                name = this.FirstName;
            }
            else if (string.IsNullOrEmpty(this.FirstName))
            {
                // Outside domestic mode, FirstName and LastName are joined with no space, or
                // LastName is used alone when FirstName is empty. FirstName "Jin" with LastName
                // "Park" gives "JinPark", and an empty FirstName with LastName "Park" gives
                // "Park".
                if (string.IsNullOrEmpty(this.LastName))
                {
                    return 48;
                }
                name = this.LastName;
            }
            else
            {
                name = string.IsNullOrEmpty(this.LastName) ? this.FirstName : this.FirstName + this.LastName;
            }

            // Capping the name at nine characters keeps the code at no more than 18 digits, below
            // the 19 digits of long.MaxValue, so long.Parse cannot overflow. A tenth character
            // would allow 20 digits. The cap counts UTF-16 units, not visible characters.
            if (name.Length > 9)
            {
                name = name.Substring(0, 9);
            }

            string code = string.Empty;
            for (int i = 0; i < name.Length; i++)
            {
                // key and found are reset for every character. The three switches run in sequence
                // and a later match overwrites an earlier one, but no character handled by the
                // first two switches falls into a case of the third.
                char ch = name[i];
                char key = '0';
                bool found = false;

                // 숫자 및 영문자
                switch (ch)
                {
                    case '0':
                        key = '0';
                        found = true;
                        break;
                    // Letters follow the phone keypad groups, with Q and Z placed on key 1
                    // together with '.' and '1'. Space, '#' and '@' all become '#' (35), and each
                    // digit maps to its own key, so "J5" gives 53 then 53.
                    case '.':
                    case '1':
                    case 'Q':
                    case 'Z':
                    case 'q':
                    case 'z':
                        key = '1';
                        found = true;
                        break;
                    case '2':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'a':
                    case 'b':
                    case 'c':
                        key = '2';
                        found = true;
                        break;
                    case '3':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'd':
                    case 'e':
                    case 'f':
                        key = '3';
                        found = true;
                        break;
                    case '4':
                    case 'G':
                    case 'H':
                    case 'I':
                    case 'g':
                    case 'h':
                    case 'i':
                        key = '4';
                        found = true;
                        break;
                    case '5':
                    case 'J':
                    case 'K':
                    case 'L':
                    case 'j':
                    case 'k':
                    case 'l':
                        key = '5';
                        found = true;
                        break;
                    case '6':
                    case 'M':
                    case 'N':
                    case 'O':
                    case 'm':
                    case 'n':
                    case 'o':
                        key = '6';
                        found = true;
                        break;
                    case '7':
                    case 'P':
                    case 'R':
                    case 'S':
                    case 'p':
                    case 'r':
                    case 's':
                        key = '7';
                        found = true;
                        break;
                    case '8':
                    case 'T':
                    case 'U':
                    case 'V':
                    case 't':
                    case 'u':
                    case 'v':
                        key = '8';
                        found = true;
                        break;
                    case '9':
                    case 'W':
                    case 'X':
                    case 'Y':
                    case 'w':
                    case 'x':
                    case 'y':
                        key = '9';
                        found = true;
                        break;
                    case '*':
                        key = '*';
                        found = true;
                        break;
                    case ' ':
                    case '#':
                    case '@':
                        key = '#';
                        found = true;
                        break;
                }

                // 천지인 모음 및 한글 자음
                switch (ch)
                {
                    // Cheonjiin vowel strokes map to the keys they are typed on: the dot forms to
                    // 2, ㅣ to 1 and ㅡ to 3. Other Hangul vowels are not listed, so a standalone
                    // vowel jamo such as ㅏ falls through to '*'.
                    case '\u00B7':  // ·
                    case '\u2025':  // ‥
                        key = '2';
                        found = true;
                        break;
                    case '\u3163':  // ㅣ
                        key = '1';
                        found = true;
                        break;
                    case '\u3161':  // ㅡ
                        key = '3';
                        found = true;
                        break;
                    // Each consonant jamo uses the same key as syllables that start with it in the
                    // third switch. For example, ㄱ and 가 both give '4', and ㅈ and 자 both give '9',
                    // so a name typed as jamo or as full syllables produces the same digits.
                    case '\u3131':  // ㄱ
                    case '\u3132':  // ㄲ
                    case '\u314B':  // ㅋ
                        key = '4';
                        found = true;
                        break;
                    case '\u3134':  // ㄴ
                    case '\u3139':  // ㄹ
                        key = '5';
                        found = true;
                        break;
                    case '\u3137':  // ㄷ
                    case '\u3138':  // ㄸ
                    case '\u314C':  // ㅌ
                        key = '6';
                        found = true;
                        break;
                    case '\u3141':  // ㅁ
                    case '\u3147':  // ㅇ
                        key = '0';
                        found = true;
                        break;
                    case '\u3142':  // ㅂ
                    case '\u3143':  // ㅃ
                    case '\u314D':  // ㅍ
                        key = '7';
                        found = true;
                        break;
                    case '\u3145':  // ㅅ
                    case '\u3146':  // ㅆ
                    case '\u314E':  // ㅎ
                        key = '8';
                        found = true;
                        break;
                    case '\u3148':  // ㅈ
                    case '\u3149':  // ㅉ
                    case '\u314A':  // ㅊ
                        key = '9';
                        found = true;
                        break;
                }

                // 한글 음절의 초성
                int initialIndex = (ch - 44031) / 588;
                // In the Unicode Hangul syllable block, each initial consonant covers 588
                // consecutive code points (21 vowels times 28 finals), so this quotient picks the
                // initial. For 가 (44032) the index is 1/588 = 0, giving '4'. For 나 (45208) it is
                // 1177/588 = 2, giving '5'. For 박 (48149) it is 4118/588 = 7, giving '7'. ASCII
                // letters and jamo give negative quotients, for example 'a' gives -74, so this
                // switch leaves them alone.
                switch (initialIndex)
                {
                    case 0:
                    case 1:
                    case 15:
                        key = '4';
                        found = true;
                        break;
                    case 2:
                    case 5:
                        key = '5';
                        found = true;
                        break;
                    case 3:
                    case 4:
                    case 16:
                        key = '6';
                        found = true;
                        break;
                    case 7:
                    case 8:
                    case 17:
                        key = '7';
                        found = true;
                        break;
                    case 9:
                    case 10:
                    case 18:
                        key = '8';
                        found = true;
                        break;
                    case 12:
                    case 13:
                    case 14:
                        key = '9';
                        found = true;
                        break;
                    case 6:
                    case 11:
                        key = '0';
                        found = true;
                        break;
                }

                // A character that no switch matched is coded as '*' (42). This covers punctuation
                // other than '.', '*', '#', '@' and space, so "O'Neil" puts 42 where the
                // apostrophe is.
                if (!found)
                {
                    key = '*';
                }
                // string.Concat with an int appends its decimal text, not the character itself.
                // That is why key '5' adds the two digits "53".
                code = string.Concat(code, (int)key);
            }
            // The name is non-empty at this point because both empty cases already returned 48.
            // The text therefore holds at least two digits and always parses.
            return long.Parse(code);
        }

        #endregion

        #region Properties

        /// <summary>
        /// These statics are shared by every PhonebookItem. Assigning one, such as CurrentLanguage
        /// or CheckPimsWidgetActive, changes it for all instances at once, and the XML serializer
        /// does not write static members.
        /// </summary>
        public static ProgramLanguage CurrentLanguage = ProgramLanguage.Korea;

        public static string TwoPhoneMode_Home = "home";            //집으로 착신 모드
        public static string TwoPhoneMode_Business = "business";    //회사로 착신 모드
        public static int TwoPhoneMode_OtherLeastNumber = 100;      //RecordID 0~100번은 내부 착신 예약 번호로 사용하기 내문에 101번부터는 사용

        /// <summary>
        /// The date in this string is the date of DateTime.MinValue. MakeDevPhoneBookItemList
        /// stores that value when a birthday or anniversary fails to parse.
        /// </summary>
        public static string DefaultDateTimeSting = "0001-01-01";
        /// <summary>
        /// CheckValidTelChars accepts a non-digit only when it appears in the presentString it is
        /// given. Its character path compares the upper-cased character, so passing this string
        /// accepts 'p', 'P', 'w', 'W', '+', '*' and '#'.
        /// </summary>
        public static string DefaultValidTelChars = "pPwW+*#";
        public static bool CheckPimsWidgetActive = false;

        // Data
        public int RecordID { get; set; }
        public int itemType { get; set; }
        public bool bItemChanged { get; set; }
        public string FilterName { get; set; }
        public bool IsLockGroupMember { get; set; }


        // Name
        public string TitleName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SuffixName { get; set; }
        public string DisplayName { get; set; }

        // Nicknames
        public string NickName { get { return NickNameList[0].Value; } set { NickNameList[0].Value = value; } }
        /// <summary>
        /// The NickName property above does not store a value of its own. It reads and writes
        /// NickNameList[0].Value, so replacing this array or its slot 0 changes what NickName
        /// returns, and a null array or slot makes NickName throw.
        /// </summary>
        public NormalData[] NickNameList { get; set; } 

        // Name Phonetic
        public string ReadingFirstName { get; set; }
        public string ReadingLastName { get; set; }
        public string ReadingMiddleName { get; set; }

        // Action Code
        public long Action_Code { get; set; }



        // TelNumbers
        public TelNumbers[] TelNum { get; set; }
        /// <summary>
        /// KeyNumber is not kept in step with TelNum on its own. Only the two importers and Clone
        /// set it, from TelNum[0], and Compare reads it when CheckTel is set.
        /// </summary>
        public string KeyNumber { get; set; }

        // Email
        public NormalData[] Email { get; set; }
        public string KeyEmail { get; set; }
        public NormalData[] Url { get; set; }

        // IM
        public NormalData[] Messenger { get; set; }

        // Addresses
        public Addresses[] Address { get; set; }

        // Oganization
        public string CompanyName { get { return CompanyList[0].Name; } set{ CompanyList[0].Name = value; } }
        /// <summary>
        /// CompanyName above, together with Department and JobTitle, are views of
        /// CompanyList[0].Name, Department and Position. The importer's COMPANY and COMPANY_0
        /// therefore write the same storage, and so do JOBTITLE, COMPANY_POS and COMPANY_POS_0.
        /// </summary>
        public string Department { get { return CompanyList[0].Department; } set { CompanyList[0].Department = value; } }
        public string JobTitle { get { return CompanyList[0].Position; } set { CompanyList[0].Position = value; } }
        public string OfficeLocation { get; set; }
        public Organization[] CompanyList { get; set; }

        // Organization and Organizational
        public string AssistantName { get; set; }
        public string AsisstantNumber { get; set; }
        public string Manager { get; set; }
        /// <summary>
        /// JoBTitle and JoBPart are separate plain properties. They share no storage with JobTitle,
        /// which reads CompanyList[0].Position.
        /// </summary>
        public string JoBTitle { get; set; }
        public string JoBPart { get; set; }

        // Relation
        public DateTime Birthday { get; set; }
        /// <summary>
        /// BirthdayType and AnniversaryType come from the BIRTHDAY_LUNAR and ANNIVERSARY_LUNAR_0
        /// fields through Int32.Parse. Clone copies them alongside the dates.
        /// </summary>
        public int BirthdayType { get; set; }

        // Relation
        public DateTime Anniversary { get; set; }
        public int AnniversaryType { get; set; }


        public string BloodType { get; set; }

        public string Hobby { get; set; }

        // Notes
        public NormalData[] MemoList { get; set; } 
        /// <summary>
        /// Memo is a view of MemoList[0].Value, so the importer's NOTES and NOTES_0 fields write
        /// the same slot, and the later one in the property list wins.
        /// </summary>
        public string Memo { get { return MemoList[0].Value; } set { MemoList[0].Value = value; } }


        public bool VoiceRecognition { get; set; }

        public string TwophoneMode { get; set; }
        public string ThumbNailPath { get; set; }
        public string Photo_Type { get; set; }
        public string Photo { get; set; }
        public string PhotoDecode { get; set; }

        // Additional
        public string GovermentID { get; set; }
        public string CustomerID { get; set; }
        public string Account { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }

        public DateTime LastModificationTime { get; set; }

        public string SyncAccountName { get; set; }

        public static string Photo_None = "NONE";
        public static string Photo_Image = "IMAGE_PHOTO";
        public static string Photo_Icon = "IMAGE_ICON";

        public bool GroupNameChanged { get; set; }
        public string GroupName { get; set; }

        /// <summary>
        /// XmlIgnore keeps Groups out of XML serialization, so after an XmlSerializer round trip
        /// Groups is null. GroupName is still serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PhoneBookGroupItems Groups { get; set; }

        #endregion

        #region New Methods

        /// <summary>
        /// Counts filled numbers anywhere in the array, not the index of the last one.
        /// </summary>
        public int GetNumCount()
        {
            int count = 0;
            foreach (TelNumbers item in TelNum)
            {
                // Each slot is dereferenced without a null check, so the array must hold an object
                // in every slot, as the constructor ensures.
                if (string.IsNullOrEmpty(item.TelNum) == false)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Counts non-empty values wherever they sit. Values in slots 0 and 5 with the rest empty
        /// give 2. Like GetNumCount, it assumes a non-null array with non-null slots.
        /// </summary>
        public int GetEmailCount()
        {
            int count = 0;
            foreach (NormalData item in Email)
            {
                if (string.IsNullOrEmpty(item.Value) == false)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Same counting rule as the e-mail counter, applied to the URL slots.
        /// </summary>
        public int GetUrlCount()
        {
            int count = 0;
            foreach (NormalData item in Url)
            {
                if (string.IsNullOrEmpty(item.Value) == false)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// An address slot counts once when any of its seven parts is non-empty, and null slots are
        /// skipped. A slot holding only a postal code counts as 1, and so does one with all seven
        /// parts set.
        /// </summary>
        public int GetAddressCount()
        {
            int count = 0;
            foreach (Addresses item in Address)
            {
                if (item != null)
                {
                    if ((string.IsNullOrEmpty(item.AddrCountry) == false) ||
                    (string.IsNullOrEmpty(item.AddrExt) == false) ||
                    (string.IsNullOrEmpty(item.AddrLocality) == false) ||
                    (string.IsNullOrEmpty(item.AddrPostalCode) == false) ||
                    (string.IsNullOrEmpty(item.AddrRegion) == false) ||
                    (string.IsNullOrEmpty(item.AddrStreet) == false) ||
                    (string.IsNullOrEmpty(item.AddrPobox) == false))
                        count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Unlike the phone, e-mail and URL counters, this one accepts a null Messenger array and
        /// null slots. A null array gives 0.
        /// </summary>
        public int GetIMCount()
        {
            int count = 0;

            if (Messenger != null)
            {
                foreach (NormalData item in Messenger)
                {
                    if (item != null)
                    {
                        if (string.IsNullOrEmpty(item.Value) == false)
                            count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Same null handling as GetIMCount, applied to MemoList. A null list or null slots simply
        /// contribute nothing.
        /// </summary>
        public int GetMemoCount()
        {
            int count = 0;

            if (MemoList != null)
            {
                foreach (NormalData item in MemoList)
                {
                    if (item != null)
                    {
                        if (string.IsNullOrEmpty(item.Value) == false)
                            count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Null slots are skipped, but the NickNameList array itself must not be null.
        /// </summary>
        public int GetNickCount()
        {
            int count = 0;
            foreach (NormalData item in NickNameList)
            {
                if (item != null)
                {
                    if (string.IsNullOrEmpty(item.Value) == false)
                        count++;
                }
            }

            return count;
        }

        /// <summary>
        /// An organization counts when its name, position or department is set. A slot with only a
        /// department counts as 1.
        /// </summary>
        public int GetCompanyCount()
        {
            int count = 0;
            foreach (Organization item in CompanyList)
            {
                if ((string.IsNullOrEmpty(item.Name) == false)
                    || (string.IsNullOrEmpty(item.Position) == false)
                    || (string.IsNullOrEmpty(item.Department) == false))
                    count++;
            }

            return count;
        }

        
        /// <summary>
        /// Fills this item from a property list, matching each property by its Name. Only
        /// FirstName, LastName and DisplayName are reset first; every other field keeps its current
        /// value unless a property overwrites it. When several properties write the same storage,
        /// the later one in the list wins.
        /// </summary>
        public void MakeDevPhoneBookItemList(IDataItem item)
        {
            this.FirstName = string.Empty;
            this.LastName = string.Empty;
            this.DisplayName = string.Empty;

            // Properties whose value is null or empty are skipped, so an empty property never
            // clears a field that already holds data.
            List<IProperty> propList = item.PropertyList;
            for (int i = 0; i < propList.Count ; i++)
            {
                string strName = propList[i].Name;
                // Each Value is cast to String, so a property holding a non-string object throws
                // InvalidCastException and stops the import partway.
                string strValue = (String)propList[i].Value;

                if (string.IsNullOrEmpty(strValue) == false)
                {
                    switch (strName)
                    {
                        case "ID":
                            // Int32.Parse throws FormatException on non-numeric text. Fields set
                            // by earlier properties stay set when that happens, because nothing is
                            // rolled back.
                            this.RecordID = Int32.Parse(strValue);
                            break;
                        case "LAST_NAME":
                            this.LastName = strValue;
                            break;
                        case "FIRST_NAME":
                            this.FirstName = strValue;
                            break;
                        case "MIDDLE_NAME":
                            this.MiddleName = strValue;
                            break;
                        case "TITLE_NAME":
                            this.TitleName = strValue;
                            break;
                        case "DISPLAY_NAME":
                            this.DisplayName = strValue;
                            break;
                        case "SUFFIX_NAME":
                            this.SuffixName = strValue;
                            break;

                        // NICK_NAME goes through the NickName view and therefore writes
                        // NickNameList[0], the same slot as NICK_NAME_0 below.
                        case "NICK_NAME":
                            this.NickName = strValue;
                            break;

                        case "READING_LAST_NAME":
                            this.ReadingLastName = strValue;
                            break;
                        case "READING_FIRST_NAME":
                            this.ReadingFirstName = strValue;
                            break;
                        case "READING_MIDDLE_NAME":
                            this.ReadingMiddleName = strValue;
                            break;


                        // Nickname slots 0 to 9 each have their own case, covering all 10 entries
                        // of NickNameList.
                        case "NICK_NAME_0":
                            this.NickNameList[0].Value = strValue;
                            break;
                        case "NICK_NAME_1":
                            this.NickNameList[1].Value = strValue;
                            break;
                        case "NICK_NAME_2":
                            this.NickNameList[2].Value = strValue;
                            break;

                        case "NICK_NAME_3":
                            this.NickNameList[3].Value = strValue;
                            break;
                        case "NICK_NAME_4":
                            this.NickNameList[4].Value = strValue;
                            break;
                        case "NICK_NAME_5":
                            this.NickNameList[5].Value = strValue;
                            break;
                        case "NICK_NAME_6":
                            this.NickNameList[6].Value = strValue;
                            break;
                        case "NICK_NAME_7":
                            this.NickNameList[7].Value = strValue;
                            break;
                        case "NICK_NAME_8":
                            this.NickNameList[8].Value = strValue;
                            break;
                        case "NICK_NAME_9":
                            this.NickNameList[9].Value = strValue;
                            break;


                        case "JOBTITLE":
                            this.JobTitle = strValue;
                            break;

                        case "COMPANY":
                            this.CompanyName = strValue;
                            break;

                        case "DEPARTMENT":
                            this.Department = strValue;
                            break;

                        case "ASSISTANT":
                            this.AssistantName = strValue;
                            break;

                        case "ASSISTANT_TEL":
                            this.AsisstantNumber = strValue;
                            break;

                        case "MANAGER":
                            this.Manager = strValue;
                            break;



                        case "OFFICE_LOCATION":
                            this.OfficeLocation = strValue;
                            break;

                        // COMPANY_TYPE sets slot 0's type without keeping the raw text.
                        // COMPANY_TYPE_0 below also stores the text in TypeString when it maps to
                        // Custom.
                        case "COMPANY_TYPE":
                            this.CompanyList[0].Type = NormalData.GetNormalType(strValue);
                            break;
                        case "COMPANY_POS":
                            this.CompanyList[0].Position = strValue;
                            break;
                        case "COMPANY_TYPE_0":
                        case "COMPANY_TYPE_1":
                        case "COMPANY_TYPE_2":
                        case "COMPANY_TYPE_3":
                        case "COMPANY_TYPE_4":
                        case "COMPANY_TYPE_5":
                        case "COMPANY_TYPE_6":
                        case "COMPANY_TYPE_7":
                        case "COMPANY_TYPE_8":
                        case "COMPANY_TYPE_9":
                            {
                                // The returned index selects the slot for the numbered field name.
                                // The same helper is used by the numbered TEL, EMAIL, URL,
                                // ADDR_TYPE and MESSENGER_TYPE cases.
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                this.CompanyList[index].Type = NormalData.GetNormalType(strValue);
                                // When the text maps to Custom, the original text is also kept in
                                // TypeString, so a label with no fixed type is not lost.
                                if (this.CompanyList[index].Type == NormalData.TYPE.Custom)
                                {
                                    this.CompanyList[index].TypeString = strValue;
                                }
                            }
                            break;

                        case "COMPANY_0":
                            this.CompanyList[0].Name = strValue;
                            break;
                        case "DEPARTMENT_0":
                            this.CompanyList[0].Department = strValue;
                            break;
                        case "COMPANY_POS_0":
                            this.CompanyList[0].Position = strValue;
                            break;



                        case "COMPANY_1":
                            this.CompanyList[1].Name = strValue;
                            break;
                        case "DEPARTMENT_1":
                            this.CompanyList[1].Department = strValue;
                            break;
                        case "COMPANY_POS_1":
                            this.CompanyList[1].Position = strValue;
                            break;

                        case "COMPANY_2":
                            this.CompanyList[2].Name = strValue;
                            break;
                        case "DEPARTMENT_2":
                            this.CompanyList[2].Department = strValue;
                            break;
                        case "COMPANY_POS_2":
                            this.CompanyList[2].Position = strValue;
                            break;

                        case "COMPANY_3":
                            this.CompanyList[3].Name = strValue;
                            break;
                        case "DEPARTMENT_3":
                            this.CompanyList[3].Department = strValue;
                            break;
                        case "COMPANY_POS_3":
                            this.CompanyList[3].Position = strValue;
                            break;

                        case "COMPANY_4":
                            this.CompanyList[4].Name = strValue;
                            break;
                        case "DEPARTMENT_4":
                            this.CompanyList[4].Department = strValue;
                            break;
                        case "COMPANY_POS_4":
                            this.CompanyList[4].Position = strValue;
                            break;

                        case "COMPANY_5":
                            this.CompanyList[5].Name = strValue;
                            break;
                        case "DEPARTMENT_5":
                            this.CompanyList[5].Department = strValue;
                            break;
                        case "COMPANY_POS_5":
                            this.CompanyList[5].Position = strValue;
                            break;

                        case "COMPANY_6":
                            this.CompanyList[6].Name = strValue;
                            break;
                        case "DEPARTMENT_6":
                            this.CompanyList[6].Department = strValue;
                            break;
                        case "COMPANY_POS_6":
                            this.CompanyList[6].Position = strValue;
                            break;

                        case "COMPANY_7":
                            this.CompanyList[7].Name = strValue;
                            break;
                        case "DEPARTMENT_7":
                            this.CompanyList[7].Department = strValue;
                            break;
                        case "COMPANY_POS_7":
                            this.CompanyList[7].Position = strValue;
                            break;

                        case "COMPANY_8":
                            this.CompanyList[8].Name = strValue;
                            break;
                        case "DEPARTMENT_8":
                            this.CompanyList[8].Department = strValue;
                            break;
                        case "COMPANY_POS_8":
                            this.CompanyList[8].Position = strValue;
                            break;

                        case "COMPANY_9":
                            this.CompanyList[9].Name = strValue;
                            break;
                        case "DEPARTMENT_9":
                            this.CompanyList[9].Department = strValue;
                            break;
                        case "COMPANY_POS_9":
                            this.CompanyList[9].Position = strValue;
                            break;

                        case "GOVTID":
                            this.GovermentID = strValue;
                            break;
                        case "ACCOUNT":
                            this.Account = strValue;
                            break;
                        case "CUSTOMERID":
                            this.CustomerID = strValue;
                            break;
                        case "SPOUSE":
                            this.Spouse = strValue;
                            break;
                        case "CHILDREN":
                            this.Children = strValue;
                            break;

                        // Phone cases run from 0 to 13, one for each of the 14 TelNum slots, while
                        // the other numbered lists stop at 9.
                        case "TEL_NUM_0":
                        case "TEL_NUM_1":
                        case "TEL_NUM_2":
                        case "TEL_NUM_3":
                        case "TEL_NUM_4":
                        case "TEL_NUM_5":
                        case "TEL_NUM_6":
                        case "TEL_NUM_7":
                        case "TEL_NUM_8":
                        case "TEL_NUM_9":
                        case "TEL_NUM_10":
                        case "TEL_NUM_11":
                        case "TEL_NUM_12":
                        case "TEL_NUM_13":
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                this.TelNum[index].TelNum = strValue;
                            }
                            break;

                        case "TEL_TYPE_0":
                        case "TEL_TYPE_1":
                        case "TEL_TYPE_2":
                        case "TEL_TYPE_3":
                        case "TEL_TYPE_4":
                        case "TEL_TYPE_5":
                        case "TEL_TYPE_6":
                        case "TEL_TYPE_7":
                        case "TEL_TYPE_8":
                        case "TEL_TYPE_9":
                        case "TEL_TYPE_10":
                        case "TEL_TYPE_11":
                        case "TEL_TYPE_12":
                        case "TEL_TYPE_13":
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                // Same Custom rule as for companies: a type text that maps to
                                // Custom keeps its raw label in TypeString.
                                this.TelNum[index].TelType = TelNumbers.GetTelType(strValue);
                                if (this.TelNum[index].TelType == TelNumbers.TEL_TYPE.Custom)
                                {
                                    this.TelNum[index].TypeString = strValue;
                                }
                            }
                            break;
                        case "TEL_DIAL_0":
                        case "TEL_DIAL_1":
                        case "TEL_DIAL_2":
                        case "TEL_DIAL_3":
                        case "TEL_DIAL_4":
                        case "TEL_DIAL_5":
                        case "TEL_DIAL_6":
                        case "TEL_DIAL_7":
                        case "TEL_DIAL_8":
                        case "TEL_DIAL_9":
                        case "TEL_DIAL_10":
                        case "TEL_DIAL_11":
                        case "TEL_DIAL_12":
                        case "TEL_DIAL_13":
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                // The dial value is parsed as an int into TelShortCut.
                                // WeedOutShortcutData treats -1 as "no shortcut", and non-numeric
                                // text throws here.
                                if (strValue != "")
                                {
                                    this.TelNum[index].TelShortCut = Int32.Parse(strValue);
                                }
                            }
                            break;
                        case "EMAIL_ADDR_0":
                        case "EMAIL_ADDR_1":
                        case "EMAIL_ADDR_2":
                        case "EMAIL_ADDR_3":
                        case "EMAIL_ADDR_4":
                        case "EMAIL_ADDR_5":
                        case "EMAIL_ADDR_6":
                        case "EMAIL_ADDR_7":
                        case "EMAIL_ADDR_8":
                   	    case "EMAIL_ADDR_9":
                            // iEmail is declared without braces, so its scope is the whole switch
                            // block. The EMAIL_TYPE section below reassigns the same variable
                            // rather than declaring its own.
                            int iEmail = PhonebookDataHelper.GetIndexFromFieldName(strName);
                            this.Email[iEmail].Value = strValue;
                            break;

                        case "EMAIL_TYPE_0":
                        case "EMAIL_TYPE_1":
                        case "EMAIL_TYPE_2":
                        case "EMAIL_TYPE_3":
                        case "EMAIL_TYPE_4":
                        case "EMAIL_TYPE_5":
                        case "EMAIL_TYPE_6":
                        case "EMAIL_TYPE_7":
                        case "EMAIL_TYPE_8":
                        case "EMAIL_TYPE_9":
                            iEmail = PhonebookDataHelper.GetIndexFromFieldName(strName);
                            this.Email[iEmail].Type = NormalData.GetNormalType(strValue);
                            if (this.Email[iEmail].Type == NormalData.TYPE.Custom)
                            {
                                this.Email[iEmail].TypeString = strValue;
                            }
                            break;
                        case "URL_ADDR_0":
                        case "URL_ADDR_1":
                        case "URL_ADDR_2":
                        case "URL_ADDR_3":
                        case "URL_ADDR_4":
                        case "URL_ADDR_5":
                        case "URL_ADDR_6":
                        case "URL_ADDR_7":
                        case "URL_ADDR_8":
                        case "URL_ADDR_9":							
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                this.Url[index].Value = strValue;
                            }
                            break;
                        case "URL_TYPE_0":
                        case "URL_TYPE_1":
                        case "URL_TYPE_2":
                        case "URL_TYPE_3":
                        case "URL_TYPE_4":
                        case "URL_TYPE_5":
                        case "URL_TYPE_6":
                        case "URL_TYPE_7":
                        case "URL_TYPE_8":
                        case "URL_TYPE_9":							
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                this.Url[index].Type = NormalData.GetNormalType(strValue);
                                if (this.Url[index].Type == NormalData.TYPE.Custom)
                                {
                                    this.Url[index].TypeString = strValue;
                                }
                            }
                            break;
                        // The address type goes through NormalData.GetNormalType. GetAddressesInfo
                        // later matches that type against Private, Office and Other to build the
                        // home, business and other keys.
                        case "ADDR_TYPE_0":
                        case "ADDR_TYPE_1":
                        case "ADDR_TYPE_2":
                        case "ADDR_TYPE_3":
                        case "ADDR_TYPE_4":
                        case "ADDR_TYPE_5":
                        case "ADDR_TYPE_6":
                        case "ADDR_TYPE_7":
                        case "ADDR_TYPE_8":
                        case "ADDR_TYPE_9":
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                this.Address[index].AddrType = NormalData.GetNormalType(strValue);
                                if (this.Address[index].AddrType == NormalData.TYPE.Custom)
                                {
                                    this.Address[index].TypeString = strValue;
                                }
                            }
                            break;
                        // Address parts have one case per slot and part: seven parts for each of
                        // the 10 slots.
                        case "ADDR_EXTADDR_0":
                            this.Address[0].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_0":
                            this.Address[0].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_0":
                            this.Address[0].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_0":
                            this.Address[0].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_0":
                            this.Address[0].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_0":
                            this.Address[0].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_0":
                            this.Address[0].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_1":
                            this.Address[1].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_1":
                            this.Address[1].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_1":
                            this.Address[1].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_1":
                            this.Address[1].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_1":
                            this.Address[1].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_1":
                            this.Address[1].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_1":
                            this.Address[1].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_2":
                            this.Address[2].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_2":
                            this.Address[2].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_2":
                            this.Address[2].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_2":
                            this.Address[2].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_2":
                            this.Address[2].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_2":
                            this.Address[2].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_2":
                            this.Address[2].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_3":
                            this.Address[3].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_3":
                            this.Address[3].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_3":
                            this.Address[3].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_3":
                            this.Address[3].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_3":
                            this.Address[3].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_3":
                            this.Address[3].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_3":
                            this.Address[3].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_4":
                            this.Address[4].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_4":
                            this.Address[4].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_4":
                            this.Address[4].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_4":
                            this.Address[4].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_4":
                            this.Address[4].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_4":
                            this.Address[4].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_4":
                            this.Address[4].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_5":
                            this.Address[5].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_5":
                            this.Address[5].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_5":
                            this.Address[5].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_5":
                            this.Address[5].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_5":
                            this.Address[5].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_5":
                            this.Address[5].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_5":
                            this.Address[5].AddrPobox = strValue;
                            break;


                        case "ADDR_EXTADDR_6":
                            this.Address[6].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_6":
                            this.Address[6].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_6":
                            this.Address[6].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_6":
                            this.Address[6].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_6":
                            this.Address[6].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_6":
                            this.Address[6].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_6":
                            this.Address[6].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_7":
                            this.Address[7].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_7":
                            this.Address[7].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_7":
                            this.Address[7].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_7":
                            this.Address[7].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_7":
                            this.Address[7].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_7":
                            this.Address[7].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_7":
                            this.Address[7].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_8":
                            this.Address[8].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_8":
                            this.Address[8].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_8":
                            this.Address[8].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_8":
                            this.Address[8].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_8":
                            this.Address[8].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_8":
                            this.Address[8].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_8":
                            this.Address[8].AddrPobox = strValue;
                            break;

                        case "ADDR_EXTADDR_9":
                            this.Address[9].AddrExt = strValue;
                            break;
                        case "ADDR_STREET_9":
                            this.Address[9].AddrStreet = strValue;
                            break;
                        case "ADDR_LOCALITY_9":
                            this.Address[9].AddrLocality = strValue;
                            break;
                        case "ADDR_REGION_9":
                            this.Address[9].AddrRegion = strValue;
                            break;
                        case "ADDR_COUNTRY_9":
                            this.Address[9].AddrCountry = strValue;
                            break;
                        case "ADDR_POSTALCODE_9":
                            this.Address[9].AddrPostalCode = strValue;
                            break;
                        case "ADDR_POBOX_9":
                            this.Address[9].AddrPobox = strValue;
                            break;

                        // DateTime.TryParse reads the text with the current culture's formats.
                        // Text that fails stores DateTime.MinValue, which GetDataDictionary treats
                        // as unset and leaves out.
                        case "BIRTHDAY":
                            {
                                DateTime date;
                                if (DateTime.TryParse(strValue, out date))
                                {
                                    this.Birthday = date;
                                }
                                else
                                {
                                    this.Birthday = DateTime.MinValue;
                                }
                            }
                            break;
                        case "BIRTHDAY_LUNAR":
                            // Int32.Parse throws on non-numeric text, unlike the date fields,
                            // which fall back quietly.
                            this.BirthdayType = Int32.Parse(strValue);
                            break;
                        case "ANNIVERSARY_DATE_0":
                            {
                                DateTime date;
                                if (DateTime.TryParse(strValue, out date))
                                {
                                    this.Anniversary = date;
                                }
                                else
                                {
                                    this.Anniversary = DateTime.MinValue;
                                }
                            }
                            break;
                        case "ANNIVERSARY_LUNAR_0":
                            AnniversaryType = Int32.Parse(strValue);
                            break;
                        // Messenger IDs 0 to 9 each have their own case. The type cases between
                        // them use the same index helper as the other lists.
                        case "MESSENGER_ID_0":
                            this.Messenger[0].Value = strValue;
                            break;
                        case "MESSENGER_ID_1":
                            this.Messenger[1].Value = strValue;
                            break;
                        case "MESSENGER_ID_2":
                            this.Messenger[2].Value = strValue;
                            break;
                        case "MESSENGER_TYPE_0":
                        case "MESSENGER_TYPE_1":
                        case "MESSENGER_TYPE_2":
                        case "MESSENGER_TYPE_3":
                        case "MESSENGER_TYPE_4":
                        case "MESSENGER_TYPE_5":
                        case "MESSENGER_TYPE_6":
                        case "MESSENGER_TYPE_7":
                        case "MESSENGER_TYPE_8":
                        case "MESSENGER_TYPE_9":
                            {
                                int index = PhonebookDataHelper.GetIndexFromFieldName(strName);
                                this.Messenger[index].Type = NormalData.GetNormalType(strValue);
                                if (this.Messenger[index].Type == NormalData.TYPE.Custom)
                                {
                                    this.Messenger[index].TypeString = strValue;
                                }
                            }
                            break;
                        case "MESSENGER_ID_3":
                            this.Messenger[3].Value = strValue;
                            break;
                        case "MESSENGER_ID_4":
                            this.Messenger[4].Value = strValue;
                            break;
                        case "MESSENGER_ID_5":
                            this.Messenger[5].Value = strValue;
                            break;

                        case "MESSENGER_ID_6":
                            this.Messenger[6].Value = strValue;
                            break;
                        case "MESSENGER_ID_7":
                            this.Messenger[7].Value = strValue;
                            break;
                        case "MESSENGER_ID_8":
                            this.Messenger[8].Value = strValue;
                            break;
                        case "MESSENGER_ID_9":
                            this.Messenger[9].Value = strValue;
                            break;

                        case "HOBBY":
                            this.Hobby = strValue;
                            break;
                        case "BLOOD_TYPE":
                            this.BloodType = strValue;
                            break;

                        // ACTION_FLAG loads an already stored numeric code as a long. It does not
                        // recompute it with GenerateActionCode.
                        case "ACTION_FLAG":
                            this.Action_Code = Int64.Parse(strValue);
                            break;

                        case "PHOTO_TYPE":
                            this.Photo_Type = strValue;
                            break;
                        case "PHOTO":
                            this.Photo = strValue;
                            break;
                        case "PHOTO_LOCAL_PATH":
                            this.ThumbNailPath = strValue;
                            break;

                        case "NOTES":
                            this.Memo = strValue;
                            break;
                        case "SPEECH_RECOGNITION":
                            // 0 turns voice recognition off and any other integer turns it on.
                            // Non-numeric text throws.
                            if (Int32.Parse(strValue) == 0)
                            {
                                this.VoiceRecognition = false;
                            }
                            else
                            {
                                this.VoiceRecognition = true;
                            }
                            break;
                        case "TWOPHONE_MODE":
                            this.TwophoneMode = strValue;
                            break;
                        // NOTES above and NOTES_0 here both write MemoList[0], so the later one in
                        // the property list decides the value.
                        case "NOTES_0":
                            this.MemoList[0].Value = strValue;
                            break;
                        case "NOTES_1":
                            this.MemoList[1].Value = strValue;
                            break;
                        case "NOTES_2":
                            this.MemoList[2].Value = strValue;
                            break;

                        case "NOTES_3":
                            this.MemoList[3].Value = strValue;
                            break;
                        case "NOTES_4":
                            this.MemoList[4].Value = strValue;
                            break;
                        case "NOTES_5":
                            this.MemoList[5].Value = strValue;
                            break;
                        case "NOTES_6":
                            this.MemoList[6].Value = strValue;
                            break;
                        case "NOTES_7":
                            this.MemoList[7].Value = strValue;
                            break;
                        case "NOTES_8":
                            this.MemoList[8].Value = strValue;
                            break;
                        case "NOTES_9":
                            this.MemoList[9].Value = strValue;
                            break;

                        case "SYNCACCOUNT":
                            this.SyncAccountName = strValue;
                            break;

                        default:
                            break;
                    }
                }

            }

            // The count covers all 14 slots, but KeyNumber is always copied from slot 0. If only
            // TEL_NUM_3 was set, KeyNumber becomes slot 0's text, the constructor's empty string.
            // With no numbers at all, KeyNumber keeps whatever it held before the call.
            if (GetNumCount() > 0)
            {
                KeyNumber = TelNum[0].TelNum;
            }
                                   
        }

        
        /// <summary>
        /// SIM유형의 전화부 데이터를 변환한다. 
        /// </summary>
        /// <param name="item"></param>
        public void MakeDevSIMPhoneBookItemList(IDataItem item)
        {
            // Reads a reduced property set. Nothing is reset first, and only ID, display and
            // reading names, phone slots 0 to 4 and e-mail slot 0 are handled; any other name is
            // ignored. Types are stored without keeping custom text in TypeString.
            List<IProperty> propList = item.PropertyList;
            for (int i = 0; i < propList.Count; i++)
            {
                string strName = propList[i].Name;
                string strValue = (String)propList[i].Value;

                if (string.IsNullOrEmpty(strValue) == false)
                {
                    switch (strName)
                    {
                        case "ID":
                            this.RecordID = Int32.Parse(strValue);
                            break;
                        case "DISPLAY_NAME":
                            this.DisplayName = strValue;
                            break;

                        case "READING_LAST_NAME":
                            this.ReadingLastName = strValue;
                            break;
                        case "READING_FIRST_NAME":
                            this.ReadingFirstName = strValue;
                            // The reading first name is also written to NickName, which stores it
                            // in NickNameList[0].Value.
                            NickName = strValue;
                            break;

                        case "TEL_NUM_0":
                            this.TelNum[0].TelNum = strValue;
                            break;
                        case "TEL_TYPE_0":
                            this.TelNum[0].TelType = TelNumbers.GetTelType(strValue);
                            break;
                        case "TEL_NUM_1":
                            this.TelNum[1].TelNum = strValue;
                            break;
                        case "TEL_TYPE_1":
                            this.TelNum[1].TelType = TelNumbers.GetTelType(strValue);
                            break;
                        case "TEL_NUM_2":
                            this.TelNum[2].TelNum = strValue;
                            break;
                        case "TEL_TYPE_2":
                            this.TelNum[2].TelType = TelNumbers.GetTelType(strValue);
                            break;
                        case "TEL_NUM_3":
                            this.TelNum[3].TelNum = strValue;
                            break;
                        case "TEL_TYPE_3":
                            this.TelNum[3].TelType = TelNumbers.GetTelType(strValue);
                            break;

                        case "TEL_NUM_4":
                            this.TelNum[4].TelNum = strValue;
                            break;
                        case "TEL_TYPE_4":
                            this.TelNum[4].TelType = TelNumbers.GetTelType(strValue);
                            break;
                        case "EMAIL_ADDR_0":
                            this.Email[0].Value = strValue;
                            break;
                        case "EMAIL_TYPE_0":
                            this.Email[0].Type = NormalData.GetNormalType(strValue);
                            break;

                        default:
                            break;
                    }
                }

            }

            // Same rule as in the full importer: KeyNumber is set from slot 0 whenever any of the
            // 14 slots holds a number.
            if (GetNumCount() > 0)
            {
                KeyNumber = TelNum[0].TelNum;
            }
        }
        /// <summary>
        /// PhonebookItem의 필드로부터 HashTable을 만든다.
        /// </summary>
        public Dictionary<string, string> GetDataDictionary()
        {
            // Dictionary.Add throws on a repeated key, so every key below must stay unique.
            // GetDataDiff and GetMergeItemSource2Target pair entries by key.
            Dictionary<string, string> dicMerge = new Dictionary<string, string>();

            dicMerge.Add("FirstName",   this.FirstName);
            dicMerge.Add("LastName",    this.LastName);
            dicMerge.Add("MiddleName",  this.MiddleName);
            dicMerge.Add("Suffix",      this.SuffixName);
            dicMerge.Add("Title",       this.TitleName);
            dicMerge.Add("NickName",    this.NickName);

            dicMerge.Add("JobTitle", this.JobTitle);
            dicMerge.Add("Department",    this.Department);

            dicMerge.Add("CompanyName",     this.CompanyName);
            // The memo is stored after passing through CalendarItem.SimpleString, so GetDataDiff
            // compares that form rather than the raw memo.
            dicMerge.Add("Memo",            CalendarItem.SimpleString(this.Memo));
            
            dicMerge.Add("ManagerName",     this.Manager);
            dicMerge.Add("GovernmentIDNumber",    this.GovermentID);
            dicMerge.Add("CustomerID",      this.CustomerID);
            dicMerge.Add("OfficeLocation",  this.OfficeLocation);
            dicMerge.Add("Hobby",           this.Hobby);
            dicMerge.Add("Spouse",          this.Spouse);
            dicMerge.Add("Account",         this.Account);
            dicMerge.Add("AssistantName",   this.AssistantName);

			// Only the first messenger slot is exported, under IMAddress.
			dicMerge.Add("IMAddress", this.Messenger[0].Value);

            // Phone
            string strValue = GetPhoneNumber(TelNumbers.TEL_TYPE.Mobile) == string.Empty ? GetPhoneNumber(TelNumbers.TEL_TYPE.MobilePrivate) : GetPhoneNumber(TelNumbers.TEL_TYPE.Mobile);
            // The mobile entry uses the first slot typed Mobile. When that gives an empty string,
            // either because no slot has that type or because its number is empty, the first
            // MobilePrivate slot is used instead. A Mobile slot holding "" next to a MobilePrivate
            // slot holding "0107777" gives "0107777".
            dicMerge.Add("MobileTelephoneNumber", strValue);

            strValue = GetPhoneNumber(TelNumbers.TEL_TYPE.Landline) == string.Empty ? GetPhoneNumber(TelNumbers.TEL_TYPE.LandlinePrivate) : GetPhoneNumber(TelNumbers.TEL_TYPE.Landline);
            // The home number follows the same fallback, from Landline to LandlinePrivate.
            dicMerge.Add("HomeTelephoneNumber", strValue);
                        
            // The remaining phone keys each take the first slot of a single type, with no
            // fallback, so a missing type gives "".
            dicMerge.Add("Home2TelephoneNumber",        GetPhoneNumber(TelNumbers.TEL_TYPE.Landline2));
            dicMerge.Add("BusinessTelephoneNumber",     GetPhoneNumber(TelNumbers.TEL_TYPE.LandlineBusiness));
            dicMerge.Add("Business2TelephoneNumber",    GetPhoneNumber(TelNumbers.TEL_TYPE.LandlineBusiness2));

            dicMerge.Add("HomeFaxNumber",       GetPhoneNumber(TelNumbers.TEL_TYPE.FaxPrivate));
            dicMerge.Add("BusinessFaxNumber",   GetPhoneNumber(TelNumbers.TEL_TYPE.FaxBusiness));

            dicMerge.Add("CarTelephoneNumber",      GetPhoneNumber(TelNumbers.TEL_TYPE.CarPhone));
            dicMerge.Add("ISDNNumber",              GetPhoneNumber(TelNumbers.TEL_TYPE.ISDN));
            dicMerge.Add("RadioTelephoneNumber",    GetPhoneNumber(TelNumbers.TEL_TYPE.RadioTel));
            dicMerge.Add("OtherTelephoneNumber",    GetPhoneNumber(TelNumbers.TEL_TYPE.Etc));

            // Email
            dicMerge.Add("Email1Address", (this.Email.Length > 0) ? this.Email[0].Value : String.Empty);
            dicMerge.Add("Email2Address", (this.Email.Length > 1) ? this.Email[1].Value : String.Empty);
            dicMerge.Add("Email3Address", (this.Email.Length > 2) ? this.Email[2].Value : String.Empty);

            // Address
            Addresses addr = GetAddressesInfo(NormalData.TYPE.Private);
            dicMerge.Add("HomeAddress", addr.AddrExt);
            dicMerge.Add("HomeAddressCity", addr.AddrLocality);
            dicMerge.Add("HomeAddressCountry", addr.AddrCountry);
            dicMerge.Add("HomeAddressPostalCode", addr.AddrPostalCode);
            dicMerge.Add("HomeAddressPostOfficeBox", addr.AddrPobox);
            dicMerge.Add("HomeAddressState", addr.AddrRegion);
            dicMerge.Add("HomeAddressStreet", addr.AddrStreet);

            addr = GetAddressesInfo(NormalData.TYPE.Office);
            dicMerge.Add("BusinessAddress", addr.AddrExt);
            dicMerge.Add("BusinessAddressCity", addr.AddrLocality);
            dicMerge.Add("BusinessAddressCountry", addr.AddrCountry);
            dicMerge.Add("BusinessAddressPostalCode", addr.AddrPostalCode);
            dicMerge.Add("BusinessAddressPostOfficeBox", addr.AddrPobox);
            dicMerge.Add("BusinessAddressState", addr.AddrRegion);
            dicMerge.Add("BusinessAddressStreet", addr.AddrStreet);

            addr = GetAddressesInfo(NormalData.TYPE.Other);
            dicMerge.Add("OtherAddress", addr.AddrExt);
            dicMerge.Add("OtherAddressCity", addr.AddrLocality);
            dicMerge.Add("OtherAddressCountry", addr.AddrCountry);
            dicMerge.Add("OtherAddressPostalCode", addr.AddrPostalCode);
            dicMerge.Add("OtherAddressPostOfficeBox", addr.AddrPobox);
            dicMerge.Add("OtherAddressState", addr.AddrRegion);
            dicMerge.Add("OtherAddressStreet", addr.AddrStreet);

            // Uri
            string x = string.Empty;
            string y = string.Empty;
            // Both strings start empty, and GetHomepageUriInfo relies on that to fill the first
            // free one.
            GetHomepageUriInfo(ref x, ref y);
            dicMerge.Add("PersonalHomePage", x);
            dicMerge.Add("BusinessHomePage", y);

            // The date keys are added only for dates strictly between MinValue and MaxValue, in
            // the "u" pattern, for example "2001-05-03 00:00:00Z". An unset date leaves its key
            // out, and GetDataDiff reports such a missing key as cleared when the other dictionary
            // has a value for it.
            if (this.Anniversary > DateTime.MinValue && this.Anniversary < DateTime.MaxValue)
            {
                dicMerge.Add("Anniversary", this.Anniversary.ToString("u"));
            }
            if (this.Birthday > DateTime.MinValue && this.Birthday < DateTime.MaxValue)
            {
                dicMerge.Add("Birthday", this.Birthday.ToString("u"));
            }

            return dicMerge;
        }

        /// <summary>
        /// Looks only at URL slots 0 and 1. Private and Other URLs fill the personal value first,
        /// then business; Office URLs fill business first, then personal; other types are skipped.
        /// Two Office URLs "a" and "b" give business "a" and personal "b".
        /// </summary>
        private void GetHomepageUriInfo(ref string sPersonal, ref string sBusiness)
        {
            for (int i = 0; i < 2; i ++ )
            {
                // Value.Length is read directly, so each of the first two slots must hold a
                // non-null Value.
                if (this.Url[i].Value.Length > 0)
                {
                    if (this.Url[i].Type == NormalData.TYPE.Private)
                    {
                        if (string.IsNullOrEmpty(sPersonal))
                        {
                            sPersonal = this.Url[i].Value;
                        }
                        else if (string.IsNullOrEmpty(sBusiness))
                        {
                            sBusiness = this.Url[i].Value;
                        }
                    }
                    else if (this.Url[i].Type == NormalData.TYPE.Office)
                    {
                        if (string.IsNullOrEmpty(sBusiness))
                        {
                            sBusiness = this.Url[i].Value;
                        }
                        else if (string.IsNullOrEmpty(sPersonal))
                        {
                            sPersonal = this.Url[i].Value;
                        }
                    }
                    else if (this.Url[i].Type == NormalData.TYPE.Other)
                    {
                        if (string.IsNullOrEmpty(sPersonal))
                        {
                            sPersonal = this.Url[i].Value;
                        }
                        else if (string.IsNullOrEmpty(sBusiness))
                        {
                            sBusiness = this.Url[i].Value;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Stops at the first slot whose AddrType matches and returns that slot object itself, not
        /// a copy. Writing to the result therefore changes this item when a match was found. With
        /// no match, a new Addresses is returned.
        /// </summary>
        public Addresses GetAddressesInfo(NormalData.TYPE type)
        {
            Addresses addr = new Addresses();
            for (int i = 0; i < this.Address.Length; i++)
            {
                if (this.Address[i].AddrType == type)
                {
                    addr = this.Address[i];
                    break;
                }
            }
            return addr;
        }

        /// <summary>
        /// Returns the number of the first slot with the given type, even when that number is
        /// empty. A later slot of the same type is not consulted, and "" is returned when no slot
        /// has the type.
        /// </summary>
        public string GetPhoneNumber(TelNumbers.TEL_TYPE telType)
        {
            for (int i = 0; i < this.TelNum.Length; i++)
            {
                if (this.TelNum[i].TelType == telType)
                {
                    return this.TelNum[i].TelNum;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 해쉬 테이블을 비교하여, 같지 않은 필드의 데이터를 리턴한다.
        /// </summary>
        /// <param name="oldData"></param>
        /// <param name="newData"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetDataDiff(Dictionary<string, string> oldData, Dictionary<string, string> newData)
        {
            // Maps every key whose value differs to the value from newData, so "" means the field
            // is now empty. Null and "" count as the same value.
            Dictionary<string, string> diffData = new Dictionary<string, string>();

            // 데이터 만들기. 같은 binary일경우에 모바일은 필드가 동일하다는 가정하에 만든다.
            Dictionary<string, string>.Enumerator enumServer = newData.GetEnumerator();
            while (enumServer.MoveNext())
            {
                string oldValue;
                // A key missing from oldData leaves oldValue null, which is then treated as empty.
                oldData.TryGetValue(enumServer.Current.Key, out oldValue);

                string strKey = (string.IsNullOrEmpty(enumServer.Current.Key)) ? string.Empty : enumServer.Current.Key;
                string strServer = (string.IsNullOrEmpty(enumServer.Current.Value)) ? string.Empty : enumServer.Current.Value;
                string strMobile = (string.IsNullOrEmpty(oldValue)) ? string.Empty : oldValue;

                // These key fragments match the phone and fax keys produced by GetDataDictionary.
                // Spaces are removed first, then IsEqualWithSpecial ignores parentheses and '*'.
                // For example, "(02) 123-4567" and "02123-4567" count as equal, while hyphens
                // still matter.
                if (strKey.Contains("TelephoneNumber") || strKey.Contains("FaxNumber") || strKey.Contains("ISDNNumber"))
                {
                    // 특수 기호쪽 처리. '*'가 폰에 있고 서버에는 없는 경우에 서버의 데이타를 넣는다.
                    if (!IsEqualWithSpecial(strServer.Replace(" ", ""), strMobile.Replace(" ", ""))) // 프로필 값이 다르다.
                    {
                        if (!(string.IsNullOrEmpty(strServer) && string.IsNullOrEmpty(strMobile))) // 어느 한쪽에 값이 있다.
                        {
                            // DAL의 구조에 맞도록 데이터르 보낸다.
                            diffData.Add(strKey, strServer);
                        }
                    }
                }
                else
                {
                    // Other keys are compared as exact, case-sensitive strings after null is
                    // turned into "".
                    if (strServer != strMobile)
                    {
                        if (!string.IsNullOrEmpty(strServer) || !string.IsNullOrEmpty(strMobile)) // 어느 한쪽에 값이 있다.
                        {
                            // DAL의 구조에 맞도록 데이터르 보낸다.
                            diffData.Add(strKey, strServer);
                        }
                    }
                }
            }

            // A key present only in oldData with a value is reported as "" so the field gets
            // cleared. Old Birthday "2001-05-03 00:00:00Z" with no Birthday in newData gives
            // Birthday mapped to "". Add cannot collide here because such a key never came from
            // newData.
            foreach (KeyValuePair<string, string> oldItem in oldData)
            {
                if (!newData.ContainsKey(oldItem.Key) && !string.IsNullOrEmpty(oldItem.Value))
                {
                    diffData.Add(oldItem.Key, string.Empty);
                }
            }

            return diffData;
        }

        private static bool IsEqualWithSpecial(string sSource, string sTarget)
        {
            // Inside the brackets '(', '*' and ')' are literal characters, so the pattern removes
            // each of those three characters wherever it appears. A new Regex is built on every
            // call.
            Regex rule = new Regex("[(*)]");
            if (rule.Replace(sSource, "") == rule.Replace(sTarget, ""))
                return true;

            return false;
        }

        /// <summary>
        /// Fills only fields that are empty in the target and set in the source. If any field is
        /// set on both sides with different values, it returns null instead of a partial merge.
        /// Like GetDataDiff, it pairs entries by key.
        /// </summary>
        public static Dictionary<string, string> GetMergeItemSource2Target(Dictionary<string, string> dataSource, Dictionary<string, string> dataTarget)
        {
            // Source Hobby "golf" with Spouse "", against target Hobby "" with Spouse "y", gives a
            // result holding only Hobby "golf"; Spouse is skipped because the source side is
            // empty. Source Hobby "golf" against target Hobby "chess" gives null. Keys present
            // only in the target never appear in the result.
            Dictionary<string, string> dataMerge = new Dictionary<string, string>();

            // Mobile 데이터 뽑기.
            Dictionary<string, string>.Enumerator enumMobile = dataSource.GetEnumerator();
            while (enumMobile.MoveNext())
            {
                string targetValue;
                dataTarget.TryGetValue(enumMobile.Current.Key, out targetValue);
                KeyValuePair<string, string> serverItem = new KeyValuePair<string, string>(enumMobile.Current.Key, targetValue);

                KeyValuePair<string, string> item = serverItem;
                // A key missing from the target gives null. Null differs from any non-empty source
                // value, so that source value is merged.
                if (item.Value != enumMobile.Current.Value)
                {
                    item = enumMobile.Current;
                    if (string.IsNullOrEmpty(item.Value) == false) //모바일 용의 값이 있다.
                    {
                        item = serverItem;
                        if (string.IsNullOrEmpty(item.Value)) //서버 용의 값이 없다.
                        {
                            // 서버에 비어 있고 모바일가 값이 있으므로 merge한다.
                            dataMerge.Add(enumMobile.Current.Key, enumMobile.Current.Value);
                        }
                        else //서버 용의 값이 있다 -> 충돌이 없으려면 Null.
                        {
                            // Returns null at the first conflict and drops everything merged so
                            // far, so callers must test the result for null before using it.
                            return null;
                        }
                    }
                }                
            }

            return dataMerge;
        }


        /// <summary>
        /// Returns -1 when target is null, 1 at the first enabled check that differs, and 0 when
        /// every enabled check matches. It reports equality, not an ordering, and checks run in the
        /// order name, phone, e-mail.
        /// </summary>
        public int Compare(PhonebookItem target, bool CheckName, bool CheckTel, bool CheckEmail)
        {
            PhonebookItem current = this;

            if (current == null || target == null)
            {
                return -1;
            }

            string a = string.Empty;
            string b = string.Empty;

            if (CheckName)
            {
                a = PhonebookEditPopupHelper.ComposeDisplayNameFromName(current);
                b = PhonebookEditPopupHelper.ComposeDisplayNameFromName(target);

                // Names of different length return 1 at once. Reaching the next test with one name
                // empty therefore means both are empty, and empty names count as a match.
                if (a.Length != b.Length)
                {
                    return 1;
                }
                if (a.Length > 0 && b.Length > 0)
                {
                    if (a.Equals(b) == false)
                    {
                        return 1;
                    }
                }
            }
            if (CheckTel)
            {
                // Null and empty KeyNumber count as the same value. Only the key number is
                // compared, not the full phone list.
                a = string.IsNullOrEmpty(current.KeyNumber) ? string.Empty : current.KeyNumber;
                b = string.IsNullOrEmpty(target.KeyNumber) ? string.Empty : target.KeyNumber;
                if (a != b)
                {
                    return 1;
                }
            }
            if (CheckEmail)
            {
                // Only e-mail slot 0 is compared. The remaining e-mail slots play no part in the
                // result.
                a = string.IsNullOrEmpty(current.Email[0].Value) ? string.Empty : current.Email[0].Value;
                b = string.IsNullOrEmpty(target.Email[0].Value) ? string.Empty : target.Email[0].Value;
                if (a != b)
                {
                    return 1;
                }
            }
            return 0;
        }

        //current : 현재 새붉게 하는 Phonebookitem
        //datalist : 단축번호 검사할 phonebookitem list
        public void WeedOutShortcutData(PhonebookItems dataList)
        {           
            // For each of this item's phone slots with a shortcut other than -1, searches every
            // number of every item in dataList. At the first item holding the same shortcut, this
            // slot's shortcut becomes -1 and the search moves to the next slot. A slot with
            // shortcut 3 is cleared if any listed item has a number with shortcut 3, and items in
            // the list are never changed.
            bool bFound = false;

            foreach (TelNumbers currentData in this.TelNum)
            {
                bFound = false;

                if (currentData != null)
                {
                    if (currentData.TelShortCut != -1)
                    {
                        foreach (PhonebookItem compareData in dataList)
                        {
                            foreach (TelNumbers compareTelnum in compareData.TelNum)
                            {
                                if (compareTelnum != null)
                                {
                                    if (compareTelnum.TelShortCut != -1 && currentData.TelShortCut == compareTelnum.TelShortCut)
                                    {
                                        currentData.TelShortCut = -1;
                                        bFound = true;
                                        break;
                                    }
                                }
                            }

                            // bFound stops the loop over list items once a match has cleared the
                            // shortcut. It is reset for each slot at the top of the outer loop.
                            if (bFound)
                            {
                                break;
                            }

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Maps "A", "B", "O" and "AB" to 0 to 3, and anything else, including null or lowercase
        /// text, to 4. ConvertIndexToBlood reverses the mapping, so "AB" gives 3 and back "AB",
        /// while "x" gives 4 and back "".
        /// </summary>
        public int ConvertBloodToIndex()
        {

            switch (this.BloodType)
            {
                case "A":
                    return 0;
                case "B":
                    return 1;
                case "O":
                    return 2;
                case "AB":
                    return 3;
                default:
                    return 4;
            }

        }

        /// <summary>
        /// Indexes 0 to 3 give the four blood types. Any other index, such as 4 or -1, clears
        /// BloodType to "".
        /// </summary>
        public void ConvertIndexToBlood(int index)
        {
            switch (index)
            {
                case 0:
                    this.BloodType = "A";
                    break;
                case 1:
                    this.BloodType = "B";
                    break;
                case 2:
                    this.BloodType = "O";
                    break;
                case 3:
                    this.BloodType = "AB";
                    break;
                default:
                    this.BloodType = string.Empty;
                    break;
            }
        }


        public static bool CheckValidTelChars(String presentString, bool stringType, Key input, Char e)
        {
            // The key path always accepts main-row and numpad digits. P, W, + (OemPlus or Add), *
            // (D8 or Multiply) and # (D3) are accepted only when presentString contains that exact
            // character, so "pPwW+*#" enables all of them. D8 and D3 are digit keys and already
            // pass through IsNumKey on their own.
            if (stringType)
            {
                if (IsNumKey(input) || (presentString.Contains("P") && input == Key.P) || (presentString.Contains("W") && input == Key.W) || (presentString.Contains("+") && (input == Key.OemPlus || input == Key.Add)) ||
                    (presentString.Contains("*") && (input == Key.D8 || input == Key.Multiply)) || (presentString.Contains("#") && input == Key.D3))
                {   // 문자열 입력을 Key input로만 처리하고자 했는데 회귀 테스트 과정에서 control + v 처리가 되지 않는 결점 발견
                    // control + v의 뒷문자가 p, w이므로 이를 구분하기 위해 부득이 e char 정보를 이용
                    return true;
                }

                return false;
            }
            // The character path accepts a digit, or e upper-cased when presentString contains it.
            // With "pPwW+*#", 'w' becomes "W" and passes, while 'x' becomes "X" and fails.
            return (IsNumChar(e) || presentString.Contains(e.ToString().ToUpper()));
        }

        /// <summary>
        /// Relies on D0 to D9 and NumPad0 to NumPad9 being contiguous values in the WPF Key
        /// enumeration, so two range checks cover all twenty digit keys.
        /// </summary>
        private static bool IsNumKey(Key key)
        {
            return (((int)key >= (int)Key.D0 && (int)key <= (int)Key.D9) || ((int)key >= (int)Key.NumPad0 && (int)key <= (int)Key.NumPad9));
        }

        /// <summary>
        /// Only ASCII '0' to '9' count, so full-width or other Unicode digits are rejected, unlike
        /// with char.IsDigit.
        /// </summary>
        private static bool IsNumChar(Char ch)
        {
            return (ch >= '0' && ch <= '9');
        }

        public static bool CheckEmailFormat(String emailStr)
        {
            if (string.IsNullOrEmpty(emailStr)) return true;
            return emailStr.Contains("@") && emailStr.LastIndexOf("@") < emailStr.LastIndexOf(".");
        }

        public static bool ValidateDateTypeChange(String src)
        {
            //양력 음력 타입 판별의 기준은 음력월의 수가 12개가 아니라 13개이고 (이경우 음력 1월이 2회 출현 되는 경우이다 2012.11.10 기준으로 1월(양력 12월 ~ 01월 08일), 1월(01월 09일 ~ 02월 09일)), 
            //그러면서 2월 첫번째 달을 1월이라고 취급하고 있는 경우에 값이 달라지는 문제를 바로 잡아준다.
            //이 예외는 KoreanLunisolar가 2028년 까지로 만들어져 있기에 2029년부터의 변환에서 또 다시 발생할 수 있다.
            if (String.IsNullOrEmpty(src)) return false;
            // DateTime.Parse throws on text it cannot read. KoreanLunisolarCalendar is given the
            // Gregorian year and month numbers of the parsed date, and its methods throw for years
            // outside the calendar's supported range.
            DateTime work = DateTime.Parse(src);
            EastAsianLunisolarCalendar kolc = new KoreanLunisolarCalendar();
            int year = work.Year;
            int month = work.Month;
            // GetLeapMonth gives the 1-based position of the leap month in that year, so leapMonth
            // - 1 is the month it repeats. The method returns true when the date's Gregorian month
            // number equals that value; if the leap month sits at position 4, any date in month 3
            // gives true.
            if (kolc.GetMonthsInYear(year) > 12) //이 연도 음력에서 월의 수가 12개가 아니라 13개이다 그 다음 달은 공백달 성격
            {
                int leapMonth = kolc.GetLeapMonth(year);
                if (month == leapMonth - 1) //공백달 성격인 달 
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// TOUCHWIZ2, TOUCHWIZ, DOMESTIC and LOCAL match in any letter case because of ToUpper.
        /// ANDROID must appear in upper case somewhere in the string. Anything else, such as
        /// "Standard", gives TelType, and a null template throws.
        /// </summary>
        public static PROFILECATEGORY_PHONEBOOK GetValidTelTypePathByTemplate(String template)
        {
            // 템플릿에 따라 DB에 결과를 적는 방식이 다른 부분에 대한 처리
            if (template.ToUpper() == "TOUCHWIZ2" || template.ToUpper() == "TOUCHWIZ" || template.ToUpper() == "DOMESTIC" || template.Contains("ANDROID") || template.ToUpper() == "LOCAL")
            {
                return PROFILECATEGORY_PHONEBOOK.TelType_Domestic;
            }
            else
            {
                return PROFILECATEGORY_PHONEBOOK.TelType;
            }

        }   

    }    
}
