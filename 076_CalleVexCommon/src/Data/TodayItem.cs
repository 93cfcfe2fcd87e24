/*
 * Presents a D-day record or a calendar record (schedule or anniversary) as one list row, with
 * Type choosing which record is live. The DDay and Calendar constructors and Update put the real
 * record in one slot and an empty placeholder in the other. Date and Content read from the live
 * record on each get and write through to it on set. The fields _date and _content keep the last
 * value for when no matching record exists. DateString, DateDiff, IsHoliday and ICon are computed
 * on each read from Type, the record, resource strings and, for custom icons, PhoneInfo and
 * ModelName. Clone copies both records so that a copy can be edited on its own.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class TodayItem : INotifyPropertyChanged, ICloneable
    {
        #region [field area]

        bool _isDataChanged;
        bool isChecked;
        bool isDeleted;

        /// <summary>
        /// This field is overwritten by every read of ICon, so a value set through the setter lasts
        /// only until the next read.
        /// </summary>
        BitmapImage _icon;

        DateTime _date;
        /// <summary>
        /// Holds the last DateDiff text. It is returned as stored only when Type is not DDay,
        /// Schedule or Anniversary.
        /// </summary>
        string dateDiff;

        string _content;

        private PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region [constructor area]

        /// <summary>
        /// DDay and Calendar stay null here. Members that read Calendar without a check, such as
        /// DoneState, StartTime and PriorityType for a schedule, need Calendar assigned before use.
        /// </summary>
        public TodayItem()
        {
        }

        public TodayItem(DDayItem item)
        {
            // Type is set before Date, so the Date setter at the end sees TodayType.DDay and
            // writes TargetDate back into the same DDay record.
            this.DDay = item;
            this.Calendar = new CalendarItem();
            this.ID = DDay.RecordID;
            this.AlarmType = DDay.AlarmAlertType;
            // AlarmTypeString starts from the same resource string whatever AlarmType holds.
            this.AlarmTypeString = Res.SCH_DetailWnd_None;
            this.Type = TodayType.DDay;
            _content = item.Content;
            this.Date = item.TargetDate;
        }

        public TodayItem(CalendarItem item)
        {
            this.DDay = new DDayItem();
            this.Calendar = item;
            this.ID = Calendar.RecordID;
            this.AlarmType = Calendar.AlarmAlertType;
            this.AlarmTypeString = Res.SCH_DetailWnd_None;

            // Calendar type "0" becomes Schedule and "1" becomes Anniversary; any other string
            // leaves Type at its default.
            if (item.Type.Equals("0"))
            {
                this.Type = TodayType.Schedule;
            }
            else if (item.Type.Equals("1"))
            {
                this.Type = TodayType.Anniversary;
            }

            _content = item.Detail;
            this.Date = item.StartTime;

        }

        /// <summary>
        /// With no DDay or Calendar, the Date and Content getters return the values stored here.
        /// CurrentDate is fixed at construction, so a D-day counts from the moment the item was
        /// created.
        /// </summary>
        public TodayItem(int id, int syncStatus, DateTime date, TodayType type, string content)
        {
            this.ID = id;
            this.SyncStatus = syncStatus;
            this.Type = type;
            this.Date = date;
            this.Content = content;
            this.CurrentDate = DateTime.Now;
        }

        #endregion

        #region [inner class area]

        /// <summary>
        /// 전화기 정보
        /// </summary>
        public DiaryPhone PhoneInfo
        {
            get;
            set;
        }

        public string ModelName
        {
            get;
            set;
        }

        /// <summary>
        /// 오늘의 일정 알람 타입
        /// </summary>
        public int AlarmType
        {
            get;
            set;
        }

        /// <summary>
        /// 오늘의 일정 알람 타입명
        /// </summary>
        public string AlarmTypeString
        {
            get;
            set;
        }

        /// <summary>
        /// 타입
        /// </summary>
        public TodayType Type
        {
            get;
            set;
        }

        /// <summary>
        /// 오늘의 일정 시간 표기 타입
        /// </summary>
        public string Start_Time_Type
        {
            get;
            set;
        }

        /// <summary>
        /// 공휴일 타입
        /// </summary>
        [XmlIgnore]
        public string IsHoliday
        {
            get
            {
                if (this.Type == TodayType.Anniversary && Calendar != null)
                {
                    // The comparison ignores case, so "set" or "Set" also yields the on resource
                    // string.
                    if (Calendar.IsHoliday.ToUpper().Equals("SET"))
                    {
                        return Res.PHB_On;
                    }
                    else
                    {
                        return Res.PHB_Off;
                    }
                }
                else
                {
                    return Res.PHB_Off;
                }
            }
        }

        /// <summary>
        /// 내용
        /// </summary>
        public string Content
        {
            get
            {
                // The getter also refreshes _content from the live record, so edits made directly
                // on DDay or Calendar show on the next read.
                if (this.Type == TodayType.DDay && DDay != null)
                {
                    _content = DDay.Content;
                }
                else if (this.Type == TodayType.Schedule || this.Type == TodayType.Anniversary)
                {
                    if (Calendar != null)
                    {
                        _content = Calendar.Detail;
                    }
                }
                return _content;
            }
            set
            {
                _content = value;

                // The value is kept in _content and also written to the live record, so the record
                // and the row stay in step.
                if (this.Type == TodayType.DDay && DDay != null)
                {
                    DDay.Content = value;
                }
                else if (this.Type == TodayType.Schedule || this.Type == TodayType.Anniversary)
                {
                    if (Calendar != null)
                    {
                        Calendar.Detail = value;
                    }
                }

                Notify("Content");
            }
        }

        /// <summary>
        /// 일정 중요한 일을 의미함
        /// </summary>
        public PriorityEnumType PriorityType
        {
            get
            {
                // Only schedules carry a priority, read from Calendar; every other type reports
                // NONE.
                if (this.Type == TodayType.Schedule)
                {
                    return Calendar.PriorityType;
                }

                return PriorityEnumType.NONE;
            }
        }

        /// <summary>
        /// Date문자열
        /// </summary>
        [XmlIgnore]
        public string DateString
        {
            get
            {
                string type = string.Empty;
                string dayStr = string.Empty;

                if (this.Type == TodayType.DDay && DDay != null)
                {
                    // A TargetDateType of "LUNAR" in any case gets the lunar label, and any other
                    // value gets the solar label. If no matching record exists, the label stays
                    // empty and the output ends with "()".
                    if (DDay.TargetDateType.ToUpper().Equals("LUNAR"))
                    {
                        type = Res.PHB_CSV_Lunar;
                    }
                    else
                    {
                        type = Res.PHB_CSV_Solar;
                    }
                }
                else if (this.Type == TodayType.Schedule || this.Type == TodayType.Anniversary)
                {
                    if (Calendar != null)
                    {
                        if (Calendar.DateType.ToUpper().Equals("LUNAR"))
                        {
                            type = Res.PHB_CSV_Lunar;
                        }
                        else
                        {
                            type = Res.PHB_CSV_Solar;
                        }
                    }
                }

                // This reads the _date field rather than the Date getter, so it reflects the last
                // value cached by a Date get or set. The result looks like "2014-03-05 (day label)
                // (calendar label)".
                switch (_date.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        dayStr = Res.CTM_Day;
                        break;
                    case DayOfWeek.Monday:
                        dayStr = Res.TAB_Mon;
                        break;
                    case DayOfWeek.Tuesday:
                        dayStr = Res.TAB_Tue;
                        break;
                    case DayOfWeek.Wednesday:
                        dayStr = Res.TAB_Wed;
                        break;
                    case DayOfWeek.Thursday:
                        dayStr = Res.TAB_Thu;
                        break;
                    case DayOfWeek.Friday:
                        dayStr = Res.TAB_Fri;
                        break;
                    case DayOfWeek.Saturday:
                        dayStr = Res.TAB_Sat;
                        break;
                }

                return string.Format("{0} ({1}) ({2})", _date.ToString("yyyy-MM-dd"), dayStr, type);
            }
        }

        /// <summary>
        /// Date문자열
        /// </summary>
        [XmlIgnore]
        public string DateString2
        {
            get
            {
                // Like DateString, this uses the cached _date; 5 March 2014 gives "2014/03/05".
                return _date.ToString("yyyy/MM/dd");
            }
        }

        /// <summary>
        /// 날짜
        /// </summary>
        public DateTime Date
        {
            get
            {
                // Reading Date first copies the live record's date into _date, which DateString
                // and DateString2 then use.
                if (this.Type == TodayType.DDay && DDay != null)
                {
                    _date = DDay.TargetDate;
                }
                else if (this.Type == TodayType.Schedule || this.Type == TodayType.Anniversary)
                {
                    if (Calendar != null)
                    {
                        _date = Calendar.StartTime;
                    }
                }
                return _date;
            }
            set
            {
                _date = value;
                if (this.Type == TodayType.DDay && DDay != null)
                {
                    DDay.TargetDate = value;
                }
                else if (this.Type == TodayType.Schedule || this.Type == TodayType.Anniversary)
                {
                    if (Calendar != null)
                    {
                        Calendar.StartTime = value;
                    }
                }
                // DateDiff is notified because the D-day count depends on Date.
                Notify("DateDiff");
            }
        }

        public DDayItem DDay
        {
            get;
            set;
        }

        public CalendarItem Calendar
        {
            get;
            set;
        }

        public OperationMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// 일정 DoneState
        /// </summary>
        public string DoneState
        {
            get
            {
                return Calendar.DoneState;
            }
            // The value is dropped when Calendar is null. ICon is notified because a schedule's
            // default icon is chosen by DoneState.
            set
            {
                if (Calendar != null)
                {
                    Calendar.DoneState = value;
                    Notify("ICon");
                }
            }
        }

        /// <summary>
        /// 일정 시작 시간
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return Calendar.StartTime;

            }
            // Like DoneState, the setter does nothing without a Calendar, while the getter reads
            // Calendar directly.
            set
            {
                if (Calendar != null)
                {
                    Calendar.StartTime = value;
                    Notify("StartTime");
                }
            }
        }

        public bool AlarmChecked
        {
            get;
            set;
        }

        public bool RecurrenceChecked
        {
            get;
            set;
        }

        #endregion

        #region [attribute area]

        /// <summary>
        /// 데이터가 변경되는지의 여부
        /// </summary>
        [XmlIgnore]
        public bool IsDataChanged
        {
            get
            {
                return this._isDataChanged;
            }
            set
            {
                this._isDataChanged = value;
                Notify("IsDataChanged");
            }
        }

        /// <summary>
        /// 체크 유무 판단
        /// </summary>
        [XmlIgnore]
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    Notify("IsChecked");
                }
            }
        }

        [XmlIgnore]
        public bool IsDeleted
        {
            get
            {
                return this.isDeleted;
            }
            set
            {
                if (this.isDeleted != value)
                {
                    this.isDeleted = value;
                    Notify("IsDeleted");
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        [XmlIgnore]
        public int ID
        {
            get;
            set;
        }

        [XmlIgnore]
        public int SyncStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Icon
        /// </summary>
        [XmlIgnore]
        public BitmapImage ICon
        {
            get
            {
                // The icon is rebuilt on every read, so notifying ICon is enough to make bindings
                // pick up a new DoneState or IconType.
                _icon = GetTodayIcon(this);
                return _icon;
            }
            set
            {
                _icon = value;
                Notify("ICon");
            }
        }

        /// <summary>
        /// 현재 날짜
        /// </summary>
        [XmlIgnore]
        public DateTime CurrentDate
        {
            get;
            set;
        }

        /// <summary>
        /// 몇일 차이인지 표시하는 String
        /// </summary>
        [XmlIgnore]
        public string DateDiff
        {
            get
            {
                if (Type == TodayType.DDay)
                {
                    // A D-day counts from CurrentDate, which the DDay and Calendar constructors
                    // never set. While it is unset, the current time is used instead.
                    DateTime currentDate = CurrentDate == DateTime.MinValue ? DateTime.Now : CurrentDate;
                    // The gap is taken in ticks and then read as fractional days, so the time of
                    // day counts as well as the date.
                    TimeSpan nowtime = new TimeSpan(currentDate.Ticks);

                    DateTime Date = this.Date;
                    TimeSpan datetime = new TimeSpan(Date.Ticks);


                    TimeSpan resultDate = datetime - nowtime;
                    // The sign is flipped so that future dates read negative. A Date 10 days ahead
                    // gives -10, shown as "D-10", and 3 days past gives "D+3". Convert.ToInt32
                    // rounds to the nearest whole day, with ties going to the even number, so a
                    // gap of 2.5 days counts as 2.
                    int minuteFuture = Convert.ToInt32(resultDate.TotalDays) * -1;

                    // A gap that rounds to zero, meaning less than half a day either way, is shown
                    // as "Today".
                    if (minuteFuture == 0)
                    {
                        dateDiff = string.Format("Today", minuteFuture > 0 ? "+" : "", minuteFuture);
                    }
                    else
                    {
                        dateDiff = string.Format("D{0}{1:d}", minuteFuture > 0 ? "+" : "", minuteFuture);
                    }
                }
                else if (Type == TodayType.Schedule)
                {
                    // A schedule shows its start time on the 24-hour clock, for example "14:05".
                    dateDiff = Calendar.StartTime.ToString("HH:mm");

                }
                else if (Type == TodayType.Anniversary)
                {
                    dateDiff = "-";
                }
                return dateDiff;
            }
            set
            {
                // For DDay, Schedule and Anniversary, the getter recomputes the text and replaces
                // what was stored here.
                dateDiff = value;
                Notify("DateDiff");
            }
        }
        #endregion [attribute area]

        #region [static member area]

        /// <summary>
        /// 문자열값을 파라메터로 해당하는 타입의 오늘의 일정을 반환하는 함수
        /// </summary>
        /// <param name="data">문자열 배열 (ID, 동기화 상태, 내용 등)</param>
        /// <returns>TodayItem</returns>
        internal static TodayItem Parse(string[] data)
        {
            // The array needs at least four elements. int.Parse throws on a non-numeric first or
            // second field. The date is not read from the array; the item is dated at the moment
            // of parsing.
            int id = int.Parse(data[0]);
            int syncStatus = int.Parse(data[1]);
            TodayType type = GetType(data[0]);
            DateTime date = DateTime.Now;
            string content = data[3];
            return new TodayItem(id, syncStatus, date, type, content);
        }

        /// <summary>
        /// 해당하는 type을 오늘의 일정안에 보이는 type으로 변환하는 함수
        /// </summary>
        /// <param name="type">해당 type</param>
        /// <returns></returns>
        private static TodayType GetType(string type)
        {
            TodayType cType = TodayType.None;
            int nType = int.Parse(type);
            // Even numbers map to DDay and odd numbers to Schedule; for example "12" gives DDay
            // and "7" gives Schedule. Because -7 % 2 is -1, negative odd values also map to
            // Schedule.
            if (nType % 2 == 0)
            {
                cType = TodayType.DDay;
            }
            else
            {
                cType = TodayType.Schedule;
            }
            return cType;
        }
        #endregion

        /// <summary>
        /// 오늘의 일정 아이콘을 가져오는 함수
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public BitmapImage GetTodayIcon(TodayItem item)
        {
            string icon = "";

            // Empty IconType values use built-in icons from ListViewicons. A schedule's icon is
            // picked by DoneState ("0" or "3" dot, "1" check, "2" x), and anniversaries and D-days
            // have fixed icons. A custom IconType name falls through to the phone lookup below.
            if (item.Type == TodayType.Schedule)
            {
                if (string.IsNullOrEmpty(item.Calendar.IconType))
                {
                    switch (item.Calendar.DoneState)
                    {
                        case "0":
                            icon = "icon_dot.png";
                            break;
                        case "1":
                            icon = "icon_check.png";
                            break;
                        case "2":
                            icon = "icon_x.png";
                            break;
                        case "3":
                            icon = "icon_dot.png";
                            break;
                    }

                    return ImageHelper.GetBitmapImageIcon(string.Format("ListViewicons/{0}", icon));
                }
                else
                {
                    icon = item.Calendar.IconType;

                }
            }
            else if (item.Type == TodayType.Anniversary)
            {
                if (string.IsNullOrEmpty(item.Calendar.IconType))
                {
                    icon = "01_icon_calendar_d.png";
                    return ImageHelper.GetBitmapImageIcon(string.Format("ListViewicons/{0}", icon));
                }
                else
                {
                    icon = item.Calendar.IconType;
                }
            }
            else if (item.Type == TodayType.DDay)
            {
                if (string.IsNullOrEmpty(item.DDay.IconType))
                {
                    icon = "icon_d.png";
                    return ImageHelper.GetBitmapImageIcon(string.Format("ListViewicons/{0}", icon));
                }
                else
                {
                    icon = item.DDay.IconType;
                    
                }
            }

            // PhoneInfo and ModelName come from this instance, not from the item argument. An
            // empty resolved path returns null instead of an image.
            string fullPath = PhoneInfo.GetTodayIcon(this.ModelName, icon);


            if (string.IsNullOrEmpty(fullPath))
            {
                return null;
            }
            else
            {
                return ImageHelper.GetBitmapImageIcon(string.Format("icons/{0}", fullPath));
            }
        }


        /// <summary>
        /// 스케줄 아이템 업데이트
        /// </summary>
        /// <param name="item">업데이트할 item</param>
        public void UpdateSchedule(TodayItem item)
        {
            // The calendar reference is shared with the argument, not copied. Content and DateDiff
            // are notified so that bindings re-read from the new calendar.
            this.Calendar = item.Calendar;

            Notify("Content");
            Notify("DateDiff");
        }

        /// <summary>
        /// DDay아이템 업데이트
        /// </summary>
        /// <param name="item">업데이트할 아이템</param>
        public void UpdateDDay(TodayItem item)
        {

        }


        #region [PropertyChanged member]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        #endregion

        #region [method area]

        protected void Notify(string propName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// 문자열의 날짜를 스트링으로 리턴해주는 함수
        /// </summary>
        /// <param name="date">비교 날짜</param>
        /// <returns></returns>
        private string ConvertDatestring(DateTime date)
        {
            // Year, month and day are each followed by a resource suffix, without zero padding.
            // For example, 5 March 2014 gives the year 2014, the month 3 and the day 5, each with
            // its suffix.
            return string.Format("{0}{3} {1}{4} {2}{5}", date.Year, date.Month, date.Day, Res.SCH_MainWnd_Year, Res.CMN_Month, Res.CMN_Day);
        }

        public void Update(TodayItem item)
        {
            // Type is copied first so that the Date setter below writes through to the right
            // record.
            this.Type = item.Type;
            if (item.Type == TodayType.DDay)
            {
                // A D-day keeps an empty calendar placeholder and shares the argument's DDay
                // object rather than cloning it.
                this.Calendar = new CalendarItem();
                this.DDay = item.DDay;

                this.AlarmType = DDay.AlarmAlertType;
                this.AlarmTypeString = Res.SCH_DetailWnd_None;
                this.Type = TodayType.DDay;
                // Assigning _content directly changes the text without raising a Content
                // notification.
                _content = item.Content;
                this.Date = item.DDay.TargetDate;
            }
            else
            {
                // The argument's calendar is shared, and an empty DDay takes the D-day slot.
                Calendar = item.Calendar;
                this.DDay = new DDayItem();
                this.Calendar = item.Calendar;

                this.AlarmType = Calendar.AlarmAlertType;
                this.AlarmTypeString = Res.SCH_DetailWnd_None;

                if (item.Type.Equals("0"))
                {
                    this.Type = TodayType.Schedule;
                }
                else if (item.Type.Equals("1"))
                {
                    this.Type = TodayType.Anniversary;
                }

                _content = item.Calendar.Detail;
                this.Date = item.StartTime;
            }
        }
        #endregion

        /// <summary>
        /// TodayItem을 복사하여 복사된 TodayItem을 반환
        /// </summary>
        /// <returns>Object</returns>
        public object Clone()
        {
            // The memberwise copy shares PhoneInfo, the cached icon and the event handler field
            // with the original. Only Calendar and DDay are cloned, and only when they are
            // non-null.
            TodayItem item = this.MemberwiseClone() as TodayItem;
            if (Calendar != null)
            {
                item.Calendar = Calendar.Clone() as CalendarItem;
            }
            if (DDay != null)
            {
                item.DDay = DDay.Clone() as DDayItem;
            }
            return item;
        }
    }
}
