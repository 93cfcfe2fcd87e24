namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Row model for a video entry with title, source, rating and sub message.
    /// </summary>
    public class VideoData
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// 평가
        /// </summary>
        public int Rating { get; set; }

        /// <summary>
        /// 서브메시지
        /// </summary>
        public string SubMessage { get; set; }
    }
}
