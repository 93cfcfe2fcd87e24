/*
 * Describes which timetable features and limits a device supports: flags for which cell fields and
 * options exist, byte limits for the text fields, bounds on the class range, the lunch length,
 * alarm data and the colour list. It is marked Serializable so it can be stored with
 * TimetableItems, which creates one by default.
 */
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [System.Serializable]
    public class SupportTimetableType
    {
        /// <summary>
        /// Both lists start empty rather than null, and LunchMaxMinute defaults to 90. Every other
        /// flag and limit starts at false or 0 until it is filled in.
        /// </summary>
        public SupportTimetableType()
        {
            Color = new List<string>();
            AlarmInfoDatas = new List<AlarmInfoData>();
            LunchMaxMinute = 90;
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

        //Start Class Number
        public EnumProfileStartClassType StartClass { get; set; }

        public int EndMinClass { get; set; }

        public int EndMaxClass { get; set; }

        public int MinClassTime { get; set; }
                
        //Lunch Time
        public int LunchMaxMinute { get; set; }
        
        public string AlarmString { get; set; }

        public List<AlarmInfoData> AlarmInfoDatas { get; set; }

        public List<string> Color { get; set; }
    }
}
