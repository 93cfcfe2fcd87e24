/*
 * Holds voice memo records and a per-device list of them. VoiceMemoItem carries identity, file
 * paths, play time and size, plus the IsChecked, IsSaved and IsUpdate flags. VoiceMemoItems groups
 * items with the device's model, name and serial number and can reset the flags of every item at
 * once.
 */
using System;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class VoiceMemoItem : System.ICloneable
    {
        public int RecordID { get; set; }
        public int DeviceID { get; set; }
        public string DeviceName { get; set; }

        public int SUID { get; set; }
        public string Mode { get; set; }

        public bool IsLock { get; set; }
        public string CreateDate { get; set; }

        private string _filePath = "";
        public string FilePath
        {
            get { return this._filePath; }
            set { this._filePath = value; }
        }
        public string OrginalFilePath { get; set; }
        public string FilePlayTime { get; set; }
        public string Name { get; set; }

        public bool IsChecked { get; set; }
        public bool IsSaved { get; set; }
        public bool IsUpdate { get; set; }

        private long _fileSize;
        public long FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }
        public string SizeToKB
        {
            get
            {
                // The size is divided by 1024 and formatted with "#.#", which drops zero digits
                // and uses the current culture's decimal separator: 1536 bytes gives "1.5KB", 512
                // gives ".5KB" and 0 gives just "KB".
                double size = (double)this.FileSize;
                size = size / 1024;
                string kbSzie = size.ToString("#.#") + "KB";
                return kbSzie;
            }
            // Assignments are ignored; the text is always derived from FileSize.
            set
            {
            }
        }

        public string VoiceMemoFile { get; set; }

        public object Clone()
        {
            // IsUpdate is not copied, so a clone starts with it false while IsChecked and IsSaved
            // carry over.
            return new VoiceMemoItem()
            {
                RecordID = this.RecordID,
                DeviceID = this.DeviceID,
                DeviceName = this.DeviceName,
                SUID = this.SUID,
                Mode = this.Mode,
                IsLock = this.IsLock,
                CreateDate = this.CreateDate,
                FilePath = this.FilePath,
                FilePlayTime = this.FilePlayTime,
                Name = this.Name,
                IsChecked = this.IsChecked,
                IsSaved = this.IsSaved,
                OrginalFilePath = this.OrginalFilePath,
                VoiceMemoFile = this.VoiceMemoFile,
                FileSize = this.FileSize,
            };
        }
    }

    [Serializable]
    public class VoiceMemoItems
    {
        public ObservableCollection<VoiceMemoItem> Items { get; set; }

        public VoiceMemoItems()
        {
            Items = new ObservableCollection<VoiceMemoItem>();
        }

        public string ModelName { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }

        public void ClearFlags()
        {
            // Items must not be null here, since its setter allows replacing the collection
            // created in the constructor.
            foreach (VoiceMemoItem vitem in Items)
            {
                vitem.IsChecked = false;
                vitem.IsSaved = false;
                vitem.IsUpdate = false;
            }
        }

    }


}
