/*
 * Manages the main frame's pop-up sub-frames, the background update check, and widget catalogue
 * download and installation. PopupSubFrame registers a SubFrame in the current stage's list,
 * places it on the canvas, wires its events to MainFrame and the dock, and shows it;
 * CascadeSubFrames and UnSelectSubFrame work on that same per-stage list. The update check runs a
 * BackgroundProcess on a worker thread and marshals its result back to the dispatcher, where
 * CheckUpdateComplete stores the user's chosen delay date that the next check compares against
 * today. Widget installs are serialized through _installWidgetQueue: item [0] is always the one in
 * progress, worker threads report its progress through the dispatcher, and
 * WidgetInstallEndInThread drops the head and starts the next entry.
 */
#pragma warning disable 1591

namespace CalleVex.MainStage
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using CalleVex.UI.Controls;
    using CalleVex.Common.Util;
    using System.Collections.Generic;
    using System.Xml;
    using System.Net;
    using System.IO;
    using CalleVex.UI.Events;
    using System.Windows.Threading;
    using System.Threading;
    using Microsoft.Win32;
    using System.Diagnostics;
    using CalleVex.UI.Common;
    using CalleVex.UI.Dialogs;
    using CalleVex.Update.Util;

    /// <summary> 
    /// Description for MainFrame.
    /// </summary>
    public partial class MainFrame : UserControl, IWidgetManager, IManageSubFrame
    {
        /// <summary>
        /// SubFrameContents 가 포함된 새로은 Skewer window를 나타 나게 합니다.
        /// </summary>
        /// <param name="subFrame">SubFrameContents가 포함된 Skewer</param>
        /// <param name="isModal">모달 상태를 설정합니다.</param>
        public bool PopupSubFrame(SubFrame subFrame, bool isModal)
        {
            // A null frame is logged and refused; the caller gets false and nothing is registered
            // or shown.
            if (subFrame == null)
            {
                OBRARENLogger.Log("PopupSubFrame fail");
                return false;
            }
            // 이미 비활성화된 확인 Dialog가 있을때는 새로운 개체를 팝업하지 못하게
            if (!subFrame.CanPopup())
            {
                return false;
            }

            // popup하는 대상 SubFrame의 refrenceCnt를 증가시켜준다.
            ReferenceMonitor.AddReference(subFrame);

            // The canvas size is handed to the frame before it is positioned, so the frame's own
            // fit checks such as IsFullyVisible have the area to test against.
            subFrame.MainCanvasSize = new Size(ui_cvsMain.ActualWidth, ui_cvsMain.ActualHeight);
            // 팝업 대상을 화면 내에 위치 시켜주고 팝업 대상이 우선적으로 보이도록 Width, Height를 설정한다.

            subFrame.SetValue(SubFrame.VisibilityProperty, Visibility.Collapsed);

            // The frame joins both the pop-up collection and the current stage's list. Placement
            // below and CascadeSubFrames/UnSelectSubFrame rely on it being the last entry of the
            // stage list.
            try
            {
                this.PopupSubFrameCollection.Add(subFrame);

                _LoadedSubFrameList[_currStageIndex].Add(subFrame);
            }
            catch (Exception)
            {
            }

            // 위치 조정 최소 값
            subFrame.WidgetDockHeight = ui_WidgetDock.ActualHeight;

            // Placement has three cases: a saved startup rectangle is restored; otherwise a frame
            // with a fully visible owner is centered over that owner; otherwise root frames
            // cascade from an earlier root frame, and anything left is flagged to be centered.
            if (subFrame.WidgetStartupRect != Rect.Empty)
            {

                subFrame.Left = subFrame.WidgetStartupRect.Left;
                subFrame.Top = subFrame.WidgetStartupRect.Top;
                subFrame.Height = subFrame.WidgetStartupRect.Height;
                subFrame.Width = subFrame.WidgetStartupRect.Width;
                if (!subFrame.IsFullyVisible())
                {
                    // If the restored rectangle does not fit, the frame is centered and its top is
                    // clamped at 0. Example: canvas 1000x600 and frame 400x700 give Left = 500 -
                    // 200 = 300 and Top = 300 - 350 = -50, clamped to 0.
                    subFrame.Left = ui_cvsMain.ActualWidth / 2 - subFrame.Width / 2;
                    subFrame.Top = ui_cvsMain.ActualHeight / 2 - subFrame.Height / 2 > 0 ?
                                        ui_cvsMain.ActualHeight / 2 - subFrame.Height / 2 : 0;
                }
            }
            else if (subFrame.OwnerFrame != null && subFrame.OwnerFrame.IsFullyVisible())
            {
                // Horizontally centered over the owner: an owner at Left 100 and Width 600 with a
                // 200-wide child gives 100 + 300 - 100 = 300.
                subFrame.Left = subFrame.OwnerFrame.Left + subFrame.OwnerFrame.Width / 2 - subFrame.Width / 2;

                if (subFrame.OwnerFrame.Top + subFrame.OwnerFrame.Height / 2 - subFrame.Height / 2 > 0)
                {
                    // When the centered top stays positive it is moved down a further 12 pixels.
                    // Otherwise the frame is pinned to the canvas top.
                    subFrame.Top = subFrame.OwnerFrame.Top + subFrame.OwnerFrame.Height / 2 - subFrame.Height / 2 + 12;
                }
                else
                {
                    subFrame.Top = 0;
                }
            }
            else
            {
                // isExisted records whether an earlier root frame was found to cascade from. If
                // none is found, the frame is marked for center placement instead.
                bool isExisted = false;
                if (subFrame.IsRootFrame)
                {
                    // The scan walks backwards from the newest entry. The frame itself was just
                    // appended at the end and is skipped by the reference check, so the nearest
                    // earlier root frame not yet moved by the user is picked.
                    for (int i = _LoadedSubFrameList[_currStageIndex].Count - 1; i >= 0 ; --i)
                    {
                        double margin = 40;
                        if (_LoadedSubFrameList[_currStageIndex][i] != subFrame
                            && _LoadedSubFrameList[_currStageIndex][i].IsRootFrame
                            && !_LoadedSubFrameList[_currStageIndex][i].isAlreadyMoved)
                        {
                            // The frame is offset 40 pixels right and down from that root frame,
                            // wrapping to (40,40) if it would cross the canvas edge. Example: a
                            // previous frame at (100,80) on a 1000x700 canvas with a 300x200 frame
                            // gives 440 <= 1000 and 320 <= 700, so the new frame goes to
                            // (140,120).
                            if (_LoadedSubFrameList[_currStageIndex][i].Left + margin + subFrame.Width > ui_cvsMain.ActualWidth
                                || _LoadedSubFrameList[_currStageIndex][i].Top + margin + subFrame.Height > ui_cvsMain.ActualHeight)
                            {
                                subFrame.Left = margin;
                                subFrame.Top = margin;
                            }
                            else
                            {
                                subFrame.Left = _LoadedSubFrameList[_currStageIndex][i].Left + margin;
                                subFrame.Top = _LoadedSubFrameList[_currStageIndex][i].Top + margin;
                            }
                            isExisted = true;
                            break;
                        }
                    }
                }

                if (!isExisted)
                {
                    subFrame.IsPopupedCenterPosition = true;
                }
            }
            // Handlers are attached on every call and are never detached here, so the frame's
            // close, select, unselect, minimize and maximize events reach MainFrame for as long as
            // the frame exists.
            OBRARENLogger.Log("SubFramePopup : SubFrameClose 연결");
            // popup된 SubFrame 가 가지고 있는 SubFrameContents의 SubFrameClose 이벤트에
            // MainFrame의 OnSubFrameClose를 연결시켜 컨텐츠가 닫기 버튼을 통해 닫혔을시 OnSubFrameClose가 처리해 준다....
            subFrame.SubFrameClose += new SubFrameEventHandler(OnSubFrameClose);
            // 이하 비슷한 이유로 SubFrameSelect, SubFramUnselect, SubFrameMinimize 등 이벤트에도 MainFrame의 핸들러를 연결하고 있다.
            subFrame.SubFrameSelect += new SubFrameEventHandler(OnSubFrameSelect);
            subFrame.SubFrameUnSelect += new SubFrameEventHandler(OnSubFrameUnSelect);
            subFrame.SubFrameMinimize += new SubFrameEventHandler(OnSubFrameMinimize);

            // Minimize has a second subscriber, so the widget dock also reacts when the frame is
            // minimized.
            subFrame.SubFrameMinimize += new SubFrameEventHandler(ui_WidgetDock.OnSubFrameMinimize);
            subFrame.SubFrameMaximize += new SubFrameEventHandler(OnSubFrameMaximize);

            // Popup runs only after the size, position and handlers are set, so the frame appears
            // already placed and wired. isModal is passed through unchanged.
            subFrame.Popup(isModal);

            return true;
        }

        private void UpdateCheckTimer(object sender, EventArgs e)
        {
            // The timer is stopped first, so this tick handler runs only once per timer start.
            this._updateTimer.Stop();

            List<string> tempList = new List<string>();
            // The registry's uninstalled-widget namespace list is reset to an empty array before
            // the update check starts.
            RegistryManager.UninstallWidgetNamespaces = tempList.ToArray();

            // The update mode comes from the running App and is passed straight to
            // UpdateAgentbgProcessStart.
            UpdateAgentbgProcessStart(((App)System.Windows.Application.Current).UpdateMode);
        }
        bool IsNeedUpdate
        {

            get
            {
                return false;
            }
        }

        /// <summary>
        /// Starts an asynchronous update check unless a stored postpone date lies in the future.
        /// The mode is kept in _updateMode, which CheckUpdateComplete and DownloadWidgetInfos read
        /// later.
        /// </summary>
        public void UpdateAgentbgProcessStart(string mode)
        {
            DateTime oneDayCheckTime;
            string oneDayCheckStr = "";

            // Mode "A" is replaced by the mode stored in the registry, so the "T" test below sees
            // the resolved value.
            if (mode == "A")
                mode = RegistryManager.GetUpdateMode();

            //기간 설정이 아니라면
            if (mode != "T")
            {
                try
                {
                    //하루 지연 설치가 되어있다면..
                    oneDayCheckStr = (string)RegistryManager.GetValueEx("", "NextUpdateCheck"
                                                   , Microsoft.Win32.RegistryValueKind.String);
                    // A missing or empty NextUpdateCheck value means no postponement. A value that
                    // fails to parse is traced in the catch block and the check goes ahead.
                    if (oneDayCheckStr != null && oneDayCheckStr != "")
                    {
                        oneDayCheckTime = DateTime.Parse(oneDayCheckStr);
                        // The comparison is strictly greater than: a stored date of tomorrow skips
                        // the check, while a date of today or earlier lets it run.
                        // CheckUpdateComplete writes these dates.
                        if (oneDayCheckTime > DateTime.Today)
                            return;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            {

                // The completion handler is attached before the thread starts, so no result can be
                // missed. The event is raised on the worker thread.
                BackgroundProcess bgProcess = new BackgroundProcess();
                bgProcess.completeEvent += new CompleteEventHandler(bgProcess_completeEvent);

                bgProcess.UpdateTempFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\UpdateTemp";
                bgProcess.InstallFolderPath = RegistryManager.WorkingFolder.TrimEnd('\\');
                bgProcess.UpdateMode = mode;
                // _updateMode is set here, before the worker starts, so the completion path and
                // the widget catalogue request both see this run's mode.
                _updateMode = mode;
                System.Threading.Thread checkThread = new System.Threading.Thread(new ThreadStart(bgProcess.AgentUpdateProcess));
                checkThread.Start();
            }
        }

        delegate void DispatcherDelegateEx(uint endResult, string version, string verDescription);
        /// <summary>
        /// Runs on the BackgroundProcess worker thread. BeginInvoke queues CheckUpdateComplete on
        /// the UI dispatcher and returns without waiting, because the result handler shows UI.
        /// </summary>
        private void bgProcess_completeEvent(uint endResult, string version, string verDescription)
        {
            DispatcherDelegateEx eventDelegate = new DispatcherDelegateEx(CheckUpdateComplete);
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, eventDelegate, endResult, version, verDescription);
        }


        /// <summary>
        /// Runs on the UI thread. Only StatusSoftwareUpdate and, in mode "T", StatusNoUpdate
        /// produce any visible effect; every other result code ends without action. Exceptions are
        /// traced, not rethrown.
        /// </summary>
        private void CheckUpdateComplete(uint endResult, string version, string verDescription)
        {
            try
            {
                switch (endResult)
                {
                    case (uint)UPDATE_RESULT.StatusSoftwareUpdate:
                        // The pop-up returns a flags value, so a postpone choice and the Update
                        // flag are tested separately below.
                        UpdateSettingPopupResult popRst = UpdateSettingPopup.UpdateSettingPopupWindow(this, verDescription);

                        // Only the first matching postpone flag is applied. Cancel clears the
                        // stored date, and each delay stores a future date that the next
                        // UpdateAgentbgProcessStart compares with today. Example:
                        // UpdateDelayThreeDay stores today + 3, so checks are skipped until that
                        // day arrives.
                        if ((popRst & UpdateSettingPopupResult.UpdateCancel) > 0)
                        {
                            RegistryManager.DelUpdateTime();
                        }
                        else if ((popRst & UpdateSettingPopupResult.UpdateDelayOneDay) > 0)
                        {
                            RegistryManager.SetUpdateTime(DateTime.Today.AddDays(1));
                        }
                        else if ((popRst & UpdateSettingPopupResult.UpdateDelayThreeDay) > 0)
                        {
                            RegistryManager.SetUpdateTime(DateTime.Today.AddDays(3));
                        }
                        else if ((popRst & UpdateSettingPopupResult.UpdateDelayOneWeek) > 0)
                        {
                            RegistryManager.SetUpdateTime(DateTime.Today.AddDays(7));
                        }
                        else if ((popRst & UpdateSettingPopupResult.UpdateDelayTwoWeek) > 0)
                        {
                            RegistryManager.SetUpdateTime(DateTime.Today.AddDays(15));
                        }
                        else if ((popRst & UpdateSettingPopupResult.UpdateDelayOneMonth) > 0)
                        {
                            RegistryManager.SetUpdateTime(DateTime.Today.AddMonths(1));
                        }

                        // The Update flag is tested independently of the postpone flags. It clears
                        // _forcedMainWindowClose and has the main window close and run the update
                        // agent with the stored mode.
                        if ((popRst & UpdateSettingPopupResult.Update) > 0)
                        {
                            _forcedMainWindowClose = false;
                            ((MainWindow)Application.Current.MainWindow).CloseNUpdateAgentExecute(_updateMode);
                        }
                        break;
                        // 최신 버전 이면
                    case (uint)UPDATE_RESULT.StatusNoUpdate:
                        // The up-to-date message is shown only when the check ran in mode "T". In
                        // other modes a no-update result stays silent.
                        if (_updateMode == "T")
                        {
                            WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.MST_lastest_version);
                        }
                        break;

                    // 네트웍 상태가 좋지 않을때
                    case (uint)UPDATE_RESULT.IsUpdateError:
                        break;
                    // Update Agent 다운로드 실패
                    case (uint)UPDATE_RESULT.IsBackCheckError:
                        break;
                    // 업데이트 종류를 다운로드 못한경우
                    case (uint)UPDATE_RESULT.IsGetTypeListError:
                        break;
                    // 펌웨어 파일 다운로드는 실패한 경우
                    case (uint)UPDATE_RESULT.UpdateDownloadError:
                        break;
                    // 펌웨어 파일을 받은 후에 드라이버 설치 준비 작업에서 실패한 경우
                    case (uint)UPDATE_RESULT.PreProcessError:
                        break;
                    // 드라이버 설치 준비 작업은 완료 했으나, 업데이트에 실패한 경우
                    case (uint)UPDATE_RESULT.UpdateDriverError:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns the widget catalogue for this installation. The first successful result is
        /// cached in _widgetinfoList and returned on later calls. Any failure returns null without
        /// caching, so the next call tries the server again.
        /// </summary>
        public AddableWidgetInfo[] DownloadWidgetInfos()
        {
            if (this._widgetinfoList != null)
            {
                return this._widgetinfoList;
            }

            string requestURL;
            StreamReader objReader;
            Stream stream;
            string sResponse;
            String localVer;
            String regionCode;
            String langCode;
            string fullLanguageCode;
            String serverUrl;
            try
            {
                String softwareKeyName = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
                localVer = (string)Microsoft.Win32.Registry.GetValue(softwareKeyName, "LocalVer", "0.0.0.0");
                regionCode = (string)Microsoft.Win32.Registry.GetValue(softwareKeyName, "Region", "0.0.0.0");
                fullLanguageCode = (string)Microsoft.Win32.Registry.GetValue(softwareKeyName, "Language", "0.0.0.0");
                // The language code is cut at the last '-', so "en-US" yields "en". A value with
                // no '-' makes Substring throw inside the try, and the method then returns null.
                langCode = fullLanguageCode.Substring(0, fullLanguageCode.LastIndexOf('-'));
                serverUrl = (string)Microsoft.Win32.Registry.GetValue(softwareKeyName, "ServerUrl", "0.0.0.0");
                // The query string is built from the stored region, local version, language codes
                // and the current _updateMode as statusFlag.
                requestURL = serverUrl + "/CreateXMLServlet?" +
                    "regionCode=" + regionCode + "&OsVersion=" + localVer + "&statusFlag=" + _updateMode +
                    "&langCode=" + langCode + "&fullLangCode=" + fullLanguageCode;
                HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(requestURL);
                // Both the response wait and the stream read are limited to 5000 ms. A timeout
                // throws and is handled by the catch below, which returns null.
                objRequest.Timeout = 5000;
                objRequest.Method = "GET";
                objRequest.UserAgent = "QUAVILOR_KIES";

                HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();

                stream = objResponse.GetResponseStream();
                stream.ReadTimeout = 5000;

                objReader = new StreamReader(stream, System.Text.Encoding.UTF8);
                sResponse = objReader.ReadToEnd();


            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                return null;
            }

            if (sResponse.Length > 0)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the parser does not fetch external resources referenced by the
                // response.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.LoadXml(sResponse);
                    System.Xml.XmlElement root = xmlDoc.DocumentElement;
                    // The catalogue is expected under a RegionWidgets root, with one Widget
                    // element per entry. Only Name, Namespace, IconUrl and Description are read
                    // from each element.
                    XmlNode widgetList = root.SelectSingleNode("/RegionWidgets");
                    XmlNodeList tempList = widgetList.ChildNodes;
                    if (tempList == null)
                    {
                        return null;
                    }

                    int childNodeCount = tempList.Count;
                    if (childNodeCount < 1)
                    {
                        return null;
                    }

                    // The array is sized to the number of child nodes, as an upper bound, and
                    // filled from index 0. Non-Widget children and skipped widgets leave slots
                    // unused, which the resize below trims.
                    AddableWidgetInfo[] tempWidgets = new AddableWidgetInfo[childNodeCount];
                    int startIndex = 0;
                    foreach (XmlNode widgetNode in tempList)
                    {
                        if (widgetNode.LocalName == "Widget")
                        {
                            string attri = "";
                            string WidgetNamespace = "";
                            string Thumbnail = "";
                            string Description = "";
                            XmlAttribute _att = widgetNode.Attributes["Name"];
                            if (_att != null)
                            {
                                attri = ((XmlAttribute)_att).Value;
                            }
                            XmlNodeList childof = widgetNode.ChildNodes;

                            foreach (XmlNode childnode in childof)
                            {
                                switch (childnode.LocalName)
                                {
                                    case "Version":
                                        break;

                                    case "Namespace":
                                        WidgetNamespace = childnode.InnerText;
                                        break;

                                    case "FileName":
                                        break;

                                    case "IconUrl":
                                        Thumbnail = childnode.InnerText;
                                        break;

                                    case "Description":
                                        Description = childnode.InnerText;
                                        break;
                                }// end switch
                            }// end foreach
                            
                            // The two listed namespaces are offered only when the local version is
                            // older than 1.1.0. Example: "1.0.5" compares as FIRST_IS_OLD, so they
                            // are kept; "1.1.0", a newer version, or a FORMAT_ERROR result all
                            // skip them.
                            if (CompareVersion(localVer, "1.1.0") != VERSION_RESULT.FIRST_IS_OLD &&
                                  (WidgetNamespace == "CalleVex.Widget.VoiceMemo" || WidgetNamespace == "CalleVex.Widget.MessageManager"))
                            {
                                continue;
                            }

                            AddableWidgetInfo widgetInfo = new AddableWidgetInfo();
                            widgetInfo.WidgetName = attri;
                            widgetInfo.WidgetNamespace = WidgetNamespace;
                            widgetInfo.WidgetIconUrl = Thumbnail;
                            widgetInfo.WidgetDescription = Description;
                            tempWidgets[startIndex] = widgetInfo;
                            startIndex++;
                        }
                    }// end foreach
                    // Example: 5 child nodes with 3 Widget elements, one of them skipped, leaves
                    // startIndex at 2, so the cached array has length 2.
                    Array.Resize(ref tempWidgets, startIndex);
                    this._widgetinfoList = tempWidgets;
                    return this._widgetinfoList;
                }
                catch (XmlException defect)
                {
                    Trace.WriteLine(defect.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Compares only the first three dot-separated numeric parts. Fewer than three parts gives
        /// FORMAT_ERROR, and a non-numeric part makes int.Parse throw to the caller.
        /// </summary>
        private VERSION_RESULT CompareVersion(string version1, string version2)
        {
            VERSION_RESULT ret = VERSION_RESULT.SAME;

            string[] tmpVer1 = version1.Split('.');
            string[] tmpVer2 = version2.Split('.');

            if (tmpVer1.Length < 3 || tmpVer2.Length < 3)
            {
                return VERSION_RESULT.FORMAT_ERROR;
            }

            Version ver1 = new Version(int.Parse(tmpVer1[0]), int.Parse(tmpVer1[1]), int.Parse(tmpVer1[2]));
            Version ver2 = new Version(int.Parse(tmpVer2[0]), int.Parse(tmpVer2[1]), int.Parse(tmpVer2[2]));

            if (ver1 == ver2)
            {
                ret = VERSION_RESULT.SAME;
            }
            else if (ver1 < ver2)
            {
                ret = VERSION_RESULT.FIRST_IS_OLD;

            }
            else if (ver1 > ver2)
            {
                ret = VERSION_RESULT.FIRST_IS_NEW;
            }

            return ret;
        }



        /// <summary>
        /// Target for ErrMessageEventHandler. A worker thread posts it to the dispatcher so that
        /// the message box is shown on the UI thread.
        /// </summary>
        void ThreadErrMessagePopup(String msg)
        {
            WidgetEventAgent.MessageBoxPopup(this, msg);
        }

        /// <summary>
        /// InternetGetConnectedState is the Windows internet-connection query. The flags it fills
        /// are not inspected, only its boolean result.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState flags = 0;
            if (InternetGetConnectedState(ref flags, 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A non-empty queue means an install is already in progress, so the widget is only
        /// appended, once, and waits its turn. With an empty queue the widget becomes head item [0]
        /// and the install starts at once.
        /// </summary>
        public void DownloadWidget(AddableWidgetInfo addableWidgetInfo)
        {
            // The Contains test stops the same info object from being queued twice and from
            // getting a second progress handler.
            if (_installWidgetQueue.Count > 0)
            {
                if (!_installWidgetQueue.Contains(addableWidgetInfo))
                {
                    addableWidgetInfo.WidgetDownloadProgress += new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
                    _installWidgetQueue.Add(addableWidgetInfo);
                }
                return;
            }

            addableWidgetInfo.WidgetDownloadProgress += new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
            _installWidgetQueue.Add(addableWidgetInfo);

            WidgetInstallStart();
        }

        /// <summary>
        /// ExtractingFile at 100/100 is the success signal raised by both install threads: the
        /// namespace is recorded as installed and added to the dock. DownloadFailed and
        /// ExtractingFile both detach this handler; Downloading only passes through.
        /// </summary>
        void OnWidgetDownloadProgress(object sender, WidgetDownloadProgressEventArgs args)
        {
            switch (args.Status)
            {
                case WidgetDownloadStatus.DownloadFailed: // ExtractFailed too: both are Error
                    args.WidgetInfo.WidgetDownloadProgress -= new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
                    break;
                case WidgetDownloadStatus.ExtractingFile:
                    RegistryManager.AddWidgetNamespace(args.WidgetInfo.WidgetNamespace);
                    this.MainWidgetDockVM.AddWidget(args.WidgetInfo.WidgetNamespace);
                    args.WidgetInfo.WidgetDownloadProgress -= new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
                    break;
                case WidgetDownloadStatus.Downloading:
                    break;
            }
        }
        /// <summary>
        /// Works on head item [0] only. An already-installed namespace skips the download and goes
        /// to WidgetInstallThread. Otherwise the network is checked and DownloadWidgetThread runs
        /// in the background.
        /// </summary>
        private void WidgetInstallStart()
        {

            // The namespace is looked up in the installed list in the registry; a match means only
            // the install step is needed, with no download.
            List<string> installedList = new List<string>(RegistryManager.InstalledWidgetNamespaces);
            if (installedList.Contains(_installWidgetQueue[0].WidgetNamespace))
            {
                Thread thread = new Thread(new ThreadStart(WidgetInstallThread));
                thread.Start();
                return;
            }

            // Without a connection an error box is shown and the method returns. The item is left
            // at the head of the queue because WidgetInstallEndInThread is not called on this
            // path.
            if (!IsNetworkAvailable())
            {
                WidgetEventAgent.MessageBoxPopup(this, 
                    TypedMessagePanel.MessageType.ERROR, CalleVex.Common.Resources.Res.GARTENIX_Internet_Connect_Comment,
                        CalleVex.Common.Resources.Res.GARTENIX_Internet_Connect_Error, MessageBoxOption.OK);
                return;
            }
            // Downloaded widgets are extracted into a Widget folder under the working folder, for
            // example "C:\App\" becomes "C:\App\Widget".
            _installWidgetPath = RegistryManager.WorkingFolder;
            _installWidgetPath = _installWidgetPath.TrimEnd('\\') + "\\Widget";

            Thread widgetDownloadthread = new Thread(new ThreadStart(this.DownloadWidgetThread));
            widgetDownloadthread.IsBackground = true;
            widgetDownloadthread.Start();
        }

        /// <summary>
        /// Called from worker threads. Invoke blocks until the UI thread has removed the finished
        /// head item; if more items remain, the next install starts from the UI thread.
        /// </summary>
        private void WidgetInstallEndInThread()
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
            {
                // Every path through the install threads calls this after reporting the head
                // item's result, so each item is removed exactly once. Reporting must come first
                // because the report reads _installWidgetQueue[0].
                if (_installWidgetQueue.Count > 0)
                {
                    _installWidgetQueue.RemoveAt(0);
                    if (_installWidgetQueue.Count > 0)
                    {
                        WidgetInstallStart();
                    }
                }
            }
            ));
        }
        /// <summary>
        /// Handles a namespace that is already installed. An empty namespace or any exception
        /// reports ExtractFailed; otherwise the namespace is removed from the registry's uninstall
        /// list and success is reported as ExtractingFile at 100/100.
        /// </summary>
        public void WidgetInstallThread()
        {
            string installNamespace;
            try
            {
                installNamespace = _installWidgetQueue[0].WidgetNamespace;
                // An empty namespace cannot be installed. Failure is reported on the UI thread,
                // the queue is advanced, and the thread ends.
                if (installNamespace == "")
                {
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate()
                    {
                        WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                        args.Status = WidgetDownloadStatus.ExtractFailed;
                        args.TotalProgress = 0;
                        args.CurrentProgress = 100;
                        _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                    }));
                    WidgetInstallEndInThread();
                    return;
                }
                // Removing the namespace from the uninstall list is the actual registry change for
                // an already-present widget.
                RegistryManager.RemoveUnInstallWidgetNamespace(installNamespace);

                Action act = null;
                for (int i = 0; i < 100; i += 5)
                {
                    if (act == null)
                    {
                        act = delegate()
                        {
                        };
                    }
                    Dispatcher.Invoke(DispatcherPriority.Background, act);
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception)
            {
                // On any failure ExtractFailed is raised for the head item with TotalProgress 0
                // and CurrentProgress 100. The queue is then advanced so later items still run.
                Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate()
                {
                    WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                    args.Status = WidgetDownloadStatus.ExtractFailed;
                    args.TotalProgress = 0;
                    args.CurrentProgress = 100;
                    _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                }));
                WidgetInstallEndInThread();
                return;
            }

            // Success is reported as ExtractingFile at 100/100, which OnWidgetDownloadProgress
            // treats as installed.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
            {
                WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                args.Status = WidgetDownloadStatus.ExtractingFile;
                args.TotalProgress = 100;
                args.CurrentProgress = 100;
                _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
            }));
            WidgetInstallEndInThread();
        }

        /// <summary>
        /// Runs on a background thread for head item [0]. It fetches the server version-info file,
        /// resolves the widget's download URLs, then downloads each file into the update temp
        /// folder and extracts it into _installWidgetPath. Every outcome reports through the item's
        /// progress event and then advances the queue.
        /// </summary>
        public void DownloadWidgetThread()
        {
            string reqWidget = _installWidgetQueue[0].WidgetNamespace;
            string strDestPath = _installWidgetPath;
            try
            {
                Trace.WriteLine("DownloadWidgetThread Start : namespace = " + reqWidget);

                // The namespace and destination are read once at the start, so an empty value is
                // rejected before any network work is done.
                if (reqWidget == "" || strDestPath == "")
                {
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate()
                    {
                        WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                        args.Status = WidgetDownloadStatus.ExtractFailed;
                        args.TotalProgress = 0;
                        args.CurrentProgress = 100;
                        _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                    }));
                    Trace.WriteLine("DownloadWidgetThread Fail : namespace = NULL");
                    WidgetInstallEndInThread();
                    return;
                }
                string destUpdateTempFolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\UpdateTemp";
                BackgroundProcess bg = new BackgroundProcess();

                // A null result means the server version info could not be obtained. The user gets
                // a message, posted without waiting, and the item is reported as DownloadFailed.
                string installWidgetURL = bg.GetServerVersionInfoFile(destUpdateTempFolderPath);

                if (installWidgetURL == null)
                {
                    string errMsg = CalleVex.Common.Resources.Res.MST_UpdateAfterUsed;
                    ErrMessageEventHandler errMsgEvent = new ErrMessageEventHandler(ThreadErrMessagePopup);
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, errMsgEvent, errMsg);

                    Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate()
                    {
                        WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                        args.Status = WidgetDownloadStatus.DownloadFailed;
                        args.TotalProgress = 0;
                        args.CurrentProgress = 100;
                        _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                    }));
                    Trace.WriteLine("DownloadWidgetThread Fail : binary info = NULL");
                    WidgetInstallEndInThread();
                    return;
                }

                System.Collections.ArrayList downUrlList = null;

                // A null URL list for this namespace is reported as ExtractFailed rather than
                // DownloadFailed.
                downUrlList = bg.GetDownloadWidgetList(installWidgetURL, reqWidget);
                if (downUrlList == null)
                {
                    Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate()
                    {
                        WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                        args.Status = WidgetDownloadStatus.ExtractFailed;
                        args.TotalProgress = 0;
                        args.CurrentProgress = 100;
                        _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                    }));
                    Trace.WriteLine("DownloadWidgetThread Fail : download url = NULL");
                    WidgetInstallEndInThread();
                    return;
                }

                foreach (string _fileDwnUrl in downUrlList)
                {
                    if (_fileDwnUrl == "")
                    {
                        continue;
                    }
                    // The local file takes the last URL segment as its name, so ".../files/w.zip"
                    // is saved as "w.zip" in the temp folder. Empty URL entries are skipped.
                    string destFilePath = destUpdateTempFolderPath + "\\" + _fileDwnUrl.Substring(_fileDwnUrl.LastIndexOf("/") + 1);

                    //화면표시줄 정보 표시
                    long current_size = 0;
                    long serv_file_size = 0;
                    Action progressUpdateActionEvent = null;
                    int rec_ret = 0;
                    HttpWebRequest hr = (HttpWebRequest)HttpWebRequest.Create(_fileDwnUrl);
                    HttpWebResponse hresponse = (HttpWebResponse)hr.GetResponse();
                    Stream rec_stream = hresponse.GetResponseStream();
                    // ContentLength becomes the progress total. When the server sends no length it
                    // is -1, and that value is passed through unchanged.
                    serv_file_size = hresponse.ContentLength;
                    FileStream fs = new FileStream(destFilePath, FileMode.Create);
                    while (true)
                    {
                        rec_ret = 0;
                        byte[] buffer = new byte[1024];
                        rec_ret = rec_stream.Read(buffer, 0, 1024);

                        if (rec_ret <= 0)
                        {
                            break;
                        }
                        fs.Write(buffer, 0, rec_ret);
                        current_size += rec_ret;

                        // The progress delegate is built once but captures current_size and
                        // serv_file_size, so each call reads their current values. Because Invoke
                        // waits for the UI thread, each report matches the bytes written so far.
                        if (progressUpdateActionEvent == null)
                        {
                            progressUpdateActionEvent = delegate()
                            {
                                WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                                args.Status = WidgetDownloadStatus.Downloading;
                                args.TotalProgress = serv_file_size;
                                args.CurrentProgress = current_size;
                                _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                            };
                        }
                        Dispatcher.Invoke(DispatcherPriority.Background, progressUpdateActionEvent);
                    }
                    // The file is closed before extraction opens it. Each downloaded file is
                    // extracted into the widget folder, followed by a 300 ms pause before the next
                    // URL.
                    fs.Close();

                    // 다운로드 받은 파일을 extract 하여 설치 폴더에 복사한다.
                    bg.FileExtract(destFilePath, strDestPath);
                    System.Threading.Thread.Sleep(300);
                }
            }
            catch (Exception)
            {
                Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate()
                {
                    WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                    args.Status = WidgetDownloadStatus.ExtractFailed;
                    args.TotalProgress = 0;
                    args.CurrentProgress = 100;
                    _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
                }));
                Trace.WriteLine("DownloadWidgetThread Fail : file download & Extract");
                WidgetInstallEndInThread();
                return;
            }

            // Reached only after every URL has been downloaded and extracted. ExtractingFile at
            // 100/100 marks the widget installed through OnWidgetDownloadProgress.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
            {
                WidgetDownloadProgressEventArgs args = new WidgetDownloadProgressEventArgs(_installWidgetQueue[0]);
                args.Status = WidgetDownloadStatus.ExtractingFile;
                args.TotalProgress = 100;
                args.CurrentProgress = 100;
                _installWidgetQueue[0].CallWidgetDownloadProgressEvent(this, args);
            }
            ));

            Trace.WriteLine("DownloadWidgetThread End : namespace = " + reqWidget);

            WidgetInstallEndInThread();
        }

        public void OnCascadeArrange_Click(object sender, EventArgs args)
        {
            CascadeSubFrames();
        }

        /// <summary>
        /// Rearranges only root frames of the current stage in list order. Left grows by 40 each
        /// step, while Top steps down by 40 and wraps to 40 when the next frame would pass the
        /// canvas bottom.
        /// </summary>
        public void CascadeSubFrames()
        {
            double margin = 40;
            int arrangeIndex = 0;
            int widthFactor = 0;
            foreach (SubFrame subFrame in _LoadedSubFrameList[_currStageIndex])
            {
                if (subFrame.IsRootFrame == true)
                {
                    // The overflow test uses the previous row factor. Example: canvas height 300
                    // and frames 200 high give (40,40), (80,80) and (120,120); the fourth tests
                    // 120 + 200 > 300 and goes to (160,40).
                    if (margin * widthFactor + subFrame.Height > ui_cvsMain.ActualHeight)
                    {
                        widthFactor = 1;
                        arrangeIndex += 1;
                    }
                    else
                    {
                        arrangeIndex += 1;
                        widthFactor += 1;
                    }

                    subFrame.Left = margin * arrangeIndex;
                    subFrame.Top = margin * widthFactor;
                }
            }
        }


        /// <summary>
        /// Picks the frame to select after a deselect: scanning from the second-to-last entry of
        /// the current stage list toward the front, the nearest frame whose IsSkewed is false is
        /// selected.
        /// </summary>
        public void UnSelectSubFrame(SubFrame selectedSubFrame)
        {
            // Starting at Count-2 skips the last entry. With 0 or 1 frames the index is already
            // below 0, so nothing is scanned.
            int nextSelectSubFrameIndex = _LoadedSubFrameList[_currStageIndex].Count-2;

            for (; nextSelectSubFrameIndex >= 0; --nextSelectSubFrameIndex)
            {
                if (_LoadedSubFrameList[_currStageIndex][nextSelectSubFrameIndex].IsSkewed == false)
                    break;
            }

            // If no such frame exists, SelectSubFrame receives null.
            if (nextSelectSubFrameIndex >= 0)
            {
                SelectSubFrame(_LoadedSubFrameList[_currStageIndex][nextSelectSubFrameIndex]);
            }
            else
            {
                SelectSubFrame(null);
            }
        }
    }
}
