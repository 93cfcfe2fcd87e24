/*
 * Wraps one device connection and builds an observable list of DriveInfo entries, one per usable
 * volume found in the connection's Parent.DeviceConnectionList, for binding in the backup and
 * restore screens. Construction stores the connection and fills the list at once. The two-argument
 * constructor also leaves out External volumes. Refresh asks each browsable drive to reload its
 * sizes. The lookup methods pick drives whose IsChecked flag is set, and AvaiableRestore uses them
 * to decide whether a restore kind can go ahead.
 */
#region ------- using -------
using System;

using CalleVex.Common.Interfaces.DeviceManagement;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalleVex.UI.Common;
using CalleVex.Services.FileServiceImpl;

using CalleVex.Common.Data;
#endregion 

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
   public class DeviceInfo:INotifyPropertyChanged
     {
       #region ------- Variables -------
       /// <summary>
       /// The connection whose Parent supplies the sibling volume connections that GetDriveList and
       /// GetDeviceConnection scan.
       /// </summary>
       private IDeviceConnection con;
       private ObservableCollection<DriveInfo> driveList; 
       /// <summary>
       /// When true, GetDriveList skips connections whose VolumeInfo is External. Only the
       /// two-argument constructor sets it.
       /// </summary>
       private bool bnr;
       #endregion
       #region ------- contructors -------
       public DeviceInfo(IDeviceConnection conn)
       {
           Connection = conn;
           driveList = new ObservableCollection<DriveInfo>();
           GetDriveList();
       }

        /// <summary>
        /// Sets bnr to true whatever BnR holds, before the list is filled, so this constructor
        /// always builds a list without External volumes.
        /// </summary>
        public DeviceInfo(IDeviceConnection conn,bool BnR)
        {
            Connection = conn;
            driveList = new ObservableCollection<DriveInfo>();
            bnr=true;
            GetDriveList();
        }
        #endregion

       #region ------- Properties -------
        public string PhoneNumber
        {
            get { return Connection.PhoneNumber; }
            
        }
        public string DisplayName
        {
            get 
            {
                return Connection.DeviceDisplayName; 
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

        public ObservableCollection<DriveInfo> DriveList
        {
            get { return driveList; }
            set
            {
                driveList = value;
                OnPropertyChanged("DriveList");
            }
        } 
        #endregion

       #region ------- Private Methods -------
        /// <summary>
        /// Returns the first browsable sibling whose volume pairs with the requested type: an
        /// Internal volume answers MemoryType.External, and an External volume answers
        /// MemoryType.Internal. Returns null when no connection matches or the list is empty.
        /// </summary>
        private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            IDeviceConnection dvcConn = null;
            foreach (IDeviceConnection ctempConn in tempConnection.Parent.DeviceConnectionList)
            {
                if (ctempConn.CanBeBrowsed)
                {
                    if (ctempConn.VolumeInfo == VolumeInfo.Internal && type == MemoryType.External)
                    {
                        dvcConn = ctempConn;
                        break;
                    }
                    if (ctempConn.VolumeInfo == VolumeInfo.External && type == MemoryType.Internal)
                    {
                        dvcConn = ctempConn;
                        break;
                    }

                }
            }
           return dvcConn;
        }
        #endregion
       #region ------- Public Methods -------
        
        /// <summary>
        /// Adds to whatever driveList already holds rather than replacing it. A connection becomes
        /// a DriveInfo only if it can be browsed and has a drive name; MTP connections must also
        /// report ready.
        /// </summary>
        public  void GetDriveList()
        {
            if (driveList == null)
            {
                driveList = new ObservableCollection<DriveInfo>();
            }
            foreach (IDeviceConnection m_Connection in this.Connection.Parent.DeviceConnectionList)
            {
                if (bnr==true)
                {
                    if (m_Connection.VolumeInfo == VolumeInfo.External)
                    {
                        continue;
                    }
                }
                    // The name is fetched with drive index 0 before the CanBeBrowsed test, so the
                    // lookup runs for non-browsable connections too. A null result excludes the
                    // connection.
                    string driveName = FileService_.GetDriveName(m_Connection, 0);
                    if (m_Connection.CanBeBrowsed && driveName != null)
                    {
                        // Connections in any mode other than MTP skip the readiness check.
                        if (m_Connection.ConnectionMode != ConnectionMode.MTP ||
                                DeviceDownloadHelper.IsDriveReady(m_Connection))
                        {
                            driveList.Add(new DriveInfo(m_Connection));
                        }
                    }

            }
           
        }

        /// <summary>
        /// Only browsable drives reload their sizes; the others keep their last values.
        /// </summary>
        public void Refresh()
        {
            foreach (DriveInfo driveInfo in driveList)
            {
                if (driveInfo.Connection.CanBeBrowsed)
                {
                    driveInfo.Refresh();
                }

            }
        }

        /// <summary>
        /// Returns the first checked drive, in list order, that is not equal to di by Equals, or
        /// null. Example: with A and B both checked, passing A returns B.
        /// </summary>
        public DriveInfo GetavailableDrive(DriveInfo di)
        {
            foreach (DriveInfo driveInfo in driveList)
            {
                if (!driveInfo.Equals(di) && driveInfo.IsChecked)
                {
                    return driveInfo;
                }

            }
            return null;
        }

        /// <summary>
        /// Returns the first checked drive in list order, or null if none is checked or the list is
        /// empty.
        /// </summary>
        public DriveInfo GetavailableDrive()
        {
            foreach (DriveInfo driveInfo in driveList)
            {
              if (driveInfo.IsChecked)
              {
                  return driveInfo;
              }
            }
            return null;
        }

        /// <summary>
        /// A Pims restore needs at least one checked drive whose Type is External. A File restore
        /// needs any checked drive. Every other type yields false.
        /// </summary>
        public bool AvaiableRestore(RestoreItemType type)
        {
            bool available = false;
            if (type == RestoreItemType.Pims)
            {
                foreach (DriveInfo drvInfo in driveList)
                {
                    if (drvInfo.IsChecked&&drvInfo.Type==MemoryType.External)
                    {
                        available = true;
                    }
                }

            }
            else if (type == RestoreItemType.File)
            {
                DriveInfo drvinfo=GetavailableDrive();
                if (drvinfo!=null)
                {
                    available = true;
                }
            }
            return available;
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

        /// <summary>
        /// Raises one notification per name, in the order given.
        /// </summary>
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
