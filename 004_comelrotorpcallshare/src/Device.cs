using System.Collections.Generic;

namespace com.elrotor.pc.allshare
{
    /**
     * @brief This class represents Device which is the real object in the network.
     * A user can get a Device object from the DeviceFinder.
     */
    public abstract class Device
    {
        /**         
         * @brief This method returns the device model name.
         * @return the device model name
         */
        public abstract string getModelName();

        /**
         * @brief This method returns this device type.
         * @return The device type
         */
        public abstract DeviceType getDeviceType();

        /**
         * @brief This method returns an IP address of this device.
         * @return An IP address of device.
         */
        public abstract string getIPAdress();

        /**
         * @brief This method returns a device  name.
         * @return The device name
         */
        public abstract string getName();

        /**
         * @brief This method returns icon information for the device.
         * @return the icon information for the device
         */
        public abstract List<icon_info> getIconInfo();

        /**
         * @brief This method returns an ID of this device.
         * @return An ID of device
         */
        public abstract string getID();

        /**
         * @brief This method returns a device  domain.
         * @return The device domain
         */
        public abstract DeviceDomain getDeviceDomain();

        /**
         * @brief This method returns a UDN(Unique Device Name) of this device.
         * @return A UDN of device.
         */
        public abstract string getUDN();

        /// <summary>
        /// Every setter is internal, so only this assembly can change what a Device reports.
        /// Application code sees the getters only, and the values are filled in while devices are
        /// found.
        /// </summary>
        internal abstract void setModelName(string modelName);

        /// <summary>
        /// This overload takes the enum value directly. It is declared beside the string form, so
        /// each implementation must handle both ways of setting the same type.
        /// </summary>
        internal abstract void setDeviceType(DeviceType deviceType);
        
        /// <summary>
        /// This string overload lets the type be set from text. How that text maps to a DeviceType
        /// is left to each implementation.
        /// </summary>
        internal abstract void setDeviceType(string deviceType);

        internal abstract void setIPAdress(string IPAddress);

        internal abstract void setName(string name);

        /// <summary>
        /// This takes a single icon_info while getIconInfo returns a List. Each implementation
        /// decides whether a call adds to the list or replaces it.
        /// </summary>
        internal abstract void setIconInfo(icon_info iconInfo);

        internal abstract void setID(string id);

        internal abstract void setDeviceDomain(DeviceDomain deviceDomain);

        /// <summary>
        /// The UDN is kept apart from getID and getName, so callers must not assume the three
        /// values match.
        /// </summary>
        internal abstract void setUDN(string udn);
    }
}
