using CalleVex.Common.Resources;
using System;
using System.Collections.Generic;
using System.Windows;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// [Serializable] covers the whole object graph, so every type held here, including
    /// DetailInfoData, AlarmInfoData and CustomSupportType, must be serializable too for binary
    /// serialization to succeed.
    /// </summary>
    [Serializable]
    public class SupportTodoType
    {
        /// <summary>
        /// Every collection is created here, but the public setters can still replace one with null
        /// later.
        /// </summary>
        public SupportTodoType() 
        {
            ProrityArray = new List<string>();
            DoneArray = new List<string>();
            SensitivityArray = new List<DetailInfoData>();
            CategoryArray = new List<string>();
            AlarmTypesArray = new List<string>();            
            AlarmTimeTypesAray = new List<string>();
            RecurrenceTypesArray = new List<string>();
            repeatInfoDictionary = new CustomSupportType();
            AlarmInfoDatas = new List<AlarmInfoData>();
        }

        public bool Title
        { get; set; }

        public bool Content
        {
            get;
            set;
        }

        public bool StartDate
        {
            get;
            set;
        }

        public bool EndDate
        {
            get;
            set;
        }

        public bool StartTime
        {
            get;
            set;
        }

        public bool EndTime
        {
            get;
            set;
        }
        
        public bool Priority
        {
            get;
            set;
        }
        
        public bool Done
        {
            get;
            set;
        }

        public bool Recurrence
        {
            get;
            set;
        }

        public bool Alarm
        {
            get;
            set;
        }

        public bool Sensitivity
        {
            get;
            set;
        }

        public bool Category
        {
            get;
            set;
        }

        public bool SuportLunar
        {
            get;
            set;
        }

        /// <summary>
        /// The three size limits stay 0 when a profile never sets them.
        /// </summary>
        public int TitleMaxBytes
        {
            get;
            set;
        }

		public int ContentMaxBytes
        {
            get;
            set;
        }

        public int CategoryMaxBytes
        {
            get;
            set;
        }
      
        public List<string> ProrityArray
        {
            get;
            set;
        }

        public List<string> DoneArray
        {
            get;
            set;
        }

        public List<DetailInfoData> SensitivityArray
        {
            get;
            set;
        }

        public List<string> CategoryArray
        {
            get;
            set;
        }

        /// <summary>
        /// Enum properties hold the enum's zero value until assigned.
        /// </summary>
        public EnumProfileAlarmSupportDate ProfileAlarmSupportDate
        {
            get;
            set;
        }

        public EnumProfileAlarmTimeType ProfileAlarmTimeType
        {
            get;
            set;
        }

        public bool AlarmValue
        {
            get;
            set;
        }

        public List<string> AlarmTypesArray
        {
            get;
            set;
        }
        
        public List<AlarmInfoData> AlarmInfoDatas
        {
            get;
            set;
        }

        public List<string> AlarmTimeTypesAray
        {
            get;
            set;
        }

        public List<string> RecurrenceTypesArray
        {
            get;
            set;
        }

        /// <summary>
        /// Recurrence support per pattern key; read it with GetValue, which falls back to an
        /// all-false RepeatSupportType for unknown keys.
        /// </summary>
        public CustomSupportType repeatInfoDictionary
        {
            get;
            set;
        }

        public bool RecurrenceIsPattern
        {
            get;
            set;
        }
    }

    [Serializable]
    public class SupportDDayType
    {
        /// <summary>
        /// Only the three alarm lists exist here; a d-day type has no priority, category or
        /// recurrence lists.
        /// </summary>
        public SupportDDayType()
        {
            AlarmTypesArray = new List<string>();
            AlarmInfoDatas = new List<AlarmInfoData>();
            AlarmTimeTypesAray = new List<string>();
        }
        
        public bool BeginDate
        {
            get;
            set;
        }

        public bool EndDate
        {
            get;
            set;
        }

        public bool Content
        {
            get;
            set;
        }

        public bool Alarm
        {
            get;
            set;
        }

        public bool SuportLunar
        {
            get;
            set;
        }

		public int ContentMaxBytes
        {
            get;
            set;
        }

        public EnumProfileAlarmSupportDate ProfileAlarmSupportDate
        {
            get;
            set;
        }

        public EnumProfileAlarmTimeType ProfileAlarmTimeType
        {
            get;
            set;
        }

        public bool AlarmValue
        {
            get;
            set;
        }

        public List<string> AlarmTypesArray
        {
            get;
            set;
        }

        public List<AlarmInfoData> AlarmInfoDatas
        {
            get;
            set;
        }

        public List<string> AlarmTimeTypesAray
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 반복성의 지원유무 및 상세정보 
    /// </summary>
    [Serializable]
    public class RepeatSupportType
    {
        /// <summary>
        /// No repeat pattern supported, the calendar's start value before a pattern is chosen.
        /// </summary>
        public static RepeatSupportType NONE
        {
            // Each read builds a new instance with every flag false and a max date of 0, so
            // changes to one returned object never reach another caller.
            get { return new RepeatSupportType(); }
        }

        public bool RecurrenceEvery
        {
            get;
            set;
        }

        public bool RecurrenceExceptWeekend
        {
            get;
            set;
        }

        public bool RecurrenceDayOfWeek
        {
            get;
            set;
        }

        public bool RecurrenceWeek
        {
            get;
            set;
        }
        
        public bool RecurrenceMonth
        {
            get;
            set;
        }

        public bool RecurrenceDay
        {
            get;
            set;
        }

        public bool RecurrenceDate
        {
            get;
            set;
        }

        public bool RecurrenceExpiryDate
        {
            get;
            set;
        }

        /// <summary>
        /// The only non-boolean member; its unit is not defined here, and it stays 0 unless set.
        /// </summary>
        public int RecurrenceExpireMaxDate
        {
            get;
            set;
        }

        public bool RecurrenceNoEndDate
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 키벨류 방식
    /// </summary>
    [Serializable]
    public class CustomSupportType
    {
        /// <summary>
        /// _keys and _repeatSupportType are parallel: position i in one matches position i in the
        /// other. Both are public fields, so only Add keeps them the same length.
        /// </summary>
        public List<string> _keys = new List<string>();

        public List<RepeatSupportType> _repeatSupportType = new List<RepeatSupportType>();

        public void Add(string key, RepeatSupportType repeattype)
        {
            // Duplicate keys are appended rather than replaced; GetValue stops at the first match,
            // so a later duplicate is never returned.
            this._keys.Add(key);
            this._repeatSupportType.Add(repeattype);
        }

        /// <summary>
        /// Lookup is linear. A key that is not found gets a fresh all-false instance instead of
        /// an error.
        /// </summary>
        public RepeatSupportType GetValue(string key)
        {
            int Index = -1;

            for (int i = 0; i < _keys.Count; i++)
            {
                // String == is ordinal and case-sensitive; a null key matches a stored null key.
                if (key == _keys[i])
                {
                    Index = i;
                    break;
                }
            }
            
            // With no matching entry, a fresh all-false instance is returned. It is not stored, so
            // changes made to it are lost.
            if (Index < 0 || _repeatSupportType.Count == 0)
            {
                return new RepeatSupportType();
            }
            else
            {
                // The stored instance is returned by reference, so edits made through it change
                // the stored support flags.
                return _repeatSupportType[Index];
            }
        }
    }
}
