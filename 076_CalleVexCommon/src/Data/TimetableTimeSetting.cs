/*
 * Holds the timetable's time settings and the features a device supports. TimetableTimeSettingItem
 * compares and copies the class range, start time, and lesson, break and lunch durations.
 * ChangeLogger uses IsEqual to decide whether a pending setting differs from the current one.
 * SupportTimetableType is a plain set of feature flags and byte or minute limits whose constructor
 * creates empty lists and sets LunchMaxMinute to 90.
 */
using System;
using System.Collections.Generic;

namespace CalleVex.Common.Data
{
	[Serializable]
	public class TimetableTimeSettingItem : ICloneable
	{
		public int RecoredID
		{
			get;
			set;
		}

		public int StartClass
		{
			get;
			set;
		}

		public int EndClass
		{
			get;
			set;
		}

		public string StartTime
		{
			get;
			set;
		}

		public int LessonMinutes
		{
			get;
			set;
		}

		public int BreakMinutes
		{
			get;
			set;
		}

		public int LunchClass
		{
			get;
			set;
		}

		public int LunchMinute
		{
			get;
			set;
		}

		public string AutoManner
		{
			get;
			set;
		}

		public int PrimaryCount
		{
			get;
			set;
		}

		/// <summary>
		/// RecoredID is left out, so two settings stored under different records still compare
		/// equal; a null argument gives false.
		/// </summary>
		public bool IsEqual(TimetableTimeSettingItem compareItem)
		{
			if (compareItem != null &&
				this.StartClass == compareItem.StartClass &&
				this.EndClass == compareItem.EndClass &&
				this.StartTime == compareItem.StartTime &&
				this.LessonMinutes == compareItem.LessonMinutes &&
				this.BreakMinutes == compareItem.BreakMinutes &&
				this.LunchClass == compareItem.LunchClass &&
				this.LunchMinute == compareItem.LunchMinute &&
				this.AutoManner == compareItem.AutoManner &&
				this.PrimaryCount == compareItem.PrimaryCount)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Every field is copied, RecoredID included; the two strings are shared, but strings are
        /// immutable, so changing one copy never changes the other.
        /// </summary>
        public object Clone()
        {
            TimetableTimeSettingItem item = new TimetableTimeSettingItem();

            item.RecoredID = this.RecoredID;
            item.StartClass = this.StartClass;
            item.EndClass = this.EndClass;
            item.StartTime = this.StartTime;
            item.LessonMinutes = this.LessonMinutes;
            item.BreakMinutes = this.BreakMinutes;
            item.LunchClass = this.LunchClass;
            item.LunchMinute = this.LunchMinute;
            item.AutoManner = this.AutoManner;
            item.PrimaryCount = this.PrimaryCount;

            return item;
        }
    }

    [Serializable]
    public class SupportTimetableType
    {
        /// <summary>
        /// The remaining flags stay false and the numeric limits 0 until set.
        /// </summary>
        public SupportTimetableType()
        {
            Color = new List<string>();
            AlarmInfoDatas = new List<AlarmInfoData>();
            this.LunchMaxMinute = 90;
        }

        public bool HakWonTimetable { get; set; }

        public bool ClassName { get; set; }

        public bool TeacherName { get; set; }

        public bool Content { get; set; }

        public bool ClassRoom { get; set; }

        public bool Alarm { get; set; }

        public bool Support24Hour { get; set; }

        public bool DispLunch { get; set; }

        public bool SoundSetting { get; set; }

        public int ClassNameMaxBytes { get; set; }

        public int TeacherNameMaxBytes { get; set; }

        public int ContentMaxBytes { get; set; }

        public int ClassRoomMaxBytes { get; set; }

        public EnumProfileStartClassType StartClass { get; set; }

        public int EndMinClass { get; set; }

        public int EndMaxClass { get; set; }

        public int MinClassTime { get; set; }

        public int LunchMaxMinute { get; set; }

        public string AlarmString { get; set; }

        public List<AlarmInfoData> AlarmInfoDatas { get; set; }

        public List<string> Color { get; set; }
    }
}
