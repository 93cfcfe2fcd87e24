/*
 * Imports and exports phone contacts as delimited text. GetCSVHeader reads the header row and
 * recognizes a fixed column layout (PMP, PMP_NoGrp, PCLink or Google); for the first three it
 * builds a ready column mapping, and otherwise MappingHeader or GetCSVPasringData match header
 * text against the localized phonebook labels in m_PhoneBookHeader. GetCSVItems loads the data
 * rows, and doMapping turns each row into a PhonebookItem through MakePhonebookItem, collecting
 * groups, sync accounts and group links into one PhoneBookData. Export goes the other way: it
 * writes one quoted row per item in the same label order, under the header kept in m_PbkHdrExport.
 * Most state lives in instance fields (source type, header lists, mapping, relation column
 * positions), so the header must be read before matching or mapping, and the rows must be loaded
 * before MappingHeader runs its layout check.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Linq;

using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;
using System.Diagnostics;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// One instance carries the state of one import or export run. GetCSVHeader and the
    /// parameterless GetCSVItems read SourceFilePath, Encoding and DelimiterType, so these must be
    /// set first; Encoding and DelimiterType also shape the exported file.
    /// </summary>
    public class CSVUtil
    {
        /// <summary>
        /// Fixed PMP layout. Column 0 of each row is a localized phonebook label and column 1 is
        /// the exact header text such a file carries. IsSourceType compares header cells to column
        /// 1 in row order, and SetMappingInfo maps row i to CSV column i, so the row order is the
        /// expected column order. Of the 16 rows, the group row is the one a PMP_NoGrp file leaves
        /// out.
        /// </summary>
        protected string[,] m_fieldsPMP = new string[,]
        {
            { @Kies.Locale.Resources.Res.MNU_TwoPhoneMode, "투폰모드" },
            { @Kies.Locale.Resources.Res.MNU_FirstName, "이름" },
            { @Kies.Locale.Resources.Res.MNU_Group, "그룹" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "1(" + @Kies.Locale.Resources.Res.MNU_Type + ")", "종류" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "1(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "전화번호1" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "2(" + @Kies.Locale.Resources.Res.MNU_Type + ")", "종류" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "2(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "전화번호2" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "3(" + @Kies.Locale.Resources.Res.MNU_Type + ")", "종류" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "3(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "전화번호3" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "4(" + @Kies.Locale.Resources.Res.MNU_Type + ")", "종류" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "4(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "전화번호4" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "5(" + @Kies.Locale.Resources.Res.MNU_Type + ")", "종류" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "5(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "전화번호5" },
            { @Kies.Locale.Resources.Res.MNU_Email + "1(" + @Kies.Locale.Resources.Res.MNU_Address + ")", "이메일" },
            { @Kies.Locale.Resources.Res.MNU_Address + "1(" + @Kies.Locale.Resources.Res.MNU_ExtendedAddress + ")", "주소" },
            { @Kies.Locale.Resources.Res.MNU_Memo, "메모" },
        };

        /// <summary>
        /// Fixed PCLink layout in the same two-column form: 12 rows, header text in column 1,
        /// expected in exactly this column order. MakePhonebookItem gives the phone and address
        /// rows fixed types by slot number, so reordering rows here changes those types.
        /// </summary>
        protected string[,] m_fieldsPCLink = new string[,]
        {
            { @Kies.Locale.Resources.Res.MNU_FirstName, "이름" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName+"1(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "집전화" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName+"2(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "휴대폰" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName+"3(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "회사전화" },
            { @Kies.Locale.Resources.Res.MNU_DetailPhoneName+"4(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", "기타전화" },
            { @Kies.Locale.Resources.Res.MNU_Email + "1(" + @Kies.Locale.Resources.Res.MNU_Address + ")", "이메일" },
            { @Kies.Locale.Resources.Res.MNU_Memo, "메모" },
            { @Kies.Locale.Resources.Res.MNU_Address + "1(" + @Kies.Locale.Resources.Res.MNU_ExtendedAddress + ")", "집주소" },
            { @Kies.Locale.Resources.Res.MNU_Address + "2(" + @Kies.Locale.Resources.Res.MNU_ExtendedAddress + ")", "회사주소" },
            { @Kies.Locale.Resources.Res.MNU_OfficialTitle, "직책" },
            { @Kies.Locale.Resources.Res.MNU_Department, "부서" },
            { @Kies.Locale.Resources.Res.MNU_Company, "회사이름" },
        };
        /// <summary>
        /// The 27 header cells a Google export must start with, in this order. IsSourceType accepts
        /// a file whose first 27 cells equal these exactly and ignores any further columns, such as
        /// the phone, email and relation columns that are matched later by text.
        /// </summary>
        protected string[] m_fieldsGoogle = new string[]
        {
            "Name",
            "Given Name", "Additional Name", "Family Name",
            "Yomi Name", "Given Name Yomi",  "Additional Name Yomi", "Family Name Yomi",
            "Name Prefix",  "Name Suffix", "Initials", "Nickname", "Short Name", "Maiden Name",
            "Birthday", "Gender", "Location", "Billing Information", "Directory Server", "Mileage", "Occupation", "Hobby", "Sensitivity", "Priority", "Subject", "Notes", "Group Membership",
        };
        /// <summary>
        /// Localized relation labels paired with Google relation words. CompareGoogleFieldPhonebook
        /// walks column 0 of these rows, so each label here is accepted for a Google header of the
        /// form RelationN-Value.
        /// </summary>
        protected string[,] m_fieldsGoogleRelation = new string[,]
        {
            { @Kies.Locale.Resources.Res.MNU_Manager, "Manager" },
            { @Kies.Locale.Resources.Res.MNU_CustomerID, "Partner" },
            { @Kies.Locale.Resources.Res.MNU_AssistantName, "Assistant" },
            { @Kies.Locale.Resources.Res.MNU_Spouse, "Spouse" },
            { @Kies.Locale.Resources.Res.MNU_Children, "Child" },
        };
        /// <summary>
        /// Dialling prefixes that AddSpaceToIntlNumber tries, in array order, against the digits
        /// after a leading '+'. The first prefix that begins the number decides where a space is
        /// inserted; a number that starts with none of them gets the space after its third digit.
        /// </summary>
        protected string[] m_countryCodes = new string[]
        {
            "1",
            "20",
            "27",
            "30",
            "31",
            "32",
            "33",
            "34",
            "36",
            "39",
            "40",
            "41",
            "43",
            "44",
            "45",
            "46",
            "47",
            "48",
            "49",
            "51",
            "52",
            "53",
            "54",
            "55",
            "56",
            "57",
            "58",
            "60",
            "61",
            "62",
            "63",
            "64",
            "65",
            "66",
            "7",
            "81",
            "82",
            "84",
            "90",
            "91",
            "92",
            "93",
            "94",
            "95",
            "98",
        };
        /// <summary>
        /// Comma makes ',' the separator, and every other value gives a tab, both when parsing and
        /// when writing.
        /// </summary>
        public DelimiterType DelimiterType { get; set; }
        public System.Text.Encoding Encoding { get; set; }
        /// <summary>
        /// Set by DetectSourceType and read by MatchFieldPhonebook, GetTelType, GetGroupName and
        /// many branches of MakePhonebookItem, so the header or mapping must be analysed before
        /// rows are parsed or fields matched.
        /// </summary>
        protected SourceType m_SrcType;
        /// <summary>
        /// Localized phonebook labels built by InitPhoneBookHeader. A label's position in this list
        /// is the phonebook index kept in MappingInfo, and entry 0 is the NoItemSelected label that
        /// MakePhonebookItem skips.
        /// </summary>
        public List<string> m_PhoneBookHeader;
        /// <summary>
        /// Export header: m_PhoneBookHeader without entry 0, each label quote-escaped, which gives
        /// 224 names that line up with the values GetPhonebookItem writes.
        /// </summary>
        public List<string> m_PbkHdrExport;
        /// <summary>
        /// Header cells from the last GetCSVHeader call, with blank cells kept as empty strings and
        /// trailing blanks removed, so index i is CSV column i.
        /// </summary>
        public List<string> m_CSVHeader;
        /// <summary>
        /// Rows from the last parameterless GetCSVItems call, header excluded. CheckNokiaCSVFile
        /// inspects the first row, so MappingHeader can only recognise that layout after the rows
        /// are loaded.
        /// </summary>
        public List<string[]> _csvParsedItemList;
        /// <summary>
        /// Current label-to-column mapping. SetMappingInfo, MappingHeader and MakeNokiaMappingTable
        /// refill it in place, while doMapping replaces it with the caller's own list rather than a
        /// copy.
        /// </summary>
        public List<MappingInfo> m_MappingInfo;
        /// <summary>
        /// Relation number that CompareGoogleFieldPhonebook expects next. DetectSourceType resets
        /// it to 1 on a Google header and each successful relation match adds one, so the first
        /// accepted column is Relation1-Value, the next Relation2-Value.
        /// </summary>
        protected int m_RelationCountForGoogle;
        /// <summary>
        /// Column positions of Google headers that start with Relation and end with Type, in header
        /// order. MakePhonebookItem pairs entry i here with entry i of m_IdxGoogleRelationValue.
        /// </summary>
        public List<int> m_IdxGoogleRelationType;
        /// <summary>
        /// Column positions of Google headers that start with Relation and end with Value, in
        /// header order; they are paired with the type columns by list position.
        /// </summary>
        public List<int> m_IdxGoogleRelationValue;
        /// <summary>
        /// Created empty by the constructor. Export takes a parameter with the same name, which
        /// hides this field inside that method.
        /// </summary>
        public PhoneBookData m_PhonebookData;
        public SourceType SourceType
        {
            get
            {
                return this.m_SrcType;
            }
        }

        public string SourceFilePath { get; set; }

        public CSVMode CSVMode { get; set; }

        /// <summary>
        /// Allocates every list so no member needs a null check, then builds the label lists once;
        /// later calls to InitPhoneBookHeader rebuild them in place.
        /// </summary>
        public CSVUtil()
        {
            m_PhoneBookHeader = new List<string>();
            m_PbkHdrExport = new List<string>();
            m_CSVHeader = new List<string>();

            _csvParsedItemList = new List<string[]>();
            m_MappingInfo = new List<MappingInfo>();

            // Google Relation Field Type/Name Idx
            m_IdxGoogleRelationType = new List<int>();
            m_IdxGoogleRelationValue = new List<int>();

            m_PhonebookData = new PhoneBookData();
            InitPhoneBookHeader();
        }

        /// <summary>
        /// Rebuilds the label list from the current resource strings and derives the export header
        /// from it. The layout is NoItemSelected, 9 name and company labels, 14 phone slots of 3,
        /// 10 email and 10 homepage slots of 2, 10 address slots of 9, 4 date labels, 15 single
        /// labels, 10 messenger slots of 2 and 4 closing labels: 225 in all. GetPhonebookItem
        /// writes values in the same order, so the two must change together. The returned list is
        /// the live field, not a copy.
        /// </summary>
        public List<string> InitPhoneBookHeader()
        {
            // Both lists are cleared first, so a repeated call, such as GetCSVPasringData's call
            // after the constructor already ran this, does not append a second set.
            m_PhoneBookHeader.Clear();
            m_PbkHdrExport.Clear();

            // Entry 0 is the NoItemSelected label. Mapping a column to it maps the column to
            // nothing, and MakePhonebookItem skips it.
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_NoItemSelected);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Group);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_LastName);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_FirstName);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_DisplayName);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_NickName);
            m_PhoneBookHeader.Add(string.Format("{0}({1})", @Kies.Locale.Resources.Res.MNU_ReadingName, @Kies.Locale.Resources.Res.MNU_LastName));
            m_PhoneBookHeader.Add(string.Format("{0}({1})", @Kies.Locale.Resources.Res.MNU_ReadingName, @Kies.Locale.Resources.Res.MNU_FirstName));
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_OfficialTitle);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Company);

            // Each phone slot adds type, number and speed dial in that order. Entries 0 to 9 are
            // already placed, so slot 1 takes positions 10, 11 and 12, slot 2 takes 13, 14 and 15,
            // and slot 14 ends at 51.
            for (int i = 1; i <= 14; i++)
            {
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_DetailPhoneName, i, @Kies.Locale.Resources.Res.MNU_Type));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_DetailPhoneName, i, @Kies.Locale.Resources.Res.MNU_TelephoneNumber));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_DetailPhoneName, i, @Kies.Locale.Resources.Res.MNU_SpeedDial));
            }

            // Email slots follow at positions 52 to 71, type then address for each of the 10
            // slots.
            for (int i = 1; i <= 10; i++)
            {
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Email, i, @Kies.Locale.Resources.Res.MNU_Type));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Email, i, @Kies.Locale.Resources.Res.MNU_Address));
            }

            // Homepage slots take positions 72 to 91, again type then address.
            for (int i = 1; i <= 10; i++)
            {
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_DetailHomepageName, i, @Kies.Locale.Resources.Res.MNU_Type));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_DetailHomepageName, i, @Kies.Locale.Resources.Res.MNU_Address));
            }

            // Each address slot adds nine labels: home/office type, domestic/overseas, PO box,
            // extended address, street, locality, region, country and zip. Slot 1 starts at 92 and
            // slot 10 ends at 181.
            for (int i = 1; i <= 10; i++)
            {
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2}/{3})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_OwnedHouse, @Kies.Locale.Resources.Res.MNU_Office));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2}/{3})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_Domestic, @Kies.Locale.Resources.Res.MNU_Oversea));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_AddrPOBox));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_ExtendedAddress));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_AddrStreet));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_AddrLocality));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_AddrRegion));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_Country));
                m_PhoneBookHeader.Add(string.Format("{0}{1}({2})", @Kies.Locale.Resources.Res.MNU_Address, i,
                    @Kies.Locale.Resources.Res.MNU_AddrZip));
            }
            // Birthday date, birthday solar/lunar, anniversary date and anniversary solar/lunar
            // take positions 182 to 185.
            m_PhoneBookHeader.Add(string.Format("{0}({1})", Kies.Locale.Resources.Res.MNU_Birthday
                , Kies.Locale.Resources.Res.MNU_Date));
            m_PhoneBookHeader.Add(string.Format("{0}({1}/{2})", Kies.Locale.Resources.Res.MNU_Birthday
                , Kies.Locale.Resources.Res.MNU_Solar, Kies.Locale.Resources.Res.MNU_Lunar));

            m_PhoneBookHeader.Add(string.Format("{0}({1})", Kies.Locale.Resources.Res.MNU_Anniversary
                , Kies.Locale.Resources.Res.MNU_Date));
            m_PhoneBookHeader.Add(string.Format("{0}({1}/{2})", Kies.Locale.Resources.Res.MNU_Anniversary
                , Kies.Locale.Resources.Res.MNU_Solar, Kies.Locale.Resources.Res.MNU_Lunar));

            // Fifteen single labels, from blood type to assistant telephone, take positions 186 to
            // 200. The image file label at 188 is always exported as an empty cell.
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_BloodType);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Hobby);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_ImageFile);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Memo);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_VoiceRecognition);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_TwoPhoneMode);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_TitleName);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_NameSuffix);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_MiddleName);
            m_PhoneBookHeader.Add(string.Format("{0}({1})", Kies.Locale.Resources.Res.MNU_ReadingName
                , Kies.Locale.Resources.Res.MNU_MiddleName));
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Spouse);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Children);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Department);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_AssistantName);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_AssistantTelephone);

            // Messenger slots take positions 201 to 220, with the type label before the value
            // label of each slot.
            for (int i = 1; i <= 10; i++)
            {
                m_PhoneBookHeader.Add(string.Format(@Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}(" + @Kies.Locale.Resources.Res.MNU_Type + ")", i));
                m_PhoneBookHeader.Add(string.Format(@Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}", i));
            }

            // Government ID, customer ID, account and manager close the list at positions 221 to
            // 224.
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_GovernmentID);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_CustomerID);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Account);
            m_PhoneBookHeader.Add(@Kies.Locale.Resources.Res.MNU_Manager);

            // Starts at 1 to leave out NoItemSelected, so the export header has 224 names, one per
            // value GetPhonebookItem writes. GetValue doubles any quote inside a label.
            for (int i = 1; i < m_PhoneBookHeader.Count(); i++)
            {
                m_PbkHdrExport.Add(GetValue(m_PhoneBookHeader[i]));
            }
            return m_PhoneBookHeader;
        }

        private string GetDelemiter(DelimiterType _delimiter)
        {
            if (_delimiter == DelimiterType.Comma)
                return ",";

            return "\t";
        }

        /// <summary>
        /// Parses a lowercase type word of the kind GetNormalDataTypeString writes. Matching is
        /// exact and case-sensitive: null or empty gives None, and any other word, including
        /// "custom" or "Home" with a capital, gives Other.
        /// </summary>
        private CommonTypeElement.TYPE GetNormalDataType(string value)
        {
            if (string.IsNullOrEmpty(value))
                return CommonTypeElement.TYPE.None;

            switch (value)
            {
                case "private":
                    return CommonTypeElement.TYPE.Private;
                case "office":
                    return CommonTypeElement.TYPE.Office;
                case "other":
                    return CommonTypeElement.TYPE.Other;
                case "mobile":
                    return CommonTypeElement.TYPE.Mobile;
                case "home":
                    return CommonTypeElement.TYPE.Home;
                case "work":
                    return CommonTypeElement.TYPE.Work;
                case "googletalk":
                    return CommonTypeElement.TYPE.GoogleTalk;
                case "windowslive":
                    return CommonTypeElement.TYPE.WindowsLive;
                case "aim":
                    return CommonTypeElement.TYPE.AIM;
                case "icq":
                    return CommonTypeElement.TYPE.ICQ;
                case "jabber":
                    return CommonTypeElement.TYPE.Jabber;
                case "qq":
                    return CommonTypeElement.TYPE.QQ;
                case "skype":
                    return CommonTypeElement.TYPE.Skype;
                case "yahoo":
                    return CommonTypeElement.TYPE.Yahoo;
                case "default":
                    return CommonTypeElement.TYPE.Default;
                case "none":
                    return CommonTypeElement.TYPE.None;
                default:
                    return CommonTypeElement.TYPE.Other;
            }
        }

        /// <summary>
        /// Reverse of GetNormalDataType, used on export. Custom is written as "custom", which
        /// GetNormalDataType reads back as Other, and any type without a case here is written as
        /// "none".
        /// </summary>
        private string GetNormalDataTypeString(CommonTypeElement.TYPE type)
        {
            switch (type)
            {
                case CommonTypeElement.TYPE.Private:
                    return "private";
                case CommonTypeElement.TYPE.Office:
                    return "office";
                case CommonTypeElement.TYPE.Other:
                    return "other";
                case CommonTypeElement.TYPE.Mobile:
                    return "mobile";
                case CommonTypeElement.TYPE.Custom:
                    return "custom";
                case CommonTypeElement.TYPE.Home:
                    return "home";
                case CommonTypeElement.TYPE.Work:
                    return "work";
                case CommonTypeElement.TYPE.GoogleTalk:
                    return "googletalk";
                case CommonTypeElement.TYPE.WindowsLive:
                    return "windowslive";
                case CommonTypeElement.TYPE.AIM:
                    return "aim";
                case CommonTypeElement.TYPE.ICQ:
                    return "icq";
                case CommonTypeElement.TYPE.Jabber:
                    return "jabber";
                case CommonTypeElement.TYPE.QQ:
                    return "qq";
                case CommonTypeElement.TYPE.Skype:
                    return "skype";
                case CommonTypeElement.TYPE.Yahoo:
                    return "yahoo";
                case CommonTypeElement.TYPE.Default:
                    return "default";
                default:
                    return "none";
            }
        }

        /// <summary>
        /// Google address type: HOME and WORK in any letter case become Private and Office, empty
        /// gives None and anything else gives Other. Unlike the email variant it neither trims nor
        /// drops a leading '*', so "* Home" gives Other.
        /// </summary>
        private CommonTypeElement.TYPE GetGoogleAddressType(string value)
        {
            if (string.IsNullOrEmpty(value))
                return CommonTypeElement.TYPE.None;
            switch (value.ToUpper())
            {
                case "HOME":
                    return CommonTypeElement.TYPE.Private;
                case "WORK":
                    return CommonTypeElement.TYPE.Office;
            }
            return CommonTypeElement.TYPE.Other;
        }

        /// <summary>
        /// Same mapping as GetGoogleAddressType, applied after trimming and dropping one leading
        /// '*' marker, so " * Work " becomes "Work" and then Office.
        /// </summary>
        private CommonTypeElement.TYPE GetGoogleEmailType(string value)
        {
            if (string.IsNullOrEmpty(value))
                return CommonTypeElement.TYPE.None;
            value = value.Trim();
            if (value.StartsWith("*"))
                value = value.Substring(1).Trim();
            switch (value.ToUpper())
            {
                case "HOME":
                    return CommonTypeElement.TYPE.Private;
                case "WORK":
                    return CommonTypeElement.TYPE.Office;
            }
            return CommonTypeElement.TYPE.Other;
        }

        /// <summary>
        /// Maps a Google IM service name, after the same trim and '*' removal, to a messenger type
        /// in any letter case. "YAHOO!" needs the exclamation mark and MSN maps to WindowsLive. An
        /// unknown name gives Custom, which MakePhonebookItem stores with a "Custom(name)" type
        /// string.
        /// </summary>
        private CommonTypeElement.TYPE GetGoogleMessengerType(string value)
        {
            if (string.IsNullOrEmpty(value))
                return CommonTypeElement.TYPE.None;
            value = value.Trim();
            if (value.StartsWith("*"))
                value = value.Substring(1).Trim();
            switch (value.ToUpper())
            {
                case "GOOGLE TALK":
                    return CommonTypeElement.TYPE.GoogleTalk;
                case "AIM":
                    return CommonTypeElement.TYPE.AIM;
                case "YAHOO!":
                    return CommonTypeElement.TYPE.Yahoo;
                case "SKYPE":
                    return CommonTypeElement.TYPE.Skype;
                case "QQ":
                    return CommonTypeElement.TYPE.QQ;
                case "MSN":
                    return CommonTypeElement.TYPE.WindowsLive;
                case "ICQ":
                    return CommonTypeElement.TYPE.ICQ;
                case "JABBER":
                    return CommonTypeElement.TYPE.Jabber;
            }
            return CommonTypeElement.TYPE.Custom;
        }

        // string:99/99/99, int:0~23, int: 0~59
        private bool GetDateTime(string date, int hour, int minute, out DateTime dateTime)
        {
            // Joins the parts into text such as "12/31/99 0:0" and parses it with the current
            // culture, so a date order that culture does not accept fails. TryParse reports
            // failure with false and never throws; the callers here pass 0 and 0 for a date-only
            // value.
            return DateTime.TryParse(string.Format("{0} {1}:{2}", date, hour, minute), out dateTime);
        }

        /// <summary>
        /// Checks whether a header list holds exactly the cells of one fixed layout. PMP and PCLink
        /// need an equal cell count and equal text in every position, PMP_NoGrp needs the PMP cells
        /// minus the group row, and Google needs only its 27 leading cells to match. A null header
        /// or any other type gives false. Equals here is ordinal and case-sensitive.
        /// </summary>
        private bool IsSourceType(SourceType type, List<string> header)
        {
            switch (type)
            {
                case SourceType.PMP:
                    {
                        // upper - lower + 1 is the row count, 16 for the PMP table, and the header
                        // must have exactly that many cells.
                        if (header == null || m_fieldsPMP.GetUpperBound(0) - m_fieldsPMP.GetLowerBound(0) + 1 != header.Count)
                            return false;
                        for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                            if (!m_fieldsPMP[i, 1].Equals(header[i]))
                                return false;
                    }
                    return true;
                case SourceType.PMP_NoGrp:
                    {
                        int j = 0;
                        // No + 1 here: the header must have 15 cells, one fewer than the table,
                        // because the group row is skipped below and j advances only for compared
                        // rows.
                        if (header == null || m_fieldsPMP.GetUpperBound(0) - m_fieldsPMP.GetLowerBound(0) != header.Count)
                            return false;
                        for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                        {
                            // The group row is found by its label rather than by position, so it
                            // would still be skipped if the table were reordered.
                            if (m_fieldsPMP[i, 0].Equals(Kies.Locale.Resources.Res.MNU_Group))
                                continue;
                            if (!m_fieldsPMP[i, 1].Equals(header[j++]))
                                return false;
                        }
                    }
                    return true;
                case SourceType.PCLink:
                    {
                        if (header == null || m_fieldsPCLink.GetUpperBound(0) - m_fieldsPCLink.GetLowerBound(0) + 1 != header.Count)
                            return false;
                        for (int i = m_fieldsPCLink.GetLowerBound(0); i <= m_fieldsPCLink.GetUpperBound(0); i++)
                            if (!m_fieldsPCLink[i, 1].Equals(header[i]))
                                return false;
                    }
                    return true;
                case SourceType.Google:
                    {
                        // Uses > rather than !=, so a Google header may be longer than the 27
                        // fixed cells; only that fixed prefix is compared.
                        if (header == null || m_fieldsGoogle.GetUpperBound(0) - m_fieldsGoogle.GetLowerBound(0) + 1 > header.Count)
                            return false;
                        for (int i = m_fieldsGoogle.GetLowerBound(0); i <= m_fieldsGoogle.GetUpperBound(0); i++)
                            if (!m_fieldsGoogle[i].Equals(header[i]))
                                return false;
                    }
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Builds a header from the mapping's CSVHeaderItem values in list order and checks that,
        /// so a mapping kept in CSV column order is tested like the file header itself. A null
        /// mapping gives a null header and therefore false.
        /// </summary>
        private bool IsSourceType(SourceType type, List<MappingInfo> mapInfo)
        {
            List<string> strHeader = null;
            if (mapInfo != null)
            {
                strHeader = new List<string>();
                foreach (MappingInfo mi in mapInfo)
                    strHeader.Add(mi.CSVHeaderItem);
            }
            return IsSourceType(type, strHeader);
        }
        /// <summary>
        /// Builds the mapping for the fixed layouts from the tables alone, with no header-text
        /// matching. Each entry gets the table label, the table header text, the label's position
        /// in m_PhoneBookHeader (-1 when the label is absent) and the CSV column. For Google and
        /// Unknown the switch does nothing, and m_MappingInfo keeps whatever it held before.
        /// </summary>
        private void SetMappingInfo()
        {
            switch (m_SrcType)
            {
                case SourceType.PMP:
                    m_MappingInfo.Clear();
                    for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                        m_MappingInfo.Add(new MappingInfo(m_fieldsPMP[i, 0], m_fieldsPMP[i, 1],
                            m_PhoneBookHeader.IndexOf(m_fieldsPMP[i, 0]), i));
                    break;
                case SourceType.PMP_NoGrp:
                    m_MappingInfo.Clear();
                    int j = 0;
                    // j counts only the columns actually present. With the group row skipped,
                    // FirstName stays at column 1 but phone 1 type moves from column 3 to column
                    // 2, and every later row likewise moves one column left.
                    for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                        if (m_fieldsPMP[i, 0].Equals(Kies.Locale.Resources.Res.MNU_Group))
                            continue;
                        else
                            m_MappingInfo.Add(new MappingInfo(m_fieldsPMP[i, 0], m_fieldsPMP[i, 1],
                                m_PhoneBookHeader.IndexOf(m_fieldsPMP[i, 0]), j++));
                    break;
                case SourceType.PCLink:
                    m_MappingInfo.Clear();
                    for (int i = m_fieldsPCLink.GetLowerBound(0); i <= m_fieldsPCLink.GetUpperBound(0); i++)
                        m_MappingInfo.Add(new MappingInfo(m_fieldsPCLink[i, 0], m_fieldsPCLink[i, 1],
                            m_PhoneBookHeader.IndexOf(m_fieldsPCLink[i, 0]), i));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Picks the first layout whose check passes, in the order PMP, PMP_NoGrp, PCLink, Google;
        /// the two PMP checks cannot both pass because their cell counts differ by one. A Google
        /// match also resets the relation counter and collects the relation column positions. If
        /// nothing matches, the type becomes Unknown.
        /// </summary>
        private void DetectSourceType(List<string> header)
        {
            if (IsSourceType(SourceType.PMP, header))
            {
                m_SrcType = SourceType.PMP;
            }
            else if (IsSourceType(SourceType.PMP_NoGrp, header))
            {
                m_SrcType = SourceType.PMP_NoGrp;
            }
            else if (IsSourceType(SourceType.PCLink, header))
            {
                m_SrcType = SourceType.PCLink;
            }
            else if (IsSourceType(SourceType.Google, header))
            {
                m_SrcType = SourceType.Google;
                m_RelationCountForGoogle = 1;
                // Google Relation Field type/Name idx / setting
                m_IdxGoogleRelationType.Clear();
                m_IdxGoogleRelationValue.Clear();

                // A header such as "Relation 1 - Type" at column 40 adds 40 to the type list, one
                // ending in Value goes to the value list, and any other Relation header is
                // ignored. Both lists follow header order, which is how they are paired later.
                for (int i = 0; i < header.Count; i++)
                {
                    if (header[i].StartsWith("Relation"))
                    {
                        if (header[i].EndsWith("Type"))
                            m_IdxGoogleRelationType.Add(i);
                        else if (header[i].EndsWith("Value"))
                            m_IdxGoogleRelationValue.Add(i);
                    }
                }
            }
            else
            {
                m_SrcType = SourceType.Unknown;
            }
        }
        /// <summary>
        /// Same header reconstruction as the IsSourceType overload. doMapping uses this so that the
        /// source type and relation columns follow the mapping it is given.
        /// </summary>
        private void DetectSourceType(List<MappingInfo> mapInfo)
        {
            List<string> strHeader = null;
            if (mapInfo != null)
            {
                strHeader = new List<string>();
                foreach (MappingInfo mi in mapInfo)
                    strHeader.Add(mi.CSVHeaderItem);
            }
            DetectSourceType(strHeader);
        }

        /// <summary>
        /// CSV File의 Header를 List(String) 형태로 읽어들인다.
        /// </summary>
        /// <returns>List(String)</returns>
        public List<string> GetCSVHeader()
        {
            TextReader reader = null;
            try
            {
                // Any failure to open the file, such as a bad path or a null SourceFilePath or
                // Encoding, returns null instead of throwing.
                reader = new StreamReader(this.SourceFilePath, this.Encoding);
            }
            catch
            {
                return null;
            }

            if (reader == null)
                return null;

            string headerLine = null;
            try
            {
                // Only the first physical line is read. The reader is closed before parsing, and a
                // file with no lines returns null.
                headerLine = reader.ReadLine();
            }
            catch
            {
                reader.Close();
                return null;
            }
            reader.Close();

            if (headerLine == null)
                return null;

            char separator = this.DelimiterType == DelimiterType.Comma ? ',' : '\t';

            // Repairs quotes before TextFieldParser sees the line. When a quote closes a quoted
            // section and the next character is not the separator, that quote is treated as part
            // of the text: an extra quote is written and the section reopens. With a comma
            // separator, "a"b",x becomes "a""b",x, which the parser reads as the two cells a"b and
            // x.
            bool quoted = false;
            bool isNestedQuoted = false;
            StringBuilder headerline_sb = new StringBuilder();            
            foreach (char c in headerLine)
            {
                // isNestedQuoted lasts only for the one character that follows a closing quote.
                if (isNestedQuoted)
                {
                    isNestedQuoted = false;
                    if (c != separator)
                    {
                        quoted = true;
                        headerline_sb.Append('"');
                    }
                }
                if (c == '"')
                {
                    quoted = !quoted;
                    if (!quoted)
                    {
                        isNestedQuoted = true;
                    }
                }
                headerline_sb.Append(c);
            }

            StringReader newReader = null;
            try
            {
                newReader = new StringReader(headerline_sb.ToString());
            }
            catch
            {
                return null;
            }

            if (newReader == null)
                return null;

            // Clears the previous header. Detection and mapping afterwards run on whatever this
            // parse leaves, so an empty header gives Unknown and leaves m_MappingInfo as it was.
            m_CSVHeader.Clear();
            try
            {
                // The parser reads the repaired single line, not the file, so only the header goes
                // through this path.
                using (TextFieldParser parser = new TextFieldParser(newReader))
                {
                    parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    parser.SetDelimiters(new string[] { GetDelemiter(this.DelimiterType) });

                    while (!parser.EndOfData)
                    {
                        // Writes the parser's line number to the console on each pass.
                        Console.WriteLine("Line Number:{0:d}", parser.LineNumber);
                        string[] fields = parser.ReadFields();
                        foreach (string headerField in fields)
                        {
                            // Blank or whitespace-only header cells are kept as empty names, so
                            // positions here match column positions in the data rows. Trailing
                            // blank cells are dropped below, as they shift nothing.
                            if (headerField.Trim().Length > 0)
                                m_CSVHeader.Add(headerField);
                            else
                                m_CSVHeader.Add(string.Empty);
                        }
                        // For "A,B,," the cells are A, B, "" and "", and this loop leaves A and B.
                        // An inner blank, as in "A,,B", stays, which keeps B at column 2.
                        while (m_CSVHeader.Count > 0 && m_CSVHeader[m_CSVHeader.Count - 1].Length == 0)
                            m_CSVHeader.RemoveAt(m_CSVHeader.Count - 1);
                        // Only the first record is read; the loop condition just stops cleanly
                        // when the line holds no record.
                        break;
                    }
                    // Source Detect
                    DetectSourceType(m_CSVHeader);
                    // set Mapping Table
                    SetMappingInfo();
                }
            }
            catch
            {
                // A failure in parsing, detection or mapping returns null, and m_CSVHeader may
                // then hold a partial header.
                newReader.Close();
                return null;
            }
            newReader.Close();

            return m_CSVHeader;
        }
        /// <summary>
        /// CSV File의 Header를 제외한 Item을 String[] 형태로 읽어들인다.
        /// </summary>
        /// <returns>List(String[])</returns>
        public List<string[]> GetCSVItems()
        {
            // This local hides the field of the same name; the field is updated only after the
            // whole file has been read.
            List<string[]> _csvParsedItemList = new List<string[]>();
            try
            {
                // Opens the file with the configured encoding. A failure to open reaches the outer
                // catch and returns null.
                using (TextFieldParser parser = new TextFieldParser(this.SourceFilePath, this.Encoding))
                {
                    string delemiter = ",";
                    delemiter = GetDelemiter(this.DelimiterType);

                    parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    parser.SetDelimiters(new string[] { delemiter });

                    // The do-while runs at least once, and ReadFields returns null once the data
                    // is exhausted, which the null check covers.
                    do
                    {
                        // Each record has its own try, so a line the parser cannot split is
                        // dropped and reading goes on with the next line.
                        try
                        {
                            bool isHeader = parser.LineNumber == 1;
                            string[] fields = parser.ReadFields();
                            // LineNumber is 1 before the first record is read, so this skips the
                            // header row. A null result means nothing was left to read.
                            if (isHeader || fields == null)
                            {
                                continue;
                            }
                            _csvParsedItemList.Add(fields);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    while (!parser.EndOfData);
                }
                // Stored for CheckNokiaCSVFile, which MappingHeader consults.
                this._csvParsedItemList = _csvParsedItemList;
                return _csvParsedItemList;
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Same read with explicit settings, leaving every instance field untouched. There is no
        /// per-line catch, so a single bad line makes the whole call return null.
        /// </summary>
        public List<string[]> GetCSVItems(string filePath, Encoding encoding, DelimiterType delimiterType)
        {
            List<string[]> _csvParsedItemList = new List<string[]>();
            try
            {
                using (TextFieldParser parser = new TextFieldParser(filePath, encoding))
                {
                    parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    parser.SetDelimiters(new string[] { GetDelemiter(delimiterType) });

                    while (!parser.EndOfData)
                    {
                        bool isHeader = parser.LineNumber == 1;
                        string[] fields = parser.ReadFields();
                        // Same header skip as the overload above.
                        if (!isHeader)
                        {
                            _csvParsedItemList.Add(fields);
                        }
                    }
                }
                return _csvParsedItemList;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Returns the first mapping entry whose label equals phoneHeader, or null.
        /// MakePhonebookItem calls this once per label, so when labels are duplicated only the
        /// first entry's column is read.
        /// </summary>
        private MappingInfo GetMatchHeader(string phoneHeader)
        {
            MappingInfo matchInfo = null;
            foreach (MappingInfo item in m_MappingInfo)
                if (item.PhoneBookHeaderItem.Equals(phoneHeader))
                {
                    matchInfo = item;
                    break;
                }
            return matchInfo;
        }

        /// <summary>
        /// Same lookup by phonebook index; the first match wins.
        /// </summary>
        private MappingInfo GetMatchHeader(int _phoneIndex)
        {
            MappingInfo matchInfo = null;
            foreach (MappingInfo item in m_MappingInfo)
                if (item.PhoneBookHeaderIndex == _phoneIndex)
                {
                    matchInfo = item;
                    break;
                }
            return matchInfo;
        }

        public bool ChangeCSVHeader(string pbHeaderItem, int pbHeaderIndex, string csvHeaderItem, int csvHeaderIndex)
        {
            // The entry is looked up in m_MappingInfo, so the mapping must already be built.
            MappingInfo info = GetMappingInfo(pbHeaderItem);
            

            if (info != null)
            {
                info.CSVHeaderItem = csvHeaderItem;
                info.CSVHeaderIndex = csvHeaderIndex;
            }
            // Returns true whether or not an entry for pbHeaderItem was found.
            return true;
        }

        /// <summary>
        /// Returns the live entry, so changes the caller makes to it go straight into
        /// m_MappingInfo.
        /// </summary>
        public MappingInfo GetMappingInfo(string pbheaderItem)
        {
            foreach (MappingInfo item in m_MappingInfo)
            {
                if (item.PhoneBookHeaderItem == pbheaderItem)
                    return item;
            }
            return null;
        }
        /// <summary>
        /// Builds the mapping used when no fixed layout applies. If the loaded rows look like the
        /// layout CheckNokiaCSVFile recognises, a fixed table replaces matching. Otherwise every
        /// label, NoItemSelected included, gets one entry in label order: the first CSV column
        /// whose header matches it, or a placeholder.
        /// </summary>
        public void MappingHeader()
        {
            int row = 0;

            // Depends on _csvParsedItemList, so the rows must be loaded with GetCSVItems first.
            // With no rows loaded the check fails and header matching runs instead.
            if (CheckNokiaCSVFile())
            {
                MakeNokiaMappingTable();
                return;
            }

            if (m_MappingInfo == null)
                m_MappingInfo = new List<MappingInfo>();
            else
                m_MappingInfo.Clear();

            for (row = 0; row < m_PhoneBookHeader.Count; row++)
            {
                // Tries CSV columns from left to right and stops at the first match. Nothing here
                // marks a column as used, so one column may be chosen for several labels.
                MappingInfo matchedInfo = GetMatchedCSVFieldPhonebook(m_PhoneBookHeader[row], row);
                if (matchedInfo == null)
                    matchedInfo = new MappingInfo(m_PhoneBookHeader[row], string.Empty, row, -1);
                m_MappingInfo.Add(matchedInfo);
            }
        }

        /// <summary>
        /// Converts parsed rows into a PhoneBookData using the given mapping. For each row,
        /// MakePhonebookItem fills an item and returns its group text. Rows that pass
        /// CheckValidItem get the next record ID, register their sync account, link their groups
        /// and are added to the result.
        /// </summary>
        public PhoneBookData doMapping(List<MappingInfo> infoList, List<string[]> itemList)
        {
            // Takes the caller's list itself, so later edits made through this instance change
            // that list too.
            m_MappingInfo = infoList;
            // Detect Source Type
            DetectSourceType(m_MappingInfo);

            PhoneBookData phoneData = new PhoneBookData();
            // Record IDs run 1, 2, 3 over accepted rows only. A rejected row uses no number, so
            // the IDs stay consecutive.
            int recordId = 0;
            // Next group record ID, starting at 1. AddGroupItem advances it by reference for each
            // new group.
            int groupindex = 1;

            if (itemList != null)
            {
                foreach (string[] csvItem in itemList)
                {
                    string groupStr = string.Empty;
                    PhonebookItem phoneItem = this.MakePhonebookItem(csvItem, out groupStr);
                    if (phoneItem != null && CheckValidItem(phoneItem))
                    {
                        ++recordId;
                        phoneItem.RecordID = recordId;
                        // An account name from the row is registered once, because Find by name
                        // prevents duplicates; the entry is marked as coming from a CSV file.
                        if (phoneItem.SyncAccountName.Length != 0)
                        {
                            SyncAccountInfo saInfo = new SyncAccountInfo(-1, phoneItem.SyncAccountName);
                            saInfo.IsCSVfile = true;
                            if (phoneData.syncAccountList.Find(saInfo.Name) == null)
                            {
                                phoneData.syncAccountList.Add(saInfo);
                            }
                        }

                        // Called after the row's account is registered, so a newly created group
                        // is also attached to that account's group list.
                        AddGroupItem(phoneData, groupStr, phoneItem.RecordID, ref groupindex, phoneItem);

                        phoneData.dataList.Add(phoneItem);

                        //편집 시, profile을 넘겨주지 않을경우. 새로 미리 만들어둔다..
                        for (int i = 0; i < phoneData.syncAccountList.Count; i++)
                        {

                            // Runs after each accepted row for every account collected so far. It
                            // reads the fixed Phonebook.xml under the common application data
                            // folder, then stores its profile content and a PhonebookProfile on
                            // the account, so an account registered early is loaded again on each
                            // later row.
                            string fileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                + "\\Quavilor\\DeviceProfile\\Static\\Local\\Phonebook.xml";

                            PhoneBookData pbkData = new PhoneBookData();

                            pbkData.SetProfileContent(null, fileName);

                            IDeviceProfile profile = PimsProfile.CreateDeviceProfileFromFile(fileName);
                            IPimsProfile pimsProflie = new PhonebookProfile(profile);
                            phoneData.syncAccountList[i].DeviceProfileContent = pbkData.ProfileContent;
                            phoneData.syncAccountList[i].Profile = pimsProflie as PhonebookProfile;
                        }

                    }
                }
            }
            // An itemList of null gives an empty PhoneBookData.
            return phoneData;
        }

        /// <summary>
        /// Returns true if either name is present, or the item has a non-empty first number, or the
        /// same for email. MakePhonebookItem has already removed empty numbers
        /// and addresses.
        /// </summary>
        private bool CheckValidItem(PhonebookItem item)
        {
            if (item == null)
                return false;

            return ((!string.IsNullOrEmpty(item.FirstName) || !string.IsNullOrEmpty(item.LastName)) ||
                (item.TelNum.Count > 0 && !string.IsNullOrEmpty(item.TelNum[0].Value)) ||
                (item.Email.Count > 0 && !string.IsNullOrEmpty(item.Email[0].Value)));
        }

        /// <summary>
        /// Turns a phone type cell into a TEL_TYPE according to the detected layout.
        /// </summary>
        protected TelNumbers.TEL_TYPE GetTelType(string value)
        {
            TelNumbers.TEL_TYPE retVal;

            switch (m_SrcType)
            {
                case SourceType.PMP:
                case SourceType.PMP_NoGrp:
                    {
                        // PMP codes are compared as exact strings, so " 1" with a space, or "01",
                        // gives None.
                        switch (value)
                        {
                            case "0":
                                return TelNumbers.TEL_TYPE.Mobile;
                            case "1":
                                return TelNumbers.TEL_TYPE.Landline;
                            case "2":
                                return TelNumbers.TEL_TYPE.Company;
                            case "3":
                                return TelNumbers.TEL_TYPE.Etc;
                            case "4":
                                return TelNumbers.TEL_TYPE.Fax;
                            default:
                                return TelNumbers.TEL_TYPE.None;
                        }
                    }
                case SourceType.Google:
                    // Google type words compare in any letter case; an unlisted word, such as a
                    // custom label, gives Etc.
                    switch (value.ToUpper())
                    {
                        case "MAIN":
                            return TelNumbers.TEL_TYPE.Main;
                        case "MOBILE":
                            return TelNumbers.TEL_TYPE.Mobile;
                        case "HOME":
                            return TelNumbers.TEL_TYPE.Landline;
                        case "WORK":
                            return TelNumbers.TEL_TYPE.Company;
                        case "PAGER":
                            return TelNumbers.TEL_TYPE.Pager;
                        case "HOME FAX":
                            return TelNumbers.TEL_TYPE.FaxPrivate;
                        case "WORK FAX":
                            return TelNumbers.TEL_TYPE.FaxBusiness;
                        case "GOOGLE VOICE":
                            return TelNumbers.TEL_TYPE.VOIP;
                        default:
                            return TelNumbers.TEL_TYPE.Etc;
                    }
                default:
                    // Other layouts use the names TelNumbers.GetTypeByString knows, and Custom is
                    // folded into Etc, the same rule GetPhonebookItem applies on export.
                    retVal = TelNumbers.TEL_TYPE.None;
                    retVal = TelNumbers.GetTypeByString(value);
                    if (retVal == TelNumbers.TEL_TYPE.Custom)
                        return TelNumbers.TEL_TYPE.Etc;
                    return retVal;
            }
        }

        /// <summary>
        /// Cleans the group cell. For PMP layouts the two Korean values listed become empty, so
        /// AddGroupItem creates no group. Google cells lose surrounding spaces and one leading '*',
        /// so "* Friends" becomes "Friends". Other layouts pass the value through unchanged.
        /// </summary>
        protected string GetGroupName(string value)
        {
            switch (m_SrcType)
            {
                case SourceType.PMP:
                case SourceType.PMP_NoGrp:
                    {
                        switch (value)
                        {
                            case "미지정":
                            case "그룹 미지정":
                                return string.Empty;
                        }
                    }
                    break;
                case SourceType.Google:
                    value = value.Trim();
                    if (value.StartsWith("*"))
                    {
                        value = value.Substring(1).Trim();
                    }
                    break;
            }
            return value;
        }

        private void AddGroupItem(PhoneBookData data, string groupStr, int recordID, ref int GroupLastInxdex, PhonebookItem pdata)
        {
            // An empty group string links the item to no group.
            if (string.IsNullOrEmpty(groupStr))
                return;

            List<string> groupList = new List<string>();
            string[] gArray = new string[] { };
            string[] separatingStrings = { ";;" };

            // Several groups are joined by ";;" in one cell, the same joiner Export writes. Empty
            // pieces are dropped, so "A;;;;B" gives A and B, and ";;" alone gives nothing.
            if (groupStr.Contains(";;"))
            {
                gArray = groupStr.Split(separatingStrings, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string arrayItem in gArray)
                {
                    groupList.Add(arrayItem);
                }
            }
            else
            {
                groupList.Add(groupStr);
            }

            if (groupList != null)
            foreach (string name in groupList)
            {
                // An existing group is reused only when both its name and its sync account match,
                // so the same name under two accounts makes two groups.
                bool isFind = false;
                int lastIndex = -1;
                foreach (PhoneBookGroupItem temp in data.groupList)
                {
                    if (temp.GroupName == name && temp.SyncAccountName == pdata.SyncAccountName)
                    {
                        isFind = true;
                        lastIndex = temp.RecordID;
                        pdata.Groups.Add(temp);
                        break;
                    }
                }

                if (!isFind)
                {
                    // A new group takes the current counter as its record ID and the counter then
                    // moves on. Example: a first row with "A;;B" creates groups 1 and 2, and a
                    // later row with "B" reuses group 2.
                    PhoneBookGroupItem itemNew = new PhoneBookGroupItem();
                    itemNew.RecordID = GroupLastInxdex;
                    itemNew.GroupName = name;
                    itemNew.SyncAccountName = pdata.SyncAccountName;

                    pdata.Groups.Add(itemNew);

                    data.groupList.Add(itemNew);

                    // The group is also added to the group list of the account with the same name,
                    // if that account was registered.
                    for (int i = 0; i < data.syncAccountList.Count; i++)
                    {
                        if (itemNew.SyncAccountName == data.syncAccountList[i].Name)
                        {
                            data.syncAccountList[i].Groups.Add(itemNew);
                        }
                    }
                    

                    lastIndex = GroupLastInxdex;
                    ++GroupLastInxdex;
                }

                // One link is added per name, even for a reused group. A name repeated in one
                // cell, as in "A;;A", finds the group created a moment earlier and adds a second
                // identical link.
                GroupMacthItem matchItem = new GroupMacthItem();
                matchItem.PB_ID = recordID;
                matchItem.GROUP_ID = lastIndex;
                data.matchList.Add(matchItem);
            }


        }

        /// <summary>
        /// Builds one PhonebookItem from a CSV row using m_MappingInfo. It walks the phonebook
        /// labels in order, finds each label's mapping entry and CSV column, and dispatches on the
        /// label: the branch whose label matches sets its field and continues with the next label.
        /// Google relation columns are read afterwards, and blank phone and email entries are
        /// removed at the end. The group cell is returned through groupStr instead of being stored
        /// on the item.
        /// </summary>
        private PhonebookItem MakePhonebookItem(string[] csvItem, out string groupStr)
        {
            int i, n = 0;
            PhonebookItem item = new PhonebookItem();
            string headerComp;
            groupStr = string.Empty;
            // msgrIdx and n count Google messenger types and values separately across all
            // messenger columns, so entries from several columns are packed one after another.
            int tmpIdx = 0, msgrIdx = 0;
            string[] strSplitMsgr = new string[] { @":::" };

            foreach (string header in m_PhoneBookHeader)
            {
                // The NoItemSelected label stands for no field.
                if (header.Equals(Kies.Locale.Resources.Res.MNU_NoItemSelected))
                    continue;
                MappingInfo mappedItem = GetMatchHeader(header);
                // Labels without a mapping entry are skipped.
                if (mappedItem == null)
                    continue;
                // A row shorter than the mapped column leaves that field at its default.
                if (mappedItem.CSVHeaderIndex >= csvItem.Length)
                    continue;
                string value = csvItem[mappedItem.CSVHeaderIndex];
                // Every field is handled inside this try. An exception while parsing one cell,
                // such as a non-numeric speed dial or solar/lunar value, is swallowed at the catch
                // and the next label is processed.
                try
                {
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Group))
                    {
                        // If several labels map to the group field, the last one read wins;
                        // GetGroupName cleans the text first.
                        groupStr = GetGroupName(value);
                        continue;
                    }
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_LastName))
                    {
                        item.LastName = value;
                        continue;
                    }
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_FirstName))
                    {
                        item.FirstName = value;
                        continue;
                    }
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_DisplayName))
                    {
                        item.DisplayName = value;
                        continue;
                    }
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_NickName))
                    {
                        item.NickName = value;
                        continue;
                    }
                    // Composite labels are rebuilt from the resources on every check and compared
                    // with ordinal Equals, so they must be formatted exactly as
                    // InitPhoneBookHeader formats them.
                    headerComp = string.Format("{0}({1})", @Kies.Locale.Resources.Res.MNU_ReadingName, @Kies.Locale.Resources.Res.MNU_LastName);
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.ReadingLastName = value;
                        continue;
                    }
                    headerComp = string.Format("{0}({1})", @Kies.Locale.Resources.Res.MNU_ReadingName, @Kies.Locale.Resources.Res.MNU_FirstName);
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.ReadingFirstName = value;
                        continue;
                    }
                    headerComp = @Kies.Locale.Resources.Res.MNU_Company;
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.CompanyName = value;
                        // For PCLink, a company value also marks the first company entry as
                        // Office. This requires CompanyList to already hold an entry at index 0.
                        if (m_SrcType == SourceType.PCLink)
                        {
                            item.CompanyList[0].Type = CommonTypeElement.TYPE.Office;
                        }
                        continue;
                    }
                    headerComp = @Kies.Locale.Resources.Res.MNU_OfficialTitle;
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.JobTitle = value;
                        if (m_SrcType == SourceType.PCLink)
                        {
                            item.CompanyList[0].Type = CommonTypeElement.TYPE.Office;
                        }
                        continue;
                    }
                    headerComp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName;
                    // Any label starting with the phone label enters this block and ends with
                    // continue, even when none of the 14 slots matches it.
                    if (mappedItem.PhoneBookHeaderItem.StartsWith(headerComp))
                    {
                        // Slot i (0-based) is compared with the labels numbered i + 1. Each label
                        // names one part of one slot, so the first match sets that part and leaves
                        // the loop.
                        for (i = 0; i < 14; i++)
                        {
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_DetailPhoneName, @Kies.Locale.Resources.Res.MNU_Type);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                // Called before each write to slot i, so the type, number and
                                // speed dial of one slot can arrive from columns in any order.
                                PhonebookParseHelper.PrepareTelNumberList(item, i);
                                item.TelNum[i].Type = GetTelType(value);
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_DetailPhoneName, @Kies.Locale.Resources.Res.MNU_TelephoneNumber);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareTelNumberList(item, i);
                                // PCLink numbers have no type column, so slots 1 to 4 get
                                // Landline, Mobile, Company and Etc by position, and later slots
                                // get None.
                                if (m_SrcType == SourceType.PCLink)
                                {
                                    // TelType mapping - HomePhone -> Landline, CellPhone -> Mobile, WorkPhone -> Company, OtherPhone -> Etc;
                                    switch (i)
                                    {
                                        case 0:
                                            item.TelNum[i].Type = TelNumbers.TEL_TYPE.Landline;
                                            break;
                                        case 1:
                                            item.TelNum[i].Type = TelNumbers.TEL_TYPE.Mobile;
                                            break;
                                        case 2:
                                            item.TelNum[i].Type = TelNumbers.TEL_TYPE.Company;
                                            break;
                                        case 3:
                                            item.TelNum[i].Type = TelNumbers.TEL_TYPE.Etc;
                                            break;
                                        default:
                                            item.TelNum[i].Type = TelNumbers.TEL_TYPE.None;
                                            break;
                                    }
                                }
                                item.TelNum[i].Value = value;
                                // A mapping entry whose ItemTypeIndex is 0 or more overrides the
                                // type chosen above by casting that number straight to TEL_TYPE.
                                if (mappedItem.ItemTypeIndex > -1)
                                    item.TelNum[i].Type = (TelNumbers.TEL_TYPE)mappedItem.ItemTypeIndex;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_DetailPhoneName, @Kies.Locale.Resources.Res.MNU_SpeedDial);
                            // Blank speed-dial cells are skipped. Other text must parse as an int,
                            // and a failure is caught by the per-field catch.
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp) && !string.IsNullOrEmpty(value))
                            {
                                PhonebookParseHelper.PrepareTelNumberList(item, i);
                                item.TelNum[i].TelShortCut = int.Parse(value);
                                break;
                            }
                        }
                        continue;
                    }
                    headerComp = @Kies.Locale.Resources.Res.MNU_Email;
                    // Email labels carry a type and an address per slot. Google type words go
                    // through GetGoogleEmailType, and all others through GetNormalDataType.
                    if (mappedItem.PhoneBookHeaderItem.StartsWith(headerComp))
                    {
                        for (i = 0; i < 10; i++)
                        {
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Email, @Kies.Locale.Resources.Res.MNU_Type);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareEmailList(item, i);
                                switch (m_SrcType)
                                {
                                    case SourceType.Google:
                                        item.Email[i].Type = GetGoogleEmailType(value);
                                        break;
                                    default:
                                        item.Email[i].Type = GetNormalDataType(value);
                                        break;
                                }
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Email, @Kies.Locale.Resources.Res.MNU_Address);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareEmailList(item, i);
                                item.Email[i].Value = value;
                                // PCLink and PMP layouts have no email type column, so an address
                                // sets its slot to Private. Google and other layouts keep the type
                                // read from their own type column.
                                switch (m_SrcType)
                                {
                                    case SourceType.PCLink:
                                    case SourceType.PMP:
                                    case SourceType.PMP_NoGrp:
                                        item.Email[i].Type = CommonTypeElement.TYPE.Private;
                                        break;
                                }
                                break;
                            }
                        }
                        continue;
                    }
                    headerComp = @Kies.Locale.Resources.Res.MNU_DetailHomepageName;
                    // Homepage slots parse the type with GetNormalDataType for every layout.
                    if (mappedItem.PhoneBookHeaderItem.StartsWith(headerComp))
                    {
                        for (i = 0; i < 10; i++)
                        {
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_DetailHomepageName, @Kies.Locale.Resources.Res.MNU_Type);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareUrlList(item, i);                                
                                item.Url[i].Type = GetNormalDataType(value);
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                Kies.Locale.Resources.Res.MNU_DetailHomepageName, Kies.Locale.Resources.Res.MNU_Address);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareUrlList(item, i);
                                item.Url[i].Value = value;
                                break;
                            }
                        }
                        continue;
                    }
                    headerComp = @Kies.Locale.Resources.Res.MNU_Address;
                    // Nine address parts per slot. Each part is written into slot i after
                    // PrepareAddressList, so the parts of one slot may come from columns in any
                    // order.
                    if (mappedItem.PhoneBookHeaderItem.StartsWith(headerComp))
                    {
                        for (i = 0; i < 10; i++)
                        {
                            headerComp = string.Format("{1}{0:d}({2}/{3})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_OwnedHouse, @Kies.Locale.Resources.Res.MNU_Office);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);

                                switch (m_SrcType)
                                {
                                    case SourceType.Google:
                                        item.Address[i].Type = GetGoogleAddressType(value);
                                        break;
                                    default:
                                        item.Address[i].Type = GetNormalDataType(value);
                                        break;
                                }
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2}/{3})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_Domestic, @Kies.Locale.Resources.Res.MNU_Oversea);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                // Compared with the localized domestic and overseas words
                                // themselves, so only values in the current UI language are
                                // recognised; anything else gives None.
                                if (value.Equals(Kies.Locale.Resources.Res.MNU_Domestic))
                                    item.Address[i].DomesticType = Addresses.DOMESTIC_TYPE.Domestic;
                                else if (value.Equals(Kies.Locale.Resources.Res.MNU_Oversea))
                                    item.Address[i].DomesticType = Addresses.DOMESTIC_TYPE.International;
                                else
                                    item.Address[i].DomesticType = Addresses.DOMESTIC_TYPE.None;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_AddrPOBox);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrPobox = value;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_ExtendedAddress);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrExt = value;
                                // PMP sets Private for its single address. PCLink sets slot 1 to
                                // Private and slot 2 to Office. Other layouts keep the value from
                                // the type column.
                                switch (m_SrcType)
                                {
                                    case SourceType.PMP:
                                    case SourceType.PMP_NoGrp:
                                        item.Address[i].Type = CommonTypeElement.TYPE.Private;
                                        break;
                                    case SourceType.PCLink:
                                        switch (i)
                                        {
                                            case 0:
                                                item.Address[i].Type = CommonTypeElement.TYPE.Private;
                                                break;
                                            case 1:
                                                item.Address[i].Type = CommonTypeElement.TYPE.Office;
                                                break;
                                            default:
                                                item.Address[i].Type = CommonTypeElement.TYPE.None;
                                                break;
                                        }
                                        break;
                                }
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_AddrStreet);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrStreet = value;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_AddrLocality);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrLocality = value;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_AddrRegion);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrRegion = value;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_Country);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrCountry = value;
                                break;
                            }
                            headerComp = string.Format("{1}{0:d}({2})", i + 1,
                                @Kies.Locale.Resources.Res.MNU_Address, @Kies.Locale.Resources.Res.MNU_AddrZip);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                PhonebookParseHelper.PrepareAddressList(item, i);
                                item.Address[i].AddrPostalCode = value;
                                break;
                            }
                        }
                        continue;
                    }
                    // Blank dates are ignored, and a date that fails to parse under the current
                    // culture leaves Birthday at its default.
                    headerComp = @Kies.Locale.Resources.Res.MNU_Birthday + "(" + @Kies.Locale.Resources.Res.MNU_Date + ")";
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        DateTime dateTime;
                        if (!string.IsNullOrEmpty(value))
                            if (GetDateTime(value, 0, 0, out dateTime))
                                item.Birthday = dateTime;
                        continue;
                    }

                    headerComp = @Kies.Locale.Resources.Res.MNU_Birthday + "(" + @Kies.Locale.Resources.Res.MNU_Solar + "/" + @Kies.Locale.Resources.Res.MNU_Lunar + ")";
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Convert.ToInt32 throws on non-numeric text, and the per-field catch
                            // then leaves BirthdayType unchanged.
                            item.BirthdayType = Convert.ToInt32(value);
                        }
                        continue;
                    }

                    headerComp = @Kies.Locale.Resources.Res.MNU_Anniversary + "(" + @Kies.Locale.Resources.Res.MNU_Date + ")";
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        DateTime dateTime;
                        if (!string.IsNullOrEmpty(value))
                            if (GetDateTime(value, 0, 0, out dateTime))
                                item.Anniversary = dateTime;
                        continue;
                    }

                    headerComp = @Kies.Locale.Resources.Res.MNU_Anniversary + "(" + @Kies.Locale.Resources.Res.MNU_Solar + "/" + @Kies.Locale.Resources.Res.MNU_Lunar + ")";
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            item.AnniversaryType = Convert.ToInt32(value);
                        }
                        continue;
                    }

                    headerComp = @Kies.Locale.Resources.Res.MNU_BloodType;
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.BloodType = value;
                        continue;

                    }

                    headerComp = @Kies.Locale.Resources.Res.MNU_Hobby;
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.Hobby = value;
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Memo))
                    {
                        item.Memo = value;
                        continue;
                    }

                    // Accepts "true" or "false" in any letter case, otherwise an integer where 0
                    // is false and any other number is true; anything else, blank included, gives
                    // false. Example: "2" gives true and "yes" gives false.
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_VoiceRecognition))
                    {
                        bool tmp = false;
                        bool ret = bool.TryParse(value, out tmp);
                        if (ret == true)
                        {
                            item.VoiceRecognition = tmp;
                        }
                        else
                        {
                            int tmpInt = -1;
                            ret = int.TryParse(value, out tmpInt);
                            if (ret == true)
                            {
                                item.VoiceRecognition = (tmpInt == 0) ? false : true;
                            }
                            else
                            {
                                item.VoiceRecognition = false;
                            }
                        }

                        continue;
                    }
                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_TwoPhoneMode))
                    {
                        // Blank values are ignored here and in the following name fields, so
                        // whatever PhonebookItem held before is kept.
                        if (!value.Equals(""))
                        {
                            item.TwophoneMode = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_TitleName))
                    {
                        if (!value.Equals(""))
                        {
                            item.TitleName = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_NameSuffix))
                    {
                        if (!value.Equals(""))
                        {
                            item.SuffixName = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_MiddleName))
                    {
                        if (!value.Equals(""))
                        {
                            item.MiddleName = value;
                        }
                        continue;
                    }

                    headerComp = string.Format("{0}({1})", @Kies.Locale.Resources.Res.MNU_ReadingName, @Kies.Locale.Resources.Res.MNU_MiddleName);
                    if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                    {
                        item.ReadingMiddleName = value;
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Spouse))
                    {
                        if (!value.Equals(""))
                        {
                            // Google files carry spouse, children, assistant, partner and manager
                            // in Relation columns, which are read after the label loop, so these
                            // label columns are ignored for Google.
                            if (m_SrcType != SourceType.Google)
                                item.Spouse = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Children))
                    {
                        if (!value.Equals(""))
                        {
                            if (m_SrcType != SourceType.Google)
                                item.Children = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Department))
                    {
                        if (!value.Equals(""))
                        {
                            item.Department = value;
                            // A PCLink department also marks the first company entry as Office, as
                            // company and job title do.
                            if (m_SrcType == SourceType.PCLink)
                            {
                                item.CompanyList[0].Type = CommonTypeElement.TYPE.Office;
                            }
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_AssistantName))
                    {
                        if (!value.Equals(""))
                        {
                            if (m_SrcType != SourceType.Google)
                                item.AssistantName = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_AssistantTelephone))
                    {
                        if (!value.Equals(""))
                        {
                            item.AsisstantNumber = value;
                        }
                        continue;
                    }

                    // Messenger labels have no continue after a match, so control falls through to
                    // the remaining label checks, none of which match a messenger label.
                    if (m_SrcType == SourceType.Google)
                    {
                        for (tmpIdx = 0; tmpIdx < 10; tmpIdx++)
                        {
                            headerComp = Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}(" + Kies.Locale.Resources.Res.MNU_Type + ")";
                            headerComp = string.Format(headerComp, tmpIdx + 1);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                if (value.Equals(""))
                                    break;

                                // A Google IM cell may hold several entries joined by ":::". For
                                // example, "* Google Talk ::: Skype" gives two entries, typed
                                // GoogleTalk and Skype after trimming and '*' removal.
                                string[] arrayStr = value.Split(strSplitMsgr, StringSplitOptions.None);
                                foreach (string itemStr in arrayStr)
                                {
                                    PhonebookParseHelper.PrepareMessengerList(item, msgrIdx);
                                    item.Messenger[msgrIdx].Type = GetGoogleMessengerType(itemStr);
                                    // For a name GetGoogleMessengerType does not know, it returns
                                    // Custom, and the original text is kept as "Custom(name)".
                                    if (item.Messenger[msgrIdx].Type ==  CommonTypeElement.TYPE.Other)
                                    {
                                        item.Messenger[msgrIdx].Type = CommonTypeElement.TYPE.GoogleTalk;
                                    }
                                    else if (item.Messenger[msgrIdx].Type == CommonTypeElement.TYPE.Custom)
                                    {
                                        item.Messenger[msgrIdx].TypeString = "Custom(" + itemStr.Trim() + ")";
                                    }
                                    msgrIdx++;
                                }
                                break;
                            }

                            headerComp = Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}";
                            headerComp = string.Format(headerComp, tmpIdx + 1);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                if (value.Equals(""))
                                    break;

                                // Values use the separate counter n, so the k-th value pairs with
                                // the k-th type only when each type cell and its value cell split
                                // into the same number of parts.
                                string[] arrayStr = value.Split(strSplitMsgr, StringSplitOptions.None);
                                foreach (string itemStr in arrayStr)
                                {
                                    PhonebookParseHelper.PrepareMessengerList(item, n);
                                    item.Messenger[n].Value = itemStr;
                                    n++;
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Other layouts keep messenger slot i equal to the column number, with one
                        // entry per cell.
                        for (tmpIdx = 0; tmpIdx < 10; tmpIdx++)
                        {
                            headerComp = Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}(" + Kies.Locale.Resources.Res.MNU_Type + ")";
                            headerComp = string.Format(headerComp, tmpIdx + 1);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                if (value.Equals(""))
                                    break;
                                PhonebookParseHelper.PrepareMessengerList(item, tmpIdx);
                                item.Messenger[tmpIdx].Type = GetNormalDataType(value);
                                // GetNormalDataType gives Other for any unknown word, and such a
                                // messenger is stored as GoogleTalk.
                                if (item.Messenger[tmpIdx].Type ==  CommonTypeElement.TYPE.Other)
                                {
                                    item.Messenger[tmpIdx].Type = CommonTypeElement.TYPE.GoogleTalk;
                                }
                                else if (item.Messenger[tmpIdx].Type == CommonTypeElement.TYPE.Custom)
                                {
                                    item.Messenger[tmpIdx].TypeString = "Custom(" + value + ")";
                                }
                                break;
                            }
                            headerComp = Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}";
                            headerComp = string.Format(headerComp, tmpIdx + 1);
                            if (mappedItem.PhoneBookHeaderItem.Equals(headerComp))
                            {
                                if (value.Equals(""))
                                    break;

                                PhonebookParseHelper.PrepareMessengerList(item, tmpIdx);
                                item.Messenger[tmpIdx].Value = value;
                                break;
                            }
                        }
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_GovernmentID))
                    {
                        if (!value.Equals(""))
                        {
                            item.GovermentID = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_CustomerID))
                    {
                        if (!value.Equals(""))
                        {
                            if (m_SrcType != SourceType.Google)
                                item.CustomerID = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Account))
                    {
                        if (!value.Equals(""))
                        {
                            item.SyncAccountName = value;
                        }
                        continue;
                    }

                    if (mappedItem.PhoneBookHeaderItem.Equals(@Kies.Locale.Resources.Res.MNU_Manager))
                    {
                        if (!value.Equals(""))
                        {
                            if (m_SrcType != SourceType.Google)
                                item.Manager = value;
                        }
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // Swallows the exception for this one field, and the rest of the row
                    // continues.
                    ex.Message.Equals("");
                }
            }

            // Google relations: each Relation type column names the relation, and the value column
            // at the same list position holds the person. A pair is skipped when a cell is missing
            // or the type word is not one listed. Example: type "Spouse" sets Spouse from its
            // paired value column.
            if (m_SrcType == SourceType.Google)
            {
                for (i = 0; i < m_IdxGoogleRelationType.Count; i++)
                {
                    if (csvItem.Length <= m_IdxGoogleRelationType[i])
                        continue;
                    switch (csvItem[m_IdxGoogleRelationType[i]].ToUpper())
                    {
                        case "ASSISTANT":
                            if (i >= m_IdxGoogleRelationValue.Count)
                                continue;
                            if (csvItem.Length <= m_IdxGoogleRelationValue[i])
                                continue;
                            item.AssistantName = csvItem[m_IdxGoogleRelationValue[i]];
                            break;
                        case "SPOUSE":
                            if (i >= m_IdxGoogleRelationValue.Count)
                                continue;
                            if (csvItem.Length <= m_IdxGoogleRelationValue[i])
                                continue;
                            item.Spouse = csvItem[m_IdxGoogleRelationValue[i]];
                            break;
                        case "CHILD":
                            if (i >= m_IdxGoogleRelationValue.Count)
                                continue;
                            if (csvItem.Length <= m_IdxGoogleRelationValue[i])
                                continue;
                            item.Children = csvItem[m_IdxGoogleRelationValue[i]];
                            break;
                        case "PARTNER":
                            if (i >= m_IdxGoogleRelationValue.Count)
                                continue;
                            if (csvItem.Length <= m_IdxGoogleRelationValue[i])
                                continue;
                            item.CustomerID = csvItem[m_IdxGoogleRelationValue[i]];
                            break;
                        case "MANAGER":
                            if (i >= m_IdxGoogleRelationValue.Count)
                                continue;
                            if (csvItem.Length <= m_IdxGoogleRelationValue[i])
                                continue;
                            item.Manager = csvItem[m_IdxGoogleRelationValue[i]];
                            break;
                        default:
                            continue;
                    }
                }
            }
            // Removes number and email entries whose value is null or blank, going backwards so
            // that removals do not shift entries still to be checked. Slots holding only a type or
            // speed dial therefore vanish, and CheckValidItem can test index 0.
            for (i = item.TelNum.Count - 1; i >= 0; i--)
            {
                if (item.TelNum[i].Value == null || item.TelNum[i].Value.Trim().Length == 0)
                    item.TelNum.RemoveAt(i);
            }
            for (i = item.Email.Count - 1; i >= 0; i--)
            {
                if (item.Email[i].Value == null || item.Email[i].Value.Trim().Length == 0)
                    item.Email.RemoveAt(i);
            }
            return item;
        }

        /// <summary>
        /// Decides whether two header texts name the same field under the detected layout. PCLink
        /// and Google use only their own comparer, while every other type, Unknown included, tries
        /// four comparers in turn. The comparers treat the second argument as the phonebook label
        /// and the first as the file's header text.
        /// </summary>
        public bool MatchFieldPhonebook(string strMS, string strCSV)
        {
            switch (m_SrcType)
            {
                case SourceType.PCLink:
                    if (ComparePCLinkFieldPhonebook(strMS, strCSV))
                        return true;
                    break;
                case SourceType.Google:
                    if (CompareGoogleFieldPhonebook(strMS, strCSV))
                        return true;
                    break;
                default:
                    if (CompareKiesFieldPhonebook(strMS, strCSV))
                        return true;
                    if (CompareNPSFieldPhonebook(strMS, strCSV))
                        return true;
                    if (CompareSPSFieldPhonebook(strMS, strCSV))
                        return true;
                    if (ComparePMPFieldPhonebook(strMS, strCSV))
                        return true;
                    break;
            }
            return false;
        }
        /// <summary>
        /// Scans m_CSVHeader from the left and returns a mapping for the first column that
        /// MatchFieldPhonebook accepts with PbField as the first argument, or null.
        /// </summary>
        public MappingInfo GetMatchedCSVFieldPhonebook(string PbField, int idx)
        {
            MappingInfo phonebookField = null;

            for (int i = 0; i < m_CSVHeader.Count; i++)
            {
                if (MatchFieldPhonebook(PbField, m_CSVHeader[i]))
                {
                    phonebookField = new MappingInfo();
                    phonebookField.PhoneBookHeaderItem = PbField;
                    phonebookField.PhoneBookHeaderIndex = idx;
                    phonebookField.CSVHeaderItem = m_CSVHeader[i];
                    phonebookField.CSVHeaderIndex = i;
                    break;
                }
            }
            return phonebookField;
        }
        /// <summary>
        /// Matches one CSV header against the phonebook labels not yet claimed. The two lists are
        /// parallel: entry k of the index list holds the original position of label k. A matched
        /// label is removed from both lists, so each label goes to at most one CSV column, the
        /// first column that asks for it.
        /// </summary>
        public MappingInfo GetMatchedPhonebookFieldCSV(string csvField, int idx, List<string> unmatchedKiesHeaderList, List<int> unmatchedKiesHeaderIndexList)
        {
            MappingInfo phonebookfield = null;

            int index = 0;
            foreach (string PbField in unmatchedKiesHeaderList)
            {
                if (MatchFieldPhonebook(csvField, PbField))
                {
                    phonebookfield = new MappingInfo();
                    phonebookfield.PhoneBookHeaderItem = PbField;
                    phonebookfield.PhoneBookHeaderIndex = unmatchedKiesHeaderIndexList[index];
                    phonebookfield.CSVHeaderItem = csvField;
                    phonebookfield.CSVHeaderIndex = idx;
                    break;
                }
                index++;
            }
            // break comes before index++, so index still points at the matched entry. Without a
            // match, index equals the count and nothing is removed.
            if (phonebookfield != null)
            {
                unmatchedKiesHeaderList.RemoveAt(index);
                unmatchedKiesHeaderIndexList.RemoveAt(index);
            }
            return phonebookfield;
        }

        /// <summary>
        /// Heuristic check of whether the first loaded data row fits a fixed layout of 14 or more
        /// columns, judged by cell values rather than header text. A row with a dashed number in
        /// cell 2 and digits in cell 3 is rejected, and so is a row whose date, type, phone, email,
        /// postal code or group cells at fixed positions have the wrong shape.
        /// </summary>
        private bool CheckNokiaCSVFile()
        {
            // With no rows, or fewer than 14 cells in the first row, this layout is not assumed.
            if (_csvParsedItemList == null || _csvParsedItemList.Count == 0 || _csvParsedItemList[0].Count() < 14)
                return false;

            string[] _row = _csvParsedItemList[0];

            // A dash-separated number in cell 2 together with digits in cell 3 points to another
            // layout, so the check returns false.
            if (_row[2] != null && _row[2].Contains("-") && ValidateTelNumber(_row[2].Replace("-", null)) && _row[3] != null && ValidateTelNumber(_row[3]))
            {
                return false;
            }

            //Date
            if (!ValidateDateTime(_row[7]))
                return false;

            //Type
            if (!ValidateTelType(_row[9]))
                return false;            

            //Phone 14,15
            if (!ValidateTelNumber(_row[13]))
                return false;
            // From here each check is guarded by the row length, so a 14-cell row is judged on the
            // earlier checks alone.
            if (_row.Count() > 14 && !ValidateTelNumber(_row[14]))
                return false;

            //Email 16
            if (_row.Count() > 15 && !PhonebookItemHelper.CheckEmailFormat(_row[15]))
                return false;
            
            //Phone 17
            if (_row.Count() > 16 && !ValidateTelNumber(_row[16]))
                return false;

            //Postal Code 24
            if (_row.Count() > 24 && !ValidatePostalCode(_row[23]))
                return false;
            
            //Phone 28
            if (_row.Count() > 27 && !ValidateTelNumber(_row[27]))
                return false;

            //Email 30
            if (_row.Count() > 29 && !PhonebookItemHelper.CheckEmailFormat(_row[29]))
                return false;

            //Phone 42
            if (_row.Count() > 41 && !ValidateTelNumber(_row[41]))
                return false;

            //Email 44
            if (_row.Count() > 43 && !PhonebookItemHelper.CheckEmailFormat(_row[43]))
                return false;

            //51th Field, GroupName
            if (_row.Count() > 50 && _row[50] != null && _row[50].Length > 0 && _row[50].ToLower() == "none")
                return false;

            // All checks passed, so MappingHeader uses MakeNokiaMappingTable.
            return true;
        }

        /// <summary>
        /// Fixed mapping for the layout CheckNokiaCSVFile accepts. Each entry pairs a phonebook
        /// label with a fixed CSV column and takes that column's header text from m_CSVHeader, so
        /// the header must reach column 54 or the indexer throws.
        /// </summary>
        private void MakeNokiaMappingTable()
        {
            if (m_MappingInfo == null)
                m_MappingInfo = new List<MappingInfo>();
            else
                m_MappingInfo.Clear();

            // Name columns: last name from column 3, first name from 1, display name from 0,
            // nickname from 4, title from 5 and company from 6.
            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_LastName, m_CSVHeader[3], 0, 3));
            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_FirstName, m_CSVHeader[1], 1, 1));
            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_DisplayName, m_CSVHeader[0], 2, 0));
            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_NickName, m_CSVHeader[4], 3, 4));
            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_OfficialTitle, m_CSVHeader[5], 6, 5));
            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_Company, m_CSVHeader[6], 7, 6));

            // Twelve phone columns map in order to phonebook indices 8 to 19, and the number in
            // each label is the loop counter i.
            int[] phoneComp = new int[] { 13, 14, 16, 17, 27, 28, 30, 31, 41, 42, 44, 45 };
            int i;
            string headerComp;
            for (i = 0; i < phoneComp.Length; i++)
            {
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_DetailPhoneName + "{0:d}(" + Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")", i);
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[phoneComp[i]], 8 + i, phoneComp[i]));
            }

            // Three email columns go to indices 20 to 22, and the three homepage columns below go
            // to 23 to 25.
            int[] emailComp = new int[] { 15, 29, 43 };
            for (i = 0; i < emailComp.Length; i++)
            {
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Email + "{0:d}(" + Kies.Locale.Resources.Res.MNU_Address + ")", i);
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[emailComp[i]], 20 + i, emailComp[i]));
            }

            int[] homepage = new int[] { 18, 32, 46 };
            for (i = 0; i < homepage.Length; i++)
            {
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_DetailHomepageName + "{0:d}(" + Kies.Locale.Resources.Res.MNU_Address + ")", i);
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[homepage[i]], 23 + i, homepage[i]));
            }

            int addrStartIndex = 26;
            // Rows are address parts (PO box, extended, zip, locality, region, country) and the
            // three columns are address slots; each cell is a CSV column.
            int[,] addrIndex = new int[,] { { 20, 34, 48 }, { 22, 36, 50 }, { 23, 37, 51 }, { 24, 38, 52 }, { 25, 39, 53 }, { 26, 40, 54 } };

            // addrStartIndex grows twice per slot, once at the ++ and once in the loop header.
            // Slot 1's PO box gets 26 and its other five parts share 27; slot 2 starts at 28 and
            // shares 29; slot 3 starts at 30 and shares 31.
            for (i = addrIndex.GetLowerBound(1); i <= addrIndex.GetUpperBound(1); i++, addrStartIndex++)
            {
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Address + "{0:d}(" + Kies.Locale.Resources.Res.MNU_AddrPOBox + ")", (i + 1));
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[addrIndex[0, i]], addrStartIndex, addrIndex[0, i]));
                ++addrStartIndex;

                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Address + "{0:d}(" + Kies.Locale.Resources.Res.MNU_ExtendedAddress + ")", (i + 1));
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[addrIndex[1, i]], addrStartIndex, addrIndex[1, i]));
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Address + "{0:d}(" + Kies.Locale.Resources.Res.MNU_AddrZip + ")", (i + 1));
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[addrIndex[2, i]], addrStartIndex, addrIndex[2, i]));
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Address + "{0:d}(" + Kies.Locale.Resources.Res.MNU_AddrLocality + ")", (i + 1));
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[addrIndex[3, i]], addrStartIndex, addrIndex[3, i]));
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Address + "{0:d}(" + Kies.Locale.Resources.Res.MNU_AddrRegion + ")", (i + 1));
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[addrIndex[4, i]], addrStartIndex, addrIndex[4, i]));
                headerComp = string.Format(Kies.Locale.Resources.Res.MNU_Address + "{0:d}(" + Kies.Locale.Resources.Res.MNU_Country + ")", (i + 1));
                m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[addrIndex[5, i]], addrStartIndex, addrIndex[5, i]));
            }

            // Birthday from column 7 and memo from column 12 close the table at indices 44 and 45.
            headerComp = Kies.Locale.Resources.Res.MNU_Birthday + "(" + Kies.Locale.Resources.Res.MNU_Date + ")";
            m_MappingInfo.Add(new MappingInfo(headerComp, m_CSVHeader[7], 44, 7));

            m_MappingInfo.Add(new MappingInfo(Kies.Locale.Resources.Res.MNU_Memo, m_CSVHeader[12], 45, 12));

        }

        /// <summary>
        /// True for an empty string or a string made only of ASCII digits; a '+', space or dash
        /// makes it false.
        /// </summary>
        private bool ValidateTelNumber(string numStr)
        {
            if (numStr.Length == 0)
                return true;

            Regex regexTelOnly = new Regex("[^0-9]");
            return !regexTelOnly.IsMatch(numStr);
        }

        /// <summary>
        /// Dashes are ignored, so "1999-12-31" passes. Null or empty also passes, and any other
        /// non-digit character fails.
        /// </summary>
        private bool ValidateDateTime(string ddStr)
        {
            if (!string.IsNullOrEmpty(ddStr))
            {
                string strtmp = ddStr.Replace("-", null);

                foreach (char c in strtmp)
                    if (c < '0' || c > '9')
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Digits only. An empty string passes because the pattern finds nothing to match.
        /// </summary>
        private bool ValidatePostalCode(string pcStr)
        {
            Regex regexPostalCodeOnly = new Regex("[^0-9]");
            return !regexPostalCodeOnly.IsMatch(pcStr);
        }

        /// <summary>
        /// Passes when the cell is empty or GetTypeByString does not recognise it, and fails for a
        /// recognised phone type name, so CheckNokiaCSVFile expects no type word in cell 9.
        /// </summary>
        private bool ValidateTelType(string typeStr)
        {
            if (string.IsNullOrEmpty(typeStr))
                return true;

            var retVal = TelNumbers.GetTypeByString(typeStr);
            if (retVal == TelNumbers.TEL_TYPE.None)
                return true;

            return false;
        }

        /// <summary>
        /// Accepts a pair when the second argument equals a localized phonebook label and the first
        /// equals that label or one of the fixed Korean and English spellings for it. Spaces are
        /// removed from both arguments and from every label first; English spellings compare in any
        /// letter case, Korean ones and the label exactly. Example: "Phone number 3 (Number)"
        /// becomes "Phonenumber3(Number)" and is accepted for the third phone number label.
        /// </summary>
        private bool CompareKiesFieldPhonebook(string strMS, string strCSV)
        {
            string temp = string.Empty;
            string temp2 = string.Empty;
            int i;

            // Spaces are removed once here, so every later comparison sees, for example, "First
            // Name" as "FirstName".
            strCSV = strCSV.Replace(" ", null);
            strMS = strMS.Replace(" ", null);

            #region Group
            // Each region builds its label and strips the label's spaces. Only when the second
            // argument is that label does it test the accepted spellings of the first argument;
            // otherwise control falls through to the next region.
            temp = @Kies.Locale.Resources.Res.MNU_Group;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "그룹"))
                    return true;

                if (string.Equals(strMS, "Group", StringComparison.OrdinalIgnoreCase))
                    return true;
                                
            }
            #endregion

            #region FirstName
            temp = @Kies.Locale.Resources.Res.MNU_FirstName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "이름"))
                    return true;

                if (string.Equals(strMS, "Firstname", StringComparison.OrdinalIgnoreCase))
                    return true;

                // Under the first name label, a plain "Name" header is accepted too.
                if (string.Equals(strMS, "Name", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region LastName
            temp = @Kies.Locale.Resources.Res.MNU_LastName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "성"))
                    return true;
                if (string.Equals(strMS, "Lastname", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion

            #region DisplayName
            temp = @Kies.Locale.Resources.Res.MNU_DisplayName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "표시이름"))
                    return true;

                if (string.Equals(strMS, "Displayname", StringComparison.OrdinalIgnoreCase))
                    return true;
                                               
            }
            #endregion
            #region NickName
            temp = @Kies.Locale.Resources.Res.MNU_NickName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "별명"))
                    return true;

                if (string.Equals(strMS, "Nickname", StringComparison.OrdinalIgnoreCase))
                    return true;
                                               
            }
            #endregion
            #region ReadingLastName
            temp = @Kies.Locale.Resources.Res.MNU_ReadingName + "(" + @Kies.Locale.Resources.Res.MNU_LastName + ")";
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "읽기이름(성)"))
                    return true;

                if (string.Equals(strMS, "Readingname(Lastname)", StringComparison.OrdinalIgnoreCase))
                    return true;

                if (string.Equals(strMS, "Displayname(Lastname)", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region ReadingFirstName
            temp = @Kies.Locale.Resources.Res.MNU_ReadingName + "(" + @Kies.Locale.Resources.Res.MNU_FirstName + ")";
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "읽기이름(이름)"))
                    return true;

                if (string.Equals(strMS, "Readingname(Firstname)", StringComparison.OrdinalIgnoreCase))
                    return true;

                if (string.Equals(strMS, "Displayname(Name)", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region JobTitle
            temp = @Kies.Locale.Resources.Res.MNU_OfficialTitle;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "직함"))
                    return true;

                if (string.Equals(strMS, "Officialtitle", StringComparison.OrdinalIgnoreCase))
                    return true;

                if (string.Equals(strMS, "Jobtitle", StringComparison.OrdinalIgnoreCase))
                    return true;
                                               
            }
            #endregion
            #region CompanyName
            temp = @Kies.Locale.Resources.Res.MNU_Company;
            temp = temp.Replace(" ", null);


            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "회사명"))
                    return true;

                if (string.Equals(strMS, "Companyname", StringComparison.OrdinalIgnoreCase))
                    return true;
                                               
            }
            #endregion
            #region Department
            temp = @Kies.Locale.Resources.Res.MNU_Department;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "부서"))
                    return true;

                if (string.Equals(strMS, "Department", StringComparison.OrdinalIgnoreCase))
                    return true;
                                               
            }
            #endregion
            #region TelNumType
            // Phone labels are checked for all 14 slots, three parts each, and slot numbers are i
            // + 1 both in the label and in the fixed spellings.
            for (i = 0; i < 14; i++)
            {
                temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Type + ")";
                temp = temp.Replace(" ", null);

                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "전화번호" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "Phonenumber" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    // The number part accepts two Korean and two English forms, such as
                    // "Phonenumber1(Number)" and "Phonenumber1(Phonenumber)".
                    temp2 = "전화번호" + (i + 1) + "(번호)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "전화번호" + (i + 1) + "(전화번호)";
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "Phonenumber" + (i + 1) + "(Number)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;

                    temp2 = "Phonenumber" + (i + 1) + "(Phonenumber)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_SpeedDial + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "전화번호" + (i + 1) + "(단축번호)";
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "Phonenumber" + (i + 1) + "(Hotkey)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;

                    temp2 = "Phonenumber" + (i + 1) + "(Speeddial)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
            }
            #endregion

            #region Email
            // Ten email slots, type and address, each accepting two Korean spellings and one
            // English form.
            for (i = 0; i < 10; i++)
            {

                temp = @Kies.Locale.Resources.Res.MNU_Email + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Type + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "이메일" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "전자우편" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "Email" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;

                }
                temp = @Kies.Locale.Resources.Res.MNU_Email + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Address + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "이메일" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "전자우편" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Email" + (i + 1) + "(Address)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
            }
            #endregion

            #region Homepage
            // Ten homepage slots; both Homepage and Webpage spellings are accepted for type and
            // address.
            for (i = 0; i < 10; i++)
            {
                temp = @Kies.Locale.Resources.Res.MNU_DetailHomepageName + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Type + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "홈페이지" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "웹페이지" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Homepage" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Webpage" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_DetailHomepageName + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Address + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "홈페이지" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "웹페이지" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Homepage" + (i + 1) + "(Address)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Webpage" + (i + 1) + "(Address)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
            }
            #endregion
            #region Messenger
            // Messenger value labels accept both the plain form and the form ending in (ID).
            for (i = 0; i < 10; i++)
            {
                temp = string.Format(@Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}(" + @Kies.Locale.Resources.Res.MNU_Type + ")", i + 1);
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "메신저" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "Messenger" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                temp = string.Format(@Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}", i + 1);
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "메신저" + (i + 1) + "(ID)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "메신저" + (i + 1);
                    if (string.Equals(strMS, temp2))
                        return true;

                    temp2 = "Messenger" + (i + 1) + "(ID)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Messenger" + (i + 1);
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
            }
            #endregion
            #region Address
            // Ten address slots with nine parts each. Several parts accept two English spellings,
            // such as Street and Streetnumber.
            for (i = 0; i < 10; i++)
            {
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_OwnedHouse + "/" + @Kies.Locale.Resources.Res.MNU_Office + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(자택/사무실)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "주소" + (i + 1) + "(자택/회사)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Home/Office)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Domestic + "/" + @Kies.Locale.Resources.Res.MNU_Oversea + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(국내/국외)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Domestic/Foreign)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Domestic/Overseas)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_AddrPOBox + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(사서함)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(P.O.box)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Address" + (i + 1) + "(PObox)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_ExtendedAddress + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(추가 주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "주소" + (i + 1) + "(상세주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Details)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Address" + (i + 1) + "(AdditionalInformation)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_AddrStreet + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "주소" + (i + 1) + "(번지)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Streetnumber)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Street)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_AddrLocality + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(시/군/구)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "주소" + (i + 1) + "(구/군/시)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(City/Town)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Address" + (i + 1) + "(District)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_AddrRegion + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(지역)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "주소" + (i + 1) + "(시/도)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(County/Region)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    temp2 = "Address" + (i + 1) + "(County)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }

                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_Country + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(국가)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Country)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + (i + 1) + "(" + @Kies.Locale.Resources.Res.MNU_AddrZip + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                        return true;

                    temp2 = "주소" + (i + 1) + "(우편번호)";
                    if (string.Equals(strMS, temp2))
                        return true;
                    temp2 = "Address" + (i + 1) + "(Postcode)";
                    if (string.Equals(strMS, temp2, StringComparison.OrdinalIgnoreCase))
                        return true;
                    
                }
            }
            #endregion
            #region Birthday
            // Birthday and anniversary each have a date label and a solar/lunar label; anniversary
            // also accepts a numbered "1" spelling.
            temp = @Kies.Locale.Resources.Res.MNU_Birthday + "(" + @Kies.Locale.Resources.Res.MNU_Date + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "생일(날짜)"))
                    return true;
                if (string.Equals(strMS, "생일(일별)"))
                    return true;
                if (string.Equals(strMS, "Birthday(Date)", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Birthday(Bydate)", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            temp = @Kies.Locale.Resources.Res.MNU_Birthday + "(" + @Kies.Locale.Resources.Res.MNU_Solar + "/" + @Kies.Locale.Resources.Res.MNU_Lunar + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "생일(양력/음력)"))
                    return true;
                if (string.Equals(strMS, "Birthday(Solar/Lunar)", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region Anniversary
            temp = @Kies.Locale.Resources.Res.MNU_Anniversary + "(" + @Kies.Locale.Resources.Res.MNU_Date + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "기념일(날짜)"))
                    return true;
                if (string.Equals(strMS, "기념일1(날짜)"))
                    return true;
                if (string.Equals(strMS, "기념일(일별)"))
                    return true;
                if (string.Equals(strMS, "Anniversary(date)", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Anniversary1(date)", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Anniversary(Bydate)", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            temp = @Kies.Locale.Resources.Res.MNU_Anniversary + "(" + @Kies.Locale.Resources.Res.MNU_Solar + "/" + @Kies.Locale.Resources.Res.MNU_Lunar + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "기념일(양력/음력)"))
                    return true;
                if (string.Equals(strMS, "기념일1(양력/음력)"))
                    return true;
                if (string.Equals(strMS, "Anniversary(Solar/Lunar)", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Anniversary1(solar/lunar)", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region BloodType
            // Single-field labels follow, each accepting the label itself and its fixed Korean and
            // English spellings.
            temp = @Kies.Locale.Resources.Res.MNU_BloodType;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "혈액형"))
                    return true;
                if (string.Equals(strMS, "Bloodtype", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region Hobby
            temp = @Kies.Locale.Resources.Res.MNU_Hobby;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "취미"))
                    return true;
                if (string.Equals(strMS, "Hobby", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region ImageFile
            temp = @Kies.Locale.Resources.Res.MNU_ImageFile;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "사진파일"))
                    return true;
                if (string.Equals(strMS, "Photofile", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Photos", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region Memo
            temp = @Kies.Locale.Resources.Res.MNU_Memo;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "메모"))
                    return true;
                if (string.Equals(strMS, "Memo", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region VoiceRecognition
            temp = @Kies.Locale.Resources.Res.MNU_VoiceRecognition;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "음성 인식"))
                    return true;
                if (string.Equals(strMS, "Voicerecognition", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region TwoPhoneMode
            temp = @Kies.Locale.Resources.Res.MNU_TwoPhoneMode;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "Two-Phone 모드"))
                    return true;
                if (string.Equals(strMS, "투폰모드"))
                    return true;
                if (string.Equals(strMS, "Two-phonemode", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region MiddleName
            temp = @Kies.Locale.Resources.Res.MNU_MiddleName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "중간이름"))
                    return true;

                if (string.Equals(strMS, "Middlename", StringComparison.OrdinalIgnoreCase))
                    return true;
                                               
            }
            #endregion
            #region ReadingMiddleName
            temp = @Kies.Locale.Resources.Res.MNU_ReadingName + "(" + @Kies.Locale.Resources.Res.MNU_MiddleName + ")";
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "읽기이름(중간이름)"))
                    return true;

                if (string.Equals(strMS, "Readingname(Middlename)", StringComparison.OrdinalIgnoreCase))
                    return true;

                if (string.Equals(strMS, "Displayname(Middlename)", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region TitleName
            temp = @Kies.Locale.Resources.Res.MNU_TitleName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "제목"))
                    return true;
                if (string.Equals(strMS, "Title", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region SuffixName
            temp = @Kies.Locale.Resources.Res.MNU_NameSuffix;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "경칭"))
                    return true;
                if (string.Equals(strMS, "Suffix", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion

            #region Manager
            temp = @Kies.Locale.Resources.Res.MNU_Manager;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "관리자"))
                    return true;
                if (string.Equals(strMS, "Manager", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region GovermentID
            temp = @Kies.Locale.Resources.Res.MNU_GovernmentID;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "주민등록번호"))
                    return true;
                if (string.Equals(strMS, "GovernmentID", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "NationalInsurancenumber", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region CustomerID
            temp = @Kies.Locale.Resources.Res.MNU_CustomerID;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "고객ID"))
                    return true;
                if (string.Equals(strMS, "CustomerID", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region Account
            temp = @Kies.Locale.Resources.Res.MNU_Account;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "계정"))
                    return true;
                if (string.Equals(strMS, "Account", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Two-Phone Mode"))
                    return true;
            }
            #endregion

            #region AssistantName
            temp = @Kies.Locale.Resources.Res.MNU_AssistantName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "비서이름"))
                    return true;
                if (string.Equals(strMS, "Assistantname", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Assistant’sname", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region AssistantTelephone
            temp = @Kies.Locale.Resources.Res.MNU_AssistantTelephone;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "비서전화"))
                    return true;
                if (string.Equals(strMS, "Assistanttelephone", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(strMS, "Assistant’sphonenumber", StringComparison.OrdinalIgnoreCase))
                    return true;
                
            }
            #endregion
            #region Spouse
            temp = @Kies.Locale.Resources.Res.MNU_Spouse;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "배우자"))
                    return true;
                if (string.Equals(strMS, "Spouse", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region Children
            temp = @Kies.Locale.Resources.Res.MNU_Children;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, temp, StringComparison.CurrentCulture))
                    return true;

                if (string.Equals(strMS, "자녀"))
                    return true;
                if (string.Equals(strMS, "Children", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion

            // No region matched.
            return false;
        }

        /// <summary>
        /// First accepts text that is identical under the current culture, then a fixed pair list
        /// in which the first argument is an upper-case field code and the second is a phonebook
        /// label built without the part suffix.
        /// </summary>
        private bool CompareNPSFieldPhonebook(string strMS, string strCSV)
        {
            // Any identical pair matches here, before the table is consulted, whatever the layout.
            if (string.Equals(strMS, strCSV, StringComparison.CurrentCulture))
                return true;

            // The table is rebuilt from the current resources on every call.
            string[,] fieldsArrayNPS = new string[,]
            {
                { "FIRST_NAME", @Kies.Locale.Resources.Res.MNU_LastName },
                { "TEL_NUM_0", @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "1" },
                { "TEL_NUM_1", @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "2" },
                { "TEL_NUM_2", @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "3" },
                { "TEL_NUM_3", @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "4" },
                { "TEL_NUM_4", @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "5" },
                { "EMAIL_ADDR_0", @Kies.Locale.Resources.Res.MNU_Email },
                { "ADDR_EXTADDR_0", @Kies.Locale.Resources.Res.MNU_Address },
                { "NOTES", @Kies.Locale.Resources.Res.MNU_Memo }
            };
            int i;
            for (i = fieldsArrayNPS.GetLowerBound(0); i <= fieldsArrayNPS.GetUpperBound(0); i++)
                if (string.Equals(strMS, fieldsArrayNPS[i, 0], StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, fieldsArrayNPS[i, 1], StringComparison.CurrentCulture))
                    return true;

            return false;
        }

        /// <summary>
        /// Google counterpart of the label matcher: the second argument must equal a localized
        /// label and the first must equal the Google header with spaces removed, compared in any
        /// letter case. Numbered Google columns map slot for slot: Phone N to phone N, and E-mail
        /// N, Website N, IM N and Address N likewise.
        /// </summary>
        private bool CompareGoogleFieldPhonebook(string strMS, string strCSV)
        {
            string temp = string.Empty;
            string temp2 = string.Empty;
            int i;

            // Removing spaces turns Google headers such as "Given Name" into "GivenName" and
            // "Phone 1 - Type" into "Phone1-Type", the forms tested below.
            strCSV = strCSV.Replace(" ", null);
            strMS = strMS.Replace(" ", null);

            #region GroupName
            temp = @Kies.Locale.Resources.Res.MNU_Group;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {

                if (string.Equals(strMS, "GroupMembership", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion

            #region FirstName
            temp = @Kies.Locale.Resources.Res.MNU_FirstName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {

                if (string.Equals(strMS, "GivenName", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region LastName
            temp = @Kies.Locale.Resources.Res.MNU_LastName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "FamilyName", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion

            #region Display Name
            temp = @Kies.Locale.Resources.Res.MNU_DisplayName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Name", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region Nickname
            temp = @Kies.Locale.Resources.Res.MNU_NickName;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Nickname", StringComparison.OrdinalIgnoreCase))
                    return true;

            }

            #endregion
            #region ReadingLastName
            temp = @Kies.Locale.Resources.Res.MNU_ReadingName + "(" + @Kies.Locale.Resources.Res.MNU_LastName + ")";
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "FamilyNameYomi", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region ReadingFirstName
            temp = @Kies.Locale.Resources.Res.MNU_ReadingName + "(" + @Kies.Locale.Resources.Res.MNU_FirstName + ")";
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "GivenNameYomi", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region JobTitle
            temp = @Kies.Locale.Resources.Res.MNU_OfficialTitle;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Organization1-Title", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region CompanyName
            temp = @Kies.Locale.Resources.Res.MNU_Company;
            temp = temp.Replace(" ", null);


            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Organization1-Name", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region Department
            temp = @Kies.Locale.Resources.Res.MNU_Department;
            temp = temp.Replace(" ", null);

            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Organization1-Department", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion

            #region TelNumType
            // For slots 1 to 14, "Phone{i}-Type" matches the type label and "Phone{i}-Value"
            // matches the number label.
            for (i = 1; i <= 14; i++)
            {
                temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + i + "(" + @Kies.Locale.Resources.Res.MNU_Type + ")";

                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Phone{0}-Type", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
                temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + i + "(" + @Kies.Locale.Resources.Res.MNU_TelephoneNumber + ")";

                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Phone{0}-Value", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
            }
            #endregion

            #region Email
            for (i = 1; i <= 10; i++)
            {

                temp = @Kies.Locale.Resources.Res.MNU_Email + i + "(" + @Kies.Locale.Resources.Res.MNU_Type + ")";

                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {

                    if (string.Equals(strMS, string.Format("E-mail{0}-Type", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
                temp = @Kies.Locale.Resources.Res.MNU_Email + i + "(" + @Kies.Locale.Resources.Res.MNU_Address + ")";

                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {

                    if (string.Equals(strMS, string.Format("E-mail{0}-Value", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
            }
            #endregion

            #region Website
            for (i = 1; i <= 10; i++)
            {
                temp = @Kies.Locale.Resources.Res.MNU_DetailHomepageName + i + "(" + @Kies.Locale.Resources.Res.MNU_Type + ")";

                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Website{0}-Type", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
                temp = @Kies.Locale.Resources.Res.MNU_DetailHomepageName + i + "(" + @Kies.Locale.Resources.Res.MNU_Address + ")";

                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Website{0}-Value", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
            }
            #endregion
            #region Messenger
            // IM service columns map to messenger type labels, and IM value columns to messenger
            // value labels.
            for (i = 1; i <= 10; i++)
            {
                temp = string.Format(@Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}(" + @Kies.Locale.Resources.Res.MNU_Type + ")", i);
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("IM{0}-Service", i), StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                temp = string.Format(@Kies.Locale.Resources.Res.MNU_Messenger + "{0:d}", i);
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("IM{0}-Value", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
            }
            #endregion

            #region Address
            for (i = 1; i <= 10; i++)
            {
                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_OwnedHouse + "/" + @Kies.Locale.Resources.Res.MNU_Office + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Address{0}-Type", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }

                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_AddrPOBox + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Address{0}-POBox", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }

                // The formatted address column goes to the extended address part.
                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_ExtendedAddress + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Address{0}-Formatted", i), StringComparison.OrdinalIgnoreCase))
                        return true;
                }

                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_AddrStreet + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {

                    if (string.Equals(strMS, string.Format("Address{0}-Street", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }

                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_AddrLocality + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {

                    if (string.Equals(strMS, string.Format("Address{0}-City", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_AddrRegion + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Address{0}-Region", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }

                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_Country + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Address{0}-Country", i), StringComparison.OrdinalIgnoreCase))
                        return true;
                }

                temp = @Kies.Locale.Resources.Res.MNU_Address + i + "(" + @Kies.Locale.Resources.Res.MNU_AddrZip + ")";
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, string.Format("Address{0}-PostalCode", i), StringComparison.OrdinalIgnoreCase))
                        return true;

                }
            }
            #endregion
            #region Birthday
            temp = @Kies.Locale.Resources.Res.MNU_Birthday + "(" + @Kies.Locale.Resources.Res.MNU_Date + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Birthday", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region Anniversary
            // Only the first event column maps, to the anniversary date.
            temp = @Kies.Locale.Resources.Res.MNU_Anniversary + "(" + @Kies.Locale.Resources.Res.MNU_Date + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Event1-Value", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region Hobby
            temp = @Kies.Locale.Resources.Res.MNU_Hobby;
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {

                if (string.Equals(strMS, "Hobby", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region Memo
            temp = @Kies.Locale.Resources.Res.MNU_Memo;
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, "Notes", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            #endregion
            #region MiddleName
            temp = @Kies.Locale.Resources.Res.MNU_MiddleName;
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {

                if (string.Equals(strMS, "AdditionalName", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region ReadingMiddleName
            temp = @Kies.Locale.Resources.Res.MNU_ReadingName + "(" + @Kies.Locale.Resources.Res.MNU_MiddleName + ")";
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {

                if (string.Equals(strMS, "AdditionalNameYomi", StringComparison.OrdinalIgnoreCase))
                    return true;

            }
            #endregion
            #region SuffixName
            temp = @Kies.Locale.Resources.Res.MNU_NameSuffix;
            temp = temp.Replace(" ", null);
            if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
            {

                // This comparison alone uses the default ordinal, case-sensitive equality.
                if (string.Equals(strMS, "NameSuffix"))
                    return true;
            }
            #endregion

            #region Relations
            // Relation labels accept only the next expected relation number. With the counter at
            // 1, "Relation1-Value" matches and the counter becomes 2, so the same header is not
            // accepted twice. The result therefore depends on the order and number of earlier
            // calls.
            for (i = m_fieldsGoogleRelation.GetLowerBound(0); i <= m_fieldsGoogleRelation.GetUpperBound(0); i++)
            {
                temp = m_fieldsGoogleRelation[i, 0];
                temp = temp.Replace(" ", null);
                if (string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                {

                    if (string.Equals(strMS, string.Format("Relation{0}-Value", m_RelationCountForGoogle), StringComparison.OrdinalIgnoreCase))
                    {
                        ++m_RelationCountForGoogle;
                        return true;
                    }

                }
            }
            #endregion

            return false;
        }
        /// <summary>
        /// Always returns false, so it never decides a match in MatchFieldPhonebook.
        /// </summary>
        private bool CompareSPSFieldPhonebook(string strMS, string strCSV)
        {
            return false;
        }
        /// <summary>
        /// Same code pairs as CompareNPSFieldPhonebook without the identical-text shortcut. The
        /// first argument is the code and the second the label, both compared under the current
        /// culture.
        /// </summary>
        private bool ComparePMPFieldPhonebook(string strMS, string strCSV)
        {
            string temp = "";
            temp = @Kies.Locale.Resources.Res.MNU_LastName;
            if (string.Equals(strMS, "FIRST_NAME", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "1";
            if (string.Equals(strMS, "TEL_NUM_0", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "2";
            if (string.Equals(strMS, "TEL_NUM_1", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "3";
            if (string.Equals(strMS, "TEL_NUM_2", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "4";
            if (string.Equals(strMS, "TEL_NUM_3", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_DetailPhoneName + "5";
            if (string.Equals(strMS, "TEL_NUM_4", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_Email;
            if (string.Equals(strMS, "EMAIL_ADDR_0", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_Address;
            if (string.Equals(strMS, "ADDR_EXTADDR_0", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            temp = @Kies.Locale.Resources.Res.MNU_Memo;
            if (string.Equals(strMS, "NOTES", StringComparison.CurrentCulture) &&
                string.Equals(strCSV, temp, StringComparison.CurrentCulture))
                return true;

            return false;
        }
        /// <summary>
        /// Pairs a field code with a PCLink header text. Both arguments are compared whole, with no
        /// space removal; "JOBTITLE" appears twice, so it is accepted with either of two header
        /// texts.
        /// </summary>
        private bool ComparePCLinkFieldPhonebook(string strMS, string strCSV)
        {
            string[,] pcLinkArray = new string[,]
            {
                { "FIRST_NAME", "이름" },
                { "TEL_NUM_0", "집전화" },
                { "TEL_NUM_1", "휴대폰" },
                { "TEL_NUM_2", "회사전화" },
                { "TEL_NUM_3", "기타전화" },
                { "EMAIL_ADDR_0", "이메일" },
                { "NOTES", "메모" },
                { "ADDR_EXTADDR_0", "집주소" },
                { "ADDR_EXTADDR_1", "회사주소" },
                { "JOBTITLE", "직책" },
                { "JOBTITLE", "부서" },
                { "COMPANY", "회사이름" }
            };
            for (int i = pcLinkArray.GetLowerBound(0); i <= pcLinkArray.GetUpperBound(0); i++)
                if (string.Equals(strMS, pcLinkArray[i, 0], StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, pcLinkArray[i, 1], StringComparison.CurrentCulture))
                    return true;
            return false;
        }

        /// <summary>
        /// Writes every item of the given data as one CSV row after the m_PbkHdrExport header. When
        /// groups are supported, an item's group names are gathered through matchList and groupList
        /// and joined with ";;", the separator AddGroupItem splits on. Write errors are caught and
        /// traced, not thrown.
        /// </summary>
        public bool Export(PhoneBookData m_PhonebookData, string exportPath,bool isGroupSupported)
        {
            bool isSucceeded = false;

            PhonebookItems items = m_PhonebookData.dataList;
            CSVItem item = new CSVItem();
            // The header is the shared list itself, holding 224 names in the order
            // GetPhonebookItem writes values.
            item.Header = m_PbkHdrExport;
            StringBuilder groupNames = new StringBuilder();

            foreach (PhonebookItem phoneItem in items)
            {
                // The builder is reused for every item, so it is emptied first.
                groupNames.Length = 0;

                // Group names are added only when the caller says groups are supported and both
                // lists exist; otherwise the group cell is empty.
                if (isGroupSupported && m_PhonebookData.matchList != null && m_PhonebookData.groupList != null)
                {
                    GroupMatchItems itmp = new GroupMatchItems();
                    foreach (GroupMacthItem m in m_PhonebookData.matchList)
                    {
                        if (m.PB_ID == phoneItem.RecordID)
                        {
                            // Links are cloned into a local collection before the lookup, and
                            // groupList is then searched once per link.
                            itmp.Add(m.Clone() as GroupMacthItem);
                        }
                    }
                    if (itmp.Count > 0)
                    {                       
                        foreach (GroupMacthItem match in itmp)
                        {
                            foreach (PhoneBookGroupItem pbGroup in m_PhonebookData.groupList)
                            {
                                // Every group with the link's record ID contributes its ValidName,
                                // so a record ID present twice in groupList adds two names.
                                if (pbGroup.RecordID == match.GROUP_ID)
                                {
                                    groupNames.Append(pbGroup.ValidName);
                                    groupNames.Append(";;");
                                }
                            }
                        }
                        // Removes only the last ";;", so "A;;B;;" becomes "A;;B".
                        if (groupNames.Length > 0)
                            groupNames.Remove(groupNames.Length - ";;".Length, ";;".Length);
                    }
                }


                string[] data = GetPhonebookItem(phoneItem, groupNames.ToString());
                item.Item.Add(data);
            }
            try
            {
                // Uses this instance's DelimiterType and Encoding, not anything stored in the
                // data.
                Export(item, ExportFormat.CSV, exportPath, GetDelemiter(this.DelimiterType));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("CSVUtil.cs - Error:{0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            return isSucceeded;
        }

        /// <summary>
        /// Quotes every value and joins the values with the delimiter: ["a", "b""c"] with "," gives
        /// "a","b""c". Values must already have inner quotes doubled, as GetValue does. A null or
        /// empty array gives an empty line, and a single value gets no delimiter.
        /// </summary>
        private string GetItemString(string[] str, string delimiterStr)
        {
            StringBuilder sb = new StringBuilder();
            if (str != null && str.Length > 0)
            {
                string delimiter = string.IsNullOrEmpty(delimiterStr) ? string.Empty : delimiterStr;
                if (str.Length == 1)
                    sb.AppendFormat("\"{0}\"", str[0]);
                else
                {
                    foreach (string s in str)
                    {
                        sb.AppendFormat("\"{0}\"{1}", s, delimiter);
                    }
                    // Drops the delimiter written after the last value; an empty delimiter removes
                    // nothing.
                    sb.Remove(sb.Length - delimiter.Length, delimiter.Length);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Doubles every quote, the CSV escape, and turns null into an empty string: He said "hi"
        /// becomes He said ""hi"".
        /// </summary>
        private string GetValue(string str)
        {
            if (!string.IsNullOrEmpty(str))
                return str.Replace("\"", "\"\"");
            return string.Empty;
        }

        /// <summary>
        /// Produces one export row in m_PhoneBookHeader order, without its first entry. The row
        /// holds the group names and eight name and company fields, then the repeating slots padded
        /// to 14 phones, 10 emails, 10 homepages, 10 addresses and 10 messengers, and finally the
        /// dates, single fields and the closing four. If an exception occurs, it is traced and the
        /// row built so far is returned, shorter than the header.
        /// </summary>
        private string[] GetPhonebookItem(PhonebookItem item,string groupNames)
        {
            List<string> record = new List<string>();
            try
            {
                record.Add(GetValue(groupNames));

                record.Add(GetValue(item.LastName));
                record.Add(GetValue(item.FirstName));
                record.Add(GetValue(item.DisplayName));
                record.Add(GetValue(item.NickName));
                record.Add(GetValue(item.ReadingLastName));
                record.Add(GetValue(item.ReadingFirstName));
                record.Add(GetValue(item.JobTitle));
                record.Add(GetValue(item.CompanyName));

                foreach (TelNumbers tel in item.TelNum)
                {
                    // Changes the caller's item: a Custom phone type is rewritten to Etc before
                    // its name is taken.
                    if (tel.Type == TelNumbers.TEL_TYPE.Custom)
                        tel.Type = TelNumbers.TEL_TYPE.Etc;
                    record.Add(GetValue(tel.GetTypeString()));

                    // A '+' number first gets a space after its country code. When the program
                    // language is ProgramLanguage.Korea, the digits are then regrouped with
                    // hyphens.
                    string strNumber = AddSpaceToIntlNumber(tel.Value);
                    if (PhonebookItemHelper.CurrentLanguage == ProgramLanguage.Korea)
                        strNumber = SetHypenNumber(strNumber);

                    record.Add(GetValue(strNumber));
                    // -1 means no speed dial and writes an empty cell.
                    if (tel.TelShortCut == -1)
                        record.Add(string.Empty);
                    else
                        record.Add(tel.TelShortCut.ToString());
                }
                // Pads to 14 slots of 3 cells, so 3 numbers leave 11 × 3 = 33 empty cells. A
                // negative count, from more than 14 numbers, adds nothing, and the row then runs
                // longer than the header.
                AddEmptyFields(record, 14 - item.TelNum.Count, 3);

                foreach (NormalData email in item.Email)
                {
                    record.Add(GetNormalDataTypeString(email.Type));
                    record.Add(GetValue(email.Value));
                }
                AddEmptyFields(record, 10 - item.Email.Count, 2);

                foreach (NormalData url in item.Url)
                {
                    record.Add(GetNormalDataTypeString(url.Type));
                    record.Add(GetValue(url.Value));
                }
                AddEmptyFields(record, 10 - item.Url.Count, 2);

                foreach (Addresses addr in item.Address)
                {
                    // The address type is written as the same lowercase word GetNormalDataType
                    // reads, and the domestic type as its enum name.
                    record.Add(GetValue(GetNormalDataTypeString(addr.Type)));
                    record.Add(GetValue(addr.DomesticType.ToString()));
                    record.Add(GetValue(addr.AddrPobox));
                    record.Add(GetValue(addr.AddrExt));
                    record.Add(GetValue(addr.AddrStreet));
                    record.Add(GetValue(addr.AddrLocality));
                    record.Add(GetValue(addr.AddrRegion));
                    record.Add(GetValue(addr.AddrCountry));
                    record.Add(GetValue(addr.AddrPostalCode));
                }
                AddEmptyFields(record, 10 - item.Address.Count, 9);

                record.Add(GetValue(item.Birthday.ToShortDateString()));
                record.Add(GetValue(item.BirthdayType.ToString()));

                record.Add(GetValue(item.Anniversary.ToShortDateString()));
                record.Add(GetValue(item.AnniversaryType.ToString()));

                record.Add(GetValue(item.BloodType));
                record.Add(GetValue(item.Hobby));
                // The image file column is always written empty.
                record.Add(string.Empty);
                record.Add(GetValue(item.Memo));
                record.Add(GetValue(item.VoiceRecognition.ToString()));
                record.Add(GetValue(item.TwophoneMode));
                record.Add(GetValue(item.TitleName));
                record.Add(GetValue(item.SuffixName));
                record.Add(GetValue(item.MiddleName));
                record.Add(GetValue(item.ReadingMiddleName));
                record.Add(GetValue(item.Spouse));
                record.Add(GetValue(item.Children));
                record.Add(GetValue(item.Department));
                record.Add(GetValue(item.AssistantName));
                record.Add(GetValue(item.AsisstantNumber));

                foreach (NormalData msg in item.Messenger)
                {
                    if (msg.Type == CommonTypeElement.TYPE.Custom)
                    {
                        // A Custom messenger type is written as the name PhonebookParseHelper
                        // extracts from its type string; any other type is written as the
                        // lowercase word.
                        record.Add(GetValue(PhonebookParseHelper.GetCustomTypeName(msg.GetTypeString())));
                    }
                    else
                    {
                        record.Add(GetValue(GetNormalDataTypeString(msg.Type)));
                        
                    }

                    record.Add(GetValue(msg.Value));
                }
                AddEmptyFields(record, 10 - item.Messenger.Count, 2);

                record.Add(GetValue(item.GovermentID));
                record.Add(GetValue(item.CustomerID));
                record.Add(GetValue(item.SyncAccountName));
                record.Add(GetValue(item.Manager));

            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("CSVUtil.cs - Error:{0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return record.ToArray();
        }
        /// <summary>
        /// Appends count × innerFieldCount empty cells; a count of zero or less appends none.
        /// </summary>
        private void AddEmptyFields(List<string> record, int count, int innerFieldCount)
        {
            for (int i = 0; i < count; i++)
                for (int j = 0; j < innerFieldCount; j++)
                    record.Add(string.Empty);
        }

        /// <summary>
        /// Hyphen 붙여진 전화번호 반환
        /// </summary>
        /// <param name="strNumber">Hyphen을 붙일 전화번호</param>
        /// <returns>String / 변경된 전화번호</returns>
        private string SetHypenNumber(string strNumber)
        {

            // Empty input returns an empty string.
            if (strNumber.Length == 0)
            {
                return "";
            }

            // Existing dashes are removed so the number is regrouped from plain digits.
            if (strNumber.Contains('-'))
            {
                strNumber = strNumber.Replace("-", "");
            }

            int startPos = 0;
            int strNumberLength = strNumber.Length;

            string number = "";

            //Skip leading '+'
            if (strNumber.Substring(0, 1) == "+")
            {
                // A leading '+' is left out of the digit count and put back in front of the
                // result.
                startPos = 1;
                         
                strNumberLength--;
            }


            #region Kies.PIMS.ExportHelper.SetHypenNumber
            // Groups by the length after the '+'. A space inserted by AddSpaceToIntlNumber counts
            // as a character, so "+49 301234567" is 12 long, falls to the default and is returned
            // with only its dashes removed.
            switch (strNumberLength)
            {

                /* 7자리 번호
                 xxx-xxxx  */
                case 7:
                    // 7 characters are grouped 3-4, so 1234567 gives 123-4567.
                    if (startPos != 0)
                    {
                        number = string.Format("+{0}-{1}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 4));
                    }
                    else
                    {
                        number = string.Format("{0}-{1}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 4));
                    }
                    break;


                /* 8자리 번호
                 xxxx-xxxx  */
                case 8: //대표번호

                    // 8 characters are grouped 4-4, so 12345678 gives 1234-5678.
                    if (startPos != 0)
                    {
                        number = string.Format("+{0}-{1}", strNumber.Substring(startPos, 4), strNumber.Substring(startPos + 4, 4));
                    }
                    else
                    {
                        number = string.Format("{0}-{1}", strNumber.Substring(startPos, 4), strNumber.Substring(startPos + 4, 4));
                    }
                    break;


                /* 9자리 번호
                */
                case 9:
                    {
                        // 9 characters are grouped 2-3-4, so 021234567 gives 02-123-4567.
                        if (startPos != 0)
                        {
                            number = string.Format("+{0}-{1}-{2}", strNumber.Substring(startPos, 2), strNumber.Substring(startPos + 2, 3), strNumber.Substring(startPos + 5, 4));
                        }
                        else
                        {
                            number = string.Format("{0}-{1}-{2}", strNumber.Substring(startPos, 2), strNumber.Substring(startPos + 2, 3), strNumber.Substring(startPos + 5, 4));
                        }
                        break;
                    }

                /* 10자리 번호
                */
                case 10:
                    // 10 characters starting with 01 are grouped 3-3-4, so 0101234567 gives
                    // 010-123-4567.
                    if (strNumber.Substring(startPos, 2) == "01")
                    {
                        if (startPos != 0)
                        {
                            number = string.Format("+{0}-{1}-{2}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 3), strNumber.Substring(startPos + 6, 4));
                        }
                        else
                        {
                            number = string.Format("{0}-{1}-{2}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 3), strNumber.Substring(startPos + 6, 4));
                        }
                    }
                    else
                    {
                        //지역코드 02
                        if (startPos != 0)
                        {
                            // 10 characters starting with 02 are grouped 2-4-4, so 0212345678
                            // gives 02-1234-5678; any other start is grouped 3-3-4.
                            if (strNumber.Substring(startPos, 1) == "0" && strNumber.Substring(startPos + 1, 1) == "2")
                            {
                                number = string.Format("+{0}-{1}-{2}", strNumber.Substring(startPos, 2), strNumber.Substring(startPos + 2, 4), strNumber.Substring(startPos + 6, 4));
                            }
                            else
                            {
                                number = string.Format("+{0}-{1}-{2}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 3), strNumber.Substring(startPos + 6, 4));
                            }
                        }
                        else
                        {
                            // Same rule without the '+'.
                            if (strNumber.Substring(startPos, 1) == "0" && strNumber.Substring(startPos + 1, 1) == "2")
                            {
                                number = string.Format("{0}-{1}-{2}", strNumber.Substring(startPos, 2), strNumber.Substring(startPos + 2, 4), strNumber.Substring(startPos + 6, 4));
                            }
                            else
                            {
                                number = string.Format("{0}-{1}-{2}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 3), strNumber.Substring(startPos + 6, 4));
                            }
                        }
                    }

                    break;


                // 11 characters are grouped 3-4-4, so 01012345678 gives 010-1234-5678.
                case 11:
                    {
                        if (startPos != 0)
                        {
                            number = string.Format("+{0}-{1}-{2}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 4), strNumber.Substring(startPos + 7, 4));
                        }
                        else
                        {
                            number = string.Format("{0}-{1}-{2}", strNumber.Substring(startPos, 3), strNumber.Substring(startPos + 3, 4), strNumber.Substring(startPos + 7, 4));
                        }
                    }
                    break;

                // Other lengths return the digits without dashes, with the '+' kept.
                default:
                    number = strNumber;
                    break;
            }
            #endregion

            return number;
        }

        /// <summary>
        /// 전화번호에 Country code 이후로 Space 추가
        /// </summary>
        /// <param name="strNumber">Country code가 포함된 전화번호</param>
        /// <returns>Country code 뒤에 Space가 추가된 전화번호</returns>
        private string AddSpaceToIntlNumber(string strNumber)
        {
            // Null or empty is returned as it is.
            if (string.IsNullOrEmpty(strNumber))
                return strNumber;

            // Spaces are removed before the checks, but every early return below hands back the
            // original text, spaces included.
            StringBuilder strVal = new StringBuilder(strNumber.Replace(" ", null));

            if (strVal.Length == 0)
                return strNumber;
            if (strVal[0] != '+')
                return strNumber;
            if (strVal.Length == 1)
                return strNumber;
            // Only a '+' followed by a digit from 1 to 9 is treated as international, so "+0..."
            // and a lone "+" are returned unchanged.
            if (strVal[1] < '1' || strVal[1] > '9')
                return strNumber;
            
            strVal.Remove(0, 1);
            // Three digits is the code length used when no listed prefix matches.
            int index = 3;
            // The first listed prefix that begins the digits wins. For example, "+4930123" matches
            // "49" and becomes "+49 30123", while "+999123" matches none and becomes "+999 123".
            foreach (string code in m_countryCodes)
            {
                if (strVal.ToString().StartsWith(code))
                {
                    index = code.Length;
                    break;
                }
            }

            // No space is added when the number is no longer than its code, as with "+49".
            if (strVal.Length > index)
                strVal.Insert(index, ' ');
            return strVal.Insert(0, '+').ToString();
        }

        /// <summary>
        /// Writes the header line and then one line per row, replacing any existing file and using
        /// this instance's Encoding. Errors are traced rather than thrown.
        /// </summary>
        private bool Export(CSVItem item, ExportFormat FormatType, string FileName, string deliniterStr)
        {
            bool isSucceeded = false;
            try
            {
                StreamWriter sw = new StreamWriter(FileName, false, this.Encoding);
                sw.WriteLine(GetItemString(item.Header.ToArray(), deliniterStr));
                for (int i = 0; i < item.Item.Count; i++)
                {
                    sw.WriteLine(GetItemString(item.Item[i], deliniterStr));
                }
                sw.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Error:{0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            return isSucceeded;
        }

        /// <summary>
        /// Runs the whole import analysis for a configured CSVUtil. It reads the header, which also
        /// detects the layout, rebuilds the phonebook labels, matches each CSV column to a label
        /// not yet claimed, and loads the data rows. The result lists one MappingInfo per CSV
        /// column in column order, which doMapping relies on.
        /// </summary>
        public static CSVPasringData GetCSVPasringData(CSVUtil util)
        {
            // GetCSVHeader returns null when the file cannot be opened or read or is empty, and
            // the loop below needs a list.
            List<string> headerList = util.GetCSVHeader();
            // Returns the live label list, so a copy is taken below before entries are removed.
            List<string> unmatchedKiesHeaderCopyList
                        = util.InitPhoneBookHeader();

            List<MappingInfo> mappingInfoList = new List<MappingInfo>();




            List<string> unmatchedKiesHeaderList
                    = new List<string>(unmatchedKiesHeaderCopyList);
            List<int> unmatchedKiesHeaderIndexList = new List<int>();

            // Builds the index list 0, 1, 2, ... parallel to the label copy.
            // GetMatchedPhonebookFieldCSV removes from both lists together, so each remaining
            // label keeps its original position.
            int index1 = 0;
            while (index1 < unmatchedKiesHeaderList.Count)
            {
                unmatchedKiesHeaderIndexList.Add(index1);
                index1++;
            }

            int index2 = 0;
            foreach (string s in headerList)
            {
                MappingInfo map = null;
                // Columns are matched from left to right, so when two columns fit one label, the
                // left column gets it.
                map = util.GetMatchedPhonebookFieldCSV(s, index2, unmatchedKiesHeaderList
                                                               , unmatchedKiesHeaderIndexList);

                if (map == null)
                {
                    // An unmatched column gets an empty label and phonebook index 0, the
                    // NoItemSelected slot, while keeping its CSV position.
                    mappingInfoList.Add(new MappingInfo("", s, 0, index2));
                }
                else
                {
                    mappingInfoList.Add(map);
                }

                index2++;
            }

            // Rows are read after the mapping is built; GetCSVItems also stores them for
            // CheckNokiaCSVFile.
            return new CSVPasringData(util.GetCSVItems(), mappingInfoList);

        }

    }
}
