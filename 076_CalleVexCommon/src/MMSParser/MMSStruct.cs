namespace CalleVex.Common.MMSParser
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public enum MLMSMILRT
    {
        MLMSMILRT_NONE = 0,
        MLMSMILRT_TEXT,
        MLMSMILRT_IMAGE
    };

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public enum MLMSMILMT : int
    {
        MLMSMILMT_REF = 0,
        MLMSMILMT_TEXT,
        MLMSMILMT_IMG,
        MLMSMILMT_AUDIO,
        MLMSMILMT_VIDEO,
        MLMSMILMT_NONE = -1,
        // Name that the device data service (107) uses.
        MLMSMILMT_UNKONWN = 5
    };

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public enum MLMSMILFIT
    {
        MLMSMILFIT_NONE = 0,
        MLMSMILFIT_HIDDEN,
        MLMSMILFIT_FILL,
        MLMSMILFIT_MEET,
        MLMSMILFIT_SCROLL,
        MLMSMILFIT_SLICE
    };

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public enum MLMSMTS
    {
        MLMSMTS_NONE = 0,
        MLMSMTS_SMALL,
        MLMSMTS_LARGE
    };

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct MmsItem
    {
        public int id;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string contentLocation;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string contentId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string fileName;

        /// <summary>
        /// bIsDRM is a single byte; zero means not DRM and anything else means DRM.
        /// </summary>
        public byte bIsDRM;

        // MLMSMIME에 따른 파일 타입. 
        public tagContentType eContTypeEnum;

        public uint charSet;

        public uint fileSize;
    }

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public struct MmsTimestamp
    {
        /// <summary>
        /// The date fields below can only be read once type is known: MLMTT_NULL marks them
        /// invalid, and MLMTT_RELATIVE holds a number of seconds from a reference time rather than
        /// a calendar date.
        /// </summary>
        public MmsTimestampType type;

        public uint year;
        /// <summary>
        /// Month, day, hour, minute and second are single bytes, so each one holds 0 to 255.
        /// </summary>
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte sec;
    };

    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public enum MmsTimestampType
    {
        MLMTT_NULL = 0,    //!< Time value is invalid.
        MLMTT_RELATIVE,    //!< relative time (seconds) from reference time.
        MLMTT_ABSOLUTE    //!< absolute time (calendar value).
    };
}
