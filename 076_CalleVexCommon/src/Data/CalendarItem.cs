using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// One calendar entry: a schedule, a to-do, a D-day or an anniversary, as CalendarType says.
    /// The string-typed fields carry the device's own values ("Minute"/"Hour" alarms, "SOLAR"/"LUNAR"
    /// dates, "SET" holidays).
    /// </summary>
    [Serializable]
    public class CalendarItem : ICloneable
    {
        public CalendarItem()
        {
            Type = "";
            Subject = "";
            Detail = "";
            Location = "";
            StartTime = DateTime.Now;
            EndTime = DateTime.Now;
            AlarmType = "";
            RecurrenceType = "";
            RecurrenceExpireType = "";
            RecurrenceExpireDate = DateTime.MinValue;
            Priority = "";
            DoneState = "";
            IsHoliday = "";
            AlarmTargetDate = DateTime.MinValue;
            AlarmBeforeTargetTime = DateTime.MinValue;
            RecurrenceEveryDate = DateTime.MinValue;
            Sensitivity = "";
            Status = "";
            DateType = "SOLAR";
            CategoryNames = "";
            SyncAccountName = "";
            CalendarType = CalendarEnumType.CALENDARTYPE_NONE;
            PriorityType = PriorityEnumType.NONE;
        }

        /// <summary>
        /// Schedule, to-do, D-day or anniversary.
        /// </summary>
        public CalendarEnumType CalendarType { get; set; }

        /// <summary>
        /// Key of the item in its list, given by CalendarItems.
        /// </summary>
        public int UniqueID { get; set; }

        /// <summary>
        /// Record id on the device.
        /// </summary>
        public int RecordID { get; set; }

        public int SUID { get; set; }

        /// <summary>
        /// Device category of the entry; "1" marks an anniversary.
        /// </summary>
        public string Type { get; set; }

        public string Subject { get; set; }

        [XmlIgnore]
        public string Detail { get; set; }

        /// <summary>
        /// The text a list shows: the detail for a D-day, else the subject.
        /// </summary>
        public string ListContent
        {
            get { return CalendarType == CalendarEnumType.CALENDARTYPE_DDAY ? Detail : Subject; }
            set { }
        }

        public string Location { get; set; }

        /// <summary>
        /// People invited to a schedule, as the device writes them.
        /// </summary>
        public string Attendees { get; set; }

        /// <summary>
        /// The date a D-day counts from, and its kind ("SOLAR", "LUNAR", "LEAP").
        /// </summary>
        public DateTime BasicDate { get; set; }

        public string BasicDateType { get; set; }

        /// <summary>
        /// Kind of the D-day's target date, as BasicDateType.
        /// </summary>
        public string TargetDateType { get; set; }

        /// <summary>
        /// How the device alerts a D-day.
        /// </summary>
        public string AlertType { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// "year. month. day" of StartTime, without zero padding.
        /// </summary>
        public string StartDateString
        {
            get { return ToDateString(StartTime); }
        }

        /// <summary>
        /// "year. month. day" of EndTime, without zero padding.
        /// </summary>
        public string EndDateString
        {
            get { return ToDateString(EndTime); }
        }

        /// <summary>
        /// The short time of StartTime, shown beside StartDateString.
        /// </summary>
        public string StartTimeString
        {
            get { return StartTime.ToShortTimeString(); }
        }

        /// <summary>
        /// The short time of EndTime, shown beside EndDateString.
        /// </summary>
        public string EndTimeString
        {
            get { return EndTime.ToShortTimeString(); }
        }

        public string AlarmType { get; set; }

        public int AlarmMinutes { get; set; }

        public int AlarmAlertType { get; set; }

        public DateTime AlarmTargetDate { get; set; }

        public int AlarmBeforeTargetValue { get; set; }

        public DateTime AlarmBeforeTargetTime { get; set; }

        public string RecurrenceType { get; set; }

        public int RecurrenceEvery { get; set; }

        public int RecurrenceFlag { get; set; }

        public DateTime RecurrenceEveryDate { get; set; }

        public string RecurrenceExpireType { get; set; }

        public int RecurrenceExpireValue { get; set; }

        public DateTime RecurrenceExpireDate { get; set; }

        public string Priority { get; set; }

        public PriorityEnumType PriorityType { get; set; }

        public string DoneState { get; set; }

        public bool IsAllDay { get; set; }

        /// <summary>
        /// "SET" when the anniversary is a holiday.
        /// </summary>
        public string IsHoliday { get; set; }

        public string Sensitivity { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// "SOLAR" or "LUNAR".
        /// </summary>
        public string DateType { get; set; }

        /// <summary>
        /// Category names joined by ", ".
        /// </summary>
        public string CategoryNames { get; set; }

        public string IconType { get; set; }

        public string SyncAccountName { get; set; }

        /// <summary>
        /// When a D-day was last saved.
        /// </summary>
        public DateTime SavedTime { get; set; }

        /// <summary>
        /// Check state in a list view.
        /// </summary>
        public bool IsChecked { get; set; }

        public bool IsSaved { get; set; }

        public bool IsUpdate { get; set; }

        /// <summary>
        /// Marks a placeholder item that is not saved.
        /// </summary>
        public bool IsDummy { get; set; }

        /// <summary>
        /// True on a copy made by Clone until the list takes it back.
        /// </summary>
        public bool IsClone { get; set; }

        /// <summary>
        /// When the item last changed on its side (phone or PC), as the sync compares it.
        /// </summary>
        public DateTime LastModificationTime { get; set; }

        /// <summary>
        /// The first day of the repeat pattern.
        /// </summary>
        public DateTime RecurrenceStartDate { get; set; }

        /// <summary>
        /// True for an entry made in the calendar's edit popup that is not saved yet.
        /// </summary>
        public bool IsNewItem { get; set; }

        /// <summary>
        /// True when the calendar view must not let the entry be resized (all-day entries, D-days).
        /// </summary>
        public bool IsCannotResizning { get; set; }

        /// <summary>
        /// The kind of entry that the calendar's edit popup shows, its CalendarType.
        /// </summary>
        [XmlIgnore]
        public CalendarEnumType CalendarItemViewType
        {
            get { return CalendarType; }
        }

        /// <summary>
        /// CategoryNames split at the ", " that joins them; null when there are none.
        /// </summary>
        [XmlIgnore]
        public string[] CategoriesByArray
        {
            get { return string.IsNullOrEmpty(CategoryNames) ? null : CategoryNames.Split(new string[] { ", " }, StringSplitOptions.None); }
        }

        /// <summary>
        /// True when other holds the same entry: the fields the sync compares, the attendees and the
        /// categories are equal.
        /// </summary>
        public bool IsSameItem(CalendarItem other)
        {
            if (other == null)
                return false;
            Dictionary<string, string> mine = GetDataDictionary(false);
            Dictionary<string, string> theirs = other.GetDataDictionary(false);
            foreach (KeyValuePair<string, string> pair in mine)
            {
                if (pair.Value != theirs[pair.Key])
                    return false;
            }
            return Attendees == other.Attendees && CategoryNames == other.CategoryNames;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", Subject, Location, StartTime, EndTime);
        }

        /// <summary>
        /// The fields the sync compares, by name, always in the same order: PhonebookItem.GetDataDiff
        /// and GetMergeItemSource2Target pair two of these by position. Without IsSimple the
        /// repeat fields come too.
        /// </summary>
        public Dictionary<string, string> GetDataDictionary(bool IsSimple)
        {
            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas.Add("Subject", SimpleString(Subject));
            datas.Add("Detail", SimpleString(Detail));
            datas.Add("Location", SimpleString(Location));
            datas.Add("StartTime", StartTime.ToString("u"));
            datas.Add("EndTime", EndTime.ToString("u"));
            datas.Add("AlarmValue", AlarmMinutes + AlarmType);
            datas.Add("Category", Type);
            datas.Add("IsAllDay", IsAllDay.ToString());
            datas.Add("Status", Status);
            datas.Add("Sensitivity", Sensitivity);
            if (!IsSimple)
            {
                datas.Add("RecurrenceType", RecurrenceType);
                datas.Add("RecurrenceEvery", RecurrenceEvery.ToString());
                datas.Add("RecurrenceFlag", RecurrenceFlag.ToString());
                datas.Add("RecurrenceStartDate", RecurrenceStartDate.ToString("u"));
                datas.Add("RecurrenceExpireType", RecurrenceExpireType);
                datas.Add("RecurrenceExpireValue", RecurrenceExpireValue.ToString());
                datas.Add("RecurrenceExpireDate", RecurrenceExpireDate.ToString("u"));
            }
            return datas;
        }

        /// <summary>
        /// A copy whose subject, detail and location fit the device's field lengths, found in
        /// dicInfo under the calendar (or, for a to-do, the to-do) field codes. A field the
        /// device gives no length for stays whole.
        /// </summary>
        public CalendarItem GetAdjustedItem(Dictionary<int, DataFieldInfo> dicInfo)
        {
            bool isToDo = CalendarType == CalendarEnumType.CALENDARTYPE_TODO;
            CalendarItem item = (CalendarItem)Clone();
            item.Subject = Cut(item.Subject, dicInfo, isToDo ? (int)PROFILECATEGORY_CALENDAR.TodoTitle : (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldTitle);
            item.Detail = Cut(item.Detail, dicInfo, isToDo ? (int)PROFILECATEGORY_CALENDAR.TodoContent : (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldContent);
            if (!isToDo)
                item.Location = Cut(item.Location, dicInfo, (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldLocation);
            return item;
        }

        private static string Cut(string text, Dictionary<int, DataFieldInfo> dicInfo, int fieldCode)
        {
            DataFieldInfo info;
            if (text == null || !dicInfo.TryGetValue(fieldCode, out info) || info.maxLength <= 0)
                return text;
            return text.Substring(0, Math.Min(text.Length, info.maxLength));
        }

        /// <summary>
        /// A member-wise copy, marked as a clone.
        /// </summary>
        public object Clone()
        {
            CalendarItem copy = (CalendarItem)MemberwiseClone();
            copy.IsClone = true;
            return copy;
        }

        /// <summary>
        /// The text on one line: escaped "\r", "\n" and "\t" sequences are removed and each
        /// whitespace character becomes a space. Null and empty come back as they are.
        /// </summary>
        public static string SimpleString(string OrgStr)
        {
            if (string.IsNullOrEmpty(OrgStr))
                return OrgStr;

            string text = Regex.Replace(OrgStr, @"\\r|\\n|\\t", "");
            return Regex.Replace(text, @"\s", " ");
        }

        private static string ToDateString(DateTime date)
        {
            return date.Year + ". " + date.Month + ". " + date.Day;
        }
    }
}
