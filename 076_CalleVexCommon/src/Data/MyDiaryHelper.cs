/*
 * Turns device data items, each a list of named properties, into diary model objects and appends
 * them to the lists of a MyDiaryData. The public Add methods are the entry points. Each reads one
 * IDataItem and either maps its properties through the private parsers into a DDay, calendar or
 * mission object, or hands it to a factory on a diary, decoration, sticker or any-log item class.
 * Decorations and stickers are attached to a diary that is already in DiaryList with a matching
 * ID, so diaries have to be added before their decorations. Mission data arrives as one item with
 * numbered property names and is split into one Mission per number.
 */
using System;
using System.Diagnostics;

using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Holds no state of its own; every method works only on the MyDiaryData and IDataItem passed
    /// in, so one instance can serve several data sets.
    /// </summary>
    public class MyDiaryHelper
    {
        #region Class Methods

        /// <summary>
        /// Maps each known property name onto a DDayItem field. Names that are not listed are
        /// ignored, and a name seen twice keeps its last value. Numeric and date fields use
        /// int.Parse and DateTime.Parse, so a value that does not parse throws out of this method
        /// and through AddTodayList, unlike the calendar parser, which falls back to defaults.
        /// </summary>
        private DDayItem GetDDayItem(IDataItem dataitem)
        {
            DDayItem ret = new DDayItem();

            foreach (IProperty prop in dataitem.PropertyList)
            {
                switch (prop.Name)
                {
                    case "ID":
                        ret.RecordID = int.Parse(prop.Value.ToString());
                        break;
                    case "SUID":
                        ret.SuID = int.Parse(prop.Value.ToString());
                        break;
                    case "CONTENT":
                        ret.Content = prop.Value.ToString();
                        break;
                    case "BASIC_DATE":
                        ret.BasicDate = DateTime.Parse(prop.Value.ToString());
                        break;
                    case "BASIC_DATE_TYPE":
                        ret.BasicDateType = prop.Value.ToString();
                        break;
                    case "TARGET_DATE":
                        ret.TargetDate = DateTime.Parse(prop.Value.ToString());
                        break;
                    case "TARGET_DATE_TYPE":
                        ret.TargetDateType = prop.Value.ToString();
                        break;
                    case "ALARM_TYPE":
                        ret.AlarmType = prop.Value.ToString();
                        break;
                    case "ALARM_VALUE":
                        ret.AlarmValue = int.Parse(prop.Value.ToString());
                        break;
                    case "ALARM_ALERTTYPE":
                        ret.AlarmAlertType = int.Parse(prop.Value.ToString());
                        break;
                    case "ALARM_BEFORETARGET_VALUE":
                        ret.AlarmBeforeTargetValue = int.Parse(prop.Value.ToString());
                        break;
                    case "ALARM_BEFORETARGET_TIME":
                        ret.AlarmBeforeTargetTime = DateTime.Parse(prop.Value.ToString());
                        break;
                    case "ALERT_TYPE":
                        ret.AlertType = int.Parse(prop.Value.ToString());
                        break;
                    case "ALARM_MELODY_TYPE":
                        ret.AlarmMelodyType = int.Parse(prop.Value.ToString());
                        break;
                    case "ALARM_MELODY":
                        ret.AlarmMelody = prop.Value.ToString();
                        break;
                    case "ICON_TYPE":
                        ret.IconType = prop.Value.ToString();
                        break;
                }
            }

            // The trace prints the record ID, content and target date; a target date that was
            // never supplied shows as DateTime's default value.
            Trace.WriteLine(string.Format("Today - DDay:{0:d},{1},{2}", ret.RecordID, ret.Content, ret.TargetDate.ToString()));
            return ret;
        }

        /// <summary>
        /// Uses the same name-to-field mapping as the DDay parser but tolerates bad values: numbers
        /// that fail TryParse become 0 and dates become DateTime.MinValue. Every item built here is
        /// marked as a schedule entry before any property is read.
        /// </summary>
        private CalendarItem GetCalendarItem(IDataItem dataitem)
        {
            CalendarItem ret = new CalendarItem();
            ret.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

            DateTime date;
            bool b;
            int i;

            foreach (IProperty prop in dataitem.PropertyList)
            {
                // A null value is carried on as a null string; only the cases that check for null
                // before using strval handle it, and the plain assignments just store null.
                string strval = (prop.Value != null) ? prop.Value.ToString() : null;

                switch (prop.Name)
                {
                    case "ID":
                        ret.RecordID = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "SUID":
                        ret.SUID = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "TYPE":
                        ret.Type = strval;
                        break;
                    case "SUBJECT":
                        ret.Subject = strval;
                        break;
                    case "DETAIL":
                        ret.Detail = strval;
                        break;
                    case "LOCATION":
                        ret.Location = strval;
                        break;
                    case "START_DATE":
                        ret.StartTime = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        break;
                    case "START_DATE_TYPE":
                        ret.DateType = strval;
                        break;
                    case "END_DATE":
                        ret.EndTime = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        break;
                    case "ALARM_TYPE":
                        ret.AlarmType = strval;
                        break;
                    case "ALARM_VALUE":
                        // An empty string leaves AlarmMinutes at whatever CalendarItem starts with
                        // instead of forcing 0, so an empty value and a missing one behave alike.
                        if (strval.Length > 0) ret.AlarmMinutes = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "RECURRENCE_TYPE":
                        ret.RecurrenceType = strval;
                        // Recurrence type 2 is the repeating-with-no-end case, so a fixed
                        // far-future expiry date is filled in. Properties are applied in list
                        // order, so a non-empty RECURRENCE_EXPIRE_DATE that comes after this one
                        // replaces that date, while one that comes before it is overwritten.
                        if (strval == "2")
                        { // 계속 반복되면 2099년 12월 30일로 설정
                            ret.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                        }
                        break;
                    case "RECURRENCE_EVERY":
                        if (strval.Length > 0) ret.RecurrenceEvery = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "RECURRENCE_FLAG":
                        if (strval.Length > 0) ret.RecurrenceFlag = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "RECURRENCE_EXPIRE_TYPE":
                        ret.RecurrenceExpireType = strval;
                        break;
                    case "RECURRENCE_EXPIRE_VALUE":
                        if (strval.Length > 0) ret.RecurrenceExpireValue = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "RECURRENCE_EXPIRE_DATE":
                        if (strval != null && strval.Length > 0)
                            ret.RecurrenceExpireDate = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        break;
                    case "PRIORITY":
                        // 중요도      
                        ret.Priority = strval;
                        // Only the strings 0, 1 and 2 map to LOW, NORMAL and HIGH; any other value
                        // keeps the raw text in Priority but leaves PriorityType untouched.
                        if (strval.Equals("0"))
                            ret.PriorityType = PriorityEnumType.LOW;
                        else if (strval.Equals("1"))
                            ret.PriorityType = PriorityEnumType.NORMAL;
                        else if (strval.Equals("2"))
                            ret.PriorityType = PriorityEnumType.HIGH;
                        break;
                    case "DONE_STATE":
                        ret.DoneState = strval;
                        break;
                    case "ISALLDAY":
                        // bool.TryParse accepts only true or false, in any letter case, so a value
                        // such as 1 yields false.
                        if (strval.Length > 0) ret.IsAllDay = bool.TryParse(strval, out b) ? (bool)b : false;
                        break;
                    case "ISHOLIDAY":
                        ret.IsHoliday = strval;
                        break;
                    case "ALARM_TARGET_DATE":
                        // Unlike the recurrence expiry date, an empty alarm target date is set
                        // explicitly to DateTime.MinValue rather than left alone.
                        if (strval != null && strval.Length > 0)
                            ret.AlarmTargetDate = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        else
                            ret.AlarmTargetDate = DateTime.MinValue;
                        break;
                    case "ALARM_BEFORETARGET_VALUE":
                        if (strval != null && strval.Length > 0)
                            ret.AlarmBeforeTargetValue = int.TryParse(strval, out i) ? (int)i : 0;
                        break;
                    case "ALARM_BEFORETARGET_TIME":
                        if (strval != null && strval.Length > 0)
                            ret.AlarmBeforeTargetTime = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        else
                            ret.AlarmBeforeTargetTime = DateTime.MinValue;
                        break;
                    case "RECURRENCE_EVERY_DATE":
                        if (strval != null && strval.Length > 0)
                            ret.RecurrenceEveryDate = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        else
                            ret.RecurrenceEveryDate = DateTime.MinValue;
                        break;
                    case "CATEGORIES":
                        ret.CategoryNames = strval.ToString();
                        break;
                    case "SENSITIVITY":
                        ret.Sensitivity = strval.ToString();
                        break;
                    case "STATUS":
                        // Calendar-Available|2
                        ret.Status = strval.ToString();
                        break;
                    case "LAST_MODIFIED":
                        // Fri Aug 15 10:29:18 2008
                        ret.SavedTime = DateTime.TryParse(strval, out date) ? (DateTime)date : DateTime.MinValue;
                        break;
                    case "ICON_TYPE":
                        // A null icon type is stored as an empty string, so IconType is not null
                        // after this case runs.
                        ret.IconType = (strval == null) ? "" : strval.ToString();
                        break;
                }
            }

            Trace.WriteLine(string.Format("Today - DDay:{0:d},{1}", ret.RecordID, ret.Subject));
            return ret;
        }

        /// <summary>
        /// Scans for DD_TYPE and returns Sticker only when its value is exactly STICKER. A missing
        /// DD_TYPE or any other value gives Memo, and if DD_TYPE appears more than once the last
        /// recognised value wins.
        /// </summary>
        private DiaryDecoType GetDecoType(IDataItem dataitem)
        {
            DiaryDecoType ret = DiaryDecoType.Memo;

            foreach (IProperty prop in dataitem.PropertyList)
            {
                if (prop.Name.Equals("DD_TYPE"))
                {
                    if (prop.Value.ToString().Equals("MEMO"))
                        ret = DiaryDecoType.Memo;
                    else if (prop.Value.ToString().Equals("STICKER"))
                        ret = DiaryDecoType.Sticker;
                }
            }
            return ret;
        }

        /// <summary>
        /// Searches DiaryList in order and returns the first diary whose ID equals diaryid, or null
        /// when none matches; when IDs are duplicated, the later diaries are never found.
        /// </summary>
        private DiaryItem GetDiaryItem(MyDiaryData data, int diaryid)
        {
            DiaryItem ret = null;

            foreach (DiaryItem item in data.DiaryList)
            {
                if (item.ID == diaryid)
                {
                    ret = item;
                    break;
                }
            }
            return ret;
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
        /// Builds one TodayItem from the data item: TodayType.DDay goes through the DDay parser and
        /// every other value goes through the calendar parser. The new item gets the device's phone
        /// info and is appended to TodayList.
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
                // The model name is copied only when MyDiaryData has a non-empty one; otherwise
                // the item keeps the value TodayItem set for it.
                if (!string.IsNullOrEmpty(mydiary.ModelName))
                {
                    item.ModelName = mydiary.ModelName;
                }

                mydiary.TodayList.Add(item);
            }
        }

        /// <summary>
        /// Parsing of a diary entry is left to DiaryItem.GetDiaryItem, and whatever it returns is
        /// appended as is.
        /// </summary>
        public void AddDiaryList(MyDiaryData mydiary, IDataItem dataitem)
        {
            mydiary.DiaryList.Add(DiaryItem.GetDiaryItem(dataitem));
        }

        /// <summary>
        /// Attaches a memo decoration or a sticker to the diary named by its DIaryID. If no diary
        /// with that ID is in DiaryList yet, the parsed decoration or sticker is dropped without
        /// notice, so this must run after AddDiaryList has loaded the diaries.
        /// </summary>
        public void AddDiaryDeco(MyDiaryData mydiary, IDataItem dataitem)
        {
            DiaryDecoType type = GetDecoType(dataitem);
            DiaryItem item = null;
            if (type == DiaryDecoType.Memo)
            {
                DecoItem deco = DecoItem.GetDiaryDeco(dataitem);
                // Only memo decorations are stamped with the phone info; stickers are attached
                // without it.
                deco.PhoneInfo = mydiary.DeviceInfo.PhoneInfo;
                item = GetDiaryItem(mydiary, deco.DIaryID);
                if (item != null)
                {
                    item.DecoItems.Add(deco);
                }
            }
            else if (type == DiaryDecoType.Sticker)
            {
                StickerItem sticker = StickerItem.GetDiarySticker(dataitem);
                item = GetDiaryItem(mydiary, sticker.DIaryID);
                if (item != null)
                {
                    item.StickerItems.Add(sticker);
                }
            }
        }

        public void AddAnylogList(MyDiaryData mydiary, IDataItem dataitem)
        {
            // The diary version from the device info is passed to the any-log factory together
            // with the item.
            mydiary.AnyLogList.Add(AnyLogItem.GetAnylogItem(mydiary.DeviceInfo.DiaryInfo.Version, dataitem));
        }
        #endregion

        #region Mission

        /// <summary>
        /// Replaces the whole mission list from one data item that carries all missions, with each
        /// property name ending in its mission number. The list is cleared first, so each call
        /// discards earlier missions. An exception anywhere is only traced, which leaves just the
        /// missions built before it, or none if the ID fails to parse.
        /// </summary>
        public void AddMissionList(MyDiaryData mydiary, IDataItem dataitem)
        {
            mydiary.MissionList.Clear();

            // Stays -1 when the item has no ID property; the first ID found is used and the scan
            // stops there.
            int id = -1;
            try
            {
                foreach (IProperty prop in dataitem.PropertyList)
                {
                    if (prop.Name.Equals("ID"))
                    {
                        id = int.Parse(prop.Value.ToString());
                        break;
                    }
                }

                int version = 1;
                if (mydiary.DeviceInfo.MissionInfo.Version != 1)
                {
                    version = mydiary.DeviceInfo.MissionInfo.Version;
                }
                
                // Mission numbers run from 1 up to MaxItemCount inclusive; with a MaxItemCount of
                // 3 the missions built are 1, 2 and 3, each by a full pass over the property list.
                for(int i = 1; i < mydiary.DeviceInfo.MissionInfo.MaxItemCount + 1; i++ ){
                    mydiary.MissionList.Add(GetMissionItem(version, dataitem, id, i));
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// Builds the mission numbered idx by picking out the properties whose names end in that
        /// number. Each property is handled inside its own try block, so a bad value skips only
        /// that property and the rest of the mission is still filled in.
        /// </summary>
        private Mission GetMissionItem(int version, IDataItem dataitem, int id, int idx)
        {
            Mission item = new Mission();
            item.ID = id;
            item.Version = version;
            // The title is the resource text followed by the mission number, so the second mission
            // gets the resource text plus 2.
            item.Title = string.Format("{0}{1:d}", Resources.Res.MYD_TT_Mission, idx);

            int li;
            string value;
            DateTime date;

            foreach (IProperty prop in dataitem.PropertyList)
            {
                try
                {
                    // The Contains test is only a quick filter: for idx 1 it also lets through
                    // names such as A_MISSION_10, which the exact name comparisons below then
                    // reject.
                    if (!prop.Name.ToString().Contains(string.Format("_{0:d}", idx))) continue;

                    value = (prop.Value.ToString() != null) ? prop.Value.ToString() : null;
                    if (string.Format("A_MISSION_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        item.MissionIndex = idx;
                        item.Content = value;
                    }
                    else if (string.Format("A_MISSION_LEVEL_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        // Any non-empty level, image path, completion date or write date raises
                        // the mission's Version to 2, whatever version was passed in.
                        item.Level = value;
                        if (!string.IsNullOrEmpty(value))
                        { item.Version = 2; }
                    }
                    else if (string.Format("A_MISSION_IMAGEPATH_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        item.ImagePath = prop.Value.ToString();
                        if (!string.IsNullOrEmpty(value))
                        { item.Version = 2; }
                    }
                    else if (string.Format("A_COMPLETE_DATE_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            item.CompleteDateSeconds = Convert.ToDouble(value);
                            item.Version = 2;
                        }
                    }
                    else if (string.Format("A_WRITE_DATE_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // The write date is the fixed start date set here plus the given
                            // number of seconds; a value of 86400 gives the day after that start
                            // date.
                            DateTime beginDate = new DateTime(1980, 1, 6);
                            item.WriteDateSeconds = Convert.ToDouble(value);
                            item.WriteDate = beginDate.AddSeconds(Convert.ToDouble(value));
                            item.Version = 2;
                        }
                    }
                    else if (string.Format("A_DDAY_COUNT_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        // The DDay count, DB index and type fall back to 0 when the value is not
                        // an integer.
                        item.DDayCount = int.TryParse(value, out li) ? (int)li : 0;
                    }
                    else if (string.Format("A_MISSION_DBLIST_INDEX_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        item.DBIndex = int.TryParse(value, out li) ? (int)li : 0;
                    }
                    else if (string.Format("A_MISSION_TYPE_{0:d}", idx).Equals(prop.Name.ToString()))
                    {
                        item.Type = int.TryParse(value, out li) ? (int)li : 0;
                    }
                }
                catch (Exception exp)
                {
                    Trace.WriteLine(exp.Message);
                }
            }
            return item;
        }
        #endregion
    }
}
