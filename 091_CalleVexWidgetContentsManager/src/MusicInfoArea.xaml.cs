/*
 * Shows album, artist and media information for one music file in a tabbed WPF panel, taking data
 * first from a database row and then from a background loader. The row constructor starts
 * InitThread, which reads the row and any stored rich info into _currentMusicInfo, paints both
 * info areas and selects a tab; ui_tblMusicInfo_SelectionChanged then calls _loadAMG_ThreadStart
 * for that tab's base step. Each step runs LoadAMGThread on a new thread with _currentMusicInfo as
 * its buffer, and _loadAMG_ThreadCompleteEvent marshals the result to the dispatcher, adopts the
 * buffer and shows it. The base steps also save the result and open the first sub-view that has
 * data. Sub-views are filled lazily and kept once their marker field is set, ChangeView picks the
 * visible one, and Unloaded clears controls and detaches the loader.
 */
using System;
using BackGroundErrorCode = CalleVex.Widget.ContentsManager.AMGLoadError;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Data;

using CalleVex.UI;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.Common.Resources;


namespace CalleVex.Widget.ContentsManager
{
    public partial class MusicInfoArea : UserControl
    {
        /// <summary>
        /// Plain wrapper over _musicFilePath; InitThread and the empty-path check in the path
        /// constructor write the field directly, and setting this property starts no load by
        /// itself.
        /// </summary>
        public string MusicFilePath
        {
            get { return _musicFilePath; }
            set { _musicFilePath = value; }
        }

        /// <summary>
        /// Set from the constructor argument; when false, ShowAlbumInfo and ShowArtistInfo leave
        /// the album and artist images untouched, whether artwork bytes or a URI are present.
        /// </summary>
        public bool IsUseAMGArtwork { get; set; }

        /// <summary>
        /// Raised on the UI thread when a load step ends with an error code other than Success, but
        /// only while IsRichInfoDBLoad is false, so a file whose rich info came from the database
        /// fails quietly.
        /// </summary>
        public event LoadAMGDataFailEventHandler _loadFailEvent;
        /// <summary>
        /// Raised by the close button handler when something has subscribed; the control does not
        /// close itself.
        /// </summary>
        public event CloseEventHandler _closeEvent;

        /// <summary>
        /// Empty means no file: the path constructor then starts no load, and InitThread resets it
        /// to empty when the file on disk is missing.
        /// </summary>
        private string _musicFilePath = "";

        /// <summary>
        /// Set only when a MusicBase result arrives with Success, so a failed load leaves it false
        /// and selecting the album tab again starts MusicBase once more.
        /// </summary>
        private bool _isAlbumTabLoaded = false;
        /// <summary>
        /// Same rule for the artist tab and the ArtistBase step; it turns true only after the
        /// artist views have been painted.
        /// </summary>
        private bool _isArtistTabLoaded = false;

        /// <summary>
        /// Shared state for all steps: InitThread fills it on its own thread, _loadAMG_ThreadStart
        /// passes it as the loader's buffer, and each successful step replaces it with the returned
        /// buffer. While it is null, tab selection is undone and no load starts.
        /// </summary>
        private MusicInfo _currentMusicInfo = null;

        /// <summary>
        /// One loader reused for every step; its ThreadParam is overwritten on each start. Unloaded
        /// sets it to null, after which _loadAMG_ThreadStart fails inside its catch and starts
        /// nothing.
        /// </summary>
        private LoadAMGThread _loadAMG = new LoadAMGThread();

        #region Album Tab Component
        /// <summary>
        /// These fields double as "already filled" markers: each stays null until its list or text
        /// is first assigned, and the matching Show or Load method starts a loader step or fills
        /// the control only while it is null.
        /// </summary>
        private MusicInfoAreaAlbumList _albumListView = null;
        private MusicInfoAreaAlbumTracks _albumTracks = null;
        private MusicInfoAreaTextDescription _albumReview = null;
        #endregion

        #region Artist Tab Component
        /// <summary>
        /// Artist-tab markers follow the same rule; ShowArtistAlbum, ShowArtistInfluence and
        /// ShowArtistFollower request their step only while the field is null, and
        /// ShowArtistBiography fills its text only once.
        /// </summary>
        private MusicInfoAreaAlbumList _artistAlbumView = null;
        private MusicInfoArtistList _artistInfluenceView = null;
        private MusicInfoArtistList _artistFollowerView = null;
        private MusicInfoAreaTextDescription _artistBiographyView = null;
        #endregion

        /// <summary>
        /// Most recently started loader thread; StopLoad and Unloaded abort only this one, because
        /// each new step replaces the reference.
        /// </summary>
        private Thread _threadHandleAMG = null;

        /// <summary>
        /// False only after ParsingRichInfoFromDB found no stored rich info. It starts true, so
        /// with the path constructor, which never parses a row, load failures never raise
        /// _loadFailEvent.
        /// </summary>
        private bool IsRichInfoDBLoad = true;

        /// <summary>
        /// Builds the controls only; with _currentMusicInfo left null, every tab selection is reset
        /// and no load starts.
        /// </summary>
        public MusicInfoArea()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads straight from a file path without a database row. The media tab stays disabled
        /// until album or artist info with a name is shown, and a null or empty path leaves the
        /// panel blank.
        /// </summary>
        public MusicInfoArea(string filePath)
        {
            InitializeComponent();

            MusicFilePath = filePath;

            ui_tabMediaItem.IsEnabled = false;

            if ((_musicFilePath == null) || (_musicFilePath == ""))
            {
                return;
            }

            // No row data exists here, so the step starts from the empty MusicInfo that
            // _loadAMG_ThreadStart creates.
            _loadAMG_ThreadStart(AMGLoadStep.MusicBase);
        }

        /// <summary>
        /// Main entry point: applies the artwork flag to the four list components, then reads the
        /// row on a background thread so the database lookup in ParsingRichInfoFromDB does not
        /// block the caller.
        /// </summary>
        public MusicInfoArea(DataRowView data, InfoViewType initView, bool isUseArtwork)
        {
            InitializeComponent();

            IsUseAMGArtwork = isUseArtwork;

            ui_cpnAlbumList.IsUseArtwork = isUseArtwork;
            ui_cpnArtistAlbumList.IsUseArtwork = isUseArtwork;
            ui_cpnArtistInfluence.IsUseArtwork = isUseArtwork;
            ui_cpnArtistFollower.IsUseArtwork = isUseArtwork;

            // AsyncDraw.isStop is a static flag that StopLoad sets to true; clearing it here lets
            // image drawing run again for this new panel.
            AsyncDraw.isStop = false;

            _currentMusicInfo = null;

            // ShowAlbumInfo or ShowArtistInfo enables the media tab later, once a name to search
            // with is known.
            ui_tabMediaItem.IsEnabled = false;

            InitThreadParam param = new InitThreadParam();
            param.initView = initView;
            param.rowView = data;
            // Background thread, so an unfinished read never keeps the process alive; the
            // parameter struct is passed boxed as object and unboxed in InitThread.
            Thread tInit = new Thread(InitThread);
            tInit.IsBackground = true;
            tInit.SetApartmentState(ApartmentState.STA);
            tInit.Start(param);

            // Cleanup on unload stops the loader and drops the control references; see
            // MusicInfoArea_Unloaded.
            this.Unloaded += new RoutedEventHandler(MusicInfoArea_Unloaded);
        }

        /// <summary>
        /// Drops references to named controls and stops loading when the control leaves the tree.
        /// Later callbacks see the nulls: ShowAlbumInfo and ShowArtistInfo skip painting once
        /// ui_cpnMusicInfoMedia is null, and the null checks in _loadAMG_ThreadStart and
        /// _loadAMG_ThreadCompleteEvent guard the cleared animation controls.
        /// </summary>
        void MusicInfoArea_Unloaded(object sender, RoutedEventArgs e)
        {
            ui_cpnAlbumList = null;
            ui_cpnAlbumTracks = null;
            if (ui_cpnMusicInfoMedia != null)
            {
                // Closed before its reference is dropped, because after this line nothing here can
                // reach the media component any more.
                ui_cpnMusicInfoMedia.Close();
            }
            ui_cpnMusicInfoMedia = null;
            ui_cpnAlbumReview = null;
            ui_cpnArtistInfluence = null;

            ui_tabMediaItem = null;

            ui_spnAlbum = null;
            ui_imgAlbumMainTempAni = null;
            ui_tbxAlbumMainTempAni = null;

            ui_imgArtistMainTempAni = null;

            // Aborts the last loader thread and removes the completion handler, so a completion
            // raised later by this loader no longer calls into this control.
            if (_threadHandleAMG != null)
            {
                _threadHandleAMG.Abort();
                _threadHandleAMG = null;
            }

            if (_loadAMG != null)
            {
                _loadAMG.ThreadCompleteEvent -= new LoadAMGCompleteEventHandler(_loadAMG_ThreadCompleteEvent);
                _loadAMG = null;
            }
        }

        /// <summary>
        /// Bundle passed as the single object argument of InitThread: the view the caller wants
        /// first and the row to read.
        /// </summary>
        public struct InitThreadParam
        {
            public InfoViewType initView;
            public DataRowView rowView;
        };

        /// <summary>
        /// Runs on the background thread from the row constructor. It resolves the file path from
        /// the row, builds _currentMusicInfo from the file and the database, then paints both info
        /// areas on the UI thread and selects a tab; through ui_tblMusicInfo_SelectionChanged, that
        /// selection starts the first loader step. A null row does nothing.
        /// </summary>
        private void InitThread(object param)
        {
            InitThreadParam p = (InitThreadParam)param;

            if (p.rowView != null)
            {
                // A row deleted or detached from its table is skipped before any column is read,
                // leaving _currentMusicInfo null so tab selection stays reset.
                if (p.rowView.Row.RowState == System.Data.DataRowState.Deleted
                    || p.rowView.Row.RowState == DataRowState.Detached)
                {// 모두보기에서 더블클릭으로 빠르게 처리하다가 에러 발생
                    return;
                }

                // A missing file clears the path and returns before _currentMusicInfo is set, so
                // the panel shows nothing and every tab selection keeps being reset.
                _musicFilePath = p.rowView["FilePath"].ToString();
                if (!System.IO.File.Exists(_musicFilePath))
                {
                    _musicFilePath = "";
                    return;
                }

                // Assigned here on the background thread, before the UI delegate below runs;
                // ui_tblMusicInfo_SelectionChanged reads it to decide whether a load may start.
                _currentMusicInfo = new MusicInfo(_musicFilePath);
                ParsingRichInfoFromDB(ref _currentMusicInfo, p.rowView);

                // Invoke blocks this thread until the UI thread has run the delegate. For
                // ArtistAlbum the artist area is painted first and the artist tab (index 1) is
                // selected, which starts ArtistBase; any other value paints the album first and
                // selects the album tab (index 0), which starts MusicBase. Both paint methods set
                // MediaSearchTitle, so the area painted last with a non-empty name decides the
                // media search text.
                this.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Action(
                        delegate
                        {
                            if (p.initView == InfoViewType.ArtistAlbum)
                            {
                                ShowArtistInfo(_currentMusicInfo);
                                ShowAlbumInfo(ref _currentMusicInfo);
                                ui_tblMusicInfo.SelectedIndex = 1;
                            }
                            else
                            {
                                ShowAlbumInfo(ref _currentMusicInfo);
                                ShowArtistInfo(_currentMusicInfo);
                                ui_tblMusicInfo.SelectedIndex = 0;
                            }
                        }));
            }
        }

        /// <summary>
        /// Fills musicInfo.RichInfoData from the database when a stored entry exists, otherwise
        /// from the row's own columns, and records which of the two happened in IsRichInfoDBLoad.
        /// </summary>
        private void ParsingRichInfoFromDB(ref MusicInfo musicInfo, DataRowView rview)
        {
            RichInfo rInfo = musicInfo.RichInfoData;

            // NID is the lookup key: empty text gives -1, and text starting with a digit is
            // parsed, e.g. "123" gives 123; anything else leaves MusicNID as it was.
            if (string.IsNullOrEmpty(rview["NID"].ToString()))
            {
                rInfo.MusicNID = -1;//NID 정보가 DB에 없음
            }
            else if (Char.IsDigit(rview["NID"].ToString(), 0))
            {
                rInfo.MusicNID = int.Parse(rview["NID"].ToString());
            }
            

            // Reset before each lookup so the flag reflects this row only.
            IsRichInfoDBLoad = true;
            // GetMusicRichInfo takes rInfo by ref, and a true result means stored info was found;
            // on false, the row columns below stand in for it.
            if (!DBManager.Instance.GetMusicRichInfo(ref rInfo))
            {
                IsRichInfoDBLoad = false;

                rInfo.TrackAMGId = rview["SongID"].ToString();
                rInfo.AlbumTitle = rview["Album"].ToString();
                rInfo.AlbumArtist = rview["AlbumArtist"].ToString();
                rInfo.AlbumReleaseDate = rview["Year"].ToString();
                // Rating is parsed only when its text starts with a digit, e.g. "4" gives 4; empty
                // or non-numeric text leaves AlbumRating unchanged, and ShowAlbumInfo hides the
                // rating row for values of 0 or below.
                if (!string.IsNullOrEmpty(rview["Rating"].ToString()) && Char.IsDigit(rview["Rating"].ToString(), 0))
                {
                    rInfo.AlbumRating = int.Parse(rview["Rating"].ToString());
                }
                rInfo.AlbumGenre = rview["Genre"].ToString();
                rInfo.ArtistName = rview["Artist"].ToString();
                rInfo.ArtistAMGId = rview["ArtistID"].ToString();
            }
        }

        /// <summary>
        /// Cancels the current load from outside. It clears the fingerprint work in
        /// AMGCommunicatorEx, sets the static AsyncDraw.isStop flag, which stays set until a row
        /// constructor clears it, and aborts the loader thread. Nothing happens if no load was ever
        /// started, and any exception is swallowed.
        /// </summary>
        public void StopLoad()
        {
            if (_threadHandleAMG != null)
            {
                try
                {
                    AMGCommunicatorEx.Instance.FingerprintStopNClear();

                    AsyncDraw.isStop = true;

                    _threadHandleAMG.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Starts one loader step on a fresh thread, and the result comes back through
        /// _loadAMG_ThreadCompleteEvent. Only the wait messages go through Invoke; the switch below
        /// touches controls directly, so callers run on the UI thread. A call from another thread
        /// would throw at that access and be swallowed by the catch, starting nothing.
        /// </summary>
        private void _loadAMG_ThreadStart(AMGLoadStep step)
        {
            try
            {
                this.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Action(
                        delegate
                        {
                            if (ui_imgAlbumMainTempAni != null)
                            {
                                ui_imgAlbumMainTempAni.WaitMessage = Res.CTM_GettingAMGDB;
                            }

                            if (ui_imgArtistMainTempAni != null)
                            {
                                ui_imgArtistMainTempAni.WaitMessage = Res.CTM_GettingAMGDB;
                            }
                        }));

                // The path constructor reaches here with no MusicInfo yet, so an empty one becomes
                // the buffer.
                if (_currentMusicInfo == null)
                {
                    _currentMusicInfo = new MusicInfo();
                }

                BackGroundParam param = new BackGroundParam();
                param.FilePath = _musicFilePath;
                param.MusicInfoBuffer = _currentMusicInfo;
                param.Step = step;

                // Shows the waiting animation of the tab the step belongs to. The base steps also
                // clear that tab's artwork bytes and URI, so only artwork supplied by this load is
                // drawn afterwards.
                switch (step)
                {
                    case AMGLoadStep.MusicBase:
                        ui_tbxAlbumMainTempAni.Visibility = Visibility.Visible;
                        ui_imgAlbumMainTempAni.Visibility = Visibility.Visible;
                        param.MusicInfoBuffer.RichInfoData.AlbumArtwork = null;
                        param.MusicInfoBuffer.RichInfoData.AlbumArtworkUri = null;
                        break;
                    case AMGLoadStep.AlbumSimilar:
                        ui_tbxAlbumMainTempAni.Visibility = Visibility.Visible;
                        ui_imgAlbumMainTempAni.Visibility = Visibility.Visible;
                        break;
                    case AMGLoadStep.ArtistBase:
                        ui_tbxArtistMainTempAni.Visibility = Visibility.Visible;
                        ui_imgArtistMainTempAni.Visibility = Visibility.Visible;
                        param.MusicInfoBuffer.RichInfoData.ArtistArtwork = null;
                        param.MusicInfoBuffer.RichInfoData.ArtistArtworkUri = null;
                        break;
                    case AMGLoadStep.ArtistAlbum:
                    case AMGLoadStep.ArtistInfluence:
                    case AMGLoadStep.ArtistFollower:
                        ui_tbxArtistMainTempAni.Visibility = Visibility.Visible;
                        ui_imgArtistMainTempAni.Visibility = Visibility.Visible;
                        break;
                }

                _loadAMG.ThreadParam = param;
                // Removing before adding keeps exactly one subscription however many steps run,
                // because removing a handler that is not attached does nothing and delegates to
                // the same method on the same instance compare equal.
                _loadAMG.ThreadCompleteEvent -= new LoadAMGCompleteEventHandler(_loadAMG_ThreadCompleteEvent);
                _loadAMG.ThreadCompleteEvent += new LoadAMGCompleteEventHandler(_loadAMG_ThreadCompleteEvent);

                // A new thread for every step; the previous reference is replaced without being
                // stopped.
                _threadHandleAMG = new Thread(_loadAMG.LoadAMGDataThreadStart);
                _threadHandleAMG.IsBackground = true;
                _threadHandleAMG.SetApartmentState(ApartmentState.STA);
                _threadHandleAMG.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the end of a loader step. Every control access is wrapped in Dispatcher.Invoke,
        /// so the handler works whichever thread the loader raises it on. It hides the wait text of
        /// both tabs, then either reports failure or adopts the returned buffer and shows the part
        /// that step loaded.
        /// </summary>
        private void _loadAMG_ThreadCompleteEvent(BackGroundParam param)
        {
            this.Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new System.Action(
                    delegate
                    {
                        if (ui_tbxAlbumMainTempAni != null)
                        {
                            ui_tbxAlbumMainTempAni.Visibility = Visibility.Hidden;
                        }
                        if (ui_tbxArtistMainTempAni != null)
                        {
                            ui_tbxArtistMainTempAni.Visibility = Visibility.Hidden;
                        }
                    }));

            // On an error the previous _currentMusicInfo stays in place and the tab's loaded flag
            // stays false; the fail event fires only when no stored rich info backed the display.
            if (param.ErrorCode != BackGroundErrorCode.Success)
            {
                this.Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new System.Action(
                    delegate
                    {
                        if ((IsRichInfoDBLoad == false)&&(_loadFailEvent != null))
                        {
                            _loadFailEvent();
                        }
                    }));

                return;
            }

            switch (param.Step)
            {
                // Base album step: enables the sub-view buttons, paints album info and saves it on
                // a background thread. It then opens the first sub-view that has data, in the
                // order similar albums, tracks, review; with none, only the wait text is hidden.
                case AMGLoadStep.MusicBase:
                    _isAlbumTabLoaded = true;
                    _currentMusicInfo = param.MusicInfoBuffer;
                    this.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(
                            delegate
                            {
                                ui_btnSimilar.IsEnabled = true;
                                ui_btnTrack.IsEnabled = true;
                                ui_btnReview.IsEnabled = true;

                                ShowAlbumInfo(ref _currentMusicInfo);
                                // Saving starts after painting, so downloading missing artwork in
                                // RichInfoDataDownloadNSave does not delay the display.
                                SaveRichInfoDataThread(_currentMusicInfo.RichInfoData);

                                if (IsSimiliarAlbum() == true)
                                {
                                    ui_btnSimilar.IsChecked = true;

                                    LoadSimilarAlbum();
                                }
                                else if (IsAlbumTrack() == true)
                                {
                                    ui_btnTrack.IsChecked = true;

                                    ShowAlbumTracks();
                                }
                                else if (IsAlbumReview() == true)
                                {
                                    ui_btnReview.IsChecked = true;

                                    ShowAlbumReview();
                                }
                                else
                                {
                                    ui_tbxAlbumMainTempAni.Visibility = Visibility.Hidden;
                                }
                            }));
                    break;

                // Relies on Albums[0] existing: this step is only started from LoadSimilarAlbum,
                // and every caller of that first checks IsSimiliarAlbum.
                case AMGLoadStep.AlbumSimilar:
                    _currentMusicInfo = param.MusicInfoBuffer;
                    this.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(
                            delegate
                            {
                                ShowSimilarAlbum(_currentMusicInfo.Albums[0].Similar);
                            }));
                    break;

                // Base artist step: follows the same pattern as MusicBase for the artist tab,
                // trying artist albums, influences, followers and then the biography.
                case AMGLoadStep.ArtistBase:
                    _currentMusicInfo = param.MusicInfoBuffer;
                    this.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(
                            delegate
                            {
                                ui_btnArtistAlbum.IsEnabled = true;
                                ui_btnArtistInfluence.IsEnabled = true;
                                ui_btnArtistFollower.IsEnabled = true;
                                ui_btnArtistBiography.IsEnabled = true;

                                ShowArtistInfo(_currentMusicInfo);
                                SaveRichInfoDataThread(_currentMusicInfo.RichInfoData);

                                if (IsArtistAlbum() == true)
                                {
                                    ui_btnArtistAlbum.IsChecked = true;

                                    ShowArtistAlbum();

                                }
                                else if (IsArtistInfluence() == true)
                                {
                                    ui_btnArtistInfluence.IsChecked = true;

                                    ShowArtistInfluence();
                                }
                                else if (IsArtistFollower() == true)
                                {
                                    ui_btnArtistFollower.IsChecked = true;

                                    ShowArtistFollower();
                                }
                                else if (IsArtistBiography() == true)
                                {
                                    ui_btnArtistBiography.IsChecked = true;

                                    ShowArtistBiography();
                                }
                                else
                                {
                                    ui_tbxArtistMainTempAni.Visibility = Visibility.Hidden;
                                }
                            }));
                    // Set after the synchronous Invoke, so the flag turns true only once the
                    // artist area has been painted.
                    _isArtistTabLoaded = true;
                    break;

                // List steps show the collection the loader placed in ArtistSubInfo; the Show
                // method also stores the component in its marker field, so the step is not
                // requested again.
                case AMGLoadStep.ArtistAlbum:
                    _currentMusicInfo = param.MusicInfoBuffer;
                    this.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(
                            delegate
                            {
                                ShowArtistAlbum(_currentMusicInfo.ArtistSubInfo.Albums);
                            }));
                    break;

                case AMGLoadStep.ArtistInfluence:
                    _currentMusicInfo = param.MusicInfoBuffer;
                    this.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(
                            delegate
                            {
                                ShowArtistInfluence(_currentMusicInfo.ArtistSubInfo.Influences);
                            }));
                    break;

                case AMGLoadStep.ArtistFollower:
                    _currentMusicInfo = param.MusicInfoBuffer;
                    this.Dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new System.Action(
                            delegate
                            {
                                ShowArtistFollower(_currentMusicInfo.ArtistSubInfo.Followers);
                            }));
                    break;
            }
        }

        /// <summary>
        /// Hands the rich info to a background thread, so the artwork download and the database
        /// write stay off the UI thread.
        /// </summary>
        private void SaveRichInfoDataThread(RichInfo richInfoData)
        {
            Thread rth = new Thread(this.RichInfoDataDownloadNSave);
            rth.IsBackground = true;
            rth.Start(richInfoData);
        }

        /// <summary>
        /// Fetches artwork bytes only where a URI exists and no bytes are held, for album and
        /// artist separately, then stores the whole record through DBManager.AddMusicRichInfo.
        /// </summary>
        private void RichInfoDataDownloadNSave(object param)
        {
            RichInfo rInfo = (RichInfo)param;            

            if (rInfo.AlbumArtworkUri != null && rInfo.AlbumArtwork == null)
            {
                rInfo.AlbumArtwork = AMGCommunicatorEx.Instance.GetImgLoad(rInfo.AlbumArtworkUri);
            }
            if (rInfo.ArtistArtworkUri != null && rInfo.ArtistArtwork == null)
            {
                rInfo.ArtistArtwork = AMGCommunicatorEx.Instance.GetImgLoad(rInfo.ArtistArtworkUri);
            }

            DBManager.Instance.AddMusicRichInfo(rInfo);
        }

        /// <summary>
        /// Paints the album area from info.RichInfoData and always returns true. Nothing is painted
        /// when RichInfoData is null or when Unloaded has cleared ui_cpnMusicInfoMedia. info is
        /// passed by ref but never reassigned.
        /// </summary>
        private bool ShowAlbumInfo(ref MusicInfo info)
        {
            if ((info.RichInfoData != null) && (ui_cpnMusicInfoMedia != null))
            {
                ui_tbkAlbumTitle.Text = info.RichInfoData.AlbumTitle;
                ui_tbkPerpormer.Text = Res.CTM_AlbumArtist + ": " + info.RichInfoData.AlbumArtist;
                if ((info.RichInfoData.AlbumArtist != null) && (info.RichInfoData.AlbumArtist != ""))// 검색하기 위한 정보가 있는지 확인하고 검색 활성화
                {
                    if (ui_tabMediaItem != null)
                    {
                        ui_tabMediaItem.IsEnabled = true;
                    }
                    // 음악정보에 표기되는 앨범아티스트명을 MEDIA연계정보로 사용함
                    ui_cpnMusicInfoMedia.MediaSearchTitle = info.Title + " " + info.RichInfoData.AlbumArtist;
                }
                // Each label is built from its resource prefix, a space and the value; the detail
                // row is hidden further down when the value is empty.
                ui_tbkReleaseDate.Text = Res.CTM_ReleaseDate + " " + info.RichInfoData.AlbumReleaseDate;
                ui_tbkLabel.Text = Res.CTM_Label + " " + info.RichInfoData.AlbumLabel;
                ui_tbkRating.Text = Res.CTM_AlbumRatingEx + " " + info.RichInfoData.AlbumRating.ToString();
                ui_tbkGenre.Text = Res.CTM_GenreColon + " " + info.RichInfoData.AlbumGenre;
                ui_tbkCredits.Text = Res.CTM_Credits + " " + info.RichInfoData.AlbumCredits;

                // Artwork is drawn only when IsUseAMGArtwork is set. Bytes already held are
                // decoded from a MemoryStream with the embedded color profile ignored; otherwise
                // AsyncDraw fetches the URI and sets the image through the dispatcher. A decoding
                // error is logged, and the text fields stay painted.
                try
                {
                    if (IsUseAMGArtwork == true)
                    {
                        if (info.RichInfoData.AlbumArtwork != null)
                        {
                            BitmapImage aImage = new BitmapImage();
                            MemoryStream streamImage = new MemoryStream(info.RichInfoData.AlbumArtwork);

                            aImage.BeginInit();
                            aImage.StreamSource = streamImage;
                            aImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            aImage.EndInit();

                            ui_imgAlbum.Source = aImage;
                        }
                        else
                        {
                            AsyncDraw _ad = new AsyncDraw();
                            _ad.DrawUrl(ui_imgAlbum, info.RichInfoData.AlbumArtworkUri, this.Dispatcher);
                        }
                    }
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("ShowAlbumInfo() Draw img error = " + e.Message);
                }

                // Each detail row is shown only when its value is non-null and non-empty. Hidden,
                // unlike Collapsed, keeps the row's space in the layout.
                if(info.RichInfoData.AlbumArtist!=null && info.RichInfoData.AlbumArtist!="")
                {
                    ui_areaAlbumMember.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaAlbumMember.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.AlbumReleaseDate != null && info.RichInfoData.AlbumReleaseDate != "")
                {
                    ui_areaAlbumDate.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaAlbumDate.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.AlbumLabel != null && info.RichInfoData.AlbumLabel != "")
                {
                    ui_areaAlbumLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaAlbumLabel.Visibility = Visibility.Hidden;
                }

                // The rating row shows only for a rating above 0, e.g. 3 shows it and 0 hides it.
                if (info.RichInfoData.AlbumRating.ToString() != "" && info.RichInfoData.AlbumRating>0)
                {
                    ui_areaAlbumRating.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaAlbumRating.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.AlbumGenre != null && info.RichInfoData.AlbumGenre != "")
                {
                    ui_areaAlbumGenre.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaAlbumGenre.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.AlbumCredits != null && info.RichInfoData.AlbumCredits != "")
                {
                    ui_areaAlbumCredits.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaAlbumCredits.Visibility = Visibility.Hidden;
                }
                
            }
            return true;
        }

        /// <summary>
        /// Stores the album list component in _albumListView, which marks similar albums as filled,
        /// and gives it the list; null is passed when there is nothing to show.
        /// </summary>
        private void ShowSimilarAlbum(IList<AlbumInfo> albums)
        {
            _albumListView = ui_cpnAlbumList;
            _albumListView.AlbumList = albums;
        }

        /// <summary>
        /// Paints the artist area the way ShowAlbumInfo paints the album. A non-empty ArtistName
        /// replaces the media search text with the title and artist name, e.g. title "Song" with
        /// artist "Band" gives "Song Band".
        /// </summary>
        private void ShowArtistInfo(MusicInfo info)
        {
            if ((info.RichInfoData != null)&&(ui_cpnMusicInfoMedia!=null))
            {
                if ((info.RichInfoData.ArtistName != null) && (info.RichInfoData.ArtistName != ""))// 검색하기 위한 정보가 있는지 확인하고 탭 활성화
                {
                    ui_cpnMusicInfoMedia.MediaSearchTitle = info.Title + " " + info.RichInfoData.ArtistName;
                    ui_tabMediaItem.IsEnabled = true;
                }

                ui_tbkArtistName.Text = info.RichInfoData.ArtistName;
                ui_tbkArtistMember.Text = Res.CTM_Members + " " + info.RichInfoData.ArtistMembers;
                ui_tbkArtistActiveYear.Text = Res.CTM_ActiveYear + " " + info.RichInfoData.ArtistActiveYear;
                // Members present means a group, so the birth and death fields are labelled as
                // formed and disbanded; otherwise they get personal birth and death labels.
                if (info.RichInfoData.ArtistMembers != null && info.RichInfoData.ArtistMembers != "")
                {
                    ui_tbkArtistBirth.Text = Res.CTM_GroupFormed + " " + info.RichInfoData.ArtistBrith;
                    ui_tbkArtistDeath.Text = Res.CTM_GroupDisbanded + " " + info.RichInfoData.ArtistDeath; 
                }
                else
                {
                    ui_tbkArtistBirth.Text = Res.CTM_BirthDate + " " + info.RichInfoData.ArtistBrith;
                    ui_tbkArtistDeath.Text = Res.CTM_DeathDate + " " + info.RichInfoData.ArtistDeath; 
                }
                ui_tbkArtistGenre.Text = Res.CTM_GenreColon + " " + info.RichInfoData.ArtistGenre;
                ui_tbkArtistStyles.Text = Res.CTM_Styles + " " + info.RichInfoData.ArtistStyles;

                // Same artwork rules as the album image, using the artist bytes or URI.
                try
                {
                    if (IsUseAMGArtwork == true)
                    {
                        if (info.RichInfoData.ArtistArtwork != null)
                        {
                            BitmapImage aImage = new BitmapImage();
                            MemoryStream streamImage = new MemoryStream(info.RichInfoData.ArtistArtwork);

                            aImage.BeginInit();
                            aImage.StreamSource = streamImage;
                            aImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            aImage.EndInit();

                            ui_imgArtist.Source = aImage;
                        }
                        else
                        {
                            AsyncDraw _ad = new AsyncDraw();
                            _ad.DrawUrl(ui_imgArtist, info.RichInfoData.ArtistArtworkUri, this.Dispatcher);
                        }
                    }
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("ShowArtistInfo() Draw img error = " + e.Message);
                }

                // Each artist row follows the same non-empty visibility rule as the album rows.
                if (info.RichInfoData.ArtistMembers != null && info.RichInfoData.ArtistMembers != "")
                {
                    ui_areaArtMember.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaArtMember.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.ArtistActiveYear != null && info.RichInfoData.ArtistActiveYear != "")
                {
                    ui_areaArtActiveYear.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaArtActiveYear.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.ArtistBrith != null && info.RichInfoData.ArtistBrith != "")
                {
                    ui_areaArtBirth.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaArtBirth.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.ArtistDeath != null && info.RichInfoData.ArtistDeath != "")
                {
                    ui_areaArtDeath.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaArtDeath.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.ArtistGenre != null && info.RichInfoData.ArtistGenre != "")
                {
                    ui_areaArtGenre.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaArtGenre.Visibility = Visibility.Hidden;
                }

                if (info.RichInfoData.ArtistStyles != null && info.RichInfoData.ArtistStyles != "")
                {
                    ui_areaArtStyles.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_areaArtStyles.Visibility = Visibility.Hidden;
                }

            }
        }

        /// <summary>
        /// Marks the artist album view as filled and sets its list; null empties it.
        /// </summary>
        private void ShowArtistAlbum(IList<AlbumInfo> albums)
        {
            _artistAlbumView = ui_cpnArtistAlbumList;
            _artistAlbumView.AlbumList = albums;
        }

        /// <summary>
        /// Marks the influence view as filled and sets its list; null empties it.
        /// </summary>
        private void ShowArtistInfluence(IList<ArtistInfo> artists)
        {
            _artistInfluenceView = ui_cpnArtistInfluence;
            _artistInfluenceView.ArtistList = artists;
        }

        /// <summary>
        /// Marks the follower view as filled and sets its list; null empties it.
        /// </summary>
        private void ShowArtistFollower(IList<ArtistInfo> artists)
        {
            _artistFollowerView = ui_cpnArtistFollower;
            _artistFollowerView.ArtistList = artists;
        }

        /// <summary>
        /// True only when a first album exists and has at least one similar album; a null or empty
        /// level anywhere along the way gives false.
        /// </summary>
        public bool IsSimiliarAlbum()
        {
            if ((_currentMusicInfo == null) || (_currentMusicInfo.Albums == null) 
                || (_currentMusicInfo.Albums.Count <= 0) || (_currentMusicInfo.Albums[0].Similar==null)
                || (_currentMusicInfo.Albums[0].Similar.Count <= 0) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With no similar albums, the list is emptied and marked filled, so no AlbumSimilar step
        /// starts later; otherwise LoadSimilarAlbum requests the step once.
        /// </summary>
        private void ui_btnSimilar_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxAlbumMainTempAni.Visibility = Visibility.Hidden;

            if (IsSimiliarAlbum() == false)
            {
                ShowSimilarAlbum(null);
            }
            else
            {
                LoadSimilarAlbum();
            }

            ChangeView(InfoViewType.AlbumSimilar);
        }

        /// <summary>
        /// Requests AlbumSimilar only while _albumListView is null; ShowSimilarAlbum sets it when
        /// the result arrives, so later calls only switch the view.
        /// </summary>
        private void LoadSimilarAlbum()
        {
            if (_albumListView == null)
            {
                _loadAMG_ThreadStart(AMGLoadStep.AlbumSimilar);
            }
            ChangeView(InfoViewType.AlbumSimilar);
        }

        private void ui_btnTrack_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxAlbumMainTempAni.Visibility = Visibility.Hidden;
            ShowAlbumTracks();
        }

        /// <summary>
        /// True when at least one album is present; the tracks of Albums[0] are the ones shown.
        /// </summary>
        private bool IsAlbumTrack()
        {
            if ((_currentMusicInfo != null) && (_currentMusicInfo.Albums != null) && (_currentMusicInfo.Albums.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the track component on the first call only, with Albums[0].Tracks or null, and
        /// refreshes it; later calls keep that first content even after _currentMusicInfo has been
        /// replaced.
        /// </summary>
        private void ShowAlbumTracks()
        {
            if (_albumTracks == null)
            {
                _albumTracks = ui_cpnAlbumTracks;
                if (IsAlbumTrack() == true)
                {
                    _albumTracks.TrackList = _currentMusicInfo.Albums[0].Tracks;
                }
                else
                {
                    _albumTracks.TrackList = null;
                }
                _albumTracks.Refresh();
            }
            ChangeView(InfoViewType.AlbumTracks);
        }

        private void ui_btnReview_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxAlbumMainTempAni.Visibility = Visibility.Hidden;
            ShowAlbumReview();
        }

        /// <summary>
        /// Same test as IsAlbumTrack: true when any album is present.
        /// </summary>
        private bool IsAlbumReview()
        {
            if ((_currentMusicInfo != null) && (_currentMusicInfo.Albums != null) && (_currentMusicInfo.Albums.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the review text of Albums[0] on the first call only; with no album, the component
        /// is bound but its text is left as it was.
        /// </summary>
        private void ShowAlbumReview()
        {
            if (_albumReview == null)
            {
                _albumReview = ui_cpnAlbumReview;
                if (IsAlbumReview() == true)
                {
                    _albumReview.Description = _currentMusicInfo.Albums[0].Review;
                }
            }
            ChangeView(InfoViewType.AlbumReview);
        }

        /// <summary>
        /// Switches which sub-view is visible within one tab and sets that tab's heading. Album
        /// views change only album components and artist views change only artist components; any
        /// value not listed changes nothing.
        /// </summary>
        private void ChangeView(InfoViewType viewType)
        {
            switch (viewType)
            {
                case InfoViewType.AlbumSimilar:
                    ui_tbkContentName.Text = Res.CTM_SimilarAlbum;
                    ui_cpnAlbumList.Visibility = Visibility.Visible;
                    ui_cpnAlbumTracks.Visibility = Visibility.Hidden;
                    ui_cpnAlbumReview.Visibility = Visibility.Hidden;
                    break;

                case InfoViewType.AlbumTracks:
                    ui_tbkContentName.Text = Res.CTM_Track;
                    ui_cpnAlbumList.Visibility = Visibility.Hidden;
                    ui_cpnAlbumTracks.Visibility = Visibility.Visible;
                    ui_cpnAlbumReview.Visibility = Visibility.Hidden;
                    break;

                case InfoViewType.AlbumReview:
                    ui_tbkContentName.Text = Res.CTM_Review;
                    ui_cpnAlbumList.Visibility = Visibility.Hidden;
                    ui_cpnAlbumTracks.Visibility = Visibility.Hidden;
                    ui_cpnAlbumReview.Visibility = Visibility.Visible;
                    break;

                case InfoViewType.ArtistAlbum:
                    ui_tbkArtistContentName.Text = Res.CTM_ReleaseAlbum;
                    ui_cpnArtistAlbumList.Visibility = Visibility.Visible;
                    ui_cpnArtistInfluence.Visibility = Visibility.Hidden;
                    ui_cpnArtistFollower.Visibility = Visibility.Hidden;
                    ui_cpnArtistBiography.Visibility = Visibility.Hidden;
                    break;

                case InfoViewType.ArtistInfluence:
                    ui_tbkArtistContentName.Text = Res.CTM_InfluenceArtist;
                    ui_cpnArtistAlbumList.Visibility = Visibility.Hidden;
                    ui_cpnArtistInfluence.Visibility = Visibility.Visible;
                    ui_cpnArtistFollower.Visibility = Visibility.Hidden;
                    ui_cpnArtistBiography.Visibility = Visibility.Hidden;
                    break;

                case InfoViewType.ArtistFollower:
                    ui_tbkArtistContentName.Text = Res.CTM_FollowerArtist;
                    ui_cpnArtistAlbumList.Visibility = Visibility.Hidden;
                    ui_cpnArtistInfluence.Visibility = Visibility.Hidden;
                    ui_cpnArtistFollower.Visibility = Visibility.Visible;
                    ui_cpnArtistBiography.Visibility = Visibility.Hidden;
                    break;

                case InfoViewType.ArtistBiography:
                    ui_tbkArtistContentName.Text = Res.CTM_ArtistReview;
                    ui_cpnArtistAlbumList.Visibility = Visibility.Hidden;
                    ui_cpnArtistInfluence.Visibility = Visibility.Hidden;
                    ui_cpnArtistFollower.Visibility = Visibility.Hidden;
                    ui_cpnArtistBiography.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Starts the base step for the album tab (index 0) or the artist tab (index 1) the first
        /// time each is shown; the media tab (index 2) starts no load here. ui_tbkContentName is
        /// cleared before either load starts.
        /// </summary>
        private void ui_tblMusicInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nIndex = (sender as TabControl).SelectedIndex;

            // Until InitThread has read the row there is nothing to load with. No tab stays
            // selected, so InitThread's own tab selection starts the load.
            if (_currentMusicInfo == null)
            {
                // Setting -1 raises this handler again with nothing selected; that call reaches
                // this same reset, which changes nothing and raises no further event.
                ui_tblMusicInfo.SelectedIndex = -1;
                return;
            }

            switch (nIndex)
            {
                case 0:
                    if (_isAlbumTabLoaded == false)
                    {
                        ui_tbkContentName.Text = "";
                        _loadAMG_ThreadStart(AMGLoadStep.MusicBase);
                    }
                    break;

                case 1:
                    if (_isArtistTabLoaded == false)
                    {
                        ui_tbkContentName.Text = "";
                        _loadAMG_ThreadStart(AMGLoadStep.ArtistBase);
                    }
                    break;

                case 2:
                    break;
            }
        }

        /// <summary>
        /// True when the artist sub-info holds at least one album.
        /// </summary>
        private bool IsArtistAlbum()
        {
            if ((_currentMusicInfo != null) && (_currentMusicInfo.ArtistSubInfo != null) && (_currentMusicInfo.ArtistSubInfo.Albums != null) && (_currentMusicInfo.ArtistSubInfo.Albums.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hides the artist wait text. With no data, it empties the list and marks it filled;
        /// otherwise it requests the ArtistAlbum step once.
        /// </summary>
        private void ui_btnArtistAlbum_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxArtistMainTempAni.Visibility = Visibility.Hidden;

            if (IsArtistAlbum() == false)
            {
                ShowArtistAlbum(null);
            }
            else
            {
                ShowArtistAlbum();
            }
            ChangeView(InfoViewType.ArtistAlbum);
        }

        /// <summary>
        /// Requests ArtistAlbum only while _artistAlbumView is null; the completion handler's
        /// ShowArtistAlbum(list) sets it.
        /// </summary>
        private void ShowArtistAlbum()
        {
            if (_artistAlbumView == null)
            {
                _loadAMG_ThreadStart(AMGLoadStep.ArtistAlbum);
            }
            ChangeView(InfoViewType.ArtistAlbum);
        }

        /// <summary>
        /// True when the artist sub-info holds at least one influence.
        /// </summary>
        private bool IsArtistInfluence()
        {
            if ((_currentMusicInfo != null) && (_currentMusicInfo.ArtistSubInfo != null) && (_currentMusicInfo.ArtistSubInfo.Influences != null) && (_currentMusicInfo.ArtistSubInfo.Influences.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as the artist album button, for influences.
        /// </summary>
        private void ui_btnArtistInfluence_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxArtistMainTempAni.Visibility = Visibility.Hidden;
            if (IsArtistInfluence() == false)
            {
                ShowArtistInfluence(null);
            }
            else
            {
                ShowArtistInfluence();
            }
            ChangeView(InfoViewType.ArtistInfluence);
        }

        /// <summary>
        /// Requests ArtistInfluence only while _artistInfluenceView is null.
        /// </summary>
        private void ShowArtistInfluence()
        {
            if (_artistInfluenceView == null)
            {
                _loadAMG_ThreadStart(AMGLoadStep.ArtistInfluence);
            }
            ChangeView(InfoViewType.ArtistInfluence);
        }

        /// <summary>
        /// True when the artist sub-info holds at least one follower.
        /// </summary>
        private bool IsArtistFollower()
        {
            if ((_currentMusicInfo != null) && (_currentMusicInfo.ArtistSubInfo != null) && (_currentMusicInfo.ArtistSubInfo.Followers != null) && (_currentMusicInfo.ArtistSubInfo.Followers.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as the artist album button, for followers.
        /// </summary>
        private void ui_btnArtistFollower_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxArtistMainTempAni.Visibility = Visibility.Hidden;
            if (IsArtistFollower() == false)
            {
                ShowArtistFollower(null);
            }
            else
            {
                ShowArtistFollower();
            }
            ChangeView(InfoViewType.ArtistFollower);
        }

        /// <summary>
        /// Requests ArtistFollower only while _artistFollowerView is null.
        /// </summary>
        private void ShowArtistFollower()
        {
            if (_artistFollowerView == null)
            {
                _loadAMG_ThreadStart(AMGLoadStep.ArtistFollower);
            }
            ChangeView(InfoViewType.ArtistFollower);
        }

        /// <summary>
        /// True when a non-empty biography string exists.
        /// </summary>
        private bool IsArtistBiography()
        {
            if ((_currentMusicInfo != null) && (_currentMusicInfo.ArtistSubInfo != null) && (_currentMusicInfo.ArtistSubInfo.Biography != null) && (_currentMusicInfo.ArtistSubInfo.Biography != ""))
            {
                return true;
            }
            return false;
        }

        private void ui_btnArtistBiography_Click(object sender, RoutedEventArgs e)
        {
            ui_tbxArtistMainTempAni.Visibility = Visibility.Hidden;
            ShowArtistBiography();
        }

        /// <summary>
        /// Fills the biography text once. If ArtistSubInfo is missing on that first call, the
        /// component is bound with its text unchanged and is not filled later.
        /// </summary>
        private void ShowArtistBiography()
        {
            if (_artistBiographyView == null)
            {
                _artistBiographyView = ui_cpnArtistBiography;
                if ((_currentMusicInfo != null) && (_currentMusicInfo.ArtistSubInfo != null))
                {
                    _artistBiographyView.Description = _currentMusicInfo.ArtistSubInfo.Biography;
                }
            }
            ChangeView(InfoViewType.ArtistBiography);
        }
        
        /// <summary>
        /// Scrolls by the raw wheel delta: one notch away from the user gives +120, which lowers
        /// the offset by 120 and moves the content up; a notch toward the user raises it.
        /// </summary>
        private void ScrollViewerAlbum_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ui_scvAlbum.ScrollToVerticalOffset(ui_scvAlbum.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// Same wheel handling for the artist scroll viewer.
        /// </summary>
        private void ScrollViewerArtist_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ui_scvArtist.ScrollToVerticalOffset(ui_scvArtist.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// Only raises _closeEvent; closing is left to the subscriber, and with no subscriber the
        /// click does nothing.
        /// </summary>
        private void ui_btnCloseTagManager_Click(object sender, RoutedEventArgs e)
        {
            if (_closeEvent != null)
            {
                _closeEvent();
            }
        }

        /// <summary>
        /// Maps the checked radio button, by its XAML name, to the tab item to select; the
        /// selection change then runs ui_tblMusicInfo_SelectionChanged. Unknown names and senders
        /// that are not radio buttons are ignored.
        /// </summary>
        private void ui_rdbTab_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (rdb == null)
            {
                return;
            }

            if (rdb.Name.Equals("ui_rdbTabAlbum"))
            {
                ui_tblMusicInfo.SelectedItem = ui_tabAlbumItem;
            }
            else if (rdb.Name.Equals("ui_rdbTabArtist"))
            {
                ui_tblMusicInfo.SelectedItem = ui_tabArtistItem;
            }
            else if (rdb.Name.Equals("ui_rdbTabMedia"))
            {
                ui_tblMusicInfo.SelectedItem = ui_tabMediaItem;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Checking the album button selects the album tab. Through SelectionChanged, this
            // starts the MusicBase load when it has not run yet and the row has been read.
            ui_rdbTabAlbum.IsChecked = true;
        }
    }
}
