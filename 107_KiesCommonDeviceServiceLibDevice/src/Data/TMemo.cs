/*
 * Holds memo records exchanged with a phone, builds the SQL text that writes them into the
 * device's MEMOS table, and keeps message-folder records that round-trip through XML. MemoItem
 * carries one memo and derives display strings from its date, type, content and voice fields. Its
 * static CreateMemoQuery reads the table's create statement from the connection's model
 * properties, turns it into column names with MakeSchemaArray, and escapes values with
 * MakeInsertableString. MemoItems owns the observable list of MemoItem objects, takes limits and
 * date support from a device profile in SetProfileInfo, and hands out record IDs.
 * MessageFolderItem is filled from a data item's properties, an XML node or a save-data object and
 * writes itself back to either form, with a static counter that keeps locally generated IDs above
 * any loaded one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    // memo item
    [Serializable()]
    public class MemoItem : ICloneable
    {
        // date
        public string CreateDate { get; set; }

        /// <summary>
        /// When false, DisplayDate and VisualDate return an empty string whatever CreateDate holds;
        /// MemoItems.SetProfileInfo overwrites this flag on every item so it matches the profile.
        /// </summary>
        public bool SupportCreateDate { get; set; }

        // record id
        public int RecordID { get; set; }

        // memo type
        public MemoEnumType MemoType { get; set; }

        // content
        public string Content
        {
            get;
            set;
        }

        // choice
        [XmlIgnore]
        public bool IsChecked { get; set; }

        // color
        public string Color { get; set; }


        // status
        public bool IsLock { get; set; }

        public bool IsSaved { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsNew { get; set; }

        public bool IsSelectedAll { get; set; }

        public bool IsDataUpdate { get; set; }

        // voice memo settings

        string _filePath = "";

        // file path
        public string VoiceFilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        // Original qile path
        public string VoiceOrginalFilePath { get; set; }

        // file play time
        public string VoiceFilePlayTime { get; set; }

        // file name
        public string VoiceName { get; set; }

        long _fileSize;

        // file size in bytes
        public long VoiceFileSize
        {
            get
            {
                return _fileSize;

            }
            set
            {
                _fileSize = value;
            }
        }

        /// <summary>
        /// Divides VoiceFileSize by 1024 and formats it with at most one decimal, so 1536 bytes
        /// gives 1.5KB, 2048 gives 2KB and 300 gives .3KB; the '#.#' format prints no digits for
        /// zero, so a size of 0 yields just KB. The setter discards its value.
        /// </summary>
        public string VoiceSizeToKB
        {
            get
            {
                double size = VoiceFileSize;
                size /= 1024;
                string sizeInKB = size.ToString("#.#") + "KB";
                return sizeInKB;
            }
            set { }
        }

        public string VoiceMemoFile { get; set; }


        // memo field list
        static List<string> _fields = new List<string>();
        /// <summary>
        /// Fields and Values are static and shared by all instances; CreateMemoQuery only appends
        /// column names and values to them, and nothing in this class clears them, so they keep
        /// growing across calls.
        /// </summary>
        public static List<string> Fields { get { return _fields; } }
        // memo value list
        static List<object> _values = new List<object>();
        public static List<object> Values
        {
            get { return _values; }
        }

        public static string TwoPhoneMode_Home = "home";
        public static string TwoPhoneMode_Business = "business";
        /// <summary>
        /// Written into the ATTRIBUTE column by CreateMemoQuery when a memo is locked.
        /// </summary>
        public static string Memo_LOCK = "LOCK";

        /// <summary>
        /// Character limit applied by GetDataDictionary; at zero or below, content is passed on
        /// uncut.
        /// </summary>
        public static int MaxLengthContent = 0;

        // constructor
        public MemoItem()
        {
        }

        ~MemoItem()
        {
        }


        /// <summary>
        /// Parses CreateDate and returns it as yyyy-MM-dd followed by one space; for the three text
        /// memo types it then appends two more spaces and a 12-hour hh:mm time with no AM/PM mark.
        /// If CreateDate cannot be parsed, TryParse leaves DateTime.MinValue, so the date shows as
        /// 0001-01-01 and the time as 12:00.
        /// </summary>
        public string DisplayDate
        {
            get
            {
                if (this.SupportCreateDate == false)
                {
                    return "";
                }
                DateTime nowDate = new DateTime();
                int am_pm_Hour = 0;
                DateTime.TryParse(CreateDate, out nowDate);
                string visualDate = string.Format("{0:0000}-{1:00}-{2:00} ", nowDate.Year, nowDate.Month, nowDate.Day);
                am_pm_Hour = nowDate.Hour;
                if (MemoType == MemoEnumType.H_MODE_TEXT_MEMO || MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO || MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)
                {
                    // Converts 24-hour to 12-hour: hours 13 to 23 become 1 to 11, 12 stays 12, 0
                    // becomes 12 and 1 to 11 are kept, so 15:07 shows as 03:07 and 00:30 as 12:30.
                    if (nowDate.Hour >= 12)
                    {
                        if (nowDate.Hour != 12)
                        {
                            am_pm_Hour = nowDate.Hour - 12;
                        }
                    }
                    else
                    {
                        if (nowDate.Hour == 0)
                        {
                            am_pm_Hour = 12;
                        }
                    }
                    visualDate += "  " + string.Format("{0:00}:{1:00}", am_pm_Hour, nowDate.Minute);
                }

                return visualDate;
            }
        }

        /// <summary>
        /// Date-only form of CreateDate as yyyy-MM-dd, empty when dates are unsupported and
        /// 0001-01-01 when parsing fails; the setter ignores its value.
        /// </summary>
        public string VisualDate
        {
            get
            {
                if (this.SupportCreateDate == false)
                {
                    return "";
                }
                DateTime nowDate = new DateTime();
                DateTime.TryParse(CreateDate, out nowDate);
                return nowDate.ToString("yyyy-MM-dd");
            }
            set { }
        }



        /// <summary>
        /// Shows the full content only for the three text memo types; voice memos and any other
        /// type get an empty tooltip. The setter ignores its value.
        /// </summary>
        public string ToolTip
        {
            get
            {
                string toolTipContent = "";
                if (MemoType == MemoEnumType.H_MODE_TEXT_MEMO || MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO || MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO)
                {
                    toolTipContent = Content;
                }
                return toolTipContent;
            }
            set { }
        }

        /// <summary>
        /// Text memos show their content as is; voice memos show a label built from the voice name
        /// and play time, flattened to a single line. Any other type gives an empty string.
        /// </summary>
        public string VisualContent
        {
            get
            {
                string visualContent = string.Empty;
                if (MemoType == MemoEnumType.H_MODE_TEXT_MEMO || MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO || MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO)
                {
                    visualContent = Content;
                }

                else if (MemoType == MemoEnumType.H_MODE_VOICE_MEMO || MemoType == MemoEnumType.B_MODE_VOICE_MEMO)
                {
                    string[] stringSeparators = new string[] { "." };
                    // Splits VoiceName on dots and keeps the last piece, so 'Voice 001.amr' gives
                    // 'amr' and a name without dots is kept whole; VoiceName must be non-null and
                    // contain something other than dots, or the split or the index throws.
                    string[] result = VoiceName.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                    visualContent = result[result.Length - 1];
                    TimeSpan playTimeSpan = new TimeSpan();
                    // The play time is prefixed with '00:' so a minutes:seconds value such as
                    // '02:15' parses as 00:02:15 and is appended in that form, giving 'amr
                    // 00:02:15'; when parsing fails the time is simply left off.
                    if (TimeSpan.TryParse("00:" + VoiceFilePlayTime, out playTimeSpan))
                    {
                        visualContent = visualContent + " " + playTimeSpan.ToString();
                    }

                    // Carriage returns and line feeds are removed or turned into spaces so the
                    // label stays on one line.
                    visualContent = visualContent.Replace("\n", " ");
                    visualContent = visualContent.Replace("\r", "");
                }
                return visualContent;
            }
            set
            {

            }
        }

        // build the insert query from the device memo schema
        public static string CreateMemoQuery(MemoItem item, bool supportCreateDate, IDeviceConnection connection, TwoPhoneMode mode)
        {
            // The column list comes from the model's stored create-table text for MEMOS, so the
            // INSERT follows whatever columns that device declares; the cast throws
            // InvalidCastException if connection does not implement IDeviceConnectionInfo.
            string schema = ((IDeviceConnectionInfo)connection).Parent.GetModelDBProperty("Memo.schema.MEMOS.createTable");
            string[] columns = MakeSchemaArray(schema);
            string initialString = "INSERT INTO MEMOS(";
            string fieldString = "";
            string valueString = ") VALUES (";

            // A missing schema makes MakeSchemaArray return null, and the method then returns an
            // empty string instead of a query.
            if (columns == null)
            {
                return "";
            }

            // Walks the columns in schema order but writes only CREATE_DATE (when dates are
            // supported), DETAIL, MEMOTYPE and ATTRIBUTE (when the memo is locked); ID, SUID and
            // all other columns are skipped. DETAIL, MEMOTYPE and ATTRIBUTE each get a leading
            // comma when something has already been written.
            foreach (string column in columns)
            {
                if (column == "CREATE_DATE" && supportCreateDate == true)
                {
                    fieldString += column;
                    // A memo with no date gets today's date, and this assignment changes the item
                    // itself, not just the generated query.
                    if (item.CreateDate == null)
                    {
                        item.CreateDate = DateTime.Now.ToString("yyyy-MM-dd");
                        OBRARENLogger.Log("[TMemo]when transfer memo without date to device memo date supported");
                    }
                    // Values are wrapped in single quotes after escaping, so content such as can't
                    // is written as 'can''t'.
                    valueString += "'" + MakeInsertableString(item.CreateDate) + "'";
                    Fields.Add(column);
                    Values.Add(item.CreateDate);
                }
                else if (column == "DETAIL")
                {
                    if (fieldString.Length != 0)
                    {
                        fieldString += ",";
                        valueString += ",";
                    }
                    fieldString += column;
                    valueString += "'" + MakeInsertableString(item.Content) + "'";
                    Fields.Add(column);
                    Values.Add(item.Content);
                }
                else if (column == "MEMOTYPE")
                {
                    if (fieldString.Length != 0)
                    {
                        fieldString += ",";
                        valueString += ",";
                        Fields.Add(column);
                    }
                    fieldString += column;
                    // Calling text memos are written as '1' in Home mode, '5' in Business mode and
                    // '1' for any other mode; every other memo type is written as '0'.
                    if (item.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO || item.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)
                    {
                        if (mode == TwoPhoneMode.Home)
                        {
                            valueString += "'1'";
                            Values.Add("1");
                        }
                        else if (mode == TwoPhoneMode.Business)
                        {
                            valueString += "'5'";
                            Values.Add("5");
                        }
                        else
                        {
                            valueString += "'1'";
                            Values.Add("5");
                        }
                    }
                    else
                    {
                        valueString += "'0'";
                        Values.Add("5");
                    }
                }
                else if (column == "ATTRIBUTE" && item.IsLock == true)
                {
                    if (fieldString.Length != 0)
                    {
                        fieldString += ",";
                        valueString += ",";
                    }
                    fieldString += column;
                    valueString += "'" + Memo_LOCK + "'";
                    Fields.Add(column);
                    Values.Add(Memo_LOCK);
                }
            }

            // With a schema declaring ID, SUID, DETAIL and MEMOTYPE and an unlocked plain text
            // memo holding hi, the result is INSERT INTO MEMOS(DETAIL,MEMOTYPE) VALUES ('hi','0').
            return initialString + fieldString + valueString + ")";
        }

        // build the update query
        public static string UpdateMemoQuery(MemoItem item, bool supportCreateDate)
        {
            string ret;

            // With date support the statement sets CREATE_DATE and DETAIL, otherwise only DETAIL,
            // and both forms select the row by RecordID; for example, content hi with RecordID 7
            // and no date support gives Update MEMOS set  DETAIL = 'hi' where id = 7.
            if (supportCreateDate)
            {
                ret = "";
                ret += "Update MEMOS set ";
                ret += "CREATE_DATE = '";
                // Appending null to a string adds nothing, so a memo without a date sets
                // CREATE_DATE to an empty string literal.
                ret += item.CreateDate == null ? null : MakeInsertableString(item.CreateDate);
                ret += "', ";
                ret += "DETAIL = '";
                ret += MakeInsertableString(item.Content);

                ret += "'";
                ret += " where id = ";
                ret += item.RecordID;
            }
            else
            {
                ret = "";
                ret += "Update MEMOS set  ";
                ret += "DETAIL = '";
                ret += MakeInsertableString(item.Content);
                ret += "'";
                ret += " where id = ";
                ret += item.RecordID;
            }


            return ret;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. can't
        /// becomes can''t; null and strings without a quote are returned unchanged.
        /// </summary>
        private static string MakeInsertableString(string strString)
        {
            string temp1;

            // use first index of '''. if exist, en-code it.
            int idx = strString == null ? -1 : strString.IndexOf("'");
            if (idx == -1)
                return strString;

            temp1 = strString;
            temp1 = strString.Trim();
            temp1 = strString.Replace("'", "''");
            return temp1;
        }

        //Create a method to analysis a schema string to String array.
        static string[] MakeSchemaArray(string schema)
        {
            // A null schema gives null, which CreateMemoQuery treats as no query.
            if (schema == null)
                return null;

            string[] buffer = null;
            char[] delimiters = new char[] { ',' };

            // Line breaks that follow a comma, with an optional space or tab before them, are
            // removed, tabs become spaces and the spaces after commas are dropped, so each column
            // definition becomes one comma-separated segment.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");

            schema = schema.TrimStart(new Char[] { ' ' });

            string replaceTarget = " ";
            // Each pass replaces a run of the current length with one space, from one space up to
            // twenty; a run is not always reduced to one space, since four spaces become two in
            // the two-space pass and stay two, but only the first word of each segment is used
            // later.
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(replaceTarget, " ");
                replaceTarget = replaceTarget + " ";
            }

            string[] tempBuffer = schema.Split(delimiters);
            // Two extra slots at the front hold ID and SUID, ahead of the names parsed from the
            // schema.
            buffer = new string[tempBuffer.Length + 2];
            int idx = 0;

            buffer.SetValue("ID", idx++);
            buffer.SetValue("SUID", idx++);

            foreach (string value in tempBuffer)
            {
                // The first space-separated word of each trimmed segment is taken as the column
                // name, so 'DETAIL TEXT NOT NULL' gives DETAIL.
                string[] valueBuffer = value.Trim().Split(new char[] { ' ' });
                buffer.SetValue(valueBuffer[0], idx++);
            }

            return buffer;
        }

        // Some demo phones do not checked updatetime. compare content only
        public int Compare(MemoItem item)
        {
            // A null argument gives -1.
            if (this == null || item == null)
            {
                return -1;
            }

            // A different memo type gives 1; otherwise the contents are compared with every
            // carriage return and line feed removed, so 'a\r\nb' equals 'ab', and 0 means equal.
            // When either content is null the contents are not compared and the result is 0.
            if (this.MemoType != item.MemoType)
            {
                return 1;
            }

            if (this.Content != null && item.Content != null && this.Content != item.Content)
            {
                string thisContents = this.Content.Replace("\r", "");
                thisContents = thisContents.Replace("\n", "");

                string targetContents = item.Content.Replace("\r", "");
                targetContents = targetContents.Replace("\n", "");

                if (thisContents != targetContents)
                {
                    return 1;
                }

            }

            return 0;
        }

        /// <summary>
        /// Returns a single Content entry, cut to MaxLengthContent characters when that limit is
        /// positive and exceeded and then passed through SimpleString, so a limit of 5 turns 'hello
        /// world' into 'hello'. Content must be non-null when the limit is positive, because its
        /// Length is read.
        /// </summary>
        public Dictionary<string, string> GetDataDictionary()
        {
            Dictionary<string, string> dataDic = new Dictionary<string, string>();

            if (MaxLengthContent > 0 && this.Content.Length > MaxLengthContent)
            {
                dataDic.Add("Content", SimpleString(this.Content.Substring(0, MaxLengthContent)));
            }
            else
            {
                dataDic.Add("Content", SimpleString(this.Content));
            }

            return dataDic;
        }

        #region PC to Device error logging (List item feild name setting function)
        /// <summary>
        /// Maps a field key to a localized column label; any key other than Content and Createtime
        /// gives an empty string.
        /// </summary>
        public static string GetMatchFieldName(string enumString)
        {
            switch (enumString)
            {
                case "Content":
                    return Res.MNU_Contents;
                case "Createtime":
                    return Res.MNU_CreateDate;
            }
            return string.Empty;
        }
        #endregion

        #region PC to Device error logging (Tool tip view string)

        /// <summary>
        /// Filtering string (* Log view)
        /// </summary>
        /// <param name="OrgStr"></param>
        /// <returns></returns>
        public static string SimpleString(string OrgStr)
        {
            try
            {
                if (OrgStr != null && OrgStr != "")
                {
                    // The first pattern removes the literal two-character sequences backslash-r,
                    // backslash-n and backslash-t, not real control characters; the second then
                    // turns each whitespace character, including real line breaks and tabs, into
                    // one space.
                    string TmpStr = System.Text.RegularExpressions.Regex.Replace(OrgStr, @"\\r|\\n|\\t", "");
                    TmpStr = System.Text.RegularExpressions.Regex.Replace(TmpStr, @"\s", " ");

                    return TmpStr;
                }
                // Null or empty input is returned as it came, and any exception from the regex
                // calls also returns the original string.
                return OrgStr;
            }
            catch
            {
                return OrgStr;
            }
        }
        #endregion

        #region ICloneable 멤버

       	/// <summary>
       	/// Copies the listed properties one by one; IsChecked, IsUpdate, IsSelectedAll and
       	/// IsDataUpdate are not copied, so the clone has them at their defaults.
       	/// </summary>
       	public  object Clone()
        {
            MemoItem clone = new MemoItem();

            clone.MemoType = this.MemoType;
            clone.RecordID = this.RecordID;
            clone.CreateDate = this.CreateDate;
            clone.SupportCreateDate = this.SupportCreateDate;
            clone.Content = this.Content;
            clone.IsSaved = this.IsSaved;
            clone.Color = this.Color;
            clone.IsLock = this.IsLock;
            clone.IsNew = this.IsNew;

            clone.VoiceFilePath = this.VoiceFilePath;
            clone.VoiceFilePlayTime = this.VoiceFilePlayTime;
            clone.VoiceName = this.VoiceName;
            clone.VoiceOrginalFilePath = this.VoiceOrginalFilePath;
            clone.VoiceMemoFile = this.VoiceMemoFile;
            clone.VoiceFileSize = this.VoiceFileSize;
            clone.SupportCreateDate = this.SupportCreateDate;

            return clone;
        }

        #endregion
    }


    // 메모 항목들을 관리/저장할 객체
    [Serializable()]
    public class MemoItems : ICloneable, IPimsDataModel
    {
        /// <summary>
        /// When true, AllocateNewRecordID uses a plain counter instead of scanning Items for an
        /// unused ID; only FindHighestRecordID sets it.
        /// </summary>
        bool _sequtialAllocateID = false;
        /// <summary>
        /// Next candidate record ID; starts at 0.
        /// </summary>
        int _lastAllocatedID;
        /// <summary>
        /// -1 until SetProfileInfo reads a value from the profile, and SetProfileInfo treats -1 as
        /// one of the conditions for integrated text memo management.
        /// </summary>
        int _memoCallingTextMaxCount = -1;

        /// <summary>
        /// Starts with an empty list, a code page of 0 so SetProfileInfo will read the profile, a
        /// 256-byte memo limit and a count of -1.
        /// </summary>
        public MemoItems()
        {
            Items = new ObservableCollection<MemoItem>();
            CopePage = 0;
            MemoMaxBytes = 256;
            MemoMaxCount = -1;
        }

        ~MemoItems()
        {
            Items = null;
        }

        /// <summary>
        /// Copies the settings and clones each memo through MemoItem.Clone, so changes to the
        /// clone's items do not reach this list; _sequtialAllocateID and _lastAllocatedID are not
        /// copied and start at their defaults in the clone.
        /// </summary>
        public object Clone()
        {
            MemoItems clone = new MemoItems();

            clone.ModelName = this.ModelName;
            clone.Name = this.Name;
            clone.SerialNumber = this.SerialNumber;
            clone.CopePage = this.CopePage;
            clone.MemoMaxBytes = this.MemoMaxBytes;
            clone.MemoMaxCount = this.MemoMaxCount;
            clone.MemoCallingTextMaxCount = this.MemoCallingTextMaxCount;
            clone.SupportDateTime = this.SupportDateTime;
            clone.MemoPhoneinfoVersion = this.MemoPhoneinfoVersion;
            clone.ManageTextMemoIntegrated = this.ManageTextMemoIntegrated;
            clone.PictureMemoCount = this.PictureMemoCount;
            clone.VoiceMemoCount = this.VoiceMemoCount;
            clone.SaveFromPcToDevice = this.SaveFromPcToDevice;

            foreach (MemoItem item in this.Items)
            {
                clone.Items.Add((item.Clone() as MemoItem));
            }

            return clone;
        }


        // clear
        public void ClearFlags()
        {
            // Marks every memo as saved, unchecked and not updated.
            foreach (MemoItem item in Items)
            {
                item.IsChecked = false;
                item.IsSaved = true;
                item.IsUpdate = false;
            }
        }

        // 프로파일 정보로 설정
        public void SetProfileInfo(IDeviceProfile profile)
        {
            if (profile == null)
                return;

            // The profile is read only while CopePage is 0, so once a code page is set, later
            // calls change nothing, including the per-item loop at the end of this block.
            if (CopePage == 0)
            {
                // The max count comes from the first field when present and non-empty, otherwise
                // from the second; Int32.Parse throws FormatException on a non-numeric value.
                DataFieldInfo param = profile.GetFieldInfo(0x100000);
                if (param != null && param.value.Length > 0)
                {
                    MemoMaxCount = Int32.Parse(param.value);
                }
                else
                {
                    param = profile.GetFieldInfo(0x100002);
                    if (param != null && param.value.Length > 0)
                    {
                        MemoMaxCount = Int32.Parse(param.value);
                    }
                }

                param = profile.GetFieldInfo(0x100001);
                if (param != null && param.value.Length > 0)
                {
                    MemoCallingTextMaxCount = Int32.Parse(param.value);
                }

                param = profile.GetFieldInfo(0x100008);
                if (param != null && param.value.Length > 0)
                {
                    MemoPhoneinfoVersion = Int32.Parse(param.value);
                }

                // integration of text memo management
                // 1. vertical - version 2
                // 2. horizontal && b mode - calling_max:-1
                if (MemoPhoneinfoVersion == 2 ||
                    (MemoPhoneinfoVersion == 1 && MemoCallingTextMaxCount == -1))
                {
                    // Reached for version 2, or for version 1 while MemoCallingTextMaxCount is
                    // still -1; version 1 with a calling limit of 10, or a version left at 0, goes
                    // to the else branch.
                    ManageTextMemoIntegrated = true;
                }
                else
                {
                    ManageTextMemoIntegrated = false;
                }

                // When this field exists, its max length and charset set the byte limit and code
                // page; otherwise the defaults 1200 and 512 are used, and either way a non-zero
                // code page stops later calls from reading the profile again.
                param = profile.GetFieldInfo(0x100003);
                if (param != null)
                {
                    MemoMaxBytes = param.maxLength;
                    CopePage = ImportPrePIMSData.Charset2CodePage(param.charset);
                }
                else
                {
                    CopePage = 1200;
                    MemoMaxBytes = 512;
                }

                // Date support depends only on whether the field exists, not on its value.
                param = profile.GetFieldInfo(0x100004);
                if (param != null)
                {
                    SupportDateTime = true;
                }
                else
                {
                    SupportDateTime = false;
                }

                // Pushes the date-support flag onto every existing memo so their date properties
                // follow the device.
                foreach (MemoItem item in Items)
                {
                    if (item.SupportCreateDate != SupportDateTime)
                    {
                        item.SupportCreateDate = SupportDateTime;
                    }
                }

            }
        }

        public void SetProfileContent(IDeviceProfile deviceProfile, string path)
        {

        }

        /// <summary>
        /// Switches allocation to sequential mode even when the list is empty or null, in which
        /// case the counter is left as it was; otherwise the next ID is one above the highest
        /// RecordID, so IDs 3, 9 and 5 give 10. Negative IDs never raise the result because the
        /// scan starts from 0.
        /// </summary>
        public void FindHighestRecordID()
        {
            _sequtialAllocateID = true;
            if (Items == null || Items.Count == 0)
                return;

            int maxID = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                if (maxID < Items[i].RecordID)
                {
                    maxID = Items[i].RecordID;
                }
            }
            _lastAllocatedID = maxID + 1;
        }

        /// <summary>
        /// In scan mode, starts at _lastAllocatedID and steps up until no memo uses that ID, so
        /// with memos 0, 1 and 3 and a counter at 0 it returns 2. The counter is set to the
        /// returned ID rather than past it, so the new memo must be in Items before the next call,
        /// or the same ID comes back.
        /// </summary>
        public int AllocateNewRecordID()
        {
            int retID = _lastAllocatedID;
            bool duplicated = false;

            if (_sequtialAllocateID == false)
            {
                while (true)
                {
                    foreach (MemoItem item in Items)
                    {
                        if (item.RecordID == retID)
                        {
                            duplicated = true;
                        }
                    }
                    if (duplicated == false)
                    {
                        break;
                    }

                    duplicated = false;
                    retID++;
                }

                // When the next ID would reach int.MaxValue, the counter goes back to 0 if it was
                // above 1; if it was 0 or 1 an OverflowException is thrown. The found ID is still
                // returned after the counter goes back to 0.
                if (retID + 1 < int.MaxValue)
                {
                    _lastAllocatedID = retID;
                }
                else if (_lastAllocatedID > 1)
                {
                    _lastAllocatedID = 0;
                }
                else
                {
                    //device memo is full, fail to allocate the record.
                    throw new OverflowException();
                }
            }
            else
            {
                // Sequential mode returns the counter and then increments it, without checking
                // Items for duplicates.
                retID = _lastAllocatedID++;
            }

            return retID;
        }

        #region IPimsDataModel Member

        public ObservableCollection<MemoItem> Items { get; set; }

        public int ItemsCount
        {
            get { return Items.Count; }
        }

        public string ModelName { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }


        /// <summary>
        /// Code page of the memo text taken from the profile; it stays 0 until SetProfileInfo runs,
        /// and that zero is what lets SetProfileInfo run.
        /// </summary>
        public int CopePage { get; set; }

        /// <summary>
        /// Per-memo byte limit taken from the profile field's max length, or 512 when that field is
        /// absent.
        /// </summary>
        public int MemoMaxBytes { get; set; }

        public int MemoMaxCount { get; set; }

        public int MemoCallingTextMaxCount
        {
            get { return _memoCallingTextMaxCount; }
            set { _memoCallingTextMaxCount = value; }
        }

        public bool SupportDateTime { get; set; }

        public bool SaveFromPcToDevice { get; set; }

        public int MemoPhoneinfoVersion { get; set; }

        public bool ManageTextMemoIntegrated { get; set; }

        public int PictureMemoCount { get; set; }

        public int VoiceMemoCount { get; set; }

        #endregion
    }//class , memoItems

#region XML serialization

    public class MessageFolderItem
    {
        /// <summary>
        /// Shared by all folders: loading from a data item or an XML node raises it to one above
        /// the highest ID seen, and each of the two explicit constructors adds one, so the
        /// constructor without an ID hands out the next value.
        /// </summary>
        private static int _idMax = 0;
        public MessageFolderItem(MessageFolderItemSaveData saveData)
        {
            // Copies the saved fields as they are; unlike the other loading paths, it does not
            // update _idMax.
            InitData(saveData);
        }

        /// <summary>
        /// Keeps the given ID but still adds one to _idMax, without comparing it with that ID.
        /// </summary>
        public MessageFolderItem(int id, int deviceID, string deviceName, int suid, SMSMode mode, string folderName, int parent_id, AttributeType attribute)
        {
            _id = id;
            _idMax++;
            _deviceID = deviceID;
            _deviceName = deviceName;
            _suid = suid;
            _mode = mode;
            _folderName = folderName;
            _parent_ID = parent_id;
            _attribute = attribute;
        }

        /// <summary>
        /// Takes the current counter as its ID, so after loading folders with IDs 0 to 4 the next
        /// new folder gets 5 and the counter moves to 6.
        /// </summary>
        public MessageFolderItem(int deviceID, string deviceName, int suid, SMSMode mode, string folderName, int parent_id, AttributeType attribute)
        {
            _id = _idMax;
            _idMax++;
            _deviceID = deviceID;
            _deviceName = deviceName;
            _suid = suid;
            _mode = mode;
            _folderName = folderName;
            _parent_ID = parent_id;
            _attribute = attribute;
        }

        public MessageFolderItem(Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem folderItem)
        {
            InitData(folderItem);
        }

        public MessageFolderItem(XmlNode folderNode)
        {
            InitData(folderNode);
        }

        public int ID
        {
            get { return _id; }
        }
        /// <summary>
        /// Stays -1 when the source has no ID.
        /// </summary>
        int _id = -1;

        public int DeviceID
        {
            get { return _deviceID; }
        }
        int _deviceID;

        public string DeviceName
        {
            get { return _deviceName; }
        }
        string _deviceName;

        public int SUID
        {
            get { return _suid; }
        }
        int _suid;

        public SMSMode Mode
        {
            get { return _mode; }
        }
        SMSMode _mode;

        public string FolderName
        {
            get { return _folderName; }
            set { _folderName = value; }
        }
        string _folderName;

        public int Parent_ID
        {
            get { return _parent_ID; }
        }
        int _parent_ID;

        public AttributeType Attribute
        {
            get { return _attribute; }
        }
        AttributeType _attribute;

        /// <summary>
        /// A null item leaves every field at its default; unknown property names are ignored, and
        /// MODE or ATTRIBUTE values matching no case leave that field unchanged.
        /// </summary>
        private void InitData(Common.DeviceServiceLib.Interface.DeviceDataService.IDataItem folderItem)
        {
            if (folderItem == null)
            {
                return;
            }

            List<Common.DeviceServiceLib.Interface.DeviceDataService.IProperty> folderList = folderItem.PropertyList;
            foreach (Common.DeviceServiceLib.Interface.DeviceDataService.IProperty folderProperty in folderList)
            {
                string strName = folderProperty.Name;
                switch (strName)
                {
                    case "ID":
                        {
                            // Numeric properties go through ToString and Int32.Parse, so a
                            // non-numeric value throws FormatException.
                            _id = Int32.Parse(folderProperty.Value.ToString());
                            // Keeps _idMax above every loaded ID so generated IDs do not repeat a
                            // loaded one.
                            if (_id >= _idMax)
                            {
                                _idMax = _id + 1;
                            }
                            break;
                        }

                    case "DEVICE_ID":
                        {
                            _deviceID = Int32.Parse(folderProperty.Value.ToString());
                            break;
                        }

                    case "DEVICE_NAME":
                        {
                            _deviceName = (string)folderProperty.Value;
                            break;
                        }

                    case "SUID":
                        {
                            _suid = Int32.Parse(folderProperty.Value.ToString());
                            break;
                        }

                    // Mode values are matched here in mixed case, Home and Business, while the XML
                    // path matches HOME and BUSINESS.
                    case "MODE":
                        switch ((string)folderProperty.Value)
                        {
                            case "Home":
                                _mode = SMSMode.Home;
                                break;

                            case "Business":
                                _mode = SMSMode.Business;
                                break;
                        }
                        break;

                    case "NAME":
                        _folderName = (string)folderProperty.Value;
                        break;

                    case "PARENT_ID":
                        _parent_ID = Int32.Parse(folderProperty.Value.ToString());
                        break;

                    case "ATTRIBUTE":
                        switch ((string)folderProperty.Value)
                        {
                            case "NORMAL":
                                _attribute = AttributeType.NORMAL;
                                break;

                            // The read-only value is matched here as READ_ONRY, while the XML path
                            // matches READ_ONLY; both map to AttributeType.READ_ONRY.
                            case "READ_ONRY":
                                _attribute = AttributeType.READ_ONRY;
                                break;

                            case "DISABLE_DEL":
                                _attribute = AttributeType.DISABLE_DEL;
                                break;

                            case "HIDDEN":
                                _attribute = AttributeType.HIDDEN;
                                break;

                            case "LOCK":
                                _attribute = AttributeType.LOCK;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the attributes written by GetXmlNode, each absent attribute leaving its field
        /// unchanged; folderNode must be non-null, and a non-numeric ID, DEVICE_ID, SUID or
        /// PARENT_ID throws FormatException.
        /// </summary>
        private void InitData(XmlNode folderNode)
        {
            XmlAttribute att_node = folderNode.Attributes["ID"];
            if (att_node != null)
            {
                _id = Int32.Parse(att_node.Value);
                if (_id >= _idMax)
                {
                    _idMax = _id + 1;
                }
            }

            att_node = folderNode.Attributes["DEVICE_ID"];
            if (att_node != null)
            {
                _deviceID = Int32.Parse(att_node.Value);
            }

            att_node = folderNode.Attributes["DEVICE_NAME"];
            if (att_node != null)
            {
                _deviceName = att_node.Value;
            }

            att_node = folderNode.Attributes["SUID"];
            if (att_node != null)
            {
                _suid = Int32.Parse(att_node.Value);
            }

            att_node = folderNode.Attributes["MODE"];
            if (att_node != null)
            {
                switch (att_node.Value)
                {
                    case "HOME":
                        _mode = SMSMode.Home;
                        break;

                    case "BUSINESS":
                        _mode = SMSMode.Business;
                        break;
                }
            }

            att_node = folderNode.Attributes["NAME"];
            if (att_node != null)
            {
                _folderName = att_node.Value;
            }

            att_node = folderNode.Attributes["PARENT_ID"];
            if (att_node != null)
            {
                _parent_ID = Int32.Parse(att_node.Value);
            }

            att_node = folderNode.Attributes["ATTRIBUTE"];
            if (att_node != null)
            {
                switch (att_node.Value)
                {
                    case "NORMAL":
                        _attribute = AttributeType.NORMAL;
                        break;

                    case "READ_ONLY":
                        _attribute = AttributeType.READ_ONRY;
                        break;

                    case "DISABLE_DEL":
                        _attribute = AttributeType.DISABLE_DEL;
                        break;

                    case "HIDDEN":
                        _attribute = AttributeType.HIDDEN;
                        break;

                    case "LOCK":
                        _attribute = AttributeType.LOCK;
                        break;
                }
            }
        }

        private void InitData(MessageFolderItemSaveData saveData)
        {
            _id = saveData.ID;
            _deviceID = saveData.DeviceID;
            _deviceName = saveData.DeviceName;
            _suid = saveData.Suid;
            _mode = saveData.Mode;
            _folderName = saveData.FolderName;
            _parent_ID = saveData.Parent_ID;
            _attribute = saveData.Attribute;
        }

        /// <summary>
        /// Writes the attribute names and spellings that InitData(XmlNode) reads, so a folder
        /// survives a round trip; a mode or attribute value outside the listed cases is left out of
        /// the element.
        /// </summary>
        public XmlNode GetXmlNode(XmlDocument document)
        {
            XmlElement element = document.CreateElement("Folder");

            element.SetAttribute("ID", _id.ToString());
            element.SetAttribute("DEVICE_ID", _deviceID.ToString());
            element.SetAttribute("DEVICE_NAME", _deviceName);
            element.SetAttribute("SUID", _suid.ToString());

            switch (_mode)
            {
                case SMSMode.Home:
                    element.SetAttribute("MODE", "HOME");
                    break;

                case SMSMode.Business:
                    element.SetAttribute("MODE", "BUSINESS");
                    break;
            }

            element.SetAttribute("NAME", _folderName);

            element.SetAttribute("PARENT_ID", _parent_ID.ToString());

            switch (_attribute)
            {
                case AttributeType.NORMAL:
                    element.SetAttribute("ATTRIBUTE", "NORMAL");
                    break;

                case AttributeType.READ_ONRY:
                    element.SetAttribute("ATTRIBUTE", "READ_ONLY");
                    break;

                case AttributeType.DISABLE_DEL:
                    element.SetAttribute("ATTRIBUTE", "DISABLE_DEL");
                    break;

                case AttributeType.HIDDEN:
                    element.SetAttribute("ATTRIBUTE", "HIDDEN");
                    break;

                case AttributeType.LOCK:
                    element.SetAttribute("ATTRIBUTE", "LOCK");
                    break;
            }

            return element;
        }

        /// <summary>
        /// Snapshot of the folder's state; passing it to the save-data constructor rebuilds a
        /// folder with the same values.
        /// </summary>
        public MessageFolderItemSaveData GetSaveData()
        {
            return new MessageFolderItemSaveData { ID = ID, DeviceID = DeviceID, DeviceName = DeviceName, Suid = SUID, Mode = Mode, FolderName = FolderName, Parent_ID = Parent_ID, Attribute = Attribute };
        }
    }

    /// <summary>
    /// Plain field container used to store a folder; its MemberwiseClone copy is a full copy here,
    /// because every field is a value type or an immutable string.
    /// </summary>
    public class MessageFolderItemSaveData : ICloneable
    {
        public int ID = -1;
        public int DeviceID;
        public string DeviceName;
        public int Suid;
        public SMSMode Mode;
        public string FolderName;
        public int Parent_ID;
        public AttributeType Attribute;

        /// <summary>
        /// Create a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
#endregion
}
