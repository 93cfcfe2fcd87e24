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
        Iconetc,
        // Names that the phone book widget uses (its list's number icons follow this order).
        PhoneMobile = Mobile,
        PhoneHome = LandLine,
        Home = LandLine,
        PhoneBusiness = Office,
        PhoneFax = Fax,
        PhoneOther = Etc,
        Other = Etc,
        PhoneCar = CamTel,
        VideoCall = CamTel,
        PhonePager = Pager,
        PhoneVoips = PushtoTalk,
        Poc = PushtoTalk,
        PhoneDirectLine = Carphone,
        Car = Carphone,
        PhoneRadioMobile = RadioTel,
        Radio = RadioTel,
        InternetWORK = InternetPhone,
        Internet = InternetPhone,
        EmailCommonWork = Email,
        DateEventCommonBirthday = Birthday,
        Cake = Birthday,
        DateEventCommonAnniversary = Anniversary,
        Wedding = Anniversary,
        AddressCommonWork = CompanyTel,
        AddressCommonHome = Address,
        AddressCommonOther = EtcIcon,
        Other2 = EtcIcon
    }
}
