using System.Collections.Generic;

namespace CalleVex.Media
{
    #region ECodecClass, EFileState, EMediaPropertyType


    /// <summary>
    /// 코덱 class
    /// </summary>
    public enum ECodecClass
    {
        /// <summary>
        /// CODEC_TYPE_OTHER is 0, which is also what an unset field such as SFileFormat.CodecClass
        /// holds.
        /// </summary>
        CODEC_TYPE_OTHER = 0,
        CODEC_TYPE_MPEG = 1,
        CODEC_TYPE_WINDOWMEDIA = 2,
        CODEC_TYPE_OGG = 3,
    }

    /// <summary>
    /// No member has the value 0, so default(EFileState) and any zero-initialised field match none
    /// of these names.
    /// </summary>
    public enum EFileState
    {
        LinkError = 1,
        PlayError = 2,
        DRMLicenseError = 3,
        NotLocalFile = 4,
    }

    /// <summary>
    /// 미디어 DRM 여부 property type
    /// </summary>
    public enum EMediaProperty
    {
        /// <summary>
        /// MP_NON_DRM is 0, so an unset value reads as not protected.
        /// </summary>
        MP_NON_DRM = 0,
        MP_DRM_PROTECTED = 1,
        MP_SUBSCRIPTION = 2,
        // The first value past the kinds a file can be checked to have (the contents manager, 091).
        IS_VALIDATED = MP_SUBSCRIPTION + 1
    }
    #endregion

    #region SFileFormat
    /// <summary>
    /// A mutable struct: copies are independent except ExtList, a reference that stays shared
    /// between copies. Ext1 and Ext2 are separate fields and nothing here keeps them in step with
    /// ExtList. default(SFileFormat) has null strings and a null ExtList.
    /// </summary>
    public struct SFileFormat
    {
        /// <summary>
        /// 코덱 class
        /// </summary>
        public ECodecClass CodecClass;

        /// <summary>
        /// 코덱 name
        /// </summary>
        public string CodecName; 

        /// <summary>
        /// 코덱 type
        /// </summary>
        public EMediaType CodecType; 

        /// <summary>
        /// 파일 탐색기에서 보여지는 문자열
        /// </summary>
        public string DialogDesc; 

        /// <summary>
        /// 확장자 String List
        /// </summary>
        public IList<string> ExtList;

        /// <summary>
        /// 첫번째 확장자
        /// </summary>
        public string Ext1;

        /// <summary>
        /// 두번째 확장자
        /// </summary>
        public string Ext2;

        /// <summary>
        /// 미디어 종류
        /// </summary>
        public EMediaType MediaType; 

        /// <summary>
        /// PC에 파일이 존재하는가 조사하여 보여지는가 체크
        /// </summary>
        public bool PerformPCScan; 
    }
    #endregion SFileFormat

    #region ID3_PictureType
    /// <summary>
    /// Id3 picture type
    /// </summary>
    public enum ID3_PictureType
    {
        /// <summary>
        /// Others
        /// </summary>
        ID3PT_ALBUMART = 0,

        /// <summary>
        /// 32x32 pixels 'file icon' (PNG only).   
        /// </summary>
        ID3PT_PNG32ICON = 1,

        /// <summary>
        /// Other file icon.   
        /// </summary>
        ID3PT_OTHERICON = 2,

        /// <summary>
        /// Cover (front)
        /// </summary>
        ID3PT_COVERFRONT = 3,

        /// <summary>
        /// Cover (back)
        /// </summary>
        ID3PT_COVERBACK = 4,

        /// <summary>
        /// Leaflet page
        /// </summary>
        ID3PT_LEAFLETPAGE = 5,

        /// <summary>
        /// Media (e.g. lable side of CD)
        /// </summary>
        ID3PT_MEDIA = 6,

        /// <summary>
        /// Lead artist/lead performer/soloist
        /// </summary>
        ID3PT_ALBUMARTIST = 7,

        /// <summary>
        /// Artist/performer
        /// </summary>
        ID3PT_SONGARTIST = 8,

        /// <summary>
        /// Conductor
        /// </summary>
        ID3PT_CONDUCTOR = 9,

        /// <summary>
        /// Band/Orchestra 
        /// </summary>
        ID3PT_BAND = 10,

        /// <summary>
        /// Composer
        /// </summary>
        ID3PT_COMPOSER = 11,

        /// <summary>
        /// Lyricist/text writer
        /// </summary>
        ID3PT_LYRICIST = 12,

        /// <summary>
        /// Recording Location
        /// </summary>
        ID3PT_REC_LOCATION = 13,

        /// <summary>
        /// During recording
        /// </summary>
        ID3PT_RECORDING = 14,

        /// <summary>
        /// During performance
        /// </summary>
        ID3PT_PERFORMANCE = 15,

        /// <summary>
        /// Movie/video screen capture
        /// </summary>
        ID3PT_VIDEO = 16,

        /// <summary>
        /// A bright colored fish
        /// </summary>
        ID3PT_FISH = 17,

        /// <summary>
        /// Illustration
        /// </summary>
        ID3PT_ILLUSTRATION = 18,

        /// <summary>
        /// Band/Artist logotype
        /// </summary>
        ID3PT_ARTISTLOGO = 19,

        /// <summary>
        /// Publisher/Studio logotype
        /// </summary>
        ID3PT_PUBLISHERLOGO = 20
    }
    #endregion ID3_PictureType

    #region SupportedFileFormat
    /// <summary>
    /// The information of supported file format
    /// </summary>
    public struct SupportedFileFormat
    {
        /// <summary>
        /// Get or set file format
        /// </summary>
        public string Format;

        /// <summary>
        /// Get or set whether check file or not
        /// </summary>
        public bool PerformScan;
    }
    #endregion SupportedFileFormat
}
