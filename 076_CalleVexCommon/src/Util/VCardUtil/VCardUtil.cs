/*
 * Declares enums for phone number, address and email address types. Apart from DomesticType, every
 * value is zero, a single bit or an OR of bits, so one value can carry several types at once.
 */
namespace CalleVex.Common.Util.VCardUtil
{
    public enum DomesticType
    {
        None =0,
        Domestic,
        International,
        Other
    };

    public enum PhoneNumberType
    {
        NotSpecified = 0x0000,

        Preferred = 0x0001,
        Home = 0x0002,
        Msg = 0x0004,
        Work = 0x0008,
        Voice = 0x0010,
        /// <summary>
        /// HomeVoice is Home | Voice, which is 0x0012. With no Flags attribute, ToString names a
        /// value only when it matches a member exactly, so Preferred | Home (0x0003) prints as "3".
        /// </summary>
        HomeVoice = (Home | Voice),
        WorkVoice = (Work | Voice),
        Fax = 0x0020,
        Cellular = 0x0040,
        CellularHome = (Cellular | Home),
        CellularWork = (Cellular | Work),
        CellVoice = (Cellular | Voice),
        Video = 0x0080,
        Pager = 0x0100,
        BBS = 0x0200,
        Modem = 0x0400,
        Car = 0x0800,
        ISDN = 0x1000,
        PCS = 0x2000,
        PUSHTOTALK = 0x4000,
        INTERNET = 0x8000,
        InternetHome = (INTERNET | Home),
        InternetWork = (INTERNET | Work),
        // Names that the device data service (024/107) uses.
        Other = NotSpecified,
    };

    public enum AddressType
    {
        NotSpecified = 0,
        Preferred = 1,
        Domestic = 2,
        Ineternational = 4,
        Postal = 8,
        Parcel = 16,
        Home = 32,
        Work = 64
    };

    #region VCardEMAIL Part

    public enum EmailAddressType
    {
        NotSpecified = 0x0000,
        Preferred = 0x0001,
        Internet = 0x0002,
        X400 = 0x0004,
        Home = 0x0008,
        Work = 0x0010
    };
    #endregion


}
