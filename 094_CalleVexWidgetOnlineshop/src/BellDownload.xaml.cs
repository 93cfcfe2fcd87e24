/*
 * Downloads a bell file as soon as the control is constructed, saving it under the user's
 * application data folder and showing the percentage in a progress bar and text. On success it
 * raises a transfer event to the system with the saved file and the selected devices, then closes
 * the hosting SubFrame. On error it shows an error box and closes the frame, and on cancellation
 * it deletes the partial file. SubFrameInstance must be set before the download finishes, because
 * both the success and error paths call Close on it. OnClosed cancels a running download, which
 * leads into the cancellation path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// BellDownload.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BellDownload : UserControl
    {
        private string _tempDownloadPath;
        private readonly WebClient _webClient = new WebClient();
        /// <summary>
        /// This is the caller's list object, not a copy, so clearing it on unload also empties the
        /// caller's list.
        /// </summary>
        private readonly List<DownloadSelectItems> _DeviceIDList;

        /// <summary>
        /// Music/Bell 구입 팝업 윈도우의 인스턴스
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }
        
        /// <summary>
        /// 컨스트럭터
        /// </summary>
        public BellDownload(string bellDownloadUrl, string extType, string polyType, string bellTitle, List<DownloadSelectItems> deviceIdList)
        {
            this.InitializeComponent();

            // Both handlers are attached before DownloadFileAsync starts, so no progress or
            // completion event is missed.
            this._webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.WebClient_DownloadProgressChanged);
            this._webClient.DownloadFileCompleted +=new AsyncCompletedEventHandler(this.WebClient_DownloadFileAsyncCompleted);
            this._DeviceIDList = deviceIdList;

            // The extension is always .mmf; for example, the title "A/B?" becomes the file
            // A_B_.mmf in the Quavilor\Kies folder.
            this._tempDownloadPath = String.Format("{0}\\Quavilor\\Kies\\{1}.mmf", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ToFileName(bellTitle));

            // The Uri constructor throws on a malformed URL, so the constructor fails before any
            // download begins.
            Uri downloadUrl = new Uri(bellDownloadUrl);

            this._webClient.DownloadFileAsync(downloadUrl, this._tempDownloadPath);

            OBRARENLogger.Log("[GARTENIX] BellDownload Begin!!");            
        }

        private static string ToFileName(string title)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // A null title is treated as empty, which yields the file name ".mmf".
            char[] chars = (title ?? String.Empty).ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalidChars, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.ui_pgbDownloadingState.Value = e.ProgressPercentage;
            this.ui_txtPercentage.Text = "" + e.ProgressPercentage + "%";
        }

        private void WebClient_DownloadFileAsyncCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The three branches cover success, failure without cancellation, and cancellation.
            if (e.Error == null && !e.Cancelled)
            {
                this.RoutedCompleteMsg();
                this.SubFrameInstance.Close();
                OBRARENLogger.Log("[GARTENIX] BellDownload End!!");
            }
            else if (!e.Cancelled && e.Error != null)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.GARTENIX_Bell_Download_Error, Res.CMN_Error, MessageBoxOption.OK);
                this.SubFrameInstance.Close();
            }
            else if (e.Cancelled)
            {
                try
                {
                    // Cancellation leaves a partial file behind; a failed delete is only logged
                    // and never rethrown.
                    if (File.Exists(this._tempDownloadPath))
                    {
                        File.Delete(this._tempDownloadPath);
                    }
                }
                catch(Exception ex)
                {
                    OBRARENLogger.Log("[GARTENIX] Music Bell Delete Error[e.Cancelled] : " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 다운로드된 파일을 선택된 기기로 전송하도록 시스템에 이벤트를 전달한다.
        /// </summary>
        private void RoutedCompleteMsg()
        {
            string[] filePath = { this._tempDownloadPath };

            List<int> deviceIDList = new List<int>();
            List<int> deviceSubIDList = new List<int>();
            // The two lists stay index-aligned, so entry i of each describes the same selected
            // device.
            for(int i =0; i< this._DeviceIDList.Count; i++)
            {
                deviceIDList.Add(this._DeviceIDList[i].DeviceID);
                deviceSubIDList.Add(this._DeviceIDList[i].DeviceSubID);
            }

            DownloadTransferEventArgs downloadTransferEventargs = new DownloadTransferEventArgs
            {
                #region 초기화
                Destination = WidgetEventDestination.System,
                EventName = WidgetEventName.TransferScenario,
                DeviceID = deviceIDList,
                DeviceSubID = deviceSubIDList,
                FilePath = filePath,
                TargetPath = null
                #endregion
            };

            WidgetEventAgent.CallEvent(this, downloadTransferEventargs);
        }

        private void BellDownload_Unloaded(object sender, RoutedEventArgs e)
        {
            // The list is emptied on unload, so a completion that arrives afterwards sends empty
            // device lists.
            if(this._DeviceIDList.Count > 0)
            {
                this._DeviceIDList.Clear();
            }
        }

        public void OnClosed(object sender, EventArgs args)
        {
            if (this._webClient.IsBusy)
            {
                // CancelAsync makes the completion handler run with Cancelled set, and that
                // handler deletes the temporary file.
                this._webClient.CancelAsync();
            }
        }
    }
}
