/*
 * Holds the DMSViewModel's device state: the server, the device list, the current device and the
 * up-directory entry. Only UpDirName raises OnPropertyChanged when set.
 */
using CalleVex.Widget.DLNA.ViewModels;
using Microsoft.Win32;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public partial class DMSViewModel : ViewModelBase
    {
        /// <summary>
        /// The server starts as a DeviceInformation built from a fixed name, so it is non-null from
        /// construction.
        /// </summary>
        private DeviceInformation dmsServer = new DeviceInformation("Connected Home");
        public DeviceInformation DmsServer
        {
            get { return dmsServer; } 
            set { dmsServer = value; } 
                }

        private DeviceList devList = new DeviceList();
        public DeviceList DevList
        { 
            get { return devList; } 
            set { devList = value; } 
        }

        private DeviceInformation devInfo = new DeviceInformation();
        public DeviceInformation DevInfo
        {
            get { return devInfo; } 
            set { devInfo = value; } 
        }

        /// <summary>
        /// Starts as a DirectoryInformation built from "NONE", and the setter notifies bindings
        /// under the name "UpDirName".
        /// </summary>
        private DirectoryInformation upDirName = new DirectoryInformation("NONE");
        public DirectoryInformation UpDirName
        {
            get { return upDirName; }
            set { upDirName = value;
            OnPropertyChanged("UpDirName");
            }
        }
    }
}
