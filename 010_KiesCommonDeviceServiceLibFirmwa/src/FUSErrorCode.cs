/*
 * Names the numeric codes carried in FUSUpdateInfo.ErrorCode. Members up to GALSARENFail take
 * implicit values 0 to 10, and the rest are explicit, with decimal and hex literals mixed; for
 * example OTPExpire is 0x17, which is 23.
 */
namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    /// <summary>
    /// Numbers must match the agent's codes. Values jump from 10 (GALSARENFail) to 20, and 29 is
    /// FUSUpdateInfo's default.
    /// </summary>
    public enum FUSErrorCode
    {
        NoError,
        NotSupportFirmware,
        Blocking,
        IsSameVersion,
        NetworkError,
        ServerError,
        OverDownloadCount,
        LimitBinary,
        NoErrorBada,
        LimitFusService,
        GALSARENFail,
        FailAuthencation = 20,
        IDFailAuthencation = 21,
        PWFailAuthencation = 22,
        OTPExpire = 0x17,
        IPFailAuthencation = 0x18,
        InvalidParameter = 0x19,
        InvalidFile = 0x1a,
        InvalidXMLRequest = 0x1b,
        InvalidXMLResponse = 0x1c,
        /// <summary>
        /// 0x1d is 29, so a FUSUpdateInfo whose ErrorCode was never set from the agent reads as
        /// NoInitialized.
        /// </summary>
        NoInitialized = 0x1d,
        DownloadCancel = 30,
        CRCError = 0x1f,
        UnZipError = 0x20,
        CryptoError = 0x21,
        WebDownloadError = 0x22,
        NotEnoughtFreeSpace = 0x23,
        MacAddressFailAuthencation = 0x24
    }
}
