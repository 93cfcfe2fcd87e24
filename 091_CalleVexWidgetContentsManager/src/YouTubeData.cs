namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// One video entry shown in the video tab. Title and Count are bound by the list template.
    /// </summary>
    public class YouTubeData
    {
        /// <summary>
        /// 타이틀
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// LinkURL
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// ThumbNail URL
        /// </summary>
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// Embed URL
        /// </summary>
        public string EmbedUrl { get; set; }

        /// <summary>
        /// 뷰어수
        /// </summary>
        public string Count { get; set; }

        /// <summary>
        /// 평가
        /// </summary>
        public int Rating { get; set; }
    }
}
