namespace CalleVex.Common.MMSParser
{
    /// <summary>
    /// Charsets of an MMS text item (MmsItem.charSet), by their IANA MIB numbers as tagCharset
    /// gives them.
    /// </summary>
    public enum MlmmsCharset : uint
    {
        MLMMS_CHARSET_UTF8 = 106,
        MLMMS_CHARSET_UTF7 = 1012,
        MLMMS_CHARSET_UTF32 = 1017
    }

    /// <summary>
    /// Style bits of the text of an MMS page; a page's attributes are the sum (OR) of its bits.
    /// </summary>
    public enum MLMMS_TEXT_MEDIA_TATTR : uint
    {
        MLMMS_TMTATR_BOLD = 0x01,
        MLMMS_TMTATR_ITALIC = 0x02,
        MLMMS_TMTATR_UNDERLINE = 0x04,
        MLMMS_TMTATR_SLASHTHROUGH = 0x08
    }
}
