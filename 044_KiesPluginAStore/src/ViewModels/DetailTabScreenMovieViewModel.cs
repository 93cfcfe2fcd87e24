/*
 * Shows YouTube preview videos on a product detail tab. When the screen-movie model arrives,
 * OnModelLoaded takes up to four video keys from the Movie1–Movie4 URLs, and GetScreenMovie starts
 * one XmlDataProvider request per key. Each provider's DataChanged event reaches
 * CallbackYoutubeItem, which parses the feed, adds its first entry to _receivedList and counts
 * down _receivedCount, a counter that starts at the model's Count(). When the count reaches zero,
 * the collected list becomes YoutubeItems and the visibility and loading flag are set. The play
 * command opens a popup player for the key it is given.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views.Controls.Youtube;
using Kies.UI.Dialogs;
using Kies.MVVM;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using Kies.Plugin.AStore.Views;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabScreenMovieViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Number of video responses still expected. It is set from the model's Count() and lowered
        /// once per provider callback; zero means all responses have arrived.
        /// </summary>
        private int _receivedCount = 0;
        private ScreenMovie _screenMovie = null;
        private IEnumerable _youtubeItems;

        /// <summary>
        /// Video keys taken from Movie1 to Movie4 in that order; empty keys are skipped.
        /// </summary>
        private List<String> _videoKeyList = new List<string>();
        /// <summary>
        /// The first parsed item from each response that parsed, in arrival order rather than key
        /// order.
        /// </summary>
        private List<IEnumerable> _receivedList = new List<IEnumerable>();
        private XmlDataProvider _youtubeProvider = new XmlDataProvider();

        private Visibility _youtubeVisibility = Visibility.Collapsed;

        private RelayCommand onPlayCommand;
        public ICommand OnPlayCommand
        {
            get
            {
                if (this.onPlayCommand == null)
                {
                    this.onPlayCommand = new RelayCommand(param => OnScreenVideoPlay(param));
                }
                return this.onPlayCommand;
            }
        }

        public Visibility YoutubeVisibility
        {
            get
            {
                return this._youtubeVisibility;
            }
            set
            {
                this._youtubeVisibility = value;
                this.OnPropertyChanged("YoutubeVisibility");
            }
        }

        public IEnumerable YoutubeItems
        {
            get
            {
                return _youtubeItems;
            }
            set
            {
                _youtubeItems = value;
                this.OnPropertyChanged("YoutubeItems");
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.screenMovie && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ScreenMovie)
                {
                    _screenMovie = e.Model as ScreenMovie;
                    // Must be set before GetScreenMovie starts any request, because each callback
                    // lowers this count.
                    _receivedCount = _screenMovie.Count();
                    SetYoutubeVideoKey();
                    GetScreenMovie();
                }

                // Base handling runs for every matching response, even when no ScreenMovie model
                // came with it.
                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
			IsLoading = true;
            YoutubeItems = null;
            // Callbacks only ever add to this list, so clearing it here keeps the results of a
            // previous load out of the new one.
            _receivedList.Clear();         
            
            base.LoadModel();
        }
        public override void Activate()
        {
            if (_isActivatedOnce)
            {
                if (IsLoading)
                {
                    this.LoadModel();
                }
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }
        protected override void OnDispose()
        {
            YoutubeItems = null;
        }
        public DetailTabScreenMovieViewModel(AStoreManagedArgs args)
        {
            AStoreDetailSubRequestArgs _args = args as AStoreDetailSubRequestArgs;
            if (_args != null)
            {
                YoutubeItems = null;
                _receivedList.Clear();
                _currentArgument = _args;
            }
        }

        private void CallbackYoutubeItem(object sender, EventArgs e)
        {
            XmlDataProvider prov = sender as XmlDataProvider;
            // Unsubscribes so the handler runs once per provider. The count is lowered even when
            // the document is null and no item is added.
            prov.DataChanged -= new EventHandler(CallbackYoutubeItem);
            _receivedCount--;

            if (prov.Document != null)
            {
                XDocument xDoc = null;

                try
                {
                    // The provider's XmlDocument is parsed again into an XDocument for
                    // LoadVideoData. A parse failure is logged, and this response adds nothing.
                    xDoc = XDocument.Parse(prov.Document.InnerXml);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[DetailTabScreenMovieViewModel] An exception has occurred while parse Youtube data!", ex);
                    return;
                }

                // The key is the last path segment of the request URI; for example, a path ending
                // in "/videos/abc123" gives "abc123".
                string videoKey = prov.Source.AbsolutePath.Substring(prov.Source.AbsolutePath.LastIndexOf('/')+1);

                List<IEnumerable> result = YoutubeProvider.LoadVideoData(xDoc, videoKey);
                // Only the first list returned by LoadVideoData is kept.
                _receivedList.Add(result[0]);            
            }

            //all data is received
            if (_receivedCount == 0)
            {
                // The list of per-video results is itself the bound sequence, with one entry for
                // each response that parsed.
                this.YoutubeItems = (IEnumerable)_receivedList;
                SetSelfVisibility(_receivedList.Count);
                IsLoading = false;
            }
        }

        private void OnScreenVideoPlay(Object param)
        {
            string _result = param as string;
            // A null or empty key does nothing.
            if (string.IsNullOrEmpty(_result)) return;
            YoutubeShowPlayer youtubePlayer = new YoutubeShowPlayer(_result);
            // Shows the player in a popup owned by the application's main window, with an empty
            // title.
            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, youtubePlayer, "", true);
        }

        private void SetYoutubeVideoKey()
        {
            // Cleared first so that a second model load does not keep the previous product's keys.
            _videoKeyList.Clear();

            // GetVideoKey returns an empty string for a URL with no v parameter, so such movies
            // are skipped as well.
            if (!(string.IsNullOrEmpty(_screenMovie.Movie1)) && !(string.IsNullOrEmpty(GetVideoKey(_screenMovie.Movie1))))
            {
                _videoKeyList.Add(GetVideoKey(_screenMovie.Movie1));
            }

            if (!(string.IsNullOrEmpty(_screenMovie.Movie2)) && !(string.IsNullOrEmpty(GetVideoKey(_screenMovie.Movie2))))
            {
                _videoKeyList.Add(GetVideoKey(_screenMovie.Movie2));
            }
            if (!(string.IsNullOrEmpty(_screenMovie.Movie3)) && !(string.IsNullOrEmpty(GetVideoKey(_screenMovie.Movie3))))
            {
                _videoKeyList.Add(GetVideoKey(_screenMovie.Movie3));
            }
            if (!(string.IsNullOrEmpty(_screenMovie.Movie4)) && !(string.IsNullOrEmpty(GetVideoKey(_screenMovie.Movie4))))
            {
                _videoKeyList.Add(GetVideoKey(_screenMovie.Movie4));
            }
        }

        private void GetScreenMovie()
        {
            // With no keys, the tab is collapsed and no provider is created.
            if(_videoKeyList.Count == 0)
            {
                SetSelfVisibility(0);
                return;
            }

            foreach (var key in _videoKeyList)
            {
                IsLoading = true;
                // A new provider for each key, so the callback can read each response's key from
                // its own Source.
                XmlDataProvider provider = new XmlDataProvider();
                provider.DataChanged += new EventHandler(CallbackYoutubeItem);
                // The handler is attached before Source is set, so the data-changed event for this
                // request is handled.
                provider.Source = new Uri(string.Format("http://gdata.youtube.com/feeds/api/videos/{0}", key));
            }
        }

        private void SetSelfVisibility(int listCount)
        {
            // The section is visible only when the store settings enable the YouTube service and
            // at least one video was received.
            if (CommonResource.StoreCommon.IsServiceYouTube && listCount > 0)
                this.YoutubeVisibility = System.Windows.Visibility.Visible;
            else
                this.YoutubeVisibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Returns the text after the last "?v=" (or the last "&amp;v=" when there is no "?v="), up
        /// to the next "&amp;". Null input or empty input gives null; input with neither gives an
        /// empty result. E.g. "x?v=ab&amp;t=1": start 1, end 6, length 6 - 4 = 2, result "ab".
        /// </summary>
        private string GetVideoKey(string keyUrl)
        {
                int startIndex;
                int endIndex;
                int length = 0;
                string result = string.Empty;

                if (string.IsNullOrEmpty(keyUrl)) return null;

                startIndex = keyUrl.Trim().LastIndexOf("?v=");
                if (startIndex == -1)
                    startIndex = keyUrl.Trim().LastIndexOf("&v=");

                if (startIndex != -1)
                {
                    endIndex = keyUrl.Trim().IndexOf("&", startIndex + 3);
                    if (endIndex != -1)
                    {
                        length = (endIndex) - (startIndex + 3);
                        result = keyUrl.Substring(startIndex + 3, length);
                    }
                    else
                    {
                        result = keyUrl.Substring(startIndex + 3);
                    }
                }
                return result;

        }
    }
}
