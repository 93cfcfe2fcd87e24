/*
 * One row of the shop's download list: it fetches a single file with WebClient to a sanitized
 * local path, shows progress in its own controls, and post-processes the result. The constructor
 * registers the WebClient with the frame and adds the row to the frame's downloader list box.
 * DownloadFileAsync then starts the transfer, and the completion handler strips a 20-byte result
 * header from MP3s, issues a DRM license, and either pushes the file to the selected devices or
 * licenses it on a worker thread. State changes go out through the static DownloadEvent relay, and
 * ItemClicked removes the row and its client from the frame's lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.IO;

using System.Runtime.InteropServices;
using System.Threading;

using CalleVex.Common.Resources;

using CalleVex.Common.Util;

using CalleVex.Media.DRM;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.Media;
using CalleVex.Common;
using CalleVex.UI.Events;

/// <summary>
/// WebClient의 DoenloadFileAsync(System.Uri, String)를 사용하기 위해서는
/// WebClient 인스턴스의 다음을 재대로 설정하여주어야 합니다.

/// DownloadProgressChanged : 비동기방식다운로드에 대한 이벤트 핸들링 
//  DownloadFileCompleted   : 비동기방식다운로드가 성공하였는지 체크
/// </summary>
/// 

namespace CalleVex.Widget.Onlineshop
{
    //Interaction logic for DownloaderTask.xaml
    public partial class DownloaderTask : UserControl
    {
        // 파일 다운로드시에 전송 가능한 디바이스 목록
        private readonly List<DownloadSelectItems> _DeviceIDList = null;
        private readonly OnlineshopMainWindow _frame = null;		        // OnlineshopMainWindow
        private readonly string _fileName = null;				            // 다운로드 되는 파일의 이름
        private readonly string _fileFullPath = null;                       // 다운로드 되는 파일의 풀경로

        private readonly ListBox _lvDetails = null;    		            // 다운로드 리스트박스 컨트롤

        public WebClient _webClient;			    // 다운로드 파일을 가져오는 웹클라이언트, 웹서버

        private Uri _uriData = null;					                //다운로드할 파일에 대한 URI 
        private long _fileSize = 0;                                     //다운로드하는 파일의 사이즈	
        /// <summary>
        /// Selects the IssueLicense flags in DrmFileIssueLicense: 1 passes false, false, and 2
        /// passes true and the negation of _isRegDevice. Any other value issues no license and
        /// still counts as success.
        /// </summary>
        private int _drmType = 0;
        /// <summary>
        /// When true, the completion handler licenses the file on the UI thread and sends it to the
        /// devices in _DeviceIDList. When false, it only licenses the file, on a worker thread.
        /// </summary>
        bool _isTransferDevice = false;
        bool _isRegDevice = false;
        /// <summary>
        /// _isCancel and _isError make a later ItemClicked raise CancelFileDelete;
        /// _isBeginDownloading, set only by DownloadFileAsync, stops DeleteDownloadList from being
        /// raised for rows that were started.
        /// </summary>
        bool _isCancel = false;
        bool _isError = false;
        bool _isBeginDownloading = false;

        private string _targetPath;                                     //다운로드 저장위치

        //constructor

        public DownloaderTask(string uriString, string downloadFileName, OnlineshopMainWindow frame ,List<DownloadSelectItems> deviceID , bool transferDevice , int drmType , bool isRegDevice, string targetPath)
            : this(new Uri(uriString), downloadFileName, frame, deviceID , transferDevice , drmType , isRegDevice, targetPath)
        {
        }

        /// <summary>
        /// Splits downloadFileName at its last backslash: the directory part is kept as given and
        /// only the name after it is sanitized. The path must therefore contain a backslash, or
        /// Substring(0, -1) throws. For example "C:\Music\a:b?&lt;c&gt;.mp3" gives _fileName
        /// "a_b_(c).mp3" and _fileFullPath "C:\Music\a_b_(c).mp3".
        /// </summary>
        public DownloaderTask(Uri uriData, string downloadFileName, OnlineshopMainWindow frame, List<DownloadSelectItems> deviceID , bool transferDevice , int drmType , bool isRegDevice, string targetPath)
        {
            InitializeComponent();

            this._targetPath = targetPath;

            int n = downloadFileName.LastIndexOf("\\");
            string file_name = downloadFileName.Substring(n + 1, downloadFileName.Length - n -1).Replace(":","_");
            file_name = file_name.Replace("?", "_");
            file_name = file_name.Replace("<", "(");
            file_name = file_name.Replace(">", ")");
            file_name = file_name.Replace("|", "_");
            file_name = file_name.Replace("\\", "_");
            file_name = file_name.Replace("/", "_");

            this._fileFullPath = downloadFileName.Substring(0, n);

            this._fileFullPath = this._fileFullPath + "\\" + file_name;

            this._fileName = file_name;
            this._frame = frame;

            // Each task owns one WebClient; ItemClicked removes it from frame.WebClientList again
            // when the row is deleted.
            this._webClient = new WebClient();
            frame.WebClientList.Add(this._webClient);

            this._uriData = uriData;
            this._lvDetails = this._frame.DownloadTask.ui_lsvDownloaderList;
            this._isTransferDevice = transferDevice;
            this._DeviceIDList = deviceID;
            this._drmType = drmType;
            this._isRegDevice = isRegDevice;

            // Without the list box, neither the progress handler nor the completion handler is
            // attached and the row is never shown, so none of the post-processing below would run.
            if (this._lvDetails != null)
            {
                this._webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
                this._webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(WebClient_DownloadFileAsyncCompleted);
                ui_txtFileName.Text = file_name;
                this._lvDetails.Items.Add(this);
            }
        }

        /// <summary>
        /// Runs when the WebClient finishes. Success post-processes the file, while error and
        /// cancel show their status and delete the partial file. Every path that reaches the end
        /// raises CompletedDownload and replaces the Cancel button with Delete.
        /// </summary>
        private void WebClient_DownloadFileAsyncCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                this.ui_txtPercentage.Text = Res.GARTENIX_Complete;

                // 2012.09.28
                // 음원 다운로드받을때 앞에 DRM 포멧용으로 붙인 20글자에 대해 0으로 패딩이 들어오는 경우 방어코드 추가함
                string ext = Path.GetExtension(this._fileFullPath);

                // Only files with an .mp3 extension, in any letter case, get the result-header
                // check; other types go straight to licensing.
                if (ext.ToLower().Equals(".mp3"))
                {
                    // 18 bytes is the length of the text "<RESULT>0</RESULT>", which is enough to
                    // test both the tag and the success code.
                    byte[] bytes = new byte[18];
                    using (FileStream fs = new FileStream(this._fileFullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        FileStream writer = null;
                        MemoryStream m_stSytebexLallBacking = new MemoryStream();
                        // The whole file is read into memory so the body can be rewritten from the
                        // buffer after the header test.
                        Byte[] readAllBytes = new Byte[fs.Length];
                        fs.Read(readAllBytes, 0, (int)fs.Length);

                        // Math.Min keeps short files from overrunning the copy; bytes past the
                        // file's end stay zero before ASCII decoding.
                        System.Array.Copy(readAllBytes, bytes, Math.Min(18, readAllBytes.Length));
                        string readAllBytesChange = System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);

                        // : XML 형식이라고 판단되는 경우 파싱 ( 뒤 2byte 는 인코딩 정보를 나타내는 것이라 굳이 비교 범위에 넣지 않고 딱 XML 태그 부분까만 비교함. )
                        if (readAllBytesChange.Substring(0, 8).CompareTo("<RESULT>") == 0)
                        {
                            // : XML 파일 파싱
                            if (readAllBytesChange.Substring(0,18).CompareTo("<RESULT>0</RESULT>") == 0)
                            {
                                // - XML 파일 자르기
                                try
                                {
                                    // Shifts everything after the 20-byte header to offset 0 and
                                    // truncates the file: a 4,000,020-byte download is rewritten
                                    // from offset 20 and ends at 4,000,000 bytes.
                                    fs.Seek(0, SeekOrigin.Begin);
                                    fs.Write(readAllBytes, 20, readAllBytes.Length - 20);   // '20' 은 SytebexAll 에서 음원에 적용하는 DRM 포멧 길이
                                    fs.SetLength(readAllBytes.Length - 20);
                                }
                                catch (IOException ioex)
                                {
                                    OBRARENLogger.Log("[GARTENIX] Downloaded File IO Error : " + ioex.ToString());
                                }
                            }
                            else
                            {

                                // Any other result code leaves the file as downloaded and goes on
                                // to licensing.
                                OBRARENLogger.Log("[GARTENIX] SyteBex Packaging Error!!");
                                // 자르기 수행 안하고 그냥 종료                        
                            }
                        }
                        else
                        {
                            // : XML 파일이 아님
                            // - 그냥 덮어 씌우기 로직
                            try
                            {
                                // Files without the header are written back from the buffer read
                                // above.
                                writer = File.Create(this._fileFullPath);
                                writer.Write(readAllBytes, 0, readAllBytes.Length);
                            }
                            catch (IOException ioex)
                            {
                                OBRARENLogger.Log("[GARTENIX] Downloaded File IO Error : " + ioex.ToString());
                            }
                        }

                        if (m_stSytebexLallBacking != null)
                        {
                            m_stSytebexLallBacking.Close();
                        }
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                }


                // Licensing and device transfer run only when the downloaded file is present;
                // otherwise only a log line is written.
                if (File.Exists(this._fileFullPath))
                {
                    try
                    {
                        if (_isTransferDevice)
                        {
                            // NULLTYPE skips the media-type check, so any AUDIO or VIDEO file is
                            // accepted. A failed license returns before the device transfer, the
                            // CompletedDownload event and the button swap.
                            bool isLicenseOK = DrmFileIssueLicense(this._fileFullPath, false, EMediaType.NULLTYPE);

                            if (!isLicenseOK) return;

                            RoutedCompleteMsg(this._fileFullPath);
                        }

                        else
                        {
                            // The worker only calls DrmFileIssueLicense and discards its result.
                            // The surrounding try covers starting the thread, not the work done on
                            // it.
                            Thread tempThread = new Thread(CopyToSaveFolderThread);        //thread를 사용하는 이유 : 파일의 크기가 클때 엠프에 이동하는 속도가 너무느려서 사용함
                            tempThread.Start();                           
                        }                        
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log("[GARTENIX] Downloaded File Copy Error : " + ex.ToString());
                    }
                }

                else
                {
                    OBRARENLogger.Log("[GARTENIX] Downloaded File Exist Error : File.Exists(_fileFullPath)");
                }

            }

            else if (!e.Cancelled && e.Error != null)
            {
                // _isError makes a later ItemClicked raise CancelFileDelete; the partial file is
                // then deleted, and any failure is logged.
                this.ui_txtPercentage.Text = Res.CMN_Error;
                RaiseDownloadEvent(sender, DownloadEventName.DownloadError);
                _isError = true;
                try
                {
                    if (File.Exists(_fileFullPath))
                    {
                        File.Delete(_fileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[GARTENIX] Downloaded File Delete Error[e.Error] : " + ex.ToString());
                }
            }

            // Checked separately from the branches above: a cancelled download raises
            // CancelDownload here and still gets CompletedDownload below.
            if (e.Cancelled)
            {
                this.ui_txtPercentage.Text = Res.CMN_Cancel;

                RaiseDownloadEvent(sender, DownloadEventName.CancelDownload);

                try
                {
                    if (File.Exists(_fileFullPath))
                    {
                        File.Delete(_fileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[GARTENIX] Downloaded File Delete Error[e.Cancelled] : " + ex.ToString());

                }
            }

            //끝나면 몬가 처리
            RaiseDownloadEvent(sender, DownloadEventName.CompletedDownload);

            // Reverses the swap made in DownloadFileAsync, so the row shows Delete instead of
            // Cancel.
            ui_btnDeleteTask.Visibility = Visibility.Visible;
            ui_btnCancelTask.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Wraps eventName in DownloadEventArgs and sends it through the static DownloadEvent relay
        /// with the given sender. That sender is the WebClient when called from the completion
        /// handler and the click's sender when called from ItemClicked.
        /// </summary>
        private void RaiseDownloadEvent(Object sender, DownloadEventName eventName)
        {
            DownloadEventArgs eventArgs = new DownloadEventArgs();
            eventArgs.EventName = eventName;
            DownloadEvent.GenerateDownloadEvent(sender, eventArgs);
        }

        /// <summary>
        /// Worker-thread body: issues the license for the downloaded file with no media-type check
        /// and drops the result.
        /// </summary>
        private void CopyToSaveFolderThread()
        {
            bool isLicenseOK = DrmFileIssueLicense(this._fileFullPath, false, EMediaType.NULLTYPE);
        }

        /// <summary>
        /// Stores the total size and shows received/total. For example, 1,572,864 of 3,145,728
        /// bytes reads "1.5 Mb/3 Mb", with the bar at 50.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            this._fileSize = e.TotalBytesToReceive;
            this.ui_pgbState.Value = (double)e.ProgressPercentage;
            this.ui_txtPercentage.Text = string.Format("{0}/{1}", GetHumanReadableFileSize(e.BytesReceived), GetHumanReadableFileSize(this._fileSize));
        }

        /// <summary>
        /// Integer division picks the largest unit that yields at least 1, then the double division
        /// is rounded to two places. So 1536 gives "1.5 Kb", 5,000,000 gives "4.77 Mb", and 1023 or
        /// any negative value stays in bytes.
        /// </summary>
        public static string GetHumanReadableFileSize(long byteFileSize)
        {            
            if ((byteFileSize / (1024 * 1024 * 1024)) > 0)
            {
                return string.Format("{0} Gb", Math.Round((double)byteFileSize / (1024 * 1024 * 1024), 2));
            }
            if ((byteFileSize / (1024 * 1024)) > 0)
            {
                return string.Format("{0} Mb", Math.Round((double)byteFileSize / (1024 * 1024), 2));
            }
            if (byteFileSize / 1024 > 0)
            {
                return string.Format("{0} Kb", Math.Round((double)byteFileSize / 1024, 2));
            }
            return string.Format("{0} b", byteFileSize);
        }

        /// <summary>
        /// Reads the file's media type, keeps only its top 8 bits as the AUDIO or VIDEO container,
        /// and rejects the file when contentsType is set and differs. With isJustCounting true no
        /// license is issued, and AUDIO or VIDEO returns true.
        /// </summary>
        public bool DrmFileIssueLicense(string filePath, bool isJustCounting, EMediaType contentsType)
        {
            DRMManager DRMMgr = new DRMManager();
            MediaFileManager MediaFileMgr = new MediaFileManager();

            //1. 원본 파일에서 Contents Type을 추출한다.
            EMediaType eOriginalContentsType = FileFormat.Instance.RetrieveFileMediaType(filePath);

            // 상위 8bit 가 컨테이너(음악/비디오) 구분
            EMediaType eOriginalContentFormat = (EMediaType)(int)((int)eOriginalContentsType & 0xFF000000L);

            // 요청 타입과 원본 파일의 미디어타입이 다르면 실패 처리
            if ((contentsType != EMediaType.NULLTYPE) &&
                (eOriginalContentFormat != contentsType))
            {
                return false;
            }

            bool ret = true;

            switch (eOriginalContentFormat)
            {
                case EMediaType.AUDIO: // 음악
                    {
                        if (isJustCounting == false)
                        {
                            int retErrorCode = 0;
                            string tmpFileFullPath = "";

                            bool isIssuedSuccess = true;

                            //라이센스 발급
                            switch (eOriginalContentsType)
                            {
                                // Among audio files only MP3 gets a license; other audio subtypes
                                // keep isIssuedSuccess true and report success.
                                case EMediaType.MP3: // 원본이 MP3 인 경우

                                    if (_drmType == 1)
                                    {
                                        // The user id and number are read from
                                        // _frame.LoginUserInfoData at the moment of issuing, and
                                        // the output path is passed empty.
                                        isIssuedSuccess = DRMMgr.IssueLicense(this._frame.LoginUserInfoData._userId, this._frame.LoginUserInfoData._userNo, filePath, tmpFileFullPath, ref retErrorCode, false, false);

                                    }
                                    else if (_drmType == 2)
                                    {
                                        isIssuedSuccess = DRMMgr.IssueLicense(this._frame.LoginUserInfoData._userId, this._frame.LoginUserInfoData._userNo, filePath, tmpFileFullPath, ref retErrorCode, true, !_isRegDevice);
                                    }

                                    break;
                            }

                            // Audio failures show a message box with the error code and path,
                            // while video failures below are only logged.
                            if (isIssuedSuccess == false)
                            {
                                string errMsg = string.Format(Res.GARTENIX_IssuseLicense_Error, retErrorCode.ToString(), filePath);
                                WidgetEventAgent.MessageBoxPopup(this, errMsg, Res.CMN_Error);

                                ret = false;
                            }
                        }

                        break;
                    }// end case
                case EMediaType.VIDEO: // 비디오
                    {
                        if (isJustCounting == false)
                        {
                            int retErrorCode = 0;
                            string tmpFileFullPath = "";

                            bool isIssuedSuccess = true;                            

                            // Uses the same _drmType mapping as for MP3, but applies it to every
                            // video subtype.
                            if (_drmType == 2)
                            {
                                isIssuedSuccess = DRMMgr.IssueLicense(this._frame.LoginUserInfoData._userId, this._frame.LoginUserInfoData._userNo, filePath, tmpFileFullPath, ref retErrorCode, true, !_isRegDevice);
                            }
                            else if (_drmType == 1)
                            {
                                isIssuedSuccess = DRMMgr.IssueLicense(this._frame.LoginUserInfoData._userId, this._frame.LoginUserInfoData._userNo, filePath, tmpFileFullPath, ref retErrorCode, false, false);
                            }

                            if (isIssuedSuccess == false)
                            {
                                OBRARENLogger.Log( "[GARTENIX] Video IssuseLicense Error : " + retErrorCode.ToString());

                                ret = false;
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Files whose container is neither AUDIO nor VIDEO always fail, even when
                        // isJustCounting is true.
                        ret = false; // error
                        break;
                    }//end default
            }//end switch

            return ret;
        }

        /// <summary>
        /// Sends the file to each selected target by scanning the connected devices for every
        /// DownloadSelectItems entry. With ExternalDeviceID 0 the connection id must equal
        /// DeviceID; otherwise it must equal ExternalDeviceID. It then picks the parent's
        /// connection with that id whose VolumeInfo matches DeviceSubID and requests the download
        /// on it. The connection passed stays null when no volume matches.
        /// </summary>
        private void RoutedCompleteMsg(string filePath)
        {
            // RequestDownload takes an array of paths; this call always sends just the one file.
            string[] downloadFullPath = new string[1];
            downloadFullPath[0] = filePath;

            // 이 기기에 연결된 Exernal / Internal Memory 정보 조회
            List<DeviceItemMgr> connectList = DeviceDownloadHelper.GetDeviceList() as List<DeviceItemMgr>;

            for (int j = 0; j < _DeviceIDList.Count; j++)
            {
                foreach (var connect in connectList)
                {
                    // '컴퓨터 직접 끌어다 놓기' 다운로드는 Internal/External Memory 선택이 불가
                    if (_DeviceIDList[j].ExternalDeviceID == 0 && connect.DeviceConnection.DeviceConnectionID == _DeviceIDList[j].DeviceID)
                    {
                        IDeviceConnection deviceConnection = null;
                        foreach (var deviceConnection2 in connect.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            if (_DeviceIDList[j].DeviceSubID == (int)VolumeInfo.INTERNAL &&
                                deviceConnection2.VolumeInfo == VolumeInfo.INTERNAL &&
                                deviceConnection2.DeviceConnectionID == _DeviceIDList[j].DeviceID)
                            {
                                deviceConnection = deviceConnection2;
                                break;
                            }
                            else if (_DeviceIDList[j].DeviceSubID == (int)VolumeInfo.EXTERNAL &&
                                deviceConnection2.VolumeInfo == VolumeInfo.EXTERNAL &&
                                deviceConnection2.DeviceConnectionID == _DeviceIDList[j].DeviceID)
                            {
                                deviceConnection = deviceConnection2;
                                break;
                            }
                        }

                        // One request is made for every connected entry that matches, so
                        // duplicates in either list produce repeated requests.
                        DeviceDownloadHelper.RequestDownload(deviceConnection, downloadFullPath, null, true);
                    }
                    else if (connect.DeviceConnection.DeviceConnectionID == _DeviceIDList[j].ExternalDeviceID)
                    {
                        IDeviceConnection deviceConnection = null;
                        foreach (var deviceConnection2 in connect.DeviceConnection.Parent.DeviceConnectionList)
                        {
                            if (_DeviceIDList[j].DeviceSubID == (int)VolumeInfo.INTERNAL &&
                                deviceConnection2.VolumeInfo == VolumeInfo.INTERNAL &&
                                deviceConnection2.DeviceConnectionID == _DeviceIDList[j].ExternalDeviceID)
                            {
                                deviceConnection = deviceConnection2;
                                break;
                            }
                            else if (_DeviceIDList[j].DeviceSubID == (int)VolumeInfo.EXTERNAL &&
                                deviceConnection2.VolumeInfo == VolumeInfo.EXTERNAL &&
                                deviceConnection2.DeviceConnectionID == _DeviceIDList[j].ExternalDeviceID)
                            {
                                deviceConnection = deviceConnection2;
                                break;
                            }
                        }

                        DeviceDownloadHelper.RequestDownload(deviceConnection, downloadFullPath, null, true);
                    }
                }

            }
        }

        /// <summary>
        /// A click while the WebClient is busy only cancels and keeps the row, leaving the
        /// completion handler to show the cancel state. A later click raises CancelFileDelete after
        /// a cancel or error, and DeleteDownloadList if the download never started. It then removes
        /// the row from the list box, its WebClient from frame.WebClientList and itself from
        /// frame.DownloadTasks.
        /// </summary>
        public void ItemClicked(object sender, RoutedEventArgs e)
        {
            if (this._webClient.IsBusy)
            {
                this._webClient.CancelAsync();
                this._isCancel = true;
                return;
            }

            this._webClient.CancelAsync();
            //Cancel of CustomDialog
            if (this._isCancel || this._isError)
            {
                RaiseDownloadEvent(sender, DownloadEventName.CancelFileDelete);
            }
            if (!this._isBeginDownloading)  // 다운로드가 시작되지 않고 List에서 지워지면 count를 차감해줌
            {
                RaiseDownloadEvent(sender, DownloadEventName.DeleteDownloadList);
            }

            this._lvDetails.Items.Remove(this);
            this._frame.WebClientList.Remove(this._webClient);
            this._frame.DownloadTasks.Remove(this);
        }

        /// <summary>
        /// Must follow construction. _isBeginDownloading is set before the call so that ItemClicked
        /// no longer raises DeleteDownloadList for this row. Only a WebException from starting is
        /// caught and logged; transfer errors arrive in the completion handler.
        /// </summary>
        public void DownloadFileAsync()
        {
            try
            {
                ui_btnDeleteTask.Visibility = Visibility.Collapsed;
                ui_btnCancelTask.Visibility = Visibility.Visible;

                _isBeginDownloading = true;

                this._webClient.DownloadFileAsync(this._uriData, this._fileFullPath);
            }
            catch (WebException err)
            {
                OBRARENLogger.Log( "[GARTENIX]  DownloadDataAsync() Error : " + err.ToString());
            }
        }

        /// <summary>
        /// Cancels without removing the row; the flag makes the next ItemClicked raise
        /// CancelFileDelete.
        /// </summary>
        public void DownloadCancel()
        {
            this._webClient.CancelAsync();
            this._isCancel = true;
        }

        //current open인 download task를 닫으면 이것을 호출

        private void DownloaderTask_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
