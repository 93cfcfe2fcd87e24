/*
 * Downloads a subtitle file and streams a media file to local storage for the player.
 * DownloadSubtitle is a blocking call that asks the media URL for a caption address and saves that
 * file under the player's download folder. DownMediaFile keeps one downloader at a time: it tears
 * down the previous one, attaches its handlers, then starts the asynchronous download. The
 * handlers drive PlayerManager, starting playback when enough data has arrived, stopping it and
 * showing an error popup on failure, and forwarding progress through
 * ProgressChangedDownloadStream. SetClose, also reached through MediaPlayState on stop, detaches
 * the handlers and cancels the download.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Threading;

using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.DLNA.Player
{
    public class DLNAReceiver
    {
        /// <summary>
        /// The active downloader, or null when none is set. DownMediaFile replaces it and SetClose
        /// cancels and clears it, and SetPosition and SetClose do nothing while it is null.
        /// </summary>
        private IDownloader downloader;

        /// <summary>
        /// Receives the download progress, taken from DownloadElement.ReceivedPercent.
        /// </summary>
        public delegate void ProgressEvent(double value);

        #region 다운로드 진행율

        public event ProgressEvent ProgressChangedDownloadStream = null;

        #endregion

        public DLNAReceiver()
        {

        }

        /// <summary>
        /// 자막 다운로드
        /// </summary>
        /// <param name="strUrl"></param>
        /// <param name="strTitle"></param>
        /// <returns></returns>
        public string DownloadSubtitle(string strUrl, string strTitle)
        {
            // Stays empty unless a caption file is saved, so callers get an empty string when no
            // caption header arrives, the target path falls outside the download folder, or any
            // step throws.
            string strDownloadPath = string.Empty;
            HttpWebRequest request = null;
            HttpWebResponse response = null;

            try
            {
                request = WebRequest.Create(new Uri(strUrl)) as HttpWebRequest;
                // The header is given in name:value form, and the response is then read for a
                // CaptionInfo.sec header carrying the caption file URL. The 3000 ms timeout bounds
                // how long this blocking call waits.
                request.Headers.Add("getCaptionInfo.sec:1"); //skymedia 의 swf 파일 참조
                request.Timeout = 3000;

                response = request.GetResponse() as HttpWebResponse;

                WebHeaderCollection Headers = response.Headers;
                string strCaptionUrl = Headers.Get("CaptionInfo.sec");
                if (!string.IsNullOrEmpty(strCaptionUrl))
                {
                    // The file name is the title plus the extension of the caption URL, appended
                    // directly to the download folder string. For example, folder C:\Down\, title
                    // Movie and a URL ending in .smi give C:\Down\Movie.smi.
                    string downloadPath = string.Format("{0}{1}{2}", PlayerManager.Instance.DownloadPath, strTitle, Path.GetExtension(strCaptionUrl));
                    // The title comes from the caller, so a title containing ..\ could point the
                    // file elsewhere; the file is written only if the path resolves under the
                    // download folder.
                    if (IsInsideFolder(PlayerManager.Instance.DownloadPath, downloadPath))
                    {
                        WebClient wc = new WebClient();
                        wc.DownloadFile(new Uri(strCaptionUrl), downloadPath);
                        strDownloadPath = downloadPath;
                    }
                    else
                    {
                        Global.DebugLog("[DOWN] 자막 경로가 다운로드 폴더 밖을 가리킴 - " + downloadPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            finally
            {
                // The request is aborted and the response closed on success and failure alike, so
                // the connection is released even after a timeout or a missing header.
                if (request != null)
                {
                    request.Abort();
                }
                if (response != null)
                {
                    response.Close();
                }
            }

            return strDownloadPath;
        }

        /// <summary>
        /// Resolves both paths to full form and checks for a prefix match, ignoring case. The
        /// trailing separator added to the base keeps sibling folders out: base C:\Down becomes
        /// C:\Down\, so C:\Downloads\a.smi fails while C:\Down\a.smi passes, and C:\Down\..\a.smi
        /// resolves to C:\a.smi and fails. The length test rejects the folder itself. An empty base
        /// falls back to the current directory.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string filePath)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string targetFull = Path.GetFullPath(filePath);
            return targetFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)
                && targetFull.Length > baseFull.Length;
        }

        /// <summary>
        /// 미디어 파일 다운로드
        /// </summary>
        /// <param name="fileURL"></param>
        /// <param name="filePath"></param>
        public void DownMediaFile(string fileURL, string filePath)
        {
            // The earlier downloader is torn down first, so a single download stays active and its
            // events no longer reach these handlers.
            SetClose();
            DownloadElement element = new DownloadElement(fileURL, filePath, PlayerManager.Instance.MediaType);
            downloader = IDownloader.Create(element);
            // Handlers are attached before DownloadAsync, so no event raised early in the download
            // is missed.
            downloader.ReadyToPlay += new IDownloader.DownloadReadyToPlay(downloader_ReadyToPlay);
            downloader.Canceled += new IDownloader.DownloadCanceled(downloader_Canceled);
            downloader.Completed += new IDownloader.DownloadCompleted(downloader_Completed);
            downloader.ProgressChanged += new IDownloader.DownloadinProgressChanged(downloader_ProgressChanged);
            downloader.DownloadingStarted += new IDownloader.DownloadStarted(downloader_DownloadingStarted);
            downloader.DownloadingFail += new IDownloader.DownloadFail(downloader_DownloadingFail);
            downloader.InvalidMedia += new IDownloader.InvalidMediaDele(downloader_NotSupportingMedia);
            downloader.LackOfSpace += new IDownloader.LackOfSpaceDele(downloader_LackOfSpace);
            downloader.ReadyToPlayForSeek += new IDownloader.DownloadReadyToPalyForSeek(downloader_ReadyToPlayForSeek);
            downloader.DownloadAsync(element);
        }

        /// <summary>
        /// Seek위치 영역 다운로드 완료
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_ReadyToPlayForSeek(DownloadElement arg, double position)
        {
            Global.DebugLog("[DOWN] Seek 영역 다운로드 완료(3초 분량)");

            // The position is applied before StartPlayMedia, so playback begins at the seek point
            // rather than where the player last stood.
            PlayerManager.Instance.SetPositionToPlayer(position);
            PlayerManager.Instance.StartPlayMedia();
        }

        /// <summary>
        /// 저장 공간 부족
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_LackOfSpace(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 저장공간 부족");

            // The three failure handlers share one pattern. Each stops the player, re-enables the
            // controls, then queues an error popup on the main view's dispatcher at ContextIdle.
            // That shows the popup on the UI thread once pending work there has run, and it does
            // not block the thread that raised the event.
            PlayerManager.Instance.StopMedia(false);
            PlayerManager.Instance.SetEnableControl(true);

            DLNAWidget.GetMainView().Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
            {
                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_Toast_Transfer_Failed_FullDisk,
                    Res.CMN_Fail_play, MessageBoxOption.OK);
            }));
        }

        /// <summary>
        /// 지원하지 않는 미디어
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_NotSupportingMedia(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 지원하지 않는 미디어");

            // Unlike the other failure handlers, this one marks the selected item as not playable
            // before stopping.
            PlayerManager.Instance.SelectedMedia.IsPlayable = false;
            PlayerManager.Instance.StopMedia(false);
            PlayerManager.Instance.SetEnableControl(true);

            DLNAWidget.GetMainView().Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
            {
                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.VCW_NOT_SUPPORT_FILES,
                    Res.CMN_Fail_play, MessageBoxOption.OK);
            }));
        }

        /// <summary>
        /// 다운로드 Fail
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_DownloadingFail(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 다운로드 실패");

            PlayerManager.Instance.StopMedia(false);
            PlayerManager.Instance.SetEnableControl(true);

            DLNAWidget.GetMainView().Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
            {
                WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CHW_Msg_disconnect,
                    Res.CMN_Fail_play, MessageBoxOption.OK);
            }));
        }

        /// <summary>
        /// 다운로드 시작
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_DownloadingStarted(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 다운로드 시작");
        }

        /// <summary>
        /// 다운로드 진행상황
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_ProgressChanged(DownloadElement arg)
        {
            // Passes ReceivedPercent unchanged to ProgressChangedDownloadStream subscribers.
            ProgressChangedDownloadStream(arg.ReceivedPercent);
        }
        
        /// <summary>
        /// 다운로드 완료
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_Completed(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 다운로드 완료");
        }

        /// <summary>
        /// 다운로드 취소
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_Canceled(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 다운로드 취소 - " + arg.FilePath);
        }

        /// <summary>
        /// Playing 가능
        /// </summary>
        /// <param name="arg"></param>
        private void downloader_ReadyToPlay(DownloadElement arg)
        {
            Global.DebugLog("[DOWN] 플레이 가능한 만큼 다운완료 (" + arg.ReceivedPercent + ")");
            PlayerManager.Instance.StartPlayMedia();
        }

        /// <summary>
        /// 종료시 Close
        /// </summary>
        /// <param name="nState"></param>
        public void MediaPlayState(Global._enumPlayState nState)
        {
            // Only a stop tears the download down; any other state leaves the current download in
            // place.
            if (nState == Global._enumPlayState.StateStop)
            {
                SetClose();
            }
        }

        /// <summary>
        /// DownloadClose
        /// </summary>
        public void SetClose()
        {
            if (downloader != null)
            {
                downloader.ReadyToPlay -= new IDownloader.DownloadReadyToPlay(downloader_ReadyToPlay);
                downloader.Completed -= new IDownloader.DownloadCompleted(downloader_Completed);
                downloader.ProgressChanged -= new IDownloader.DownloadinProgressChanged(downloader_ProgressChanged);
                downloader.DownloadingStarted -= new IDownloader.DownloadStarted(downloader_DownloadingStarted);
                downloader.DownloadingFail -= new IDownloader.DownloadFail(downloader_DownloadingFail);
                downloader.InvalidMedia -= new IDownloader.InvalidMediaDele(downloader_NotSupportingMedia);
                downloader.LackOfSpace -= new IDownloader.LackOfSpaceDele(downloader_LackOfSpace);
                downloader.ReadyToPlayForSeek -= new IDownloader.DownloadReadyToPalyForSeek(downloader_ReadyToPlayForSeek);
                // Canceled is detached only after CancelAsync, so a Canceled event raised during
                // that call still reaches downloader_Canceled and is logged, while all other
                // handlers are already gone.
                downloader.CancelAsync();
                downloader.Canceled -= new IDownloader.DownloadCanceled(downloader_Canceled);
                downloader = null;
            }
        }

        /// <summary>
        /// Seek 위치 재설정
        /// </summary>
        /// <param name="position"></param>
        public void SetPosition(double position)
        {
            // Does nothing when no download is active, for example after SetClose.
            if (downloader != null)
            {
                downloader.SetPosition(position);
            }
        }
    }
}
