using System;

namespace Kies.Interface.Device
{
	/*
     * Job Error
     */
	public enum DeviceJobError
	{
        /// <summary>
        /// None (0) and Success (1) are different values, so zero does not mean success.
        /// </summary>
        None = 0,
        Success = 1,
        Fail = 2,
        Busy = 3,
        NotSupported = 4,
        Unexpected = 5,
        DeviceDisconnected = 6,
        NotEnoughDisk = 7,
        Protected = 8, 
        PathNotFound = 9,
        ObjectTooLarge = 10,
        NotInstallCodec = 11,
        NotSupportDRMFile = 12,
        // Names that the file service part (105) uses: its own errors first, then its names for the members above.
        Processing = 13,
        UserCanceled,
        JOB_CANCELLED,
        Wrong_Length,
        ERROR_SYNC_BLOCKED_BY_POLICY,
        ERROR_SYNC_BLOCKED_BY_ENCRYPTION,
        NONE = None,
        SUCCESS = Success,
        JOB_ERROR = Fail,
        FileNotFound = PathNotFound,
        DRM_NOT_SUPPORT = NotSupportDRMFile,
        // Names that the device service (104) uses.
        NoError = None,
        NO_ERROR = None,
        Failed = Fail,
        DEVICE_DISCONNECTED = DeviceDisconnected,
        NotEnoughSpace = NotEnoughDisk,
        NotExist = PathNotFound,
        NotSupportedFile = NotSupported,
        DeviceError = Unexpected,
        Cancel_Current = 0x7100,
        DisableOperation = 0x7101,
        MessageBoxDisableOperation = DisableOperation,
        FILE_TRANSFER_UNAVAILABLE = 0x7102,
        FailToConvert = 0x7103,
        NO_RESPONSE_FROM_DEVICE = 0x7104,
        NoDeviceSupport = 0x7105,
        NoRightError = 0x7106,
        WRITE_PROTECTION_ENABLED = Protected,
        // Names that the sync providers (116) use.
        Cancelled = UserCanceled,
        Succeeded = Success,
        // Names that the device host (071) uses.
        INVALID_ARG = 0x7107,
        Aborted = 0x7108
	};

    /*
     * Job State
     */
    public enum DeviceJobState
    {
        /// <summary>
        /// Canceled, Interrupted, Done and AbnormalTerminated are end states.
        /// </summary>
        Standby = 0,
        Running = 1,
        Canceled = 2,
        Interrupted = 3,
        Done = 4,
        AbnormalTerminated = 5,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        JOB_KEEP = Running,
        JOB_FINISH = Done,
        // Names that the file service part (105) uses: its own state first, then its names for the members above.
        FileFilter = 6,
        Started = Running,
        Finished = Done,
        COMPLETED = Done,
        CANCELED = Canceled,
        FAILED = AbnormalTerminated,
        // Names that the device service (104) uses.
        ERROR = AbnormalTerminated,
        End = Done,
        Stop = Interrupted,
        UserCanceled = Canceled,
        ROLLBACK = 7,
        // Names that the sync providers (116) use.
        Cancelled = Canceled,
        Completed = Done,
        // Names that the device host (071) uses.
        Aborted = 8
    };

    /// <summary>
    /// Codes are grouped in ranges: 0-6 general, 2xx exceptions and reboot, 3xx storage, 4xx
    /// application checks.
    /// </summary>
    public enum BackupRestoreState
	{
        // Success
		Success = 0,
        // Failed
		Failed = 1,
        // Busy
		Busy = 2,
        
        // Already Exist
		AlreadyExist = 5,
        // Not Enough Memory
		NotEnoughMemory = 6,

        // Exception
		Exception = 201,
        // Reboot
		Reboot = 202,

        // No SD Card
		NoSDCard = 301,

        // Verify on. NonTested App Exist
        AppVerifyOn = 401,
        // Names that the device host (071) uses.
        DRM_FAIL = AppVerifyOn + 1,
        ReadOnly = DRM_FAIL + 1,
        Result = ReadOnly + 1,
        Retry = Result + 1,
        UNSUPPORT_OSP_MODEL = Retry + 1,
        Waiting = UNSUPPORT_OSP_MODEL + 1,
        memory_Only = Waiting + 1,
        Fail = Failed,
        INITEX_SUCCESS = Success,
        INITEX_FAIL = Failed,
        INITEX_BUSY = Busy
	};
}
