/*
 * Defines plain data models for devices and groups of devices, with no logic beyond storing
 * values. AStoreDeviceInfo starts with empty strings and an Unknown platform, and its setters are
 * internal, so only this assembly fills it while other code only reads it. AStoreDevice is freely
 * settable, and its two argument-taking constructors store their values unchecked, the longer one
 * chaining to the shorter. AStoreDeviceGroup pairs a group id with a device list and fixes both
 * when it is built.
 */
using System;
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// A-Store device info class [ Model ]
    /// </summary>
    public class AStoreDeviceInfo
    {
        /// <summary>
        /// Sets every string field to String.Empty and the platform to Unknown, so a freshly built
        /// instance holds no null strings until this assembly assigns values through the internal
        /// setters.
        /// </summary>
        public AStoreDeviceInfo()
        {
            _deviceID = String.Empty;
            _deviceGroup = String.Empty;
            _deviceName = String.Empty;
            _imei = String.Empty;
            _imsi = String.Empty;
            _galsaren = String.Empty;
            _mnc = String.Empty;
            _csc = String.Empty;
            _phoneNum = String.Empty;
            _platform = AStorePlatformType.Unknown;
            _platformVer = String.Empty;
        }

        private string _deviceID;
        /// <summary>
        /// Each property here is public to read but has an internal setter, so only code in this
        /// assembly can change a value after construction.
        /// </summary>
        public string DeviceID
        {
            get { return _deviceID; }
            internal set { _deviceID = value; }
        }

        private string _deviceGroup;
        public string DeviceGroup
        {
            get { return _deviceGroup; }
            internal set { _deviceGroup = value; }
        }

        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            internal set { _deviceName = value; }
        }

        private string _imei;
        public string IMEI
        {
            get { return _imei; }
            internal set { _imei = value; }
        }

        private string _imsi;
        public string IMSI
        {
            get { return _imsi; }
            internal set { _imsi = value; }
        }

        private string _galsaren;
        public string GALSAREN
        {
            get { return _mnc; }
            internal set { _mnc = value; }
        }

        private string _mnc;
        public string MNC
        {
            get { return _galsaren; }
            internal set { _galsaren = value; }
        }

        private string _csc;
        public string CSC
        {
            get { return _csc; }
            internal set { _csc = value; }
        }

        private string _phoneNum;
        public string PhoneNum
        {
            get { return _phoneNum; }
            internal set { _phoneNum = value; }
        }

        private AStorePlatformType _platform;
        public AStorePlatformType Platform
        {
            get { return _platform; }
            internal set { _platform = value; }
        }

        private string _platformVer;
        public string PlatformVer
        {
            get { return _platformVer; }
            internal set { _platformVer = value; }
        }
    }
    /// <summary>
    /// Unlike AStoreDeviceInfo, every setter here is public, and the backing fields start as
    /// String.Empty, so an instance made with the parameterless constructor has empty strings
    /// rather than nulls.
    /// </summary>
    public class AStoreDevice
    {
        private string _deviceId = String.Empty;
        public string DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        private string _deviceGroupId = String.Empty;
        public string DeviceGroupId
        {
            get { return _deviceGroupId; }
            set { _deviceGroupId = value; }
        }

        private string _deviceName = String.Empty;
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        private string _devicePlatform = String.Empty;
        public string DevicePlatform
        {
            get { return _devicePlatform; }
            set { _devicePlatform = value; }
        }

        private string _devicePlatformVer = String.Empty;
        public string DevicePlatformVer
        {
            get { return _devicePlatformVer; }
            set { _devicePlatformVer = value; }
        }

        /// <summary>
        /// Keeps the empty-string defaults; IsTestDevice is false and DeviceType is null, the
        /// defaults for auto-properties.
        /// </summary>
        public AStoreDevice()
        {
        }

        /// <summary>
        /// Stores each argument as given with no checks, so a null argument replaces the empty
        /// default with null; IsTestDevice stays false and DeviceType null.
        /// </summary>
        public AStoreDevice(String deviceId, String deviceGroupId, String deviceName, String devicePlatform, String devicePlatformVer)
        {
            _deviceId = deviceId;
            _deviceGroupId = deviceGroupId;
            _deviceName = deviceName;
            _devicePlatform = devicePlatform;
            _devicePlatformVer = devicePlatformVer;
        }

        /// <summary>
        /// True for a phone the store lists for testing only.
        /// </summary>
        public bool IsTestDevice { get; private set; }

        /// <summary>
        /// The store's kind of the phone (phone, tablet, ...).
        /// </summary>
        public string DeviceType { get; private set; }

        /// <summary>
        /// Runs the five-argument constructor first to set the common fields, then sets the two
        /// extra auto-properties, whose setters are private and so only set here.
        /// </summary>
        public AStoreDevice(String deviceId, String deviceGroupId, String deviceName, String devicePlatform, String devicePlatformVer, bool isTestDevice, String deviceType)
            : this(deviceId, deviceGroupId, deviceName, devicePlatform, devicePlatformVer)
        {
            IsTestDevice = isTestDevice;
            DeviceType = deviceType;
        }
    }

    /// <summary>
    /// Setters are private and the constructor is the only one, so the group id and the list
    /// reference are fixed once built, though the list's contents can still be changed through
    /// DeviceList.
    /// </summary>
    public class AStoreDeviceGroup
    {
        private List<AStoreDevice> _deviceList = new List<AStoreDevice>();
        public List<AStoreDevice> DeviceList
        {
            get { return _deviceList; }
            private set { _deviceList = value; }
        }

        private string _deviceGroupId = String.Empty;
        public string DeviceGroupId
        {
            get { return _deviceGroupId; }
            private set { _deviceGroupId = value; }
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so later additions or removals by
        /// either side show up in both; passing null leaves DeviceList null instead of the empty
        /// default list.
        /// </summary>
        public AStoreDeviceGroup(List<AStoreDevice> deviceList, String deviceGroupId)
        {
            _deviceList = deviceList;
            _deviceGroupId = deviceGroupId;
        }
    }
}
