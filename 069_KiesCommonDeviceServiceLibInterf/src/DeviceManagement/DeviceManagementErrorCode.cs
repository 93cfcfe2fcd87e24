namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public enum DeviceManagementErrorCode
    {
        /// <summary>
        /// The values are grouped by hundreds and thousands, with related codes inside each group.
        /// Compare by value, not by position.
        /// </summary>
        ConnectionAniStart = 0, //보류
        ConnectionAniEnd = 1, //보류
        Connected = 2,
        Disconnected = 3,
        DisconnectVisually = 4,
        AddExternalMemory = 5,
        RemoveExternalMemory = 6,
        DeviceNotIdle = 7, //deviceCommand could be closed
        ActiveSyncError = 8,

        Error = 100,

        UnknownError = 200,
        NoSIMError = 201,
        SubUserError = 202,

        NotifyMessage = 300,
        SelectWantModeOnDevice = 301, //Want to connect in this mode?

        DetectedErrorDevices = 400,

        /// <summary>
        /// The recovery codes travel with nRecoveryProgressParam on the event args.
        /// </summary>
        RecoveryProgressBegin = 500,
        RecoveryProgressRunning = 600,
        RecoveryProgressEnd = 700,

        UMSAdded = 800,
        UMSRemoved = 900,
        ConnectedForFirmware = 1000,

        NotSupportDevice = 2000,
        Kies3NotSupportDevice = 2100,
        NotSupportPTPMode = 2200,
        KiesUpgradeSupportDevice = 2300,
        KiesNotifySupportDevice = 2400,

        Locked = 3000,

        DeviceNotReady = 5000,
        DeviceProfileError = 5001,
        ModeChangeError = 5002,
        NotSupportServiceMode = 5003,
        InCommingCall = 5004,

        DeviceUnlocked = 7000,

        PrepareServiceDevice = 8000, //guide kies to began kies for firmware iitialization
        ICMModeDevice = 8001,
        BluetoothProfileError = 8002,

        MTPPreConnected = 9000,
        MTPPreConnected2 = 9001,
        SerialDeviceEvent = 9002,
        DeviceManagerError = 9003,
        ITPolicyError = 9004,
        DeviceOpenedEvent = 9005,
        Kies4SupportDevice = 9006,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        AUTO_CONNECTION_DEVICE_ERROR,
        DEVICE_NO_RESPONSE_ERROR,
        DEVICE_PASSWORD_MANAGE_FAIL,
        DEVICE_PASSWORD_MANAGE_NONE,
        DEVICE_PASSWORD_MANAGE_NONE_WAITING,
        ERR_BUSY,
        ERR_CALL,
        ERR_EM_MODE,
        ERR_ENABLEDRIVE_FAIL,
        ERR_MMDA_CONNECTION,
        ERR_NO_INUMBER_OR_NOT_CHARGE,
        ERR_NO_KIESMODE,
        MEMORYMOD_SWITCH_FAIL,
        MEMORYROM_PROFILE_LOAD_FAIL,
        PCCONNECTIONMODE_NOT_SUPPORTED_DEVICE,
        PROFILE_LOAD_FAIL,
        // Codes that the file service part (105) reports.
        NMS_DEVICE_CONNECT_ERROR,
        NMS_DEVICE_REMOVED_STORAGE,
    }

}
