namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// One RSS item shown in the news tab. Title and Date are bound by the list template.
    /// </summary>
    public class NewsData
    {
        /// <summary>
        /// 뉴스타이틀
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 날짜
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// 서브메시지
        /// </summary>
        public string SubMessage { get; set; }

        /// <summary>
        /// 링크
        /// </summary>
        public string Link { get; set; }
    }
}
