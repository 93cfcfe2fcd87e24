/*
 * One voice memo entry: record and device identity, file location, play time, size and UI state
 * flags. SizeToKB turns FileSize into a display string, and Clone produces a copy that can be
 * edited without touching the original.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [System.Serializable()]
    public class VoiceMemoItem : System.ICloneable
    {

        private long _fileSize;
        private string _filePath = "";

        public VoiceMemoItem()
        {
        }

        public int RecordID { get; set; }
        public int DeviceID { get; set; }
        public string DeviceName { get; set; }
        public int SUID { get; set; }
        public string Mode { get; set; }
        public bool IsLock { get; set; }
        public string CreateDate { get; set; }
        public string FilePath
        {
            set
            {
                _filePath = value;
            }
            get
            {
                return _filePath;
            }
        }
        public string OrginalFilePath { get; set; }

        public string FilePlayTime { get; set; }

        public string Name { get; set; }

        public bool IsChecked { get; set; }

        public bool IsSaved { get; set; }

        public bool IsUpdate { get; set; }

        public long FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                _fileSize = value;
            }
        }
        
        /// <summary>
        /// Divides the byte count by 1024 and formats it with "#.#" in the current culture, which
        /// keeps at most one decimal and drops a zero integer part or a zero decimal. Examples:
        /// 1536 gives "1.5KB", 2048 gives "2KB", 512 gives ".5KB", and 0 gives just "KB".
        /// </summary>
        public string SizeToKB 
        {
            get
            {
                double size = (double)FileSize;
                size = size / 1024;
                string str =  size.ToString("#.#") + "KB";
                return str;
            }

            set
            {
            }
        }

        public string VoiceMemoFile { get; set; }
        
        /// <summary>
        /// Each copied property is a value type or a string, so the clone shares no mutable state
        /// with this item.
        /// </summary>
        public object Clone()
        {
            VoiceMemoItem newItem = new VoiceMemoItem();
            newItem.RecordID = RecordID;
            newItem.DeviceID = DeviceID;
            newItem.DeviceName = DeviceName;
            newItem.SUID = SUID;
            newItem.Mode = Mode;
            newItem.IsLock = IsLock;
            newItem.CreateDate = CreateDate;
            newItem.FilePath = FilePath;
            newItem.FilePlayTime = FilePlayTime;
            newItem.Name = Name;
            newItem.IsChecked = IsChecked;
            newItem.IsSaved = IsSaved;
            newItem.OrginalFilePath = OrginalFilePath;
            newItem.VoiceMemoFile = VoiceMemoFile;
            newItem.FileSize = FileSize;

            return newItem;
        }
    }
}
