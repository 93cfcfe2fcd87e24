/*
 * Event argument types that report diary save and load results. DiarySavedEventArgs carries one
 * SavedEventArgs counter set for each of the Today, Diary, Anylog and Mission categories, either
 * zeroed or seeded from a MyDiaryData's counts. DiaryLoadedEventArgs wraps loaded data behind a
 * read-only property.
 */
using System;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Data
{
    public class DiarySavedEventArgs : EventArgs
    {
        public ServiceEventArgs Args { get; set; }
        public ServiceResponseType Response { get; set; }
        public MyDiaryData SavedData { get; set; }
        public SavedEventArgs Today { get; set; }
        public SavedEventArgs Diary { get; set; }
        public SavedEventArgs Anylog { get; set; }
        public SavedEventArgs Mission { get; set; }

        /// <summary>
        /// All four counters start at 0 with an empty MyDiaryData. Args and Response are left
        /// unset.
        /// </summary>
        public DiarySavedEventArgs()
        {
            this.SavedData = new MyDiaryData();
            Today = new SavedEventArgs(DiaryType.Today, 0, 0, 0);
            Diary = new SavedEventArgs(DiaryType.Diary, 0, 0, 0);
            Anylog = new SavedEventArgs(DiaryType.Anylog, 0, 0, 0);
            Mission = new SavedEventArgs(DiaryType.Mission, 0, 0, 0);
        }

        public DiarySavedEventArgs(MyDiaryData data)
        {
            this.SavedData = data;
            int missionCount = 0;

            // 성공한 미션과 실패한 미션을 구별하기 위해서. 미션이 성공하거나 실패하면 해당일로 Today 목록으로 들어가게 되는데.
            // 기기에 저장할때는 Total 갯수에서 insert, delete를 빼지만 분별을 하기 위해서 Total에서 미션 갯수를 더함.
            foreach (Mission mission in data.MissionList)
            {
                // Missions with Mode 0 are not counted. Every other mode adds one to the Today
                // totals.
                if(mission.Mode != 0)
                    missionCount++;
            }

            // Count and Failed both start at the full total and Success at 0. For example,
            // TodayCount 5 with 2 missions of non-zero mode gives Count 7, Success 0 and Failed 7.
            Today = new SavedEventArgs(DiaryType.Today, data.TodayCount + missionCount, 0, data.TodayCount + missionCount); 
            Diary = new SavedEventArgs(DiaryType.Diary, data.DiaryCount, 0, data.DiaryCount);
            Anylog = new SavedEventArgs(DiaryType.Anylog, data.AnylogCount, 0, data.AnylogCount);
            Mission = new SavedEventArgs(DiaryType.Mission, data.MissionCount, 0, data.MissionCount);
        }
    }

    public class SavedEventArgs : EventArgs
    {
        public DiaryType Type { get; set; }
        public int Count { get; set; }
        public int Insert { get; set; }
        public int Delete { get; set; }
        public int Success { get; set; }
        public int Failed { get; set; }

        /// <summary>
        /// Insert and Delete are not parameters and always start at 0.
        /// </summary>
        public SavedEventArgs(DiaryType type, int count, int success, int failed)
        {
            Type = type;
            Count = count;
            Insert = 0;
            Delete = 0;
            Success = success;
            Failed = failed;
        }
    }

    public class DiaryLoadedEventArgs : EventArgs
    {
        private MyDiaryData data;
        /// <summary>
        /// Get-only. The data is fixed by the constructor.
        /// </summary>
        public MyDiaryData Data
        {
            get { return this.data; }
        }

        public DiaryLoadedEventArgs(MyDiaryData data)
        {
            this.data = data;
        }
    }
}
