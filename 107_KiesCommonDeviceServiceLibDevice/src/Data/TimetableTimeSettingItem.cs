/*
 * Holds a timetable's time settings: the class range, start time, lesson, break and lunch lengths,
 * and related options. IsEqual lets ChangeLogger tell whether a staged setting differs from the
 * stored one, and Clone makes an independent copy.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [System.Serializable]
    public class TimetableTimeSettingItem : System.ICloneable
    {
        public int RecoredID { get; set; }
        public int StartClass { get; set; }
        public int EndClass { get; set; }
        public string StartTime { get; set; }
        public int LessonMinutes { get; set; }              //Class Time
        public int BreakMinutes { get; set; }
        public int LunchClass { get; set; }
        public int LunchMinute { get; set; }
        public string AutoManner { get; set; }
        public int PrimaryCount { get; set; }

        /// <summary>
        /// Compares every property except RecoredID field by field, so two settings with different
        /// record IDs but the same values count as equal. Strings are compared by value with ==,
        /// and a null compareItem gives false.
        /// </summary>
        public bool IsEqual(TimetableTimeSettingItem compareItem)
        {
            if (compareItem != null)
            {
                if (StartClass == compareItem.StartClass &&
                    EndClass == compareItem.EndClass &&
                    StartTime == compareItem.StartTime &&
                    LessonMinutes == compareItem.LessonMinutes &&
                    BreakMinutes == compareItem.BreakMinutes &&
                    LunchClass == compareItem.LunchClass &&
                    LunchMinute == compareItem.LunchMinute &&
                    AutoManner == compareItem.AutoManner &&
                    PrimaryCount == compareItem.PrimaryCount)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies every property, RecoredID included. All of them are value types or strings, so
        /// the copy shares no mutable state with the original.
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
}
