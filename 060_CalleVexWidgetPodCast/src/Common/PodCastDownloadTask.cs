/*
 * Wraps one WebClient for file downloads and ties it to a PodCastDownloadInfo. Assigning
 * DownloadInfo hooks the post's DownloadCanceled event, so cancelling that post cancels the
 * client's async transfer. The WebClient's progress and completion events are re-raised as the
 * task's own events, with the task as sender. The client is created once in the constructor and
 * kept, so RestoreTask clears the info and path and cancels any transfer on the same WebClient.
 */
using System;
using System.ComponentModel;
using System.Net;
using CalleVex.Widget.PodCast.Common;

namespace CalleVex.Widget.PodCast.Common
{
    /// <summary>
    /// 用來進行download工作的class
    /// </summary>
    public class PodCastDownloadTask
    {
        /// <summary>
        /// 到時候外部會取得WebClient
        /// </summary>
        private WebClient _webClient;

        /// <summary>
        /// 外部提供的DownloadInfo
        /// </summary>
        private PodCastDownloadInfo _downloadInfo;

        /// <summary>
        /// 使用此類別的人需透過此property進行DownloadInfo的設置
        /// </summary>
        public PodCastDownloadInfo DownloadInfo
        {
            get
            {
                return this._downloadInfo;
            }
            set
            {
                // Detaches from the previous post first; without this, cancelling an older post
                // would still stop whatever this task downloads later.
                if ( this._downloadInfo != null )
                {
                    this._downloadInfo.PostInfo.DownloadCanceled -= new DownloadCancelHandler(OnDownloadCanceled);
                }

                this._downloadInfo = value;

                if ( this._downloadInfo != null )
                {
                    this._downloadInfo.PostInfo.DownloadCanceled += new DownloadCancelHandler(OnDownloadCanceled);
                }
            }
        }

        /// <summary>
        /// 下載被取消時，停止WebClient的下載
        /// </summary>
        public void OnDownloadCanceled(object obj, EventArgs args)
        {
            // Stops the client's current asynchronous transfer; WebClient still reports the end
            // through DownloadFileCompleted, marked as cancelled.
            WebClient.CancelAsync();
        }

        /// <summary>
        /// 透過此property來取得WebClient
        /// </summary>
        public WebClient WebClient
        {
            get
            {
                return this._webClient;
            }
        }

        /// <summary>
        /// 下載檔案存放路徑
        /// </summary>
        public string DownloadFilePath { get; set; }

        /// <summary>
        /// 提供給使用此類別的人註冊事件的地方
        /// </summary>
        public event System.Net.DownloadProgressChangedEventHandler DownloadProgressChanged;

        /// <summary>
        /// 提供給使用此類別的人註冊事件的地方
        /// </summary>
        public event AsyncCompletedEventHandler DownloadFileCompleted;

        /// <summary>
        /// Constructor, 初始化各種property
        /// </summary>
        public PodCastDownloadTask()
        {
            // 初始化WebClient
            _webClient = new WebClient();
            _webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            _webClient.DownloadFileCompleted += WebClient_DownloadFileAsyncCompleted;
        }

        public void RestoreTask()
        {
            // Goes through the DownloadInfo setter, so the cancel handler is unhooked before the
            // transfer is cancelled.
            DownloadInfo = null;
            DownloadFilePath = "";
            WebClient.CancelAsync();
        }

        #region WebClient Event
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if ( DownloadProgressChanged != null )
            {
                // Re-raised with the task as sender, so handlers can map the event back to this
                // task rather than to the inner WebClient.
                DownloadProgressChanged(this, e);
            }
        }

        private void WebClient_DownloadFileAsyncCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if ( DownloadFileCompleted != null )
            {
                DownloadFileCompleted(this, e);
            }
        }
        #endregion
    }
}
