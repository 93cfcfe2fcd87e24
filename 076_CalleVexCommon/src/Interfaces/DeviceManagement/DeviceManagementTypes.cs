namespace CalleVex.Common.Interfaces.DeviceManagement
{
    using System;

    public enum ServiceMode
    {
        None,
        PCLink,
        RemovableDisk,
        MediaDevice,
        Internet,
        Volume
    }

    public enum ConnectionMode
    {
        Modem,
        FENLEVEL,
        MMDA,
        MTP,
        BLUETOOTH,
        HSP,
        NETWORK,
        SYMBIAN_S60,
        WINDOWS_MOBILE,
        NONE,
        // Modes of storage and MP3-player connections that the file service tells apart.
        Normal,
        Storage,
        MassStorage,
        USBMassStorage,
        BufferedIO,
        Mini_DOS,
        iPod1G2G,
        GET40,
        CDMADataMode,
        OSD,
        MTPForQuavilor,
        Compatible
    }

    public enum OpenState
    {
        Opening,
        Opened,
        Closing,
        Closed
    }

    public enum TargetMode
    {
        AT,
        OBEX,
        HSP,
        MTP,
        UMS
    }

    public enum TwoPhoneMode { None, Home, Business };

    /// <summary>
    /// None is the last member rather than the zero value, so a CompositeInfo left at its default
    /// reads as MainConnection.
    /// </summary>
    public enum CompositeInfo
    {
        MainConnection,
        SubConnection,
        VolumConnection,
        None
    }

    public enum ConnectedDeviceType
    {
        PHONE,
        MP3,
        CAMERA,
        CAMCORDER,
        ETC,
        Standard
    }

    public enum TypeOfAppName
    {
        PCManager,
        PCStudio
    }

    public enum VolumeInfo
    {
        Internal,
        External,
        System,
        WM_Drive,
        OSP
    }

    // 현재 기기로 불가능한 Error Code는 이곳에 기입한다.
    public enum NPSDMErrorCode
    {
        CallCome = 13,
    }

    public enum DeviceManagementErrorCode
    {
        /// <summary>
        /// The codes come in bands of 100 and above. Members without an explicit value take the one
        /// before plus one, so ReConnectDevice is 101, NoSIMError is 201 and SelectWantModeOnDevice
        /// is 301.
        /// </summary>
        ConnectionAniStart, ConnectionAniEnd, Connected, Disconnected, DisconnectVisually,
        AddExternalMemory, RemoveExternalMemory, DeviceIdle, UpdateTimeTable,        
        /// <summary>
        /// Members added to a band without a value are numbered on from that band's base, so a band
        /// must not grow into the next one.
        /// </summary>
        Error = 100, ReConnectDevice,
        UnknownError = 200, NoSIMError,
        NotifyMessage = 300, SelectWantModeOnDevice,
        DetectedErrorDevices = 400,
        RecoveryProgressBegin = 500, 
        RecoveryProgressRunning = 600, 
        RecoveryProgressEnd = 700, 
        UMSAdded = 800, 
        UMSRemoved = 900, 
        ConnectedForFirmware = 1000,
        NotSupportDevice = 2000,
        Locked = 3000,
        Unlocked = 4000,
        DeviceNotReady = 5000,
        NotSupportMode = 6000,
        DeviceLocked = 7000,
        /// <summary>
        /// DeviceLocked and DeviceUnlocked are separate codes from Locked (3000) and Unlocked
        /// (4000).
        /// </summary>
        DeviceUnlocked = 7001
    }

    public enum SDPSTATE
    {
        UNKNOWN,
        STATIC,
        CACHE,
        DYNAMIC
    }

    /// <summary>
    /// Opened is the zero value and None is last, so a LockInfo left at its default reads as
    /// Opened.
    /// </summary>
    public enum LockInfo
    {
        Opened,
        Locked,
        DeviceLock,
        FunctionLock,
        None
    }

    public enum LockResponseInfo
    {
        Success,
        Failed,
        Expired
    }

    public enum SortOfDevice
    {
        Unkonwn = 0, //xml에 정의된 디바이스가 아님(정의되지 않았음은 Category에 xml을 생성하지 않음)
        Qualcomm_Korea,
        Qualcomm_Abroad,
        Brodcom3G
    }

    public enum DeviceConnectionOperation
    {
        Synchronizing, Transferring, Editing, Playing, Burning, Ripping, Activity, FirmwareUpdate,
    }    

    public enum DisconnectionOrigin
    {
        ViaCableRemove
        , ViaDeviceSecureWindow
        , ViaDisconnectionButton
        , ViaIncommingCall
        , ViaInternetConnector
    }

    public enum DeviceConnectionErrorCode
    {
        Opened,
        Closed, Closing,
        Error = 100,
        CanNotBeBrowsed,
        UnknownError = 200,
        NotifyMessage = 300,
    }

    public enum ModechangeMode
    {
        /// <summary>
        /// UNKNOWN is set to -1, so PCSTUDIO is 0 and the default value of the enum is PCSTUDIO,
        /// not UNKNOWN.
        /// </summary>
        UNKNOWN = -1,
        PCSTUDIO,
        UMS,
        MTP,
        MODEM,
        MUSIC,
        HOME,
        BUSINESS
    }

    public enum DataType
    {
        None,
        Boolean,
        Number,
        Char,
        Float,
        PhoneNumber,
        String,
        DateTime,
        Enumeration
    }

    public enum TagType
    {
        complex, repeat, field, none
    }
}
