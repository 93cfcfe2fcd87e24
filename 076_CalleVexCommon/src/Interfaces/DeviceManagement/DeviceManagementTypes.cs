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
        Volume,
        // Used by the device management service.
        IC_SYNC,
        MEDIASYNC,
        MODEM,
        MP_SYNC,
        UMS,
        UNCLASSIFIED,
        // Names that the device data service uses.
        SYNC,
        // Names the CalleVex.UI code uses.
        BULK_FILE_BROWSER,
        Connectivity,
        COMBO,
        // Names the easy start widget uses.
        Symphony,
        // Name that the AStore widget (035) uses for the PC link's remote UI connection.
        PC_Remote_UI = PCLink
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
        // Used by the device management service.
        BT_PAN,
        BT_SPP,
        MTP_BT,
        Normal,
        PCSync,
        PrivacyLock,
        RNDIS,
        Saec,
        Storage,
        UMS,
        WIFI,
        // Names that the device data service uses.
        ConnectionMode_Default,
        ConnectionMode_NetCastPartner,
        DEVICE_MODE_SERVICEATS,
        DISKEMUL,
        MAPI,
        MassStorage,
        Plug,
        Quavilor,
        BADA_USB,
        // Connections that the firmware update tells apart.
        DNSE,
        Pocket,
        InsideDisk,
        CDC,
        PCOMM,
        ACTIVE,
        QUAVILOR_KIES_MODE,
        WPD,
        ODIN_MODE,
        PTP,
        PC_Sync_MTP,
        PC_Sync_PTP,
        // Modes of storage and MP3-player connections that the file service tells apart.
        USBMassStorage,
        BufferedIO,
        Mini_DOS,
        iPod1G2G,
        GET40,
        CDMADataMode,
        OSD,
        MTPForQuavilor,
        Compatible,
        // Names the CalleVex.UI code uses.
        GARTATRA_Battery_Pack,
        FENLEVELStorage,
        CoreConnection,
        MMC,
        SMUMS,
        ExternalMemory,
        BP_USB,
        AP_USB,
        AP_MTP_SERIAL,
        AP_MTP_BULK,
        UMS_USB,
        AP_BLUETOOTH,
        USB_MODEM,
        USB_KIES_DESKTOP,
        UMS_CARD_READER,
        USB_MODEM_SYMBIAN,
        USB_WM6_DESKTOP,
        USB_NORMAL_DESKTOP,
        Memory,
        MMP,
        DCA,
        ActiveSync,
        fastMTP,
        KIES_KOOKPAN,
        KIES_GALAXY,
        KIES_QUAVILOR,
        WMDM,
        WINDOWS_RAPIDIRONSIDES,
        LILLIPUTNOKIA,
        ModeWMC,
        DM,
        OBEX,
        AT,
        COM,
        SwapMode,
        PcSuiteOrActiveSync,
        Proprietary_V2,
        MTPOverWMDRMND,
        LibMtp,
        DOWNLOAD,
        BOOT,
        OBEX_MTP,
        // Names the video converter uses.
        ManualLink,
        FileSystem,
        InternalMassStorage,
        ExternalMassStorage,
        Bluetooth = BLUETOOTH,
        // Names the internet connector uses.
        WiMAX = ExternalMassStorage + 1, MBADapter,
        // Names that the widgets use.
        USB,
        Asus,
        // States of a connection that the to-web dialog reads.
        ConnectedAll,
        ConnectedMainOnly,
        // Modes that the device browser tells apart.
        XMTP,
        ActiveSyncMTP,
        MD,
        Automatic,
        Mass = MassStorage,
        Symbian = SYMBIAN_S60,
        // Names that the contents manager (091) uses.
        AllFile = Automatic + 1,
        View = AllFile + 1,
        ExternalStorage = ExternalMassStorage,
        // Name that the online shop (094) uses for the PC link mode.
        PC = PCSync
    }

    public enum OpenState
    {
        Opening,
        Opened,
        Closing,
        Closed,
        // Names the CalleVex.UI code uses.
        Connected,
        // Names the internet connector uses.
        Ready,
        // Names that the widgets use.
        OPEN,
        // Names that the memo widget uses.
        OPENED = Opened
    }

    public enum TargetMode
    {
        AT,
        OBEX,
        HSP,
        MTP,
        UMS,
        // Modes that the firmware update switches a phone to.
        ModemMode,
        NormalMode,
        PHONE_MODE_KIES
    }

    public enum TwoPhoneMode { None, Home, Business,
        // Names that the device data service uses.
        Both,
        CDMA,
        CDMA_2PHONE,
        GSM_2PHONE,
        Secondary,
        iDEN,
        // Names that the sync (057) uses.
        TWOPHONE_MODE_SMARTPHONE
    };

    /// <summary>
    /// None is the last member rather than the zero value, so a CompositeInfo left at its default
    /// reads as MainConnection.
    /// </summary>
    public enum CompositeInfo
    {
        MainConnection,
        SubConnection,
        VolumConnection,
        None,
        // Used by the device management service.
        FRONT
    }

    public enum ConnectedDeviceType
    {
        PHONE,
        MP3,
        CAMERA,
        CAMCORDER,
        ETC,
        // Kinds of phone that the firmware update tells apart.
        QUAVILOR_PHONE_GENERAL,
        AppPhone,
        SEC_QUAVILOR,
        LEGACY,
        // Used by the device management service.
        CompositeNormal,
        Hub,
        HubPhone,
        Normal,
        Standard,
        // Names the CalleVex.UI code uses.
        MI,
        WindowMD,
        Player,
        Media,
        ImageViewer,
        ImageViewer_Video,
        Storage,
        DEVICE_TYPE_CAM,
        NETCAM,
        Other,
        PMP,
        Tablet,
        MediaPlayer,
        ThunderDevice,
        PluginDevice,
        ExternalSD,
        ExternalAP,
        Generic,
        USB,
        // Name the video converter uses.
        CDROM,
        // Names the internet connector uses.
        Modem,
        // Names the device browser uses.
        UMS,
        Unknown,
        AMoled,
        Windows,
        StarTrek,
        Sec,
        ModAndRetail,
        Phone = PHONE,
        Camera = CAMERA,
        Camcorder = CAMCORDER,
        Mp3Player = MP3,
        MP3Player = MP3,
        // Name the video player gives a device menu entry with no device.
        INVALID_DEVICE = ModAndRetail + 1,
        // Name the video editor uses for a phone, whose menu entry may hold an internal and an
        // external drive.
        AKernelBasedDevice = PHONE,
        // Names that the music player uses for a music player device and an MTP media player.
        EMusic = MP3,
        MTPDevice = MediaPlayer,
        // Names that the image viewer uses: a device menu entry with no device, and a phone
        // whose entry may hold an internal and an external drive.
        None = INVALID_DEVICE,
        PhoneInternalStorage = PHONE,
        // Name that the image editor uses for the same phone entry.
        IFC = PHONE,
        // Name the main stage (092) uses for a phone.
        Mobile = PHONE,
        // Name that the online shop (094) uses.
        CELLULAR_PHONE = PHONE
    }

    public enum TypeOfAppName
    {
        PCManager,
        PCStudio
    }

    /// <summary>
    /// Hardware indexes of the volumes of a Windows Mobile device: index 0 is its private
    /// storage (OSP), index 1 the contents volume (see IDeviceConnection.HarewareIndex).
    /// </summary>
    public enum HareWareIndex
    {
        PrivateStorage = 0,
        Contents = 1
    }

    public enum VolumeInfo
    {
        Internal,
        External,
        System,
        WM_Drive,
        OSP,
        // The removable disk of a phone, where the firmware update checks the free space.
        VOLUME_REMOVABLE_DISK,
        // Names that the device data service uses.
        EtcVolume,
        ExternalMemoryVolume,
        None,
        // Names the CalleVex.UI code uses.
        Extend,
        DOUBLE,
        SINGLE,
        NotMounted,
        Mounted,
        OTP,
        GARDETIX,
        NormalMemory,
        SystemConfig,
        Both,
        DcimOnly,
        ROM,
        DRIVEMemory,
        External_Strage,
        MY_PHONE,
        // Names that the widgets use.
        UMS,
        SingleMemory,
        DualMemory,
        SECURITY_PHONE_MEMORY,
        PHONE_MEMORY,
        SD_MEMORY,
        // The memory card, as the device browser names it.
        STORAGE = External,
        // Name that the podcast widget uses for a device with more than one memory.
        MultiVolume = DualMemory,
        // Names that the online shop (094) uses.
        INTERNAL = Internal,
        EXTERNAL = External,
        // The modem connection's volume, which the AStore widget (035) tells apart.
        MODEM = SD_MEMORY + 1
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
        DeviceUnlocked = 7001,
        // Used by the device management service.
        DeviceAuth,
        DeviceManageMent_Instance_Unlocked,
        DisconnectedLogically,
        E_6000,
        NotExistTunerPlugin,
        // Names that the device data service uses.
        BIOS_MODE_CONNECTED = 7007,
        BIOS_MODE_DISCONNECTED = 7008,
        DEVICE_ADDED = 7009,
        DEVICE_REMOVED = 7010,
        INITIALIZE = 7011,
        MAC_WINDOWS_CONNECTED = 7012,
        MAC_WINDOWS_DISCONNECTED = 7013,
        MAC_WINDOWS_FAILURE = 7014,
        MAC_WINDOWS_OS_UPGRADE_REQUEST_RECEIVED = 7015,
        MAC_WINDOWS_UNSUPPORTED_SERVICE_MODE = 7016,
        MAC_WINDOWS_USER_REQUEST_CANCELLED = 7017,
        MAC_WINDOWS_USER_REQUEST_FAILED = 7018,
        MAC_WINDOWS_USER_REQUEST_SUCCESS = 7019,
        NONE = 7020,
        SYSTEM_RESOURCE_FAILURE = 7021,
        SYSTEM_RESOURCE_READY = 7022,
        SYSTEM_RESOURCE_REMOVED = 7023,
        TYPE_DEVICE_REMOVED = 7024,
        // Name that the CD burn widget uses.
        DeviceArribal = DEVICE_ADDED,
        WINMO_CONNECTED = 7025,
        WINMO_DISCONNECTED = 7026,
        WINMO_PB_COMPLETED = 7027,
        // Names the CalleVex.UI code uses.
        RemoveDeviceEnd,
        DEVICE_DISCONNECTED,
        Remove,
        CONNECTION_FAILED,
        UpdatingTimeZoneDB,
        ConnectAlready,
        ConnectComplete,
        LockDevice,
        DisconnectAlready,
        DisconnectAlreadyWithoutDelete,
        ConnectProcessing,
        DisconnectProcessing,
        SourceConnectionFail,
        DeviceReconnected,
        ResultOk,
        NoSim,
        FotaUpdateFail,
        FirmwareUpdateBegin,
        FirmwareUpdateEnd,
        NotEnoughMemory,
        TransferConnectComplete,
        NotIdle,
        ConnectionLock,
        ConnectionUnlock,
        IDevice_Disconnected,
        // Names the internet connector uses.
        Normal, Unplugged,
        // Names the to-web dialog uses.
        DiscoveryStart, DeviceStateChanged,
        // Names the device browser uses.
        DeviceFailed,
        DeviceConnected = Connected, DeviceDisconnected = Disconnected, DeviceRemoved = DEVICE_REMOVED,
        // Names that the contents manager's photo slide (091) uses.
        ERROR_DEVICE_CONNECTED = Connected,
        ERROR_DEVICE_DISCONNECTED = Disconnected,
        // Names that the AStore widget (035) uses.
        CONNECTED = Connected,
        DISCONNECTED = Disconnected
    }

    /// <summary>
    /// Why a Windows device disconnected, as the core error code of MAC_WINDOWS_DISCONNECTED.
    /// </summary>
    public enum MAC_WINDOWS_DISCONNECT_REASON
    {
        NONE,
        MULTISYNC_STARTED_SYNC_DEVICE_DISCONNECTED
    }

    public enum SDPSTATE
    {
        UNKNOWN,
        STATIC,
        CACHE,
        DYNAMIC,
        // Used by the device management service.
        DEVICEPROFILE,
        EMBEDED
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
        None,
        // Used by the device management service.
        Certified,
        ERROR,
        Encrypted,
        LOCKED_CHECK_FUNCTION,
        UNLOCK,
        UNLOCK_CHECK_FUNCTION,
        Unlocked,
        UnlockedByKies,
        UnlockedByWidget,
        // Names that the device data service uses.
        LockLocked,
        // Names the CalleVex.UI code uses.
        Lost,
        // Names that the widgets use.
        IsDeviceLock,
        PHONE_LOCKED,
    }

    public enum LockResponseInfo
    {
        Success,
        Failed,
        Expired,
        // Used by the device management service.
        PASSWORD_WRONG,
        // Names that the device data service uses.
        UNLOCKCODE_NONE,
        // Names the CalleVex.UI code uses.
        Lock
    }

    public enum SortOfDevice
    {
        Unkonwn = 0, //xml에 정의된 디바이스가 아님(정의되지 않았음은 Category에 xml을 생성하지 않음)
        Qualcomm_Korea,
        Qualcomm_Abroad,
        Brodcom3G,
        // Used by the device management service.
        BCM21XXX,
        MSM5XXX,
        MSM6XXX,
        PHONE,
        SORT_DEVICE,
        // Names the CalleVex.UI code uses.
        SmartPhone,
        Kookpan,
        // Names the internet connector uses.
        TabletPC
    }

    public enum DeviceConnectionOperation
    {
        Synchronizing, Transferring, Editing, Playing, Burning, Ripping, Activity, FirmwareUpdate,
        // Names that the device data service uses.
        PIM,
        Read,
        // Names the CalleVex.UI code uses.
        Transfer,
        DATA_TRANSFER,
        FIRMWARE_BACKUP,
        CHANGE_CONNECTION,
        Maintenance,
        Processing,
        Backup,
        BackupRestore,
        FileOperation,
        Converting,
        // Name the main stage (092) counts a device's message work under.
        Message
    }    

    public enum DisconnectionOrigin
    {
        ViaCableRemove
        , ViaDeviceSecureWindow
        , ViaDisconnectionButton
        , ViaIncommingCall
        , ViaInternetConnector,
        // Used by the device management service.
        NoPhysicalLinked,
        // Names that the device data service uses.
        BY_USER,
        // Names the CalleVex.UI code uses.
        Kies,
        DeviceSecurityWindow,
        Device,
        PhoneManagerPC,
        PHYSICAL_CABLE,
        // Names the internet connector uses.
        NoWhere
    }

    /// <summary>
    /// Codes of a connection's open state under the names the device browser uses.
    /// </summary>
    public static class DeviceManagementErrors
    {
        public const DeviceConnectionErrorCode SUCCESS = DeviceConnectionErrorCode.Success;
        public const DeviceConnectionErrorCode DEVICE_DISCONNECT_NORESPONSE = DeviceConnectionErrorCode.DeviceIsAbnormallyDisconnected;
    }

    public enum DeviceConnectionErrorCode
    {
        Opened,
        Closed, Closing,
        Error = 100,
        CanNotBeBrowsed,
        UnknownError = 200,
        NotifyMessage = 300,
        // Used by the device management service.
        ClosedNormal,
        InConfirmClosingStep,
        Success,
        // Names that the device data service uses.
        CRASH = 304,
        // Names the CalleVex.UI code uses.
        Connect_Closed,
        DeviceIsAbnormallyDisconnected,
        BUSY,
        NONE,
        DEVICE_REMOVED,
        DeviceMediaAlreadyOpen,
        Modem,
        Disconnected,
        Amount,
        Removed,
        Connection_Disconnected,
        TrasferableFromOtherWidget,
        Connected,
        CLOSED,
        DEVICE_IN_LOCK_MODE,
        // Names the internet connector uses.
        Normal, CannotOpen,
        // Names the to-web dialog uses.
        Connecting, DownloadCompleted, DownloadFailed,
        ConnectionOpened = Opened, ConnectionClosed = Closed,
        // Name that the AStore widget (035) uses.
        CLOSE = CLOSED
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
        BUSINESS,
        // Used by the device management service.
        PCManager,
        PCSync,
        USBDebugging,
        USBDebuggingkeep,
        // Names the CalleVex.UI code uses.
        UMS_MMDA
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
