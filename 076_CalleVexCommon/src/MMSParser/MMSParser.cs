using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalleVex.Common.Util;

namespace CalleVex.Common.MMSParser
{
    /// <summary>
    /// Members carry fixed explicit numbers with gaps, so a new member needs an unused number, and
    /// renumbering changes what every stored or exchanged code means.
    /// </summary>
    public enum tagContentType
    {
        MLMCT_UNKNOWN = 0,
        MLMCT_EMS_PREDEF_BITMAP = 1,
        MLMCT_EMS_PREDEF_ANIMATION = 2,
        MLMCT_EMS_PREDEF_IMELODY = 3,
        MLMCT_EMS_BITMAP = 4,
        MLMCT_EMS_ANIMATION = 5,
        MLMCT_EMS_IMELODY = 6,
        MLMCT_EMS_NOTE_FORMAT = 7,
        MLMCT_MIME_JPEG = 8,
        MLMCT_MIME_GIF = 9,
        MLMCT_MIME_AMR = 10,
        MLMCT_MIME_MIDI = 11,
        MLMCT_MIME_SMIDI = 12,
        MLMCT_VCARD = 13,
        MLMCT_VCAL = 14,
        MLMCT_VNOTE = 15,
        MLMCT_SMIL = 16,
        MLMCT_RPDU = 17, // BULLET3 only
        MLMCT_TEXT_PLAIN = 18,
        MLMCT_MULTIPART_MIXED = 19, // BULLET3 only
        MLMCT_MULTIPART_ALTER = 20, // BULLET3 only
        MLMCT_MULTIPART_RELATED = 21, // BULLET3 only
        MLMCT_AUDIO_WAV = 22, // BULLET3 only
        MLMCT_MULTI_OCTET_STREAM = 23,
        MLMCT_MIME_WBMP = 24,
        MLMCT_MIME_PNG = 25,
        MLMCT_TEXT_PHONENUMBER = 26, // DM
        MLMCT_TEXT_URL = 27, // DM
        MLMCT_TEXT_EMAIL = 28, // DM
        MLMCT_TEXT_IPADDRESS = 29, // DM
        MLMCT_OMADRM_MESSAGE = 30,
        MLMCT_SEMDRM_MESSAGE = 31,

        /// <summary>
        /// Values jump here and again at 200, 300 and 400, so code that treats this enum as one
        /// dense range from 0 upward misses every member from here on.
        /// </summary>
        MLMCT_OMADRM_CONTENT = 100,
        MLMCT_TEXT_UNKONWN = 200, // DM
        MLMCT_MIME_BMP = 201,
        // BULLET3 only

        /*
         * define from here because content type is combined value
         * mobility, video, companion
         */
        MLMCT_MIME_VIDEO_MPEG = 300, //	"video/mpeg"
        MLMCT_MIME_VIDEO_3GPP = 301, //		"video/3gpp"
        MLMCT_MIME_VIDEO_3GPP2 = 302, //	"video/3gpp2"
        MLMCT_MIME_VIDEO_MP4_ES = 303, //		"video/mp4-es"
        MLMCT_MIME_VIDEO_H263_1998 = 304, // 	"video/H263-1998"
        MLMCT_MIME_VIDEO_H263_2000 = 305, // 	"video/H263-2000"
        MLMCT_SMAF = 400, // "application/x-mmf"
        MLMCT_MP3 = 401, // "audio/mp3"
        MLMCT_MIME_AUDIO_3GPP2 = 402, //		"audio/3gpp2"
        MLMCT_MSWORD = 403, //	"application/msword"
        MLMCT_MSEXCEL = 404, // "application/vnd.ms-excel"
        MLMCT_MSPOWERPOINT = 405, // "application/vnd.ms-powerpoint"
        MLMCT_PDF = 406, // "application/pdf"
    }

    /// <summary>
    /// Declaration order is not numeric order, because UTF_8 is 106 and is listed second. Sort or
    /// compare by value, not by position. Casting an unlisted number gives an unnamed value and
    /// does not fail.
    /// </summary>
    public enum tagCharset
    {
        MLMCS_NONE = 0,
        MLMCS_UTF_8 = 106,
        MLMCS_SEVEN_BIT = 3,
        MLMCS_ISO_8859_1 = 4,
        MLMCS_ISO_8859_2 = 5,
        MLMCS_ISO_8859_3 = 6,
        MLMCS_ISO_8859_4 = 7,
        MLMCS_ISO_8859_5 = 8,
        MLMCS_ISO_8859_6 = 9,
        MLMCS_ISO_8859_7 = 10,
        MLMCS_ISO_8859_8 = 11,
        MLMCS_ISO_8859_9 = 12,
        MLMCS_UCS2 = 1000,
        MLMCS_UTF_16 = 1015,
    }

    /// <summary>
    /// Field order and types must match the native layout. With Unicode ByValTStr and SizeConst
    /// 255, each string is an inline buffer of 255 chars holding at most 254 plus the terminator,
    /// and longer text is cut off when marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SMILContent
    {
        public MLMSMILMT elementType;
        // for all ELEMSET
        // for image and audio element
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string src;
        // for text and image element
        public MLMSMILRT region;
        // for text element, If the corresponding elements cannot be presented1, the content of "alt" attribute should be used.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string alt;
        //for all ELEMSET
        public int begin;

        public int end;
        public int dur;

        // for text element
        public uint foregroundColor;

        public ushort textAttribute;
        public MLMSMTS textSize;

        public int nItemId;
    }

    /// <summary>
    /// There is no StructLayout attribute, so C# lays this struct out sequentially by default. Its
    /// three SMILRegion fields follow n_pars in this order.
    /// </summary>
    public struct SMILDoc
    {
        public int n_pars;
        public SMILRegion rootLayout;
        public SMILRegion regionText;
        public SMILRegion regionImage;
    }

    public struct SMILPage
    {
        public int dur;
        public int n_objects;
    }

    public struct SMILRegion
    {
        /// <summary>
        /// Treat any nonzero value as valid and test against 0, not 1.
        /// </summary>
        public int isValid; // 0: invalid, no 0 : valid
        public int left;
        public int top;
        public int height;
        public int width;
        public int index;
        /// <summary>
        /// This is one byte, so test it for nonzero rather than for a particular value.
        /// </summary>
        public Byte isPercentage; // '%' value ? TRUE : FALSE;
        public MLMSMILFIT fit;
        public uint backgroundColor;
    }

}
