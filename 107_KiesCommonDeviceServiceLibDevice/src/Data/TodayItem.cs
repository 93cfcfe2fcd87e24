/*
 * Wraps either a D-day or a calendar entry as one list item. Type decides which backing object
 * supplies and receives Content and Date: the getters re-read the field from DDay or Calendar, and
 * the setters write through to it. Each constructor and Update set Type before Date or Content, so
 * those setters reach the right object. The notifications use the names "Content", "DateDiff",
 * "ICon" and "StartTime". Clone copies Calendar and DDay so edits to the copy do not reach the
 * source.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;


namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class TodayItem : INotifyPropertyChanged, ICloneable
    {
        private DateTime _date;
        private string _content;

        public TodayItem()
        {
        }

        public TodayItem(DDayItem item)
        {
            // An empty CalendarItem keeps Calendar non-null, because StartTime and DoneState read
            // Calendar without a check.
            this.DDay = item;
            this.Calendar = new CalendarItem();
            this.ID = DDay.RecordID;
            this.AlarmType = DDay.AlarmAlertType;
            // Type is set before Date, so the Date setter writes TargetDate back into the same
            // DDay.
            this.Type = TodayType.DDay;
            this._content = item.Content;
            this.Date = item.TargetDate;
        }

        public TodayItem(CalendarItem item)
        {
            this.DDay = new DDayItem();
            this.Calendar = item;

            this.AlarmType = this.Calendar.AlarmAlertType;
            // Type is taken from the calendar's type string: "0" is Schedule and "1" is
            // Anniversary. Any other string leaves Type at its default value.
            if (item.Type.Equals("0"))
                this.Type = TodayType.Schedule;
            else if (item.Type.Equals("1"))
                this.Type = TodayType.Anniversary;
            this._content = item.Detail;
            this.Date = item.StartTime;
        }

        /// <summary>
        /// syncStatus is accepted but not stored, and no DDay is created.
        /// </summary>
        public TodayItem(int id, int syncStatus, DateTime date, TodayType type, string content)
        {
            this.ID = id;
            this.Calendar = new CalendarItem();
            this.Type = type;
            this.Date = date;
            this.Content = content;
        }

        public DiaryPhone PhoneInfo { get; set; }

        public string ModelName { get; set; }

        public int AlarmType { get; set; }
        public string AlarmTypeString { get; set; }

        public TodayType Type { get; set; }
        public string Start_Time_Type { get; set; }

        public string Content
        {
            get 
            {
                // The backing object wins over the cached field: each read refreshes _content from
                // DDay or Calendar, and _content is returned unchanged only when neither applies.
                if (this.Type == TodayType.DDay && this.DDay != null)
                {
                    this._content = this.DDay.Content;
                }
                else if (Type == TodayType.Schedule || Type == TodayType.Anniversary)
                {
                    if (this.Calendar != null)
                    {
                        this._content = this.Calendar.Detail;
                    }
                }
                return _content; 
            }
            set 
            {
                this._content = value;
                // The write goes both to _content and to the backing object chosen by Type. A
                // D-day item with a null DDay keeps the value only in _content.
                if (this.Type == TodayType.DDay && this.DDay != null)
                {
                    this.DDay.Content = value;
                }
                else if (Type == TodayType.Schedule || Type == TodayType.Anniversary)
                {
                    if (this.Calendar != null)
                    {
                        this.Calendar.Detail = value;
                    }
                }
                this.Notify("Content"); 
            }
        }

        public PriorityEnumType PriorityType
        {
            get
            {
                // Priority comes from Calendar only for Schedule items and requires a non-null
                // Calendar there; all other types report NONE.
                if (Type == TodayType.Schedule)
                    return this.Calendar.PriorityType;
                else
                    return PriorityEnumType.NONE;
            }
        }

        public DateTime Date
        {
            get
            {
                if (this.Type == TodayType.DDay && this.DDay != null)
                {
                    this._date = this.DDay.TargetDate;
                }
                else if (Type == TodayType.Schedule || Type == TodayType.Anniversary)
                {
                    if (this.Calendar != null)
                    {
                        this._date = this.Calendar.StartTime;
                    }
                }
                return _date;
            }
            set
            {
                this._date = value;
                if (this.Type == TodayType.DDay && this.DDay != null)
                {
                    this.DDay.TargetDate = value;
                }
                else if (Type == TodayType.Schedule || Type == TodayType.Anniversary)
                {
                    if (this.Calendar != null)
                    {
                        this.Calendar.StartTime = value;
                    }
                }
                // The notification is named "DateDiff", not "Date", so listeners bound to a
                // derived date difference refresh when the date changes.
                this.Notify("DateDiff");
            }
        }

        public DDayItem DDay { get; set; }
        public CalendarItem Calendar { get; set; }

        public OperationMode Mode { get; set; }

        public string DoneState
        {
            get
            {
                // The getter needs a non-null Calendar, while the setter does nothing when
                // Calendar is null.
                return this.Calendar.DoneState;
            }
            set
            {
                if (this.Calendar != null)
                {
                    this.Calendar.DoneState = value;
                    Notify("ICon");
                }
            }
        }
        public DateTime StartTime
        {
            get
            {
                return this.Calendar.StartTime;
            }
            set
            {
                if (this.Calendar != null)
                {
                    this.Calendar.StartTime = value;
                    Notify("StartTime");
                }
            }
        }
        public bool AlarmChecked { get; set; }
        public bool RecurrenceChecked { get; set; }
        [XmlIgnore]
        public int ID { get; set; }

        #region Etc

        /// <summary>
        /// Needs at least four elements, and int.Parse throws on non-numeric text. Id and type both
        /// come from data[0], content from data[3], and the date is the current time.
        /// </summary>
        internal static TodayItem Parse(string[] data)
        {
            int id = int.Parse(data[0]);
            int syncStatus = int.Parse(data[1]);
            TodayType type = GetType(data[0]);
            DateTime date = DateTime.Now;
            string content = data[3];

            return new TodayItem(id, syncStatus, date, type, content);
        }
        /// <summary>
        /// The parity of the number picks the type: "4" gives DDay and "7" gives Schedule. None is
        /// only the starting value.
        /// </summary>
        private static TodayType GetType(string type)
        {
            TodayType ndaytype = TodayType.None;
            int num = int.Parse(type);

            if (num % 2 == 0) //디데이
                ndaytype = TodayType.DDay;
            else
                ndaytype = TodayType.Schedule;

            return ndaytype;
        }

        public void UpdateSchedule(TodayItem item)
        {
            // The other item's Calendar object is shared, not copied. Raising "Content" and
            // "DateDiff" makes listeners re-read the getters, which now read from the new
            // Calendar.
            this.Calendar = item.Calendar;
            this.Notify("Content");
            this.Notify("DateDiff");
        }

        public void UpdateDDay(TodayItem item)
        {

        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion




        public void Update(TodayItem item)
        {
            this.Type = item.Type;
            if (item.Type == TodayType.DDay)
            {
                // The D-day branch shares the other item's DDay object and resets Calendar to an
                // empty one; because Type is already DDay, the Date setter writes TargetDate back
                // into that shared DDay.
                this.Calendar = new CalendarItem();
                this.DDay = item.DDay;
                this.AlarmType = this.DDay.AlarmAlertType;
                this.Type = TodayType.DDay;
                this._content = item.Content;
                this.Date = item.DDay.TargetDate;
            }
            else
            {
                // The calendar branch shares the other item's Calendar object and replaces DDay
                // with an empty one.
                this.Calendar = item.Calendar;
                this.DDay = new DDayItem();
                this.Calendar = item.Calendar;
                this.AlarmType = this.Calendar.AlarmAlertType;
                if (item.Type.Equals("0"))
                    this.Type = TodayType.Schedule;
                else if (item.Type.Equals("1"))
                    this.Type = TodayType.Anniversary;
                this._content = item.Calendar.Detail;
                this.Date = item.StartTime;
            }
        }

        public object Clone()
        {
            // MemberwiseClone also copies the PropertyChanged delegate and PhoneInfo reference, so
            // the copy notifies the same subscribers and shares PhoneInfo; only Calendar and DDay
            // get their own clones.
            TodayItem newData = MemberwiseClone() as TodayItem;

            if (newData == null) return null;

            if (this.Calendar != null)
                newData.Calendar = this.Calendar.Clone() as CalendarItem;
            if (this.DDay != null)
                newData.DDay = this.DDay.Clone() as DDayItem;

            return newData;
        }


    }
}
