namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    /// <summary>
    /// Numbered explicitly, so callers can keep these values stable when they compare or store
    /// them.
    /// </summary>
    public enum NOT_SUPPORT_POPUP_TYPE
    {
        DeviceDoesNotSupportKies2_6_And_Kies3_0 = 0,
        DeviceDoesNotSupportKies2_6_And_Kies3_0_IsInstalled = 1,
        DeviceDoesNotSupportKies2_6_And_Kies3_0_IsNotInstalled = 2,
        DeviceIsNotConnectedQuavilorKiesMode = 3,
        DeviceIsNotConnectedMediaDeviceMode= 4
    }

    public enum SDPSTATE
    {
        /// <summary>
        /// Values are listed in the order SDP information becomes available, from not yet learned
        /// up to usable at run time.
        /// </summary>
        UNKNOWN = 0,			  // not yet learned
        STATIC = 1,				  // Static SDP
        CACHE = 2,				  // Cached SDP
        DYNAMIC = 3,				  // Dynamic SDP
        RUNTIME = 4,				  // Available
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        SDP_ON,
        SDP_DISABLE,
        SDP_ERROR,
        BACKUP,
        RESTORE,
        NULL_SDP = UNKNOWN,
        cache = CACHE,
        dynamic = DYNAMIC,
        Runtime = RUNTIME,
        SDP_RUNTIME = RUNTIME,
    }
    public enum SortOfDevice
    {
        Unkonwn,
        Qualcomm_Korea,
        Qualcomm_Abroad,
        Brodcom3G
    }
}
