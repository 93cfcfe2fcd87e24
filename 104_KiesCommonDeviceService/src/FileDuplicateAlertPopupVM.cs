/*
 * Gives the duplicate-file popup the details of the file already there, as display strings fixed
 * at construction. It also holds one bindable choice, IsAllFile, which the view can change.
 */
using Kies.MVVM;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// What the duplicate-file popup shows of the file already there, and whether the answer
    /// applies to all remaining duplicates.
    /// </summary>
    public class FileDuplicateAlertPopupVM : ViewModelBase
    {
        /// <summary>
        /// Used when there is no thumbnail; it chains to the full constructor with null.
        /// </summary>
        public FileDuplicateAlertPopupVM(string fileName, string filePath, string fileSize, string lastModifiedDate, string fileType)
            : this(fileName, filePath, fileSize, lastModifiedDate, fileType, null)
        {
        }

        public FileDuplicateAlertPopupVM(string fileName, string filePath, string fileSize, string lastModifiedDate, string fileType, byte[] thumbnail)
        {
            FileName = fileName;
            FilePath = filePath;
            FileSize = fileSize;
            LastModifiedDate = lastModifiedDate;
            FileType = fileType;
            Thumbnail = thumbnail;
        }

        /// <summary>
        /// These setters are private and only the constructor writes them, so no change notice is
        /// raised for these values.
        /// </summary>
        public string FileName { get; private set; }
        public string FilePath { get; private set; }
        public string FileSize { get; private set; }
        public string LastModifiedDate { get; private set; }
        /// <summary>
        /// "photo", "video", "music" or "none".
        /// </summary>
        public string FileType { get; private set; }
        public byte[] Thumbnail { get; private set; }

        private bool _isAllFile;
        public bool IsAllFile
        {
            get { return _isAllFile; }
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged. The
                // string must stay equal to the property name for bindings to update.
                _isAllFile = value;
                OnPropertyChanged("IsAllFile");
            }
        }
    }
}
