/*
 * Acts as the root node above the local drives. ListChildThreadFunc fills ChildList once with one
 * LocalDrive_ per ready drive other than A:, sets itself as each drive's Parent, and then marks
 * the children as listed. Its path properties come from resource strings rather than the file
 * system.
 */
using System;
using System.IO;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;

namespace CalleVex.Services.FileServiceImpl
{
    public class MyComputer_ : LocalFolder_, IMyComputer_
    {
        private string _displayName = "";
        /// <summary>
        /// Sets this class's own FileType, which is overridden as an auto-property, to
        /// DevFileServiceLib's MYPC type.
        /// </summary>
        public MyComputer_() : base()
        {
            FileType = (int)global::DevFileServiceLib.FileType.MYPC;
        }
        public override string DisplayName
        {
            get
            {
                if (_displayName != "")
                    return _displayName;
                return Name;
            }
            set
            {
                _displayName = value;
            }
        }
        public override string TreePath
        {
            // Uses DisplayName, so the tree path falls back to Name when no display name was set.
            get { return Res.SBR_Desktop + "\\" + DisplayName; }
        }
        public override string ToString()
        {
            return DisplayName;
        }
        public override string FullPath
        {
            get
            {
                return Res.SBR_MyComputer;
            }
        }
        public override int FileType
        {
            get;
            set;
        }
        public override void ListChildThreadFunc(object state)
        {
            // After a completed listing, later calls return at once and do not add the drives
            // again.
            if (IsChildListed)
                return;

            DriveInfo[] d = DriveInfo.GetDrives();

            foreach (DriveInfo drive in d)
            {
                // skip floppy drive
                if (drive.Name.ToUpper() == "A:\\")
                    continue;

                // Drives that are not ready never become nodes here, even though LocalDrive_.Init
                // can handle them.
                if (drive.IsReady == false)
                    continue;

                LocalDrive_ localDrive = FileService_.CreateLocalDriveNode(drive.Name);
                localDrive.Parent = this;
                ChildList.Add(localDrive);
            }
            // Set only after the whole loop, so an exception thrown during enumeration leaves it
            // false.
            IsChildListed = true;
        }
    }
}
