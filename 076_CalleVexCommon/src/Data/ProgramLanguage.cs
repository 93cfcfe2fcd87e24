using CalleVex.Common;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// The attribute holds a resource key that is looked up for display text, not the text itself.
    /// </summary>
    public enum ProgramLanguage
    {
        [EnumDescriptionAttribute("#Optmize_DB_002__FontTabview_Koeran")]
        Korea,

        [EnumDescriptionAttribute("#Optmize_DB_002__FontTabview_Chinese")]
        China,

        [EnumDescriptionAttribute("#Optmize_DB_002__FontTabview_English")]
        English,

        [EnumDescriptionAttribute("#Optmize_DB_002__FontTabview_Other")]
        Other,
        // Names that the device data service (024/107) uses.
        None = 4,
        Japan = 5,
        // Names that the phone book widget uses.
        Korean = Korea,
        KOREAN = Korea,
        KR = Korea,
        Chinese = China,
        EN = English,
        JAPANESE = Japan,
    }
}
