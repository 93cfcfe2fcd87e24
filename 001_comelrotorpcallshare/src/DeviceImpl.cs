using System;

namespace com.elrotor.pc.allshare
{
    /// <summary>
    /// Class which provides implementation of <see cref="Device"/> interface.
    /// Provides information about Image Viewer, AV Player, Printer device in the
    /// local network that can be controlled.
    /// </summary>
    class DeviceImpl : Device
    {
        #region Fields

        /// <summary>
        /// Values are stored as given and never validated; any of them may be null.
        /// </summary>
        private String modelName;
        private DeviceType deviceType;
        private String ipAdress;
        private String name;
        private Uri icon;
        private String id;
        private DeviceDomain deviceDomain;
        private bool isSearchable;
        /// <summary>
        /// Stored but never exposed by any getter.
        /// </summary>
        private string rootFolderId; // Unused
        /// <summary>
        /// Set by the constructor but no getter returns it, as with isSearchable.
        /// </summary>
        private bool isUploadable;

        #endregion

        #region Constructor

        /// <exclude />  
        public DeviceImpl(String modelName,
                          DeviceType deviceType,
                          String ipAdress,
                          String name,
                          Uri icon,
                          String id,
                          DeviceDomain deviceDomain,
                          bool isSearchable,
                          string rootFolderId, // Unused
                          bool isUploadable)
        {
            // Each argument is kept as passed; nothing is copied or checked.
            this.modelName = modelName;
            this.deviceType = deviceType;
            this.ipAdress = ipAdress;
            this.name = name;
            this.icon = icon;
            this.id = id;
            this.deviceDomain = deviceDomain;
            this.isSearchable = isSearchable;
            this.rootFolderId = rootFolderId; // Unused
            this.isUploadable = isUploadable;
        }

        #endregion

        #region Public methods implementation

        /// <summary>
        /// This function is used to retrieve the model name of the device.
        /// </summary>
        ///
        /// @return The device model name as a String value
        public override String getModelName()
        {
            return modelName;
        }

        /// <summary>
        /// This function is used to retrieve the type of the device.
        /// </summary>
        ///
        /// @return The device type
        /// @see DeviceType
        public override DeviceType getDeviceType()
        {
            return deviceType;
        }

        /// <summary>
        /// This function is used to retrieve the IP address of the device.
        /// </summary>
        ///
        /// @return The IP address of the device as a String value
        public override String getIPAdress()
        {
            return ipAdress;
        }

        /// <summary>
        /// This function is used to retrieve the name of the device.
        /// </summary>
        ///
        /// @return The device name as a String value

        public override String getName()
        {
            return name;
        }

        /// <summary>
        /// This function is used to retrieve the LOGO information of the device.
        /// </summary>
        ///
        /// @return The localized URI of the LOGO image, as an URI value
        public override Uri getIcon()
        {
            return icon;
        }

        /// <summary>
        /// This function is used to retrieve the ID of the device.
        /// </summary>
        ///
        /// @return The ID string of the device that is unique in the network
        public override string getID()
        {
            // Described as unique in the network, but this class does not enforce that.
            return id;
        }

        /// <summary>
        /// This function is used to retrieve the DEVICE DOMAIN info
        /// </summary>
        ///
        /// @return The device domain type
        /// @see DeviceDomain
        public override DeviceDomain getDeviceDomain()
        {
            return deviceDomain;
        }

        #endregion
    }
}
