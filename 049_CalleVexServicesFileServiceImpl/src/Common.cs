/*
 * FileInfo_ holds one file-system entry's metadata, copied from a DevFileServiceLib IFileInfo or
 * passed in field by field. Desktop_ is a LocalFolder_ node for the desktop that fills its
 * ChildList once, in a fixed order. First comes the Personal folder, then a MyComputer_ node whose
 * own child listing is started through a FileJob_, then every non-hidden subdirectory and file of
 * the desktop directory. Finally it filters the list's default collection view and sets
 * IsChildListed, so later calls return at once.
 */
using System;
using System.ComponentModel;
using System.IO;
using DevFileServiceLib;
using CalleVex.Common.Interfaces.FileService;
using JobState = DevFileServiceLib.JobState;
using JobError = DevFileServiceLib.JobError;

namespace CalleVex.Services.FileServiceImpl
{
    public class FileInfo_ : IFileInfo_
    {
        /// <summary>
        /// Only the two strings are set, so the flags stay false, Size stays 0, PUOID stays null
        /// and the times keep DateTime's default value.
        /// </summary>
        public FileInfo_()
        {
            ParentPath = "";
            Name = "";
        }

        public FileInfo_(IFileInfo fileInfo)
        {
            ParentPath = fileInfo.parent;
            Name = fileInfo.name;
            IsDirectory = fileInfo.isDirectory;
            IsHidden = fileInfo.isHidden;
            IsReadOnly = fileInfo.isReadOnly;
            IsSystem = fileInfo.isSystem;
            // The size is built from its high and low parts.
            Size = ((UInt64)fileInfo.sizeHigh << 32) | fileInfo.sizeLow;
            PUOID = fileInfo.PUOID;
            TimeCreation = fileInfo.timeCreation;
            TimeLastAccess = fileInfo.timeLastAccess;
            TimeLastWrite = fileInfo.timeLastWrite;
        }

        public FileInfo_(string parent, string name,
                          bool isDirectory, bool isHidden,
                          bool isReadOnly, bool isSystem,
                          UInt64 size, DateTime timeCreation, DateTime timeLastAccess,
                           DateTime timeLastWrite)
        {
            this.ParentPath = parent;
            this.Name = name;
            this.IsDirectory = isDirectory;
            this.IsHidden = isHidden;
            this.IsReadOnly = isReadOnly;
            this.IsSystem = isSystem;
            this.Size = size;
            // Unlike the parameterless constructor, this one sets PUOID to an empty string instead
            // of leaving it null.
            this.PUOID = "";
            this.TimeCreation = timeCreation;
            this.TimeLastAccess = timeLastAccess;
            this.TimeLastWrite = timeLastWrite;
        }

        public string ParentPath { get; set; }
        public string Name { get; set; }
        public bool IsDirectory { get; set; }
        public bool IsHidden { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsSystem { get; set; }
        public UInt64 Size { get; set; }
        public string PUOID { get; set; }
        public DateTime TimeCreation { get; set; }  // creation time of file
        public DateTime TimeLastAccess { get; set; } // last access time of file
        public DateTime TimeLastWrite { get; set; }  // last write time of file
    }

    public class Desktop_ : LocalFolder_, IDesktop_
    {
        #region Fields
        /// <summary>
        /// An empty string means no display name was set, so DisplayName falls back to Name.
        /// </summary>
        private String _displayName = "";
        #endregion
        #region Contructor
        public Desktop_()
            : base()
        {
        }
        #endregion
        #region Properties
        public override string DisplayName
        {
            get
            {
                // Assigning "" to DisplayName brings back the fallback to Name.
                if (_displayName == "")
                    return Name;
                else return _displayName;
            }
            set { _displayName = value; }
        }

        public override string TreePath
        {
            get
            {
                // The desktop's tree path is only its display name, with no parent prefix.
                return DisplayName;
            }
        }
        #endregion

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Children are built at most once per node, guarded by IsChildListed.
        /// </summary>
        public override void ListChildThreadFunc(object state)
        {
            if (IsChildListed == true)
            {
                return;
            }

            //내 문서 폴더는 바로 리스트에 추가합니다.

            String folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // The path is split at its last backslash, so C:\Users\x\Documents gives the parent
            // C:\Users\x and the name Documents, which CreateLocalFolderNode takes separately.
            Int32 splitIndex = folderPath.LastIndexOf('\\');
            String parentPath = folderPath.Substring(0, splitIndex);
            String folderName = folderPath.Substring(splitIndex + 1);
            LocalFolder_ folder = FileService_.CreateLocalFolderNode(parentPath, folderName);
            folder.DisplayName = CalleVex.Common.Resources.Res.SBR_MyDocument;
            folder.Parent = this;
            this.ChildList.Add(folder);

            MyComputer_ myComputer = new MyComputer_();
            myComputer.Parent = this;
            // An empty FileInfo_ leaves IsHidden false, so the view filter below can read FileInfo
            // on this node and let it through.
            myComputer.FileInfo = new FileInfo_();
            myComputer.Name = CalleVex.Common.Resources.Res.SBR_MyComputer;
            myComputer.DisplayName = CalleVex.Common.Resources.Res.SBR_MyComputer;

            IFileJob_ job = new FileJob_();
            // ListChild takes the job by reference, and Begin is called only after ListChild
            // returns. The node is added to ChildList after its job has begun.
            myComputer.ListChild(ref job);
            job.Begin();

            this.ChildList.Add(myComputer);

            String desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            DirectoryInfo desktopDirectory = new DirectoryInfo(desktopPath);
            DirectoryInfo[] subDirectories = desktopDirectory.GetDirectories();

            foreach (DirectoryInfo subDirectory in subDirectories)
            {
                // Subdirectories that carry the Hidden attribute are skipped, so they never enter
                // ChildList.
                if ((subDirectory.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    // The message box only reports a full name with no backslash. The Substring
                    // below still runs with that index.
                    if (subDirectory.FullName.LastIndexOf('\\') == -1)
                    {
                        System.Windows.Forms.MessageBox.Show("directoryFullPath : " + subDirectory.FullName);
                    }
                    // Everything before the last backslash of FullName is the parent path,
                    // matching the split done for the Personal folder.
                    String directoryFullPath = subDirectory.FullName.Substring(0, subDirectory.FullName.LastIndexOf('\\'));
                    LocalFolder_ subFolder = FileService_.CreateLocalFolderNode(directoryFullPath, subDirectory.Name);
                    subFolder.Parent = this;
                    if (subFolder != null)
                    {
                        this.ChildList.Add(subFolder);
                    }
                }
            }
            // Non-hidden files go through the same parent/name split and are added as LocalFile_
            // nodes.
            FileInfo[] subFiles = desktopDirectory.GetFiles();
            foreach (FileInfo subFile in subFiles)
            {
                if ((subFile.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    if (subFile.FullName.LastIndexOf('\\') == -1)
                    {
                        System.Windows.Forms.MessageBox.Show("fileFullPath : " + subFile.FullName);
                    }
                    String fileFullPath = subFile.FullName.Substring(0, subFile.FullName.LastIndexOf('\\'));
                    LocalFile_ subVLocalFile = FileService_.CreateLocalFileNode(fileFullPath, subFile.Name);
                    subVLocalFile.Parent = this;
                    if (subVLocalFile != null)
                    {
                        this.ChildList.Add(subVLocalFile);
                    }
                }
            }

            ICollectionView manView = System.Windows.Data.CollectionViewSource.GetDefaultView(ChildList);
            // The filter compares exact runtime types, so only items whose type is exactly
            // MyComputer_ or LocalFolder_ and whose FileInfo is not hidden show in the view. The
            // LocalFile_ nodes stay in ChildList but are filtered out of the view.
            manView.Filter = delegate(object item)
            {
                return (((item.GetType() == typeof(MyComputer_)) ||
                          (item.GetType() == typeof(LocalFolder_))) 
                    && (!((IFileSystemObject_)item).FileInfo.IsHidden));
            };
            // The flag is set only after the whole list and its filter are in place.
            IsChildListed = true;
        }
    }
}
