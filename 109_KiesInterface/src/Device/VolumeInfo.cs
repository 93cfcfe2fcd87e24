namespace Kies.Interface.Device
{
    /// <summary>
    /// Values are explicit numbers, so keep them as they are when adding members.
    /// </summary>
    public enum VolumeInfo
    {
        System = 0,
        Internal = 1,
        External = 2,
        WM_Drive = 3,
        OSP = 4,
        Hidden = 5,
        Bada = 6,
        Java = 7,
        Widget = 8,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        NONE,
        MediaStore1,
        MediaStore2,
        INTERNAL_EX,
        INTERNAL = Internal,
        INTERNAL_MEMORY = Internal,
        Internal_USB_Storage = Internal,
        EXTERNAL = External,
        EXTERNAL_MEMORY = External,
        External_SD_Card = External,
        MTP_OSP = OSP,
        HIDDEN_OSP = OSP,
        HIDDEN_GALAXY_APPS = Hidden,
        HIDDEN_BADA = Bada,
        HIDDEN_JRE = Java,
        HIDDEN_WIDGET = Widget,
        // Names that the firmware downloaders (007) use for members above.
        PHONE = Internal,
        DRIVE_EXT_MEMORY = External,
        // Names that the device data service (024/107) uses.
        eSingleDrive = 13,
        eInternal = Internal,
        eExternal = External,
        Extended = 14,
        SDCARD_VOLUME = External,
        None = NONE,
        INTERNAL_MEMORY_VOLUME = Internal,
        EXTERNAL_STORATE_VOLUME = External,
        // Names that the device service (104) uses.
        Internel = Internal,
        Internal_Storage = INTERNAL_MEMORY,
        ExternalSDcard = External_SD_Card,
        COMMON = 0x7100,
        MSTORAGE = 0x7101,
        // Names that the sync providers (116) use.
        Phone = Internal,
        kInternal = Internal,
        kExternal = External,
        // Names that the AStore plug-in (044) uses for the MTP volumes of a bada or Tizen phone.
        MTP_Host = OSP,
        MTP_Internal = Internal,
        MTP_External = External,
        // Names that the device host (071) uses.
        Default = MSTORAGE + 1,
        OTHERS = Default + 1,
        Hidden2 = OTHERS + 1,
        Hidden3 = Hidden2 + 1,
        Hidden4 = Hidden3 + 1,
        Hidden1 = OSP,
        Memory = External,
        Primary = Internal,
        Secondary = External,
        SD = External,
        PLUGABLE_EXTERNAL = External,
        VOLUME_PHONE = Internal,
        INTERNAL_MEM = Internal,
        EXTERNAL_MEM = External,
        External_Memory = External,
        DEVICETYPE_INTERNAL = Internal,
        DEVICETYPE_EXTERNAL = External
    }
}
