namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Specifies the type of audio or video codec.
    /// </summary>
    public enum WMT_CODEC_INFO_TYPE : uint
    {
        WMT_CODECINFO_AUDIO = 0,
        WMT_CODECINFO_VIDEO = 1,
        /// <summary>
        /// All bits set; the uint base type is needed to hold this value.
        /// </summary>
        WMT_CODECINFO_UNKNOWN = 0xffffffff,
    }
}
