/*
 * Turns device records, each an IDataItem whose PropertyList holds named values, into model
 * objects appended to the lists of a MyDiaryData: today entries (D-day or calendar), diary entries
 * with their memo and sticker decorations, any-log entries and missions. The public Add methods
 * are the entry points, and each passes the record through a private or static parser before
 * storing the result. AddDiaryDeco attaches to a DiaryItem that AddDiaryList has already stored,
 * matched by ID, and drops the decoration if none matches. AddTodayList, AddDiaryDeco,
 * AddAnylogList and AddMissionList read mydiary.DeviceInfo, so it must be set before they run.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.Diagnostics;
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public class MyDiaryHelper
    {
        /// <summary>
        /// Fills a DDayItem by matching each property name. Unknown names are ignored, and a
        /// repeated name keeps the last value. The numeric and date fields use int.Parse and
        /// DateTime.Parse, so empty or malformed text throws FormatException out of this method,
        /// and a null Value throws on ToString.
        /// </summary>
        private DDayItem GetDDayItem(IDataItem dataitem)
        {
            DDayItem ddayitem = new DDayItem();
            foreach (IProperty item in dataitem.PropertyList)
            {
                switch (item.Name)
                {
                    case "ID":
                        ddayitem.RecordID = int.Parse(item.Value.ToString());
                        break;
                    case "SUID":
                        ddayitem.SuID = int.Parse(item.Value.ToString());
                        break;
                    case "CONTENT":
                        ddayitem.Content = item.Value.ToString();
                        break;
                    case "BASIC_DATE":
                        ddayitem.BasicDate = DateTime.Parse(item.Value.ToString());
                        break;
                    case "BASIC_DATE_TYPE":
                        ddayitem.BasicDateType = item.Value.ToString();
                        break;
                    case "TARGET_DATE":
                        ddayitem.TargetDate = DateTime.Parse(item.Value.ToString());
                        break;
                    case "TARGET_DATE_TYPE":
                        ddayitem.TargetDateType = item.Value.ToString();
                        break;
                    case "ALARM_TYPE":
                        ddayitem.AlarmType = item.Value.ToString();
                        break;
                    case "ALARM_VALUE":
                        ddayitem.AlarmValue = int.Parse(item.Value.ToString());
                        break;
                    case "ALARM_ALERTTYPE":
                        ddayitem.AlarmAlertType = int.Parse(item.Value.ToString());
                        break;
                    case "ALARM_BEFORETARGET_VALUE":
                        ddayitem.AlarmBeforeTargetValue = int.Parse(item.Value.ToString());
                        break;
                    case "ALARM_BEFORETARGET_TIME":
                        // Empty text is not parsed. It is replaced by the fixed date 6 Jan 1980,
                        // the same base date used below for mission write dates.
                        if (!string.IsNullOrEmpty(item.Value.ToString()))
                        {
                            ddayitem.AlarmBeforeTargetTime = DateTime.Parse(item.Value.ToString());
                            break;
                        }
                        ddayitem.AlarmBeforeTargetTime = new DateTime(1980, 1, 6);
                        break;
                    case "ALERT_TYPE":
                        ddayitem.AlertType = int.Parse(item.Value.ToString());
                        break;
                    case "ALARM_MELODY_TYPE":
                        ddayitem.AlarmMelodyType = int.Parse(item.Value.ToString());
                        break;
                    case "ALARM_MELODY":
                        ddayitem.AlarmMelody = item.Value.ToString();
                        break;
                    case "ICON_TYPE":
                        ddayitem.IconType = item.Value.ToString();
                        break;
                    default:
                        break;
                }
            }
            // The {0:d} format on the int RecordID prints plain decimal digits, for example 42
            // prints as "42". The line only writes a trace and does not affect the result.
            Trace.WriteLine(string.Format("Today - DDay:{0:d},{1},{2}", ddayitem.RecordID, ddayitem.Content, ddayitem.TargetDate.ToString()));
            return ddayitem;
        }

        /// <summary>
        /// Builds a CalendarItem whose CalendarType is always CALENDARTYPE_SCHEDULE. Properties are
        /// applied in list order, so a repeated name keeps its last value, and cases that depend on
        /// each other depend on that order too.
        /// </summary>
        private CalendarItem GetCalendarItem(IDataItem dataitem)
        {
            CalendarItem calender = new CalendarItem();
            calender.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
            DateTime result;
            bool resultBool;
            int resultInt;
            foreach (IProperty item in dataitem.PropertyList)
            {
                // Every field is read as text first, and the TryParse calls below turn unparsable
                // numbers into 0 and dates into DateTime.MinValue instead of throwing. A null
                // Value is read as null.
                string strVal = (item.Value != null) ? item.Value.ToString() : null;

                switch (item.Name)
                {
                    case "ID": calender.RecordID = int.TryParse(strVal, out resultInt) ? resultInt : 0; break;
                    case "SUID": calender.SUID = int.TryParse(strVal, out resultInt) ? resultInt : 0; break;
                    case "TYPE": calender.Type = strVal; break;
                    case "SUBJECT": calender.Subject = strVal; break;
                    case "DETAIL": calender.Detail = strVal; break;
                    case "LOCATION": calender.Location = strVal; break;
                    case "START_DATE": calender.StartTime = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue; break;
                    case "START_DATE_TYPE": calender.DateType = strVal; break;
                    case "END_DATE": calender.EndTime = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue; break;
                    case "ALARM_TYPE": calender.AlarmType = strVal; break;
                    case "ALARM_VALUE":
                        // Empty text leaves AlarmMinutes unchanged instead of setting it to 0.
                        // This check reads Length directly, so it expects a non-null value. The
                        // same pattern applies to the RECURRENCE_EVERY, RECURRENCE_FLAG and
                        // RECURRENCE_EXPIRE_VALUE cases below.
                        if (strVal.Length > 0)
                        {
                            calender.AlarmMinutes = int.TryParse(strVal, out resultInt) ? resultInt : 0;
                        }
                        break;
                    case "RECURRENCE_TYPE":
                        calender.RecurrenceType = strVal;
                        // A recurrence type of "2" sets the expire date to 30 Dec 2099. If a
                        // non-empty RECURRENCE_EXPIRE_DATE comes later in the list, it replaces
                        // this date. If it comes earlier, this date wins.
                        if (strVal == "2")
                        {
                            calender.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                        }
                        break;
                    case "RECURRENCE_EVERY":
                        if (strVal.Length > 0)
                        {
                            calender.RecurrenceEvery = int.TryParse(strVal, out resultInt) ? resultInt : 0;
                        }
                        break;


                    case "RECURRENCE_FLAG":
                        if (strVal.Length > 0)
                        {
                            calender.RecurrenceFlag = int.TryParse(strVal, out resultInt) ? resultInt : 0; 
                        }
                        break;
                    case "RECURRENCE_EXPIRE_TYPE":
                        calender.RecurrenceExpireType = strVal;

                        break;
                    case "RECURRENCE_EXPIRE_VALUE":
                        if (strVal.Length > 0)
                        {
                            calender.RecurrenceExpireValue = int.TryParse(strVal, out resultInt) ? resultInt : 0;
                        }
                        break;
                    case "RECURRENCE_EXPIRE_DATE":
                        if (strVal != null && strVal.Length > 0)
                        {
                            calender.RecurrenceExpireDate = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue;
                        }
                        break;
                        
                    case "PRIORITY": calender.Priority = strVal;
                        // Priority keeps the raw text. PriorityType is set only for "0" (LOW), "1"
                        // (NORMAL) or "2" (HIGH), and any other text leaves it as it was.
                        if (strVal.Equals("0"))
                            calender.PriorityType = PriorityEnumType.LOW;
                        else if (strVal.Equals("1"))
                            calender.PriorityType = PriorityEnumType.NORMAL;
                        else if (strVal.Equals("2"))
                            calender.PriorityType = PriorityEnumType.HIGH;
                        break;
                    case "DONE_STATE": calender.DoneState = strVal; break;
                    case "ISALLDAY":
                        if (strVal.Length > 0)
                        {
                            // bool.TryParse accepts only "true" or "false" in any letter case, so
                            // text such as "1" or "0" becomes false.
                            calender.IsAllDay = bool.TryParse(strVal, out resultBool) ? resultBool : false;
                        }
                        break;
                    case "ISHOLIDAY": calender.IsHoliday = strVal; break;
                    case "ALARM_TARGET_DATE":
                        // Unlike the integer fields, a null or empty alarm target date is not
                        // skipped. It resets the field to DateTime.MinValue, as do
                        // ALARM_BEFORETARGET_TIME and RECURRENCE_EVERY_DATE below.
                        if (strVal != null && strVal.Length > 0)
                        {
                            calender.AlarmTargetDate = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue;
                        }
                        else
                        {
                            calender.AlarmTargetDate = DateTime.MinValue;
                        }
                        break;
                    case "ALARM_BEFORETARGET_VALUE":
                        if (strVal != null && strVal.Length > 0)
                        {
                            calender.AlarmBeforeTargetValue = int.TryParse(strVal, out resultInt) ? resultInt : 0;
                        }
                        break;
                    case "ALARM_BEFORETARGET_TIME":
                        if (strVal != null && strVal.Length > 0)
                        {
                            calender.AlarmBeforeTargetTime = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue;
                        }
                        else
                        {
                            calender.AlarmBeforeTargetTime = DateTime.MinValue;
                        }
                        break;
                    case "RECURRENCE_EVERY_DATE":
                        if (strVal != null && strVal.Length > 0)
                        {
                            calender.RecurrenceEveryDate = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue;
                        }
                        else
                        {
                            calender.RecurrenceEveryDate = DateTime.MinValue;
                        }
                        break;
                    case "CATEGORIES":
                        calender.CategoryNames = strVal.ToString();
                        break;
                    case "SENSITIVITY":
                        calender.Sensitivity = strVal.ToString();
                        break;
                    case "STATUS":
                        calender.Status = strVal.ToString();
                        break;
                    case "LAST_MODIFIED":
                        calender.SavedTime = DateTime.TryParse(strVal, out result) ? result : DateTime.MinValue;
                        break;
                    case "ICON_TYPE":
                        // A null ICON_TYPE is stored as an empty string, not as null.
                        calender.IconType = (strVal == null) ? "" : strVal.ToString();
                        break;
                    default:
                        break;
                }
            }

            Trace.WriteLine(string.Format("Today - DDay:{0:d},{1}", calender.RecordID, calender.Subject));
            return calender;
        }

        /// <summary>
        /// Returns Memo unless a DD_TYPE property holds exactly "MEMO" or "STICKER". The comparison
        /// is case-sensitive, so "sticker" or a missing DD_TYPE yields Memo. When DD_TYPE repeats,
        /// the last recognised value wins.
        /// </summary>
        private DiaryDecoType GetDecoType(IDataItem dataitem)
        {
            DiaryDecoType type = DiaryDecoType.Memo;
            foreach (IProperty item in dataitem.PropertyList)
            {
                if (item.Name.Equals("DD_TYPE"))
                {
                    if (item.Value.ToString().Equals("MEMO"))
                    {
                        type = DiaryDecoType.Memo;
                    }
                    else if (item.Value.ToString().Equals("STICKER"))
                    {
                        type = DiaryDecoType.Sticker;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Linear search of the diaries already stored. It returns the first one whose ID matches,
        /// or null when none does.
        /// </summary>
        private DiaryItem GetDiaryItem(MyDiaryData data, int diaryid)
        {
            DiaryItem result = null;

            foreach (DiaryItem item in data.DiaryList)
            {
                if (item.ID == diaryid)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        private TodayItem GetTodayItemFromDDay(DDayItem item)
        {
            return new TodayItem(item);
        }

        private TodayItem GetTodayItemFromCalendar(CalendarItem item)
        {
            return new TodayItem(item);
        }


        /// <summary>
        /// Any type other than TodayType.DDay is parsed as a calendar record. PhoneInfo always
        /// comes from the device info. ModelName is overwritten only when mydiary has a non-empty
        /// one, and otherwise the item's own value is left as it is.
        /// </summary>
        public void AddTodayList(MyDiaryData mydiary, IDataItem dataitem, TodayType type)
        {
            TodayItem item = null;
            if (type == TodayType.DDay)
            {
                item = GetTodayItemFromDDay(GetDDayItem(dataitem));
            }
            else
            {
                item = GetTodayItemFromCalendar(GetCalendarItem(dataitem));
            }
            if (item != null)
            {

                item.PhoneInfo = mydiary.DeviceInfo.PhoneInfo;
                if (!string.IsNullOrEmpty(mydiary.ModelName))
                    item.ModelName = mydiary.ModelName;
                mydiary.TodayList.Add(item);
            }

        }

        public void AddDiaryList(MyDiaryData mydiary, IDataItem dataitem)
        {
            mydiary.DiaryList.Add(DiaryItem.GetDiaryItem(dataitem));
        }

        /// <summary>
        /// Memo decorations get the device PhoneInfo and stickers do not. In both branches the
        /// target diary must already be in DiaryList, or the parsed decoration is discarded without
        /// notice.
        /// </summary>
        public void AddDiaryDeco(MyDiaryData mydiary, IDataItem dataitem)
        {
            DiaryDecoType type = GetDecoType(dataitem);
            DiaryItem diaryitem = null;
            if (type == DiaryDecoType.Memo)
            {
                DecoItem deco = DecoItem.GetDiaryDeco(dataitem);
                deco.PhoneInfo = mydiary.DeviceInfo.PhoneInfo;
                diaryitem = GetDiaryItem(mydiary, deco.DIaryID);
                if (diaryitem != null)
                {
                    diaryitem.DecoItems.Add(deco);
                }
            }
            else if (type == DiaryDecoType.Sticker)
            {
                StickerItem sticker = StickerItem.GetDiarySticker(dataitem);
                diaryitem = GetDiaryItem(mydiary, sticker.DIaryID);
                if (diaryitem != null)
                {
                    diaryitem.StickerItems.Add(sticker);
                }
            }
        }

        /// <summary>
        /// The parser receives the diary version from the device info together with the record.
        /// </summary>
        public void AddAnylogList(MyDiaryData mydiary, IDataItem dataitem)
        {
            mydiary.AnyLogList.Add(AnyLogItem.GetAnylogItem(mydiary.DeviceInfo.DiaryInfo.Version, dataitem));
        }

        /// <summary>
        /// Clears MissionList first, so each call replaces the missions rather than adding to them.
        /// Every mission shares the ID of the first "ID" property, or -1 when there is none.
        /// </summary>
        public void AddMissionList(MyDiaryData mydiary, IDataItem dataitem)
        {
            mydiary.MissionList.Clear();
            int id = -1;
            try
            {
                foreach (IProperty item in dataitem.PropertyList)
                {
                    if (item.Name.Equals("ID"))
                    {
                        // A non-numeric ID throws here, jumps to the catch below and leaves
                        // MissionList empty.
                        id = int.Parse(item.Value.ToString());
                        break;
                    }
                }

                // ver ends up equal to MissionInfo.Version either way: a version of 1 keeps the
                // default 1, and any other value is copied.
                int ver = 1;
                if (mydiary.DeviceInfo.MissionInfo.Version != 1)
                {
                    ver = mydiary.DeviceInfo.MissionInfo.Version;
                }

                // Builds one mission per slot numbered from 1 through MaxItemCount. For example, a
                // count of 3 gives idx 1, 2 and 3, and a count of 0 or less gives no missions.
                for (int idx = 1; idx < (mydiary.DeviceInfo.MissionInfo.MaxItemCount + 1); idx++)
                {
                    Mission item = this.GetMissionItem(ver, dataitem, id, idx);
                    mydiary.MissionList.Add(item);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Reads the fields of one numbered slot from the shared record. Version starts as the
        /// passed value and becomes 2 once a level, image path, complete date or write date is
        /// non-empty. Each property has its own try/catch, so a bad value loses only that field.
        /// </summary>
        private Mission GetMissionItem(int version, IDataItem dataitem, int id, int idx)
        {
            Mission mission = new Mission();
            mission.ID = id;
            mission.Version = version;
            int result;
            string strVal;
            DateTime initDate;
            foreach (IProperty item in dataitem.PropertyList)
            {
                try
                {
                    // This substring test is only a coarse filter. For idx 1 it also lets "_10" or
                    // "_11" names through, but the exact name comparisons below keep those from
                    // filling slot 1.
                    if (item.Name.ToString().Contains(string.Format("_{0:d}", idx)))
                    {
                        // A null Value throws on ToString here and is caught per property, so that
                        // field is simply skipped.
                        strVal = (item.Value.ToString() != null) ? item.Value.ToString() : null;

                        if (string.Format("A_MISSION_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            mission.MissionIndex = idx;
                            mission.Content = strVal;
                        }
                        else if (string.Format("A_MISSION_LEVEL_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            mission.Level = strVal;
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                mission.Version = 2;
                            }
                        }
                        else if (string.Format("A_MISSION_IMAGEPATH_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            // ImagePath takes the raw value text, which is the same text as
                            // strVal.
                            mission.ImagePath = item.Value.ToString();
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                mission.Version = 2;
                            }
                        }
                        else if (string.Format("A_COMPLETE_DATE_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                mission.CompleteDateSeconds = Convert.ToDouble(strVal);
                                mission.Version = 2;
                            }
                        }
                        else if (string.Format("A_WRITE_DATE_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                initDate = new DateTime(1980,1,6);
                                    
                                mission.WriteDateSeconds = Convert.ToDouble(strVal);
                                // The value counts seconds from 6 Jan 1980. For example, "86400"
                                // gives 7 Jan 1980 00:00, and WriteDateSeconds keeps the raw
                                // number.
                                mission.WriteDate = initDate.AddSeconds(Convert.ToDouble(strVal));
                                mission.Version = 2;
                            }
                        }
                        else if (string.Format("A_DDAY_COUNT_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            // Unparsable or empty text gives 0, as it does for the DBIndex and
                            // Type fields below.
                            mission.DDayCount = int.TryParse(strVal, out result) ? result : 0;
                        }
                        else if (string.Format("A_MISSION_DBLIST_INDEX_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            mission.DBIndex = int.TryParse(strVal, out result) ? result : 0;
                        }
                        else if (string.Format("A_MISSION_TYPE_{0:d}", idx).Equals(item.Name.ToString()))
                        {
                            mission.Type = int.TryParse(strVal, out result) ? result : 0;
                        }
                        
                    }
                }
                catch (Exception e)
                {
                    // The error is traced and the loop moves on to the next property. The mission
                    // is still returned with whatever fields were set.
                    Trace.WriteLine(e.Message);
                }
            }

            return mission;
        }
    }
}
