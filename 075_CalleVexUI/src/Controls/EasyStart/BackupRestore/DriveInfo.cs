/*
 * Describes one device volume for the backup and restore screens: its check state, a localized
 * name, a memory type derived from the connection, and its size figures. Refresh reads total and
 * free bytes from FileService_, turns them into whole megabytes and stores them through the
 * setters. Each setter also raises a change for the matching formatted text property, so bound
 * labels update with the numbers. A new drive starts checked, with all sizes zero until Refresh
 * runs.
 */
#region ------- uses -------
using System;

using System.ComponentModel;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;

#endregion
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public class DriveInfo : INotifyPropertyChanged
    {
        #region ------- Variables -------
        /// <summary>
        /// Set to true in the constructor, so every new drive starts selected.
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// totalSize, freeSize and usedSize hold whole megabytes.
        /// </summary>
        private long totalSize;
        private long freeSize;
        private long usedSize;
        /// <summary>
        /// Exact free bytes from the last Refresh, kept beside the rounded megabyte value.
        /// </summary>
        private ulong freeByteSize;
        private IDeviceConnection con;
        #endregion
        #region ------- Constructors -------
        public DriveInfo(IDeviceConnection con)
        {
            this.con = con;
            isChecked = true;
        }
        #endregion 

        #region ------- Properties -------
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Returns an empty string for any VolumeInfo other than Internal or External.
        /// </summary>
        public string Name
        {
            get
            {
                string str = string.Empty;
                if (con.VolumeInfo == VolumeInfo.Internal)
                {
                    str = Res.MDG_INTERNAL;
                }
                else if (con.VolumeInfo == VolumeInfo.External)
                {
                    str = Res.MDG_EXTERNAL;
                }
                return str;
            }
        }

        public IDeviceConnection Connection
        {
            get { return con; }
            set
            {
                con = value;
                OnPropertyChanged("Connection");
            }
        }

        /// <summary>
        /// Holds the last value computed by Type. For a non-browsable volume the getter returns
        /// this cached value, which is the default MemoryType if no browsable read has happened
        /// yet.
        /// </summary>
        private MemoryType type;
        public MemoryType Type
        {
            get
            {
                if (con.CanBeBrowsed)
                {

                    // An Internal volume, or a GARDETIX volume in FENLEVEL mode, maps to
                    // ExternalMemory. Every other browsable volume maps to InternalMemory.
                    // DeviceInfo.GetDeviceConnection uses the same pairing.
                    if (con.VolumeInfo == VolumeInfo.Internal
                        || (con.VolumeInfo == VolumeInfo.GARDETIX
                        && con.ConnectionMode == ConnectionMode.FENLEVEL))
                    {
                        type = MemoryType.External;
                    }
                    else
                    {
                        type = MemoryType.Internal;
                    }
                }
                return type;
            }
        }

        /// <summary>
        /// The setter also notifies TotalDiscSpace because that text is derived from this value;
        /// UsedSize and FreeSize do the same for their text.
        /// </summary>
        public long TotalSize
        {
            get { return totalSize; }
            set
            {
                totalSize = value;
                OnPropertyChanged("TotalSize");
                OnPropertyChanged("TotalDiscSpace");
            }
        }

        public long UsedSize
        {
            get { return usedSize; }
            set
            {
                usedSize = value;
                OnPropertyChanged("UsedSize");
                OnPropertyChanged("UsedDiscSpace");
            }
        }
        public long FreeSize
        {
            get { return freeSize; }
            set
            {
                freeSize = value;
                OnPropertyChanged("FreeSize");
                OnPropertyChanged("FreeDiscSpace");
            }
        }

        /// <summary>
        /// Percentage in use, worked out in truncating integer arithmetic. For example, total 1000
        /// MB and free 250 MB gives 750*100/1000 = 75. A zero total returns 0.
        /// </summary>
        public Int32 ProgressValue
        {
            get
            {
                if ((Int32)totalSize == 0)
                {
                    return 0;
                }
                return (Int32)(totalSize - freeSize) * 100 / (Int32)totalSize;
            }
        }

        public string TotalDiscSpace
        {
            get
            {
                return FormatDiscSize(totalSize);
            }
        }

        public string FreeDiscSpace
        {
            get
            {
                return FormatDiscSize(freeSize);
            }
        }

        public string UsedDiscSpace
        {
            get
            {
                return FormatDiscSize(usedSize);
            }
        }

        public ulong FreeByteSize
        {
            get { return freeByteSize; }
        }
        #endregion

        #region ------- Private Methodes -------
        /// <summary>
        /// Takes megabytes. Values above 99 are shown in gigabytes with one decimal, so 1536
        /// becomes "1.5GB". Values of 99 or less are shown as whole megabytes, so 64 becomes
        /// "64MB".
        /// </summary>
        private string FormatDiscSize(long size)
        {
            if (size > 99)
            {
                //the value is in gigabytes
                return String.Format("{0:0.0}GB", (double)(size / 1024.0));
            }
            else//the value is in megabytes
                return String.Format("{0:d}MB", (int)size);
        }
        #endregion

        #region ------- Public methodes -------
        /// <summary>
        /// Both queries pass the connection's HarewareIndex as the drive index. UsedSize is only
        /// recomputed when the total is positive; otherwise it keeps its previous value.
        /// </summary>
        public void Refresh()
        {
            ulong total = FileService_.GetDriveTotalSpace(con, (UInt32)con.HarewareIndex);
            ulong free = FileService_.GetDriveFreeSpace(con, (UInt32)con.HarewareIndex);

            this.freeByteSize = free;
            // Integer division by 1048576 (2^20) drops partial megabytes. For example, 3221225472
            // bytes gives 3072 MB, shown as "3.0GB". Free space under 1 MB becomes 0 MB, while
            // freeByteSize keeps the exact count.
            this.TotalSize = (total > 0) ? (long)((total / 1048576)) : 0;
            this.FreeSize = (free > 0) ? (long)((free / 1048576)) : 0;
            if (totalSize > 0)
            {
                UsedSize = totalSize - freeSize;
            }
        }
        #endregion
        #region ------- INotifyPropertyChanged Member-------
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }

        #endregion
    }
}
