using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// The kinds of auto Wi-Fi replies: the engine hands on the command type of the direct
    /// transport that answered.
    /// </summary>
    internal enum AUTO_WIFI_ICON_ACTION : uint
    {
        NOTICE_SET_AUTO_WIFI_ICON = DIRECTTRANSPORTTYPE.AUTOWIFICON_ENABLE,
        GET_RESTRICTION_AUTO_WIFI_ICON_RESPONSE = DIRECTTRANSPORTTYPE.AUTOWIFICON_STATUS,
    }

    /// <summary>
    /// CRM error codes of a device job (JobInfo.CRMError) that the helper reacts to.
    /// </summary>
    internal enum ECrmErrors : uint
    {
        ECRMERROR_CALL_MODE = 1,
    }

    internal enum KiesErrorCode
    {
        NO_ERROR = 0,
        KIES_MSGERR_INCOMMING_CALLED = 1,
        KIES_MSGERR_IN_CALLING = 2,
    }

    /// <summary>
    /// Names that are listed but kept out of the media caches: hidden entries, whose name
    /// starts with a dot (such as .nomedia or .thumbnails).
    /// </summary>
    internal static class FileManager
    {
        public static bool CheckNameException(string name)
        {
            return !string.IsNullOrEmpty(name) && name.StartsWith(".");
        }
    }
}
