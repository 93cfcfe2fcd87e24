/*
 * Holds one calendar entry (a schedule event, to-do or D-day) as a serializable, cloneable object
 * with sync identifiers, recurrence and alarm settings, D-day data and list-view state. Most
 * members are plain get/set over backing fields, while the display properties such as Date,
 * RemainedDay, DDayColor and DisplayText are recomputed from StartTime, EndTime and CalendarType
 * on every read, so they need no refresh call. Clone builds a copy that GetAdjustedItem trims to a
 * device's per-field length limits. GetDataDictionary flattens an item into caption-ready strings,
 * GetDataDiff compares two such dictionaries entry by entry, and GetMatchFieldName turns their
 * keys into localized captions. Compare decides whether two items of one calendar type count as
 * the same entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Calendar 데이터
    /// </summary>
    [Serializable]
    public class CalendarItem : ICloneable
    {
        /// <summary>
        /// The event kinds that an item's Type holds as a number (ScheduleEnumType's values).
        /// </summary>
        public enum EventType
        {
            Scedule = 0
        }

        #region Here is the Event Date
        private int _suID;
        private string _type;
        private string _subject;
        private string _detail;
        private string _location;
        private DateTime _startTime;
        private DateTime _endTime;

        /// <summary>
        /// 알람 타입
        /// </summary>
        private string _alarmType;

        /// <summary>
        /// 알람 시간
        /// </summary>
        private int _alarmMinutes;

        /// <summary>
        /// 반복 타입
        /// </summary>
        private string _recurrenceType;

        /// <summary>
        /// 몇 주마다 또는 몇 월마다
        /// </summary>
        private int _recurrenceEvery;

        /// <summary>
        /// 몇번째 요일
        /// </summary>
        private int _recurrenceFlag;

        /// <summary>
        /// 종료조건
        /// </summary>
        private string _recurrenceExpireType;

        /// <summary>
        /// 몇번반복 또는 몇일있다종료
        /// </summary>
        private int _recurrenceExpireValue;
        private DateTime _recurrenceExpireDate;
        private DateTime _recurrenceStartDate;
        private string _priority;
        private string _doneState;
        private bool _isAllDay;
        private string _isHoliDay;
        private DateTime _alarmTargetDate;
        private int _alarmBeforeTargetValue;
        private DateTime _alarmBeforeTargetTime;
        private DateTime _recurrenceEveryDate;

        //added for outlook
        private string _date;
        /// <summary>
        /// _date and _time back the Date and Time properties, whose getters overwrite them from
        /// StartTime on every read.
        /// </summary>
        private string _time;
        private string _sensitivity;
        private string _status;
        private string _dateType;
        private string _attendees;
        private int _calendarGroup;
        private string _calendarGroupName;
        private DateTime _lastModificationTime;

        /// <summary>
        /// 캘린더 타입(기본, ToDo, DDay)
        /// </summary>
        private CalendarEnumType _calendarType;

        /// <summary>
        /// Starts the string fields at "" rather than null, because DisplayText, GetAdjustedItem
        /// and GetAlarmTimeString read .Length, Substring or ToUpperInvariant on them directly.
        /// Start and end times default to the moment of construction. Members not assigned here,
        /// such as CategoryNames, UID, ExItems, IsHoliday and the S-pen lists, stay null.
        /// </summary>
        public CalendarItem()
        {
            SUID = 0;
            Type = "";
            Subject = "";
            Detail = "";
            Location = "";
            StartTime = DateTime.Now;
            EndTime = DateTime.Now;
            Date = StartTime.Year.ToString() + ". " + StartTime.Month.ToString() + ". " + StartTime.Day.ToString();
            Time = StartTime.ToShortTimeString();
            AlarmType = "";
            AlarmMinutes = 0;
            RecurrenceType = "";
            RecurrenceEvery = 0;
            RecurrenceFlag = 0;
            RecurrenceExpireType = "";
            RecurrenceExpireValue = 0;
            // DateTime.MinValue stands for an unset date here; GetDayFromUniversalTime renders any
            // year of 1 or below as an empty string, so an unset expire date shows blank.
            RecurrenceExpireDate = DateTime.MinValue;
            RecurrenceStartDate = DateTime.Now;
            Priority = "";
            DoneState = "";
            IsAllDay = false;
            AlarmTargetDate = DateTime.MinValue;
            AlarmBeforeTargetValue = 0;
            AlarmBeforeTargetTime = DateTime.MinValue;
            RecurrenceEveryDate = DateTime.MinValue;
            _isClone = false;
            CalendarType = CalendarEnumType.CALENDARTYPE_NONE;
            CalendarItemViewType = ViewType.ALL;
            PriorityType = PriorityEnumType.NONE;
            DateType = "SOLAR";
            Attendees = "";
            SyncAccountName = "";
        }

        /// <summary>
        /// Joins subject, location, start and end with single spaces, formatting the times with the
        /// current culture's default pattern; an empty subject or location leaves two spaces side
        /// by side.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", Subject, Location, StartTime.ToString(), EndTime.ToString());
        }

        public CalendarEnumType CalendarType
        {
            get
            {
                return _calendarType;
            }
            set
            {
                _calendarType = value;
            }
        }
        /// <summary>
        /// 테이블 Unique ID
        /// </summary>
        public int UniqueID { get; set; }

        /// <summary>
        /// 기기 RecordID
        /// </summary>
        public int RecordID { get; set; }

        /// <summary>
        /// SUID| 어느 선버부터 추가된 순서
        /// </summary>
        public int SUID
        {
            get { return _suID; }
            set { _suID = value; }
        }
        /// <summary>
        /// Compare reads this as the string "1": a DEFAULT-type item with that value is matched by
        /// calendar day rather than by exact start and end time.
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }
            set { _subject = value; }
        }
        /// <summary>
        /// 세부 사항
        /// </summary>
        [XmlIgnore]
        public string Detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        /// <summary>
        /// D-day entries show their Detail in lists, every other type shows Subject. The empty
        /// setter drops any assigned value, so the result always follows Subject, Detail and
        /// CalendarType.
        /// </summary>
        public string ListContent
        {
            get
            {
                string detailName = Subject;
                if (CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    detailName = Detail;

                return detailName;
            }
            set { }
        }
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Rebuilt from StartTime on every read as year, month and day without zero padding, joined
        /// by ". ", so day 5 of month 3 reads "Y. 3. 5" for year Y; a value given to the setter is
        /// replaced at the next read.
        /// </summary>
        public string Date
        {
            get
            {
                _date = StartTime.Year.ToString() + ". " + StartTime.Month.ToString() + ". " + StartTime.Day.ToString();
                return _date;
            }
            set { _date = value; }
        }
        /// <summary>
        /// Short time pattern of the current thread culture, recomputed from StartTime on each read
        /// like Date.
        /// </summary>
        public string Time
        {
            get
            {
                _time = StartTime.ToShortTimeString();
                return _time;
            }
            set { _time = value; }
        }

        /// <summary>
        /// Same text as Date, but read-only and without writing any backing field.
        /// </summary>
        public string StartDateString
        {
            get
            {
                return StartTime.Year.ToString() + ". " + StartTime.Month.ToString() + ". " + StartTime.Day.ToString();
            }
        }
        public string StartTimeString
        {
            get
            {
                return StartTime.ToShortTimeString();
            }
        }

        /// <summary>
        /// Same year. month. day layout as StartDateString, taken from EndTime.
        /// </summary>
        public string EndDateString
        {
            get
            {
                return EndTime.Year.ToString() + ". " + EndTime.Month.ToString() + ". " + EndTime.Day.ToString();
            }
        }

        public string EndTimeString
        {
            get
            {
                return EndTime.ToShortTimeString();
            }
        }

        /// <summary>
        /// 알람 미리 옴 종료
        /// </summary>
        public string AlarmType
        {     //METADATA_TAG_ALARMTYPE
            get { return _alarmType; }
            set { _alarmType = value; }
        }
        public int AlarmMinutes
        {
            get { return _alarmMinutes; }
            set { _alarmMinutes = value; }
        }

        /// <summary>
        /// Todo 알람
        /// </summary>
        public string AlarmTypeString
        {
            get
            {
                string returnValue = "없음";

                switch (AlarmType)
                {
                    case "Minute":
                        // A Minute alarm with 0 minutes gets its own on-time label; otherwise the
                        // count is printed before the minute unit, so 15 gives "15분".
                        if (AlarmMinutes == 0)
                            returnValue = "정시";
                        else
                            returnValue = string.Format("{0:d}{1}", AlarmMinutes, "분");
                        break;
                    case "Hour":
                        // AlarmMinutes is printed unchanged before the hour unit, so for an Hour
                        // alarm this field holds the hour count itself, e.g. 2 gives "2시간".
                        returnValue = string.Format("{0:d}{1}", AlarmMinutes, "시간");
                        break;

                    default:
                        returnValue = "없음";
                        break;
                }

                return returnValue;
            }
        }
        public string RecurrenceType
        {     //METADATA_TAG_RECURRENCETYPE
            get { return _recurrenceType; }
            set { _recurrenceType = value; }
        }

        /// <summary>
        /// 반복
        /// </summary>
        public string RecurrenceTypeString
        {
            get
            {
                string returnValue = "한번";
                switch (RecurrenceType)
                {
                    case "1":
                        returnValue = "매일";
                        break;
                    case "2":
                        returnValue = "매주";
                        break;
                    case "3":
                        returnValue = "매달";
                        break;
                    case "4":
                        returnValue = "매달2";
                        break;
                    case "5":
                        returnValue = "매년";
                        break;
                    case "6":
                        returnValue = "매년2";
                        break;

                    default:
                        returnValue = "한번";
                        break;
                }

                return returnValue;
            }
        }
        /// <summary>
        /// 몇 주마다 또는 몇 월마다 //METADATA_TAG_RECURRENCEEVERY
        /// </summary>
        public int RecurrenceEvery
        {
            get { return _recurrenceEvery; }
            set { _recurrenceEvery = value; }
        }

        /// <summary>
        /// 몇번째 요일 //METADATA_TAG_RECURRENCEFLAG
        /// </summary>
        public int RecurrenceFlag
        {
            get { return _recurrenceFlag; }
            set { _recurrenceFlag = value; }
        }

        /// <summary>
        /// 종료조건 //METADATA_TAG_RECURRENCEEXPIRETYPE
        /// </summary>
        public string RecurrenceExpireType
        {
            get { return _recurrenceExpireType; }
            set { _recurrenceExpireType = value; }
        }

        /// <summary>
        /// 몇번반복 또는 몇일있다종료 //METADATA_TAG_RECURRENCEEXPIREVALUE
        /// </summary>
        public int RecurrenceExpireValue
        {
            get { return _recurrenceExpireValue; }
            set { _recurrenceExpireValue = value; }
        }
        public DateTime RecurrenceExpireDate
        {
            get { return _recurrenceExpireDate; }
            set { _recurrenceExpireDate = value; }
        }
        public DateTime RecurrenceStartDate
        {
            get { return _recurrenceStartDate; }
            set { _recurrenceStartDate = value; }
        }
        public string Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
        public string DoneState
        {
            get { return _doneState; }
            set { _doneState = value; }
        }
        public bool IsAllDay
        {
            get { return _isAllDay; }
            set { _isAllDay = value; }
        }
        public string IsHoliday
        {
            get { return _isHoliDay; }
            set { _isHoliDay = value; }
        }

        public DateTime AlarmTargetDate
        {
            get { return _alarmTargetDate; }
            set { _alarmTargetDate = value; }
        }
        public int AlarmBeforeTargetValue
        {
            get { return _alarmBeforeTargetValue; }
            set { _alarmBeforeTargetValue = value; }
        }
        public DateTime AlarmBeforeTargetTime
        {
            get { return _alarmBeforeTargetTime; }
            set { _alarmBeforeTargetTime = value; }
        }
        public DateTime RecurrenceEveryDate
        {
            get { return _recurrenceEveryDate; }
            set { _recurrenceEveryDate = value; }
        }

        private string _toolTip = "";
        /// <summary>
        /// Rebuilt on every read from StartTime, EndTime (both in the current culture's default
        /// format) and Detail.
        /// </summary>
        public string Tooltip
        {
            get
            {
                return string.Format("{0}\r\n{1}\r\r{2}", StartTime, EndTime, Detail);
            }
            set { _toolTip = value; }
        }

        /// <summary>
        /// 몇 분짜리 약속인지 Day 모드에서 먼저 쓰인다.
        /// </summary>
        public int DuringTime
        {
            get
            {
                // The int cast truncates toward zero, so 90 minutes 50 seconds gives 90, and an
                // EndTime before StartTime gives a negative count.
                return (int)(EndTime - StartTime).TotalMinutes;
            }
            set
            {
                // Moves only EndTime, measured from the current StartTime; set StartTime first or
                // the duration is counted from the old start.
                EndTime = StartTime.AddMinutes(value);
            }
        }
        /// <summary>
        /// Sensitivity
        /// </summary>
        public string Sensitivity
        {
            get { return _sensitivity; }
            set { _sensitivity = value; }
        }
        /// <summary>
        /// Status Meeting Cancel
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// User or Device Date Type Solar Lunar
        /// </summary>
        public string DateType
        {
            get { return _dateType; }
            set { _dateType = value; }
        }
        /// <summary>
        /// A list of category names separated by a comma and a space, split by CategoriesByArray
        /// and CategoriesByList; null makes both of them return null rather than an empty result.
        /// </summary>
        public string CategoryNames { get; set; }
        /// <summary>
        /// Splits only on the exact two-character separator ", " and drops empty pieces, so "A,
        /// B,C" gives "A" and "B,C", and ", , A" gives just "A".
        /// </summary>
        public string[] CategoriesByArray
        {
            get
            {
                if (CategoryNames == null)
                    return null;

                string[] splitStr = { ", " };
                return CategoryNames.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Uses the same split as CategoriesByArray but inserts each name at the front, so the list
        /// comes out reversed: "A, B, C" gives C, B, A. Each call builds new CategoryItem objects,
        /// so edits to them are not written back to CategoryNames.
        /// </summary>
        public List<CategoryItem> CategoriesByList
        {
            get
            {
                if (CategoryNames == null)
                    return null;

                List<CategoryItem> categories = new List<CategoryItem>();

                string[] splitStr = { ", " };

                string[] items = CategoryNames.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);

                foreach (string item in items)
                    categories.Insert(0, new CategoryItem(false, 0, item));

                return categories;
            }
        }
        /// <summary>
        /// 스케줄을 업데이트 할때 사용되는 시간, 즉 어떠한 변경사항이 가장 마지막에 이루어진 시간
        /// </summary>
        public DateTime LastModificationTime
        {
            get { return _lastModificationTime; }
            set { _lastModificationTime = value; }
        }

        public string Attendees
        {
            get { return _attendees; }
            set { _attendees = value; }
        }
        public string SyncAccountName { get; set; }
        #endregion

        //EventDate에서 분리된 D-day
        public DateTime BasicDate { get; set; }

        private string _ddayBasicDateType;
        /// <summary>
        /// Dday Day의 기준이 되는 Date Type(Solar,Lunar)
        /// </summary>
        public string BasicDateType
        {
            get { return _ddayBasicDateType; }
            set
            {
                if (_ddayBasicDateType == value)
                    return;
                _ddayBasicDateType = value;
            }
        }

        private string _ddayTargetDateType;
        /// <summary>
        /// Dday DateType(Solar,Lunar)
        /// </summary>
        public string TargetDateType
        {
            get { return _ddayTargetDateType; }
            set
            {
                if (_ddayTargetDateType == value)
                    return;
                _ddayTargetDateType = value;
            }
        }

        private int _ddayAlarmAlertType;
        /// <summary>
        ///  Dday 기기 동기화 결과 팝업 창에서 씀.
        /// </summary>
        public int AlarmAlertType
        {
            get { return _ddayAlarmAlertType; }
            set
            {
                if (_ddayAlarmAlertType == value)
                    return;
                _ddayAlarmAlertType = value;
            }
        }

        private int _ddayAlarmMemlodyType;
        /// <summary>
        /// 0:MASTER_VOLUME
        /// </summary>
        public int AlarmMelodyType
        {
            get { return _ddayAlarmMemlodyType; }
            set
            {
                if (_ddayAlarmMemlodyType == value)
                    return;
                _ddayAlarmMemlodyType = value;
            }
        }

        private string _ddayAlarmMelody;
        /// <summary>
        /// Dday 멜로디 정보
        /// </summary>
        public string AlarmMelody
        {
            get { return _ddayAlarmMelody; }
            set
            {
                if (_ddayAlarmMelody == value)
                    return;
                _ddayAlarmMelody = value;
            }
        }

        private int _ddayAlertType;
        /// <summary>
        /// Dday 알림 방법 0:진동 1:무음
        /// </summary>
        public int AlertType
        {
            get { return _ddayAlertType; }
            set
            {
                if (_ddayAlertType == value)
                    return;
                _ddayAlertType = value;
            }
        }

        private DateTime _ddaySavedTime;
        /// <summary>
        /// Dday 최종 저장 시기
        /// </summary>
        public DateTime SavedTime
        {
            get { return _ddaySavedTime; }
            set
            {
                if (_ddaySavedTime == value)
                    return;
                _ddaySavedTime = value;
            }
        }

        private int _ddayIsNotify;
        /// <summary>
        /// Dday 알림 여부
        /// </summary>
        public int IsNofity
        {
            get { return _ddayIsNotify; }
            set
            {
                if (_ddayIsNotify == value)
                    return;
                _ddayIsNotify = value;
            }
        }

        /// <summary>
        ///  Dday남은일
        /// </summary>
        public string RemainedDay
        {
            // Recomputed on each read through CalcRemainedDay, so the text changes when the day
            // rolls over without any update call.
            get
            {
                return CalcRemainedDay();
            }
        }

        /// <summary>
        /// 남은일 수 계산 (지나간 것은 D+?일, 남은것은 D-?일)
        /// </summary>
        /// <returns></returns>
        private string CalcRemainedDay()
        {
            if (this.CalendarType != CalendarEnumType.CALENDARTYPE_DDAY)
                return "";

            string result = "D";

            DateTime start = this.EndTime.Date;

            DateTime today = DateTime.Today.Date;
            TimeSpan remainedDay;

            // D+ or D-
            if (this.EndTime > DateTime.Today)
            {
                // EndTime is compared with full time of day against today's midnight, so a target
                // at 10:00 today takes this branch and gives "D-0", while one at exactly midnight
                // today falls to the else branch and gives "D+0". Tomorrow gives "D-1", three days
                // ago gives "D+3".
                result += "-";
                remainedDay = start - today;
            }
            else
            {
                result += "+";
                remainedDay = today - start;
            }

            result += remainedDay.Days.ToString();

            return result;
        }

        /// <summary>
        /// Non-D-day items return Int32.MaxValue so an ascending sort puts them after every D-day.
        /// D-days return the signed day count from today to EndTime's date, e.g. -2 for a target
        /// two days ago, so past targets sort first.
        /// </summary>
        public int RemainedDayForSort
        {
            get
            {
                int result = Int32.MaxValue;

                // for Dday Sorting
                if (CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    DateTime start = this.EndTime.Date;
                    DateTime today = DateTime.Today.Date;
                    TimeSpan remainedDay;

                    remainedDay = start - today;
                    result = remainedDay.Days;
                }

                return result;
            }

        }
        /// <summary>
        ///   Dday남은일 색표시
        /// </summary>
        public string DDayColor
        {
            get
            {
                // Only D-day items get a color; every other type returns "Transparent".
                if (this.CalendarType != CalendarEnumType.CALENDARTYPE_DDAY)
                    return "Transparent";

                string result = string.Empty;

                DateTime start = this.EndTime.Date;

                DateTime today = DateTime.Today.Date;
                TimeSpan remainedDay;

                // D+ or D-
                remainedDay = start - today;
                int remainedDayAmount = remainedDay.Days;

                // The checks run in order and later ones overwrite earlier ones, giving six
                // buckets of days left: below 0, exactly 0, 1 to 3, 4 to 7, 8 to 30, and over 30.
                // For example 5 passes the ">= 1" and "> 3" tests but not "> 7", so the fourth
                // string wins.
                if (remainedDayAmount < 0)
                    result = "#FF6A6E71";
                if (remainedDayAmount == 0)
                    result = "#FF587086";
                if (remainedDayAmount >= 1)
                    result = "#FFD90E38";
                if (remainedDayAmount > 3)
                    result = "#FF089A16";
                if (remainedDayAmount > 7)
                    result = "#FF08539A";
                if (remainedDayAmount > 30)
                    result = "#FF2A2526";

                return result;
            }

        }
        /// <summary>
        /// Listview 에서 사용하는 체크 상태
        /// </summary>
        public bool IsChecked { get; set; }
        public bool IsSaved { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsNewItem { get; set; }
        public PriorityEnumType PriorityType { get; set; }

        /// <summary>
        /// Ranks HIGH 3, NORMAL 2, LOW 1 and NONE 0, so a descending sort lists high priority
        /// first; any other PriorityEnumType value also gives 0.
        /// </summary>
        public int PriorityTypeForSort
        {
            get
            {
                int retValue = 0;

                switch (this.PriorityType)
                {
                    case PriorityEnumType.HIGH:
                        retValue = 3;
                        break;
                    case PriorityEnumType.NORMAL:
                        retValue = 2;
                        break;
                    case PriorityEnumType.LOW:
                        retValue = 1;
                        break;
                    case PriorityEnumType.NONE:
                        retValue = 0;
                        break;
                }

                return retValue;
            }
        }

        public string IconType { get; set; }

        /// <summary>
        /// 제목내용 합쳐서 만들어주는 메소드
        /// </summary>
        public string DisplayText
        {
            get
            {
                String displayString = "";

                if (Subject.Length > 0)
                {
                    displayString = Subject;
                }
                else if (Detail.Length > 0)
                {
                    displayString = Detail;
                }

                if (CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    // The D-day count here uses StartTime with its time of day, unlike
                    // RemainedDay, which uses EndTime's date. TimeSpan.Days truncates toward zero,
                    // so a StartTime of 09:00 tomorrow gives "D-1", while 09:00 yesterday is only
                    // 15 hours back, so its Days is 0 and it shows "D-Day".
                    TimeSpan ts = StartTime - DateTime.Today;
                    if (ts.Days == 0) displayString = "D-Day " + displayString;
                    else if (ts.Days < 0) displayString = string.Format("D+{0} {1}", ts.Days * -1, displayString);
                    else displayString = string.Format("D-{0} {1}", ts.Days, displayString);
                }

                return displayString;
            }
        }


        public string StringStartDateTime
        {
            get
            {
                // The culture is built from the name in RegistryManager.LanguageCulture with
                // useUserOverride false, so the user's custom date settings in the OS are ignored;
                // "g" is the short date plus short time pattern. An unknown culture name makes the
                // CultureInfo constructor throw.
                DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo(RegistryManager.LanguageCulture, false).DateTimeFormat;
                return string.Format("{0}", StartTime.ToString("g", dateTimeFormatInfo));
            }

        }

        public string StringEndDateTime
        {
            get
            {
                // Same culture handling as StringStartDateTime, applied to EndTime.
                DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo(RegistryManager.LanguageCulture, false).DateTimeFormat;
                return string.Format("{0}", EndTime.ToString("g", dateTimeFormatInfo));
            }

        }
        /// <summary>
        /// iCal UID(N:1)
        /// </summary>
        public string UID { get; set; }
        /// <summary>
        /// Recurrence Exception Type(0:None,1:Add,2:Delete,3:Update)
        /// </summary>
        public RecurrenceExcptionType ExType { get; set; }
        /// <summary>
        /// Date of Recurrence Exception
        /// </summary>
        public DateTime ExDate { get; set; }
        /// <summary>
        /// List of Exception Items of Recurrence
        /// </summary>
        [XmlIgnore]
        public List<CalendarItem> ExItems { get; set; }

        // S-pen 데이터
        public List<CalendarSImageData> S_Image { get; set; }
        public List<CalendarSNoteData> S_SMemo { get; set; }
        public List<CalendarSNoteData> S_Note { get; set; }

        // Alarm count
        public int AlarmCount { get; set; }

        /// <summary>
        /// Four fixed alarm type and value slots alongside AlarmCount; Clone copies every slot.
        /// </summary>
        public string AlarmType_1 { get; set; }
        public int AlarmValue_1 { get; set; }

        public string AlarmType_2 { get; set; }
        public int AlarmValue_2 { get; set; }

        public string AlarmType_3 { get; set; }
        public int AlarmValue_3 { get; set; }

        public string AlarmType_4 { get; set; }
        public int AlarmValue_4 { get; set; }

        public int TitleSticker { get; set; }

        public int CalendarGroup
        {
            get { return _calendarGroup; }
            set { _calendarGroup = value; }
        }

        public string CalendarGroupName
        {
            get { return _calendarGroupName; }
            set { _calendarGroupName = value; }
        }

        public object Clone()
        {
            CalendarItem cloneObj = new CalendarItem();

            cloneObj.UniqueID = this.UniqueID;
            cloneObj.CalendarType = this.CalendarType;

            cloneObj.RecordID = this.RecordID;

            cloneObj.SUID = this.SUID;
            cloneObj.Type = this.Type;
            cloneObj.Subject = this.Subject;
            cloneObj.Detail = this.Detail;
            cloneObj.Location = this.Location;
            cloneObj.StartTime = this.StartTime;
            cloneObj.EndTime = this.EndTime;
            cloneObj.AlarmType = this.AlarmType;
            cloneObj.AlarmMinutes = this.AlarmMinutes;
            cloneObj.RecurrenceType = this.RecurrenceType;
            cloneObj.RecurrenceEvery = this.RecurrenceEvery;
            cloneObj.RecurrenceFlag = this.RecurrenceFlag;
            cloneObj.RecurrenceExpireType = this.RecurrenceExpireType;
            cloneObj.RecurrenceExpireValue = this.RecurrenceExpireValue;
            cloneObj.RecurrenceExpireDate = this.RecurrenceExpireDate;
            cloneObj.RecurrenceStartDate = this.RecurrenceStartDate;
            cloneObj.Priority = this.Priority;
            cloneObj.DoneState = this.DoneState;
            cloneObj.IsAllDay = this.IsAllDay;
            cloneObj.IsHoliday = this.IsHoliday;
            cloneObj.AlarmTargetDate = this.AlarmTargetDate;
            cloneObj.AlarmBeforeTargetValue = this.AlarmBeforeTargetValue;
            cloneObj.AlarmBeforeTargetTime = this.AlarmBeforeTargetTime;
            cloneObj.RecurrenceEveryDate = this.RecurrenceEveryDate;
            cloneObj.Sensitivity = this.Sensitivity;
            cloneObj.Status = this.Status;
            cloneObj.Attendees = this.Attendees;

            cloneObj.BasicDate = this.BasicDate;
            cloneObj.BasicDateType = this.BasicDateType;
            cloneObj.TargetDateType = this.TargetDateType;
            cloneObj.AlarmAlertType = this.AlarmAlertType;
            cloneObj.AlarmMelodyType = this.AlarmMelodyType;
            cloneObj.AlarmMelody = this.AlarmMelody;
            cloneObj.AlertType = this.AlertType;
            cloneObj.SavedTime = this.SavedTime;
            cloneObj.IsNofity = this.IsNofity;
            cloneObj.IsChecked = this.IsChecked;
            cloneObj.IsSaved = this.IsSaved;
            // The backing field is set directly, so the copy reports IsClone true while the source
            // keeps its own flag.
            cloneObj._isClone = true;
            cloneObj.CalendarItemViewType = this.CalendarItemViewType;
            cloneObj.PriorityType = this.PriorityType;
            cloneObj.CategoryNames = this.CategoryNames;
            cloneObj.IsCannotResizning = this.IsCannotResizning;
            cloneObj.DateType = this.DateType;
            cloneObj.IconType = this.IconType;

            cloneObj.UID = this.UID;
            cloneObj.ExType = this.ExType;
            cloneObj.ExDate = this.ExDate;
            // The copy gets a new exception list, so adding or removing exceptions on it leaves
            // the source's list unchanged, but the CalendarItem objects inside are the same
            // instances. A null list stays null on the copy.
            if (this.ExItems != null && this.ExItems.Count >= 0)
            {
                cloneObj.ExItems = new List<CalendarItem>();
                foreach (CalendarItem ex in this.ExItems)
                {
                    cloneObj.ExItems.Add(ex);
                }
            }

            // The S-pen lists are shared by reference, so a change to their contents shows on both
            // the source and the copy.
            cloneObj.S_Image = this.S_Image;
            cloneObj.S_SMemo = this.S_SMemo;
            cloneObj.S_Note = this.S_Note;

            cloneObj.CalendarGroup = this.CalendarGroup;
            cloneObj.CalendarGroupName = this.CalendarGroupName;

            cloneObj.AlarmCount = this.AlarmCount;
            cloneObj.AlarmType_1 = this.AlarmType_1;
            cloneObj.AlarmType_2 = this.AlarmType_2;
            cloneObj.AlarmType_3 = this.AlarmType_3;
            cloneObj.AlarmType_4 = this.AlarmType_4;
            cloneObj.AlarmValue_1 = this.AlarmValue_1;
            cloneObj.AlarmValue_2 = this.AlarmValue_2;
            cloneObj.AlarmValue_3 = this.AlarmValue_3;
            cloneObj.AlarmValue_4 = this.AlarmValue_4;

            cloneObj.TitleSticker = this.TitleSticker;

            return cloneObj;
        }

        /// <summary>
        /// Compares only year, month and day, ignoring time of day and DateTimeKind, so 23:59 and
        /// 00:01 of one day match.
        /// </summary>
        private bool IsSameDay(DateTime date1, DateTime date2)
        {
            bool ret = true;
            if (date1.Year != date2.Year) ret = false;
            if (date1.Month != date2.Month) ret = false;
            if (date1.Day != date2.Day) ret = false;

            return ret;
        }

        /// <summary>
        /// Returns true only when both items have the CalendarType passed as type and their key
        /// fields match; a null target, differing types, or a type with no branch below (for
        /// example CALENDARTYPE_NONE) give false. Location, alarms and recurrence are never
        /// compared.
        /// </summary>
        public bool Compare(CalendarItem target, CalendarEnumType type)
        {
            if (target == null)
            {
                return false;
            }

            CalendarItem source = this;

            // Outlook은 현재 상태에서 반복 일정 Compare 외의 비교하는 기능이 없다.

            if (type == source.CalendarType &&
                type == target.CalendarType)
            {
                // For Todo Item Check.

                if (source.CalendarType == CalendarEnumType.CALENDARTYPE_DEFAULT &&
                    source.Type == "1" &&
                    target.CalendarType == CalendarEnumType.CALENDARTYPE_DEFAULT &&
                    target.Type == "1")
                {
                    // This DEFAULT-with-Type-"1" rule has to stay ahead of the general DEFAULT
                    // rule below, which would otherwise demand exact start and end times for these
                    // entries.
                    return
                        source.Subject == target.Subject &&
                        source.Detail == target.Detail &&
                        IsSameDay(source.StartTime, target.StartTime) &&
                        IsSameDay(source.EndTime, target.EndTime);
                }

                // Plain schedule events match only when StartTime and EndTime are equal to the
                // tick (DateTime equality ignores Kind) and Detail and Subject are equal.
                if (source.CalendarType == CalendarEnumType.CALENDARTYPE_DEFAULT &&
                    target.CalendarType == CalendarEnumType.CALENDARTYPE_DEFAULT)
                {
                    // 반복 일정에 대한 Compare
                    bool bRet = source.Detail == target.Detail &&
                        source.StartTime == target.StartTime &&
                        source.EndTime == target.EndTime &&
                        source.Subject == target.Subject;
                    return bRet;
                }

                if (source.CalendarType == CalendarEnumType.CALENDARTYPE_TODO &&
                     target.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    // To-dos match on subject, detail and the calendar day of start and end, so a
                    // time-of-day change alone does not make them differ.
                    return source.Subject == target.Subject &&
                    source.Detail == target.Detail &&
                    IsSameDay(source.StartTime, target.StartTime) &&
                    IsSameDay(source.EndTime, target.EndTime);
                }


                if (source.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY &&
                    target.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    // D-days match on subject, detail, the day of BasicDate and the day of
                    // EndTime; StartTime is not checked.
                    return
                        source.Subject == target.Subject &&
                        source.Detail == target.Detail &&
                        IsSameDay(source.BasicDate, target.BasicDate) &&
                        IsSameDay(source.EndTime, target.EndTime);
                }

            }
            return false;
        }

        /// <summary>
        /// Calendar Item 을 설정 하는 메서드
        /// </summary>
        /// <param name="item">Calendar Item</param>
        /// <param name="fieldName">Field Name</param>
        /// <param name="value">Field Value</param>
        public static void SetItemField(CalendarItem item, string fieldName, string value)
        {
        }

        /// <summary>
        /// Walks the device item's properties in list order and passes each non-empty string value,
        /// with its property name, to SetItemField on this item.
        /// </summary>
        public void MakeDevCalendarItemList(IDataItem item)
        {
            List<IProperty> listProperty = item.PropertyList;

            for (int i = 0; i < listProperty.Count; i++)
            {
                // The cast lets a null Value through, where IsNullOrEmpty skips it, but throws
                // InvalidCastException if a Value holds a non-string object.
                string strProperty = (string)listProperty[i].Value;
                if (!string.IsNullOrEmpty(strProperty))
                {
                    SetItemField(this, listProperty[i].Name, strProperty);
                }
            }
        }

        /// <summary>
        /// True when the item's span overlaps the target span, with both ends exclusive: ranges
        /// that only touch do not count. With an item from 10:00 to 11:00, a target from 11:00 to
        /// 12:00 gives false and one from 10:30 to 10:31 gives true.
        /// </summary>
        public bool CoveringDate(DateTime targetStart, DateTime targetEnd)
        {
            bool ret = true;

            if (targetEnd.CompareTo(StartTime) <= 0 || targetStart.CompareTo(EndTime) >= 0)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Flag for saving data
        /// </summary>
        public bool IsDummy { get; set; }

        /// <summary>
        /// The constructor resets this to false; Clone sets it to true on the copy.
        /// </summary>
        private bool _isClone = false;
        public bool IsClone
        {
            get
            {
                return _isClone;
            }

            set
            {
                _isClone = value;
            }
        }

        public ViewType CalendarItemViewType { get; set; }
        public string AlarmUnit { get; set; }
        public string ToDoDoneState { get; set; }

        public bool IsCannotResizning { get; set; }

        public enum ViewType
        {
            HEAD,
            BODY,
            TAIL,
            ALL
        }

        public static bool CheckEmailFormat(string emailStr)
        {
            if (emailStr != null && emailStr.Length > 0)
            {
                if (emailStr.Contains("@"))
                {
                    int at = emailStr.LastIndexOf("@");
                    int dot = emailStr.LastIndexOf(".");
                    if (at < dot)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns a trimmed copy fitted to a device's field limits and leaves this item unchanged.
        /// dicInfo maps field codes to DataFieldInfo. To-dos look up codes 589901 and 589902 for
        /// title and detail, while other types use the TITLE, DETAIL and LOCATION members of
        /// PROFILECATEGORY_CALENDAR.
        /// </summary>
        public CalendarItem GetAdjustedItem(Dictionary<int, DataFieldInfo> dicInfo)
        {
            int subjectLength = 0;
            int detailLength = 0;
            int locationLength = 0;
            int codepage = 0;
            int fieldCode = 0;
            bool isToDo = CalendarType == CalendarEnumType.CALENDARTYPE_TODO ? true : false;
            if (isToDo)
            {
                fieldCode = 589901;
            }
            else
            {
                fieldCode = (int)PROFILECATEGORY_CALENDAR.TITLE;
            }

            if (dicInfo.ContainsKey(fieldCode))
            {
                DataFieldInfo dataField = dicInfo[fieldCode];
                subjectLength = dataField.maxLength;
                // The code page comes from the title field's charset; the detail charset is used
                // only when the title gave 0, and location has no charset of its own, so it uses
                // whichever was found.
                codepage = ImportPrePIMSData.Charset2CodePage(dataField.charset);
            }

            if (isToDo)
            {
                fieldCode = 589902;
            }
            else
            {
                fieldCode = (int)PROFILECATEGORY_CALENDAR.DETAIL;
            }

            if (dicInfo.ContainsKey(fieldCode))
            {
                DataFieldInfo dataField = dicInfo[fieldCode];
                detailLength = dataField.maxLength;

                if (codepage == 0)
                {
                    codepage = ImportPrePIMSData.Charset2CodePage(dataField.charset);
                }
            }

            // To-dos never look up a location limit, so locationLength stays 0 and their Location
            // is always cut to "" below.
            if (!isToDo)
            {
                if (dicInfo.ContainsKey((int)PROFILECATEGORY_CALENDAR.LOCATION))
                {
                    DataFieldInfo dataField = dicInfo[(int)PROFILECATEGORY_CALENDAR.LOCATION];
                    locationLength = dataField.maxLength;
                }
            }

            CalendarItem item = this.Clone() as CalendarItem;
            // With no title limit (or no title field) and an empty detail, the subject text is
            // moved into Detail first, because the Substring below then cuts Subject to length 0.
            if (subjectLength == 0 && item.Detail.Length == 0)
            {
                item.Detail = item.Subject;
            }

            // Code page 1200 is UTF-16, two bytes per character, so a byte limit is halved into a
            // character count: maxLength 100 keeps at most 50 characters. A field missing from
            // dicInfo keeps length 0 and is emptied, and a null Subject, Detail or Location throws
            // on its Length.
            item.Subject = item.Subject.Substring(0, Math.Min(item.Subject.Length, codepage == 1200 ? subjectLength / 2 : subjectLength));
            item.Detail = item.Detail.Substring(0, Math.Min(item.Detail.Length, codepage == 1200 ? detailLength / 2 : detailLength));
            item.Location = item.Location.Substring(0, Math.Min(item.Location.Length, codepage == 1200 ? locationLength / 2 : locationLength));

            return item;
        }

        /// <summary>
        /// Builds display strings keyed by the names that GetMatchFieldName(string) maps to
        /// captions. Subject and Detail are always present; schedule events add start, end,
        /// location, exception dates and group, to-dos add start and end dates, and other types add
        /// only AlarmValue. Recurrence keys follow unless IsSimple is true, so the keys and their
        /// order depend on CalendarType, IsSimple and RecurrenceType.
        /// </summary>
        public Dictionary<string, string> GetDataDictionary(bool IsSimple = false)
        {
            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas.Add("Subject", SimpleString(this.Subject));
            datas.Add("Detail", SimpleString(this.Detail));

            if (this.CalendarType == CalendarEnumType.CALENDARTYPE_DEFAULT)
            {

                // The "u" pattern writes the stored value as it is with a trailing Z and does not
                // convert it to UTC.
                datas.Add("StartTime", this.StartTime.ToString("u"));
                datas.Add("EndTime", this.EndTime.ToString("u"));
                datas.Add("Location", SimpleString(this.Location));

                // Exception dates are joined with commas in the current culture's short date
                // pattern. When there are none the key is still added with an empty value, so an
                // item without exceptions has the same keys as one with them.
                if (this.ExItems != null && this.ExItems.Count > 0)
                {
                    string expItemDate = "";

                    foreach (CalendarItem exItem in this.ExItems)
                    {
                        if (expItemDate == "")
                        {
                            expItemDate = exItem.ExDate.ToString("d");
                        }
                        else
                        {
                            expItemDate += ("," + exItem.ExDate.ToString("d"));
                        }
                    }
                    datas.Add("ExItemDate", expItemDate);
                }
                else
                {
                    datas.Add("ExItemDate", "");
                }

                if (!string.IsNullOrEmpty(this.CalendarGroupName))
                {
                    datas.Add("Group", this.CalendarGroupName);
                }
                else
                {
                    // An empty or null group name is shown as the default-group resource text.
                    datas.Add("Group", Res.MNU_Defalut);
                }

            }
            else if (this.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {   
                // A year past 4500 is shown as the empty-value resource text rather than as a
                // date; the same rule applies to EndTime below.
                if (this.StartTime.Year > 4500)
                {
                    datas.Add("StartTime", Res.MNU_Empty);
                }
                else
                {
                    datas.Add("StartTime", this.StartTime.ToString("d"));
                }

                if (this.EndTime.Year > 4500)
                {
                    datas.Add("EndTime", Res.MNU_Empty);
                }
                else
                {
                    datas.Add("EndTime", this.EndTime.ToString("d"));
                }
            }


            // Added after the type-specific keys and before any recurrence keys, so its position
            // in the dictionary depends on CalendarType.
            datas.Add("AlarmValue", GetAlarmTimeString());

            if (IsSimple == false)
            {
                GetRecurrenceDictionary(ref datas);
            }

            return datas;
        }

        /// <summary>
        /// The first pattern removes the literal two-character texts backslash-r, backslash-n and
        /// backslash-t (escaped text, not control characters). The second replaces every whitespace
        /// character, real line breaks and tabs included, with one space without merging runs, so
        /// "a", CR, LF, "b" becomes "a", two spaces, "b". Null and "" come back unchanged, and so
        /// does the input if Regex throws.
        /// </summary>
        public static string SimpleString(string OrgStr)
        {
            try
            {
                if (OrgStr != null && OrgStr != "")
                {

                    string IsValidStr = Regex.Replace(OrgStr, @"\\r|\\n|\\t", "");
                    IsValidStr = Regex.Replace(IsValidStr, @"\s", " ");
                    return IsValidStr;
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
        /// Adds nothing when RecurrenceType is null, empty or "0". Otherwise it adds six keys in
        /// fixed order; Dictionary.Add throws on a key that already exists, so this runs once per
        /// dictionary. The raw "RecurrenceExpireType" key has no case in GetMatchFieldName(string),
        /// which gives it an empty caption.
        /// </summary>
        private void GetRecurrenceDictionary(ref Dictionary<string, string> data)
        {

            if (string.IsNullOrEmpty(this.RecurrenceType) || this.RecurrenceType == "0")
                return;

            data.Add("RecurrenceEvery", this.RecurrenceEvery.ToString());
            data.Add("RecurrenceExpireDate", GetDayFromUniversalTime(this.RecurrenceExpireDate));
            data.Add("GetRecurrenceExpireTypeString", GetRecurrenceExpireTypeString());

            data.Add("RecurrenceFlag", this.RecurrenceFlag.ToString());
            data.Add("GetRecurrenceTypeString", GetRecurrenceTypeString());

            data.Add("RecurrenceExpireType", this.RecurrenceExpireType);
        }

        /// <summary>
        /// Gives "" for year 1 or below (such as the DateTime.MinValue default) and for year 3000
        /// or later. Otherwise it takes the "u" text up to its first space, which leaves only the
        /// date part in yyyy-MM-dd form.
        /// </summary>
        private string GetDayFromUniversalTime(DateTime dtUnivTime)
        {
            if (dtUnivTime.Year <= 1 || dtUnivTime.Year >= 3000)
                return string.Empty;

            string Output = dtUnivTime.ToString("u");
            string[] Location = Output.Split(new String[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (Location[0] != null)
                return Location[0];

            return string.Empty;
        }

        /// <summary>
        /// Localized counterpart of RecurrenceTypeString: codes "4" and "6" add the literal "Nth"
        /// after the monthly and yearly resources, and any code other than "0" to "6" gives "".
        /// </summary>
        private string GetRecurrenceTypeString()
        {
            string RecurrenceTypeString = string.Empty;

            switch (this.RecurrenceType)
            {
                case "0":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_BloodTypeNone;
                    break;
                case "1":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceDaily;
                    break;
                case "2":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceWeekly;
                    break;
                case "3":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceMonthly;
                    break;
                case "4":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceMonthly + "Nth";
                    break;
                case "5":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceYearly;
                    break;
                case "6":
                    RecurrenceTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceYearly + "Nth";
                    break;
            }

            return RecurrenceTypeString;
        }

        /// <summary>
        /// Maps expire codes "0", "1" and "2" to the end-time, occurrence-count and does-not-end
        /// resources; any other value, null included, gives "".
        /// </summary>
        private string GetRecurrenceExpireTypeString()
        {
            string RecurrenceExpireTypeString = string.Empty;

            switch (this.RecurrenceExpireType)
            {
                case "0":
                    RecurrenceExpireTypeString = Kies.Locale.Resources.Res.MNU_EndTime;
                    break;
                case "1":
                    RecurrenceExpireTypeString = Kies.Locale.Resources.Res.MNU_Occurrence;
                    break;
                case "2":
                    RecurrenceExpireTypeString = Kies.Locale.Resources.Res.MNU_RecurrenceDoesNotEnd;
                    break;
            }

            return RecurrenceExpireTypeString;
        }

        /// <summary>
        /// Unlike AlarmTypeString, this matches the alarm type case-insensitively and also handles
        /// DAY and WEEK. AlarmMinutes is printed unchanged before the unit with no separator, so 2
        /// with "hour" gives "2" followed by Res.MNU_Time, and an unknown type gives the bare
        /// number. A null AlarmType throws on ToUpperInvariant.
        /// </summary>
        private string GetAlarmTimeString()
        {
            string alarmTypeString = string.Empty;

            switch (this.AlarmType.ToUpperInvariant())
            {
                case "MINUTE":
                    alarmTypeString = Kies.Locale.Resources.Res.MNU_DetailWindowMinute;
                    break;
                case "HOUR":
                    alarmTypeString = Kies.Locale.Resources.Res.MNU_Time;
                    break;
                case "DAY":
                    alarmTypeString = Kies.Locale.Resources.Res.MNU_DetailWindowDay;
                    break;
                case "WEEK":
                    alarmTypeString = Kies.Locale.Resources.Res.MNU_DetailWindowWeek;
                    break;
            }

            return this.AlarmMinutes.ToString() + alarmTypeString;
        }

        /// <summary>
        /// Returns the newData entries whose values differ from oldData once all spaces are
        /// removed, so "a b" and "ab" count as equal, and null counts the same as "". Entries are
        /// paired by enumeration position, not by key, so both dictionaries must hold the same keys
        /// added in the same order, as GetDataDictionary gives for items with the same
        /// CalendarType, IsSimple flag and recurrence state.
        /// </summary>
        public static Dictionary<string, string> GetDataDiff(Dictionary<string, string> oldData, Dictionary<string, string> newData)
        {
            Dictionary<string, string> dictRet = new Dictionary<string, string>();

            Dictionary<string, string>.Enumerator emsIno = oldData.GetEnumerator();
            Dictionary<string, string>.Enumerator emsItem = newData.GetEnumerator();

            while (emsItem.MoveNext())
            {
                emsIno.MoveNext();

                string Key = string.IsNullOrEmpty(emsItem.Current.Key) ? string.Empty : emsItem.Current.Key;
                string Value = string.IsNullOrEmpty(emsItem.Current.Value) ? string.Empty : emsItem.Current.Value;
                string OldValue = string.IsNullOrEmpty(emsIno.Current.Value) ? string.Empty : emsIno.Current.Value;

                if (Value.Replace(" ", "") != OldValue.Replace(" ", ""))
                {
                    if (!(string.IsNullOrEmpty(Value) && string.IsNullOrEmpty(OldValue)))
                        dictRet.Add(Key, Value);
                }
            }

            return dictRet;
        }

        /// <summary>
        /// Maps PROFILECATEGORY_CALENDAR members to localized field captions; any member without a
        /// case falls back to the title caption.
        /// </summary>
        public static string GetMatchFieldName(PROFILECATEGORY_CALENDAR enumValue)
        {
            PROFILECATEGORY_CALENDAR type = enumValue;

            switch (type)
            {
                case PROFILECATEGORY_CALENDAR.TITLE:
                    return Res.MNU_Title;

                case PROFILECATEGORY_CALENDAR.STARTTIME:
                    return Res.MNU_StartTime;

                case PROFILECATEGORY_CALENDAR.ENDTIME:
                    return Res.MNU_EndTime;

                case PROFILECATEGORY_CALENDAR.DETAIL:
                    return Res.MNU_Contents;

                case PROFILECATEGORY_CALENDAR.ALARM:
                    return Res.MNU_Alarm;

                case PROFILECATEGORY_CALENDAR.LOCATION:
                    return Res.MNU_Location;

                case PROFILECATEGORY_CALENDAR.ALLDAY:
                    return Res.MNU_AllDay;

                case PROFILECATEGORY_CALENDAR.RECURRENCEEXPIREDATE:
                    return Res.MNU_RecurrenceExpireDate;

                case PROFILECATEGORY_CALENDAR.RECURRENCEEXPIRETYPESTRING:
                    return Res.MNU_GetRecurrenceExpireTypeString;

                case PROFILECATEGORY_CALENDAR.RECURRENCEEXPIREVALUE:
                    return Res.MNU_RecurrenceExpireValue;

                case PROFILECATEGORY_CALENDAR.RECURRENCESTARTDATE:
                    return Res.MNU_RecurrenceStartDate;

                case PROFILECATEGORY_CALENDAR.RECURRENCEEVERY:
                    return Res.MNU_RecurrenceEvery;

                case PROFILECATEGORY_CALENDAR.RECURRENCETYPESTRING:
                    return Res.MNU_GetRecurrenceTypeString;

                case PROFILECATEGORY_CALENDAR.RECURRENCEFLAG:
                    return Res.MNU_RecurrenceFlag;

                case PROFILECATEGORY_CALENDAR.RECURRENCEEXCEPTION:
                    return Res.MNU_RecurrenceException;

                default:
                    return Res.MNU_Title;
            }
        }

        /// <summary>
        /// Turns the GetDataDictionary keys into captions by routing them through the enum
        /// overload. "Group" joins two resources with a space, and unknown keys such as
        /// "RecurrenceExpireType" give "" rather than the enum overload's title fallback.
        /// </summary>
        public static string GetMatchFieldName(string enumString)
        {
            switch (enumString)
            {
                case "Subject":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.TITLE);

                case "StartTime":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.STARTTIME);

                case "EndTime":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.ENDTIME);

                case "Detail":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.DETAIL);

                case "AlarmValue":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.ALARM);

                case "Location":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.LOCATION);

                case "AllDay":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.ALLDAY);

                case "RecurrenceExpireDate":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCEEXPIREDATE);

                case "GetRecurrenceExpireTypeString":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCEEXPIRETYPESTRING);

                case "RecurrenceStartDate":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCESTARTDATE);

                case "RecurrenceEvery":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCEEVERY);

                case "GetRecurrenceTypeString":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCETYPESTRING);

                case "RecurrenceFlag":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCEFLAG);

                case "ExItemDate":
                    return GetMatchFieldName(PROFILECATEGORY_CALENDAR.RECURRENCEEXCEPTION);

                case "Group":
                    return Res.MNU_Calendar + " " + Res.MNU_Group;

                default:
                    return string.Empty;
            }
        }
    }
}
