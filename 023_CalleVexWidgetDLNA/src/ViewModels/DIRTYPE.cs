namespace CalleVex.Widget.DLNA.ViewModels
{
    /// <summary>
    /// 文件类型
    /// </summary>
    public enum DIRTYPE
    {
        /// <summary>
        /// 图片
        /// </summary>
        IMAGE,

        /// <summary>
        /// 音频
        /// </summary>
        SOUND,

        /// <summary>
        /// 视频
        /// </summary>
        VIDEO,

        /// <summary>
        /// 未知类型
        /// </summary>
        UNKNOWN
    }
}
