namespace CalleVex.Common.Util
{
    public enum LOG_LEVEL
    {
        DEBUG,
        INFO,
        WARN,
        ERROR,
        FATAL,
        /// <summary>
        /// MAX is 5, the count of the levels above it. It serves as a bound, not as a level to log
        /// at.
        /// </summary>
        MAX,
        // Names that the device data service uses.
        APP,
        ERR,
        SDK,
        // Name that the video player uses.
        DBG = DEBUG,
        // Names that the calendar (089) uses.
        CRITICAL = FATAL,
        Critical = FATAL
    } ;
}
