/*
 * Fetches a news RSS feed and a video feed for a search title and shows the results in two list
 * boxes of the popup view. ActiveMediaTab creates the lists and XmlDataProvider instances, binds
 * the lists to the view, and sets each provider's Source. When a provider loads, its DataChanged
 * handler parses the document into MediaNewsData or MediaVideoData items, refreshes the list or
 * shows a not-found message, and marks that feed loaded. Double-clicking an item opens its link
 * with the system shell. View and MediaSearchTitle must be set before ActiveMediaTab runs, since
 * it and the methods it calls read both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Input;

using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using System.Xml;
using System.Web;

namespace Kies.Plugin.Popup
{
    public class MusicInfoPopupVM : ViewModelBase
    {
        #region Contents
        /// <summary>
        /// One news item; SubMessage keeps the link text as it appears in the XML, while Link holds
        /// it with escaped ampersands turned back into plain ones.
        /// </summary>
        public class MediaNewsData
        {
            public string Title { get; set; }
            public string Date { get; set; }
            public string SubMessage { get; set; }
            public string Link { get; set; }
        }

        /// <summary>
        /// One video entry; Count is display text such as "1234 views", and Rating is the single
        /// leading digit of the average rating.
        /// </summary>
        public class MediaVideoData
        {
            public string Title { get; set; }
            public string LinkUrl { get; set; }
            public string ThumbnailUrl { get; set; }
            public string EmbedUrl { get; set; }
            public string Count { get; set; }
            public int Rating { get; set; }
        }
        #endregion

        #region Contants
        const string Client_ID           = "YOUR_YOUTUBE_CLIENT_ID";

        const string Developer_Key       = "YOUR_YOUTUBE_DEVELOPER_KEY";

        #endregion

        #region Properties
        public MusicInfoPopup View {
            get;
            set;
        }

        private bool _initialized = false;
        public string MediaSearchTitle { get; set; }
        private string strRating = "";
        /// <summary>
        /// ActiveMediaTab replaces each list for a feed that has not finished, and the DataChanged
        /// handlers fill it in place, then refresh the list box because a List raises no change
        /// notifications.
        /// </summary>
        private IList<MediaNewsData>                    _newsDataList;
        private IList<MediaVideoData>                   _videoDataList;
        private XmlDataProvider                         _googleProvider;
        private XmlDataProvider                         _youtubeProvider;
        public IList<MediaNewsData> NewsDataList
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

        public IList<MediaVideoData> VideoDataList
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

        /// <summary>
        /// Set at the end of each DataChanged handler even when parsing threw or found nothing, so
        /// a feed that ended is not fetched again.
        /// </summary>
        private bool _isLoadedVideo = false;
        private bool _isLoadedNews = false;

        #endregion

        public MusicInfoPopupVM()
        {
            if (_initialized)
                return;
            _initialized = true;
        }


        #region API

        /// <summary>
        /// This returns early only after both feeds have finished, whether they found results or
        /// not. Until then, each call rebuilds the providers and the lists of unfinished feeds, and
        /// starts again only the searches that have not finished. View must be set before this is called.
        /// </summary>
        public void ActiveMediaTab()
        {
            if(_isLoadedVideo && _isLoadedNews)
            {
                return;
            }

            // Keeping the existing list for a finished feed preserves its items when the method
            // runs again for the other feed.
            if(!_isLoadedVideo)
                VideoDataList = new List<MediaVideoData>();
            View.ui_lbxVedioList.ItemsSource = VideoDataList;
            View.ui_lbxVedioList.PreviewMouseDoubleClick += LbxYoutubeList_PreviewMouseDoubleClick;

            if(!_isLoadedNews)
                NewsDataList = new List<MediaNewsData>();
            View.ui_lbxNewsList.ItemsSource = NewsDataList;
            View.ui_lbxNewsList.PreviewMouseDoubleClick += LbxNewsList_PreviewMouseDoubleClick;

            // The handler is attached before Source is set, since setting Source in SetNewsData or
            // SetVideoData is what starts the load.
            _googleProvider = new XmlDataProvider();
            _googleProvider.DataChanged += new EventHandler(NewsProvider_DataChanged);

            _youtubeProvider = new XmlDataProvider();
            _youtubeProvider.DataChanged += new EventHandler(VideoProvider_DataChanged);

            if(!_isLoadedVideo)
                SetVideoData(MediaSearchTitle);

            if(!_isLoadedNews)
                SetNewsData(MediaSearchTitle);
        }

        #endregion

        #region Private Methods

        private void SetNewsData(string findString)
        {            
            // The not-found panel is hidden while a search runs; the DataChanged handler shows it
            // again if nothing is found.
            View.ui_grdNewsNotFound.Visibility = System.Windows.Visibility.Hidden;

            // The title is URL-encoded so spaces and non-ASCII text survive in the query; for
            // example "a b" becomes "a+b".
            _googleProvider.Source = new Uri("http://news.google.com/news?pz=1&ned=kr&q=" + HttpUtility.UrlEncode(findString) + "&output=rss");
            _googleProvider.XPath = "rss/channel";
        }

        private void SetVideoData(string findString)
        {
            View.ui_grdVideoNotFound.Visibility = System.Windows.Visibility.Hidden;

            _youtubeProvider.Source = new Uri("http://gdata.youtube.com/feeds/api/videos?q=" + HttpUtility.UrlEncode(findString) + "&client=" + Client_ID + "&key=" + Developer_Key);
            // An empty XPath leaves the whole feed document in place; the handler walks the
            // document element's children itself.
            _youtubeProvider.XPath = "";
        }

        #endregion

        #region Event

        /// <summary>
        /// 검색한 목록 더블 클릭
        /// 할 경우 해당 URL Open
        /// </summary>
        private void LbxYoutubeList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {                        
            // Proceeds when the state of the button that raised the event matches the left
            // button's state, as on a left double-click.
            if(e.ButtonState == e.LeftButton)
            {
                System.Windows.Controls.ListBox listBox = sender as System.Windows.Controls.ListBox;

                if (listBox == null)
                {
                    return;
                }

                MediaVideoData mediaVideoData = listBox.SelectedItem as MediaVideoData;

                if (mediaVideoData == null)
                {
                    return;
                }

                // Opens the link with the shell's default handler for its scheme.
                System.Diagnostics.Process.Start(mediaVideoData.LinkUrl);
            }

            
        }

        private void LbxNewsList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == e.LeftButton)
            {
                System.Windows.Controls.ListBox listBox = sender as System.Windows.Controls.ListBox;

                if (listBox == null)
                {
                    return;
                }

                MediaNewsData mediaNewsData = listBox.SelectedItem as MediaNewsData;

                if (mediaNewsData == null)
                {
                    return;
                }

                Uri linkUri;
                // Only absolute http or https links are opened; a relative or malformed link, or
                // any other scheme such as file, ends the handler without action.
                if (!Uri.TryCreate(mediaNewsData.Link, UriKind.Absolute, out linkUri) ||
                    (linkUri.Scheme != Uri.UriSchemeHttp && linkUri.Scheme != Uri.UriSchemeHttps))
                {
                    return;
                }

                System.Diagnostics.Process.Start(mediaNewsData.Link);
            }
        }

        /// <summary>
        /// 뉴스는 Xml 형태로 받아옴
        /// Google Rss를 검색하며
        /// Ancher 역할을 하는 item return
        /// banchor Text에 더블 클릭할 경우
        /// URL을 사용해 ShellExcute로 해당 페이지 오픈함
        /// </summary>
        private void NewsProvider_DataChanged(object sender, EventArgs args)
        {
            try
            {
                // The first child of the rss element is taken as the channel, whose item children
                // are read; an item missing title, link or pubDate makes the indexer return null
                // and the next InnerXml throws.
                XmlNode root = _googleProvider.Document.DocumentElement.FirstChild;
                XmlNodeList nodes = root.ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name == "item")
                    {
                        MediaNewsData data = new MediaNewsData();
                        data.Title = node["title"].InnerXml;
                        data.SubMessage = node["link"].InnerXml;
                        data.Date = node["pubDate"].InnerXml;
                        // This turns the escaped "&amp;" in the link back into "&". For example,
                        // "a?x=1&amp;y=2" becomes "a?x=1&y=2".
                        data.Link = node["link"].InnerXml.Replace("amp;", "");

                        NewsDataList.Add(data);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception above is swallowed, so items added before the failure are still shown,
            // and an empty result falls through to the not-found message.
            if (NewsDataList != null && NewsDataList.Count > 0)
            {
                View.ui_grdNewsNotFound.Visibility = System.Windows.Visibility.Hidden;
                View.ui_lbxNewsList.Items.Refresh();
                _isLoadedNews = true;
                return;
            }

            View.ui_tbkNewsNotFound.Text = Res.MSG_NoNewsInfo;
            View.ui_grdNewsNotFound.Visibility = System.Windows.Visibility.Visible;            
            _isLoadedNews = true;
        }

        /// <summary>
        /// 비디오는 Xml 형태로 받아옴
        /// yotube api를 통해 최대 5개를 가져옴
        /// UI의 YoutubeList에 Binding 함
        /// 목록에 더블 클릭할 경우
        /// 브라우저를 통해 해당페이지 오픈함
        /// </summary>
        private void VideoProvider_DataChanged(object sender, EventArgs args)
        {
            try
            {
                // Unlike the news handler, entries are read directly under the document element.
                XmlNode root = _youtubeProvider.Document.DocumentElement;
                XmlNodeList nodes = root.ChildNodes;

                foreach (XmlNode node in nodes)
                {
                    string Id = null;
                    
                    if (node.Name == "entry")
                    {
                        XmlNodeList nodeList = node.ChildNodes;
                        string uri = null;
                        string ratingAvg = null;
                        int count = 0;
                        int e = 0;
                        MediaVideoData data = new MediaVideoData();

                        Id = node["id"].InnerXml;
                        count = Id.IndexOf("videos/") + 7;
                        
                        data.LinkUrl = "http://youtube.com/?v=" + node["id"].InnerXml.Substring(count, Id.Length - count);
                        data.ThumbnailUrl = "http://i.ytimg.com/vi/" + node["id"].InnerXml.Substring(count, Id.Length - count) + "/0.jpg";
                        Id = null;
                        count = 0;
                        foreach (XmlNode subNode in nodeList)
                        {
                            if (subNode.Name == "media:group")
                            {
                                data.Title = subNode["media:title"].InnerXml;
                                Id = data.LinkUrl;

                                data.EmbedUrl = GetEmbedUrlFromLink(Id);
                            }
                        }

                        // Adding 11 skips "viewCount=" and its opening quote; the count text ends
                        // two characters before the last "xmlns:" in the entry's XML, and " views"
                        // is appended.
                        count = node.InnerXml.IndexOf("viewCount=") + 11;
                        e = node.InnerXml.LastIndexOf("xmlns:") - 2;
                        data.Count = node.InnerXml.Substring(count, e - count) + " views";

                        data.Rating = 0;
                        if (node.InnerXml.Contains("average="))
                        {
                            count = 0;
                            // Adding 9 skips "average=" and its quote; for average="4.25",
                            // ratingAvg is "4" so Rating is 4, and strRating keeps "4.2".
                            count = node.InnerXml.IndexOf("average=") + 9;
                            ratingAvg = node.InnerXml.Substring(count, 1);
                            strRating = node.InnerXml.Substring(count, 3);
                            
                            data.Rating = int.Parse(ratingAvg);
                        }
                        VideoDataList.Add(data);
                    }
                    // Checked after every child node, so parsing stops once five entries have been
                    // added.
                    if (VideoDataList.Count == 5)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            if(VideoDataList != null && VideoDataList.Count > 0)
            {
                View.ui_grdVideoNotFound.Visibility = System.Windows.Visibility.Hidden;
                View.ui_lbxVedioList.Items.Refresh();
                _isLoadedVideo = true;
                return;
            }

            View.ui_tbkVideoNotFound.Text = Res.MSG_NoVideoInfo;
            View.ui_grdVideoNotFound.Visibility = System.Windows.Visibility.Visible;
            _isLoadedVideo = true;
        }

        /// <summary>
        /// Embed Url 얻기
        /// embed를 위해 link를 embed widget에 
        /// 서 사용할 수 있도록 Url을 변환함
        /// 마지막 = 뒤의 id 앞에 /v/를 붙임
        /// </summary>
        private static string GetEmbedUrlFromLink(string link)
        {
            try
            {
                string embed_link = "http://www.";
                string sub_link = link.Substring(link.IndexOf("you"));

                embed_link += sub_link.Substring(0, sub_link.LastIndexOf("/"));
                embed_link += "/v/";
                embed_link += sub_link.Substring(sub_link.LastIndexOf("=") + 1);
                embed_link += "&hl=kr";

                return embed_link;
            }

            catch
            {
                // Any failure, such as a link without "you" making IndexOf return -1 and Substring
                // throw, returns the link unchanged.
                return link;
            }
        }

        #endregion
    }
}
