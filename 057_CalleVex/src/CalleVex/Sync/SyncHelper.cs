/*
 * Converts values between the phone-side sync records and Outlook items: busy status, sensitivity,
 * importance, task status, alarm offsets and recurrence patterns, in both directions. It also
 * cleans strings: schema text becomes column names, and phone numbers are stripped or hyphenated.
 * It builds folder names from account strings and routes debug text by log level. Each conversion
 * pair maps a phone string or flag to an Outlook enum and back, and unknown input falls to a
 * default rather than failing. The alarm and recurrence converters write straight into the
 * CalendarItem or RecurrencePattern they are given. Two static fields hold shared state: the log
 * level and the cached install language.
 */
#region Using Directives
using System;
using System.Data;
using System.Security.Principal;

using Microsoft.Win32;

using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Synchronization;
using CalleVex.Common.Data;
using CalleVex.Services;
using CalleVex.Common.Util;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

#endregion

namespace CalleVex.Sync
{
    /// <summary>
    /// Every member is static, and the only shared state is the two static fields below, so all
    /// callers in the process see the same values.
    /// </summary>
    public class SyncHelper
    {
        /// <summary>
        /// The log level is read from the registry once, when the type is first used, so a change
        /// to it takes effect only after restart. RegistryManager keeps it as text.
        /// </summary>
        static LOG_LEVEL _logLevel = (LOG_LEVEL)Convert.ToInt32(Registry.GetValue(RegistryManager.Root, "LogLevel", LOG_LEVEL.ERROR));
        /// <summary>
        /// Stays empty until RegistryManager.LanguageCulture is found to be "ko-KR"; only then
        /// AddHypenNumber caches it here. Any other culture is never cached, so it is read again on
        /// every call.
        /// </summary>
        public static String _sInstallLanguage = string.Empty;

        /// <summary>
        /// Make string for table schema
        /// </summary>
        /// <param name="schema">schema string</param>
        /// <returns>column array</returns>
        public static string[] MakeSchemaArray(string schema)
        {
            // A null schema gives null rather than an empty array, so callers must check for null
            // before indexing.
            if (schema == null)
            {
                return null;
            }

            string[] arrColumns = null;

            // Each comma-plus-line-break variant, with or without a space or tab, is folded to a
            // bare comma so the Split below sees one column per comma. Tabs become spaces, and any
            // remaining carriage returns are dropped.
            char[] delimit = new char[] { ',' };
            //685 파일 동기화 실패 건의 수정 사항 적용
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", "");
            schema = schema.TrimStart(new char[] { ' ' });

            // Collapses runs of spaces into one by replacing runs of 1 up to 20 spaces, shortest
            // first. The first pass (one space to one space) changes nothing. For five spaces, the
            // two-space pass leaves three and the three-space pass leaves one. This keeps the
            // first token of each column definition clean for the Split(' ') below.
            string sData = " ";
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(sData, " ");
                sData += " ";
            }

            // An empty schema string splits into one empty element, so the result is then
            // {"ID","SUID",""}.
            string[] arrTmp = schema.Split(delimit);

            // table생성시 ID, SUID가 사용되므로 2개를 추가 하여 생성한다.
            arrColumns = new string[arrTmp.Length + 2];
            // ID and SUID always take slots 0 and 1, so schema columns start at index 2. Each
            // column's name is the text before its first space after trimming. For example, "NAME
            // TEXT, AGE INT" gives {"ID","SUID","NAME","AGE"}.
            int index = 0;
            arrColumns.SetValue("ID", index++);
            arrColumns.SetValue("SUID", index++);

            foreach (string sColumn in arrTmp)
            {
                string[] arrTmp2 = sColumn.Trim().Split(' ');
                arrColumns.SetValue(arrTmp2[0], index++);
            }

            return arrColumns;
        }

        /// <summary>
        /// Only hyphens and parentheses are removed; spaces, dots and a leading '+' stay. For
        /// example, "(02)123-4567" becomes "021234567". Null or empty input gives string.Empty,
        /// never null.
        /// </summary>
        public static String NormalizePhoneNumber(string sTelNumber)
        {
            if (String.IsNullOrEmpty(sTelNumber))
            {
                return string.Empty;
            }

            string strTel = sTelNumber;
            strTel = strTel.Replace("-", "");
            strTel = strTel.Replace("(", "");
            strTel = strTel.Replace(")", "");

            return strTel;
        }

        /// <summary>
        /// Null and empty input come back as given. Any exception from the regex calls also returns
        /// the untouched input instead of propagating.
        /// </summary>
        public static string SimpleString(string OrgStr)
        {
            try
            {
                if (OrgStr != null && OrgStr != "")
                {
                    // In this verbatim pattern, \\ is a literal backslash. The pass removes the
                    // two-character texts backslash-r, backslash-n and backslash-t, then any lone
                    // backslash. Real control characters are left for the next step.
                    string strValue = System.Text.RegularExpressions.Regex.Replace(OrgStr, @"\\r|\\n|\\t|\\", "");

                    // Removes every whitespace character, including real line breaks and inner
                    // spaces, so "a b\r\n" becomes "ab".
                    strValue = System.Text.RegularExpressions.Regex.Replace(strValue, @"\s", String.Empty);

                    return strValue;
                }
                else
                {
                    return OrgStr;
                }
            }
            catch
            {
                return OrgStr;
            }
        }


        /// <summary>
        /// Hyphenates numbers only when the install culture is "ko-KR"; otherwise the input is
        /// returned unchanged, including any hyphens it already has.
        /// </summary>
        public static string AddHypenNumber(string strNumber)
        {
            // The registry is read while the cache is empty. A non-Korean culture leaves the cache
            // empty, so it is re-read on each call.
            if (_sInstallLanguage == string.Empty)
            {
                string sInstallLanguage = RegistryManager.LanguageCulture;

                if (!string.IsNullOrEmpty(sInstallLanguage) && sInstallLanguage == "ko-KR")
                {
                    _sInstallLanguage = sInstallLanguage;
                }
            }

            if (_sInstallLanguage == "ko-KR")
            {
                return SetHypenNumber(strNumber);
            }
            else
            {
                return strNumber;
            }
        }

        /// <summary>
        /// Input must not be null, because Length is read first. Existing hyphens are stripped, an
        /// optional leading '+' is kept, and the digits after it are regrouped by count. Any length
        /// outside 7 to 11 comes back hyphen-free but otherwise unchanged.
        /// </summary>
        public static string  SetHypenNumber(string strNumber )
        {
            if( strNumber.Length == 0 )
                return "";

            // +포함시 하이픈을 삽입하도록
            if (strNumber.Contains("-"))
                strNumber = strNumber.Replace("-", "");

            // nPos skips the '+' so every Substring below starts at the first digit. nLength
            // counts only the characters after it; "+1234567" gives nPos 1 and nLength 7. A lone
            // "+" gives nLength 0 and falls to default.
            int nPos = 0;
            int nLength = strNumber.Length;

            string strResult = "";

            if (strNumber.Substring(0, 1) == "+")
            {
                nPos = 1;
                nLength--;
            }

            switch (nLength)
            {
                // Seven characters split 3-4: "1234567" becomes "123-4567", or "+123-4567" with a
                // plus.
                case 7 :
                    {
                    if (nPos != 0)
                        strResult = string.Format("+{0}-{1}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 4));
                        else
                        strResult = string.Format("{0}-{1}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 4));
                    }
                    break;
                // Eight characters split 4-4: "12345678" becomes "1234-5678".
                case 8:
                    {
                    if (nPos != 0)
                        strResult = string.Format("+{0}-{1}", strNumber.Substring(nPos, 4), strNumber.Substring(nPos + 4, 4));
                        else
                        strResult = string.Format("{0}-{1}", strNumber.Substring(nPos, 4), strNumber.Substring(nPos + 4, 4));
                }
                    break;
                // Nine characters split 2-3-4: "021234567" becomes "02-123-4567".
                case 9:
                {
                    if (nPos != 0)
                        strResult = string.Format("+{0}-{1}-{2}", strNumber.Substring(nPos, 2), strNumber.Substring(nPos + 2, 3), strNumber.Substring(nPos + 5, 4));
                        else
                        strResult = string.Format("{0}-{1}-{2}", strNumber.Substring(nPos, 2), strNumber.Substring(nPos + 2, 3), strNumber.Substring(nPos + 5, 4));
                    }
                    break;
                case 10:
                {
                    // Ten characters beginning "01" split 3-3-4: "0101234567" becomes
                    // "010-123-4567". Other ten-character numbers are split by the checks below.
                    if (strNumber.Substring(nPos, 2) == "01")
                    {
                        if (nPos != 0)
                            strResult = string.Format("+{0}-{1}-{2}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 3), strNumber.Substring(nPos + 6, 4));
                        else
                            strResult = string.Format("{0}-{1}-{2}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 3), strNumber.Substring(nPos + 6, 4));
                    }
                    else
                    {
                        if (nPos != 0)
                        {
                            // A leading "02" takes a 2-4-4 split, so "0212345678" becomes
                            // "02-1234-5678". Any other prefix takes 3-3-4, so "0311234567"
                            // becomes "031-123-4567".
                            if (strNumber.Substring(nPos, 1) == "0" && strNumber.Substring(nPos + 1, 1) == "2")
                            {
                                strResult = string.Format("+{0}-{1}-{2}", strNumber.Substring(nPos, 2), strNumber.Substring(nPos + 2, 4), strNumber.Substring(nPos + 6, 4));
                            }
                            else
                            {
                                strResult = string.Format("+{0}-{1}-{2}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 3), strNumber.Substring(nPos + 6, 4));
                            }
                        }
                        else
                        {
                            if (strNumber.Substring(nPos, 1) == "0" && strNumber.Substring(nPos + 1, 1) == "2")
                            {
                                strResult = string.Format("{0}-{1}-{2}", strNumber.Substring(nPos, 2), strNumber.Substring(nPos + 2, 4), strNumber.Substring(nPos + 6, 4));
                            }
                            else
                            {
                                strResult = string.Format("{0}-{1}-{2}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 3), strNumber.Substring(nPos + 6, 4));
                            }
                        }
                    }
                }
                    break;
                // Eleven characters split 3-4-4: "01012345678" becomes "010-1234-5678".
                case 11:
                {
                    if (nPos != 0)
                            strResult = string.Format("+{0}-{1}-{2}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 4), strNumber.Substring(nPos + 7, 4));
                        else
                            strResult = string.Format("{0}-{1}-{2}", strNumber.Substring(nPos, 3), strNumber.Substring(nPos + 3, 4), strNumber.Substring(nPos + 7, 4));
                    }
                    break;
                // Returns the hyphen-stripped text, so "12-34" comes back as "1234".
                default:
                    {
                        strResult = strNumber;
                    }
                    break;
            }
            return strResult;
        }
        /// <summary>
        /// Splits only on backslash, so a path using forward slashes comes back whole. A path
        /// ending in a backslash gives an empty string.
        /// </summary>
        public static string GetFileName(string filePath)
        {
            int idx = filePath.LastIndexOf("\\");
            if (idx > -1)
            {
                return filePath.Substring(idx + 1);
            }
            return filePath;
        }

        #region DLL Import

        /// <summary>
        /// Win32 debug output routed through the ANSI entry point, so characters outside the system
        /// code page may not survive.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = false)]
        public static extern int OutputDebugString(string lpOutputString);

        #endregion

        #region Log for DEBUG

        /// <summary>
        /// A log level numerically above LOG_LEVEL.DEBUG sends text only to the attached debugger.
        /// DEBUG or lower writes it to OBRARENLogger instead. The level is fixed at type load, as
        /// _logLevel notes.
        /// </summary>
        public static void DebugPrint(string msg)
        {
            if ((int)_logLevel > (int)LOG_LEVEL.DEBUG)
            {                
                OutputDebugString(msg);
            }
            else
            {
                OBRARENLogger.Log(msg);
            }
        }

        #endregion

        #region Alarm

        /// <summary>
        /// Turns a phone alarm unit and count into minutes before start. The unit match ignores
        /// case. Any unit other than minute, hour, day or week gives -1. For example, ("Hour", 2)
        /// gives 120 and ("Week", 1) gives 10080.
        /// </summary>
        private static int ConvertPhoneAlarm2OutlookAlarm(string sAlarmType, int iValue)
        {
            int iValueOut = -1;
            switch (sAlarmType.ToUpper())
            {
                case ("MINUTE"):
                    {
                        iValueOut = iValue;
                    }
                    break;
                case ("HOUR"):
                    {
                        iValueOut = iValue * 60;
                    }
                    break;
                case "DAY":
                    {
                        iValueOut = (iValue * 60) * 24;
                    }
                    break;
                case "WEEK":
                    {
                        iValueOut = (iValue * 60) * 24 * 7;
                    }
                    break;
            }

            // -1 marks an unrecognised unit, so callers can tell it apart from a zero-minute
            // alarm.
            return iValueOut;
        }

        /// <summary>
        /// Returns the Outlook reminder offset, in minutes before StartTime, for a schedule item.
        /// The result stays -1 when the item is not a schedule or the profile alarm type matches no
        /// branch.
        /// </summary>
        public static int ConvertPhoneAlarm2OutlookAlarm(CalendarItem calItem, EnumProfileAlarmTimeType alarmType)
        {
            int iValueOut = -1;

            // calendar 타입에 따라 다른 처리를 해야 한다.
            if (calItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // For target-date alarms the offset is the gap between StartTime and
                // AlarmTargetDate. Start 10:00 with target 09:30 gives 30; a target after the
                // start gives a negative value.
                if (alarmType == EnumProfileAlarmTimeType.OneTitleOnlyTarget)
                {
                    iValueOut = (int)((calItem.StartTime - calItem.AlarmTargetDate).TotalMinutes);
                }
                else if (alarmType == EnumProfileAlarmTimeType.EachTitleTarget ||
                        alarmType == EnumProfileAlarmTimeType.EachTitleUnit ||
                        alarmType == EnumProfileAlarmTimeType.OnetTitleAndUnit)   
                {
                    // Under these profile types the item's own AlarmType decides. "Target" uses
                    // the date gap; any other value is read as a unit name with AlarmMinutes as
                    // its count.
                    if (calItem.AlarmType == "Target")
                    {
                        iValueOut = (int)((calItem.StartTime - calItem.AlarmTargetDate).TotalMinutes);
                    }
                    else
                    {
                        iValueOut = ConvertPhoneAlarm2OutlookAlarm(calItem.AlarmType, calItem.AlarmMinutes);
                    }
                }
                else if (alarmType == EnumProfileAlarmTimeType.OneTitleBeforeUnit)
                {
                    // The alarm falls AlarmBeforeTargetValue days before the start date, at the
                    // clock time of AlarmBeforeTargetTime. For example, start 10:00 with value 1
                    // and time 18:00 gives an alarm at 18:00 the day before, which is 960 minutes.
                    DateTime sdate = calItem.StartTime.AddDays(-calItem.AlarmBeforeTargetValue);

                    DateTime abt = calItem.AlarmBeforeTargetTime;
                    DateTime ddate = new DateTime(sdate.Year, sdate.Month, sdate.Day, abt.Hour, abt.Minute, abt.Second);
                    TimeSpan span = calItem.StartTime - ddate;
                    iValueOut = (int)(span.TotalMinutes);
                }
            }
            else if (calItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                switch (calItem.AlarmType)
                {
                    case "Time":
                        {
                            iValueOut = (int)((calItem.StartTime - calItem.AlarmTargetDate).TotalMinutes);
                        }
                        break;
                    default:
                        {
                            iValueOut = Int32.MinValue;
                        }
                        break;
                }
            }

            return iValueOut;
        }

        /// <summary>
        /// Picks the largest unit that fits and truncates by integer division. 90 gives ("Hour",
        /// 1), 2880 gives ("Day", 2) and 20000 gives ("Week", 1), so any remainder is lost. A
        /// negative input leaves ("None", 0).
        /// </summary>
        private static bool ConvertOutlookAlarm2PhoneAlarm(int iMinutes, out string sType, out int iValue)
        {
            sType = "None";
            iValue = 0;

            if (iMinutes >= 0 && iMinutes < 60)
            {
                sType = "Minute";
                iValue = iMinutes;
            }
            else if (iMinutes >= 60 && iMinutes < 1440)
            {
                sType = "Hour";
                iValue = iMinutes / 60;
            }
            else if (iMinutes >= 1440 && iMinutes < 10080)
            {
                sType = "Day";
                iValue = (iMinutes / 60) / 24;
            }
            else if (iMinutes >= 10080)
            {
                sType = "Week";
                iValue = ((iMinutes / 60) / 24) / 7;
            }

            // Always returns true; callers cannot learn from the return value which range matched.
            return true;
        }

        /// <summary>
        /// Works against ConvertPhoneAlarm2OutlookAlarm by writing the alarm fields of calItem in
        /// place from a start time and an Outlook reminder in minutes. Non-schedule items are left
        /// untouched, and the method always returns true.
        /// </summary>
        public static bool ConvertOutlookAlarm2PhoneAlarm(DateTime dtStart, int iAlarmMinutes, CalendarItem calItem, EnumProfileAlarmTimeType alarmType)
        {
            if(calItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // calendar 타입에 따라 다른 처리를 해야 한다.
                if (alarmType == EnumProfileAlarmTimeType.OneTitleOnlyTarget)
                {
                    // Stores the absolute alarm moment: start 10:00 with 30 minutes gives
                    // AlarmTargetDate 09:30. Applied to this value, the forward conversion gives
                    // back 30.
                    calItem.AlarmType = "Target";
                    calItem.AlarmTargetDate = dtStart.AddMinutes(-iAlarmMinutes);
                }
                else if(alarmType == EnumProfileAlarmTimeType.EachTitleTarget || 
                        alarmType == EnumProfileAlarmTimeType.EachTitleUnit)   
                {
                    // EachTitleTarget and EachTitleUnit both get the unit form here, with a
                    // truncated count. Any precision lost in ConvertOutlookAlarm2PhoneAlarm is
                    // lost on the item too.
                    if (calItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        string sType;
                        int iValue;
                        ConvertOutlookAlarm2PhoneAlarm(iAlarmMinutes, out sType, out iValue);

                        calItem.AlarmType = sType;
                        calItem.AlarmMinutes = iValue;
                    }
                }
                else if (alarmType == EnumProfileAlarmTimeType.OnetTitleAndUnit)
                {
                    // This profile stores the target form, which the forward conversion reads back
                    // through its "Target" check.
                    DateTime tdate = dtStart.AddMinutes(-iAlarmMinutes);

                    calItem.AlarmType = "Target";
                    calItem.AlarmTargetDate = tdate;
                }
                else if (alarmType == EnumProfileAlarmTimeType.OneTitleBeforeUnit)
                {
                    // Splits the alarm moment into whole calendar days before the start, plus a
                    // clock time. Start 10:00 with 960 minutes gives 18:00 the previous day, so
                    // the value is 1 and the time carries 18:00. This inverts the
                    // OneTitleBeforeUnit branch of the forward conversion.
                    DateTime adate = dtStart.AddMinutes(-iAlarmMinutes);

                    calItem.AlarmType = "BeforeTarget";

                    // The days are counted between midnights, not as elapsed time. An alarm at
                    // 23:50 the evening before a 00:10 start still counts as 1 day.
                    TimeSpan span = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day) - new DateTime(adate.Year, adate.Month, adate.Day);
                    calItem.AlarmBeforeTargetValue = (int)span.TotalDays;
                    calItem.AlarmBeforeTargetTime = adate;
                }
            }
            else if (calItem.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                DateTime dt = dtStart.AddMinutes(-iAlarmMinutes);

                calItem.AlarmType = "Time";
                calItem.AlarmTargetDate = dt;
            }

            return true;
        }

        #endregion

        #region Status

        public static Outlook.OlBusyStatus ConvertStatusPhone2Outlook(string sStatus)
        {
            Outlook.OlBusyStatus status = Outlook.OlBusyStatus.olBusy;

            // A string outside the three listed values, including null, maps to olFree. The olBusy
            // initial value is always overwritten.
            switch (sStatus)
            {
                case ("Tentative"):
                    status = Outlook.OlBusyStatus.olTentative;
                    break;
                case ("Busy"):
                    status = Outlook.OlBusyStatus.olBusy;
                    break;
                case ("OutofOffice"):
                    status = Outlook.OlBusyStatus.olOutOfOffice;
                    break;
                default:
                    status = Outlook.OlBusyStatus.olFree;
                    break;
            }

            return status;
        }

        /// <summary>
        /// Inverse of ConvertStatusPhone2Outlook. olFree and any other status become "Free", so the
        /// two methods round-trip for all four strings.
        /// </summary>
        public static string ConvertStatusOutlook2Phone(Outlook.OlBusyStatus enStatus)
        {
            string sStatus = "Free";

            switch (enStatus)
            {
                case (Outlook.OlBusyStatus.olTentative):
                    sStatus = "Tentative";
                    break;
                case (Outlook.OlBusyStatus.olBusy):
                    sStatus = "Busy";
                    break;
                case (Outlook.OlBusyStatus.olOutOfOffice):
                    sStatus = "OutofOffice";
                    break;
                default:
                    sStatus = "Free";
                    break;
            }

            return sStatus;
        }

        #endregion

        #region Sensitive
        /// <summary>
        /// Matching is case-sensitive. Any unlisted string, including "Normal" and null, becomes
        /// olNormal.
        /// </summary>
        public static Outlook.OlSensitivity ConvertSensitivePhone2Outlook(string sStatus)
        {
            Outlook.OlSensitivity sensitive = Outlook.OlSensitivity.olNormal;

            switch (sStatus)
            {
                case ("Personal"):
                    sensitive = Outlook.OlSensitivity.olPersonal;
                    break;
                case ("Private"):
                    sensitive = Outlook.OlSensitivity.olPrivate;
                    break;
                case ("Confidential"):
                    sensitive = Outlook.OlSensitivity.olConfidential;
                    break;
                default:
                    sensitive = Outlook.OlSensitivity.olNormal;
                    break;
            }

            return sensitive;
        }

        /// <summary>
        /// Inverse of ConvertSensitivePhone2Outlook; any status outside the three listed becomes
        /// "Normal".
        /// </summary>
        public static string ConvertSensitiveOutlook2Phone(Outlook.OlSensitivity enSensitive)
        {
            string sSensitive = "Normal";

            switch (enSensitive)
            {
                case (Outlook.OlSensitivity.olPersonal):
                    sSensitive = "Personal";
                    break;
                case (Outlook.OlSensitivity.olPrivate):
                    sSensitive = "Private";
                    break;
                case (Outlook.OlSensitivity.olConfidential):
                    sSensitive = "Confidential";
                    break;
                default:
                    sSensitive = "Normal";
                    break;
            }

            return sSensitive;
        }

        #endregion

        #region Importance

        /// <summary>
        /// Values outside LOW, NORMAL and HIGH fall back to normal importance.
        /// </summary>
        public static Outlook.OlImportance ConvertImportancePhone2Outlook(PriorityEnumType enPriority)
        {
            Outlook.OlImportance importance = Outlook.OlImportance.olImportanceNormal;

            switch (enPriority)
            {
                case (PriorityEnumType.LOW):
                    importance = Outlook.OlImportance.olImportanceLow;
                    break;
                case (PriorityEnumType.NORMAL):
                    importance = Outlook.OlImportance.olImportanceNormal;
                    break;
                case (PriorityEnumType.HIGH):
                    importance = Outlook.OlImportance.olImportanceHigh;
                    break;
                default:
                    importance = Outlook.OlImportance.olImportanceNormal;
                    break;
            }

            return importance;
        }

        /// <summary>
        /// Inverse of ConvertImportancePhone2Outlook; unknown values map to
        /// PriorityEnumType.NORMAL.
        /// </summary>
        public static PriorityEnumType ConvertImportanceOutlook2Phone(Outlook.OlImportance enImportance)
        {
            PriorityEnumType sImportance = PriorityEnumType.NORMAL;

            switch (enImportance)
            {
                case (Outlook.OlImportance.olImportanceLow):
                    sImportance = PriorityEnumType.LOW;
                    break;
                case (Outlook.OlImportance.olImportanceNormal):
                    sImportance = PriorityEnumType.NORMAL;
                    break;
                case (Outlook.OlImportance.olImportanceHigh):
                    sImportance = PriorityEnumType.HIGH;
                    break;
                default:
                    sImportance = PriorityEnumType.NORMAL;
                    break;
            }

            return sImportance;
        }

        #endregion

        #region TaskStatus

        public static Outlook.OlTaskStatus ConvertTaskStatusPhone2Outlook(string sDoneStatus)
        {
            Outlook.OlTaskStatus status = Outlook.OlTaskStatus.olTaskComplete;

            // "Cancel" and every unknown string become olTaskComplete. Once synced back they read
            // as "Done", so a cancelled state does not survive a round trip.
            switch (sDoneStatus)
            {
                case ("Undone"):
                    status = Outlook.OlTaskStatus.olTaskInProgress;
                    break;
                case ("Done"):
                    status = Outlook.OlTaskStatus.olTaskComplete;
                    break;
                case ("Cancel"):
                    status = Outlook.OlTaskStatus.olTaskComplete;
                    break;
                case ("Delay"):
                    status = Outlook.OlTaskStatus.olTaskDeferred;
                    break;
                default:
                    status = Outlook.OlTaskStatus.olTaskComplete;
                    break;
            }

            return status;
        }

        public static string ConvertTaskStatusOutlook2Phone(Outlook.OlTaskStatus enTaskStatus)
        {
            string sStatus = "Done";

            // Outlook has more task states than the phone. Not-started, in-progress and waiting
            // all collapse to "Undone", so the reverse call returns olTaskInProgress for each.
            switch (enTaskStatus)
            {
                case (Outlook.OlTaskStatus.olTaskInProgress):
                    sStatus = "Undone";
                    break;
                case (Outlook.OlTaskStatus.olTaskComplete):
                    sStatus = "Done";
                    break;
                case (Outlook.OlTaskStatus.olTaskDeferred):
                    sStatus = "Delay";
                    break;
                case (Outlook.OlTaskStatus.olTaskNotStarted):
                    sStatus = "Undone";
                    break;
                case (Outlook.OlTaskStatus.olTaskWaiting):
                    sStatus = "Undone";
                    break;
                default:
                    sStatus = "Done";
                    break;
            }

            return sStatus;
        }
        #endregion

        #region Recurrence

        /// <summary>
        /// A RecurrenceType of null, empty or "0" removes any recurrence from the appointment.
        /// Otherwise the item's pattern is fetched and filled by the private overload. Always
        /// returns true.
        /// </summary>
        public static bool ConvertRecurrencePhone2Outlook(CalendarItem calendar, Outlook.AppointmentItem appt)
        {
            if (string.IsNullOrEmpty(calendar.RecurrenceType) || calendar.RecurrenceType == "0")
            {
                appt.ClearRecurrencePattern();
            }
            else
            {
                Outlook.RecurrencePattern pattern = appt.GetRecurrencePattern();

                ConvertRecurrencePhone2Outlook(calendar, pattern);
            }

            return true;
        }

        /// <summary>
        /// Same rule as the appointment overload, applied to a task's recurrence pattern.
        /// </summary>
        public static bool ConvertRecurrencePhone2Outlook(CalendarItem calendar, Outlook.TaskItem task)
        {
            if (string.IsNullOrEmpty(calendar.RecurrenceType) || calendar.RecurrenceType == "0")
            {
                task.ClearRecurrencePattern();
            }
            else
            {
                Outlook.RecurrencePattern pattern = task.GetRecurrencePattern();

                ConvertRecurrencePhone2Outlook(calendar, pattern);
            }

            return true;
        }

        /// <summary>
        /// Writes type, interval and day fields from the phone codes, then the start and end of the
        /// series. A code outside "1" to "6" leaves the pattern's type as it was but still sets the
        /// start and end.
        /// </summary>
        private static bool ConvertRecurrencePhone2Outlook(CalendarItem calendar, Outlook.RecurrencePattern pattern)
        {
            if (String.IsNullOrEmpty(calendar.RecurrenceType) || calendar.RecurrenceType == "0")
            {
                return false;
            }
            switch (calendar.RecurrenceType)
            {
                case ("1"):
                    {
                        // Under daily recurrence, flag 1 is written as a weekly pattern on Monday
                        // to Friday. ConvertRecurrenceOutlook2Phone maps a weekly pattern with
                        // interval 0 and days set back to this form.
                        if (calendar.RecurrenceFlag == 1)
                        {
                            pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
                            pattern.Interval = calendar.RecurrenceEvery;
                            pattern.DayOfWeekMask = Outlook.OlDaysOfWeek.olMonday
                                                  | Outlook.OlDaysOfWeek.olTuesday
                                                  | Outlook.OlDaysOfWeek.olWednesday
                                                  | Outlook.OlDaysOfWeek.olThursday
                                                  | Outlook.OlDaysOfWeek.olFriday;
                        }
                        else
                        {
                            pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursDaily;
                            pattern.Interval = calendar.RecurrenceEvery;
                        }
                    }
                    break;
                case ("2"):
                    {
                        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
                        pattern.Interval = calendar.RecurrenceEvery;
                        // RecurrenceFlag carries a days-of-week bit mask, converted bit by bit by
                        // ConvertRecurrenceFlagPhone2Outlook.
                        pattern.DayOfWeekMask = ConvertRecurrenceFlagPhone2Outlook(calendar.RecurrenceFlag);
                    }
                    break;
                case ("3"):
                    {
                        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursMonthly;
                        pattern.Interval = calendar.RecurrenceEvery;
                        // Monthly repeats take their day from the item's start, so a start on the
                        // 31st repeats on the 31st.
                        pattern.DayOfMonth = calendar.StartTime.Day;
                    }
                    break;
                case ("4"):
                    {
                        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursMonthNth;
                        pattern.Interval = calendar.RecurrenceEvery;
                        // For nth-weekday repeats one RecurrenceFlag holds both the week index
                        // bits and the day bits. Each helper pulls out its own part.
                        pattern.Instance = ConvertRecurrenceInstacePhone2Outlook(calendar.RecurrenceFlag);
                        pattern.DayOfWeekMask = ConvertRecurrenceFlagPhone2Outlook(calendar.RecurrenceFlag);
                    }
                    break;
                case ("5"):
                    {
                        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursYearly;
                        // Yearly patterns take their interval in months. Every 2 years gives 24,
                        // and an Every below 1 is raised to 12.
                        pattern.Interval = (calendar.RecurrenceEvery < 1 ? 12 : calendar.RecurrenceEvery * 12);
                        pattern.MonthOfYear = calendar.StartTime.Month;
                        pattern.DayOfMonth = calendar.StartTime.Day;
                    }
                    break;
                case ("6"):
                    {
                        pattern.RecurrenceType = Outlook.OlRecurrenceType.olRecursYearNth;
                        pattern.Interval = (calendar.RecurrenceEvery < 1 ? 12 : calendar.RecurrenceEvery * 12);
                        pattern.MonthOfYear = calendar.StartTime.Month;
                        pattern.Instance = ConvertRecurrenceInstacePhone2Outlook(calendar.RecurrenceFlag);
                        pattern.DayOfWeekMask = ConvertRecurrenceFlagPhone2Outlook(calendar.RecurrenceFlag);
                    }
                    break;
            }

            // The start date is set after the type fields, so every branch, including an unknown
            // code, gets the item's StartTime.
            pattern.PatternStartDate = calendar.StartTime;

            // "0" sets an end date, "1" sets an occurrence count and "2" makes the series
            // open-ended. Any other value leaves the end as the pattern already had it.
            switch (calendar.RecurrenceExpireType)
            {
                case ("0"):
                    {
                        pattern.PatternEndDate = calendar.RecurrenceExpireDate;
                    }
                    break;
                case ("1"):
                    {
                        pattern.Occurrences = calendar.RecurrenceExpireValue;
                    }
                    break;
                case ("2"):
                    {
                        pattern.NoEndDate = true;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Fills the phone recurrence fields from an Outlook pattern and always returns true.
        /// </summary>
        public static bool ConvertRecurrenceOutlook2Phone(bool bIsRecurring, Outlook.RecurrencePattern pattern, CalendarItem calendar)
        {
            // Every recurrence field is reset first, so values from an earlier sync cannot survive
            // on a non-recurring item or on a branch that skips a field.
            calendar.RecurrenceEvery = 0;
            calendar.RecurrenceEveryDate = DateTime.MinValue;
            calendar.RecurrenceExpireDate = DateTime.MinValue;
            calendar.RecurrenceExpireType = "0";
            calendar.RecurrenceExpireValue = 0;
            calendar.RecurrenceFlag = 0;
            calendar.RecurrenceStartDate = DateTime.MinValue;
            calendar.RecurrenceType = "0";

            // A non-recurring item or a null pattern leaves type "0" with all fields at their
            // reset values.
            if (!bIsRecurring)
            {
                calendar.RecurrenceType = "0";
            }
            else
            {
                if (pattern == null)
                {
                    calendar.RecurrenceType = "0";
                    return true;
                }

                switch (pattern.RecurrenceType)
                {
                    case Outlook.OlRecurrenceType.olRecursDaily:
                        {
                            calendar.RecurrenceType = "1";

                            // When DayOfWeekMask is set, Every and Flag keep their reset values of
                            // 0.
                            if (pattern.DayOfWeekMask == Outlook.OlDaysOfWeek.olDaysNone)
                            {
                                calendar.RecurrenceEvery = pattern.Interval;
                                calendar.RecurrenceFlag = 0;
                            }
                        }
                        break;
                    case Outlook.OlRecurrenceType.olRecursMonthly:
                        {
                            calendar.RecurrenceType = "3";
                            calendar.RecurrenceEvery = pattern.Interval;
                        }
                        break;
                    case Outlook.OlRecurrenceType.olRecursMonthNth:
                        {
                            calendar.RecurrenceType = "4";
                            calendar.RecurrenceEvery = pattern.Interval;

                            int iInstance = ConvertRecurrenceInstaceOutlook2Phone(pattern.Instance);
                            int iMask = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);

                            calendar.RecurrenceFlag = iInstance | iMask;
                        }
                        break;
                    case Outlook.OlRecurrenceType.olRecursWeekly:
                        {
                            // A weekly pattern with interval 0 and days set becomes the phone's "1
                            // with flag 1" form, with Every forced to 1. Any other weekly pattern
                            // becomes type "2" with its day mask.
                            if (pattern.Interval == 0 && pattern.DayOfWeekMask != Outlook.OlDaysOfWeek.olDaysNone)
                            {
                                calendar.RecurrenceType = "1";
                                calendar.RecurrenceEvery = 1;
                                calendar.RecurrenceFlag = 1;
                            }
                            else
                            {
                                calendar.RecurrenceType = "2";
                                calendar.RecurrenceEvery = pattern.Interval;
                                calendar.RecurrenceFlag = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                            }
                        }
                        break;
                    case Outlook.OlRecurrenceType.olRecursYearly:
                        {
                            calendar.RecurrenceType = "5";
                            // Months become years by integer division: 12 gives 1 and 24 gives 2,
                            // while 18 truncates to 1.
                            calendar.RecurrenceEvery = pattern.Interval / 12;
                        }
                        break;
                    case Outlook.OlRecurrenceType.olRecursYearNth:
                        {
                            calendar.RecurrenceType = "6";
                            calendar.RecurrenceEvery = pattern.Interval / 12;
                            int iInstant = ConvertRecurrenceInstaceOutlook2Phone(pattern.Instance);
                            int iMask = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);

                            calendar.RecurrenceFlag = iInstant | iMask;
                        }
                        break;
                }

                // RecurrenceStartDate is taken from the pattern, not from the item's start time.
                calendar.RecurrenceStartDate = pattern.PatternStartDate;

                // Only "2" (no end) or "0" (end date) is produced. A count-limited series is
                // stored by its PatternEndDate, not as type "1".
                if (pattern.NoEndDate)
                {
                    calendar.RecurrenceExpireType = "2";
                }
                else
                {
                    calendar.RecurrenceExpireType = "0";
                    calendar.RecurrenceExpireDate = pattern.PatternEndDate;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets one phone bit for each Outlook day bit, one day at a time, so a combined mask such
        /// as Monday plus Friday carries over. An empty mask gives 0.
        /// </summary>
        private static int ConvertRecurrenceFlagOutlook2Phone(Outlook.OlDaysOfWeek enMask)
        {
            int iMask = 0;

            // sunday
            if ((enMask & Outlook.OlDaysOfWeek.olSunday) == Outlook.OlDaysOfWeek.olSunday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneSunday;
            }

            // monday
            if ((enMask & Outlook.OlDaysOfWeek.olMonday) == Outlook.OlDaysOfWeek.olMonday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneMonday;
            }

            // tuesday
            if ((enMask & Outlook.OlDaysOfWeek.olTuesday) == Outlook.OlDaysOfWeek.olTuesday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneTuesday;
            }

            // wednesday
            if ((enMask & Outlook.OlDaysOfWeek.olWednesday) == Outlook.OlDaysOfWeek.olWednesday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneWednesday;
            }

            // thursday
            if ((enMask & Outlook.OlDaysOfWeek.olThursday) == Outlook.OlDaysOfWeek.olThursday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneThursday;
            }

            // friday
            if ((enMask & Outlook.OlDaysOfWeek.olFriday) == Outlook.OlDaysOfWeek.olFriday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneFriday;
            }

            // saturday
            if ((enMask & Outlook.OlDaysOfWeek.olSaturday) == Outlook.OlDaysOfWeek.olSaturday)
            {
                iMask = iMask | (int)PhoneDaysOfWeek.phoneSaturday;
            }

            return iMask;
        }

        /// <summary>
        /// Inverse of ConvertRecurrenceFlagOutlook2Phone. Bits outside the seven day values, such
        /// as the week index bits, are ignored, so a combined flag can be passed straight in.
        /// </summary>
        private static Outlook.OlDaysOfWeek ConvertRecurrenceFlagPhone2Outlook(int iMask)
        {
            Outlook.OlDaysOfWeek enMask = Outlook.OlDaysOfWeek.olDaysNone;

            // sunday
            if ((iMask & (int)PhoneDaysOfWeek.phoneSunday) == (int)PhoneDaysOfWeek.phoneSunday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olSunday;
            }

            // monday
            if ((iMask & (int)PhoneDaysOfWeek.phoneMonday) == (int)PhoneDaysOfWeek.phoneMonday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olMonday;
            }

            // tuesday
            if ((iMask & (int)PhoneDaysOfWeek.phoneTuesday) == (int)PhoneDaysOfWeek.phoneTuesday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olTuesday;
            }

            // wednesday
            if ((iMask & (int)PhoneDaysOfWeek.phoneWednesday) == (int)PhoneDaysOfWeek.phoneWednesday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olWednesday;
            }

            // thursday
            if ((iMask & (int)PhoneDaysOfWeek.phoneThursday) == (int)PhoneDaysOfWeek.phoneThursday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olThursday;
            }

            // friday
            if ((iMask & (int)PhoneDaysOfWeek.phoneFriday) == (int)PhoneDaysOfWeek.phoneFriday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olFriday;
            }

            // saturday
            if ((iMask & (int)PhoneDaysOfWeek.phoneSaturday) == (int)PhoneDaysOfWeek.phoneSaturday)
            {
                enMask = enMask | Outlook.OlDaysOfWeek.olSaturday;
            }

            return enMask;
        }

        /// <summary>
        /// Outlook's instance (1 to 5) becomes a single week bit: phone1EveryWeek shifted left by
        /// instance minus one, so 3 gives phone1EveryWeek &lt;&lt; 2. Instance 1 and any value
        /// outside 2 to 5 give phone1EveryWeek unshifted.
        /// </summary>
        private static int ConvertRecurrenceInstaceOutlook2Phone(int iInstance)
        {
            int iResult = (int)PhoneWeekIndex.phone1EveryWeek;

            if (iInstance > 1 && iInstance <= 5)
            {
                iResult = iResult << (iInstance - 1);
            }

            return iResult;
        }

        /// <summary>
        /// Returns the first week index, 1 to 5, whose bit is set, checking from 1 upward. A flag
        /// with none of these bits gives 0, and the day bits in the same flag do not affect the
        /// result.
        /// </summary>
        private static int ConvertRecurrenceInstacePhone2Outlook(int iFlag)
        {
            int iResult = 0;

            if ((iFlag & (int)PhoneWeekIndex.phone1EveryWeek) == (int)PhoneWeekIndex.phone1EveryWeek)
            {
                iResult = 1;
            }
            else if ((iFlag & (int)PhoneWeekIndex.phone2EveryWeek) == (int)PhoneWeekIndex.phone2EveryWeek)
            {
                iResult = 2;
            }
            else if ((iFlag & (int)PhoneWeekIndex.phone3EveryWeek) == (int)PhoneWeekIndex.phone3EveryWeek)
            {
                iResult = 3;
            }
            else if ((iFlag & (int)PhoneWeekIndex.phone4EveryWeek) == (int)PhoneWeekIndex.phone4EveryWeek)
            {
                iResult = 4;
            }
            else if ((iFlag & (int)PhoneWeekIndex.phone5EveryWeek) == (int)PhoneWeekIndex.phone5EveryWeek)
            {
                iResult = 5;
            }

            return iResult;
        }

        #endregion

        #region File Folder path

        //아웃룩 동기화에서는 각 이메일주소 별로 폴더를 생성하여 동기화를 진행하므로
        //폴더를 이메일별로 구분하기 위해서 사용자의 MS Active Account 정보를
        //폴더 스키마에 맞는 string 으로 변환 시키는 메쏘드
        public static string MakeAccountString2FolderName(string sAccount)
        {
            //Account의 이름을 FolderName으로 변경한다.
            //이때 사용할 수 없는 문자가 있으므로 _ 로 변경한다.
            string sFolderName = String.Empty;
            // Replaces '@', ';', ':', '\' and '*' with '_', so "name@host" becomes "name_host".
            // Other characters pass through unchanged, and a null account throws on the first
            // Replace.
            sFolderName = sAccount.Replace("@", "_");
            sFolderName = sFolderName.Replace(";", "_");
            sFolderName = sFolderName.Replace(":", "_");
            sFolderName = sFolderName.Replace("\\", "_");
            sFolderName = sFolderName.Replace("*", "_");

            return sFolderName;
        }

        #endregion

    }
}
