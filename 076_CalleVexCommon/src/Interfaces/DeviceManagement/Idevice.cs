/*
 * Defines the contract for one physical device: identity strings, capability and state flags, lock
 * states, and the list of IDeviceConnection objects it holds. Parent links back to the
 * IDeviceManagement service, and each connection's Parent links to its IDevice, giving a two-level
 * tree. Support checks take a PROFILECATEGORY_DEVICE or a ServiceMode and either answer with a
 * bool or return the matching connections.
 */
namespace CalleVex.Common.Interfaces.DeviceManagement
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;
    using CalleVex.Common.Util;

    public interface IDevice
    {
        event EventHandler ModeChangeEvent;

        /// <summary>
        /// Each entry's Parent property names this device, so the list and those properties must
        /// agree.
        /// </summary>
        List<IDeviceConnection> DeviceConnectionList { get; }
        List<ConnectionMode> SupportMode { get; }

        int MMDAFreeSize { get; set; }
        string ModelName { get; set; }
        string Name { get; }
        string SerialNumber { get; }        
        string DeviceBinaryFullVersion { get; }
        string UID { get; }
        string IMEI { get; }
        string PhoneNumber { get; set; }
        string PhoneNumber2 { get; set; }
        string DriveLetter { get; }

        bool IsModeChanging { get; }
        bool IsCompositeDevice { get; set; }
        bool IsCompositeVolume { get; set; }
        bool IsWaiting { get; set; }
        bool IsKookpanModem { get; set; }
        bool IsKookpan { get; set; }
        bool IsSupportExternalMemory { get; set; }
        bool IsBluetoothMode { get; set; }
        bool IsNotSupportDevice { get; set; }
        bool IsNeedEnableDrive { get; set; }
        bool IsKiesMode { get; set; }
        bool IsNotSupportMode { get; set; }

        string BluetoothAddress { get; set; }
        string CompositeID { get; set; }
        string SDPBase { get; }
        string ProfilePath { get; set; }

        PhoneInfoParser PhoneInfoHelper { get; }

        IDeviceManagement Parent { get; }

        /// <summary>
        /// IconImage is a WPF BitmapImage, which ties this interface to
        /// System.Windows.Media.Imaging.
        /// </summary>
        BitmapImage IconImage { get; set; }

        /// <summary>
        /// Lock, PrivacyLock and ConnectionLock each hold their own LockInfo, so a device can be in
        /// a different state on each.
        /// </summary>
        LockInfo Lock { get; set; }
        LockInfo PrivacyLock { get; set; }
        LockInfo ConnectionLock { get; set;}
        SDPSTATE SDP { get; set; } // NESDP(22/23/26/27)

        bool IsSupportPatternLock { get; set; }
        int UnlockTryCount { get; set; }
        DisconnectionOrigin DisconnectVia { get; set; }
        SortOfDevice DeviceSort { get; set; }
        bool IsForeignClassic { get; set; }
        string DisplayName { get; set; }
        bool IsWorking { get; set; }
        string DeviceStateMsg { get; set; }
        TypeOfAppName PCStudioType { get; set; }

        IDeviceProfile GetDeviceProfile(string category);
        /// <summary>
        /// AddChildConnection takes an int ID, while RefreshDevice takes a uint.
        /// </summary>
        void AddChildConnection(int did);
        bool CheckCompleteConnect();
        bool CheckSupportApp(PROFILECATEGORY_DEVICE app);
        /// <summary>
        /// CheckSupportAppEx adds checkAllMode to CheckSupportApp's query; IDeviceConnection
        /// declares the same pair keyed by an int string ID instead.
        /// </summary>
        bool CheckSupportAppEx(PROFILECATEGORY_DEVICE app, bool checkAllMode);
        List<IDeviceConnection> GetSupportAppConnection(PROFILECATEGORY_DEVICE app);
        bool CheckServiceMode(ServiceMode mode);
        List<IDeviceConnection> GetServiceModeConnection(ServiceMode mode);

        void DelayOpen();

        void RefreshDevice(uint did);
        int RefreshDevice2(List<uint> dids);
        void ResetSupportMode(ConnectionMode mode, int count);
        void UnlockedByWidget();
        void Opened();
        void CheckExternalMemory();
        string GetCertifiedKey();
        bool CheckCertifiedKey(string key);
        string TimeZoneVersion { get; }
        bool CheckTimeZoneVer();
        IDeviceConnection GetModemConnection();
    }
}
