/*
 * Shows YouTube videos (tab 0) and Google News items (tab 1) for MediaSearchTitle. Loaded creates
 * the two lists bound to the list boxes and one XmlDataProvider per feed. When the control becomes
 * visible or the tab changes, the current tab's provider gets a search URI, and its DataChanged
 * handler parses the returned XML into the list, then shows either the list or a not-found panel.
 * Each tab is fetched at most once, because its _isLoaded flag is set after the first response
 * whether or not anything was found, and nothing here clears it. Double-clicking an item opens its
 * link with Process.Start.
 */
using System;
using CalleVex.Common.Util;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;

namespace CalleVex.Widget.ContentsManager
{
    public partial class MusicInfoAreaMedia : UserControl
    {
        /// <summary>
        /// Both constants are appended to the YouTube query as the client and key parameters in
        /// SetYoutubeData.
        /// </summary>
        private const string Client_ID = "YOUR_YOUTUBE_CLIENT_ID";
        private const string Developer_Key = "YOUR_YOUTUBE_DEVELOPER_KEY";

        /// <summary>
        /// Read only on visibility or tab changes, so it must be set before the control is shown to
        /// take effect.
        /// </summary>
        public string MediaSearchTitle { get; set; }

        // Video
        private IList<VideoData> _videoDataList;

        public IList<VideoData> VideoDataList
        {
            get
            {
                return _videoDataList;
            }
            set
            {
                _videoDataList = value;
            }
        }

        //News
        private IList<NewsData> _newsDataList;

        public IList<NewsData> NewsDataList
        {
            get
            {
                return _newsDataList;
            }
            set
            {
                _newsDataList = value;
            }
        }

        //Youtube
        private IList<YouTubeData> _youTubeList;

        public IList<YouTubeData> YouTubeList
        {
            get
            {
                return _youTubeList;
            }
            set
            {
                _youTubeList = value;
            }
        }

        /// <summary>
        /// Set after the first response, even an empty one, so a tab is never queried twice.
        /// </summary>
        private bool _isLoadedVideo;
        private bool _isLoadedNews;
        /// <summary>
        /// Holds the three characters after average= from the last parsed entry that had a rating;
        /// each entry overwrites it.
        /// </summary>
        private string strRating = "";

        /// <summary>
        /// MusicInfo 생성자
        /// </summary>
        public MusicInfoAreaMedia()
        {
            InitializeComponent();
            Loaded += MusicInfoAreaMedia_Loaded;
            Unloaded += MusicInfoAreaMedia_UnLoaded;
            IsVisibleChanged += MusicInfoAreaMedia_IsVisibleChanged;
            ui_tclMedia.SelectionChanged += Ui_tclMedia_SelectionChanged;
        }

        void Ui_tclMedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_tclMedia.SelectedIndex == 0)
            {
                if (!_isLoadedVideo)
                {
                    SetYoutubeData(MediaSearchTitle);
                }
            }
            else if (ui_tclMedia.SelectedIndex == 1)
            {
                // News also needs a non-null title, because SetNewsData calls Replace on it.
                if (!_isLoadedNews && MediaSearchTitle != null)
                {
                    SetNewsData(MediaSearchTitle);
                }
            }
        }

        //News Youtube Providerの定義
        private XmlDataProvider _googleNewsProvider;
        private XmlDataProvider _youtubeProvider;
        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree, so this flag
        /// keeps lists and providers from being created twice.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Window Loaded 할 때 발생하는 이벤트
        /// </summary>

        void MusicInfoAreaMedia_Loaded(object sender, RoutedEventArgs e)
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;

            // News
            NewsDataList = new List<NewsData>();
            // A plain List raises no change notifications, which is why the DataChanged handlers
            // call Items.Refresh after adding items.
            ui_lbxNewsList.ItemsSource = NewsDataList;
            ui_lbxNewsList.PreviewMouseDoubleClick += new MouseButtonEventHandler(LbxNewsList_PreviewMouseDoubleClick);

            _googleNewsProvider = new XmlDataProvider();
            _googleNewsProvider.DataChanged += new EventHandler(GoogleNewsProvider_DataChanged);

            // Youtube
            YouTubeList = new List<YouTubeData>();
            ui_lbxYoutube.ItemsSource = YouTubeList;
            ui_lbxYoutube.PreviewMouseDoubleClick += new MouseButtonEventHandler(LbxYoutubeList_PreviewMouseDoubleClick);

            _youtubeProvider = new XmlDataProvider();
            _youtubeProvider.DataChanged += new EventHandler(YoutubeProvider_DataChanged);
        }

        /// <summary>
        /// Window Close 할 때 발생하는 이벤트
        /// </summary>
        public void Close()
        {
            ui_lbxNewsList.ItemsSource = null;
            ui_lbxYoutube.ItemsSource = null;

            if (NewsDataList != null)
            {
                NewsDataList.Clear();
            }
            if (YouTubeList != null)
            {
                YouTubeList.Clear();
            }

            NewsDataList = null;
            YouTubeList = null;

            // Only the fields are cleared; the animation elements stay in the visual tree.
            ui_imgVideoLoadAni = null;
            ui_imgNewsLoadAni = null;

            IsVisibleChanged -= MusicInfoAreaMedia_IsVisibleChanged;
            ui_tclMedia.SelectionChanged -= Ui_tclMedia_SelectionChanged;
        }

        /// <summary>
        /// Window UnLoaded 할 때 발생하는 이벤트
        /// </summary>
        void MusicInfoAreaMedia_UnLoaded(object sender, RoutedEventArgs e)
        {
        }

        void MusicInfoAreaMedia_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fetching waits until the control is actually shown, and only the selected tab is
            // loaded.
            if (!IsVisible)
            {
                return;
            }

            if (MediaSearchTitle != null)
            {
                if (ui_tclMedia.SelectedIndex == 0)
                {
                    if (!_isLoadedVideo)
                    {
                        SetYoutubeData(MediaSearchTitle);
                    }
                }
                else if (ui_tclMedia.SelectedIndex == 1)
                {
                    if (!_isLoadedNews)
                    {
                        SetNewsData(MediaSearchTitle);
                    }
                }
            }
        }

        /// <summary>
        /// Youtube List Double Click Event
        /// </summary>
        void LbxYoutubeList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            YouTubeData data = null;
            if (e.ButtonState == e.LeftButton)
            {
                ListBox lbx = sender as ListBox;
                if (lbx == null)
                {
                    return;
                }
                // The ListBoxItem found at the click position. A click on empty space gives null
                // and ends the handler.
                ListBoxItem item = VisualTreeSearch.TryFindFromPoint<ListBoxItem>(lbx, e.GetPosition(lbx));
                if (item == null)
                {
                    return;
                }
                // Maps the container back to its bound data item.
                data = lbx.ItemContainerGenerator.ItemFromContainer(item) as YouTubeData;
                if (data != null)
                {
                    Process.Start(data.LinkUrl);
                }
            }
        }

        void LbxNewsList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            NewsData data = null;
            if (e.ButtonState == e.LeftButton)
            {
                ListBox lbx = sender as ListBox;
                if (lbx == null)
                {
                    return;
                }
                ListBoxItem item = VisualTreeSearch.TryFindFromPoint<ListBoxItem>(lbx, e.GetPosition(lbx));
                if (item == null)
                {
                    return;
                }
                data = lbx.ItemContainerGenerator.ItemFromContainer(item) as NewsData;
                // Only absolute http or https links are launched.
                if (data != null && IsWebLink(data.Link))
                {
                    Process.Start(data.Link);
                }
            }
        }

        /// <summary>
        /// Example: a relative path or a file: URI returns false, so nothing is started.
        /// </summary>
        private static bool IsWebLink(string link)
        {
            Uri uri;
            return Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// News 데이터 임포트, 데이터 공백 유무 별로 Provider 위치 재설정
        /// </summary>
        private void SetNewsData(string findString)
        {
            ui_grdNewsLoadingAni.Visibility = Visibility.Visible;
            ui_grdNewsNotFound.Visibility = Visibility.Collapsed;
            // Spaces are stripped before encoding, so "Abbey Road" is searched as "AbbeyRoad".
            findString = findString.Replace(" ", "");
            // Assigning Source makes the provider load the feed; DataChanged fires when the load
            // ends, and that handler does the parsing.
            _googleNewsProvider.Source = new Uri("http://news.google.co.kr/news?pz=1&ned=kr&q=" + System.Web.HttpUtility.UrlEncode(findString) + "&output=rss");
            _googleNewsProvider.XPath = "rss/channel";
        }

        /// <summary>
        /// Youtube 데이터 임포트, 데이터 공백 유무 별로 Provider 위치 재설정
        /// </summary>
        private void SetYoutubeData(string findString)
        {
            ui_grdVideoLoadingAni.Visibility = Visibility.Visible;
            ui_grdVideoNotFound.Visibility = Visibility.Collapsed;
            _youtubeProvider.Source = new Uri("http://gdata.youtube.com/feeds/api/videos?q=" + System.Web.HttpUtility.UrlEncode(findString) +
                "&client=" + Client_ID + "&key=" + Developer_Key);
            // An empty XPath leaves the provider on the whole document; the handler reads Document
            // directly anyway.
            _youtubeProvider.XPath = "";
        }

        /// <summary>
        /// News Provider Change Event Occur
        /// </summary>
        void GoogleNewsProvider_DataChanged(object sender, EventArgs args)
        {
            try
            {
                // Takes the root's first child as the RSS channel whose children include the item
                // elements.
                XmlNode node = _googleNewsProvider.Document.DocumentElement.FirstChild;
                XmlNodeList nodeList = node.ChildNodes;
                foreach (XmlNode n in nodeList)
                {
                    if (n.Name == "item")
                    {
                        NewsData data = new NewsData();
                        // A missing child element yields null and throws. The empty catch then
                        // stops parsing, and any items already added are kept.
                        data.Title = n["title"].InnerXml;
                        data.SubMessage = n["link"].InnerXml;
                        data.Date = n["pubDate"].InnerXml;
                        // Turns an escaped "&amp;" in the link text into "&", so "a?x=1&amp;y=2"
                        // becomes "a?x=1&y=2".
                        data.Link = n["link"].InnerXml.Replace("amp;", "");
                        NewsDataList.Add(data);
                    }
                }
            }
            catch (Exception) { }

            // Whether or not parsing succeeded, the loading animation is hidden and the tab is
            // marked loaded.
            if (NewsDataList != null && NewsDataList.Count > 0)
            {
                ui_grdNewsLoadingAni.Visibility = Visibility.Collapsed;
                ui_grdNewsNotFound.Visibility = Visibility.Collapsed;
                ui_lbxNewsList.Items.Refresh();
                _isLoadedNews = true;
            }
            else
            {
                ui_grdNewsLoadingAni.Visibility = Visibility.Collapsed;
                ui_tbkNewsNotFound.Text = String.Format(Res.CTM_DataNotFound, Res.CTM_News);
                ui_grdNewsNotFound.Visibility = Visibility.Visible;
                _isLoadedNews = true;
            }
        }

        /// <summary>
        /// Youtube Provider Change Event Occur
        /// </summary>
        void YoutubeProvider_DataChanged(object sender, EventArgs args)
        {
            try
            {
                XmlNode node = _youtubeProvider.Document.DocumentElement;
                XmlNodeList nodeList = node.ChildNodes;
                foreach (XmlNode n in nodeList)
                {
                    if (n.Name == "entry")
                    {
                        XmlNodeList childNodeList = n.ChildNodes;
                        string url = null;
                        string ratingStr = null;
                        int startIndex = 0;
                        int endIndex = 0;

                        YouTubeData data = new YouTubeData();

                        url = n["id"].InnerXml;
                        // Seven is the length of "videos/", so an id ending in videos/abc123 gives
                        // abc123, which becomes the ?v= value and the thumbnail path segment.
                        startIndex = url.IndexOf("videos/") + 7;
                        data.LinkUrl = "http://youtube.com/?v=" + n["id"].InnerXml.Substring(startIndex, url.Length - startIndex);
                        data.ThumbnailUrl = "http://i.ytimg.com/vi/" + n["id"].InnerXml.Substring(startIndex, url.Length - startIndex) + "/0.jpg";

                        url = null;
                        startIndex = 0;
                        foreach (XmlNode cdn in childNodeList)
                        {
                            if (cdn.Name == "media:group")
                            {
                                // 타이틀
                                data.Title = cdn["media:title"].InnerXml;
                                // 링크
                                url = data.LinkUrl;
                                data.EmbedUrl = GetEmbedUrlFromLink(url);
                            }
                        }

                        // Eleven skips the text viewCount= and its opening quote. The end sits two
                        // characters before the last xmlns:, skipping a space and the closing
                        // quote. For text such as viewCount="42" followed by that attribute, the
                        // result is "42 views".
                        startIndex = n.InnerXml.IndexOf("viewCount=") + 11;
                        endIndex = n.InnerXml.LastIndexOf("xmlns:") - 2;
                        data.Count = n.InnerXml.Substring(startIndex, endIndex - startIndex) + " views";
                        data.Rating = 0;
                        if (n.InnerXml.Contains("average="))
                        {
                            startIndex = 0;
                            // Nine skips average= and its quote. For an average of 4.5, Rating
                            // becomes 4 (the first digit only) and strRating becomes "4.5".
                            startIndex = n.InnerXml.IndexOf("average=") + 9;
                            ratingStr = n.InnerXml.Substring(startIndex, 1);
                            strRating = n.InnerXml.Substring(startIndex, 3);
                            data.Rating = Int32.Parse(ratingStr);
                        }
                        YouTubeList.Add(data);
                    }
                    // This sits outside the entry test, so it runs after every child node and
                    // stops once five videos are held.
                    if (YouTubeList.Count == 5)
                    {
                        break;
                    }
                }
            }
            catch (Exception) { }

            // A parse failure anywhere above still ends here, so the list shows whatever entries
            // were added before the failure.
            if (YouTubeList != null && YouTubeList.Count > 0)
            {
                ui_grdVideoLoadingAni.Visibility = Visibility.Collapsed;
                ui_grdVideoNotFound.Visibility = Visibility.Collapsed;
                ui_lbxYoutube.Items.Refresh();
                _isLoadedVideo = true;
            }
            else
            {
                ui_grdVideoLoadingAni.Visibility = Visibility.Collapsed;
                ui_tbkVideoNotFound.Text = String.Format(Res.CTM_DataNotFound, Res.CMN_Video);
                ui_grdVideoNotFound.Visibility = Visibility.Visible;
                _isLoadedVideo = true;
            }
        }

        /// <summary>
        /// Youtube CustomPlayer Embed URL 생성
        /// </summary>
        /// <param name="link"> 동영상 링크 URL </param>
        /// <returns> 선택된 데이터의 Embed URL </returns>
        static private string GetEmbedUrlFromLink(string link)
        {
            // For a link ending in youtube.com/?v=abc123, the result joins the prefix,
            // youtube.com, /v/, abc123 and &hl=kr. If there is no "you" in the link, IndexOf gives
            // -1, Substring throws, and the link is returned unchanged.
            try
            {
                string returnUrl = "http://www.";
                string firstUrl = link.Substring(link.IndexOf("you"));
                returnUrl += firstUrl.Substring(0, firstUrl.LastIndexOf("/"));
                returnUrl += "/v/";
                returnUrl += firstUrl.Substring(firstUrl.LastIndexOf("=") + 1);
                returnUrl += "&hl=kr";
                return returnUrl;
            }
            catch
            {
                return link;
            }
        }

        private void ScrollViewerYoutube_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Subtracting Delta scrolls up on a forward wheel turn: at offset 300, a Delta of 120
            // moves to 180.
            ui_scvYoutube.ScrollToVerticalOffset(ui_scvYoutube.VerticalOffset - e.Delta);
        }

        private void ScrollViewerNews_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ui_scvNews.ScrollToVerticalOffset(ui_scvNews.VerticalOffset - e.Delta);
        }
    }
}
