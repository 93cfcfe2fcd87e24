/*
 * Wraps a device connection and its sibling storage volumes as bindable objects for a transfer
 * screen. DeviceInfo builds a list of DriveInfo items from the connections under the device's
 * Parent, keeping only browsable volumes that report a usable drive name. Calling Refresh on
 * DeviceInfo makes each browsable DriveInfo query the file service for byte counts. Those counts
 * are turned into megabyte sizes, a used percentage and display strings, and each change raises
 * PropertyChanged so bound views update. The IsChecked flags then decide which drives a transfer
 * or restore may use.
 */
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    public class DriveInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true from the constructor, so every listed drive is selected until the user
        /// clears it.
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// Megabytes after Refresh, like freeSize; usedSize holds a used percentage, not a size.
        /// </summary>
        private long totalSize;
        private long freeSize;
        private long usedSize;
        /// <summary>
        /// Raw free byte count from the last Refresh; no change event is raised for it.
        /// </summary>
        private UInt64 freeByteSize;
        private IDeviceConnection con;
        /// <summary>
        /// Cache for the Type getter, which only recomputes it while the connection can be browsed.
        /// </summary>
        private MemoryType type;

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public string Name
        {
            get
            {
                String name = String.Empty;
                // Volumes that are neither Internal nor External get an empty name.
                if (con.VolumeInfo == VolumeInfo.Internal)
                {
                    name = CalleVex.Common.Resources.Res.MDG_INTERNAL;
                }
                else if (con.VolumeInfo == VolumeInfo.External)
                {
                    name = CalleVex.Common.Resources.Res.MDG_EXTERNAL;
                }
                return name;
            }
        }

        public IDeviceConnection Connection
        {
            get
            {
                return con;
            }
            set
            {
                con = value;
                OnPropertyChanged("Connection");
            }
        }

        public MemoryType Type
        {
            get
            {
                // When the connection cannot be browsed, the last computed value is returned, or
                // MemoryType's zero value if none was ever computed.
                if (con.CanBeBrowsed)
                {
                    // A ROM volume reached in BOOT connection mode is treated as internal memory.
                    if (con.VolumeInfo == VolumeInfo.Internal || 
                        (con.VolumeInfo == VolumeInfo.ROM && con.ConnectionMode == ConnectionMode.BOOT))
                    {
                        type = MemoryType.Internal;
                    }
                    else
                    {
                        type = MemoryType.External;
                    }
                }
                return type;
            }
        }

        public Int64 TotalSize
        {
            get
            {
                return totalSize;
            }
            set
            {
                totalSize = value;
                OnPropertyChanged("TotalSize");
                // The formatted text depends on this value, so its binding is notified too.
                OnPropertyChanged("TotalDiscSpace");
            }
        }

        public Int64 UsedSize
        {
            get
            {
                return usedSize;
            }
            set
            {
                usedSize = value;
                OnPropertyChanged("UsedSize");
                OnPropertyChanged("UsedDiscSpace");
                // ProgressValue reads this same value, so bars bound to it must be refreshed as
                // well.
                OnPropertyChanged("ProgressValue");
            }
        }

        public Int64 FreeSize
        {
            get
            {
                return freeSize;
            }
            set
            {
                freeSize = value;
                OnPropertyChanged("FreeSize");
                OnPropertyChanged("FreeDiscSpace");
            }
        }

        public int ProgressValue
        {
            get
            {
                // After Refresh this is a whole percentage; for example, 75 means three quarters
                // of the drive is in use.
                return (int)UsedSize;
            }
        }

        public String TotalDiscSpace
        {
            get
            {
                return FormatDiscSize(totalSize);
            }
        }

        public String FreeDiscSpace
        {
            get
            {
                return FormatDiscSize(freeSize);
            }
        }

        public String UsedDiscSpace
        {
            get
            {
                // This formats the used megabytes (total minus free) with the MB/GB rule.
                return FormatDiscSize(totalSize - freeSize);
            }
        }

        public UInt64 FreeByteSize
        {
            get
            {
                return freeByteSize;
            }
        }

        /// <summary>
        /// Sizes stay zero until Refresh is called, so the text properties show "0MB" until then.
        /// </summary>
        public DriveInfo(IDeviceConnection con)
        {
            this.con = con;
            isChecked = true;
        }

        /// <summary>
        /// Takes a size in megabytes. Values up to 99 show as whole MB, for example 99 gives
        /// "99MB". Larger values are divided by 1024 and shown with one decimal, for example 2048
        /// gives "2.0GB" and 100 gives "0.1GB".
        /// </summary>
        private String FormatDiscSize(long size)
        {
            if (size > 99)
            {
                return String.Format("{0:0.0}GB", (double) (size / 1024.0));
            }
            else
            {
                return String.Format("{0:d}MB", (int) size);
            }
        }

        public void Refresh()
        {
            // Both queries use the connection's hardware index as the drive index.
            UInt64 totalSize = FileService_.GetDriveTotalSpace(this.con, (UInt32)this.con.HarewareIndex);
            UInt64 freeSize = FileService_.GetDriveFreeSpace(this.con, (UInt32)this.con.HarewareIndex);

            // The exact byte count is kept before the sizes are rounded down to megabytes below.
            this.freeByteSize = freeSize;

            // Integer division truncates to whole MiB; for example, 17179869184 bytes becomes
            // 16384.
            this.TotalSize = totalSize > 0 ? ((Int64)(totalSize / (1024 * 1024))) : 0;
            this.FreeSize = freeSize > 0 ? ((Int64)(freeSize / (1024 * 1024))) : 0;

            // The fields are read here, so TotalSize and FreeSize must be assigned first. With a
            // total of zero, UsedSize keeps its previous value and no division by zero happens.
            if (this.totalSize > 0)
            {
                // Example: total 16384 and free 4096 give (12288 * 100) / 16384 = 75. Multiplying
                // before dividing keeps the percentage from truncating to zero.
                this.UsedSize = ((this.totalSize - this.freeSize) * 100) / this.totalSize;
            }
        }

        #region INotifyPropertyChanged Members

        // Declare the event
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed after the null check is not read
            // again as null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        //Create a overloaded OnPropertyChanged with params
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            // Raises one event per name, in the order given.
            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
        }

        #endregion
    }


    //information about a single device.
    public class DeviceInfo : INotifyPropertyChanged
    {
        private IDeviceConnection con;
        /// <summary>
        /// Filled once by the constructor through GetDriveList; DriveInfo items come from every
        /// qualifying sibling connection, not only from con.
        /// </summary>
        private ObservableCollection<DriveInfo> driveList;

        public string PhoneNumber
        {
            get
            {
                return this.con.PhoneNumber;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.con.DeviceDisplayName;
            }
        }

        public IDeviceConnection Connection
        {
            get
            {
                return con;
            }
            set
            {
                con = value;
                OnPropertyChanged("Connection");
            }
        }

        public ObservableCollection<DriveInfo> DriveList
        {
            get
            {
                return driveList;
            }
            set
            {
                driveList = value;
                OnPropertyChanged("DriveList");
            }
        }

        public DeviceInfo(IDeviceConnection conn)
        {
            // Assigning through the property raises Connection, but nothing can be subscribed yet.
            // The connection must already have a Parent, because GetDriveList reads it next.
            Connection = conn;
            driveList = new ObservableCollection<DriveInfo>();

            GetDriveList();
        }

        /// <summary>
        /// get device connection of tempConnection
        /// </summary>
        /// <param name="tempConnection"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            // Stays null when no browsable sibling matches the requested type. ROM volumes are
            // never matched here, unlike the rule in DriveInfo.Type.
            IDeviceConnection tempDeviceConnetion = null;
            foreach (IDeviceConnection devConnection in tempConnection.Parent.DeviceConnectionList)
            {
                if (devConnection.CanBeBrowsed)
                {
                    if (devConnection.VolumeInfo == VolumeInfo.Internal && type == MemoryType.Internal)
                    {
                        tempDeviceConnetion = devConnection;
                        break;
                    }
                    else if (devConnection.VolumeInfo == VolumeInfo.External && type == MemoryType.External)
                    {
                        tempDeviceConnetion = devConnection;
                        break;
                    }
                }
            }
            return tempDeviceConnetion;
        }


        /// <summary>
        /// get the drive list
        /// </summary>
        public void GetDriveList()
        {
            // Recreates the list if DriveList was set to null; an existing list is appended to,
            // not cleared.
            if (driveList == null)
            {
                driveList = new ObservableCollection<DriveInfo>();
            }
            foreach (IDeviceConnection connect in this.con.Parent.DeviceConnectionList)
            {
                // Index 0 is queried for every connection, and the result is checked against null
                // below before it is used.
                string driname = FileService_.GetDriveName(connect, 0);
                // A connection is kept only if all of these hold: it is browsable, its name is
                // present and has no "dev:" prefix, and it is either not in DOWNLOAD mode or the
                // download helper reports the drive ready.
                if (connect.CanBeBrowsed && driname != null && (!driname.Contains("dev:")) && (
                    connect.ConnectionMode != ConnectionMode.DOWNLOAD||
                    DeviceDownloadHelper.IsDriveReady(connect)))
                {
                    driveList.Add(new DriveInfo(connect));
                }
            }

        }

        public void Refresh()
        {
            foreach (DriveInfo di in this.driveList)
            {
                // Drives that are no longer browsable are skipped and keep their last sizes.
                if (di.Connection.CanBeBrowsed)
                {
                    di.Refresh();
                }
            }
        }

        public DriveInfo GetavailableDrive(DriveInfo di)
        {
            foreach (DriveInfo info in driveList)
            {
                // Equals is not overridden in DriveInfo, so this compares references and skips
                // only that exact instance. Returns the first other checked drive in list order.
                if (!info.Equals(di) && info.IsChecked)
                {
                    return info;
                }
            }
            return null;
        }

        public DriveInfo GetavailableDrive()
        {
            foreach (DriveInfo info in driveList)
            {
                // Returns the first checked drive in list order, or null when none is checked.
                if (info.IsChecked)
                {
                    return info;
                }
            }
            return null;
        }
        public bool AvaiableRestore(RestoreItemType type)
        {
            bool retValue = false;
            // Pims restore needs at least one checked internal drive. File restore accepts any
            // checked drive. Every other type yields false.
            if (type == RestoreItemType.Pims)
            {
                foreach (DriveInfo info in driveList)
                {
                    // The loop keeps going after a match, but the result is the same as stopping
                    // at the first match.
                    if (info.IsChecked && info.Type == MemoryType.Internal)
                    {
                        retValue = true;
                    }
                }
            }
            else if (type == RestoreItemType.File)
            {
                DriveInfo info = GetavailableDrive();
                if (info != null)
                {
                    retValue = true;
                }
            }
            return retValue;
        }

        #region INotifyPropertyChanged Members

        // Declare the event
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Same delegate-copy pattern as in DriveInfo, raising the event for this device
            // object.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        //Create a overloaded OnPropertyChanged with params
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            // Raises one event per supplied name, one after another.
            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
