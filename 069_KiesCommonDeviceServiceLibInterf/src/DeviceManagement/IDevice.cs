/*
 * Device contract that extends IDeviceInfo. It holds mode flags, the phone info parser, the owning
 * IDeviceManagement, the profile path, lock state, the native DeviceInfo and the model code. It
 * also declares calls to add child connections, refresh, open, confirm a password, set the phone
 * mode, report incoming and ended calls, and get the modem connection.
 */
using System;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public interface IDevice : IDeviceInfo
    {
        bool IsWaiting { get; set; }

        bool IsKookpanModem { get; set; }

        bool IsKookpan { get; set; }

        bool IsBluetoothMode { get; }

        bool IsNotSupportDevice { get; set; }

        bool IsAutoConnection { get; }

        /// <summary>
        /// Exposes the PhoneInfoParser, whose Parse fills the sections that GetProperty and
        /// GetDBValue search.
        /// </summary>
        PhoneInfoParser PhoneInfoHelper { get; }
        IDeviceManagement Parent { get; }

        string CompositeID { get; set; }
        SDPSTATE SDP { get; set; }
        string SDPBase { get; }

        string ProfilePath { get; set; }
        DeviceType Type { get; set; }
        int MMDAFreeSize { get; set; }

        void AddChildConnection(int did);
        /// <summary>
        /// Unlike AddChildConnection, this also takes the connection mode and volume info.
        /// </summary>
        void AddChildConnectionForVolume(int did, ConnectionMode conMode, VolumeInfo volumeinfo);

        LockInfo Lock { get; set; }
        DeviceInfo DevInfo { get; }
        string ModelCode { get; }
        string DeviceStateMsg { get; set; }

        bool IsUsedWPD { get; }

        void RefreshDevice();

        void Opened();

        void DelayOpen();

        DisconnectionOrigin DisconnectVia { get; set; }
        LockResponseInfo ConfirmPassword(string key, bool savePassword);
        bool SetPhoneMode(TargetMode mode);

        // true when checking device lock state is completed
        bool IsCheckCompleted { get; set; }

        void InCommingCall();
        void EndCall();

        IDeviceConnection GetModemConnection();

        bool IsSupportPodcast { get; }

        bool GetDeviceSupportMultimedia(string strInfo);
    }
}
