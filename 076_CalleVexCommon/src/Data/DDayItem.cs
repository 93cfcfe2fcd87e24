/*
 * Holds one d-day record: its content, base and target dates with their date-type strings, alarm
 * settings, save time and notify value, plus UI state flags. Every backed property setter returns
 * early when the value is unchanged and otherwise just stores it, with no event or other side
 * effect. ToolTip is built on each read from BasicDate, TargetDate and Content. Clone produces a
 * member-by-member copy, so the copy can be edited without touching the original.
 */
using System;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// ICloneable is met through Clone, which returns object, so callers cast the result back to
    /// DDayItem.
    /// </summary>
    public class DDayItem :  System.ICloneable
    {

        public int RecordID { get; set; }

        // 날자 계산 방식 : 날자 처리가 양력인지 음력인지(Select 박스)
        private int _suID;
        public int SuID
        {
            get { return _suID; }
            set 
            {
                // The equality guard only skips a same-value write; the same pattern repeats in
                // every backed setter below.
                if (this._suID == value)
                    return;

                this._suID = value; 
            }
        }

        // 내용
        private string _content;
        public string Content
        {
            get { return _content; }
            set 
            {
                // String == compares by value, so assigning an equal but distinct string instance
                // is skipped too; null equals null.
                if (this._content == value)
                    return;

                this._content = value;
            }
        }
        /// <summary>
        /// 기준 날짜 타입 : 양력 이냐 음력 이냐를 표시
        /// </summary>
        private string _basicDateType;
        public string BasicDateType
        {
            get { return _basicDateType; }
            set 
            {
                if (this._basicDateType == value)
                    return;

                this._basicDateType = value; 
            }
        }

        private DateTime _basicDate;
        public DateTime BasicDate
        {
            get { return _basicDate; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // counts as unchanged and is not stored.
                if (this._basicDate == value)
                    return;

                this._basicDate = value;                
            }
        }
        
        private string _targetDateType;
        /// <summary>
        /// 목표 날짜 타입 : 양력 이냐 음력 이냐를 표시
        /// </summary>
        public string TargetDateType
        {
            get { return _targetDateType; }
            set 
            {
                if (this._targetDateType == value)
                    return;

                this._targetDateType = value; 
            }
        }

        private DateTime _targetDate;
        public DateTime TargetDate
        {
            get { return _targetDate; }
            set
            {
                if (this._targetDate == value)
                    return;

                this._targetDate = value;
            }
        }

        private string _alarmType;
        public string AlarmType
        {
            get { return _alarmType; }
            set 
            {
                if (this._alarmType == value)
                    return;

                this._alarmType = value;
            }
        }
        
        /// <summary>
        /// AlarmValue and the other int alarm fields accept any value, including negatives; nothing
        /// here checks a range.
        /// </summary>
        private int _alarmValue;
        public int AlarmValue
        {
            get { return _alarmValue; }
            set 
            {
                if (this._alarmValue == value)
                    return;

                this._alarmValue = value;
            }
        }

        private int _alarmAlertType;
        public int AlarmAlertType
        {
            get { return _alarmAlertType; }
            set 
            {
                if (this._alarmAlertType == value)
                    return;

                this._alarmAlertType = value;
            }
        }

        private int _alarmBeforeTargetValue;
        public int AlarmBeforeTargetValue
        {
            get { return _alarmBeforeTargetValue; }
            set 
            {
                if (this._alarmBeforeTargetValue == value)
                    return;

                this._alarmBeforeTargetValue = value;
            }
        }

        private DateTime _alarmBeforeTargetTime;
        public DateTime AlarmBeforeTargetTime
        {
            get { return _alarmBeforeTargetTime; }
            set 
            {
                if (this._alarmBeforeTargetTime == value)
                    return;

                this._alarmBeforeTargetTime = value;
            }
        }

        private int _alarmMemlodyType;
        public int AlarmMelodyType
        {
            get { return _alarmMemlodyType; }
            set 
            {
                if (this._alarmMemlodyType == value)
                    return;

                this._alarmMemlodyType = value;
            }
        }

        private string _alarmMelody;
        public string AlarmMelody
        {
            get { return _alarmMelody; }
            set 
            {
                if (this._alarmMelody == value)
                    return;

                this._alarmMelody = value;
            }
        }

        private int _alertType;
        public int AlertType
        {
            get { return _alertType; }
            set 
            {
                if (this._alertType == value)
                    return;

                this._alertType = value;
            }
        }

        private DateTime _savedTime;
        public DateTime SavedTime
        {
            get { return _savedTime; }
            set 
            {
                if (this._savedTime == value)
                    return;

                this._savedTime = value;
            }
        }


		/// <summary>
		/// IsNofity is an Int32 rather than a bool, so any integer is kept as given; the setter
		/// does not limit it to 0 or 1.
		/// </summary>
		private Int32 _isNotify;
		public Int32 IsNofity
		{
			get { return _isNotify; }
			set
			{
				if (this._isNotify == value)
					return;

				this._isNotify = value;
			}
		}


        private string _toolTip = "";
        public string ToolTip
        {
            get 
            {
                // The text is recomposed on every read, one item per line joined by CR-LF, with
                // each date in the current culture's default format; a content of "Trip" gives the
                // base date, the target date and "Trip" on three lines.
                return String.Format("{0}\r\n{1}\r\n{2}", BasicDate, TargetDate, Content); 
            }
            set { _toolTip = value; }
        }

        private string _iconType = "";
        public string IconType
        {
            get { return _iconType; }
            set
            {
                if (this._iconType == value)
                    return;

                this._iconType = value;

            }
        }


        /// <summary>
        /// These three flags default to false; Clone copies none of them, so a copy starts
        /// unchecked, unsaved and not updated.
        /// </summary>
        public bool IsChecked { get; set; }
        public bool IsSaved { get; set; }
        public bool IsUpdate { get; set; }

        public DDayItem()
        {
            IsChecked = false;
        }

        public object Clone()
        {
            // Every value field is copied; DateTime and int are value types and strings are
            // immutable, so the copy shares no mutable state with the source. ToolTip is assigned
            // as well, but the copy's getter still recomputes it from its own dates and content.
            return new DDayItem()
            {
                RecordID = this.RecordID,
                SuID = this.SuID,
                Content = this.Content,
                BasicDateType = this.BasicDateType,
                BasicDate = this.BasicDate,
                TargetDateType = this.TargetDateType,
                TargetDate = this.TargetDate,
                AlarmType = this.AlarmType,
                AlarmValue = this.AlarmValue,
                AlarmAlertType = this.AlarmAlertType,
                AlarmBeforeTargetValue = this.AlarmBeforeTargetValue,
                AlarmBeforeTargetTime = this.AlarmBeforeTargetTime,
                AlarmMelodyType = this.AlarmMelodyType,
                AlarmMelody = this.AlarmMelody,
                AlertType = this.AlertType,
                SavedTime = this.SavedTime,
				IsNofity = this.IsNofity,
                ToolTip = this.ToolTip,
                IconType = this.IconType,
            };
        }
    }
}
