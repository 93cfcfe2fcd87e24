/*
 * Downloads app files into a local folder along two paths that share one job table.
 * AddDownloadItem reports doubled progress to DownloadManager and marks completion there.
 * AddSideLoadingItem, reached through AddItemFromPopup after AddItem raises RequestPopup, reports
 * raw progress both to DownloadManager and to the AStoreWebDownloadHandler event. Each download
 * registers its client in _downloadTable under the client's hash code and in _downloadDic under
 * the item key. The completion handlers remove both entries, set the item status and invoke the
 * job's callback.
 */
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Controllers.Engines {
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.ComponentModel;
    using System.Net;
    using System.Windows;
    using CalleVex.Widget.AStore.Controllers.Commons;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using CalleVex.Widget.AStore.Models;

    public sealed class AStoreSideLoadingEngine {
        public event AStoreWebDownloadEventHandler AStoreWebDownloadHandler;
        public event AStorePopupEventHandler RequestPopup;

        /// <summary>
        /// Download folder with a trailing backslash, set once in the constructor; file names are
        /// appended to it directly.
        /// </summary>
        private readonly string _downloadPath = string.Empty;
        /// <summary>
        /// Active jobs keyed by the hash code of their web client, so handlers can find the job
        /// from the sender alone; a non-empty table means a download is running.
        /// </summary>
        private Dictionary<int, SideLoadingJob> _downloadTable = new Dictionary<int, SideLoadingJob>();
        /// <summary>
        /// Web clients keyed by DownloadStatusItem.Key, used to cancel a download when only the
        /// item key is known.
        /// </summary>
        private Dictionary<string, AStoreWebClient> _downloadDic = new Dictionary<string, AStoreWebClient>();
        /// <summary>
        /// Hash code of the client started by AddSideLoadingItem, or 0 when none;
        /// CancelDownloadFromPopup relies on it and both completion paths reset it.
        /// </summary>
        private int _jobKeyWM = 0;


        public AStoreSideLoadingEngine() {
            // The trailing backslash lets the two Add methods build file paths by plain
            // concatenation.
            this._downloadPath = string.Format("{0}\\", RegistryManager.GetDownloadAppFolderPath());

            AStoreLogger.Information("AStoreSideLoadingEngine is created.");
        }
        
        /// <summary>
        /// AStoreSideLoadingEngine 소멸자입니다.
        /// </summary>
        ~AStoreSideLoadingEngine() {
            // Only logs; the engine's clients are released only through an explicit call to
            // Dispose.
            AStoreLogger.Information("AStoreSideLoadingEngine is destroyed.");
        }

        /// <summary>
        /// Side Loading Engine을 리소스를 모두 해제합니다.
        /// </summary>
        public void Dispose() {
            // Both handler pairs are removed because a client may have been started by either
            // path, and removing a handler that was never added has no effect. Because the
            // handlers are detached before CancelAsync, the completion handlers do not run for
            // these clients and their callbacks are not invoked.
            foreach (KeyValuePair<string, AStoreWebClient> item in this._downloadDic) {
                bool isExist = this._downloadDic.ContainsKey(item.Key);
                if (isExist) {
                    this._downloadDic[item.Key].DownloadFileCompleted -= this.wcDownload_DownloadFileCompleted;
                    this._downloadDic[item.Key].DownloadFileCompleted -= this.wcSideLoading_DownloadFileCompleted;

                    this._downloadDic[item.Key].DownloadProgressChanged -= this.wcDownload_DownloadProgressChanged;
                    this._downloadDic[item.Key].DownloadProgressChanged -= this.wcSideLoading_DownloadProgressChanged;

                    this._downloadDic[item.Key].CancelAsync();
                }
            }
            // Clearing happens after the loop so the dictionary is not changed while it is being
            // enumerated.
            _downloadDic.Clear();
            _downloadTable.Clear();
            
            AStoreLogger.Information("[AStoreSideLoadingEngine] _downloadDic and _downloadTable are clear!.");
        }

        /// <summary>
        /// True from the moment any download is registered until its completion handler removes it,
        /// or until Dispose clears the table.
        /// </summary>
        public bool IsDownloadState() {
            if (this._downloadTable.Count > 0) {
                return true;
            }
            return false;
        }
    

        /// <summary>
        /// xDoc에 Download할 Item을 등록합니다.
        /// </summary>
        /// <param name="xDocDownload">Download.xml</param>
        /// <param name="item">Download Status Item</param>
        /// <param name="downUri">Download Uri</param>
        /// <param name="callback">Item에 대한 작업 완료시 호출할 대리자</param>
        public void AddItem(XDocument xDocDownload, DownloadStatusItem item, string downUri, Action<SideLoadingJob> callback) {
            // The Uri is not used further, but constructing it throws UriFormatException for a
            // malformed address before any popup is requested.
            Uri uri = new Uri(downUri);

            AStoreWebDownProgressPopupEventArgs e = new AStoreWebDownProgressPopupEventArgs(AStorePopupIs.WebDownloadWM, xDocDownload, item, downUri, callback);

            // No download starts here; the popup request carries everything AddItemFromPopup
            // needs. RequestPopup is raised without a null check, so a subscriber must be attached
            // or a NullReferenceException results.
            this.RequestPopup(this, e);
        }

        /// <summary>
        /// xDoc에 Download할 Item을 등록합니다.
        /// </summary>
        /// <param name="xDocDownload">Download.xml</param>
        /// <param name="item">Download Status Item</param>
        /// <param name="downUri">Download Uri</param>
        /// <param name="callback">Item에 대한 작업 완료시 호출할 대리자</param>
        public void AddItemFromPopup(XDocument xDocDownload, DownloadStatusItem item, string downUri, Action<SideLoadingJob> callback) {
            // Starts the side-loading path, whose progress is also published through
            // AStoreWebDownloadHandler.
            this.AddSideLoadingItem(xDocDownload, item, downUri, callback);
        }

        /// <summary>
        /// Prepare에서 자동 튜닝 진행중 취소 요청시 수행됩니다.
        /// </summary>
        /// <param name="key">PreDownStatus.xml의 Key</param>
        public void DownloadCancel(string key) {
            AStoreWebClient wc = null;
            // Only the client is cancelled here; its completion handler later removes the job,
            // sets status Cancel and invokes the callback.
            if (this._downloadDic.ContainsKey(key)) {
                wc = this._downloadDic[key];
                wc.CancelAsync();
            }
        }

        public void CancelDownloadFromPopup() {
            string key = string.Empty;

            AStoreWebClient wc = null;
            // Zero means no side-loading download was started, or the last one has already
            // completed.
            if (this._jobKeyWM != 0) {
                // case HTTP Error
                if (this._downloadTable.ContainsKey(this._jobKeyWM)) {
                    key = this._downloadTable[this._jobKeyWM].Item.Key;
                }
                
                // The error message is recorded before cancelling, so it is already in place when
                // the completion handler marks the item Cancel.
                DownloadManager.UpdateErrorMessage(key, Models.CommonResource.StringResource.AQuavilorApps126);

                if (this._downloadDic.ContainsKey(key)) {
                    wc = this._downloadDic[key];
                    wc.CancelAsync();
                }
            }
        }
        
        /// <summary>
        /// Prepare에서 Disk download를 수행
        /// </summary>
        /// <param name="xDocDownload">Download정보가 있는 XDocument</param>
        /// <param name="item">Download statsu item</param>
        /// <param name="downUri">Download uri</param>
        /// <param name="callback">Download statsu item을 다시 되돌릴 미리 정해진 함수</param>
        public void AddDownloadItem(XDocument xDocDownload, DownloadStatusItem item, string downUri, Action<SideLoadingJob> callback) {
            Uri uri = new Uri(downUri);

            // The item is marked as downloading in DownloadManager before the client is created.
            DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Download);

            AStoreWebClient wc = new AStoreWebClient();

            wc.DownloadProgressChanged += this.wcDownload_DownloadProgressChanged;
            wc.DownloadFileCompleted += this.wcDownload_DownloadFileCompleted;

            // The target path is the folder, then DownloadDate, then the adjusted product name,
            // joined with no separator. The same path is stored on the item as AppPath, so the
            // callback receives it.
            string fileName = string.Format("{0}{1}{2}", this._downloadPath, item.DownloadDate, AStoreUtil.AdjustDownloadFileName(item.ProductName));
            item.AppPath = fileName;
            SideLoadingJob job = new SideLoadingJob(item, callback);

            // Both maps are filled before DownloadFileAsync, so the handlers find the job on the
            // first event. Dictionary.Add throws ArgumentException if the hash code or item key is
            // already present, which blocks a second concurrent download of the same item.
            int hashCode = wc.GetHashCode();
            this._downloadTable.Add(hashCode, job);

            _downloadDic.Add(item.Key, wc);
            wc.DownloadFileAsync(uri, fileName);
        }

        /// <summary>
        /// xDoc에 Download할 Item을 등록합니다.
        /// </summary>
        /// <param name="xDocDownload">Downloa.xml</param>
        /// <param name="item">Download Status Item</param>
        /// <param name="downUri">Download Uri</param>
        /// <param name="callback">Item에 대한 작업 완료시 호출할 대리자</param>
        public void AddSideLoadingItem(XDocument xDocDownload, DownloadStatusItem item, string downUri, Action<SideLoadingJob> callback) {
            DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Download);

            AStoreWebClient wc = new AStoreWebClient();

            wc.DownloadProgressChanged += this.wcSideLoading_DownloadProgressChanged;
            wc.DownloadFileCompleted += this.wcSideLoading_DownloadFileCompleted;
            string fileName = string.Format("{0}{1}{2}", this._downloadPath, item.DownloadDate, AStoreUtil.AdjustDownloadFileName(item.ProductName));
            item.AppPath = fileName;
            SideLoadingJob job = new SideLoadingJob(item, callback);

            int hashCode = wc.GetHashCode();
            // Only this path sets _jobKeyWM. Starting another side-load overwrites it, so
            // CancelDownloadFromPopup targets the latest one.
            this._jobKeyWM = hashCode;
            this._downloadTable.Add(hashCode, job);

            _downloadDic.Add(item.Key, wc);
            wc.DownloadFileAsync(new Uri(downUri), fileName);
        }

        /// <summary>
        /// Download 진행율에 대한 이벤트 헨들러입니다.
        /// </summary>
        /// <param name="sender">AStoreWebClient Object</param>
        /// <param name="e">진행율 Event Args</param>
        void wcDownload_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {

            AStoreWebClient wc = sender as AStoreWebClient;

            int hashCode = wc.GetHashCode();

            if (this._downloadTable.ContainsKey(hashCode)) {
                // Progress is doubled, so 0–100 percent maps onto a 0–200 scale; for example, 45
                // percent is written as 90.
                DownloadManager.UpdateDownloadValue(this._downloadTable[hashCode].Item.Key, e.ProgressPercentage * 2);

                AStoreLogger.InformationIf(e.ProgressPercentage > 200, "[AStoreSideLoadingEngine] Progressbar value is over max value(200)");
           }
        }

        /// <summary>
        /// Download 도중 완료에 대한 이벤트 핸들러입니다.
        /// </summary>
        /// <param name="sender">AStoreWebClient Object</param>
        /// <param name="e">AsyncCompletedEventArgs</param>
        void wcDownload_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            AStoreWebClient wc = sender as AStoreWebClient;
            int hashCode = wc.GetHashCode();
            string key = string.Empty;
            SideLoadingJob item = null;
            
            if (this._downloadTable.ContainsKey(hashCode)) {
                item = this._downloadTable[hashCode];
                key = item.Item.Key;
                // Both entries are removed before the callback runs, so inside the callback
                // IsDownloadState no longer counts this job.
                this._downloadTable.Remove(hashCode);
                this._downloadDic.Remove(key);
                
                // Cancelled takes precedence over Error; only a download with neither reaches
                // DownloadManager.DownloadComplete.
                if (e.Cancelled) {
                    item.Item.Status = SideLoadingStatus.Cancel;
                } else if (e.Error != null) {
                    DownloadManager.UpdateErrorMessage(key, Models.CommonResource.StringResource.CNetworkErrorDesc);

                    item.Item.Status = SideLoadingStatus.Error;
                } else {
                    DownloadManager.DownloadComplete(key);
                }
            }

            // Detaching here stops the finished client from raising further events into this
            // engine.
            wc.DownloadProgressChanged -= this.wcDownload_DownloadProgressChanged;
            wc.DownloadFileCompleted -= this.wcDownload_DownloadFileCompleted;

            if (this._jobKeyWM == hashCode) {
                this._jobKeyWM = 0;
            }
            // The callback receives the job with its updated status and AppPath.
            item.Callback.Invoke(item);
        }

        /// <summary>
        /// HTTP/PKGS 다운로드 진행율에 대한 이벤트 헨들러입니다.
        /// </summary>
        /// <param name="sender">AStoreWebClient Object</param>
        /// <param name="e">진행율 Event Args</param>
        void wcSideLoading_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {

            AStoreWebClient wc = sender as AStoreWebClient;
            
            int hashCode = wc.GetHashCode();

            // Exceptions from event subscribers or DownloadManager are logged and not rethrown, so
            // they do not escape into the web client's event dispatch.
            try {
                if (this.AStoreWebDownloadHandler != null) {
                    this.AStoreWebDownloadHandler(this, new AStoreWebDownloadEventArgs(e.ProgressPercentage, AStoreWebDownloadStatus.Downloading));
                }

                if (this._downloadTable.ContainsKey(hashCode)) {
                    // Unlike the other path, the percentage is passed unscaled on a 0–100 scale.
                    DownloadManager.UpdateDownloadValue(this._downloadTable[hashCode].Item.Key, e.ProgressPercentage);
                    AStoreLogger.InformationIf(e.ProgressPercentage > 100, "[AStoreSideLoadingEngine] Progressbar value is over max value(100)");
                } 
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while download app file to local storage!");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// HTTP/PKGS 다운로드 도중 완료에 대한 이벤트 핸들러입니다.
        /// </summary>
        /// <param name="sender">AStoreWebClient Object</param>
        /// <param name="e">AsyncCompletedEventArgs</param>
        void wcSideLoading_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            
            AStoreWebClient wc = sender as AStoreWebClient;
            int hashCode = wc.GetHashCode();
            string key = string.Empty;
            SideLoadingJob item = null;

            if (this._downloadTable.ContainsKey(hashCode)) {
                item = this._downloadTable[hashCode];
                key = item.Item.Key;
                this._downloadTable.Remove(hashCode);
                this._downloadDic.Remove(key);

                // The handlers are detached only when the job was found in the table.
                wc.DownloadFileCompleted -= this.wcSideLoading_DownloadFileCompleted;
                wc.DownloadProgressChanged -= this.wcSideLoading_DownloadProgressChanged;
                // On cancel or error, the callback runs before the DownloadFail event, which
                // reports progress 0.
                if (e.Cancelled || e.Error != null) {
                    if (e.Cancelled) {
                        item.Item.Status = SideLoadingStatus.Cancel;
                    } else if (e.Error != null) {
                        DownloadManager.UpdateErrorMessage(item.Item.Key, Models.CommonResource.StringResource.CNetworkErrorDesc);
                        item.Item.Status = SideLoadingStatus.Error;
                    }
                    
                    this._jobKeyWM = 0;
                    item.Callback.Invoke(item);

                    if (this.AStoreWebDownloadHandler != null) {
                        this.AStoreWebDownloadHandler(this, new AStoreWebDownloadEventArgs(0, AStoreWebDownloadStatus.DownloadFail));
                    }
                    return;
                }

                // On success, the DownloadSuccess event is raised first, DownloadManager is then
                // set to 100, and the callback runs last. This path never calls
                // DownloadManager.DownloadComplete.
                if (this.AStoreWebDownloadHandler != null) {
                    this.AStoreWebDownloadHandler(this, new AStoreWebDownloadEventArgs(100, AStoreWebDownloadStatus.DownloadSuccess));
                }

                DownloadManager.UpdateDownloadValue(key, 100);

                this._jobKeyWM = 0;
                item.Callback.Invoke(item);
            }
        }
    }
}
