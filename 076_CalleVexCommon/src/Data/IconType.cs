namespace CalleVex.Common.Data
{
    /// <summary>
    /// None is 0, so an unset icon is the default for a zeroed field.
    /// </summary>
    public enum IconType
    {
        None,

        // Phone
        Mobile,
        LandLine,
        Office,
        Fax,
        Etc,
        CamTel,
        Pager,
        PushtoTalk,
        Carphone,
        RadioTel,
        InternetPhone,

        // Email
        Email,

        // Event
        Birthday,
        Anniversary,

        // Company Phone Number
        CompanyTel,

        // Address
        Address,

        // EtcIcon
        EtcIcon,
        // Names that the device data service uses.
        Iconetc
    }
}
