/*
 * Shows progress while selected downloaded apps are removed one by one on a background thread. The
 * constructor copies the app list, Loaded disables the sub frame's close button and hooks its
 * events, and FrameLoaded starts the worker thread. The worker posts each UI update and removal to
 * the dispatcher, pauses between items, then closes the sub frame. Closing the frame aborts the
 * worker if it was started.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using System.Threading;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
	/// <summary>
	/// RemoveAppsProgressPopup.xaml에 대한 상호 작용 논리
	/// </summary>
    public partial class RemoveAppsProgressPopup : UserControl
    {
        #region Field
        private AStoreManager _manager;
        private ArrayList _appList;

        /// <summary>
        /// Set only once FrameLoaded starts the removal.
        /// </summary>
        private Thread _removeThread;
        #endregion

        #region Property
        public SubFrame KiesSubFrame { get; set; }
        #endregion

        #region Constructor
        public RemoveAppsProgressPopup(AStoreManager manager, AStoreMyDownDeleteArgs args)
        {
            InitializeComponent();

            _manager = manager;

            // A private copy of the items to remove, handed to the worker.
            _appList = new ArrayList();
            foreach (DownloadStatusItem item in args.AppList)
            {
                _appList.Add(item);
            }
        }
        #endregion

        #region Event
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (null != this.KiesSubFrame)
            {
                // Disables the close button so the user cannot dismiss the dialog while removal
                // runs.
                this.KiesSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Close, false);

                KiesSubFrame.FrameLoaded += new EventHandler(_subFrame_FrameLoaded);
                KiesSubFrame.Closed += new SubFrameCloseEventHandler(_subFrame_Closed);
            }
        }

        private void _subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            if (null != _removeThread)
            {   
                // Stops the worker if the frame closes before it finishes.
                _removeThread.Abort();   
            }

            KiesSubFrame.Closed -= new SubFrameCloseEventHandler(_subFrame_Closed);
        }

        private void _subFrame_FrameLoaded(object sender, EventArgs e)
        {
            RemoveAppThread removeThread = new RemoveAppThread();
            removeThread.ProgressWindow = this;
            removeThread.AppList = _appList;
            ThreadStart starter = new ThreadStart(removeThread.ThreadFunc);

            // The worker gets this popup and the app list before it starts.
            _removeThread = new Thread(starter);
            _removeThread.Start();

            // Unsubscribing means a later FrameLoaded does not start a second worker.
            KiesSubFrame.FrameLoaded -= new EventHandler(_subFrame_FrameLoaded);
        }        
        #endregion

        #region Inner Method
        /// <summary>
        /// 서브프레임을 닫기 위해 호출되는 함수
        /// </summary>
        internal void Close()
        {
            KiesSubFrame.Close();
        }
        #endregion
    }

    /// <summary>
    /// 'App 삭제'시 스레드로 동작하는 클래스
    /// </summary>
    class RemoveAppThread
    {
        private RemoveAppsProgressPopup _progressWindow;
        private ArrayList _appList;

        public RemoveAppsProgressPopup ProgressWindow
        {
            set { _progressWindow = value; }
        }

        public ArrayList AppList
        {
            set { _appList = value; }
        }

        /// <summary>
        /// For an empty list the loop is skipped and the popup closes at once.
        /// </summary>
        public void ThreadFunc()
        {
            int idx = 1;
            foreach (DownloadStatusItem item in _appList)
            {
                // Each label, progress value and removal is queued to the UI thread, since the
                // controls and the download list belong to it.
                _progressWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
                {
                    _progressWindow.ui_tbxCurrentApp.Text = item.ProductName;
                    // Progress is a percentage of items done; with 3 apps the steps are 33.3, 66.7
                    // and 100, and the sequence reads "1 / 3" to "3 / 3".
                    _progressWindow.ui_pgbRemoveApp.Value = 100d * idx / this._appList.Count;
                    _progressWindow.ui_tbxSequence.Text = (idx.ToString() + " / " + _appList.Count.ToString());

                    DownloadManager.MyDownloadsViewModel.RemoveDownloadItemFromDeletePopup(item.Key);
                }));

                // A 350 ms pause between items.
                Thread.Sleep(350);

                idx++;
            }
            
            // Invoke waits until the close has run on the UI thread before the worker ends.
            _progressWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Threading.ThreadStart(delegate()
                    {
                        _progressWindow.Close();
                    })
            );
        }
    }
}
