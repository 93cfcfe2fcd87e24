/*
 * Holds device profile settings: one class has a version, decoration count limits and content
 * paths for the diary, and the other has a version and a maximum item count for missions. Clone on
 * each returns a MemberwiseClone, which fully separates the copy because every member is an int or
 * an immutable string.
 */
using System;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class DeviceProfileInfoMyDiary : ICloneable
    {
        public int Version { get; set; }
        public int MaxFileTodayDecoCount { get; set; }
        public int MaxItemTodayDecoCount { get; set; }
        public int MaxItemDiaryDecoCount { get; set; }
        public string TodayDecoPath { get; set; }
        public string DiaryPath { get; set; }
        public string AnylongPath { get; set; }

        public object Clone()
        {
            return (this.MemberwiseClone());
        }

    }

    [Serializable]
    public class DEviceProfileInfoMission : ICloneable
    {
        public int Version { get; set; }
        public int MaxItemCount { get; set; }

        public object Clone()
        {
            return (this.MemberwiseClone());
        }
    }
}
