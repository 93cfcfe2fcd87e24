/*
 * Holds one phone memo, either text or voice, and turns it into display strings and SQL statements
 * for the device's MEMOS table. The display getters branch on MemoType and compute their text on
 * every read. The date getters prefer OriginalTime and fall back to parsing CreateDate.
 * CreateMemoQuery reads the table schema from the connection, reduces it to column names with
 * MakeSchemaArray, and fills in values from the item. UpdateMemoQuery rewrites only the date and
 * the text. Both pass strings through MakeInsertableString before placing them inside single
 * quotes.
 */
using System;
using System.Xml.Serialization;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Marked serializable and cloneable. Clone builds a new item field by field, so fields it does
    /// not assign start at their defaults in the copy.
    /// </summary>
    [System.Serializable]
    public class MemoItem : ICloneable
    {
        #region 문자메모 지원 Flag 타입
        // 구현되는 문자 메모 타입(MEMOS.ATTRIBUTE)
        public static string Memo_LOCK = "LOCK";
        #endregion

        #region 지원 TwoPhone Flag 타입
        // 2폰 문자메모 타입
        public static string TwoPhoneMode_Home = "home";
        public static string TwoPhoneMode_Business = "business";
        #endregion



        #region Properties

        /// <summary>
        /// Drives every type-dependent getter below and decides the MEMOTYPE value that
        /// CreateMemoQuery writes.
        /// </summary>
        public MemoEnumType MemoType
        {
            get;
            set;
        }

        /// <summary>
        /// Used as the id in the WHERE clause built by UpdateMemoQuery.
        /// </summary>
        public int RecordID
        {
            get;
            set;
        }
        /// <summary>
        /// Raw date text. It is read only when OriginalTime still has a year of 1 or less, both for
        /// display and for SQL.
        /// </summary>
        public string CreateDate
        {
            get;
            set;
        }
        /// <summary>
        /// When false, DisplayDate and VisualDate return an empty string. MemoItems.SetProfileInfo
        /// overwrites this with the profile's SupportDateTime.
        /// </summary>
        public bool SupportCreateDate
        {
            get;
            set;
        }
        /// <summary>
        /// A year of 1 or less (the default DateTime) counts as unset and triggers the CreateDate
        /// fallback everywhere in this class.
        /// </summary>
        public DateTime OriginalTime
        {
            get;
            set;
        }
        /// <summary>
        /// Text memos get a date plus a 12-hour time, and every other type gets only the date
        /// followed by a space.
        /// </summary>
        public string DisplayDate
        {
            get
            {
                if (!SupportCreateDate)
                    return "";
                DateTime TimeOrg = this.OriginalTime;
                // Fallback chain: TryParse with the current culture, then Parse with the installed
                // UI culture. If both fail, TimeOrg stays at DateTime.MinValue and the date prints
                // as 0001-01-01.
                if (TimeOrg.Year <= 1)
                {
                    // On failure TryParse writes DateTime.MinValue into TimeOrg, which makes the
                    // year check below true.
                    DateTime.TryParse(this.CreateDate, out TimeOrg);
                    if (TimeOrg.Year <= 1)
                    {
                        try
                        {
                            TimeOrg = DateTime.Parse(this.CreateDate, System.Globalization.CultureInfo.InstalledUICulture);
                        }
                        catch (Exception)
                        {
                            /// Parse 실패시 예외 걸러지는 예외블럭
                        }
                    }
                }

                int Time = 0;
                string strMemoTime = string.Format("{0:0000}-{1:00}-{2:00} ", TimeOrg.Year, TimeOrg.Month, TimeOrg.Day);
                Time = TimeOrg.Hour;
                // The 12-hour conversion applies only to these three text types. Voice types skip
                // it and keep just the date.
                if (this.MemoType == MemoEnumType.H_MODE_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)
                {
                    // Worked hours: 0 becomes 12 with the AM label, 12 stays 12 with the PM label,
                    // and 13 becomes 01 with the PM label. So 13:05 gives "yyyy-MM-dd " plus the
                    // PM label plus "  01:05".
                    if (TimeOrg.Hour >= 12)
                    {
                        strMemoTime += Res.SCH_PM;
                        if (TimeOrg.Hour != 12)
                        {
                            Time = TimeOrg.Hour - 12;
                        }
                    }
                    else
                    {
                        if (TimeOrg.Hour == 0)
                        {
                            Time = 12;
                        }
                        strMemoTime += Res.SCH_AM;
                    }
                    strMemoTime += "  " + string.Format("{0:00}:{1:00}", Time, TimeOrg.Minute); ;
                }


                return strMemoTime;
            }
        }

        /// <summary>
        /// Same date fallback as DisplayDate, but always formatted as yyyy-MM-dd with no time part.
        /// </summary>
        public string VisualDate
        {
            get
            {
                if (!SupportCreateDate)
                    return "";
                DateTime TimeOrg = this.OriginalTime;
                if (TimeOrg.Year <= 1)
                {
                    DateTime.TryParse(this.CreateDate, out TimeOrg);
                    if (TimeOrg.Year <= 1)
                    {
                        try
                        {
                            TimeOrg = DateTime.Parse(this.CreateDate, System.Globalization.CultureInfo.InstalledUICulture);
                        }
                        catch (Exception)
                        {
                            /// Parse 실패시 예외 걸러지는 예외블럭
                        }
                    }
                }
                return TimeOrg.ToString("yyyy-MM-dd");
            }
            set
            {
                
            }
        }

        public string Content
        {
            get;
            set;
        }

        /// <summary>
        /// Excluded from XML serialization, so a deserialized item starts unchecked.
        /// </summary>
        [XmlIgnore]
        public bool IsChecked
        {
            get;
            set;
        }

        public string Color
        {
            get;
            set;
        }
        /// <summary>
        /// Text types show Content. All four voice types show the duration label followed by
        /// VoiceFilePlayTime. Any other type gets an empty string.
        /// </summary>
        public string ToolTip
        {
            get
            {
                string value = "";
                if (this.MemoType == MemoEnumType.H_MODE_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO)
                {
                    value = this.Content;
                }
                else if (this.MemoType == MemoEnumType.H_MODE_VOICE_MEMO ||
                    this.MemoType == MemoEnumType.H_MODE_CALLING_VOICE_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_VOICE_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_CALLING_VOICE_MEMO)
                {
                    value = Res.CMN_Duration + " : " + this.VoiceFilePlayTime;
                }

                return value;
            }
            set
            {
                
            }

        }

        /// <summary>
        /// Text types show Content. Only the two non-calling voice types show the last
        /// dot-separated piece of VoiceName, so "a.b.c" gives "c" and a name with no dot is
        /// returned whole. Line breaks are then flattened so the result fits on one line.
        /// </summary>
        public string VisualContent
        {
            get
            {
                string value= string.Empty;
                if (this.MemoType == MemoEnumType.H_MODE_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO)
                {
                    value = this.Content;
                }
                else if (this.MemoType == MemoEnumType.H_MODE_VOICE_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_VOICE_MEMO)
                {
                    string[] S = new string[] { "." };
                    string[] U = this.VoiceName.Split(S, StringSplitOptions.RemoveEmptyEntries);

                    value = U[U.Length - 1];
                    value = value.Replace("\n", " ");
                    value = value.Replace("\r", "");
                }

                return value;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// For H_MODE_VOICE_MEMO and B_MODE_VOICE_MEMO, "03:25" becomes "00:03:25", parses as 3
        /// minutes 25 seconds, and prints "00:03:25". Text from which TryParse cannot build a
        /// TimeSpan yields an empty string, and every other type also yields empty.
        /// </summary>
        public string VisualPlayTime
        {
            get
            {
                /*
                 보이스메모 재생시간표시
                    VoiceFilePlayTime 앞에 "00:"을 붙여 TimeSpan으로 변환합니다.
                 */

                string value = string.Empty;
                if (this.MemoType == MemoEnumType.H_MODE_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO)
                {
                    value = "";
                }
                else if (this.MemoType == MemoEnumType.H_MODE_VOICE_MEMO ||
                    this.MemoType == MemoEnumType.B_MODE_VOICE_MEMO)
                {
                    TimeSpan youTime;

                    youTime = new TimeSpan();

                    string strTime = "00:" + this.VoiceFilePlayTime;

                    if (TimeSpan.TryParse(strTime, out youTime))
                    {
                        value = youTime.ToString();
                    }
                }
                return value;
            }
            set
            {
                
            }
        }
        /// <summary>
        /// When true, CreateMemoQuery adds the ATTRIBUTE column with the Memo_LOCK value.
        /// </summary>
        public bool IsLock
        {
            get;
            set;
        }
        /// <summary>
        /// MemoItems.ClearFlags sets this to true for every item after a sync.
        /// </summary>
        public bool IsSaved
        {
            get;
            set;
        }
        public bool IsUpdate
        {
            get;
            set;
        }
        public bool IsNew
        {
            get;
            set;
        }
        public bool IsSelectedAll
        {
            get;
            set;
        }
        /// <summary>
        /// 메모 수정여부
        /// </summary>
        public bool IsDataUpdate 
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for VoiceFilePath, starting as an empty string rather than null.
        /// </summary>
        string _filePath = "";
        /// <summary>
        /// 메모리에 저장되어 있는 voice 파일 경로 (복사된 경로)
        /// </summary>
        public string VoiceFilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        /// <summary>
        /// 워크스페이스에서의 원본 파일 경로
        /// </summary>
        public string VoiceOrginalFilePath
        {
            get;
            set;
        }
        /// <summary>
        /// Kept as text. VisualPlayTime prefixes "00:" before parsing it, and ToolTip shows it
        /// unchanged.
        /// </summary>
        public string VoiceFilePlayTime
        {
            get;
            set;
        }
        public string VoiceName
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for VoiceFileSize, counted in bytes.
        /// </summary>
        long _fileSize = 0;
        public long VoiceFileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        /// <summary>
        /// Bytes divided by 1024 with at most one decimal, for example 1536 gives "1.5KB" and 2048
        /// gives "2KB". A size of 0 formats to an empty number, leaving just "KB".
        /// </summary>
        public string VoiceSizeToKB
        {
            get
            {
                double Value = (double)this.VoiceFileSize;
                Value = Value / 1024;
                string strSize = Value.ToString("#.#") + "KB";

                return strSize;
            }
            set
            {

            }
        }
        public string VoiceMemoFile
        {
            get;
            set;
        }

        #endregion


        public MemoItem()
        {
        }


        #region ICloneable 멤버

        /// <summary>
        /// Copies data and state fields one by one. IsChecked, IsUpdate, IsNew, IsSelectedAll and
        /// IsDataUpdate are not assigned, so the copy has them false.
        /// </summary>
        public object Clone()
        {
            MemoItem memo = new MemoItem();
            memo.MemoType = this.MemoType;
            memo.RecordID = this.RecordID;
            memo.CreateDate = this.CreateDate;
            memo.OriginalTime = this.OriginalTime;
            memo.SupportCreateDate = this.SupportCreateDate;
            memo.Content = this.Content;
            memo.IsSaved = this.IsSaved;
            memo.Color = this.Color;
            memo.IsLock = IsLock;
            memo.VoiceFilePath = this.VoiceFilePath;
            memo.VoiceFilePlayTime = this.VoiceFilePlayTime;
            memo.VoiceName = this.VoiceName;
            memo.VoiceOrginalFilePath = this.VoiceOrginalFilePath;
            memo.VoiceMemoFile = this.VoiceMemoFile;
            memo.VoiceFileSize = this.VoiceFileSize;
            memo.SupportCreateDate = this.SupportCreateDate;
            return memo;
        }

        #endregion

        #region SQL문 만들기
        /// <summary>
        /// Memo insert 시 필요한 Query문 만들기
        /// </summary>
        static public string CreateMemoQuery(MemoItem item, bool supportCreateDate ,IDeviceConnection connection, TwoPhoneMode mode)
        {
            // The schema is the table's create-table column text taken from the model's DB
            // properties. Only the columns recognised below end up in the INSERT.
            string strSchem = connection.GetModelDBProperty("Memo.schema.MEMOS.createTable");
            string[] memoSchem = MakeSchemaArray(strSchem);

            string insertQuery = "INSERT INTO MEMOS(";
            string strFieldName = "";
            string strValue = ") VALUES (";
            // Columns are emitted in schema order, and names not matched below, including the ID
            // and SUID that MakeSchemaArray adds, are skipped. With a schema of "CREATE_DATE TEXT,
            // DETAIL TEXT, MEMOTYPE INTEGER", date support on, a text memo and no lock, the result
            // is INSERT INTO MEMOS(CREATE_DATE,DETAIL,MEMOTYPE) VALUES ('date','text','0').
            foreach (string CreateTimeAndDetail in memoSchem)
            {
                // This branch appends its column without adding a comma. The later branches
                // prepend a comma only when strFieldName already holds a name.
                if (CreateTimeAndDetail == "CREATE_DATE" && supportCreateDate == true)
                {
                    strFieldName = strFieldName + CreateTimeAndDetail;
                    DateTime TimeOrg = item.OriginalTime;
                    if (TimeOrg.Year <= 1)
                    {
                        strValue = strValue + "'" + MakeInsertableString(item.CreateDate) + "'";
                    }
                    else
                    {
                        // DateTime.ToString() formats with the current culture.
                        strValue = strValue + "'" + item.OriginalTime.ToString() + "'";
                    }
                }
                else if (CreateTimeAndDetail == "DETAIL")
                {
                    if (strFieldName.Length != 0)
                    {
                        strFieldName = strFieldName + ",";
                        strValue = strValue + ",";
                    }
                    strFieldName = strFieldName + CreateTimeAndDetail;
                    strValue = strValue + "'" + MakeInsertableString(item.Content) + "'";
                }
                else if (CreateTimeAndDetail == "MEMOTYPE")
                {
                    if (strFieldName.Length != 0)
                    {
                        strFieldName = strFieldName + ",";
                        strValue = strValue + ",";
                    }
                    strFieldName = strFieldName + CreateTimeAndDetail;
                    // Only calling text memos get a nonzero type: '5' in Business mode and '1'
                    // otherwise. Every other memo type is written as '0'.
                    if (item.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO ||
                        item.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)
                    {
                        if (mode == TwoPhoneMode.Home)
                            strValue = strValue + "'1'";
                        else if (mode == TwoPhoneMode.Business)
                            strValue = strValue + "'5'";
                        else // mode == Single
                            strValue = strValue + "'1'";    // 기존은 '2'로 등록되는데 많은 단말에서 '1'만 인식할 수 있기 때문에 '1'로 바꿈
                    }
                    else
                    {
                        strValue = strValue + "'0'";
                    }
                }
                else if (CreateTimeAndDetail == "ATTRIBUTE")
                {
                    // The ATTRIBUTE column appears only for locked memos. Unlocked memos leave it
                    // out entirely instead of writing an empty value.
                    if (item.IsLock == true)
                    {
                        if (strFieldName.Length != 0)
                        {
                            strFieldName = strFieldName + ",";
                            strValue = strValue + ",";
                        }
                        strFieldName = strFieldName + CreateTimeAndDetail;
                        strValue = strValue + "'" + Memo_LOCK + "'";
                    }
                }
            }

            // Joins the pieces as INSERT INTO MEMOS( plus the column names plus ) VALUES ( plus
            // the values plus the closing parenthesis.
            return insertQuery + strFieldName + strValue + ")";
        }

        /// <summary>
        /// Memo update 시 필요한 Query문 만들기
        /// </summary>
        static public string UpdateMemoQuery(MemoItem item, bool supportCreateDate)
        {
            // Picks the date the same way CreateMemoQuery does: CreateDate when OriginalTime is
            // unset, otherwise OriginalTime in current-culture text.
            string updateQuery = "";
            string strDate = "";
            DateTime TimeOrg = item.OriginalTime;
            if (TimeOrg.Year <= 1)
            {
                strDate = item.CreateDate;
            }
            else
            {
                strDate = item.OriginalTime.ToString();
            }
            if (supportCreateDate == true)
            {
                // For example, RecordID 7 with text it's gives: Update MEMOS set CREATE_DATE =
                // '...', DETAIL = 'it''s' where id = 7.
                updateQuery = string.Format("Update MEMOS set CREATE_DATE = '{0}', DETAIL = '{1}' where id = {2}",
                                             MakeInsertableString(strDate), MakeInsertableString(item.Content), item.RecordID);
            }
            else
            {
                updateQuery = string.Format("Update MEMOS set  DETAIL = '{0}' where id = {1}",
                                             MakeInsertableString(item.Content), item.RecordID);
            }

            return updateQuery;
        }



        /// <summary>
        /// 메모 sql 조건문 '와 같은 특수문자가 들어가 있을 때 변경시켜주는 로직
        /// </summary>
        static private string MakeInsertableString(string strString)
        {
            // A null input is returned as null, which string.Format then renders as empty text
            // between the quotes.
            if (strString == null)
            {
                return strString;
            }

            int pos = strString.IndexOf("'");

            if (pos == -1)  // 삭제할꺼 없음
            {
                return strString;
            }

            string str = strString;
            // Doubles each single quote so it stays inside the SQL literal, for example it's
            // becomes it''s.
            str = strString.Replace("'", "''");

            return str;
        }


        /// <summary>
        /// memo의 스키마를 배열로
        /// </summary>
        static private string[] MakeSchemaArray(string schema)
        {


            // A null schema gives a null array.
            if (schema == null)
            {
                return null;
            }

            string[] resultArray = null;
            char[] split = new char[] { ',' };
            // Line breaks after commas are removed and tabs become spaces, so each column
            // definition sits between commas on one line.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.TrimStart(new char[] { ' ' });
            string tmp = " ";

            int i = 0;
            // Repeatedly replaces growing runs of spaces, from two up to twenty, with a single
            // space, so the first word of each definition can be split off below.
            for (i = 0; i < 20; ++i, tmp += " ")
            {
                schema = schema.Replace(tmp, " ");
            }

            string[] schArray = schema.Split(split);

            // The result is two entries longer than the number of column definitions, because ID
            // and SUID are put in front.
            resultArray = new string[(schArray.Length + 2)];
            int j = 0;
            resultArray.SetValue("ID", j++);
            resultArray.SetValue("SUID", j++);
            foreach (string str in schArray)
            {
                // Keeps only the first word of each definition as the column name, so "DETAIL
                // TEXT" gives "DETAIL".
                string[] tmpArray = str.Trim().Split(new char[] { ' ' });
                resultArray.SetValue(tmpArray[0], j++);
            }

            return resultArray;
        }
        #endregion


    }
}
