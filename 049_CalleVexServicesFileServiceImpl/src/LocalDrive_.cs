/*
 * Represents one local drive as a folder node. Init fills it from a DriveInfo: it stores the drive
 * name without its trailing backslash and, when the drive is ready, reads the sizes and label. For
 * a fixed drive it then lists the drive's children by starting a FileJob_ right away. FullPath
 * adds the backslash back, and every timestamp reports DateTime.MinValue.
 */
using System;
using System.IO;
using CalleVex.Common.Interfaces.FileService;

namespace CalleVex.Services.FileServiceImpl
{
    public class LocalDrive_ : LocalFolder_, IDrive_
    {
        /// <summary>
        /// Total size and free space stay 0 unless Init found the drive ready and read them without
        /// error.
        /// </summary>
        private ulong _driveSpace;
        private ulong _freeSpace;
        private string _volumeLabel;
        private DriveType _driveType;
        private string _displayName = "";
        public LocalDrive_()
        {
        }
        public ulong DriveSpace
        {
            get { return _driveSpace; }
        }
        public ulong FreeSpace
        {
            get { return _freeSpace; }
        }
        public string VolumeLabel
        {
            get { return _volumeLabel; }
        }
        public DriveType DriveType
        {
            get { return _driveType; }
        }
        public override string FullPath
        {
            get
            {
                // Init trims the trailing backslash from the drive name it passes to FileInfo, so
                // one is appended here.
                return FileInfo.Name + "\\";
            }
        }
        public override string TreePath
        {
            // Needs Parent to be set. MyComputer_ assigns itself as Parent after creating each
            // drive node.
            get { return Parent.TreePath + "\\" + Name; }
        }
        public override DateTime TimeCreation
        {
            get
            {
                return DateTime.MinValue;
            }
        }
        public override DateTime TimeLastAccess
        {
            get
            {
                return DateTime.MinValue;
            }
        }
        public override DateTime TimeLastWrite
        {
            get
            {
                return DateTime.MinValue;
            }
        }
        public override string DisplayName
        {
            get
            {
                // An empty string means no display name was set, so Name is shown instead.
                if (_displayName != "")
                    return _displayName;

                return Name;
            }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        /// <summary>
        /// Init sets this to DevFileServiceLib's DRIVE type for every drive.
        /// </summary>
        public override int FileType
        {
            get;
            set;
        }
        public override string ToString()
        {
            return Name;
        }
        public bool Init(DriveInfo d)
        {
            // For example, "C:\" becomes "C:". The trailing backslash is removed here and restored
            // by FullPath.
            string driveName = d.Name.TrimEnd(new char[] { '\\' });
            FileInfo = new FileInfo_("", driveName, false, false, false, false, 0, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
            _driveType = d.DriveType;
            FileType = (int)global::DevFileServiceLib.FileType.DRIVE;
            // A drive that is not ready keeps zero sizes and a null label. Its DisplayName falls
            // back to Name, and Init still returns true.
            if (d.IsReady)
            {
                // Any exception while reading the sizes or label makes Init return false. Values
                // read before the failure stay assigned.
                try
                {
                    _freeSpace = (ulong)d.TotalFreeSpace;
                    _driveSpace = (ulong)d.TotalSize;
                    _volumeLabel = d.VolumeLabel;
                    // With label "Data" and drive "D:" this gives "Data(D:)", with no space. It
                    // also raises PropertyChanged through the DisplayName setter.
                    DisplayName = _volumeLabel + "(" + driveName + ")";
                }
                catch (Exception)
                {
                    return false;
                }
                // Only applies to my computer, not network drive
                if (d.DriveType == DriveType.Fixed)
                {
                    // The job is handed by ref to the base class's ListChild and then begun. Begin
                    // does nothing unless BeginFunc or Thread was set on it.
                    IFileJob_ job = new FileJob_();
                    ListChild(ref job);
                    job.Begin();
                    // Only drops this local reference; a job that Begin already started is not
                    // stopped.
                    job = null;
                }
            }
            return true;
        }
    }
}
