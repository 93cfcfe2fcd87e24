/*
 * Models a drive in the device file tree as a DeviceFolder_ that also carries its total size, free
 * space, root folder, a drive type number and a display name. Init chooses the display name from
 * the connection: in Compatible mode it goes by hardware index, otherwise it uses the device
 * display name. It then stores the connection, trims trailing backslashes from Name and builds a
 * FileInfo_ from that name. Name must already be set when Init runs. DisplayName falls back to
 * Name until a display name is set, and TreePath and ToString both return Name.
 */
using System;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using System.IO;

namespace CalleVex.Services.FileServiceImpl
{
    public class DeviceDrive_ : DeviceFolder_, IDrive_
    {
        #region Member variable
        private ulong _driveSpace;
        private ulong _freeSpace;
        private DeviceFolder_ _root;
        private int _driveType;
        /// <summary>
        /// An empty string means no display name has been set. The DisplayName getter treats only
        /// "" as unset, so assigning null makes it return null rather than Name.
        /// </summary>
        private string _displayName = "";

        #endregion

        #region Constructor & Destructor
        public DeviceDrive_(IDeviceConnection connection)
            : base(connection)
        {
        }

        #endregion

        #region IDrive_ Members

        public ulong DriveSpace
        {
            get
            {
                return this._driveSpace;
            }
            set
            {
                this._driveSpace = value;
            }
        }

        public ulong FreeSpace
        {
            get
            {
                return this._freeSpace;
            }
            set
            {
                this._freeSpace = value;
            }
        }

        public IFolder_ Root
        {
            get
            {
                return this._root;
            }
            set
            {
                // The setter casts to DeviceFolder_, so assigning any other IFolder_
                // implementation throws InvalidCastException.
                this._root = (DeviceFolder_)value;
            }
        }

        public override string DisplayName
        {
            get
            {
                if (this._displayName == "")
                {
                    return this.Name;
                }
                else
                {
                    return this._displayName;
                }
            }

            set
            {
                this._displayName = value;
            }

        }
        public override string TreePath
        {
            get
            {
                // The tree path is just the drive's Name, with no parent path in front of it.
                return this.Name;
            }

        }
        #endregion

        #region IDrive_ Members Extented

        public int PhoneDriveType
        {
            get
            {
                return this._driveType;
            }
            set
            {
                this._driveType = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns String that represents Drive
        /// </summary>
        /// <returns>Name of drive</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Initializes the DeviceDrive_ object
        /// </summary>
        /// <param name="connection">IDeviceConnection that contains the drive information</param>
        /// <returns>true if initialization is successful</returns>
        public bool Init(IDeviceConnection connection)
        {
            // In Compatible mode, hardware index 0 uses the phone title resource and indexes 1 to
            // 3 read the matching StorageName property. Any other index leaves DisplayName as it
            // was, which is the Name fallback if nothing was set before.
            if (connection.ConnectionMode == (ConnectionMode.Compatible))
            {
                switch (connection.HarewareIndex)
                {
                    case 0:
                        this.DisplayName = Res.DBR_TITLE_PHONE;
                        break;
                    case 1:
                        this.DisplayName = connection.GetDeviceDBProperty("StorageName1");
                        break;
                    case 2:
                        this.DisplayName = connection.GetDeviceDBProperty("StorageName2");
                        break;
                    case 3:
                        this.DisplayName = connection.GetDeviceDBProperty("StorageName3");
                        break;
                }
            }
            else
            {
                this.DisplayName = connection.DeviceDisplayName;
            }

            this.Connection = connection;

            // TrimEnd removes every trailing backslash, so "Card\\" becomes "Card". This trimmed
            // name is used by the FileInfo_ below, by ToString and by TreePath.
            this.Name = this.Name.TrimEnd('\\');
            // The new FileInfo_ gets the trimmed name, zero size and default DateTime values for
            // all three dates.
            this.FileInfo = new FileInfo_("", this.Name, false, false, false, false, 0, new DateTime(), new DateTime(), new DateTime());

            // Every path through Init reaches this line, so it never reports failure.
            return true;
        }

    }
}
