/*
 * Holds one file or directory entry for a burn list. It is built empty or from a FileInfo or
 * DirectoryInfo, copying attributes, sizes, timestamps and paths into properties. Most settable
 * properties raise PropertyChanged through OnPropertyChanged so bound views refresh. A directory
 * entry keeps its children in FileList, starting with a ".." move-up item from MakeFirstMoveUp,
 * and Clone rebuilds that list from another entry by reading each child again from disk. Parent
 * links exist only after an explicit SetParent call.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CDBurnData
{
    /// <summary>
    /// 文件数据类
    /// </summary>
    [Serializable]
    public class FileItem : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 文件的完整物理路径
        /// </summary>
        private string _destinationPath;

        /// <summary>
        /// 当前物理路径，用于刻录
        /// </summary>
        private string _currentDir;

        /// <summary>
        /// 文件的源完整物理路径
        /// </summary>
        private string _fullSourcePath;

        /// <summary>
        /// 文件名
        /// </summary>
        private string _name;
        /// <summary>
        /// 目标文件名
        /// </summary>
        private string _targetName;

        /// <summary>
        /// 是否目录
        /// </summary>
        private bool _isdir = false;
        /// <summary>
        /// 隐藏
        /// </summary>
        private bool _ishidden = false;
        /// <summary>
        /// 只读
        /// </summary>
        private bool _isreadonly = false;
        /// <summary>
        /// 系统
        /// </summary>
        private bool _issystem = false;


        /// <summary>
        /// 大小(Byte)
        /// </summary>
        private ulong _size;
        /// <summary>
        /// 字节大小(K)
        /// </summary>
        private ulong _byteSize;




        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _creationtime;
        /// <summary>
        /// 最后一次存取时间
        /// </summary>
        private DateTime _lastaccesstime;
        /// <summary>
        /// 最后一次写入时间
        /// </summary>
        private DateTime _lastwritetime;

        /// <summary>
        /// Becomes true in the FileInfo constructor for .mp3, .ogg and .wav files, or through the
        /// IsMusic setter.
        /// </summary>
        private bool _isMusic = false;
        private string _formattedRunningtime;
        /// <summary>
        /// Running time in whole seconds; Formattime can turn such a count into display text.
        /// </summary>
        private int _RealRunningSeconds = 0;

        /// <summary>
        /// 刻录列表主面板用到
        /// </summary>
        private bool _isSelected = false;
        /// <summary>
        /// 刻录列表主面板用到
        /// </summary>
        private bool _isMoveUp = false;

        /// <summary>
        /// 刻录列表主面板用到
        /// </summary>
        private int _trackNum = 0;

        private FileItem _Parent;

        /// <summary>
        /// Holds the extension as FileInfo gives it, dot and original case included (for example
        /// ".Mp3"). Items built empty or from a directory keep the "" set by the field initializer.
        /// </summary>
        public string Extension
        {
            get { return _extension; }
            set
            {
                _extension = value;
                OnPropertyChanged("Extension");
            }
        }

        public int TrackNum
        {
            get { return _trackNum; }
            set
            {
                _trackNum = value;
                OnPropertyChanged("TrackNum");
            }
        }


        /// <summary>
        /// Marks the synthetic ".." entry; Clone uses this flag to recreate the entry instead of
        /// reading it from disk.
        /// </summary>
        public bool IsMoveUp
        {
            get { return _isMoveUp; }
            set
            {
                _isMoveUp = value;
                OnPropertyChanged("IsMoveUp");
            }
        }
        /// <summary>
        /// Both info constructors start TargetName equal to Name, and ToString returns it. Changing
        /// it therefore changes how the item shows in lists while Name keeps the source name.
        /// </summary>
        public string TargetName
        {
            get { return _targetName; }
            set
            {
                _targetName = value;
                OnPropertyChanged("TargetName");
            }
        }
        /// <summary>
        /// 当前物理路径
        /// </summary>
        public string CurrentDir
        {
            get { return _currentDir; }
            set
            {
                _currentDir = value;
                OnPropertyChanged("CurrentDir");
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }


        public int RealRunningSeconds
        {
            get
            {
                return _RealRunningSeconds;
            }
            set
            {
                _RealRunningSeconds = value;
                OnPropertyChanged("RealRunningSeconds");
            }
        }
        /// <summary>
        /// Not computed here: the FileInfo constructor only resets it to "" for music files, and
        /// callers fill it in.
        /// </summary>
        public string FormattedRunningtime
        {
            set
            {
                _formattedRunningtime = value;
                OnPropertyChanged("FormattedRunningtime");
            }
            get
            {
                return _formattedRunningtime;
            }
        }
        public bool IsMusic
        {
            get { return _isMusic; }
            set
            {
                _isMusic = value;
                OnPropertyChanged("IsMusic");
            }
        }

        public FileItem Parent
        {
            get
            {
                return _Parent;
            }
        }
        /// <summary>
        /// 目标物理路径
        /// </summary>
        public string DestinationPath
        {
            get { return _destinationPath; }
            set
            {
                _destinationPath = value;
                OnPropertyChanged("DestinationPath");
            }
        }

        /// <summary>
        /// 文件的源完整物理路径
        /// </summary>
        public string FullSourcePath
        {
            get { return _fullSourcePath; }
            set
            {
                _fullSourcePath = value;
                OnPropertyChanged("FullSourcePath");
            }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 是否目录
        /// </summary>
        public bool IsDirectory
        {
            get { return _isdir; }
            set
            {
                _isdir = value;
                OnPropertyChanged("IsDirectory");
            }
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public bool IsHidden
        {
            get { return _ishidden; }

            set
            {
                _ishidden = value;
                OnPropertyChanged("IsHidden");
            }
        }

        /// <summary>
        /// 只读
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _isreadonly;
            }
            set
            {
                _isreadonly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// 系统
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return _issystem;
            }
            set
            {
                _issystem = value;
                OnPropertyChanged("IsSystem");
            }
        }


        /// <summary>
        /// 大小(Byte)
        /// </summary>
        public ulong Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        /// <summary>
        /// 字节大小(K)
        /// </summary>
        public ulong ByteSize
        {
            get
            {
                return _byteSize;
            }
            set
            {
                _byteSize = value;
                OnPropertyChanged("ByteSize");
            }
        }


        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime TimeCreation
        {
            get
            {
                return _creationtime;
            }
            set
            {
                _creationtime = value;
                OnPropertyChanged("TimeCreation");
            }
        }
        /// <summary>
        /// 最后一次存取时间
        /// </summary>
        public DateTime TimeLastAccess
        {
            get
            {
                return _lastaccesstime;
            }
            set
            {
                _lastaccesstime = value;
                OnPropertyChanged("TimeLastAccess");
            }
        }
        /// <summary>
        /// 最后一次写入时间
        /// </summary>
        public DateTime TimeLastWrite
        {
            get
            {
                return _lastwritetime;
            }
            set
            {
                _lastwritetime = value;
                OnPropertyChanged("TimeLastWrite");
            }
        }
        /// <summary>
        /// Worked out from _lastwritetime on every read as zero-padded year-month-day and 24-hour
        /// time. Setting TimeLastWrite raises only "TimeLastWrite", so a view bound to this string
        /// is not told that it changed.
        /// </summary>
        public string TimeLastWriteDateString
        {
            get
            {

                return this._lastwritetime.ToString("yyyy-MM-dd HH:mm:ss");


            }

        }
        /// <summary>
        /// Sets the only link to the parent entry; Parent and GetParent both return this value,
        /// which stays null until this is called.
        /// </summary>
        public void SetParent(FileItem PARENT)
        {
            _Parent = PARENT;
        }
        public FileItem GetParent()
        {
            return _Parent;
        }

        /// <summary>
        /// Initialised inline, so the list exists before any constructor body runs; the directory
        /// constructor relies on this when it calls MakeFirstMoveUp.
        /// </summary>
        public ObservableCollection<FileItem> FileList = new ObservableCollection<FileItem>();
        private string _extension = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public FileItem()
        {
            // Only Name and DestinationPath get empty strings here; other string fields stay null
            // apart from the "" extension.
            Name = "";
            DestinationPath = "";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public FileItem(System.IO.FileInfo file)
        {
            IsReadOnly = false;
            IsDirectory = false;
            IsHidden = false;
            IsSystem = false;

            // Each flag is tested on its own, so a file that is both hidden and read-only, or
            // carries Archive, still sets the matching flags.
            FileAttributes fileAttributes = file.Attributes;
            if ((fileAttributes & FileAttributes.Directory) != 0) IsDirectory = true;
            if ((fileAttributes & FileAttributes.ReadOnly) != 0) IsReadOnly = true;
            if ((fileAttributes & FileAttributes.Hidden) != 0) IsHidden = true;
            if ((fileAttributes & FileAttributes.System) != 0) IsSystem = true;

            // The long length is cast to ulong; Size keeps exact bytes while ByteSize keeps
            // kilobytes.
            Size = (ulong)file.Length;
            // Integer division rounds down: 1500 bytes gives 1, and any file under 1024 bytes
            // gives 0.
            ByteSize = (ulong)file.Length / 1024;
            Name = file.Name;
            TargetName = file.Name;

            // A separator is appended only when missing. A root folder such as "C:\" already ends
            // in one, so "C:\" plus "a.txt" gives "C:\a.txt" with no doubled backslash.
            string DTmp = file.Directory.FullName;//用来存储路径的中间参数

            if (!DTmp.EndsWith("\\"))
            {
                DTmp = DTmp + "\\";
            }
            // The fields are set directly rather than through the properties, so no change event
            // is raised for the source path or current directory.
            _fullSourcePath = DTmp + Name;

            _currentDir = file.Directory.FullName;

            // Every new entry is placed at the root of the target layout; callers change
            // DestinationPath to move it deeper.
            DestinationPath = "\\";

            TimeCreation = file.CreationTime;
            TimeLastAccess = file.LastAccessTime;
            TimeLastWrite = file.LastWriteTime;

            // The extension is trimmed and upper-cased before the compare, so ".mp3" or ".Wav "
            // also match; every other type leaves IsMusic false.
            string d = file.Extension.Trim().ToUpper();
            if (d == ".MP3" || d == ".OGG" || d == ".WAV")
            {
                _isMusic = true;
                _RealRunningSeconds = 0;
                _formattedRunningtime = "";
            }
            _extension = file.Extension;
        }


        /// <summary>
        /// ErrorCode, Artist and OriginalFile are auto-properties and raise no PropertyChanged,
        /// unlike the fields with backing setters above.
        /// </summary>
        public string ErrorCode
        {
            get;
            set;
        }
        public string Artist
        {
            get;
            set;
        }

        /// <summary>
        /// 刻录列表主面板用到
        /// 原始的文件名
        /// </summary>
        public string OriginalFile
        {
            get;
            set;
        }
        /// <summary>
        /// 刻录列表主面板用到
        /// 格式化时间
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public string Formattime(int sec)
        {
            // Minutes within the hour and seconds, each padded to two digits: 125 gives 125 % 3600
            // / 60 = 2 and 125 % 60 = 5, so the result is "02:05".
            string tmp = string.Format("{1:d2}:{2:d2}", (sec / 3600), (sec % 3600 / 60), (sec % 60));
            return tmp;
        }

        /// <summary>
        /// Builds a directory entry whose IsDirectory is true whatever the attributes say.
        /// </summary>
        public FileItem(System.IO.DirectoryInfo dir)
        {
            IsReadOnly = false;
            IsDirectory = true;
            IsHidden = false;
            IsSystem = false;
            // Same per-flag rule as the file constructor: a directory with Hidden plus
            // Directory sets IsHidden; IsDirectory is always true.
            FileAttributes dirAttributes = dir.Attributes;
            if ((dirAttributes & FileAttributes.ReadOnly) != 0) IsReadOnly = true;
            if ((dirAttributes & FileAttributes.Hidden) != 0) IsHidden = true;
            if ((dirAttributes & FileAttributes.System) != 0) IsSystem = true;
            // Directory sizes are left at zero because the folder's contents are not measured
            // here.
            Size = 0;
            ByteSize = 0;
            Name = dir.Name;
            TargetName = dir.Name;
            FullSourcePath = dir.FullName;
            _currentDir = dir.FullName;


            DestinationPath = "\\";
            TimeCreation = dir.CreationTime;
            TimeLastAccess = dir.LastAccessTime;
            TimeLastWrite = dir.LastWriteTime;

            // Adds only the ".." entry as the first item of FileList; the folder's children are
            // not listed by this constructor.
            MakeFirstMoveUp();
        }
        /// <summary>
        /// Clears this entry's list, then rebuilds it in the source's order, so a ".." entry keeps
        /// its position among the children.
        /// </summary>
        public void Clone(FileItem sourceFile)
        {
            int TmpFileCount = sourceFile.FileList.Count;
            FileList.Clear();
            for (int i = 0; i < TmpFileCount; i++)
            {
                // A ".." entry is recreated as a new move-up entry; every other child is rebuilt
                // from disk through its FullSourcePath, so a directory entry or a file that no
                // longer exists does not come through as it was.
                if (sourceFile.FileList[i].IsMoveUp)
                {
                    MakeFirstMoveUp();
                    continue;
                }
                // Each child is re-read from its FullSourcePath. Reading Length on a path with no
                // file throws, which ends the copy with the earlier children already added.
                System.IO.FileInfo compareFile = new FileInfo(sourceFile.FileList[i].FullSourcePath);
                FileItem addedFileItem = new FileItem(compareFile);
                FileList.Add(addedFileItem);
            }
        }
        public void MakeFirstMoveUp()
        {
            // Starts from the empty constructor, then overrides the fields that matter.
            // IsDirectory is true so views treat ".." as a folder.
            FileItem ITEM = new FileItem();
            ITEM.IsMoveUp = true;
            ITEM.IsDirectory = true;
            ITEM.Name = "..";
            ITEM.TargetName = "..";
            ITEM.Size = 0;
            FileList.Add(ITEM);
        }
        public override string ToString()
        {
            // List controls that fall back on ToString show the target name, not the source name.
            return this.TargetName;
        }

        /// <summary>
        /// Plain field with no change notification, so views are not told when it flips.
        /// </summary>
        public bool IsCut = false; //是否“剪切”




        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers are not written
        /// out with a [Serializable] FileItem.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler removed by another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
