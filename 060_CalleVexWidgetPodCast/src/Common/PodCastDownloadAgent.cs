/*
 * Queues podcast post downloads and runs at most two at once over a fixed pool of download tasks.
 * DownloadPost adds a post to the standby queue and, if a task is idle, hands that task to
 * DownloadPostCore. DownloadPostCore takes the head of the standby queue, builds a target path
 * under the channel folder, moves the post to the downloading queue and starts an asynchronous
 * file download. When a download ends, the completion handler records success, error or cancel on
 * the post, saves and announces successes, then calls DownloadPostCore again so the same task
 * takes the next waiting post or goes back to the idle pool. The change handlers on the two queues
 * set each post's status as it enters them, and attach or detach the cancel handler that lets a
 * waiting post leave the standby queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Net;
using System.IO;
using CalleVex.Widget.PodCast.ViewModel;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;

namespace CalleVex.Widget.PodCast.Common
{
    public class PodCastDownloadAgent
    {
        /// <summary>
        /// Used only after a successful download, to read the play length of the saved audio or
        /// video file.
        /// </summary>
        private IMainModule _mainMudule = null;

        /// <summary>
        /// Posts waiting for a free task. Index 0 is always taken next, so posts start in the order
        /// they were added. Adding a post marks it as standby and subscribes to its cancel event.
        /// </summary>
        private ObservableCollection<PodCastDownloadInfo> _standbyPostQueue = new ObservableCollection<PodCastDownloadInfo>();
        /// <summary>
        /// Posts whose download is running; ExistDownloadingFile reports whether this is non-empty.
        /// </summary>
        private ObservableCollection<PodCastDownloadInfo> _downloadingPostQueue = new ObservableCollection<PodCastDownloadInfo>();
        /// <summary>
        /// Idle tasks. A task leaves this list when it starts work and comes back only through
        /// DownloadPostCore when no post is waiting, so idle tasks plus busy tasks always number
        /// two.
        /// </summary>
        private List<PodCastDownloadTask> _standbyDownloadTask = new List<PodCastDownloadTask>();

        /// <summary>
        /// Raised only for successful downloads, after the post has been written to the database.
        /// </summary>
        public event DownloadPostCompletedHandler DownloadPostCompleted;

        public PodCastDownloadAgent(IMainModule mainModule)
        {
            _mainMudule = mainModule;
            // Hooked before any post can be queued, so every queued post gets its status set and
            // its cancel handler attached.
            _standbyPostQueue.CollectionChanged += OnStandbyPostQueueChanged;
            _downloadingPostQueue.CollectionChanged += OnDownloadingPostQueueChanged;

            // 최대 2 개의 다운로드 작업을 동시에 수행할수 있다.
            for (int i = 0; i < 2; i++)
            {
                // Both events of every task come back to this agent, with the task itself as
                // sender, so the handlers can reach its DownloadInfo and DownloadFilePath.
                PodCastDownloadTask newTask = new PodCastDownloadTask();
                newTask.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                newTask.DownloadFileCompleted += WebClient_DownloadFileAsyncCompleted;
                _standbyDownloadTask.Add(newTask);
            }
        }

        public bool ExistDownloadingFile()
        {
            if (_downloadingPostQueue.Count > 0)
                return true;

            return false;
        }

        public void CancelAll()
        {
        }

        /// <summary>
        /// Copies the byte count and percent into the task's current DownloadInfo. The byte count
        /// from the last report becomes the media length when the download succeeds.
        /// </summary>
        void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            PodCastDownloadTask task = sender as PodCastDownloadTask;
            if (task != null)
            {
                task.DownloadInfo.CurrentDownloadLength = e.BytesReceived;
                task.DownloadInfo.CurrentDownloadPercent = e.ProgressPercentage;
            }
        }

        void WebClient_DownloadFileAsyncCompleted(Object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            PodCastDownloadTask task = sender as PodCastDownloadTask;

            if (task != null)
            {
                // The post leaves the downloading queue whatever the outcome, before its final
                // status is set.
                _downloadingPostQueue.Remove(task.DownloadInfo);
                try
                {
                    // Three outcomes: success (no error, not cancelled), error (not cancelled,
                    // error set) and cancel. A cancelled download that also carries an error goes
                    // only to the cancel branch below.
                    if ((e.Error == null) && !(e.Cancelled))
                    {
                        task.DownloadInfo.DownloadStatus = PodCastDownloadStatus.Success;
                        task.DownloadInfo.PostInfo.Status = PodCastPostItemStatus.New;
                        task.DownloadInfo.PostInfo.Media.FilePath = task.DownloadFilePath;
                        // The length comes from the last progress report, not from the file on
                        // disk.
                        task.DownloadInfo.PostInfo.Media.Length = task.DownloadInfo.CurrentDownloadLength;

                        if (task.DownloadInfo.PostInfo.Media.MediaType == MediaType.Audio)
                        {
                            try
                            {
                                // A failure to read the duration is swallowed, so the post keeps
                                // its previous Duration and is still saved. For example, a
                                // PlayLength of 125 gives a Duration of 00:02:05.
                                MusicInfo Miresult = _mainMudule.GetMusicInfo(task.DownloadInfo.PostInfo.Media.FilePath);
                                task.DownloadInfo.PostInfo.Media.Duration = TimeSpan.FromSeconds(Miresult.PlayLength);
                            }
                            catch (Exception) { }
                        }
                        else if (task.DownloadInfo.PostInfo.Media.MediaType == MediaType.Video)
                        {
                            try
                            {
                                CalleVex.Common.VideoConverter.VideoInfo Viresult = _mainMudule.GetVideoInfo(task.DownloadInfo.PostInfo.Media.FilePath);
                                task.DownloadInfo.PostInfo.Media.Duration = TimeSpan.FromSeconds(Viresult.PlayLength);
                            }
                            catch (Exception) { }
                        }

                        // Saved before the event fires, so subscribers see the stored state.
                        PodCastDBHelper.UpdatePost(task.DownloadInfo.PostInfo);

                        if (DownloadPostCompleted != null)
                            DownloadPostCompleted(this, new DownloadPostCompletedArgs(task.DownloadInfo));
                    }
                    else if (!(e.Cancelled) && (e.Error != null))
                    {
                        task.DownloadInfo.DownloadStatus = PodCastDownloadStatus.Error;
                        task.DownloadInfo.PostInfo.Status = PodCastPostItemStatus.NotDownloaded;
                        // The partial file is deleted and delete failures are ignored; the user
                        // then sees a notice that includes the post title.
                        try { if (File.Exists(task.DownloadFilePath)) File.Delete(task.DownloadFilePath); }
                        catch (Exception) { }
                        PopupHelper.MessageBoxPopup(string.Format(Res.PCW_MessageErrorDownloadPost, task.DownloadInfo.PostInfo.Title), Res.CMN_Notice, MessageBoxOption.Cancel);
                    }

                    if (e.Cancelled)
                    {
                        task.DownloadInfo.DownloadStatus = PodCastDownloadStatus.Cancel;
                        task.DownloadInfo.PostInfo.Status = PodCastPostItemStatus.NotDownloaded;
                        try { if (File.Exists(task.DownloadFilePath)) File.Delete(task.DownloadFilePath); }
                        catch (Exception) { }
                    }

                    // The finished task moves on to the next waiting post, or back to the idle
                    // pool if none is waiting. Without this call the task would never rejoin the
                    // pool.
                    DownloadPostCore(task);
                }
                catch (Exception ex)
                {
                    // Exceptions raised by the handling above, including from the database update,
                    // event subscribers or the next DownloadPostCore call, are appended as UTF-16
                    // text to an exception log under the roaming application data folder, with the
                    // time, source and message.
                    string sLogFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor";
                    File.AppendAllText(sLogFolder + @"\Log_Exception.log", "\r\n" + DateTime.Now.ToString() + " :\r(PodCast:WebClient_DownloadFileAsyncCompleted)" + ex.Source + ex.Message + "\r\n", ASCIIEncoding.Unicode);
                }
            }
        }

        /// <summary>
        /// Add marks each post as standby and hooks its cancel event. Remove unhooks it, so a post
        /// that leaves standby, whether to start downloading or through a cancel, no longer reaches
        /// OnPostInfoDownloadCanceled.
        /// </summary>
        void OnStandbyPostQueueChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (Object obj in e.NewItems)
                    {
                        PodCastDownloadInfo downloadInfo = obj as PodCastDownloadInfo;

                        if (downloadInfo != null)
                        {
                            downloadInfo.DownloadStatus = PodCastDownloadStatus.StandBy;
                            downloadInfo.PostInfo.Status = PodCastPostItemStatus.DownloadStandby;

                            downloadInfo.PostInfo.DownloadCanceled += OnPostInfoDownloadCanceled;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (Object obj in e.OldItems)
                    {
                        PodCastDownloadInfo downloadInfo = obj as PodCastDownloadInfo;

                        if (downloadInfo != null)
                            downloadInfo.PostInfo.DownloadCanceled -= OnPostInfoDownloadCanceled;
                    }
                    break;
            }
        }

        /// <summary>
        /// Reaches only posts still in standby, because the handler is detached once a post leaves
        /// that queue. It loops over a copy because removing from the live collection during
        /// enumeration would throw. Every entry that refers to the cancelled post is removed.
        /// </summary>
        public void OnPostInfoDownloadCanceled(Object obj, EventArgs args)
        {
            PodCastPostItem cancelFile = obj as PodCastPostItem;
            if (cancelFile != null)
            {
                PodCastDownloadInfo[] temp = _standbyPostQueue.ToArray();
                foreach (PodCastDownloadInfo downloadInfo in temp)
                {
                    if (downloadInfo.PostInfo == cancelFile)
                    {
                        _standbyPostQueue.Remove(downloadInfo);
                        downloadInfo.DownloadStatus = PodCastDownloadStatus.Cancel;
                        downloadInfo.PostInfo.Status = PodCastPostItemStatus.NotDownloaded;
                    }
                }
            }
        }

        /// <summary>
        /// Add marks both the download entry and its post as Downloading.
        /// </summary>
        void OnDownloadingPostQueueChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (Object obj in e.NewItems)
                    {
                        PodCastDownloadInfo downloadInfo = obj as PodCastDownloadInfo;

                        if (downloadInfo != null)
                        {
                            downloadInfo.DownloadStatus = PodCastDownloadStatus.Downloading;
                            downloadInfo.PostInfo.Status = PodCastPostItemStatus.Downloading;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (Object obj in e.OldItems)
                    {
                        PodCastDownloadInfo downloadInfo = obj as PodCastDownloadInfo;
                    }
                    break;
            }
        }

        /// <summary>
        /// With an idle task, the post is appended and the task starts on the head of the queue,
        /// which can be an older post rather than this one. With no idle task, the post is queued
        /// only if it is not already waiting.
        /// </summary>
        public void DownloadPost(PodCastDownloadInfo downloadPost)
        {
            if (_standbyDownloadTask.Count == 0)
            {
                if (!_standbyPostQueue.Contains(downloadPost))
                    _standbyPostQueue.Add(downloadPost);
                return;
            }

            PodCastDownloadTask downloadTask = _standbyDownloadTask[0];
            _standbyPostQueue.Add(downloadPost);
            _standbyDownloadTask.Remove(downloadTask);
            DownloadPostCore(downloadTask);
        }

        /// <summary>
        /// The caller must already have taken the task out of the idle pool. If no post is waiting,
        /// the task goes back into the pool.
        /// </summary>
        private void DownloadPostCore(PodCastDownloadTask downloadTask)
        {
            if (_standbyPostQueue.Count == 0)
            {
                _standbyDownloadTask.Add(downloadTask);
                return;
            }

            downloadTask.RestoreTask();
            PodCastDownloadInfo downloadInfo = _standbyPostQueue[0];

            String urlPath = downloadInfo.PostInfo.Media.Url;
            // The channel folder is the podcast root folder plus the channel title passed through
            // ConvertAvailableFileName, and it is created if it is missing.
            string channelPath = PodCastRegistryHelper.PodCastRootFolder + PodCastUtil.ConvertAvailableFileName(downloadInfo.PostInfo.ChannelTitle);
            if (!Directory.Exists(channelPath))
                Directory.CreateDirectory(channelPath);

            string fileName = Path.GetFileName(urlPath.Substring(urlPath.LastIndexOf(@"/") + 1));

            // An unusable URL or name drops the post with an Error status, and the same task tries
            // the next post. Each pass removes one post, so the recursion ends when the queue is
            // empty.
            if (urlPath == "" || channelPath == "" || fileName == "" || fileName == "." || fileName == "..")
            {
                _standbyPostQueue.Remove(downloadInfo);
                downloadInfo.CurrentDownloadLength = 0;
                downloadInfo.CurrentDownloadPercent = 0;
                downloadInfo.DownloadStatus = PodCastDownloadStatus.Error;
                downloadInfo.PostInfo.Status = PodCastPostItemStatus.NotDownloaded;
                DownloadPostCore(downloadTask);
                return;
            }

            string filePath = channelPath + @"\" + fileName;

            downloadTask.DownloadFilePath = filePath;

            // Moving the post fires both queue handlers: the standby removal unhooks cancel, and
            // the downloading add sets Downloading.
            _standbyPostQueue.Remove(downloadInfo);
            _downloadingPostQueue.Add(downloadInfo);

            // This must be set before the download starts, because the progress and completion
            // handlers read task.DownloadInfo.
            downloadTask.DownloadInfo = downloadInfo;
            try
            {
                // Failures raised when the download starts, such as a URL the Uri constructor
                // rejects, land in the catch below. Failures during the transfer arrive in the
                // completion handler instead.
                downloadTask.WebClient.DownloadFileAsync(new Uri(urlPath), filePath);
            }
            catch (Exception)
            {
                _downloadingPostQueue.Remove(downloadInfo);
                downloadInfo.DownloadStatus = PodCastDownloadStatus.Error;
                downloadInfo.PostInfo.Status = PodCastPostItemStatus.NotDownloaded;
                DownloadPostCore(downloadTask);
            }
        }
    }
}
