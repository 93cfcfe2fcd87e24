/*
 * Loads and resolves the screen movies for one product's detail tab. The constructor prepares
 * request args for the product and turns loading on. CallbackScreenMovie reads up to four movie
 * entries from the screenMovie response, turns each into a video key and records in _receivedCount
 * how many YouTube feed requests it starts. Each XmlDataProvider reports back through
 * provider_DataChanged, which counts down, parses the feed and appends one item to _receivedList.
 * When the count reaches zero, it publishes YoutubeItems, sets visibility and ends loading. The
 * count must be set before any provider starts, because the handlers depend on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views.Controls.Youtube;
using Kies.UI.Dialogs;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class DetailTabScreenMovieViewModel
    {
        /// <summary>
        /// Holds the video keys from the last response. It is null until a response with resultCode
        /// "0" is parsed.
        /// </summary>
        IList<string> _screenMovies = null;
        private AStoreDetailTabRequestArgs _args = null;

        private ScreenShotImgList _listScreenShotImg;

        public IList<string> ScreenMovies
        {
            get { return _screenMovies; }
            set
            {
                _screenMovies = value;
                OnPropertyChanged("ScreenMovies");
            }
        }

        public ScreenShotImgList ListScreenShotImg
        {
            get
            {
                if (_listScreenShotImg == null)
                {
                    _listScreenShotImg = new ScreenShotImgList();
                }
                return _listScreenShotImg;
            }
            set
            {
                _listScreenShotImg = value;
                OnPropertyChanged("ListScreenShotImg");
            }
        }

        public DetailTabScreenMovieViewModel(string productID)
        {
            // The args hold the product ID, two empty strings and "1".
            this._args = new AStoreDetailTabRequestArgs(productID, String.Empty, String.Empty, "1");
            // Loading stays on until CallbackScreenMovie finds no movies or the last YouTube feed
            // has come back.
            IsLoading = true;
        }

        ~DetailTabScreenMovieViewModel()
        {

        }

        #region Call back

        /// <summary>
        /// Resets the keys and the pending count on every response. Only resultCode "0" fills the
        /// list. Any other code is logged and leaves _screenMovies null, which leads to the empty
        /// path below.
        /// </summary>
        private void CallbackScreenMovie(int requestID, XDocument xDoc)
        {
            _screenMovies = null;
            _receivedCount = 0;
            string resultCode = string.Empty;
            string resultDesc = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        {
                            _screenMovies = new List<string>();

                            // movie1
                            string screenMovie = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie1");
                            if (!string.IsNullOrEmpty(screenMovie))
                            {
                                // movie1 is read again straight from the element. The
                                // XElement-to-string cast yields null for a missing element, and
                                // ?? turns that into an empty string.
                                screenMovie = (string)xDoc.Root.Element("movie1") ?? string.Empty;
                                // Each non-empty movie adds one key and one pending request. For
                                // example, if only movie1 and movie3 are set, there are two keys
                                // and _receivedCount is 2.
                                _screenMovies.Add(GetVideoKey(screenMovie));
                                _receivedCount++;
                            }

                            // movie2
                            screenMovie = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie2");
                            if (!string.IsNullOrEmpty(screenMovie))
                            {
                                _screenMovies.Add(GetVideoKey(screenMovie));
                                _receivedCount++;
                            }

                            // movie3
                            screenMovie = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie3");
                            if (!string.IsNullOrEmpty(screenMovie))
                            {
                                _screenMovies.Add(GetVideoKey(screenMovie));
                                _receivedCount++;
                            }

                            // movie4
                            screenMovie = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie4");
                            if (!string.IsNullOrEmpty(screenMovie))
                            {
                                _screenMovies.Add(GetVideoKey(screenMovie));
                                _receivedCount++;
                            }
                        }
                        break;
                    default:
                        AStoreLogger.Error(
                            String.Format("[DetailTabScreenMovieViewModel] An unhandled resultCode for screenMovie.as - resultCode : {0}",
                            resultCode));
                        break;
                }

                // With no keys, no provider will call back, so visibility is set to 0 and loading
                // is ended here.
                if (_screenMovies == null || _screenMovies.Count == 0)
                {
                    SetSelfVisibility(0);
                    IsLoading = false;
                }
                else
                {
                    foreach (string movieKey in _screenMovies)
                    {
                        // One provider is made per key. The handler is attached before Source is
                        // set, so the provider's DataChanged notice reaches provider_DataChanged.
                        XmlDataProvider provider = new XmlDataProvider();
                        provider.DataChanged += new EventHandler(provider_DataChanged);
                        // The video key is the last path segment of this URL. provider_DataChanged
                        // reads it back from there.
                        provider.Source = new Uri(string.Format("http://gdata.youtube.com/feeds/api/videos/{0}", movieKey));
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[DetailTabScreenMovieViewModel] An exception has occurred while parse response of screenMovie.as!", e);
            }
        }

        /// <summary>
        /// The count is decremented before anything else, so a provider with no document still
        /// counts toward completion.
        /// </summary>
        void provider_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider provider = sender as XmlDataProvider;

            _receivedCount--;

            if (provider.Document != null)
            {
                XDocument xDoc = null;
                try
                {
                    xDoc = XDocument.Parse(provider.Document.InnerXml);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[DetailTabScreenMovieViewModel] An exception has occurred while parse Youtube data!", ex);
                    return;
                }

                // Takes the text after the last '/' of the path. For example,
                // "/feeds/api/videos/abc" gives "abc".
                string key = provider.Source.AbsolutePath.Substring(provider.Source.AbsolutePath.LastIndexOf('/') + 1);
                List<IEnumerable> loadedData = YoutubeProvider.LoadVideoData(xDoc, key);
                // Only the first entry returned by LoadVideoData is kept for each video.
                _receivedList.Add(loadedData[0]);
            }

            // When the last pending provider reports, the gathered items are published. The number
            // of items found decides visibility.
            if (_receivedCount == 0)
            {
                YoutubeItems = _receivedList;
                SetSelfVisibility(_receivedList.Count);                    
                IsLoading = false;
            }
        }

#endregion Call back
#region Private utility method

        #endregion Private utility method
    }
}
