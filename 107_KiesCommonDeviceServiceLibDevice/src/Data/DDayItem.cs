/*
 * Mutable record of one D-Day entry: its content, base and target dates, alarm and melody
 * settings, icon, and list UI flags. Most setters skip the write when the value is unchanged and
 * have no other effect. ToolTip is rebuilt from the dates and content on every read. Clone copies
 * the stored values but not the UI state flags.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    // 디-데이 정보 클래스 
    public class DDayItem : ICloneable
    {
        /// <summary>
        /// Written by the ToolTip setter but never read by its getter.
        /// </summary>
        private string _toolTip = "";
        /// <summary>
        /// Starts as an empty string, while the other string fields start null.
        /// </summary>
        private string _iconType = "";

        private int _suID;
        private string _content;
        private string _basicDateType; // 양력/음력
        private DateTime _basicDate; // 날자
        private string _targetDateType; // D-day/일
        private DateTime _targetDate;
        private string _alarmType;
        private int _alarmValue;
        private int _alarmAlertType;
        private int _alarmBeforeTargetValue;
        private DateTime _alarmBeforeTargetTime;
        private int _alarmMemlodyType;
        private string _alarmMelody;
        private int _alertType;
        private DateTime _savedTime;
        /// <summary>
        /// Backing field for IsNofity; stored as an int, not a bool.
        /// </summary>
        private int _isNotify;

        /// <summary>
        /// Only IsChecked is set. Dates start at DateTime.MinValue, numbers at zero and strings
        /// other than the two initialised ones at null.
        /// </summary>
        public DDayItem()
        {
            IsChecked = false;
        }

        /// <summary>
        /// Plain auto-property; unlike the others it has no equality check.
        /// </summary>
        public int RecordID { get; set; }
        public int SuID
        {
            get
            {
                return _suID;
            }
            set
            {
                // The equality check only skips a redundant write; the setter has no other effect.
                if (_suID == value)
                {
                    return;
                }
                _suID = value;
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // String == compares by value, so an equal string held in a different instance
                // leaves the old reference in place.
                if (_content == value)
                {
                    return;
                }
                _content = value;
            }
        }

        public string BasicDateType
        {
            get
            {
                return _basicDateType;
            }
            set
            {
                if (_basicDateType == value)
                {
                    return;
                }
                _basicDateType = value;
            }
        }

        public DateTime BasicDate
        {
            get
            {
                return _basicDate;
            }
            set
            {
                // DateTime == compares ticks only. A value that differs only in Kind counts as
                // equal and is not stored.
                if (_basicDate == value)
                {
                    return;
                }
                _basicDate = value;
            }
        }

        public string TargetDateType
        {
            get
            {
                return _targetDateType;
            }
            set
            {
                if (_targetDateType == value)
                {
                    return;
                }
                _targetDateType = value;
            }
        }

        public DateTime TargetDate
        {
            get
            {
                return _targetDate;
            }
            set
            {
                if (_targetDate == value)
                {
                    return;
                }
                _targetDate = value;
            }
        }
        public string AlarmType
        {
            get
            {
                return _alarmType;
            }
            set
            {
                if (_alarmType == value)
                {
                    return;
                }
                _alarmType = value;
            }
        }

        public int AlarmValue
        {
            get
            {
                return _alarmValue;
            }
            set
            {
                if (_alarmValue == value)
                {
                    return;
                }
                _alarmValue = value;
            }
        }

        public int AlarmAlertType
        {
            get
            {
                return _alarmAlertType;
            }
            set
            {
                if (_alarmAlertType == value)
                {
                    return;
                }
                _alarmAlertType = value;
            }
        }

        public int AlarmBeforeTargetValue
        {
            get
            {
                return _alarmBeforeTargetValue;
            }
            set
            {
                if (_alarmBeforeTargetValue == value)
                {
                    return;
                }
                _alarmBeforeTargetValue = value;
            }
        }

        public DateTime AlarmBeforeTargetTime
        {
            get
            {
                return _alarmBeforeTargetTime;
            }
            set
            {
                if (_alarmBeforeTargetTime == value)
                {
                    return;
                }
                _alarmBeforeTargetTime = value;
            }
        }

        public int AlarmMelodyType
        {
            get
            {
                return _alarmMemlodyType;
            }
            set
            {
                if (_alarmMemlodyType == value)
                {
                    return;
                }
                _alarmMemlodyType = value;
            }
        }

        public string AlarmMelody
        {
            get
            {
                return _alarmMelody;
            }
            set
            {
                if (_alarmMelody == value)
                {
                    return;
                }
                _alarmMelody = value;
            }
        }

        public int AlertType
        {
            get
            {
                return _alertType;
            }
            set
            {
                if (_alertType == value)
                {
                    return;
                }
                _alertType = value;
            }
        }

        public DateTime SavedTime
        {
            get
            {
                return _savedTime;
            }
            set
            {
                if (_savedTime == value)
                {
                    return;
                }
                _savedTime = value;
            }
        }

        public string IconType
        {
            get
            {
                return _iconType;
            }
            set
            {
                if (_iconType == value)
                {
                    return;
                }
                _iconType = value;
            }
        }

        public int IsNofity
        {
            get
            {
                return _isNotify;
            }
            set
            {
                if (_isNotify == value)
                {
                    return;
                }
                _isNotify = value;
            }
        }

        // 각 항목의 툴팁, 툴팁의 값은 변수에 저장하지 않고 항상 계산 되도록 한다.
        public string ToolTip
        {
            get
            {
                // Built on each read: the basic date, then CRLF and the target date, then two
                // carriage returns with no line feed before the content. Dates use the current
                // culture's default format.
                return string.Format("{0}\r\n{1}\r\r{2}", BasicDate, TargetDate, Content);
            }
            set
            {
                // The stored value never affects what the getter returns.
                this._toolTip = value;
            }
        }

        // 체크 표시 여부
        public bool IsChecked { get; set; }

        //저장 유무
        //사용자가 한 번 저장했는지 확인할 때 사용된다
        public bool IsSaved { get; set; }

        // 업데이트 유무
        public bool IsUpdate { get; set; }

        /// <summary>
        /// Copies each stored value through its setter into a new instance; strings share the same
        /// immutable instances. IsChecked, IsSaved and IsUpdate are not copied, so the clone starts
        /// unchecked, unsaved and not updated. The ToolTip assignment has no effect on what the
        /// clone returns.
        /// </summary>
        public object Clone()
        {
            return new DDayItem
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
                IconType = this.IconType
                
            };
        }

        
    }
}
