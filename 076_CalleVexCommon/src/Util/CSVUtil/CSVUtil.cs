/*
 * Converts phonebook contacts to and from delimited text files, either tab- or comma-separated.
 * Import runs in stages that share instance state. GetCSVHeader reads the first record into
 * m_CSVHeader and may recognise a known column layout. GetCSVItems reads the data rows into
 * _csvParsedItemList. MappingHeader pairs each phonebook column label with a file column by
 * comparing header texts, and doMapping turns each row into a PhonebookItem plus group records.
 * Every stage keys on the label list built by InitPhoneBookHeader, so those labels, the texts
 * rebuilt in MakePhonebookItem and the export column order must stay in step.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using Microsoft.VisualBasic.FileIO;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using System.Text.RegularExpressions;
using System.Linq;
using System.Diagnostics;

namespace CalleVex.Common.Util.CSVUtil
{
    /// <summary>
    /// Holds the state of one import or export: the canonical label list, the last header read, the
    /// parsed rows and the mapping table. The public methods read and overwrite these fields
    /// without any locking, and later stages depend on what earlier ones left behind, so the order
    /// of calls on one instance matters.
    /// </summary>
    public class CSVUtil
    {
        /// <summary>
        /// Delimiter
        /// </summary>
        public DelimiterType DelimiterType { get; set; }
        /// <summary>
        /// Coding
        /// </summary>
        public System.Text.Encoding Encoding { get; set; }
        /// <summary>
        /// FilePath
        /// </summary>
        public string SourceFilePath { get; set; }
        /// <summary>
        /// CSV export or import?
        /// </summary>
        public CSVMode CSVMode { get; set; }

        /// <summary>
        /// Result of the last layout detection. It is set by GetCSVHeader() and by doMapping, but
        /// not by the GetCSVHeader overload that takes arguments.
        /// </summary>
        public SourceType SourceType
        {
            get { return m_SrcType; }
        }

        /// <summary>
        /// Expected layout for SourceType.PMP files, with 16 rows. Column 0 is the phonebook label
        /// the file column maps to, and column 1 is the exact header text the file must carry at
        /// that position. Row order is the file's column order. The PMP_NoGrp variant drops the
        /// group row, giving 15 columns.
        /// </summary>
        protected string[,] m_fieldsPMP;
        protected SourceType m_SrcType;
        /// <summary>
        /// Canonical phonebook column labels, 223 entries once InitPhoneBookHeader has run.
        /// Positions in this list are the phonebook indexes stored in MappingInfo, and they also
        /// fix the export column order.
        /// </summary>
        public List<string> m_PhoneBookHeader;
        /// <summary>
        /// Fields of the first record of the last file read by either GetCSVHeader overload.
        /// MappingHeader matches against it by text, and the fixed-column mapping reads it by
        /// position.
        /// </summary>
        public List<string> m_CSVHeader;

        /// <summary>
        /// Data rows from the last successful GetCSVItems() call. The fixed-column check in
        /// MappingHeader inspects only the first row of this list.
        /// </summary>
        public List<string[]> _csvParsedItemList;
        /// <summary>
        /// Pairs of phonebook label and file column that MakePhonebookItem follows. SetMappingInfo
        /// and MappingHeader rebuild it, ChangeCSVHeader edits entries, and doMapping replaces it
        /// with the caller's list.
        /// </summary>
        public List<MappingInfo> m_MappingInfo;

        /// <summary>
        /// Created empty in the constructor. Export takes its contacts from a parameter of the same
        /// name, which hides this field inside that method.
        /// </summary>
        public PhoneBookData m_PhonebookData;

        /// <summary>
        /// Constructor
        /// </summary>
        public CSVUtil()
        {
            // The resource labels are evaluated once here, so this table reflects the resource
            // strings current at construction. The table must exist before any detection, because
            // IsSourceType and SetMappingInfo walk it row by row.
            m_fieldsPMP = new[,] {
				{ Res.PHB_TWO_PHONE_MODE,								"투폰모드" },
				{ Res.PHB_PEP_FirstName,								"이름" },
				{ Res.PHB_GroupName,									"그룹" },
				{ Res.PHB_DetailPhoneName +"1("+ Res.PHB_CSV_Type +")",	"종류"	},
				{ Res.PHB_DetailPhoneName +"1("+ Res.PHB_CSV_Telephone+")",	"전화번호1"	},
				{ Res.PHB_DetailPhoneName +"2("+ Res.PHB_CSV_Type +")",	"종류"	},
				{ Res.PHB_DetailPhoneName +"2("+ Res.PHB_CSV_Telephone+")",	"전화번호2"	},
				{ Res.PHB_DetailPhoneName +"3("+ Res.PHB_CSV_Type +")",	"종류"	},
				{ Res.PHB_DetailPhoneName +"3("+ Res.PHB_CSV_Telephone+")",	"전화번호3"	},
				{ Res.PHB_DetailPhoneName +"4("+ Res.PHB_CSV_Type +")",	"종류"	},
				{ Res.PHB_DetailPhoneName +"4("+ Res.PHB_CSV_Telephone+")",	"전화번호4"	},
				{ Res.PHB_DetailPhoneName +"5("+ Res.PHB_CSV_Type +")",	"종류"	},
				{ Res.PHB_DetailPhoneName +"5("+ Res.PHB_CSV_Telephone+")",	"전화번호5"	},
				{ Res.PHB_DetailEmailName +"1("+ Res.PHB_DetailAddressName+")",	"이메일"	},
				{ Res.PHB_DetailAddressName +"1("+ Res.PHB_PEP_Addr_ExtendedAddress+")","주소"	},
				{ Res.PHB_MEMO,	"메모"	}
			};

            m_PhoneBookHeader = new List<string>();

            m_CSVHeader = new List<string>();
            _csvParsedItemList = new List<string[]>();
            m_MappingInfo = new List<MappingInfo>();

            m_PhonebookData = new PhoneBookData();

            // Filled here so the label list is available before any file is read. SetMappingInfo's
            // IndexOf lookups and MappingHeader's loop both depend on it.
            InitPhoneBookHeader();
        }
        /// <summary>
        /// Rebuilds the label list in place and returns that same list instance, so callers holding
        /// the returned list see later rebuilds. GetPhonebookItem writes values in exactly this
        /// order: 9 name and company fields, 14×3 phone, 10×2 email, 10×2 homepage, 10×9 address, 4
        /// date, 6 miscellaneous, 8 person fields, 10×2 messenger and 4 identifiers, 223 in all.
        /// </summary>
        public List<string> InitPhoneBookHeader()
        {
            string strHead = "";

            m_PhoneBookHeader.Clear();

            m_PhoneBookHeader.Add(Res.PHB_GroupName);
            m_PhoneBookHeader.Add(Res.PHB_PEP_LastName);
            m_PhoneBookHeader.Add(Res.PHB_PEP_FirstName);

            m_PhoneBookHeader.Add(Res.PHB_DISPLAY_NAME);
            m_PhoneBookHeader.Add(Res.PHB_NickName);
            strHead = Res.PHB_READING_NAME + "(" + Res.PHB_PEP_LastName + ")";
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_READING_NAME + "(" + Res.PHB_PEP_FirstName + ")";
            m_PhoneBookHeader.Add(strHead);
            m_PhoneBookHeader.Add(Res.PHB_OFFICIAL_TITLE);
            m_PhoneBookHeader.Add(Res.PHB_COMPANY);

            // Each numbered label is built with {0:d} on i + 1, so the first slot gives
            // PHB_DetailPhoneName + "1(" + PHB_CSV_Type + ")". MakePhonebookItem and the comparers
            // rebuild the same text with (i + 1).ToString("d") or plain concatenation, which yield
            // the same digits. Any change to this pattern must be made there too, or fields stop
            // matching.
            for (int i = 0; i < 14; i++)
            {
                strHead = Res.PHB_DetailPhoneName + "{0:d}(" + Res.PHB_CSV_Type + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailPhoneName + "{0:d}(" + Res.PHB_CSV_Telephone + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailPhoneName + "{0:d}(" + Res.PHB_CSV_ShortcutDial + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
            }
            for (int i = 0; i < 10; i++)
            {
                strHead = Res.PHB_DetailEmailName + "{0:d}(" + Res.PHB_CSV_Type + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailEmailName + "{0:d}(" + Res.PHB_DetailAddressName + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
            }
            for (int i = 0; i < 10; i++)
            {
                strHead = Res.PHB_DetailHomepageName + "{0:d}(" + Res.PHB_CSV_Type + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailHomepageName + "{0:d}(" + Res.PHB_DetailAddressName + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
            }
            for (int i = 0; i < 10; i++)
            {
                // Nine labels per address slot, in the order GetPhonebookItem writes the values:
                // type, domestic flag, PO box, extended address, street, locality, region, country
                // and postal code.
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_OwnedHouse + "/" + Res.PHB_PEP_Office + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Domestic + "/" + Res.PHB_PEP_Oversea + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_POBox + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_ExtendedAddress + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Street + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Locality + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Region + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Country + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Zip + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
            }
            // On import, the date columns are filled through GetDateTime and the solar/lunar
            // columns through int.Parse.
            strHead = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Date + ")";
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Solar + "/" + Res.PHB_CSV_Lunar + ")";
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_ANNIVERSARY + "(" + Res.PHB_CSV_Date + ")";
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_ANNIVERSARY + "(" + Res.PHB_CSV_Solar + "/" + Res.PHB_CSV_Lunar + ")";
            m_PhoneBookHeader.Add(strHead);

            strHead = Res.PHB_BLOOD_TYPE;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_HOBBY;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_CSV_IMAGEFILE;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_MEMO;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_VOICE_RECOGNITION;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_TWO_PHONE_MODE;
            m_PhoneBookHeader.Add(strHead);


            strHead = Res.PHB_PEP_Name_Tile;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_Name_Suffix;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_MiddleName; 
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_Spouse;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_Children;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_Department;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_AssistantName;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_AssistantTelephone;
            m_PhoneBookHeader.Add(strHead);

            // Each messenger slot has a type label with the type suffix and a bare numbered label
            // for the ID. The bare label is a prefix of the type label, but MakePhonebookItem
            // compares with Equals, so the two never collide.
            for (int i = 0; i < 10; i++)
            {
                strHead = Res.PHB_IM + "{0:d}(" + Res.PHB_CSV_Type + ")";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
                strHead = Res.PHB_IM + "{0:d}";
                m_PhoneBookHeader.Add(string.Format(strHead, i + 1));
            }

            strHead = Res.PHB_PEP_GovernmentID;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_CustomerID;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_Account;
            m_PhoneBookHeader.Add(strHead);
            strHead = Res.PHB_PEP_Manager;
            m_PhoneBookHeader.Add(strHead);

            return m_PhoneBookHeader;
        }



        #region -- Function for CSV File import and export

        /// <summary>
        /// delimiter string
        /// </summary>
        /// <param name="_delimiter">_delimiter type</param>
        /// <returns>_delimiter string</returns>
        private string GetDelemiter(DelimiterType _delimiter)
        {
            // Only Comma yields a comma. Tab and every other value yield a tab.
            switch (_delimiter)
            {
                case DelimiterType.Tab: return "\t";
                case DelimiterType.Comma: return ",";
                default: return "\t";
            }
        }

        /// <summary>
        /// normal type get
        /// </summary>
        /// <param name="value">string</param>
        /// <returns>NormalData.TYPE</returns>
        private NormalData.TYPE GetNormalDataType(string value)
        {
            // Maps the lowercase tokens written by GetNormalDataTypeString back to the enum.
            // Matching is exact and case-sensitive, so "Private" or " private" becomes Custom.
            // Null or empty text becomes None, and any other unknown non-empty text becomes
            // Custom.
            if (string.IsNullOrEmpty(value))
                return NormalData.TYPE.None;

            switch (value)
            {
                case "private":
                    return NormalData.TYPE.Private;
                case "office":
                    return NormalData.TYPE.Office;
                case "other":
                    return NormalData.TYPE.Other;
                case "googletalk":
                    return NormalData.TYPE.GoogleTalk;
                case "windowslive":
                    return NormalData.TYPE.WindowsLive;
                case "aim":
                    return NormalData.TYPE.AIM;
                case "icq":
                    return NormalData.TYPE.ICQ;
                case "jabber":
                    return NormalData.TYPE.Jabber;
                case "qq":
                    return NormalData.TYPE.QQ;
                case "skype":
                    return NormalData.TYPE.Skype;
                case "yahoo":
                    return NormalData.TYPE.Yahoo;
                case "none":
                    return NormalData.TYPE.None;
                default:
                    return NormalData.TYPE.Custom;
            }
        }

        /// <summary>
        /// normaltype string conversion
        /// </summary>
        /// <param name="type">NormalData type</param>
        /// <returns>string type</returns>
        private string GetNormalDataTypeString(NormalData.TYPE type)
        {
            // Inverse of GetNormalDataType for the named types. Custom and None both become
            // "none", so a custom type does not survive this method; the messenger export handles
            // Custom separately for that reason.
            switch (type)
            {
                case NormalData.TYPE.Private:
                    return "private";
                case NormalData.TYPE.Office:
                    return "office";
                case NormalData.TYPE.Other:
                    return "other";
                case NormalData.TYPE.GoogleTalk:
                    return "googletalk";
                case NormalData.TYPE.WindowsLive:
                    return "windowslive";
                case NormalData.TYPE.AIM:
                    return "aim";
                case NormalData.TYPE.ICQ:
                    return "icq";
                case NormalData.TYPE.Jabber:
                    return "jabber";
                case NormalData.TYPE.QQ:
                    return "qq";
                case NormalData.TYPE.Skype:
                    return "skype";
                case NormalData.TYPE.Yahoo:
                    return "yahoo";
                default:
                    return "none";
            }
        }

        /// <summary>
        /// Date and time conversion
        /// </summary>
        /// <param name="date">date</param>
        /// <param name="hour">hour</param>
        /// <param name="minute">minute</param>
        /// <returns></returns>
        private DateTime GetDateTime(string date, int hour, int minute)
        {
            // Joins the parts as "date hour:minute" and parses the result with the current
            // culture; for example, "xyz" with 0 and 0 gives "xyz 0:0". When parsing fails,
            // TryParse sets retTime to DateTime.MinValue, which is what an empty or unreadable
            // cell becomes.
            DateTime retTime = new DateTime();
            DateTime.TryParse(String.Format("{0} {1}:{2}", date, hour, minute), out retTime);

            return retTime;
        }
        /// <summary>
        /// Compares a header list with column 1 of m_fieldsPMP. A null list fails both layouts, and
        /// any layout other than the two PMP variants always fails.
        /// </summary>
        private bool IsSourceType(SourceType type, List<string> header)
        {
            switch (type)
            {
                case SourceType.PMP:
                    // The full layout needs exactly as many entries as the table has rows (16),
                    // and each entry must match its row by position. Any extra, missing or
                    // reordered column makes the check fail.
                    if (header == null || (m_fieldsPMP.GetUpperBound(0) - m_fieldsPMP.GetLowerBound(0) + 1) != header.Count)
                        return false;

                    for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                    {
                        // Equals compares exactly, including case and spaces. This differs from
                        // the header matching used by MappingHeader, which removes spaces first.
                        if (!m_fieldsPMP[i, 1].Equals(header[i]))
                            return false;
                    }
                    return true;

                case SourceType.PMP_NoGrp:
                    // The no-group variant expects one column fewer (15). It skips the row whose
                    // phonebook label is PHB_GroupName and advances idx only for rows it compares,
                    // so file column 2 is checked against table row 3.
                    if (header == null || (m_fieldsPMP.GetUpperBound(0) - m_fieldsPMP.GetLowerBound(0)) != header.Count)
                        return false;

                    int idx = 0;
                    for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                    {
                        if (!m_fieldsPMP[i, 0].Equals(Res.PHB_GroupName))
                        {
                            if (!m_fieldsPMP[i, 1].Equals(header[idx++]))
                                return false;
                        }
                    }
                    return true;

                default:
                    return false;
            }
        }
        /// <summary>
        /// Builds the header list from the CSVHeaderItem values of the mapping entries, in list
        /// order. A layout is recognised only if the entries are ordered by file column; a null
        /// list stays null and fails.
        /// </summary>
        private bool IsSourceType(SourceType type, List<MappingInfo> mapInfo)
        {
            List<string> listStr = null;
            if (mapInfo != null)
            {
                listStr = new List<string>();
                foreach (MappingInfo item in mapInfo)
                {
                    listStr.Add(item.CSVHeaderItem);
                }
            }
            return IsSourceType(type, listStr);
        }
        /// <summary>
        /// Rebuilds m_MappingInfo only for a recognised layout. For Unknown it returns without
        /// touching the list, so whatever mapping existed before is kept.
        /// </summary>
        private void SetMappingInfo()
        {
            switch (m_SrcType)
            {
                default:
                    return;
                case SourceType.PMP:
                    m_MappingInfo.Clear();
                    for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                    {
                        // For the group row (index 2) this adds PHB_GroupName, its expected header
                        // text, the label's position in m_PhoneBookHeader (0, since the group
                        // label comes first) and file column 2. A label missing from
                        // m_PhoneBookHeader gets −1 as its phonebook index.
                        m_MappingInfo.Add(new MappingInfo(m_fieldsPMP[i, 0], m_fieldsPMP[i, 1], m_PhoneBookHeader.IndexOf(m_fieldsPMP[i, 0]), i));
                    }
                    break;
                // Without the group column, every later file column shifts left by one. idx counts
                // only the rows that are kept, so table row 3, the first phone type, gets file
                // column 2.
                case SourceType.PMP_NoGrp:
                    m_MappingInfo.Clear();
                    int idx = 0;
                    for (int i = m_fieldsPMP.GetLowerBound(0); i <= m_fieldsPMP.GetUpperBound(0); i++)
                    {
                        if (!m_fieldsPMP[i, 0].Equals(Res.PHB_GroupName))
                        {
                            m_MappingInfo.Add(new MappingInfo(m_fieldsPMP[i, 0], m_fieldsPMP[i, 1], m_PhoneBookHeader.IndexOf(m_fieldsPMP[i, 0]), idx++));
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// The full layout is tested first. The two checks require different column counts (16 and
        /// 15), so at most one can succeed for a given list. The result steers GetTelType,
        /// GetGroupName and the type defaults in MakePhonebookItem.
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
            else
                m_SrcType = SourceType.Unknown;
        }
        /// <summary>
        /// Runs the same detection from the CSVHeaderItem values of a mapping list. doMapping uses
        /// this because it receives only the mapping.
        /// </summary>
        private void DetectSourceType(List<MappingInfo> mapInfo)
        {
            List<string> listStr = null;
            if (mapInfo != null)
            {
                listStr = new List<string>();
                foreach (MappingInfo item in mapInfo)
                {
                    listStr.Add(item.CSVHeaderItem);
                }
            }
            DetectSourceType(listStr);
        }


        /// <summary>
        /// CSV file read - Header items
        /// </summary>
        /// <returns>Header items</returns>
        public List<string> GetCSVHeader()
        {
            // Reads only the first record, then classifies the file and, for a recognised layout,
            // builds the mapping directly. The header list is cleared first, so a failed read
            // leaves it empty. An empty file gives an empty list and the Unknown layout.
            m_CSVHeader.Clear();

            try
            {
                // TextFieldParser keeps a delimiter that appears inside quotes as part of the
                // field. The delimiter is set once per parser before reading starts.
                using (TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(SourceFilePath, Encoding))
                {
                    string delim = ",";
                    delim = GetDelemiter(DelimiterType);

                    parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    parser.SetDelimiters(new string[] { delim });

                    // The loop body ends in break, so at most one record is read. The while
                    // condition only guards against an empty file.
                    while (!parser.EndOfData)
                    {
                        //Processing row
                        System.Console.WriteLine("Line Number:{0:d}", parser.LineNumber);
                        string[] fields = parser.ReadFields();
                        foreach (string field in fields)
                        {
                            //Processing field
                            m_CSVHeader.Add(field);
                        }
                        break;
                    }

                    // Detection must come before SetMappingInfo, which switches on the m_SrcType
                    // just set.
                    DetectSourceType(m_CSVHeader);
                    SetMappingInfo();
                }
            }
            catch (MalformedLineException ex)
            {
                throw ex;
            }

            return m_CSVHeader;
        }

        /// <summary>
        /// CSV file read - Header items
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="encoding">Encoding</param>
        /// <param name="delimiterType">delimiterType</param>
        /// <returns>Header item</returns>
        public List<string> GetCSVHeader(string filePath, Encoding encoding, DelimiterType delimiterType)
        {
            // Reads the first record from an explicit path, encoding and delimiter. It neither
            // reads nor changes SourceFilePath, Encoding or DelimiterType, and any parser
            // exception reaches the caller.
            m_CSVHeader.Clear();

            using (TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(filePath, encoding))
            {
                string delim = ",";
                delim = GetDelemiter(delimiterType);

                parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                parser.SetDelimiters(new string[] { delim });

                while (!parser.EndOfData)
                {
                    //Processing row
                    System.Console.WriteLine("Line Number:{0:d}", parser.LineNumber);
                    string[] fields = parser.ReadFields();
                    foreach (string field in fields)
                    {
                        //Processing field
                        m_CSVHeader.Add(field);
                    }
                    break;
                }

                // This overload does not detect the source type, so the mapping follows whatever
                // source type was left by earlier calls.
                SetMappingInfo();
            }

            return m_CSVHeader;

        }

        /// <summary>
        /// the content of the CSV file to read
        /// </summary>
        /// <returns> content of the CSV file to read</returns>
        public List<string[]> GetCSVItems()
        {
            // Reads every record after the header and stores the list in _csvParsedItemList.
            // MappingHeader's fixed-column check reads that list, so this overload must run before
            // MappingHeader for the check to see any data. If a failure escapes the per-line
            // handler, for example when the file cannot be opened, the method returns null and
            // leaves _csvParsedItemList as it was.
            List<string[]> retItemList = new List<string[]>();

            try
            {
                using (TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(SourceFilePath, Encoding))
                {

                    string delim = ",";
                    delim = GetDelemiter(DelimiterType);

                    parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    parser.SetDelimiters(new string[] { delim });

                    // A do-while runs the body once even on an empty file. ReadFields then returns
                    // null, which the null test below filters out.
                    do
                    {

                        // An exception on one line is swallowed and the loop carries on with the
                        // next read. A failing line is therefore left out of the result without
                        // aborting the import.
                        try
                        {
                            bool isHeader = parser.LineNumber == 1;
                            string[] items = parser.ReadFields();       //Read one line

                            // LineNumber is 1 before the first row, the header, is read, and that
                            // row is the one skipped. A null row means nothing was left to read.
                            if (!isHeader && items != null)
                            { //Without using the csvheader details    
                                retItemList.Add(items);
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    while (!parser.EndOfData);

                }

                // Reached only after the whole file has been read. The stored list is the same
                // instance returned to the caller.
                _csvParsedItemList = retItemList;

                return retItemList;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// the content of the CSV file to read
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="encoding">Encoding</param>
        /// <param name="delimiterType"> delimiterType</param>
        /// <returns> content of the CSV file to read</returns>
        public List<string[]> GetCSVItems(string filePath, Encoding encoding, DelimiterType delimiterType)
        {
            // Reads from an explicit file and skips the first record by counting rows rather than
            // by LineNumber. It does not update _csvParsedItemList. Any exception, even on a
            // single line, discards everything read and returns null.
            List<string[]> retItemList = new List<string[]>();

            try
            {
                using (TextFieldParser parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(filePath, encoding))
                {

                    string delim = ",";
                    delim = GetDelemiter(delimiterType);

                    parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    parser.SetDelimiters(new string[] { delim });

                    int rowCount = 0;
                    while (!parser.EndOfData)
                    {
                        string[] items = parser.ReadFields();       //Read one line

                        // The first row read is the header, and it is left out of the result.
                        if (rowCount++ > 0)
                        { //Without using the csvheader details    
                            retItemList.Add(items);
                        }
                    }


                }
                return retItemList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first mapping entry whose phonebook label equals the argument, or null if
        /// there is none; with duplicate labels the earlier entry wins. MakePhonebookItem calls
        /// this once per label and scans the whole list each time.
        /// </summary>
        private MappingInfo GetMatchHeader(string phoneHeader)
        {
            MappingInfo retInfo = null;
            foreach (MappingInfo item in m_MappingInfo)
            {
                if (item.PhoneBookHeaderItem.Equals(phoneHeader))
                {
                    retInfo = item;
                    break;
                }
            }

            return retInfo;
        }
        /// <summary>
        /// Same first-match lookup, keyed on PhoneBookHeaderIndex instead of the label text.
        /// </summary>
        private MappingInfo GetMatchHeader(int _phoneIndex)
        {
            MappingInfo retInfo = null;
            foreach (MappingInfo item in m_MappingInfo)
            {
                if (item.PhoneBookHeaderIndex == _phoneIndex)
                {
                    retInfo = item;
                    break;
                }
            }

            return retInfo;
        }

        /// <summary>
        /// CSV Header Index changes
        /// </summary>
        /// <param name="pbHeaderItem"> Phonebook item</param>
        /// <param name="pbHeaderIndex">Phonebook Item Index</param>
        /// <param name="csvHeaderItem">CSV item</param>
        /// <param name="csvHeaderIndex">CSV item Index</param>
        /// <returns>true:success, false:failure</returns>
        public bool ChangeCSVHeader(string pbHeaderItem, int pbHeaderIndex, string csvHeaderItem, int csvHeaderIndex)
        {

            // Only an existing mapping entry is updated. If the phonebook field has no entry in
            // the mapping table, nothing changes, yet the method still returns true.
            MappingInfo selectedCsvFieldPhonebook = GetMatchHeader(pbHeaderItem);
            if (selectedCsvFieldPhonebook != null)
            {
                selectedCsvFieldPhonebook.CSVHeaderItem = csvHeaderItem;
                selectedCsvFieldPhonebook.CSVHeaderIndex = csvHeaderIndex;
            }

            return true;
        }

        /// <summary>
        /// The mapping information
        /// </summary>
        /// <param name="pbheaderItem">Phonebook items on the header</param>
        /// <returns>Mapping the appropriate CSV file on the header</returns>
        public MappingInfo GetMappingInfo(string pbheaderItem)
        {
            // Public form of the label lookup. It uses the == operator, which gives the same
            // ordinal result as Equals; unlike the Equals call in GetMatchHeader, an entry whose
            // label is null does not throw.
            MappingInfo retInfo = null;

            foreach (MappingInfo item in m_MappingInfo)
            {
                if (item.PhoneBookHeaderItem == pbheaderItem)
                {
                    retInfo = item;
                    break;
                }
            }
            return retInfo;
        }

        /// <summary>
        /// The mapping function between the Phonebook and the CSV file header
        /// </summary>
        public void MappingHeader()
        {
            // Builds the mapping the import uses. If the first parsed data row passes the
            // fixed-column check, the positional table replaces everything. Otherwise each
            // phonebook label, in order, gets the first file column whose header matches it, or a
            // placeholder with file column −1.
            int phoneHeaderSize = 0;

            if (CheckNokiaCSVFile() == true)
            {
                MakeNokiaMappingTable();
                return;
            }


            // An existing list is cleared rather than replaced, so any reference to it held
            // elsewhere sees the new contents.
            if (m_MappingInfo == null)
            {
                m_MappingInfo = new List<MappingInfo>();
            }
            else
            {
                m_MappingInfo.Clear();
            }

            // The result always holds one entry per phonebook label (223 with the default labels),
            // in label order. File columns are not used up: if one file header matches two labels,
            // both map to it.
            phoneHeaderSize = m_PhoneBookHeader.Count;

            for (int i = 0; i < phoneHeaderSize; i++)
            {
                MappingInfo retInfo = GetMatchedCSVFieldPhonebook(m_PhoneBookHeader[i], i);

                // A placeholder keeps its slot with an empty header text and file column −1. When
                // MakePhonebookItem indexes the row with −1, the array access throws and its catch
                // leaves that field at its default.
                if (retInfo == null)
                {
                    retInfo = new MappingInfo(m_PhoneBookHeader[i], string.Empty, i, -1);
                }

                m_MappingInfo.Add(retInfo);
            }
        }

        /// <summary>
        /// Mapping between Phonebook items according to the settings
        /// </summary>
        /// <param name="infoList">Information on Mapping between Header item </param>
        /// <param name="itemList">CSV file the data item</param>
        /// <returns>Phonebook data item list</returns>
        public PhoneBookData doMapping(List<MappingInfo> infoList, List<string[]> itemList)
        {
            // Stores the caller's list itself as m_MappingInfo, so later edits to that list, or
            // through ChangeCSVHeader, affect both. Layout detection runs again from the list's
            // header texts because the type conversions depend on m_SrcType.
            m_MappingInfo = infoList;
            DetectSourceType(m_MappingInfo);
            
            PhoneBookData data = new PhoneBookData();

            // Contacts get RecordIDs 1, 2, 3 and so on only when they are kept, so a skipped row
            // uses no ID. Group IDs are numbered separately, starting from 1 in groupLastIndex,
            // which AddGroupItem advances.
            int StartID = 0;
            int groupLastIndex = 1;

            if (itemList != null && itemList.Count > 0)
            {
                foreach (var curItem in itemList)
                {
                    string groupStr = string.Empty;
                    // A row that fails CheckValidItem is dropped together with its group text, so
                    // no group or match entry is created for it. For example, rows A (valid, group
                    // "X"), B (empty) and C (valid, group "X") give contacts 1 and 2, one group X
                    // with ID 1, and matches (1,1) and (2,1).
                    var item = MakePhonebookItem(curItem, out groupStr);
                    if (item != null && CheckValidItem(item))
                    {
                        StartID++;
                        item.RecordID = StartID;

                        // Group links use the RecordID just assigned, so the ID must be set before
                        // AddGroupItem runs.
                        AddGroupItem(data, groupStr, item.RecordID, ref groupLastIndex);

                        data.dataList.Add(item);
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Keeps a contact that has a first name, a last name, a first phone number or a first
        /// email. MakePhonebookItem has already packed non-empty numbers to the front, so TelNum[0]
        /// holds the first number from any slot; a row with only phone 5 filled still passes.
        /// </summary>
        private bool CheckValidItem(PhonebookItem item)
        {
            if (item == null)
                return false;
            return (!string.IsNullOrEmpty(item.FirstName)
                || !string.IsNullOrEmpty(item.LastName)
                || !string.IsNullOrEmpty(item.TelNum[0].TelNum)
                || !string.IsNullOrEmpty(item.Email[0].Value));
        }

        /// <summary>
        /// The function converts between phone types
        /// </summary>
        /// <param name="value">phone type value</param>
        /// <returns>Phone type(TelNumbers type)</returns>
        protected TelNumbers.TEL_TYPE GetTelType(string value)
        {
            // For the SourceType.PMP layouts the type column holds digit codes: "0" Mobile, "1"
            // Landline, "2" Company, "3" Etc and "4" Fax; anything else gives None. Other layouts
            // pass the text to TelNumbers.GetTelType.
            switch (m_SrcType)
            {
                case SourceType.PMP:
                case SourceType.PMP_NoGrp:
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
                default:
                    return TelNumbers.GetTelType(value);
            }
        }
        /// <summary>
        /// For the SourceType.PMP layouts, the two literal labels in the inner switch become an
        /// empty string, which makes AddGroupItem add nothing. Every other value, and every value
        /// from other layouts, passes through unchanged.
        /// </summary>
        protected string GetGroupName(string value)
        {
            switch (m_SrcType)
            {
                case SourceType.PMP:
                case SourceType.PMP_NoGrp:
                    switch (value)
                    {
                        case "미지정":
                        case "그룹 미지정":
                            return string.Empty;
                    }
                    break;
            }

            return value;
        }
        /// <summary>
        /// Splits the group text on ";;", the separator Export writes, drops empty pieces, and
        /// links the contact to each named group. A new name creates a group with ID
        /// GroupLastInxdex and then increments it; a known name reuses its ID. For example, "A;;B"
        /// for contact 1 and then "B" for contact 2 give groups A=1 and B=2 and matches (1,1),
        /// (1,2) and (2,2).
        /// </summary>
        private void AddGroupItem(PhoneBookData data, string groupStr, int recordID, ref int GroupLastInxdex)
        {
            if (string.IsNullOrEmpty(groupStr))
                return;

            List<string> groupList = new List<string>();

            string[] splitStr = new string[0];

            string[] splitFilter = new string[] { ";;" };

            // Text without ";;" is treated as one group name even if it contains single semicolons
            // or spaces. ";;;;" yields no names at all, and so no match entries.
            if (groupStr.Contains(";;"))
            {
                splitStr = groupStr.Split(splitFilter, StringSplitOptions.RemoveEmptyEntries);
                foreach (string newGroupName in splitStr)
                {
                    groupList.Add(newGroupName);
                }
            }
            else
            {
                groupList.Add(groupStr);
            }

            if (groupList != null)
            {
                foreach (string curGroupName in groupList)
                {

                    // The lookup is by exact, case-sensitive name among the groups created so far
                    // in this import. A name repeated within one text produces two identical match
                    // entries.
                    bool bExistGroup = false;
                    int matchid = -1;
                    foreach (PhoneBookGroupItem group in data.groupList)
                    {
                        if (group.GroupName == curGroupName)
                        {
                            bExistGroup = true;
                            matchid = group.RecordID;
                            break;
                        }
                    }

                    if (!bExistGroup)
                    {
                        PhoneBookGroupItem newgroup = new PhoneBookGroupItem();
                        newgroup.RecordID = GroupLastInxdex;
                        newgroup.GroupName = curGroupName;

                        data.groupList.Add(newgroup);
                        matchid = GroupLastInxdex;
                        GroupLastInxdex++;
                    }

                    // A match entry is added for every name, new or existing, tying recordID to
                    // the group's ID.
                    GroupMacthItem matchItem = new GroupMacthItem();
                    matchItem.PB_ID = recordID;
                    matchItem.GROUP_ID = matchid;
                    data.matchList.Add(matchItem);

                }
            }

        }

        /// <summary>
        /// The function makes a Phonebook item
        /// </summary>
        /// <param name="csvItem">csv item / </param>
        /// <param name="groupStr">The group string</param>
        /// <returns>PhonebookSchema.PhonebookItem type</returns>
        private PhonebookItem MakePhonebookItem(string[] csvItem, out string groupStr)
        {
            // Walks the phonebook labels in canonical order. For each label that has a mapping
            // entry, it copies the mapped cell into the matching field of a new item, stopping at
            // the first branch whose label matches. The group cell is not stored on the item; it
            // is returned through groupStr. An exception on one field, such as a cell index of −1
            // or past the end of the row, or a failed int.Parse, is swallowed so that only that
            // field keeps its default.
            PhonebookItem result = new PhonebookItem();

            groupStr = String.Empty;

            string strT = "";
            // Iteration follows m_PhoneBookHeader, not the file. A mapping entry whose label is
            // not in that list is never read.
            foreach (string item in m_PhoneBookHeader)
            {
                MappingInfo retMappingInfo = GetMatchHeader(item);

                if (retMappingInfo != null)
                {
                    try
                    {
                        // The group label is checked first. Its value goes to groupStr through
                        // GetGroupName instead of onto the item.
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_GroupName))
                        {
                            groupStr = GetGroupName(csvItem[retMappingInfo.CSVHeaderIndex]);
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_LastName))
                        {
                            result.LastName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_FirstName))
                        {
                            result.FirstName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_MiddleName))
                        {
                            result.MiddleName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_DISPLAY_NAME))
                        {
                            result.DisplayName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_NickName))
                        {
                            result.NickName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        // Compound labels are rebuilt with the same concatenation
                        // InitPhoneBookHeader uses. These Equals tests hold only while both places
                        // build identical text.
                        strT = Res.PHB_READING_NAME + "(" + Res.PHB_PEP_LastName + ")";
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.ReadingLastName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        strT = Res.PHB_READING_NAME + "(" + Res.PHB_PEP_FirstName + ")";
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.ReadingFirstName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        strT = Res.PHB_COMPANY;
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.CompanyName = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        strT = Res.PHB_OFFICIAL_TITLE;
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.JobTitle = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        // Every label that starts with the phone prefix is settled in this block
                        // and then skipped by continue, whether or not an inner label matched.
                        // Type, number and speed-dial labels for slots 1 to 14 are tried in turn.
                        strT = Res.PHB_DetailPhoneName;
                        if (retMappingInfo.PhoneBookHeaderItem.StartsWith(strT))
                        {
                            for (int i = 0; i < 14; i++)
                            {
                                strT = Res.PHB_DetailPhoneName + (i + 1).ToString("d") + "(" + Res.PHB_CSV_Type + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.TelNum[i].TelType = GetTelType(csvItem[retMappingInfo.CSVHeaderIndex]);
                                    break;
                                }

                                strT = Res.PHB_DetailPhoneName + (i + 1).ToString("d") + "(" + Res.PHB_CSV_Telephone + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.TelNum[i].TelNum = csvItem[retMappingInfo.CSVHeaderIndex];

                                    // In Korean mode, hyphens are removed on import.
                                    // GetPhonebookItem puts them back through SetHypenNumber on
                                    // export.
                                    if (PhonebookItem.CurrentLanguage == ProgramLanguage.Korea && result.TelNum[i].TelNum.Contains('-'))
                                        result.TelNum[i].TelNum = result.TelNum[i].TelNum.Replace("-", null);

                                    // A non-negative ItemTypeIndex on the mapping entry is cast to
                                    // TEL_TYPE. It overrides any type read from the type column,
                                    // which comes earlier in label order.
                                    if (retMappingInfo.ItemTypeIndex <= -1)
                                        break;

                                    result.TelNum[i].TelType = ((TelNumbers.TEL_TYPE)retMappingInfo.ItemTypeIndex);
                                    break;
                                }

                                strT = Res.PHB_DetailPhoneName + (i + 1).ToString("d") + "(" + Res.PHB_CSV_ShortcutDial + ")";
                                // An empty speed-dial cell fails this test, so the slot keeps its
                                // default shortcut. A non-numeric cell throws in int.Parse, and
                                // the catch drops it.
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT) && !string.IsNullOrEmpty(csvItem[retMappingInfo.CSVHeaderIndex]))
                                {
                                    result.TelNum[i].TelShortCut = int.Parse(csvItem[retMappingInfo.CSVHeaderIndex]);
                                    break;
                                }
                            }

                            continue;
                        }

                        strT = Res.PHB_DetailEmailName;
                        if (retMappingInfo.PhoneBookHeaderItem.StartsWith(strT))
                        {
                            // Only email slots 1 to 3 are filled. Labels for emails 4 to 10 start
                            // with the prefix but match no inner label, so they reach continue
                            // without being used.
                            for (int i = 0; i < 3; i++)
                            {
                                strT = Res.PHB_DetailEmailName + (i + 1).ToString("d") + "(" + Res.PHB_CSV_Type + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Email[i].Type = GetNormalDataType(csvItem[retMappingInfo.CSVHeaderIndex]);
                                    break;
                                }

                                strT = Res.PHB_DetailEmailName + (i + 1).ToString("d") + "(" + Res.PHB_DetailAddressName + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Email[i].Value = csvItem[retMappingInfo.CSVHeaderIndex];

                                    // For the SourceType.PMP layouts, which have no email type
                                    // column, the type is set to Private whenever the address cell
                                    // is read, even if that cell is empty.
                                    switch (m_SrcType)
                                    {
                                        case SourceType.PMP:
                                        case SourceType.PMP_NoGrp:
                                            result.Email[i].Type = NormalData.TYPE.Private;
                                            break;
                                    }
                                    break;
                                }
                            }

                            continue;
                        }

                        strT = Res.PHB_DetailHomepageName;
                        if (retMappingInfo.PhoneBookHeaderItem.StartsWith(strT))
                        {
                            // Homepage cells are read for slots 1 and 2 only. Labels for later
                            // slots pass through the block without being used.
                            for (int i = 0; i < 2; i++)
                            {
                                strT = Res.PHB_DetailHomepageName + (i + 1).ToString("d") + "(" + Res.PHB_CSV_Type + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Url[i].Type = GetNormalDataType(csvItem[retMappingInfo.CSVHeaderIndex]);
                                    break;
                                }

                                strT = Res.PHB_DetailHomepageName + (i + 1).ToString("d") + "(" + Res.PHB_DetailAddressName + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {

                                    result.Url[i].Value = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }
                            }

                            continue;
                        }

                        strT = Res.PHB_DetailAddressName;
                        if (retMappingInfo.PhoneBookHeaderItem.StartsWith(strT))
                        {
                            // Address cells are read for slots 1 to 3. The type text goes through
                            // GetNormalDataType, as it does for emails.
                            for (int i = 0; i < 3; i++)
                            {
                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" +
                                    Res.PHB_PEP_OwnedHouse + "/" + Res.PHB_PEP_Office + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrType = GetNormalDataType(csvItem[retMappingInfo.CSVHeaderIndex]);
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Domestic + "/" + Res.PHB_PEP_Oversea + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    // The domestic flag must equal the resource text for domestic
                                    // or for overseas exactly. Anything else, including an empty
                                    // cell, sets None.
                                    strT = Res.PHB_PEP_Domestic;
                                    if (csvItem[retMappingInfo.CSVHeaderIndex].Equals(strT))
                                    {
                                        result.Address[i].DomesticType = Addresses.DOMESTIC_TYPE.Domestic;
                                        break;
                                    }

                                    strT = Res.PHB_PEP_Oversea;
                                    if (csvItem[retMappingInfo.CSVHeaderIndex].Equals(strT))
                                    {
                                        result.Address[i].DomesticType = Addresses.DOMESTIC_TYPE.International;
                                        break;
                                    }
                                    result.Address[i].DomesticType = Addresses.DOMESTIC_TYPE.None;

                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_POBox + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrPobox = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_ExtendedAddress + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrExt = csvItem[retMappingInfo.CSVHeaderIndex];

                                    // As with email, SourceType.PMP files get the Private address
                                    // type whenever the extended-address cell is read.
                                    switch (m_SrcType)
                                    {
                                        case SourceType.PMP:
                                        case SourceType.PMP_NoGrp:
                                            result.Address[i].AddrType = NormalData.TYPE.Private;
                                            break;
                                    }
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_Street + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrStreet = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_Locality + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrLocality = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_Region + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrRegion = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_Country + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrCountry = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }

                                strT = Res.PHB_DetailAddressName + (i + 1).ToString("d") + "(" + Res.PHB_PEP_Addr_Zip + ")";
                                if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                                {
                                    result.Address[i].AddrPostalCode = csvItem[retMappingInfo.CSVHeaderIndex];
                                    break;
                                }
                            }

                            continue;
                        }

                        strT = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Date + ")";
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            // Date cells go through GetDateTime with hour and minute 0, so an
                            // empty or unparseable cell gives DateTime.MinValue.
                            result.Birthday = GetDateTime(csvItem[retMappingInfo.CSVHeaderIndex], 0, 0);
                            continue;
                        }

                        strT = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Solar + "/" + Res.PHB_CSV_Lunar + ")";
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            // An empty cell leaves the type unchanged. Other text is parsed as an
                            // integer, and a non-numeric value throws into the catch.
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                                result.BirthdayType = int.Parse(csvItem[retMappingInfo.CSVHeaderIndex]);
                            continue;
                        }

                        strT = Res.PHB_ANNIVERSARY + "(" + Res.PHB_CSV_Date + ")";
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.Anniversary = GetDateTime(csvItem[retMappingInfo.CSVHeaderIndex], 0, 0);
                            continue;
                        }

                        strT = Res.PHB_ANNIVERSARY + "(" + Res.PHB_CSV_Solar + "/" + Res.PHB_CSV_Lunar + ")";
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                                result.AnniversaryType = int.Parse(csvItem[retMappingInfo.CSVHeaderIndex]);
                            continue;
                        }

                        strT = Res.PHB_BLOOD_TYPE;
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.BloodType = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        strT = Res.PHB_HOBBY;
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                        {
                            result.Hobby = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_MEMO))
                        {
                            result.Memo = csvItem[retMappingInfo.CSVHeaderIndex];
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_VOICE_RECOGNITION))
                        {
                            // Any integer other than 0 turns recognition on. An empty or
                            // non-numeric cell throws in int.Parse, so the field keeps its
                            // default.
                            if (int.Parse(csvItem[retMappingInfo.CSVHeaderIndex]) == 0)
                            {
                                result.VoiceRecognition = false;
                            }
                            else
                            {
                                result.VoiceRecognition = true;
                            }
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_TWO_PHONE_MODE))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.TwophoneMode = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }

                        // For these person fields, an empty cell leaves the item's existing value
                        // in place instead of writing an empty string.
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Name_Tile))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.TitleName = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Name_Suffix))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.SuffixName = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_MiddleName))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.MiddleName = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Spouse))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.Spouse = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Children))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.Children = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Department))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.Department = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_AssistantName))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.AssistantName = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_AssistantTelephone))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.AsisstantNumber = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }

                        // There is no continue after this loop. When nothing here matches, or
                        // after a messenger field is set, control falls through to the identifier
                        // checks below.
                        for (int i = 0; i < 10; i++)
                        {
                            strT = Res.PHB_IM + "{0:d}(" + Res.PHB_CSV_Type + ")";
                            strT = string.Format(strT, i + 1);
                            if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                            {
                                // An empty type cell leaves the slot untouched. A type that
                                // GetNormalDataType does not know becomes Custom and keeps the raw
                                // text as "Custom(" + text + ")".
                                if (csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                                    break;
                                result.Messenger[i].Type = GetNormalDataType(csvItem[retMappingInfo.CSVHeaderIndex]);
                                if (result.Messenger[i].Type == NormalData.TYPE.Custom)
                                    result.Messenger[i].TypeString = "Custom(" + csvItem[retMappingInfo.CSVHeaderIndex] + ")";

                                break;
                            }

                            strT = Res.PHB_IM + "{0:d}";
                            strT = string.Format(strT, i + 1);
                            if (retMappingInfo.PhoneBookHeaderItem.Equals(strT))
                            {
                                if (csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                                    break;
                                result.Messenger[i].Value = csvItem[retMappingInfo.CSVHeaderIndex];
                                break;
                            }
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_GovernmentID))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.GovermentID = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_CustomerID))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.CustomerID = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Account))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.Account = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }

                        if (retMappingInfo.PhoneBookHeaderItem.Equals(Res.PHB_PEP_Manager))
                        {
                            if (!csvItem[retMappingInfo.CSVHeaderIndex].Equals(""))
                            {
                                result.Manager = csvItem[retMappingInfo.CSVHeaderIndex];
                            }
                            continue;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The exception is discarded, and the loop moves on to the next phonebook
                        // label.
                        ex.Message.Equals("");
                    }
                }
            }


            // Packs the phone numbers. The 14 slots are saved through Clone and reset to new
            // TelNumbers, then the saved slots whose number is non-empty are written back from
            // slot 1 upward. For example, numbers in slots 2 and 5 end up in slots 1 and 2, and a
            // type set on a slot without a number is discarded. TelNum must have at least 14
            // entries.
            TelNumbers[] tempTel = new TelNumbers[14];
            for (int i = 0; i < tempTel.Count(); i++)
            {
                tempTel[i] = new TelNumbers();
                tempTel[i] = result.TelNum[i].Clone() as TelNumbers;
            }
            int index = 0;
            for (int i = 0; i < result.TelNum.Count(); i++)
            {
                result.TelNum[i] = new TelNumbers();
            }
            foreach (TelNumbers itm in tempTel)
            {
                if (itm != null && !string.IsNullOrEmpty(itm.TelNum))
                {
                    result.TelNum[index] = itm.Clone() as TelNumbers;
                    index++;
                }
            }

            return result;

        }

        /// <summary>
        /// This function is comparing the strings of MS field and CSV string.
        /// </summary>
        /// <param name="strMS">MS string field</param>
        /// <param name="strCSV">CSV string field</param>
        /// <returns>true or false</returns>
        public bool MatchFieldPhonebook(string strMS, string strCSV)
        {
            // Tries each comparer in turn and succeeds on the first that matches. In every call in
            // this class, the first argument is the header text from the file and the second is a
            // phonebook label, whatever the parameter names suggest.
            if (CompareKiesFieldPhonebook(strMS, strCSV))
                return true;

            if (CompareNPSFieldPhonebook(strMS, strCSV))
                return true;

            if (CompareSPSFieldPhonebook(strMS, strCSV))
                return true;

            if (ComparePMPFieldPhonebook(strMS, strCSV))
                return true;

            if (ComparePCLinkFieldPhonebook(strMS, strCSV))
                return true;

            return false;
        }

        /// <summary>
        /// The Phonebook field, and it returns to the return csv file in the face
        /// </summary>
        /// <param name="PbField">Phonebook Header items</param>
        /// <param name="idx">Phonebook Header items index</param>
        /// <returns>Phonebook Header items and Matching CSV Header items information</returns>
        public MappingInfo GetMatchedCSVFieldPhonebook(string PbField, int idx)
        {
            // Scans the file header from left to right and returns a mapping for the first column
            // that matches the label, or null. For example, if columns 4 and 9 both match, column
            // 4 is used and column 9 is never considered for this label.
            MappingInfo csvInfo = null;

            for (int i = 0; i < m_CSVHeader.Count; i++)
            {
                if (MatchFieldPhonebook(m_CSVHeader[i], PbField))
                {
                    csvInfo = new MappingInfo();
                    csvInfo.PhoneBookHeaderItem = PbField;
                    csvInfo.PhoneBookHeaderIndex = idx;
                    csvInfo.CSVHeaderItem = m_CSVHeader[i];
                    csvInfo.CSVHeaderIndex = i;
                    break;
                }
            }

            return csvInfo;
        }

        /// <summary>
        /// the CSV fields, and it returns in the form with the Phonebook field header
        /// </summary>
        /// <param name="csvField">CSV Header items</param>
        /// <param name="idx">CSV Header items index</param>
        /// <param name="unmatchedKiesHeaderList">Phonebook Header items</param>
        /// <param name="unmatchedKiesHeaderIndexList">Phonebook Header items index</param>
        /// <returns>CSV Header items and Matching Phonebook Header items Information</returns>
        public MappingInfo GetMatchedPhonebookFieldCSV(string csvField, int idx, List<string> unmatchedKiesHeaderList, List<int> unmatchedKiesHeaderIndexList)
        {
            // Reverse search: finds the first still-unmatched phonebook label that fits one file
            // column. It then removes that label and its index from both lists, which must
            // therefore stay the same length and aligned. Across repeated calls each label can be
            // taken by at most one column; with no match the lists are left alone and null is
            // returned.
            MappingInfo phoneBookInfo = null;
            int count = 0;

            foreach (string item in unmatchedKiesHeaderList)
            {
                if (MatchFieldPhonebook(csvField, item))
                {
                    phoneBookInfo = new MappingInfo();
                    phoneBookInfo.PhoneBookHeaderItem = item;
                    phoneBookInfo.PhoneBookHeaderIndex = unmatchedKiesHeaderIndexList[count];
                    phoneBookInfo.CSVHeaderItem = csvField;
                    phoneBookInfo.CSVHeaderIndex = idx;
                    break;
                }
                count++;
            }

            // count marks the match only when the loop broke early. The null test ensures RemoveAt
            // never receives the past-the-end count.
            if (phoneBookInfo != null)
            {
                unmatchedKiesHeaderList.RemoveAt(count);
                unmatchedKiesHeaderIndexList.RemoveAt(count);
            }

            return phoneBookInfo;
        }


        /// <summary>
        /// Check if Nokia csv file
        /// </summary>
        private bool CheckNokiaCSVFile()
        {
            // Decides from the first parsed data row alone, which must have at least 14 cells. It
            // returns false when cell 2 holds a hyphen and both cell 2 without hyphens and cell 3
            // are all digits. Otherwise every listed cell must pass its check, and the later
            // checks apply only when the row is long enough. An all-empty row of 14 cells passes
            // every test and returns true.
            if (_csvParsedItemList == null || _csvParsedItemList.Count == 0 || _csvParsedItemList[0].Count() < 14)
                return false;

            string[] ds = _csvParsedItemList[0];

            if (ds[2] != null && ds[2].Contains("-") == true
                && ValidateTelNumber(ds[2].Replace("-", null)) == true
                && ds[3] != null && ValidateTelNumber(ds[3]) == true)
            {
                return false;
            }

            if (ValidateDateTime(ds[7]) == false) return false;
            if (ValidateTelType(ds[9]) == false) return false;
            if (ValidateTelNumber(ds[13]) == false) return false;
            if (ds.Count() > 14 && ValidateTelNumber(ds[14]) == false) return false;
            if (ds.Count() > 15 && PhonebookItem.CheckEmailFormat(ds[15]) == false) return false;
            if (ds.Count() > 16 && ValidateTelNumber(ds[16]) == false) return false;
            if (ds.Count() > 24 && ValidatePostalCode(ds[23]) == false) return false;
            if (ds.Count() > 27 && ValidateTelNumber(ds[27]) == false) return false;
            if (ds.Count() > 29 && PhonebookItem.CheckEmailFormat(ds[29]) == false) return false;
            if (ds.Count() > 41 && ValidateTelNumber(ds[41]) == false) return false;
            if (ds.Count() > 43 && PhonebookItem.CheckEmailFormat(ds[43]) == false) return false;
            // A non-empty 51st cell that reads "none" in any letter case makes the check fail.
            if (ds.Count() > 50 && ds[50] != null && ds[50].Length > 0 && ds[50].ToLower() == "none") return false;

            return true;
        }

        /// <summary>
        /// Nokia phone Mapping table
        /// </summary>
        private void MakeNokiaMappingTable()
        {
            // Replaces the mapping with fixed file column positions instead of matching header
            // text. It reads m_CSVHeader directly at positions up to 54, so the header from
            // GetCSVHeader must have at least 55 cells; otherwise an ArgumentOutOfRangeException
            // escapes. Entries are (phonebook label, header text, phonebook index, file column).
            if (m_MappingInfo == null) m_MappingInfo = new List<MappingInfo>();
            else m_MappingInfo.Clear();

            // Phone Field            csv header item                  mscsv index   csv index
            m_MappingInfo.Add(new MappingInfo(Res.PHB_PEP_LastName, m_CSVHeader[3], 0, 3));
            // The name and company entries take file columns 3, 1, 0, 4, 5 and 6, and are given
            // the phonebook indexes listed beside them.
            m_MappingInfo.Add(new MappingInfo(Res.PHB_PEP_FirstName, m_CSVHeader[1], 1, 1));
            m_MappingInfo.Add(new MappingInfo(Res.PHB_DISPLAY_NAME, m_CSVHeader[0], 2, 0));
            m_MappingInfo.Add(new MappingInfo(Res.PHB_NickName, m_CSVHeader[4], 3, 4));
            m_MappingInfo.Add(new MappingInfo(Res.PHB_OFFICIAL_TITLE, m_CSVHeader[5], 6, 5));
            m_MappingInfo.Add(new MappingInfo(Res.PHB_COMPANY, m_CSVHeader[6], 7, 6));

            // Twelve file columns supply phone numbers, with phonebook indexes 8 to 19 in order.
            int[] telIndex = new int[] { 13, 14, 16, 17, 27, 28, 30, 31, 41, 42, 44, 45 };
            string strField;
            for (int i = 0; i < telIndex.Length; i++)
            {
                strField = string.Format(Res.PHB_DetailPhoneName + "{0:d}(" + Res.PHB_CSV_Telephone + ")", i);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[telIndex[i]], 8 + i, telIndex[i]));
            }

            // Three email columns get phonebook indexes 20 to 22, and the three homepage columns
            // below get 23 to 25.
            int[] emailIndex = new int[] { 15, 29, 43 };
            for (int i = 0; i < emailIndex.Length; i++)
            {
                strField = string.Format(Res.PHB_DetailEmailName + "{0:d}(" + Res.PHB_DetailAddressName + ")", i);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[emailIndex[i]], 20 + i, emailIndex[i]));
            }

            int[] homepageIndex = new int[] { 18, 32, 46 };
            for (int i = 0; i < homepageIndex.Length; i++)
            {
                strField = string.Format(Res.PHB_DetailHomepageName + "{0:d}(" + Res.PHB_DetailAddressName + ")", i);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[homepageIndex[i]], 23 + i, homepageIndex[i]));
            }

            int addrHeaderIndex = 26;
            // Each column of this 6×3 table is one address slot, and each row is one part: PO box,
            // extended address, postal code, locality, region and country. Slot 1 reads file
            // columns 20 and 22 to 26, slot 2 reads 34 and 36 to 40, and slot 3 reads 48 and 50 to
            // 54. The loop runs over the three slots in dimension 1.
            int[,] adderFieldIndex = new int[,]
                                    {
                                        {20, 34, 48},
                                        {22, 36, 50},
                                        {23, 37, 51},
                                        {24, 38, 52},
                                        {25, 39, 53},
                                        {26, 40, 54}
                                    };
            for (int i = adderFieldIndex.GetLowerBound(1); i <= adderFieldIndex.GetUpperBound(1); i++)
            {
                strField = string.Format(Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_POBox + ")", i + 1);
                // addrHeaderIndex starts at 26 and advances once per slot, after the first entry
                // is added. The six entries of a slot therefore share one phonebook index: 26, 27
                // or 28.
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[adderFieldIndex[0, i]], addrHeaderIndex, adderFieldIndex[0, i])); addrHeaderIndex++;
                strField = string.Format(Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_ExtendedAddress + ")", i + 1);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[adderFieldIndex[1, i]], addrHeaderIndex, adderFieldIndex[1, i]));
                strField = string.Format(Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Zip + ")", i + 1);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[adderFieldIndex[2, i]], addrHeaderIndex, adderFieldIndex[2, i]));
                strField = string.Format(Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Locality + ")", i + 1);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[adderFieldIndex[3, i]], addrHeaderIndex, adderFieldIndex[3, i]));
                strField = string.Format(Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Region + ")", i + 1);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[adderFieldIndex[4, i]], addrHeaderIndex, adderFieldIndex[4, i]));
                strField = string.Format(Res.PHB_DetailAddressName + "{0:d}(" + Res.PHB_PEP_Addr_Country + ")", i + 1);
                m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[adderFieldIndex[5, i]], addrHeaderIndex, adderFieldIndex[5, i]));
            }

            strField = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Date + ")";
            // Birthday comes from file column 7, and memo from file column 12.
            m_MappingInfo.Add(new MappingInfo(strField, m_CSVHeader[7], 44, 7));
            m_MappingInfo.Add(new MappingInfo(Res.PHB_MEMO, m_CSVHeader[12], 45, 12));
        }

        /// <summary>
        /// Data validation - Phone number
        /// </summary>
        /// <param name="numStr">phone number</param>
        /// <returns>bool value</returns>
        private bool ValidateTelNumber(string numStr)
        {
            // Passes an empty string or text made only of ASCII digits. A hyphen, space or plus
            // sign fails it: "0101234" passes, while "010-1234" does not.
            if (numStr.Length == 0) return true;  // success if string is empty

            Regex _findNonNumericCharacters = new Regex(@"[^0-9]");  // number

            return !_findNonNumericCharacters.IsMatch(numStr);
        }

        /// <summary>
        /// Data validation - Date
        /// </summary>
        /// <param name="ddStr">Date</param>
        /// <returns>bool value</returns>
        private bool ValidateDateTime(string ddStr)
        {
            // Removes hyphens and requires every remaining character to be an ASCII digit (0x30 to
            // 0x39); null or empty text passes. For example, "12-34" passes and "12/34" fails.
            if (string.IsNullOrEmpty(ddStr) == false)
            {
                string monDayStr = ddStr.Replace("-", null);
                foreach (char c in monDayStr)
                {
                    if (c < 0x30 || c > 0x39) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Data validation - Postal code
        /// </summary>
        private bool ValidatePostalCode(string pcStr)
        {
            // Same digits-only test as ValidateTelNumber. An empty string also passes, because the
            // pattern finds nothing to match.
            Regex _findNonNumericCharacters = new Regex(@"[^0-9]");  // number

            return !_findNonNumericCharacters.IsMatch(pcStr);
        }

        /// <summary>
        /// Phone type confirmation
        /// </summary>
        /// <param name="typeStr">type string</param>
        /// <returns>bool value</returns>
        private bool ValidateTelType(string typeStr)
        {
            // Passes empty text. Otherwise it passes only text for which TelNumbers.GetTelType
            // returns None.
            if (string.IsNullOrEmpty(typeStr))
                return true;

            return TelNumbers.GetTelType(typeStr) == TelNumbers.TEL_TYPE.None;
        }
        #endregion

        #region -- Comparison MS CSV field header string
        /// <summary>
        /// Compare the phonebook MS Field and CSV field
        /// </summary>
        private bool CompareKiesFieldPhonebook(string strMS, string strCSV)
        {
            // Succeeds when the phonebook label strCSV equals a label built from the resources and
            // the file header strMS equals that same label or one of its fixed alternatives. Built
            // labels are compared with the current culture and the alternatives ordinally. For
            // example, at i = 2 of the phone loop, strCSV is the third phone-number label, and a
            // file header "Phone number3(Number)" returns true once its spaces are removed.
            string compStr = string.Empty;

            string compareStrMS = string.Empty;
            string compareStrCSV = string.Empty;

            int i = 0;

            // Both arguments are reassigned after space removal, so every comparison below sees
            // the stripped text; each built label is stripped the same way.
            strCSV = strCSV.Replace(" ", null);
            strMS = strMS.Replace(" ", null);

            /// [base item] /////////////////////////////////////////////////////////////////////////////////
            compStr = Res.PHB_GroupName;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "그룹")) return true;
                if (string.Equals(strMS, "Group")) return true;
            }

            compStr = Res.PHB_PEP_FirstName;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "이름")) return true;
                if (string.Equals(strMS, "Firstname")) return true;
            }

            compStr = Res.PHB_PEP_LastName;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "성")) return true;
                if (string.Equals(strMS, "Lastname")) return true;
            }

            compStr = Res.PHB_DISPLAY_NAME;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "표시이름")) return true;
                if (string.Equals(strMS, "Displayname")) return true;
            }

            compStr = Res.PHB_NickName;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "별명")) return true;
                if (string.Equals(strMS, "Nickname")) return true;
            }

            compStr = Res.PHB_READING_NAME + "(" + Res.PHB_PEP_LastName + ")";
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "읽기이름(성)")) return true;
                if (string.Equals(strMS, "Readingname(Lastname)")) return true;
            }

            compStr = Res.PHB_READING_NAME + "(" + Res.PHB_PEP_FirstName + ")";
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "읽기이름(이름)")) return true;
                if (string.Equals(strMS, "Readingname(Firstname)")) return true;
            }

            compStr = Res.PHB_OFFICIAL_TITLE;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "직함")) return true;
                if (string.Equals(strMS, "Officialtitle")) return true;
            }

            compStr = Res.PHB_COMPANY;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "회사명")) return true;
                if (string.Equals(strMS, "Companyname")) return true;
            }

            compStr = Res.PHB_PEP_Department;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "부서")) return true;
                if (string.Equals(strMS, "Department")) return true;
            }

            /// [detailphone] ///////////////////////////////////////////////////////////////////////////////
            for (i = 0; i < 14; i++)
            {
                // Numbered labels use plain concatenation of i + 1, which gives the same digits as
                // the {0:d} format used for the header list. Slots run from 1 to 14 for phones and
                // from 1 to 10 for the other groups.
                compStr = Res.PHB_DetailPhoneName + (i + 1) + "(" + Res.PHB_CSV_Type + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "전화번호" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Phonenumber" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailPhoneName + (i + 1) + "(" + Res.PHB_CSV_Telephone + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "전화번호" + (i + 1) + "(번호)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Phonenumber" + (i + 1) + "(Number)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailPhoneName + (i + 1) + "(" + Res.PHB_CSV_ShortcutDial + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "전화번호" + (i + 1) + "(단축번호)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Phonenumber" + (i + 1) + "(Hotkey)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }
            }

            /// [detailemail] ///////////////////////////////////////////////////////////////////////////////
            for (i = 0; i < 10; i++)
            {
                compStr = Res.PHB_DetailEmailName + (i + 1) + "(" + Res.PHB_CSV_Type + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "이메일" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "전자우편" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Email" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailEmailName + (i + 1) + "(" + Res.PHB_DetailAddressName + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "이메일" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "전자우편" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Email" + (i + 1) + "(Address)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }
            }

            /// [detailhomepage] ///////////////////////////////////////////////////////////////////////////////
            for (i = 0; i < 10; i++)
            {
                compStr = Res.PHB_DetailHomepageName + (i + 1) + "(" + Res.PHB_CSV_Type + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "홈페이지" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "웹페이지" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Webpage" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailHomepageName + (i + 1) + "(" + Res.PHB_DetailAddressName + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "홈페이지" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "웹페이지" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Homepage" + (i + 1) + "(Address)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Webpage" + (i + 1) + "(Address)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }
            }

            /// [detailim] ///////////////////////////////////////////////////////////////////////////////
            for (i = 0; i < 10; i++)
            {
                // Messenger labels are built with string.Format exactly as InitPhoneBookHeader
                // builds them, then stripped of spaces like the others.
                compStr = string.Format(Res.PHB_IM + "{0:d}(" + Res.PHB_CSV_Type + ")", i + 1);
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "메신저" + (i + 1) + "(타입)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Messenger" + (i + 1) + "(Type)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = string.Format(Res.PHB_IM + "{0:d}", i + 1);
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "메신저" + (i + 1) + "(ID)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Messenger" + (i + 1) + "(ID)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }
            }

            /// [detailaddress] ///////////////////////////////////////////////////////////////////////////////
            for (i = 0; i < 10; i++)
            {
                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_OwnedHouse + "/" + Res.PHB_PEP_Office + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(자택/사무실)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "주소" + (i + 1) + "(자택/회사)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(Home/Office)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Domestic + "/" + Res.PHB_PEP_Oversea + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(국내/국외)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(Domestic/Foreign)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_POBox + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(사서함)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(P.O.box)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_ExtendedAddress + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(추가 주소)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(Details)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_Street + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(주소)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(Streetnumber)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_Locality + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(시/군/구)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(City/Town)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_Region + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(지역)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(County/Region)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_Country + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(국가)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(Country)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }

                compStr = Res.PHB_DetailAddressName + (i + 1) + "(" + Res.PHB_PEP_Addr_Zip + ")";
                compStr = compStr.Replace(" ", null);
                if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                {
                    if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                    compareStrMS = "주소" + (i + 1) + "(우편번호)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                    compareStrMS = "Address" + (i + 1) + "(Postcode)";
                    if (string.Equals(strMS, compareStrMS)) return true;
                }
            }

            compStr = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Date + ")";
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                compareStrMS = "생일(날짜)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "Birthday(Date)";
                if (string.Equals(strMS, compareStrMS)) return true;
            }

            compStr = Res.PHB_BIRTHDAY + "(" + Res.PHB_CSV_Solar + "/" + Res.PHB_CSV_Lunar + ")";
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                compareStrMS = "생일(양력/음력)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "Birthday(Solar/Lunar)";
                if (string.Equals(strMS, compareStrMS)) return true;
            }

            // For the anniversary columns, both an unnumbered alternative and one numbered "1" are
            // accepted.
            compStr = Res.PHB_ANNIVERSARY + "(" + Res.PHB_CSV_Date + ")";
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                compareStrMS = "기념일(날짜)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "기념일1(날짜)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "Anniversary(date)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "Anniversary1(date)";
                if (string.Equals(strMS, compareStrMS)) return true;
            }

            compStr = Res.PHB_ANNIVERSARY + "(" + Res.PHB_CSV_Solar + "/" + Res.PHB_CSV_Lunar + ")";
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                compareStrMS = "기념일(양력/음력)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "기념일1(양력/음력)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "Anniversary(Solar/Lunar)";
                if (string.Equals(strMS, compareStrMS)) return true;
                compareStrMS = "Anniversary1(solar/lunar)";
                if (string.Equals(strMS, compareStrMS)) return true;
            }

            compStr = Res.PHB_BLOOD_TYPE;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "혈액형")) return true;
                if (string.Equals(strMS, "Bloodtype")) return true;
            }

            compStr = Res.PHB_HOBBY;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "취미")) return true;
                if (string.Equals(strMS, "Hobby")) return true;
            }

            compStr = Res.PHB_CSV_IMAGEFILE;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "사진파일")) return true;
                if (string.Equals(strMS, "Photofile")) return true;
            }

            compStr = Res.PHB_MEMO;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "메모")) return true;
                if (string.Equals(strMS, "Memo")) return true;
            }

            compStr = Res.PHB_VOICE_RECOGNITION;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "음성인식")) return true;
                if (string.Equals(strMS, "Voicerecognition")) return true;
            }

            compStr = Res.PHB_TWO_PHONE_MODE;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "Two-Phone 모드")) return true;
                if (string.Equals(strMS, "투폰모드")) return true;
                if (string.Equals(strMS, "Two-phonemode")) return true;
            }

            compStr = Res.PHB_PEP_Name_Suffix;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "Suffix")) return true;
            }

            compStr = Res.PHB_PEP_Manager;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "관리자")) return true;
                if (string.Equals(strMS, "Manager")) return true;
            }

            compStr = Res.PHB_PEP_GovernmentID;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "주민등록번호")) return true;
                if (string.Equals(strMS, "GovernmentID")) return true;
            }

            compStr = Res.PHB_PEP_Account;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "계정")) return true;
                if (string.Equals(strMS, "Account")) return true;
                if (string.Equals(strMS, "Two-Phone Mode")) return true;

            }

            compStr = Res.PHB_PEP_CustomerID;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "고객ID")) return true;
                if (string.Equals(strMS, "CustomerID")) return true;
            }

            compStr = Res.PHB_PEP_AssistantName;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "비서이름")) return true;
                if (string.Equals(strMS, "Assistantname")) return true;
            }

            compStr = Res.PHB_PEP_AssistantTelephone;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "비서전화")) return true;
                if (string.Equals(strMS, "Assistanttelephone")) return true;
            }

            compStr = Res.PHB_PEP_Spouse;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "배우자")) return true;
                if (string.Equals(strMS, "Spouse")) return true;
            }

            compStr = Res.PHB_PEP_Children;
            compStr = compStr.Replace(" ", null);
            if (string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
            {
                if (string.Equals(strMS, compStr, StringComparison.CurrentCulture)) return true;
                if (string.Equals(strMS, "자녀")) return true;
                if (string.Equals(strMS, "Children")) return true;
            }

            return false;
        }

        /// <summary>
        /// Compare the strings of NPS field and CSV field
        /// </summary>
        private bool CompareNPSFieldPhonebook(string strMS, string strCSV)
        {
            // A file header identical to the phonebook label, compared with the current culture
            // and with spaces kept, matches here. A header written by Export from the same label
            // list therefore maps back column for column.
            if (string.Equals(strMS, strCSV, StringComparison.CurrentCulture)) return true;

            // Otherwise, a fixed key in the file header must pair with one resource label, and
            // both sides must match exactly.
            string[,] nps_fields ={ 
                    { "FIRST_NAME",		Res.PHB_PEP_LastName },
                    { "TEL_NUM_0",		Res.PHB_DetailPhoneName + "1" },
                    { "TEL_NUM_1",		Res.PHB_DetailPhoneName + "2" },
                    { "TEL_NUM_2",		Res.PHB_DetailPhoneName + "3" },
                    { "TEL_NUM_3",		Res.PHB_DetailPhoneName + "4" },
                    { "TEL_NUM_4",		Res.PHB_DetailPhoneName + "5" },
                    { "EMAIL_ADDR_0",	Res.PHB_DetailEmailName },
                    { "ADDR_EXTADDR_0",	Res.PHB_DetailAddressName },
                    { "NOTES",			Res.PHB_MEMO }
				};

            // Rows are tested in order, and the first pair that matches on both sides returns
            // true.
            for (int i = nps_fields.GetLowerBound(0); i <= nps_fields.GetUpperBound(0); i++)
            {
                if (string.Equals(strMS, nps_fields[i, 0], StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, nps_fields[i, 1], StringComparison.CurrentCulture))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compare the string of SPS field and CSV field
        /// </summary>
        private bool CompareSPSFieldPhonebook(string strMS, string strCSV)
        {
            return false;
        }

        /// <summary>
        /// Compare the string of PMP field and CSV field
        /// </summary>
        private bool ComparePMPFieldPhonebook(string strMS, string strCSV)
        {
            // Checks the same key-to-label pairs as the table in the previous comparer, each with
            // exact current-culture comparisons.
            string compStr = "";
            compStr = Res.PHB_PEP_LastName;
            if (string.Equals(strMS, "FIRST_NAME", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailPhoneName + "1";
            if (string.Equals(strMS, "TEL_NUM_0", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailPhoneName + "2";
            if (string.Equals(strMS, "TEL_NUM_1", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailPhoneName + "3";
            if (string.Equals(strMS, "TEL_NUM_2", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailPhoneName + "4";
            if (string.Equals(strMS, "TEL_NUM_3", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailPhoneName + "5";
            if (string.Equals(strMS, "TEL_NUM_4", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailEmailName ;
            if (string.Equals(strMS, "EMAIL_ADDR_0", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_DetailAddressName;
            if (string.Equals(strMS, "ADDR_EXTADDR_0", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            compStr = Res.PHB_MEMO;
            if (string.Equals(strMS, "NOTES", StringComparison.CurrentCulture) &&
                    string.Equals(strCSV, compStr, StringComparison.CurrentCulture))
                return true;

            return false;
        }

        /// <summary>
        /// Compare the string of PC link field and CSV field
        /// </summary>
        private bool ComparePCLinkFieldPhonebook(string strMS, string strCSV)
        {
            // Fixed keys paired with literal labels. "JOBTITLE" appears twice, so that key matches
            // either of its two labels. Both texts must match exactly, with no space removal.
            string[,] csv_fields = { 
					{ "FIRST_NAME",				"이름" },
                    { "TEL_NUM_0",				"집전화" },
                    { "TEL_NUM_1",				"휴대폰" },
                    { "TEL_NUM_2",				"회사전화" },
                    { "TEL_NUM_3",				"기타전화" },
                    { "EMAIL_ADDR_0",			"이메일" },
                    { "NOTES",					"메모" },
                    { "ADDR_EXTADDR_0",			"집주소" },
                    { "ADDR_EXTADDR_1",			"회사주소" },
                    { "JOBTITLE",				"직책" },
                    { "JOBTITLE",				"부서" },
                    { "COMPANY",				"회사이름" }
				};

            for (int i = csv_fields.GetLowerBound(0); i <= csv_fields.GetUpperBound(0); i++)
            {
                if (string.Equals(strMS, csv_fields[i, 0], StringComparison.CurrentCulture) && string.Equals(strCSV, csv_fields[i, 1], StringComparison.CurrentCulture))
                    return true;
            }

            return false;
        }
        #endregion
        #region -- Export to CSV

        /// <summary>
        /// Writes the phonebook to a file. The header row is m_PhoneBookHeader, and each contact
        /// becomes one row from GetPhonebookItem in the same column order. The parameter hides the
        /// field of the same name, so the field is not used here, and errors from the file write
        /// are caught and traced.
        /// </summary>
        public bool Export(PhoneBookData m_PhonebookData, string exportPath)
        {
            bool retBool = false;
            PhonebookItems item = m_PhonebookData.dataList;

            CSVItem csvItem = new CSVItem();
            csvItem.Header = m_PhoneBookHeader;

            StringBuilder grpStr = new StringBuilder();

            PhonebookItem phoneData;
            for (int i = 0; i < item.Count; i++)
            {
                phoneData = item[i];
                // Clears the builder so that each contact starts with no group text.
                grpStr.Remove(0, grpStr.Length);

                if (m_PhonebookData.SupportGroup)
                {
                    if (m_PhonebookData.matchList != null && m_PhonebookData.groupList != null)
                    {
                        // Gathers the contact's match entries by RecordID, then appends the name
                        // of every group whose ID matches, each followed by ";;", and trims the
                        // final separator. For example, groups A (1) and B (2) with matches (5,1)
                        // and (5,2) give "A;;B" for contact 5, which AddGroupItem splits again on
                        // import.
                        GroupMatchItems matchItem = new GroupMatchItems();

                        for (int m = 0; m < m_PhonebookData.matchList.Count; m++)
                        {
                            if (m_PhonebookData.matchList[m].PB_ID == phoneData.RecordID)
                            {
                                matchItem.Add(m_PhonebookData.matchList[m].Clone() as GroupMacthItem);
                            }
                        }

                        if (matchItem.Count > 0)
                        {
                            foreach (GroupMacthItem item2 in matchItem)
                            {
                                foreach (PhoneBookGroupItem item1 in m_PhonebookData.groupList)
                                {
                                    if (item1.RecordID == item2.GROUP_ID)
                                    {
                                        grpStr.Append(item1.GroupName);
                                        grpStr.Append(";;");
                                    }
                                }
                            }
                            // The builder is non-empty only if a separator was appended, so
                            // removing the last two characters always removes a ";;".
                            if (grpStr.Length > 0)
                                grpStr.Remove(grpStr.Length - 2, 2);
                        }
                    }
                }

                // Contacts without groups, and every contact when SupportGroup is false, get an
                // empty first column.
                csvItem.Item.Add(GetPhonebookItem(phoneData, grpStr.ToString()));
            }

            ////export as CSV
            try
            {
                // The delimiter comes from the DelimiterType property, so an instance set up to
                // read a tab file also writes tabs.
                Export(csvItem, ExportFormat.CSV, exportPath, GetDelemiter(DelimiterType));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("CSVUtil.cs - Error:{0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return retBool;
        }

        /// <summary>
        /// Wraps every value in quotes, doubles any embedded quotes and joins the values with the
        /// delimiter. For example, a and b"c with a comma give "a","b""c". A single value gets no
        /// delimiter, and a null or empty array gives an empty line.
        /// </summary>
        private string GetItemString(string[] str, string delimiterStr)
        {
            StringBuilder message = new StringBuilder();

            if (str != null && str.Length > 0)
            {
                // With an empty delimiter, the trailing removal below cuts zero characters.
                string deli = string.IsNullOrEmpty(delimiterStr) ? string.Empty : delimiterStr;

                if (str.Length == 1)
                {
                    message.AppendFormat("\"{0}\"", GetValue(str[0]).Replace("\"", "\"\""));
                }
                else
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        message.AppendFormat("\"{0}\"{1}", GetValue(str[i]).Replace("\"", "\"\""), deli);

                    }
                    // The loop adds the delimiter after every value. This removes the one after
                    // the last value.
                    message.Remove(message.Length - deli.Length, deli.Length);
                }
            }

            return message.ToString();
        }
        /// <summary>
        /// Turns null into an empty string, so the quoting code never calls Replace on null.
        /// </summary>
        private string GetValue(string str)
        {
            if (!string.IsNullOrEmpty(str))
                return str;
            else
                return string.Empty;
        }
        /// <summary>
        /// Values must follow InitPhoneBookHeader's label order exactly. With the default labels
        /// the actual positions are: group 0, names and company 1–8, phones 9–50, emails 51–70,
        /// homepages 71–90, addresses 91–180, dates 181–184, blood type to two-phone mode 185–190,
        /// person fields 191–198, messengers 199–218 and identifiers 219–222.
        /// </summary>
        private string[] GetPhonebookItem(PhonebookItem item, string groupNames)
        {
            List<string> stringValue = new List<string>();

            // If a property access throws partway through, the trace is written and the values
            // gathered so far are returned. That row then has fewer columns than the header.
            try
            {
                //Header item sequence
                stringValue.Add(GetValue(groupNames));                              //0    group
                stringValue.Add(GetValue(item.LastName));                           //1    lastname
                stringValue.Add(GetValue(item.FirstName));                          //2    firstname
                stringValue.Add(GetValue(item.DisplayName));                        //3    displayname
                stringValue.Add(GetValue(item.NickName));                           //4    nickname

                stringValue.Add(GetValue(item.ReadingLastName));                    //5    readinglastname
                stringValue.Add(GetValue(item.ReadingFirstName));                   //6    readingfirstname

                stringValue.Add(GetValue(item.JobTitle));                           //7    jobtitle
                stringValue.Add(GetValue(item.CompanyName));                        //8    companyname

                //Phone number 1~14
                for (int i = 0; i < 14; i++)
                {
                    stringValue.Add(item.TelNum[i].GetTypeString());                //9    type     
                    // In Korean mode, numbers are written with hyphens inserted by SetHypenNumber,
                    // which pairs with the hyphen removal on import.
                    if (PhonebookItem.CurrentLanguage == ProgramLanguage.Korea)
                        stringValue.Add(GetValue(SetHypenNumber(item.TelNum[i].TelNum)));  //10  
                    else
                        stringValue.Add(GetValue(item.TelNum[i].TelNum));                //9    tel          
                    // A shortcut of −1 is written as an empty cell. Any other value is written as
                    // its decimal text, which the import parses back.
                    if (item.TelNum[i].TelShortCut == -1)
                        stringValue.Add(string.Empty);
                    else
                        stringValue.Add(item.TelNum[i].TelShortCut.ToString());     //10   shortcut
                }
                //Email addresses1~10
                for (int i = 0; i < 10; i++)
                {
                    stringValue.Add(GetNormalDataTypeString(item.Email[i].Type));   //11     type
                    stringValue.Add(GetValue(item.Email[i].Value));                 //12     email
                }

                //Homepage 1 ~ 10
                for (int i = 0; i < 10; i++)
                {
                    stringValue.Add(GetNormalDataTypeString(item.Url[i].Type));     //13    type
                    stringValue.Add(GetValue(item.Url[i].Value));                   //14    url value
                }

                //address 1 ~ 10
                for (int i = 0; i < 10; i++)
                {
                    // Address types go out as the lowercase tokens from GetNormalDataTypeString.
                    // The domestic flag goes out as the enum member name.
                    stringValue.Add(GetValue(GetNormalDataTypeString(item.Address[i].AddrType)));                   //15   type
                    stringValue.Add(GetValue(item.Address[i].DomesticType.ToString()));                     //    domestictype
                    stringValue.Add(GetValue(item.Address[i].AddrPobox));                            //16    pobox
                    stringValue.Add(GetValue(item.Address[i].AddrExt));                              //17    addrext
                    stringValue.Add(GetValue(item.Address[i].AddrStreet));                           //18    street
                    stringValue.Add(GetValue(item.Address[i].AddrLocality));                         //19    locality
                    stringValue.Add(GetValue(item.Address[i].AddrRegion));                           //20    region
                    stringValue.Add(GetValue(item.Address[i].AddrCountry));                          //21    country
                    stringValue.Add(GetValue(item.Address[i].AddrPostalCode));                       //22    postalcode
                }

                // Dates are written with ToShortDateString in the current culture. The import
                // reads them back through GetDateTime.
                stringValue.Add(GetValue(item.Birthday.ToShortDateString()));               //23      birthday
                stringValue.Add(GetValue(item.BirthdayType.ToString()));                    //        birthdaytype
                stringValue.Add(GetValue(item.Anniversary.ToShortDateString()));            //24      anniversary
                stringValue.Add(GetValue(item.AnniversaryType.ToString()));                 //        anniversarytype

                stringValue.Add(GetValue(item.BloodType));                                  //25      bloodtype
                stringValue.Add(GetValue(item.Hobby));                                      //26      hobby
                // The image column is always written empty, so the row still lines up with its
                // header label.
                stringValue.Add(string.Empty);                                              //27      _photo (no support)
                stringValue.Add(GetValue(item.Memo));                                       //28      memo
                stringValue.Add(GetValue(item.VoiceRecognition.ToString()));                //29      voicerecognition
                stringValue.Add(GetValue(item.TwophoneMode));                               //30      twophonemode

                stringValue.Add(GetValue(item.TitleName));                                  //31      titlename
                stringValue.Add(GetValue(item.SuffixName));                                 //32      suffixname
                stringValue.Add(GetValue(item.MiddleName));                                 //33      middlename
                stringValue.Add(GetValue(item.Spouse));                                     //34      spouse
                stringValue.Add(GetValue(item.Children));                                   //35      children
                stringValue.Add(GetValue(item.Department));                                 //36      department
                stringValue.Add(GetValue(item.AssistantName));                              //37      assistantname
                stringValue.Add(GetValue(item.AsisstantNumber));                            //38      assistantnumber

                for (int i = 0; i < 10; i++)
                {
                    // A custom messenger type is written through
                    // PhonebookDataHelper.GetCustomTypeName from its type string, because
                    // GetNormalDataTypeString would turn Custom into "none".
                    if (item.Messenger[i].Type == NormalData.TYPE.Custom)
                    {
                        stringValue.Add(GetValue(PhonebookDataHelper.GetCustomTypeName(item.Messenger[i].GetTypeString())));
                    }
                    else
                    {
                        stringValue.Add(GetValue(GetNormalDataTypeString(item.Messenger[i].Type)));
                    }
                    stringValue.Add(GetValue(item.Messenger[i].Value.ToString()));
                }

                stringValue.Add(GetValue(item.GovermentID));                                //39      governmentid
                stringValue.Add(GetValue(item.CustomerID));                                 //40      customerid       
                stringValue.Add(GetValue(item.Account));                                    //41      account
                stringValue.Add(GetValue(item.Manager));                                    //42      manager

           
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("CSVUtil.cs - Error:{0}\r\n{1}", e.Message, e.StackTrace));
            }

            return stringValue.ToArray();
        }

        /// <summary>
        /// Removes hyphens and regroups the digits by count, leaving a leading "+" out of the count
        /// but keeping it in front. For example, "1234567" gives "123-4567", "12345678" gives
        /// "1234-5678", "021234567" gives "02-123-4567" and "01012345678" gives "010-1234-5678".
        /// Counts outside 7 to 11 return the digits unchanged, without hyphens.
        /// </summary>
        private string SetHypenNumber(string strNumber)
        {
            if (strNumber.Length == 0) return "";

            if (strNumber.Contains('-'))
                strNumber = strNumber.Replace("-", "");

            int nStart = 0;
            int iLength = strNumber.Length;
            string number = "";

            // With a plus sign, the digits start at index 1 and the count ignores the sign, so
            // "+1234567" becomes "+123-4567".
            if (strNumber.Substring(0, 1) == "+")
            {
                nStart = 1;
                iLength = iLength - 1;
            }

            switch (iLength)
            {
                case 7:
                    if (nStart != 0)
                        number = string.Format("+{0}-{1}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 4));
                    else
                        number = string.Format("{0}-{1}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 4));
                    break;
                case 8:
                    if (nStart != 0)
                        number = string.Format("+{0}-{1}", strNumber.Substring(nStart, 4), strNumber.Substring(nStart + 4, 4));
                    else
                        number = string.Format("{0}-{1}", strNumber.Substring(nStart, 4), strNumber.Substring(nStart + 4, 4));
                    break;
                case 9:
                    if (nStart != 0)
                        number = string.Format("+{0}-{1}-{2}", strNumber.Substring(nStart, 2), strNumber.Substring(nStart + 2, 3), strNumber.Substring(nStart + 5, 4));
                    else
                        number = string.Format("{0}-{1}-{2}", strNumber.Substring(nStart, 2), strNumber.Substring(nStart + 2, 3), strNumber.Substring(nStart + 5, 4));
                    break;
                // Ten digits are split by prefix. "01" gives 3-3-4 ("0101234567" →
                // "010-123-4567"), "02" gives 2-4-4 ("0212345678" → "02-1234-5678"), and any other
                // prefix gives 3-3-4 ("0311234567" → "031-123-4567").
                case 10:
                    if (strNumber.Substring(nStart, 2) == "01")
                    {
                        if (nStart != 0)
                            number = string.Format("+{0}-{1}-{2}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 3), strNumber.Substring(nStart + 6, 4));
                        else
                            number = string.Format("{0}-{1}-{2}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 3), strNumber.Substring(nStart + 6, 4));
                    }
                    else
                    {
                        if (nStart != 0)
                        {
                            if (strNumber.Substring(nStart, 1) == "0" && strNumber.Substring(nStart + 1, 1) == "2")
                                number = string.Format("+{0}-{1}-{2}", strNumber.Substring(nStart, 2), strNumber.Substring(nStart + 2, 4), strNumber.Substring(nStart + 6, 4));
                            else
                                number = string.Format("+{0}-{1}-{2}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 3), strNumber.Substring(nStart + 6, 4));
                        }
                        else
                        {
                            if (strNumber.Substring(nStart, 1) == "0" && strNumber.Substring(nStart + 1, 1) == "2")
                                number = string.Format("{0}-{1}-{2}", strNumber.Substring(nStart, 2), strNumber.Substring(nStart + 2, 4), strNumber.Substring(nStart + 6, 4));
                            else
                                number = string.Format("{0}-{1}-{2}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 3), strNumber.Substring(nStart + 6, 4));
                        }

                    }
                    break;
                // Eleven digits are always split 3-4-4, whatever the prefix.
                case 11:
                    if (nStart != 0)
                        number = string.Format("+{0}-{1}-{2}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 4), strNumber.Substring(nStart + 7, 4));
                    else
                        number = string.Format("{0}-{1}-{2}", strNumber.Substring(nStart, 3), strNumber.Substring(nStart + 3, 4), strNumber.Substring(nStart + 7, 4));
                    break;
                // Any other count, including a plus sign followed by 12 digits, keeps the digits
                // as they are, with the hyphens already removed.
                default:
                    number = strNumber;
                    break;
            }
            return number;
        }

        /// <summary>
        /// Overwrites the file (append is false) using the Encoding property. It writes the header
        /// row and then every data row through GetItemString, one line each. Errors are caught and
        /// traced, so the caller sees no exception.
        /// </summary>
        private bool Export(CSVItem item, ExportFormat FormatType, string FileName, string deliniterStr)
        {
            bool retStatus = false;

            try
            {
                StreamWriter sr = new StreamWriter(FileName, false, Encoding);
                // The header row goes through the same quoting as the data rows, so every label is
                // written in quotes.
                sr.WriteLine(GetItemString(item.Header.ToArray(), deliniterStr));
                for (int i = 0; i < item.Item.Count; i++)
                {
                    sr.WriteLine(GetItemString(item.Item[i], deliniterStr));
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("Error:{0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            return retStatus;
        }
        #endregion
    }
}
