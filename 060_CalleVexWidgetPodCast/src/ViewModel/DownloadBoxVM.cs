/*
 * Holds the download queue and the list of finished posts, and starts, retries and removes
 * downloads through a PodCastDownloadAgent built from the main module. DownloadPost adds new posts
 * or requeues failed and cancelled ones; when the agent reports a finished post, its entry moves
 * from the queue to the completed list and the channel's unread count is refreshed. Before
 * closing, the user is asked whether to cancel running downloads. Commands from the view go to the
 * main module.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Widget.PodCast.Common;

namespace CalleVex.Widget.PodCast.ViewModel
{
    public class DownloadBoxVM : ViewModelBase
    {
        /// <summary>
        /// Both collections are created lazily by their properties, so code uses the properties
        /// rather than these fields.
        /// </summary>
        ObservableCollection<PodCastDownloadInfo> _downloadFileCollection;
        ObservableCollection<PodCastPostItem> _downloadCompletedPostCollection;

        ICommand _podCastCommand = null;

        private IMainModule _mainMethods;
        private PodCastDownloadAgent _downloadAgent = null;

        public ICommand PodCastCommand
        {
            get
            {
                if (_podCastCommand == null)
                {
                    // Created once on first access; CanExecute always returns true, and Execute
                    // passes only PodCastCommandArgs on to the main module.
                    _podCastCommand = new RelayCommand(
                        new Action<object>(this.PodCastCommand_Executed),
                        new Predicate<object>(this.PodCastCommand_CanExecute)
                    );
                }

                return _podCastCommand;
            }
        }


        public DownloadBoxVM(IMainModule mainMethods)
        {
            _mainMethods = mainMethods;

            _downloadAgent = new PodCastDownloadAgent(mainMethods);
            // Completion is only handled through this subscription, which starts when the view
            // model is constructed.
            _downloadAgent.DownloadPostCompleted += OnDownloadPostCompleted;
        }

        public ObservableCollection<PodCastDownloadInfo> DownloadFileCollection
        {
            get
            {
                if (_downloadFileCollection == null)
                {
                    _downloadFileCollection = new ObservableCollection<PodCastDownloadInfo>();
                }

                return _downloadFileCollection;
            }
        }

        public ObservableCollection<PodCastPostItem> DownloadCompletedPostCollection
        {
            get
            {
                if (_downloadCompletedPostCollection == null)
                {
                    _downloadCompletedPostCollection = new ObservableCollection<PodCastPostItem>();
                }

                return _downloadCompletedPostCollection;
            }
        }



        /// <summary>
        /// 다운로드 완료를 처리 한다.
        /// </summary>
        private void OnDownloadPostCompleted(object sender, DownloadPostCompletedArgs args)
        {
            // Completion moves the entry: it leaves the download queue, its post joins the
            // completed list, and the unread count of that post's channel is recomputed.
            if (args.DownloadInfo != null)
            {
                this.DownloadFileCollection.Remove(args.DownloadInfo);
                this.DownloadCompletedPostCollection.Add(args.DownloadInfo.PostInfo);

                _mainMethods.UpdateUnreadPostCount(args.DownloadInfo.PostInfo.ChannelURL);
            }
        }


        /// <summary>
        /// 다운로드 취소
        /// </summary>
        private void CancelDownload(PodCastPostItem postInfo)
        {
            postInfo.CancelDownload();
        }

        public bool OnPreviewClose()
        {
            // Asks only while the agent reports a file still downloading. Yes cancels every entry
            // whose status is Downloading and returns false; any other answer returns true. With
            // nothing downloading it returns false without asking.
            if (_downloadAgent.ExistDownloadingFile())
            {
                if (PopupHelper.MessageBoxPopup(Res.PCW_MessageCancelDownloadPost, Res.CMN_Notice, CalleVex.UI.Dialogs.MessageBoxOption.YesNo)
                    == MessageBoxResult.Yes)
                {
                    foreach (PodCastDownloadInfo downloadInfo in this.DownloadFileCollection)
                    {
                        if (downloadInfo.DownloadStatus == PodCastDownloadStatus.Downloading)
                        {
                            CancelDownload(downloadInfo.PostInfo);
                        }
                    }

                    return false;
                }
                else
                {
                    return true;
                }

            }
            else
            {
                return false;
            }
        }
        #region commands

        protected bool PodCastCommand_CanExecute(object arg)
        {
            return true;
        }

        protected void PodCastCommand_Executed(object arg)
        {
            PodCastCommandArgs args = arg as PodCastCommandArgs;

            if (args != null)
            {
                _mainMethods.MainCommand(args);
            }
        }

        #endregion commands
        public void DeleteDownloadInfo(PodCastDownloadInfo downloadInfo)
        {
            // Entries that are still downloading stay in the queue. An entry whose status is the
            // enum's default (zero) value has its post's download cancelled before it is removed.
            if (downloadInfo.DownloadStatus != PodCastDownloadStatus.Downloading)
            {
                if (downloadInfo.DownloadStatus == default(PodCastDownloadStatus))
                {
                    downloadInfo.PostInfo.CancelDownload();
                }

                this.DownloadFileCollection.Remove(downloadInfo);
            }

            // Runs whether or not the entry was removed: every channel whose URL matches the
            // post's channel refreshes its state.
            foreach (PodCastChannelInfo info in _mainMethods.GetAllChannelCollection())
            {
                if (info.ChannelURL == downloadInfo.PostInfo.ChannelURL)
                {
                    info.UpdateChannelState();
                }
            }
        }

        public void DownloadPost(PodCastPostItem postItem)
        {
            // Only posts in the NotDownloaded state with a non-empty media URL are queued;
            // anything else returns without a change.
            if (postItem == null ||
                postItem.Status != PodCastPostItemStatus.NotDownloaded ||
                postItem.Media.Url == null ||
                postItem.Media.Url.Length == 0)
            {
                return;
            }

            bool add = true;
            PodCastDownloadInfo newItem;

            // Iterates over a snapshot, because the loop body removes an entry from the collection
            // and inserts it again.
            PodCastDownloadInfo[] array = this.DownloadFileCollection.ToArray();

            foreach (PodCastDownloadInfo downloadInfo in array)
            {
                if (downloadInfo.PostInfo == postItem)
                {
                    add = false;

                    // A matching entry that is cancelled or failed is queued again; a match in any
                    // other state means the post is already queued, and nothing happens.
                    if (downloadInfo.DownloadStatus == PodCastDownloadStatus.Cancel ||
                        downloadInfo.DownloadStatus == PodCastDownloadStatus.Error)
                    {
                        this.DownloadFileCollection.Remove(downloadInfo);

                        // The retried entry goes just before the first cancelled entry. For
                        // example, in [A Downloading, B Cancel] retrying failed C gives i = 1 and
                        // [A, C, B]; with no cancelled entry, i equals Count and C is appended.
                        int i = 0;
                        foreach (PodCastDownloadInfo info in this.DownloadFileCollection)
                        {
                            if (info.DownloadStatus == PodCastDownloadStatus.Cancel)
                            {
                                break;
                            }

                            i++;
                        }

                        this.DownloadFileCollection.Insert(i, downloadInfo);

                        _downloadAgent.DownloadPost(downloadInfo);
                    }
                    break;
                }
            }

            if (add == true)
            {
                newItem = new PodCastDownloadInfo();
                newItem.PostInfo = postItem;

                this.DownloadFileCollection.Add(newItem);

                _downloadAgent.DownloadPost(newItem);
            }
        }
    }
}
