/*
 * Loads a product's video entries and shows them as YouTube items. LoadModel sends a
 * ProductScreenMovie job; its callback reads up to four movie URLs, turns each into a video key
 * and starts one XmlDataProvider fetch per key. Each fetch's DataChanged handler lowers a shared
 * outstanding count and collects the first parsed list. When the count reaches zero, the collected
 * items are published, section visibility is set and loading ends. OnPlayCommand opens a player
 * popup for a given key.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Xml.Linq;
using System.Windows.Data;
using Kies.Plugin.AStore.Controllers;
using System.Xml.XPath;
using Kies.Plugin.AStore.Views.Controls.Youtube;
using System.Windows;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.MVVM;
using Kies.UI.Dialogs;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class DetailTabScreenMovieViewModel : PageItemViewModelBase
	{
        #region Properties
        private IList<string> _screenMovies;
        private IEnumerable _youtubeItems;
		/// <summary>
		/// Holds the product ID plus two empty strings and "1", built once in the constructor and
		/// reused by LoadModel.
		/// </summary>
		private AStoreDetailTabRequestArgs _args;
        private Visibility _youtubeVisibility = Visibility.Collapsed;
        private ScreenShotImgList _listScreenShotImg;
        private RelayCommand onPlayCommand;

		/// <summary>
		/// Collects one item list per finished fetch, in completion order rather than movie order.
		/// </summary>
		private List<IEnumerable> _receivedList = new List<IEnumerable>();
		/// <summary>
		/// Number of video fetches still outstanding: raised once per movie key found and lowered
		/// once per DataChanged event.
		/// </summary>
		int _receivedCount = 0;

        public IEnumerable YoutubeItems
        {
            get { return _youtubeItems; }
            set { _youtubeItems = value; OnPropertyChanged("YoutubeItems"); }
        }

        public IList<string> ScreenMovies
        {
            get { return _screenMovies; }
            set { _screenMovies = value; OnPropertyChanged("ScreenMovies"); }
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


        public Visibility YoutubeVisibility
        {
            get { return _youtubeVisibility; }
            set { _youtubeVisibility = value; OnPropertyChanged("YoutubeVisibility"); }
        }
		#endregion

		#region Construct/Destruct
        public DetailTabScreenMovieViewModel(string productID)
        {
			_args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");


            // Loading stays on from construction until the callback finds no movies or the last
            // video fetch completes.
            this.IsLoading = true;
        }
		~DetailTabScreenMovieViewModel()
		{
		}
		#endregion
        #region override & callback
        public override void LoadModel()
        {
            Manager.DoManagerJob(AStoreManagerJob.ProductScreenMovie, this, _args, CallbackScreenMovie);
        }

        private void CallbackScreenMovie(int requestID, XDocument xDoc)
        {
            // Both are reset before parsing, so a non-"0" result code leaves _screenMovies null
            // and takes the hide branch below.
            this._screenMovies = null;   // init
            _receivedCount = 0;
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        _screenMovies = new List<string>();

                        string movieUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie1");
                        if (!string.IsNullOrEmpty(movieUrl))
                        {
                            // Re-reads movie1 straight from the element, falling back to an empty
                            // string, before the key is extracted.
                            movieUrl = (string) xDoc.Root.Element("movie1") ?? string.Empty;
                            _screenMovies.Add(GetVideoKey(movieUrl));
                            _receivedCount++;
                        }

						movieUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie2");
						if (!string.IsNullOrEmpty(movieUrl))
						{
							_screenMovies.Add(GetVideoKey(movieUrl));
							_receivedCount++;
						}

						movieUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie3");
						if (!string.IsNullOrEmpty(movieUrl))
						{
							_screenMovies.Add(GetVideoKey(movieUrl));
							_receivedCount++;
						}

						movieUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "movie4");
						if (!string.IsNullOrEmpty(movieUrl))
						{
							_screenMovies.Add(GetVideoKey(movieUrl));
							_receivedCount++;
						}
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabScreenMovieViewModel] An unhandled resultCode for screenMovie.as - resultCode : {0}", resultCode));
                        break;
                }

				// No movies means no fetches will start, so visibility is set from a count of zero
				// and loading ends here.
				if (_screenMovies == null || _screenMovies.Count == 0)
				{
					SetSelfVisibility(0);
					this.IsLoading = false;
				}
				else
				{
					foreach (string screenMovie in _screenMovies)
					{
						//Youtube
						XmlDataProvider provider = new XmlDataProvider();
						provider.DataChanged += new EventHandler(provider_DataChanged);
						// Setting Source starts the fetch; the key becomes the last path segment,
						// which the handler reads back as the service ID.
						provider.Source = new Uri(string.Format("http://gdata.youtube.com/feeds/api/videos/{0}", screenMovie));
					}
				}
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[DetailTabScreenMovieViewModel] An exception has occurred while parse response of screenMovie.as!", e);
            }
        }

		void provider_DataChanged(object sender, EventArgs e)
		{
			XmlDataProvider provider = sender as XmlDataProvider;
			// The count drops before the document is checked, so a fetch that returns a null
			// Document still counts toward completion.
			_receivedCount--;

			if (provider.Document != null)
			{
				XDocument xDoc = null;
				try
				{
					xDoc = XDocument.Parse(provider.Document.InnerXml);
				}
				catch (Exception exception)
				{
					AStoreLogger.Error("[DetailTabScreenMovieViewModel] An exception has occurred while parse Youtube data!", exception);
					return;
				}

				// Takes the last path segment, so ".../videos/abc12" gives "abc12".
				string serviceId = provider.Source.AbsolutePath.Substring(provider.Source.AbsolutePath.LastIndexOf('/') + 1);


				List<IEnumerable> list = YoutubeProvider.LoadVideoData(xDoc, serviceId);

				// Only the first list returned for each video is kept.
				_receivedList.Add(list[0]);
			}

			// Only the final fetch publishes, so YoutubeItems is assigned once with every
			// collected list.
			if (_receivedCount == 0)
			{
				YoutubeItems = _receivedList;
				SetSelfVisibility(_receivedList.Count);
				this.IsLoading = false;
			}
		}

        private void SetSelfVisibility(int listCount)
        {
			// The section is shown only when the YouTube service flag is on and at least one item
			// exists; otherwise it stays collapsed.
			if (StoreCommon.IsServiceYouTube && (listCount > 0))
            {
				YoutubeVisibility = Visibility.Visible;
            }
            else
            {
                YoutubeVisibility = Visibility.Collapsed;
            }
        }
        #endregion

        /// <summary>
        /// Takes the text after the last "?v=" (or the last "&amp;v=" when there is no "?v=") up to
        /// the next "&amp;". For example,
        /// ".../watch?v=abc12&amp;t=5" gives "abc12", and a URL with no "&amp;" gives everything
        /// after "?v=". Blank or whitespace-only input gives null.
        /// </summary>
        private string GetVideoKey(string keyUrl)
        {
            if (string.IsNullOrEmpty(keyUrl.Trim()))
                return null;

            int pos = keyUrl.LastIndexOf("?v=");
            if (pos == -1)
                pos = keyUrl.LastIndexOf("&v=");
            // The search starts at pos + 3 to skip the three-character marker. With neither marker
            // found, pos stays -1 and extraction starts at index 2.
            int lastPos = keyUrl.IndexOf("&", pos + 3);
            int count = 0;
            string texKey = string.Empty;

            if (lastPos != -1)
            {
                count = lastPos - (pos + 3);
                texKey = keyUrl.Substring(pos + 3, count);
            }
            else
            {
                texKey = keyUrl.Substring(pos + 3);
            }

            return texKey;
        }

        private void OnScreenVideoPlay(object param)
        {
            string key = param as string;
            // A null or empty key opens nothing.
            if (string.IsNullOrEmpty(key))
                return;

            YoutubeShowPlayer sp = new YoutubeShowPlayer(key);
            KiesPopupFrame.Show(Application.Current.MainWindow, sp, "", true);
        }


        public ICommand OnPlayCommand
        {
            get
            {
                if (onPlayCommand == null)
                {
                    onPlayCommand = new RelayCommand((param) => OnScreenVideoPlay(param));
                }

                return onPlayCommand;
            }
        }
    }
}
