/*
 * Turns vCalendar 1.0 text files holding memo (VMEMO) or event (VEVENT) blocks into MemoItems and
 * CalendarItems. ReadMemo and ReadCalendar open the file and hand the stream to a parser. The
 * parser first joins continuation lines onto the property before them, then walks the joined
 * properties, creating an item at each BEGIN line and moving to the next item at each END line.
 * Text values go through convertHexCode2 to undo "=XX" byte escapes in the encoding named by
 * CHARSET, dates go through ConvertDt, and recurrence rules go through SBUToRRule or SBUToX_RRule.
 * The static Encoding property is state shared by every instance and static helper, and each new
 * instance resets it to Encoding.Default. The read and count methods catch failures and return
 * what they have instead of throwing.
 */
namespace Kies.Plugin.MDGLib
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Kies.Interface.Util;
    using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
    public class VCalendarUtil
    {
        public enum EncodingType
        {
            None,
            QP,
            BASE64,
        }
        /// <summary>
        /// Used both to read the file text and to decode escaped values whose CHARSET is missing or
        /// unknown. Being static, it is shared by all instances and by the static helpers. It is
        /// null until a caller sets it or an instance is constructed, and a StreamReader built with
        /// a null encoding throws.
        /// </summary>
        public static Encoding Encoding { get; set; }

        /// <summary>
        /// Resets the shared static Encoding to the platform default, so constructing an instance
        /// also changes the encoding seen by every other instance and static call made afterwards.
        /// </summary>
        public VCalendarUtil()
        {
            Encoding = Encoding.Default;
        }

        #region [Memo]
        /// <summary>
        /// Only failures to open the file (missing file, no access) are caught here, leaving an
        /// empty MemoItems. Parse errors are caught inside ParseMemo, which returns whatever memos
        /// it built.
        /// </summary>
        public MemoItems ReadMemo(string path)
        {
            MemoItems items = new MemoItems();
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    items = ParseMemo(fs);
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] Read Memo fail : {0}", e.Message));
            }
            return items;
        }

        /// <summary>
        /// Counts memos without parsing them: every line that equals END:VMEMO after trimming, in
        /// any letter case, adds one, so a file with three memo blocks gives 3. BEGIN lines are not
        /// checked. Any failure is swallowed and the count reached so far is returned, which is 0
        /// when the file cannot be opened.
        /// </summary>
        public int GetMemoCounts(string path)
        {
            int count = 0;
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    TextReader tr = null;
                    // Reads with the shared static Encoding, as the parsers do.
                    tr = new StreamReader(fs, Encoding);
                    string line;
                    while ((line = tr.ReadLine()) != null)
                    {
                        string str = line.Trim();
                        if (str.Equals("END:VMEMO", StringComparison.OrdinalIgnoreCase))
                        {
                            count++;
                        }
                    }
                    tr.Close();
                }
            }
            catch (Exception)
            {
            }
            return count;
        }
        /// <summary>
        /// Works in two passes. The first pass drops the VCALENDAR wrapper and version lines and
        /// rebuilds each logical property from its physical lines. The second pass assigns
        /// properties to memos, storing only DCREATED and DESCRIPTION. Each pass has its own try
        /// block, so lines gathered before a read error are still parsed.
        /// </summary>
        private MemoItems ParseMemo(Stream stream)
        {
            MemoItems systeminfos = new MemoItems();
            TextReader reader = null;
            string strLine;
            List<string> fileLines = new List<string>();
            reader = new StreamReader(stream, Encoding);
            try
            {
                while ((strLine = reader.ReadLine()) != null)
                {
                    // The wrapper lines are matched exactly, without trimming. An indented
                    // BEGIN:VCALENDAR is therefore kept as an ordinary property and later ignored,
                    // because BEGIN is not a stored name.
                    if (!strLine.Equals("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase)
                      && !strLine.Equals("END:VCALENDAR", StringComparison.OrdinalIgnoreCase)
                      && !strLine.Equals("VERSION:1.0", StringComparison.OrdinalIgnoreCase))
                    {
                        // A physical line with no colon cannot start a property, so it is taken as
                        // the continuation of the previous property line.
                        int strPos = strLine.IndexOf(':');
                        if (strPos < 0)
                        {
                            // A colon-less line that appears before any property has nothing to
                            // join and is dropped.
                            var listCount = fileLines.Count - 1;
                            if (listCount >= 0)
                            {
                                // A trailing '=' on the previous line marks a quoted-printable
                                // soft line break, so it is removed before joining.
                                if(fileLines[listCount].EndsWith("="))
                                {
                                    fileLines[listCount] = fileLines[listCount].Substring(0, fileLines[listCount].Length - 1);
                                }
                                // A continuation that begins with "==" loses one '='. For example,
                                // "DESCRIPTION:A=" followed by "==41" becomes "DESCRIPTION:A" plus
                                // "=41", giving "DESCRIPTION:A=41". A next line "=42" is appended
                                // whole, giving "DESCRIPTION:A=42".
                                fileLines[listCount] += (strLine.Length > 2 && strLine.StartsWith("==")) ? strLine.Substring(1) : strLine;
                            }
                        }
                        else
                        {
                            fileLines.Add(strLine);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] Parse Memo Read fail : {0}", e.Message));
            }
            // index is the position in systeminfos.Items of the memo receiving properties, and it
            // moves on only at END:VMEMO. Properties outside a BEGIN/END pair find no item at
            // index and are skipped by the count check below.
            int index = 0;
            try
            {
                foreach (string line in fileLines)
                {
                    string strBuf = line.Trim();
                    // Lines are trimmed before the BEGIN and END tests, so indented markers still
                    // count.
                    if (strBuf.Equals("BEGIN:VMEMO", StringComparison.OrdinalIgnoreCase))
                    {
                        MemoItem memo = new MemoItem();
                        systeminfos.Items.Add(memo);
                    }
                    else if (strBuf.Equals("END:VMEMO", StringComparison.OrdinalIgnoreCase))
                    {
                        // An END without a matching BEGIN still advances index. After that, index
                        // runs ahead of the item list and every later property is skipped by the
                        // count check.
                        index++;                        
                    }
                    else
                    {                        
                        List<string> arr = line.Split(new char[] { ':' }, 2).ToList();
                        string title = "";
                        string detail = "";
                        string strencoding = "";
                        // Only the first colon separates the name from the value, so a memo
                        // property whose value contains ':' keeps the whole value.
                        if (arr.Count == 2)
                        {
                            detail = arr[1];
                            if (!string.IsNullOrEmpty(arr[0]))
                            {
                                // Parameters follow the name after ';'. For
                                // "DESCRIPTION;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE" the name
                                // is DESCRIPTION and strencoding becomes UTF-8. Other parameters,
                                // and pieces without exactly one '=', are ignored; if CHARSET
                                // appears twice, the last one wins.
                                List<string> ps = arr[0].Split(';').ToList();
                                if (ps.Count == 1)
                                {
                                    title = arr[0];
                                }
                                else
                                {
                                    title = ps[0];
                                    foreach (string prms in ps)
                                    {
                                        List<string> prm = prms.Split('=').ToList();
                                        if (prm.Count == 2)
                                        {
                                            if (prm[0].ToUpper(CultureInfo.InvariantCulture) == "CHARSET")
                                            {
                                                strencoding = prm[1];
                                            }
                                        }
                                    }
                                }
                            }
                            // A property only applies when an item exists at index, which needs a
                            // BEGIN:VMEMO before it with no extra END in between.
                            if (systeminfos.Items.Count > index)
                            {
                                // Names are compared upper-cased with the invariant culture, so
                                // "dcreated" and "DCreated" match too.
                                if (title.ToUpper(CultureInfo.InvariantCulture) == "DCREATED")
                                {
                                    // The creation date is stored as text via DateTime.ToString(),
                                    // so its format follows the current culture. A value ConvertDt
                                    // cannot parse becomes the current time.
                                    systeminfos.Items[index].CreateDate = ConvertDt(detail).ToString();
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "DESCRIPTION")
                                {
                                    // Decoded with the encoding named by CHARSET, or with the
                                    // shared Encoding when CHARSET is absent or names no known
                                    // encoding. A value with no '=' is stored as read.
                                    string value = convertHexCode2(detail, GetSpecificEncoding(strencoding));
                                    systeminfos.Items[index].Content = value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] Parse Memo fail : {0}", e.Message));
            }
            // Closing the reader also closes the stream that ReadMemo's using block disposes
            // afterwards; Dispose may be called more than once on a stream.
            reader.Close();
            return systeminfos;
        }
        #endregion        
        #region [Calendar]
        /// <summary>
        /// As with ReadMemo, only open failures are caught here, and they yield an empty
        /// CalendarItems.
        /// </summary>
        public CalendarItems ReadCalendar(string path)
        {
            CalendarItems items = new CalendarItems();
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    items = ParseCalendar(fs);
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] Read Calendar fail : {0}", e.Message));
            }
            return items;
        }

        /// <summary>
        /// Counts lines that equal END:VEVENT after trimming, in any letter case, and logs any
        /// failure before returning the count so far. ParseCalendar instead tests the untrimmed
        /// property with StartsWith, so an indented END:VEVENT counts here but is not treated as a
        /// marker there.
        /// </summary>
        public int GetCalendarCounts(string path)
        {
            int count = 0;
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    TextReader tr = null;
                    tr = new StreamReader(fs, Encoding);
                    string line;
                    while ((line = tr.ReadLine()) != null)
                    {
                        string str = line.Trim();
                        if (str.Equals("END:VEVENT", StringComparison.OrdinalIgnoreCase))
                        {
                            count++;
                        }
                    }
                    tr.Close();
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] GetCalendar Count fail : {0}", e.Message));
            }
            return count;
        }
        /// <summary>
        /// Uses the same two passes as ParseMemo, but one try block covers both. An exception
        /// anywhere stops parsing and returns the events built so far. The second pass also tracks
        /// a per-event time-zone offset from X-TZ, which is applied to the event's dates when its
        /// END:VEVENT is reached.
        /// </summary>
        private CalendarItems ParseCalendar(Stream stream)
        {
            CalendarItems cal = new CalendarItems();
            TextReader reader = null;
            try
            {
                string strPacket;
                List<string> msgs = new List<string>();
                reader = new StreamReader(stream, Encoding);

                while ((strPacket = reader.ReadLine()) != null)
                {
                    if (!strPacket.Equals("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase)
                      && !strPacket.Equals("END:VCALENDAR", StringComparison.OrdinalIgnoreCase)
                      && !strPacket.Equals("VERSION:1.0", StringComparison.OrdinalIgnoreCase))
                    {
                        // Continuation lines are joined as in ParseMemo: the previous line loses a
                        // trailing '=', and a new line starting with "==" loses one '='.
                        int strPos = strPacket.IndexOf(':');
                        if (strPos < 0)
                        {
                            var msgCount = msgs.Count - 1;
                            if (msgCount >= 0)
                            {
                                if (msgs[msgCount].EndsWith("="))
                                {
                                    msgs[msgCount] = msgs[msgCount].Substring(0, msgs[msgCount].Length - 1);
                                }
                                msgs[msgCount] += (strPacket.Length > 2 && strPacket.StartsWith("==")) ? strPacket.Substring(1) : strPacket;
                            }
                        }
                        else
                        {
                            msgs.Add(strPacket);
                        }
                    }
                }
                // index is the current event's position in cal.Items and advances at each
                // END:VEVENT. isBegin records that the current event carried a three-part X-TZ
                // line.
                int index = 0;
                bool isBegin = false;
                // Offset in minutes, applied at END. It carries over between events; only isBegin
                // is cleared at END, and the shift happens only for events where isBegin was set.
                double dTimeOffset = 0;
                foreach (string msg in msgs)
                {
                    // Markers are tested with StartsWith on the untrimmed property, so a line that
                    // starts with BEGIN:VEVENT followed by more text still starts a new event.
                    if (msg.StartsWith("BEGIN:VEVENT", StringComparison.OrdinalIgnoreCase))
                    {
                        CalendarItem calendar = new CalendarItem();
                        cal.Items.Add(calendar);
                    }
                    else if (msg.StartsWith("END:VEVENT", StringComparison.OrdinalIgnoreCase))
                    {
                        // The shift is applied once, at END, so X-TZ may appear anywhere in the
                        // event, before or after DTSTART and the other dates. Events marked
                        // X-ALLDAY:1 keep their dates unshifted. For example, an offset of 540
                        // moves a 16:00 start to 01:00 the next day.
                        if(isBegin)
                        {
                            if(!cal.Items[index].IsAllDay)
                            {
                                cal.Items[index].StartTime = cal.Items[index].StartTime.AddMinutes(dTimeOffset);
                                cal.Items[index].EndTime = cal.Items[index].EndTime.AddMinutes(dTimeOffset);
                                cal.Items[index].AlarmTargetDate = cal.Items[index].AlarmTargetDate.AddMinutes(dTimeOffset);
                                cal.Items[index].RecurrenceExpireDate = cal.Items[index].RecurrenceExpireDate.AddMinutes(dTimeOffset);
                                cal.Items[index].RecurrenceStartDate = cal.Items[index].RecurrenceStartDate.AddMinutes(dTimeOffset);
                                cal.Items[index].RecurrenceEveryDate = cal.Items[index].RecurrenceEveryDate.AddMinutes(dTimeOffset);
                            }
                            isBegin = false;
                        }
                        // Advances even when no item was created for this event. After an END
                        // without BEGIN, later properties are skipped by the count check.
                        index++;
                    }
                    else
                    {
                        List<string> msgParam = msg.Split(':').ToList();
                        string title = "";
                        string detail = "";
                        string strencoding = "";
                        // The value is everything after the first ':', and X-TZ relies on the
                        // third piece of the split.
                        if (msgParam.Count >= 2)
                        {
                            // For "DTSTART:20071130T160000" the detail is "20071130T160000"; for
                            // "X-TZ:+09:00" it is "+09:00".
                            detail = msg.Substring(msg.IndexOf(':') + 1);
                            if (!string.IsNullOrEmpty(msgParam[0]))
                            {
                                // Parameters are read as for memos: the name comes before the
                                // first ';', and CHARSET= gives the value's encoding.
                                List<string> ps = msgParam[0].Split(';').ToList();
                                if (ps.Count == 1)
                                {
                                    title = msgParam[0];
                                }
                                else
                                {
                                    title = ps[0];
                                    foreach (string prms in ps)
                                    {
                                        List<string> prm = prms.Split('=').ToList();
                                        if (prm.Count == 2)
                                        {
                                            if (prm[0].ToUpper(CultureInfo.InvariantCulture) == "CHARSET")
                                            {
                                                strencoding = prm[1];
                                            }
                                        }
                                    }
                                }
                            }
                            if (cal.Items.Count > index)
                            {
                                if (title.ToUpper(CultureInfo.InvariantCulture) == "SUMMARY")
                                {
                                    string value = convertHexCode2(detail, GetSpecificEncoding(strencoding));
                                    cal.Items[index].Subject = value;
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "DESCRIPTION")
                                {
                                    string value = convertHexCode2(detail, GetSpecificEncoding(strencoding));
                                    cal.Items[index].Detail = value;
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "LOCATION")
                                {
                                    string value = convertHexCode2(detail, GetSpecificEncoding(strencoding));
                                    cal.Items[index].Location = value;
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "DTSTART")
                                {
                                    // AALARM and RRULE read StartTime when their own line is
                                    // handled. They see this value only if DTSTART came earlier in
                                    // the event; otherwise they use whatever StartTime held.
                                    DateTime date = ConvertDt(detail);
                                    cal.Items[index].StartTime = date;
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "DTEND")
                                {
                                    DateTime date = ConvertDt(detail);
                                    cal.Items[index].EndTime = date;
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "AALARM")
                                {
                                    // Each non-empty ';'-separated piece goes through ConvertDt
                                    // and becomes AlarmTargetDate. Its distance before StartTime,
                                    // in whole minutes, fills the next of five slots. For example,
                                    // DTSTART 20071130T160000 with AALARM 20071130T153000 gives
                                    // AlarmMinutes 30. Pieces ConvertDt cannot parse become the
                                    // current time.
                                    List<string> aAlarmarr = detail.Split(';').ToList();
                                    if (aAlarmarr.Count > 0)
                                    {
                                        int nAlarmCount = 0;
                                        if(aAlarmarr != null)
                                        {
                                            foreach (string str in aAlarmarr)
                                            {
                                                if(!string.IsNullOrEmpty(str))
                                                {
                                                    cal.Items[index].AlarmTargetDate = ConvertDt(str);
                                                    // An alarm after the start gives a negative span.
                                                    // The cast to int truncates toward zero, so 90.5
                                                    // minutes becomes 90.
                                                    TimeSpan ts = cal.Items[index].StartTime.Subtract(cal.Items[index].AlarmTargetDate);
                                                    // Slots fill in order: AlarmMinutes first, then
                                                    // AlarmValue_1 to AlarmValue_4. Pieces beyond the
                                                    // fifth still overwrite AlarmTargetDate but fill no
                                                    // slot.
                                                    if (nAlarmCount == 0)
                                                    {
                                                        cal.Items[index].AlarmMinutes = (int)ts.TotalMinutes;
                                                        cal.Items[index].AlarmType = "Minute";
                                                        nAlarmCount++;
                                                    }
                                                    else if (nAlarmCount == 1)
                                                    {
                                                        cal.Items[index].AlarmValue_1 = (int)ts.TotalMinutes;
                                                        cal.Items[index].AlarmType_1 = "Minute";
                                                        nAlarmCount++;
                                                    }
                                                    else if (nAlarmCount == 2)
                                                    {
                                                        cal.Items[index].AlarmValue_2 = (int)ts.TotalMinutes;
                                                        cal.Items[index].AlarmType_2 = "Minute";
                                                        nAlarmCount++;
                                                    }
                                                    else if (nAlarmCount == 3)
                                                    {
                                                        cal.Items[index].AlarmValue_3 = (int)ts.TotalMinutes;
                                                        cal.Items[index].AlarmType_3 = "Minute";
                                                        nAlarmCount++;
                                                    }
                                                    else if (nAlarmCount == 4)
                                                    {
                                                        cal.Items[index].AlarmValue_4 = (int)ts.TotalMinutes;
                                                        cal.Items[index].AlarmType_4 = "Minute";
                                                        nAlarmCount++;
                                                    }
                                                }
                                                
                                            }
                                            // AlarmCount is the number of slots filled, from 0 to
                                            // 5; an AALARM whose pieces are all empty sets it to
                                            // 0. A second AALARM line starts again at the first
                                            // slot.
                                            cal.Items[index].AlarmCount = nAlarmCount;
                                        }
                                    }
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "RRULE")
                                {
                                    string type = "";
                                    string expiretype = "";
                                    int every = 0;
                                    int flag = 0;
                                    int expirevalue = 0;
                                    DateTime expiredate = new DateTime();
                                    // The recurrence start is StartTime as it stands when the
                                    // RRULE line is read, so it reflects DTSTART only if DTSTART
                                    // came earlier. It is shifted with the other dates at END.
                                    DateTime startdate = cal.Items[index].StartTime;
                                    // The fields start empty, zero or default, and keep those
                                    // values for any part SBUToRRule does not fill. SBUToRRule
                                    // logs its own errors, so a malformed rule stores partial
                                    // values rather than ending the parse.
                                    SBUToRRule(detail, ref type, ref every, ref flag, ref expiretype, ref expirevalue, ref expiredate);

                                    cal.Items[index].RecurrenceType = type;
                                    cal.Items[index].RecurrenceEvery = every;
                                    cal.Items[index].RecurrenceFlag = flag;
                                    cal.Items[index].RecurrenceExpireType = expiretype;
                                    cal.Items[index].RecurrenceExpireValue = expirevalue;
                                    cal.Items[index].RecurrenceExpireDate = expiredate;
                                    cal.Items[index].RecurrenceStartDate = startdate;
                                    // Type "5" is what SBUToRRule assigns to rules starting with
                                    // "YD"; for it, RecurrenceEveryDate is also set to the start
                                    // time.
                                    if (cal.Items[index].RecurrenceType.Equals("5"))
                                    {
                                        cal.Items[index].RecurrenceEveryDate = cal.Items[index].StartTime;
                                    }
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-RRULE")
                                {
                                    string type = "";
                                    string expiretype = "";
                                    int every = 0;
                                    int flag = 0;
                                    int expirevalue = 0;
                                    DateTime expiredate = new DateTime();
                                    // Filled as for RRULE, but SBUToX_RRule throws on a
                                    // non-numeric COUNT, and that exception ends the whole
                                    // calendar parse through the outer catch.
                                    DateTime startdate = cal.Items[index].StartTime;
                                    SBUToX_RRule(detail, ref type, ref every, ref flag, ref expiretype, ref expirevalue, ref expiredate);
                                    // An interval that is missing, zero, negative or unparsable
                                    // (TryParse writes 0 on failure) becomes 1.
                                    if(every <= 0)
                                    {
                                        every = 1;
                                    }
                                    cal.Items[index].RecurrenceType = type;
                                    cal.Items[index].RecurrenceEvery = every;
                                    cal.Items[index].RecurrenceFlag = flag;
                                    cal.Items[index].RecurrenceExpireType = expiretype;
                                    cal.Items[index].RecurrenceExpireValue = expirevalue;
                                    cal.Items[index].RecurrenceExpireDate = expiredate;
                                    cal.Items[index].RecurrenceStartDate = startdate;
                                    if (cal.Items[index].RecurrenceType.Equals("5"))
                                    {
                                        cal.Items[index].RecurrenceEveryDate = startdate;
                                    }
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-CALENDAR")
                                {

                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-TZID")
                                {
                                    
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-TZ")
                                {
                                    // X-TZ is used only in the form with exactly two colons, as in
                                    // "X-TZ:+09:00", which splits into "X-TZ", "+09" and "00". A
                                    // form such as "X-TZ:+0900" is left alone, and the event gets
                                    // no shift.
                                    if (msgParam.Count == 3)
                                    {
                                        double temp1 = 0;
                                        double temp2 = 0;
                                        bool btemp1 = double.TryParse(msgParam[1], out temp1);
                                        bool btemp2 = double.TryParse(msgParam[2], out temp2);
                                        if (btemp1 && btemp2)
                                        {
                                            // The hour is taken without its sign so the minutes
                                            // add to its size; the sign is restored next. "+09:00"
                                            // gives 540, and "-05:30" gives 5*60+30 = 330 and then
                                            // -330, whereas adding 30 to -5*60 would give -270.
                                            dTimeOffset = Math.Abs(temp1) * 60 + temp2;
                                        }
                                        // The sign is read from the text rather than from the
                                        // parsed number, because "-00" parses to zero. "-00:30"
                                        // thus gives -30.
                                        if (msgParam[1].StartsWith("-"))
                                        {
                                            dTimeOffset *= -1;
                                        }
                                        // Set whenever the line has the three-part form, so the
                                        // shift at END uses dTimeOffset as it stands at that
                                        // point.
                                        isBegin = true;
                                    }
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-DAYLIGHT")
                                {

                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-ALLDAY")
                                {
                                    // Only the exact value "1" marks an all-day event; "TRUE" or "
                                    // 1" leave IsAllDay false. All-day events skip the time-zone
                                    // shift at END.
                                    cal.Items[index].IsAllDay = detail == "1" ? true : false;
                                }
                                else if (title.ToUpper(CultureInfo.InvariantCulture) == "X-EXCEPTIONTYPE")
                                {

                                }
                            }
                        }
                    }
                }
                // Reached only when nothing threw. After an exception the reader stays open, and
                // the stream is closed when ReadCalendar's using block disposes it.
                reader.Close();
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] Parse Calendar fail : {0}", e.Message));
            }
            return cal;
        }

        /// <summary>
        /// Maps the occurrence numbers "1" to "5" of "n+" tokens in SBUToRRule to bits 0x80 through
        /// 0x800. These sit above the seven weekday bits of GetRecurrenceWeekFlag, so both can
        /// share one flag value. Anything else gives 0, so OR-ing it in changes nothing.
        /// </summary>
        private static int GetRecurrenceMonthFlag(string str)
        {
            int val = 0;
            if (str == "1") val = 0x80;
            else if (str == "2") val = 0x100;
            else if (str == "3") val = 0x200;
            else if (str == "4") val = 0x400;
            else if (str == "5") val = 0x800;

            return val;
        }
        /// <summary>
        /// Maps the two-letter day codes SU to SA to the single bits 0x01 to 0x40. Unknown text
        /// gives -1 rather than 0, and callers test for -1 before OR-ing, because -1 has every bit
        /// set and would turn on all flags.
        /// </summary>
        private static int GetRecurrenceWeekFlag(string str)
        {
            int val = 0;
            if (str == "SU") val = 0x01;
            else if (str == "MO") val = 0x02;
            else if (str == "TU") val = 0x04;
            else if (str == "WE") val = 0x08;
            else if (str == "TH") val = 0x10;
            else if (str == "FR") val = 0x20;
            else if (str == "SA") val = 0x40;
            else val = -1;

            return val;
        }

        /// <summary>
        /// Parses a vCalendar 1.0 RRULE value such as "W1 MO WE #10" from space-separated tokens:
        /// first a frequency prefix with its interval, then day or occurrence tokens, then an end
        /// given as "#count" or a date. The prefixes map D to "1", W to "2", MD to "3", MP to "4",
        /// YD to "5" and YM to "6". The example gives type "2", every 1, flag 0x02|0x08 = 0x0A,
        /// expireValue 10 and expireType "1". Ref arguments the rule does not touch keep the
        /// caller's values, and an error is logged and stops parsing at the failing token.
        /// </summary>
        public static void SBUToRRule(string value, ref string type, ref int every, ref int flag, ref string expireType, ref int expireValue, ref DateTime expireDate)
        {
            bool bCheck = false;

            List<string> upperlist = value.Split(' ').ToList();
            try
            {
                foreach (string str in upperlist)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        int startPos = 0;
                        int endPos = str.Length;
                        // bCheck marks that the first non-empty token, the frequency, has been
                        // read; every later token is an argument.
                        if (bCheck == false)
                        {
                            if (str.StartsWith("D"))
                            {
                                type = "1";
                                startPos = 1;
                            }
                            else if (str.StartsWith("W"))
                            {
                                type = "2";
                                startPos = 1;
                            }
                            else if (str.StartsWith("MD"))
                            {
                                type = "3";
                                startPos = 2;
                            }
                            else if (str.StartsWith("MP"))
                            {
                                type = "4";
                                startPos = 2;
                            }
                            else if (str.StartsWith("YD"))
                            {
                                type = "5";
                                startPos = 2;
                            }
                            else if (str.StartsWith("YM"))
                            {
                                type = "6";
                                startPos = 2;
                            }
                            // A first token with none of the listed prefixes leaves startPos at 0.
                            // int.Parse then sees the whole token and throws, so type stays
                            // unchanged and the error is logged.
                            bCheck = true;
                            // The rest of the token is the interval; for example, "MP2" gives
                            // every 2.
                            string strtype = str.Substring(startPos, endPos - startPos);
                            every = int.Parse(strtype);
                        }
                        else
                        {
                            // For monthly-by-position rules, "n+" tokens set the bit for
                            // occurrence n, "1-" sets the same 0x800 bit as "5+", and day codes
                            // set weekday bits. For "MP1 2+ TU" the flag is 0x100|0x04 = 0x104.
                            if(type == "4")
                            {
                                if (str.EndsWith("+"))
                                {
                                    endPos--;
                                    string strtype = (str.Substring(startPos, endPos - startPos));
                                    flag |= GetRecurrenceMonthFlag(strtype);
                                }
                                else if (str.EndsWith("-"))
                                {
                                    endPos--;
                                    string strtype = (str.Substring(startPos, endPos - startPos));
                                    if (strtype == "1")
                                    {
                                        flag |= 0x800;
                                    }
                                }
                                else
                                {
                                    int nRecurrenceWeekFlag = GetRecurrenceWeekFlag(str);
                                    if (nRecurrenceWeekFlag != -1)
                                    {
                                        flag |= nRecurrenceWeekFlag;
                                    }
                                }
                            }
                            else if(type == "2")
                            {
                                // In weekly rules a trailing '$' is dropped before the day lookup,
                                // so "MO$" counts as Monday.
                                if (str.EndsWith("$"))
                                {
                                    endPos--;
                                }
                                int nRecurrenceWeekFlag = GetRecurrenceWeekFlag(str.Substring(startPos, endPos - startPos));
                                if (nRecurrenceWeekFlag != -1)
                                {
                                    flag |= nRecurrenceWeekFlag;
                                }
                            }
                            // "#n" gives the number of occurrences: "#0" is stored as expiry type
                            // "2" and any other count as type "1". This test runs for every rule
                            // type. A '#' token also goes through the day lookups above, where it
                            // matches nothing.
                            if (str.StartsWith("#"))
                            {
                                startPos = 1;
                                expireValue = int.Parse(str.Substring(startPos, endPos - startPos));
                                if (expireValue == 0)
                                {
                                    expireType = "2";
                                }
                                else
                                {
                                    expireType = "1";
                                }
                            }
                            // A token of 14 to 16 characters is taken as the end date and sets
                            // expiry type "0". Examples are "20071231T235959" (15) and
                            // "20071231T235959Z" (16), which ConvertDt turns from UTC into local
                            // time.
                            if (str.Length >= 14 && str.Length <= 16)
                            {
                                expireType = "0";
                                expireDate = ConvertDt(str);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(string.Format("[MDG] SBUToRRule fail : {0}", e.Message));
            }
        }
        /// <summary>
        /// Parses an iCalendar-style rule such as "FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,WE;COUNT=5" into
        /// the same fields as SBUToRRule. That example gives type "2", every 2, flag 0x0A,
        /// expireType "1" and expireValue 5. Parameter names are case-insensitive, but FREQ values
        /// must be upper case; an unrecognised frequency leaves type unchanged.
        /// </summary>
        public static void SBUToX_RRule(string value, ref string type, ref int every, ref int flag, ref string expireType, ref int expireValue, ref DateTime expireDate)
        {
            string strfreq = "";
            string strinterval = "";
            string strByDay = "";
            string strByMonth = "";
            string strCount = "";

            List<string> paramList = value.Split(';').ToList();
            foreach (string st in paramList)
            {
                // Each part must contain exactly one '='. Parts without it, or with more, are
                // skipped, and a repeated name keeps its last value.
                List<string> attrs = st.Split('=').ToList();
                if (attrs.Count == 2)
                {
                    if (!string.IsNullOrEmpty(attrs[0]))
                    {
                        if (attrs[0].ToUpper(CultureInfo.InvariantCulture) == "FREQ")
                        {
                            strfreq = attrs[1];
                        }
                        else if (attrs[0].ToUpper(CultureInfo.InvariantCulture) == "INTERVAL")
                        {
                            strinterval = attrs[1];
                        }
                        else if (attrs[0].ToUpper(CultureInfo.InvariantCulture) == "UNTIL")
                        {
                            // strByMonth holds the UNTIL date, which the expiry step below reads.
                            strByMonth = attrs[1];
                        }
                        else if (attrs[0].ToUpper(CultureInfo.InvariantCulture) == "BYDAY")
                        {
                            strByDay = attrs[1];
                        }
                        else if (attrs[0].ToUpper(CultureInfo.InvariantCulture) == "COUNT")
                        {
                            strCount = attrs[1];
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(strfreq))
            {
                if (strfreq == "YEARLY")
                {
                    type = "6";
                }
                else if (strfreq == "DAILY")
                {
                    type = "1";
                }
                else if (strfreq == "WEEKLY")
                {
                    type = "2";
                    // BYDAY entries must be bare day codes; an entry with a number in front, such
                    // as "1MO", matches no day and adds nothing. Without BYDAY, the split yields
                    // one empty entry and flag is unchanged.
                    foreach (string day in strByDay.Split(','))
                    {
                        int nRecurrenceWeekFlag = GetRecurrenceWeekFlag(day);
                        if (nRecurrenceWeekFlag != -1)
                        {
                            flag |= nRecurrenceWeekFlag;
                        }
                    }
                }
                else if (strfreq == "MONTHLY")
                {
                    type = "3";
                }
            }
            if (!string.IsNullOrEmpty(strinterval))
            {
                // A value that fails to parse sets every to 0, because TryParse writes 0 to its
                // out argument; ParseCalendar then raises it to 1.
                int.TryParse(strinterval, out every);
            }
            // UNTIL takes precedence over COUNT. A date sets expiry type "0"; otherwise a count
            // sets type "1"; neither gives type "2".
            if (!string.IsNullOrEmpty(strByMonth))
            {
                expireType = "0";
                expireDate = ConvertDt(strByMonth);
            }
            else if (!string.IsNullOrEmpty(strCount))
            {
                expireType = "1";
                // int.Parse throws on a non-numeric COUNT. Nothing here catches it, so the
                // exception reaches the caller.
                expireValue = int.Parse(strCount);
            }
            else
            {
                expireType = "2";
            }            
        }

        /// <summary>
        /// Parses dates of the form yyyyMMdd with an optional THHmm time: "20071130" gives midnight
        /// and "20071130T160000" gives 16:00 local. Seconds are never read and are always 0. A
        /// trailing Z marks the value as UTC, which is converted to local time. Text that cannot be
        /// parsed, including an invalid calendar date, returns DateTime.Now instead of throwing.
        /// </summary>
        public static DateTime ConvertDt(string strDay)
        {
            int year = 0;
            int month = 0;
            int day = 0;            
            int hour = 0;
            int min = 0;
            int sec = 0;

            List<string> timearr = new List<string>();
            List<string> dayarr = new List<string>();
            //20071130T160000Z
            //20071130T160000
            try
            {
                timearr = strDay.Split('Z').ToList();
                // Split always returns at least one element, so this check always passes. The UTC
                // conversion below applies only when the value ends in 'Z'.
                if (timearr.Count > 0)
                {
                    // Without a 'T' the split yields one piece, so only the date is read and the
                    // time stays 00:00.
                    dayarr = timearr[0].Split('T').ToList();
                    if (dayarr.Count > 0)
                    {
                        // Fixed positions give characters 0 to 3 as the year, 4 to 5 as the month
                        // and 6 to 7 as the day. A shorter date part throws and yields
                        // DateTime.Now.
                        year = int.Parse(dayarr[0].Substring(0, 4));
                        month = int.Parse(dayarr[0].Substring(4, 2));
                        day = int.Parse(dayarr[0].Substring(6, 2));
                    }
                    if (dayarr.Count == 2)
                    {
                        // Only hour and minute are read. A time part shorter than four characters
                        // throws and yields DateTime.Now.
                        hour = int.Parse(dayarr[1].Substring(0, 2));
                        min = int.Parse(dayarr[1].Substring(2, 2));
                        sec = 0;
                    }
                }
                // An hour of 24 or more becomes 23:59, so "20071130T240000" gives 30 November at
                // 23:59 instead of failing in the DateTime constructor.
                if (hour >= 24)
                {
                    hour = 23;
                    min = 59;
                    sec = 0;
                }
                DateTime dt = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Local);
                if (timearr.Count > 1)
                {
                    // Convert UTC to Local
                    dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToLocalTime();
                }
                return dt;
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Decodes with the shared static Encoding; the two-argument form takes the CHARSET
        /// encoding instead.
        /// </summary>
        public static string convertHexCode2(string src)
        {
            return convertHexCode2(src, Encoding);
        }
        /// <summary>
        /// Text without any '=' cannot hold an escape and is returned unchanged, skipping the scan.
        /// A null src throws on the Contains call.
        /// </summary>
        public static string convertHexCode2(string src, Encoding encode)
        {
            if (src.Contains("=") == false)
                return src;
            return HexString2Bytes2(src, encode);
        }

        /// <summary>
        /// Decodes quoted-printable style text. Each "=XX" with two hex digits adds one byte to a
        /// pending buffer, and each plain character first flushes the pending bytes through encode
        /// and is then appended as itself. Collecting bytes before decoding lets a character
        /// written as several "=XX" escapes, as multi-byte UTF-8 characters are, decode as a whole.
        /// For example, "=41=42c" in ASCII yields "AB" followed by "c".
        /// </summary>
        public static string HexString2Bytes2(string hexString, Encoding encode)
        {
            var byteLen = hexString.Length;
            // The byte buffer is as long as the whole input, more than the escapes can fill.
            // GetString also decodes the unused zero bytes, so the resulting NUL characters are
            // removed from convert_string.
            var byteArray = new byte[byteLen];

            var byteArrayCurrentItem = -1;
            var hexStringCurrentItem = 0;
            int number;
            string buffer = string.Empty;
            var convert_string = string.Empty;
            bool isHEX = false;
            var isAlpha = false;
            // The loop index only bounds the number of passes. hexStringCurrentItem is the real
            // read position: it moves by 1 for a plain character, by 3 for an escape, and by 2 net
            // in the letter case below.
            for (var ii = 0; ii < byteLen; ii++)
            {
                isHEX = false;
                isAlpha = false;

                byteArrayCurrentItem++;

                // When the read position reaches the end, the pending bytes are flushed. Input
                // ending in a plain character has nothing pending, because that character already
                // flushed.
                if (hexStringCurrentItem >= byteLen)
                {
                    convert_string += encode.GetString(byteArray);
                    convert_string = convert_string.Replace("\0", null);
                    break;
                }

                if (hexString[hexStringCurrentItem] == '=')
                {
                    try // trap the yukky HEX conversions
                    {
                        // These are the two characters after '='. If fewer than two remain,
                        // Substring throws and the catch below ends the loop.
                        buffer = hexString.Substring(hexStringCurrentItem + 1, 2);
                        hexStringCurrentItem += 3;

                        isHEX = Int32.TryParse(buffer,
                                NumberStyles.HexNumber, null, out number);
                        // A first character from G to Z means the pair is not hex. If the second
                        // character is also in G to Z, both are appended as text. Otherwise only
                        // the first letter is appended and reading resumes at the second
                        // character. In both cases the '=' itself is not output.
                        if (buffer[0] >= 'G' && buffer[0] <= 'Z')
                        {
                            if (buffer[1] >= 'G' && buffer[1] <= 'Z')
                            {
                                isHEX = false;
                            }
                            else
                            {
                                isHEX = true;
                                isAlpha = true;
                            }
                        }
                        // NumberStyles.HexNumber accepts lower-case digits, so "=4a" also becomes
                        // a byte.
                        if (isHEX == true)
                        {
                            if (isAlpha == false)
                                byteArray[byteArrayCurrentItem] =
                                    (byte)int.Parse(buffer,
                                        NumberStyles.HexNumber);
                            else
                            {
                                convert_string += encode.GetString(byteArray) + buffer[0];
                                hexStringCurrentItem -= 1;
                                byteArray = new byte[byteLen];
                                byteArrayCurrentItem = -1;
                            }
                        }
                        else
                        {
                            // Any other non-hex pair, such as "=zz" or "=4G", flushes the pending
                            // bytes and appends the two characters as text, dropping the '='.
                            byteArrayCurrentItem = -1;
                            convert_string += encode.GetString(byteArray) + buffer;
                            convert_string = convert_string.Replace("\0", null);
                            byteArray = new byte[byteLen];
                        }

                    }
                    catch (Exception e)
                    {
                        // Stops decoding; the text already in convert_string is returned as it
                        // stands.
                        byteArrayCurrentItem--;
                        Trace.WriteLine(e.Message);
                        break;
                    }
                }
                else
                {
                    // A plain character flushes pending bytes first, so the output keeps the input
                    // order: "=41x=42" gives "A", "x", then "B".
                    convert_string += encode.GetString(byteArray) + hexString[hexStringCurrentItem];
                    convert_string = convert_string.Replace("\0", null);
                    byteArray = new byte[byteLen];
                    byteArrayCurrentItem = -1;
                    hexStringCurrentItem += 1;
                }
            }
            return convert_string;
        }

        /// <summary>
        /// Removes every '=' and ';' and decodes the remaining characters as hex pairs through
        /// HexString2Bytes with the shared Encoding. Under a UTF-8 shared Encoding, "=41=42"
        /// becomes "4142" and then "AB". A null or empty result gives an empty string.
        /// </summary>
        private string convertHexCode(string src)
        {
            if (src.Contains("=") == false)
                return src;

            string convert_string = string.Empty;
            string decoded = src.Replace("=", null).Replace(";", null);
            decoded = HexString2Bytes(decoded);

            try
            {
                if (decoded != null && decoded.Length > 0)
                {
                    convert_string = decoded;
                }
                else
                {
                    convert_string = string.Empty;
                }
            }
            catch
            {
                convert_string = string.Empty;
            }
            return convert_string;

        }

        /// <summary>
        /// Reads the input two characters at a time as hex byte values, decoding pending bytes with
        /// the shared Encoding whenever a pair is treated as text. Whether a pair counts as hex
        /// depends on that encoding: two decimal digits are a byte only under UTF-8, while under
        /// other encodings a digit followed by A to F emits just the digit and moves on by one
        /// character. NULs from the unused part of the buffer are removed from the result.
        /// </summary>
        private string HexString2Bytes(string hexString)
        {
            if (hexString == null)
                return null;
            var byteLen = hexString.Length;

            // 길이가 홀수인 경우 제대로 처리되지 않기 때문에 처리를 중단합니다. 
            if (byteLen % 2 == 1) return null;
            byteLen /= 2;

            var byteArray = new byte[hexString.Length];

            var byteArrayCurrentItem = -1;
            var hexStringCurrentItem = 0;
            int number;
            string buffer = string.Empty;
            StringBuilder convert_string = new StringBuilder();
            bool isHEX = false;
            bool isAlpha = false;
            for (var ii = 0; ii != hexString.Length; ii++)
            {
                try
                {
                    byteArrayCurrentItem++;
                    isAlpha = false;

                    // Once the read position reaches the end, the pending bytes are flushed and
                    // the loop ends.
                    if (hexStringCurrentItem + 1 > hexString.Length)
                    {
                        convert_string.Append(Encoding.GetString(byteArray));
                        break;
                    }

                    buffer = hexString.Substring(hexStringCurrentItem, 2);
                    isHEX = Int32.TryParse(buffer, NumberStyles.HexNumber, null, out number);
                    // Code page 65001 is UTF-8. Under any other encoding a pair of decimal digits
                    // is appended as text, so "41" stays "41".
                    if (buffer[0] >= '0' && buffer[0] <= '9' && buffer[1] >= '0' && buffer[1] <= '9')
                    {
                        isHEX = Encoding == Encoding.GetEncoding(65001); // utf
                    }
                    // Follows the same G-to-Z rule as HexString2Bytes2. A first letter from G to Z
                    // with a second character outside G to Z emits the letter alone and shifts the
                    // read by one character.
                    if (buffer[0] >= 'G' && buffer[0] <= 'Z')
                    {
                        if (buffer[1] >= 'G' && buffer[1] <= 'Z')
                        {
                            isHEX = false;
                        }
                        else
                        {
                            isHEX = true;
                            isAlpha = true;
                        }
                    }
                    // parameter 처리
                    if (buffer[0] >= '0' && buffer[0] <= '9' && buffer[1] >= 'A' && buffer[1] <= 'F')
                    {
                        // Under an encoding other than UTF-8, a digit followed by A to F, such as
                        // "3D", is handled like the G-to-Z case, and only the digit is emitted.
                        if(Encoding != Encoding.GetEncoding(65001))
                            isAlpha = true;
                    }
                    // The range 'A' to 'z' also covers the characters between 'Z' and 'a'. Under
                    // UTF-8, a letter pair whose first character is outside A to E, or whose
                    // second is outside '0' to 'F', is forced to text even if it parsed as hex. So
                    // "FF" is appended as the text "FF".
                    if (buffer[0] >= 'A' && buffer[0] <= 'z' && buffer[1] >= 'A' && buffer[1] <= 'z')
                    {
                        if (Encoding == Encoding.GetEncoding(65001))
                        {
                            if (buffer[0] < 'A' || buffer[0] > 'E' || buffer[1] < '0' || buffer[1] > 'F')
                            {
                                isHEX = false;
                            }
                        }
                    }
                    if (isHEX)
                    {
                        if(isAlpha)
                        {
                            // Emits the first character, resets the byte buffer, and steps back
                            // one so the net advance is one character.
                            convert_string.Append(Encoding.GetString(byteArray)).Append(buffer[0]);
                            hexStringCurrentItem -= 1;
                            byteArray = new byte[byteLen*2];
                            byteArrayCurrentItem = -1;
                        }
                        else
                            byteArray[byteArrayCurrentItem] = (byte)int.Parse(buffer, NumberStyles.HexNumber);
                    }
                    else
                    {
                        byteArrayCurrentItem = -1;
                        convert_string.Append(Encoding.GetString(byteArray)).Append(buffer);
                        convert_string.Replace("\0", null);
                        byteArray = new byte[byteLen*2];
                    }
                    // Advances two characters; after the step back above, this reads the pair's
                    // second character next.
                    hexStringCurrentItem += 2;

                }
                catch (Exception e)
                {
                    byteArrayCurrentItem--;
                    Trace.WriteLine(e.Message);
                    break;
                }
            }
            // Removes NULs from the whole result, including those from the final flush.
            return convert_string.Replace("\0", null).ToString();
        }

        /// <summary>
        /// Looks up a CHARSET name among the encodings known to the runtime, comparing with
        /// EncodingInfo.Name case-insensitively, so "utf-8" and "UTF-8" both match. The parsers
        /// pass an empty string when a property has no CHARSET; it matches no name, so it gets the
        /// shared static Encoding, as any unknown name does. A null argument throws.
        /// </summary>
        public static Encoding GetSpecificEncoding(string parameters)
        {
            foreach (EncodingInfo info in Encoding.GetEncodings())
            {
                if (parameters.Equals(info.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return Encoding.GetEncoding(info.CodePage);
                }
            }
            return Encoding;
        }
        #endregion
    }
}
