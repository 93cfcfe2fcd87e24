/**
 * @file	plugin/DiscRipping/AlbumInfoDlgVM.cs
 * @brief	Defines the AlbumInfoDlgVM class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using AMG.Lasso;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.Metadata;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DiscRipping
{
    /**
     * @class	AlbumInfoDlgVM
     *
     * @brief	앨범 정보 다이얼로그의 뷰 모델을 정의한다.
     */

    public class AlbumInfoDlgVM : ViewModelBase
    {
        #region member
        /// <summary>
        /// Base address put in front of each album's relative image path to build the artwork
        /// download URI.
        /// </summary>
        private string _ImageUriPrefix;
        private IPlugin _plugin;    // 내가 Root에서 만들어준 Plugin객게체
        #endregion

        #region property
        /// <summary>
        /// Taken from the plugin host's metadata manager in the constructor and used to turn each
        /// raw AMG album into an IAMGAlbumInfo.
        /// </summary>
        private IAMGWrapHelper amgWrapHelper
        {
            get;
            set;
        }

        /// <summary>
        /// Created on the first read of AlbumList, so the getter returns null only after the setter
        /// has been given null.
        /// </summary>
        private ObservableCollection<AlbumInfo> _albumList;
        public ObservableCollection<AlbumInfo> AlbumList
        {
            get
            {
                if (this._albumList == null)
                {
                    this._albumList = new ObservableCollection<AlbumInfo>();
                }
                return this._albumList;
            }
            set
            {
                _albumList = value;
                OnPropertyChanged("AlbumList");
            }
        }

        public AlbumInfo SelectedAlbum { get; set; }

        /// <summary>
        /// Formats the localized message with the current album count. It is not refreshed on its
        /// own when AlbumList changes, so the constructor raises its change notice after filling
        /// the list.
        /// </summary>
        public String SearchedAlbumMessage
        {
            get { return String.Format(Res.MSG_SearchedAlbum, AlbumList.Count); }
        }

        #endregion

        #region contructor
        /// <summary>
        /// Builds one AlbumInfo per response on the plugin's dispatcher thread, so the
        /// ObservableCollection is filled on the thread that owns the bindings. Invoke waits for
        /// that work to finish, so the list is complete when the constructor returns.
        /// </summary>
        public AlbumInfoDlgVM(IPlugin plugin, IList<AlbumResponse> albumResponses, string ImageUriPrefix)
        {
            this._ImageUriPrefix = ImageUriPrefix;
            this._plugin = plugin;
            this.amgWrapHelper = this._plugin.PluginHost.MetadataManager.AMGWrapHelper;

            this._plugin.Dispatcher.Invoke(new Action(() =>
            {
                AlbumInfo albumInfo;
                
                foreach (AlbumResponse albumResponse in albumResponses)
                {
                    albumInfo = new AlbumInfo(this.amgWrapHelper.ConvertToAlbumInfo(albumResponse.Album, false));
                    albumInfo.AMGAlbum = albumResponse.Album;   // 앨범 이미지 URI를 구하려면 사용해야 함 따라서 백업
                    AlbumList.Add(albumInfo);
                }

                OnPropertyChanged("SearchedAlbumMessage");
                // The first result becomes the default selection. No PropertyChanged is raised for
                // SelectedAlbum, so a bound view sees it only when it next reads the property.
                SelectedAlbum = AlbumList[0];
            }));

        }
        #endregion

        #region 앨범 이미지를 다운로드 하는 쓰레드
        /// <summary>
        /// Each call starts its own background STA thread and passes the AlbumInfo as the thread
        /// argument. That thread only queues the download, and as a background thread it does not
        /// keep the process alive.
        /// </summary>
        public void DownloadThumbnailImage(object obj)
        {
            Thread t = new Thread(new ParameterizedThreadStart(DownloadArtworkImageRequest));
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start(obj);
        }

        /// <summary>
        /// Returns without doing anything when the argument is not an AlbumInfo or has no image
        /// path. Otherwise the async download carries the same object as user state, so the
        /// completion handler knows which album to update.
        /// </summary>
        private void DownloadArtworkImageRequest(object obj)
        {
            AlbumInfo albumInfo = obj as AlbumInfo;
            if (albumInfo != null)
            {
                if (string.IsNullOrEmpty(albumInfo.ImageURI))
                {
                    return;
                }

                //Thumbnail 이미지를 Download 한다.
                try
                {
                    WebClient webClient = new WebClient();
                    webClient.Headers.Add("user-agent", "QUAVILOR_KIES");
                    webClient.DownloadDataCompleted += DownloadArtworkImageCompleted;

                    if (albumInfo != null)
                    {
                        // The prefix and the relative path are joined as plain text. If the result
                        // is malformed, the Uri constructor throws and the catch below logs it.
                        string imageUri = _ImageUriPrefix + albumInfo.ImageURI.ToString();
                        webClient.DownloadDataAsync(new Uri(imageUri), obj);
                        
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("{0}-[CTM] DownloadArtworkImage Error : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ffffff"), ex.ToString()));
                }
 
            }
        }

        /// <summary>
        /// Cancelled or failed downloads are ignored and leave AlbumArt unchanged. In every case
        /// the finally block detaches this handler from the WebClient that raised it.
        /// </summary>
        private void DownloadArtworkImageCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e != null && e.Cancelled == false && e.Error == null)
                {
                    // AlbumArt is set on the dispatcher thread because the completion callback may
                    // arrive on another thread.
                    _plugin.Dispatcher.Invoke(new Action(() =>
                    {
                        AlbumInfo albumInfo = e.UserState as AlbumInfo;
                        if (albumInfo != null)
                        {
                            albumInfo.AlbumArt = e.Result;
                        }
                    }));

                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("{0}-[CTM] DownloadArtworkImageCompleted Error : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ffffff"), ex.ToString()));
            }
            finally
            {
                ((WebClient) sender).DownloadDataCompleted -= DownloadArtworkImageCompleted;
            }
            
        }
        #endregion

        #region ConfirmCommand

        /// <summary>
        /// Created once, on first access. Its can-execute check always returns true, so the command
        /// never disables the button.
        /// </summary>
        private RelayCommand _ConfirmCommand = null;

        public ICommand ConfirmCommand
        {
            get
            {
                if (this._ConfirmCommand == null)
                {
                    this._ConfirmCommand = new RelayCommand(new Action<object>(ConfirmCommand_Execute), (object canexecute) =>
                    {
                        return true;
                    });
                }

                return this._ConfirmCommand;
            }
        }

        /// <summary>
        /// The command parameter is expected to be the dialog itself. With no album selected, a
        /// notice is shown and the dialog stays open. Otherwise DialogResult is set to true before
        /// Close, so the host reads the result as confirmed.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            if (SelectedAlbum == null)
            {
                KiesMessageBox.Show(Res.MSG_SelectApplyAlbum, Res.MNU_Notify);
                return;
            }
            
            AlbumInfoDlg eventsender = sender as AlbumInfoDlg;
            if (eventsender != null)
            {
                eventsender.DialogResult = true;
                eventsender.Close();
            }
        }

        #endregion

        #region CanceCommand

        private RelayCommand _CancelCommand = null;

        public ICommand CancelCommand
        {
            get
            {
                if (this._CancelCommand == null)
                {
                    this._CancelCommand = new RelayCommand(new Action<object>(CancelCommand_Execute), (object canexecute) =>
                    {
                        return true;
                    });
                }

                return this._CancelCommand;
            }
        }

        /// <summary>
        /// Closes without touching DialogResult, so the dialog keeps its earlier value, which is
        /// false unless something set it.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            AlbumInfoDlg eventsender = sender as AlbumInfoDlg;
            if (eventsender != null)
            {
                eventsender.Close();
            }
        }

        #endregion
    }

    /// <summary>
    /// Wraps one search result for display. The text properties read through the converted
    /// AMGAlbumInfo, AMGAlbum keeps the raw album, and AlbumArt holds the downloaded image bytes.
    /// </summary>
    public class AlbumInfo
    {
        public Album AMGAlbum { get; set; }
        public IAMGAlbumInfo AMGAlbumInfo { get; set; }
        /// <summary>
        /// Each of these getters reads through AMGAlbumInfo, so that must be non-null before any of
        /// them is used.
        /// </summary>
        public String ImageURI
        {
            get
            {
                return AMGAlbumInfo.ImageUri;
            }
        }
        public byte[] AlbumArt { get; set; }
        public String Artist
        {
            get
            {
                return ((IEntity)AMGAlbumInfo.Artist).Name;
            }
        }
        public String AlbumTitle
        {
            get
            {
                return AMGAlbumInfo.Title;
            }
        }
        /// <summary>
        /// Returns an empty string when there is no date. A date that parses is rewritten, for
        /// example "1999/03/05" becomes "1999-03-05", and one that fails to parse is returned as
        /// stored.
        /// </summary>
        public String Year
        {
            get
            {
                String year = string.Empty;

                if (AMGAlbumInfo.Date == null)
                {
                    return year;
                }
                
                try
                {
                    year = Convert.ToDateTime(AMGAlbumInfo.Date).ToString("yyyy-MM-dd");
                }
                catch
                {
                    year = AMGAlbumInfo.Date;
                }

                return year;
            }
        }

        public AlbumInfo(IAMGAlbumInfo album)
        {
            AMGAlbumInfo = album;
        }
    }
}
