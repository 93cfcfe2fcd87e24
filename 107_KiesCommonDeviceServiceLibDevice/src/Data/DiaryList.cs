using System;
using System.Linq;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// The number of saved diary data on device
    /// </summary>
    public class DiarySavedEventArgs : EventArgs
    {
        /// <summary>
        /// Status of end session
        /// Kies receive this args from DeviceSpecific class.
        /// This event shows the history of session request.
        /// This event informs kies may get something wrong case.
        /// </summary>
        public ServiceEventArgs Args { get; set; }
        public ServiceResponseType Response { get; set; }

        // Result data of requesting save data
        public MyDiaryData SavedData { get; set; }

        // Shows saved data(Diary) count on device
        public SavedEventArgs Today { get; set; }
        public SavedEventArgs Diary { get; set; }
        public SavedEventArgs Anylog { get; set; }
        public SavedEventArgs Mission { get; set; }

        /// <summary>
        /// Every category starts at zero, so handlers can read counts without null checks even when
        /// nothing was saved.
        /// </summary>
        public DiarySavedEventArgs()
        {
            SavedData = new MyDiaryData();
            Today = new SavedEventArgs(DiaryType.Today, 0, 0, 0);
            Diary = new SavedEventArgs(DiaryType.Diary, 0, 0, 0);
            Anylog = new SavedEventArgs(DiaryType.Anylog, 0, 0, 0);
            this.Mission = new SavedEventArgs(DiaryType.Mission, 0, 0, 0);
        }

        public DiarySavedEventArgs(MyDiaryData data)
        {
            // Counts missions whose mode is not DELETE. These are added to the Today count rather
            // than reported only under Mission.
            int count = 0;
            this.SavedData = data;
            
            foreach (Mission m in data.MissionList)
            {
                if (m.Mode != OperationMode.Delete)
                    count++;
            }

            // Today list size plus surviving missions, e.g. 3 entries and 2 missions, one marked
            // DELETE, give 3 + 1 = 4. Success is passed as 0 and Failed equals Count.
            this.Today = new SavedEventArgs(DiaryType.Today, data.TodayList.Count + count, 0, data.TodayList.Count + count);
            this.Diary = new SavedEventArgs(DiaryType.Diary, data.DiaryCount, 0, data.DiaryCount);
            this.Anylog = new SavedEventArgs(DiaryType.Anylog, data.AnylogCount, 0, data.AnylogCount);
            this.Mission = new SavedEventArgs(DiaryType.Mission, data.MissionCount, 0, data.MissionCount);
        }
    }

    /// <summary>
    /// Insert and Delete always start at 0. The constructor's third argument is Success and its
    /// fourth is Failed.
    /// </summary>
    public class SavedEventArgs : EventArgs
    {
        public DiaryType Type { get; set; }
        public int Count { get; set; }
        public int Insert { get; set; }
        public int Delete { get; set; }
        public int Success { get; set; }
        public int Failed { get; set; }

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

    /// <summary>
    /// Loaded my diary on device
    /// </summary>
    public class DiaryLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// Stored by reference and exposed read-only; no copy is made.
        /// </summary>
        private MyDiaryData data;
        public MyDiaryData Data { get { return data; } }
        public DiaryLoadedEventArgs(MyDiaryData data)
        {
            this.data = data;
        }
    }

   /// <summary>
   /// Get a Load files from Device
   /// </summary>
    public class DiaryFileLoadEventArgs : EventArgs
    {
        public DiaryFileLoadEventArgs()
        {
        }
    }  

}
