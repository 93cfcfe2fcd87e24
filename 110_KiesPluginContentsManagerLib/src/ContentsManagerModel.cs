/*
 * Tracks progress while a batch of files is added and pushes it to a task provider as a 0–100
 * percentage plus a title. Callers set AddedFilePath and CurrentAddedCount, call
 * UpdateTaskProvider after each file, then FileLoadingCompleted to show the final count.
 * DelFileArguments just carries the selected rows and two flags for a delete request.
 */
#region

using System.Data;
using System.IO;
using Kies.Interface.MainUI;
using Kies.Locale.Resources;

#endregion

namespace Kies.Plugin.ContentsManagerLib
{
    public class AddFileProgressInfo
    {
        private int _totalCount;
        private int _currentAddedCount;

        public AddFileProgressInfo(int totalCount, ITaskProvider registeredTaskProvider)
        {
            TotalCount = totalCount;
            TaskProvider = registeredTaskProvider;
            // Max is fixed at 100 because Current is set as a percentage, not as a file count.
            TaskProvider.Max = 100;
        }
        public int TotalCount { get { return _totalCount; } set { _totalCount = value; } }
        public int CurrentAddedCount { get { return _currentAddedCount; } set { _currentAddedCount = value; } }

        public string AddedFilePath { get; set; }
        public string CurrentMessage { get; set; }

        public string CurrentFileloadingMessage
        {
            get
            {
                string sMsg = Res.MSG_AddFile + " - ";
                string strName = Path.GetFileName(AddedFilePath);
                sMsg += strName;
                sMsg += " (" + CurrentAddedCount + "/" + TotalCount + ")";
                return sMsg;
            }
        }

        public string FileloadingResultMessage
        {
            get
            {
                string sMsg = CurrentAddedCount.ToString();
                sMsg += Res.MSG_AddCountToPC;
                return sMsg;
            }
        }

        public ITaskProvider TaskProvider { get; set; }

        public void UpdateTaskProvider()
        {
            // Multiplying before dividing keeps integer precision: 3 of 8 gives 300 / 8 = 37.
            // TotalCount must be nonzero.
            TaskProvider.Current = CurrentAddedCount * 100 / TotalCount;

            if (!string.IsNullOrEmpty(CurrentMessage))
            {
                TaskProvider.Title = CurrentMessage;
            }
            else
            {
                TaskProvider.Title = CurrentFileloadingMessage;
            }

            // A custom message is shown once; clearing it makes the next update fall back to the
            // per-file text.
            CurrentMessage = string.Empty;
        }

        public void FileLoadingCompleted()
        {
            TaskProvider.Title = FileloadingResultMessage;
        }
    }
    public class DelFileArguments
    {
        public DelFileArguments()
        {
        }
        public DataRowView[] DataRows { get; set; }
        public bool IsDeleteAllPlaylist { get; set; }
        public bool IsDeleteActually { get; set; }
    }
}
