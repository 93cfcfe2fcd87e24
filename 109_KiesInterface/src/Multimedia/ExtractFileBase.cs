/*
 * Enumerates ID3 tag versions and ID3 picture kinds as numeric codes.
 */
namespace Kies.Interface.Multimedia
{
    /// <summary>
    /// The tag values are single bits (1, 2, 4), so a file carrying both ID3v1 and ID3v2.3 is 3.
    /// The enum has no [Flags] attribute, so ToString on 3 prints "3" rather than the names.
    /// </summary>
    public enum ID3_TagTypes {
        NoTag	= 0x00,
        ID3v1	= 0x01,
        ID3v2_3 = 0x02,
        ID3v2_4 = 0x04
    };

    /// <summary>
    /// Picture kinds run consecutively from 0 to 20 and are explicit values, not bit flags.
    /// </summary>
    public enum ID3_PictureType {
        ID3PT_ALBUMART = 0, // Maps to APIC tag
        ID3PT_PNG32ICON = 1,
        ID3PT_OTHERICON = 2,
        ID3PT_COVERFRONT = 3,
        ID3PT_COVERBACK = 4,
        ID3PT_LEAFLETPAGE = 5,
        ID3PT_MEDIA = 6,
        ID3PT_ALBUMARTIST = 7,
        ID3PT_SONGARTIST = 8,
        ID3PT_CONDUCTOR = 9,
        ID3PT_BAND = 10,
        ID3PT_COMPOSER = 11,
        ID3PT_LYRICIST = 12,
        ID3PT_REC_LOCATION = 13,
        ID3PT_RECORDING =  14,
        ID3PT_PERFORMANCE = 15,
        ID3PT_VIDEO = 16,
        ID3PT_FISH = 17,
        ID3PT_ILLUSTRATION = 18,
        ID3PT_ARTISTLOGO = 19,
        ID3PT_PUBLISHERLOGO = 20
    };
}
