namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// The memory of a device that a device list shows. Total shows every memory; the parts name
    /// the same slots in several spellings, which stand here as aliases of one value.
    /// </summary>
    public enum EMemoryType
    {
        Total = 0,
        Internal_1 = 1,
        Internal_2 = 2,
        Internal_3 = 3,
        external_1 = 4,
        external_2 = 5,

        ALL = Total,
        All = Total,
        EMT_TOTAL = Total,
        INTERNAL = Internal_1,
        Internal = Internal_1,
        EMT_INTERNAL_1 = Internal_1,
        INTERNAL2 = Internal_2,
        Internal2 = Internal_2,
        InternalSat = Internal_2,
        EMT_INTERNAL_2 = Internal_2,
        INTERNAL3 = Internal_3,
        Internal3 = Internal_3,
        EMT_INTERNAL_3 = Internal_3,
        EXTERNAL_1 = external_1,
        External = external_1,
        EMT_EXTERNAL_1 = external_1,
        EXTERNAL_2 = external_2,
        ExternalSat = external_2,
        EMT_EXTERNAL_2 = external_2
    }
}
