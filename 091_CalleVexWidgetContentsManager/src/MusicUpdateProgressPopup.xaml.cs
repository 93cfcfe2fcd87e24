/*
 * Shows progress while an AMGDataLoadThread loads data for MusicInfoList, then closes the hosting
 * sub frame. On the first Loaded event it creates the loader and passes on the artwork options. It
 * then starts either a track-based load (with completion and progress events) or an album-based
 * load (completion only), and hooks the sub frame's PreviewClose. MusicInfoList, IsUseAMGArtwork
 * and IsTrackBaseMode are read only at that moment, so they must be set before the control loads.
 * Loader callbacks reach the controls through Dispatcher.Invoke, and both the cancel button and a
 * frame close set IsStop on the loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// AMG 정보 데이터 다운로드 중 보이는 Progress 다이얼로그
    /// </summary>
    public partial class MusicUpdateProgressPopup : UserControl
    {
        #region variable
        private object _owner;
        /// <summary>
        /// Both artwork flags start true. At load time they are forced to false when
        /// IsUseAMGArtwork is off, whatever the setters stored.
        /// </summary>
        private bool _isGetAlbumArtistArtwork = true;
        private bool _isGetTrackArtistArtwork = true;
        private bool _isTrackBaseMode = true;
        #endregion

        #region property
        /// <summary>
        /// Starts as Cancel and changes only when an album-based load completes and the result
        /// dialog returns.
        /// </summary>
        public MessageBoxResult DlgResult { get; set; }
        public bool IsUseAMGArtwork { get; set; }// AMG 사용 여부 
        public bool IsGetAlbumArtistArtwork { set { _isGetAlbumArtistArtwork = value; } } // AMG AlbumArtist 아트웤 요청 여부 
        public bool IsGetTrackArtistArtwork { set { _isGetTrackArtistArtwork = value; } }// AMG TrackArtIst 아트웤 요청 여부 
        public bool IsTrackBaseMode { get { return _isTrackBaseMode; } set { _isTrackBaseMode = value; } }//트랙/앨범 기준 여부 

        private ArrayList _musicInfoList;
        public ArrayList MusicInfoList { get { return _musicInfoList; } set { _musicInfoList = value; } }
        private AMGDataLoadThread _AMGLoader;
        #endregion

        #region constructor
        public MusicUpdateProgressPopup(object owner)
        {
            InitializeComponent();
            _owner = owner;
            this.Loaded += new RoutedEventHandler(MusicUpdateProgressPopup_Loaded);
            this.Unloaded += new RoutedEventHandler(MusicUpdateProgressPopup_Unloaded);

            DlgResult = MessageBoxResult.Cancel;
            _isGetAlbumArtistArtwork = true;
            _isGetTrackArtistArtwork = true;
            
        }
        #endregion

        #region loding
        /// <summary>
        /// Loaded fires again whenever the control re-enters a visual tree; this guard keeps a
        /// second loader from being created and started.
        /// </summary>
        private bool isFirst = true;
        private void MusicUpdateProgressPopup_Loaded(object sender, RoutedEventArgs e)
        {

            if (!isFirst) return;
            isFirst = false;
            _AMGLoader = new AMGDataLoadThread();
            _AMGLoader.IsUseAMGArtwork = IsUseAMGArtwork;

            if (!IsUseAMGArtwork)
            {
                _isGetAlbumArtistArtwork = false;
                _isGetTrackArtistArtwork = false;
            }            

            // Only track mode subscribes to progress, so in album mode the loader never updates
            // the message, count and file name texts.
            if (_isTrackBaseMode)
            {
                _AMGLoader.ThreadTrackBaseCompleteEvent += new LoadAMGTrackBaseCompleteEventHandler(AMGLoder_ThreadTrackBaseCompleteEvent);
                _AMGLoader.ThreadProgressChangeEvent += new LoadAMGProgressChangeEventHandler(AMGLoder_ThreadProgressChangeEvent);
                _AMGLoader.LoadTrackBaseThreadStart(_musicInfoList, this, false, false, false, _isGetAlbumArtistArtwork, _isGetTrackArtistArtwork);
            }
            else
            {
                _AMGLoader.ThreadAlbumBaseCompleteEvent += new LoadAMGAlbumBaseCompleteEventHandler(AMGLoder_ThreadAlbumBaseCompleteEvent);
                _AMGLoader.LoadAlbumBaseThreadStart(_musicInfoList, this, true, false, false);
            }

            // The hosting SubFrame comes from an attached property. It is null when the control is
            // not hosted in one, and then no close hook is added.
            var subFrame = (CalleVex.UI.Controls.SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.PreviewClose += PreviewClose;
            }
        }

        private void MusicUpdateProgressPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            var subFrame = (CalleVex.UI.Controls.SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.PreviewClose -= PreviewClose;
            }
        }
        #endregion

        #region etc
        /// <summary>
        /// Each text block is null-checked on its own; with CurNumber 3 and TotalCount 10 the count
        /// reads 3/10.
        /// </summary>
        public void SetProgressChange(ScanUpdateState state)
        {
            if (ui_tbkMessage != null)
            {
                ui_tbkMessage.Text = state.Message;
            }

            if (ui_tbkCountMsg != null)
            {
                ui_tbkCountMsg.Text = string.Format("{0}/{1}", state.CurNumber, state.TotalCount);
            }

            if (ui_tbkFileName != null)
            {
                ui_tbkFileName.Text = state.FileName;
            }
        }
        


        /// <summary>
        /// Pauses the progress indicator, then closes the frame. It does not stop the loader, so
        /// the cancel path sets IsStop first.
        /// </summary>
        public void Close()
        {
            ui_progress.Pause();
            var subFrame = (CalleVex.UI.Controls.SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                subFrame.Close();
            }
        }

        /// <summary>
        /// Only sets IsStop on the loader; the close itself goes ahead untouched.
        /// </summary>
        private void PreviewClose(object obj, CalleVex.UI.Controls.FeedbackEventArgs args)
        {
            if (_AMGLoader != null)
            {
                _AMGLoader.IsStop = true;
            }
        }
        #endregion

        #region event
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (_AMGLoader != null)
            {
                _AMGLoader.IsStop = true;
            }
            Close();
        }

        /// <summary>
        /// If no albums came back, every music item is appended to notFindList: three items and no
        /// albums report all three as not found. A null notFindList stays null.
        /// </summary>
        private void AMGLoder_ThreadAlbumBaseCompleteEvent(ArrayList musicInfoList, ArrayList notFindList, ArrayList albumInfoList)
        {
            if(albumInfoList == null || albumInfoList.Count <= 0)
            {
                if(musicInfoList != null && musicInfoList.Count > 0)
                {
                    if(notFindList != null)
                        notFindList.AddRange(musicInfoList);
                }
            }
            // Dispatcher.Invoke blocks the calling thread until the delegate, including the result
            // dialog call and Close, has run on the UI thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                DlgResult = DialogHelper.ShowUpdateResultAlbumsDialog(this, IsUseAMGArtwork, musicInfoList, notFindList, albumInfoList);
                Close();

            }));

        }

         /// <summary>
         /// The returned list is ignored, and DlgResult stays Cancel in track mode.
         /// </summary>
         private void AMGLoder_ThreadTrackBaseCompleteEvent(ArrayList musicInfoList)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Close();

            }));
        }

        /// <summary>
        /// Packs the four values into a ScanUpdateState on the UI thread and reuses
        /// SetProgressChange to show them.
        /// </summary>
        private void AMGLoder_ThreadProgressChangeEvent(int current, int total, string fileName, string msg)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                ScanUpdateState state = new ScanUpdateState();
                state.CurNumber = current;
                state.TotalCount = total;
                state.FileName = fileName;
                state.Message = msg;
                SetProgressChange(state);
            }));
        }
        #endregion
    }
}
