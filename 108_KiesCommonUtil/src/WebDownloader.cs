/*
 * Downloads and installs optional components. StartDownloadFiles gets a server address for the
 * requested UpdateTypeEnum and queues one DownloadFileInfo per file. A first pass adds up each
 * file's Content-Length, then the queue is pulled one file at a time through a shared WebClient,
 * and each completion starts the next download. For plugin, locale and AirMessage types, the
 * downloaded .cab files are extracted on a worker thread and passed to RegisterCOM.exe, which
 * moves them into the install folder. Kies3, DeviceDriver and StoryAlbum stop after their single
 * file and expose its name in _KiesDowndFileName. _isBusy stays set until Finished is raised,
 * which blocks a second start, and Cancel sets a flag that the queue, the first pass and
 * extraction all check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;
using System.Xml;
using System.ComponentModel;
using System.Net.NetworkInformation;
using CabLib;
using System.Reflection;
using Kies.Locale.Resources;

using Kies.UI.Dialogs;
using Kies.Interface.Util;
using Kies.Interface.Framework;


namespace Kies.Common.Util
{
    public class WebDownloader : IDisposable
    {
        /// <summary>
        /// Supplies the Region and UpdateMode values sent in the plugin server query.
        /// </summary>
        private IEnvironVar _environVar;

        /// <summary>
        /// Locale folder name used to build both the URL and the install path for the Res type; set
        /// through SetDownloadResType.
        /// </summary>
        private string _local = string.Empty;

        private string _installPath = string.Empty;
        /// <summary>
        /// Single client shared by every queued file, so files download strictly one after another,
        /// each started from the previous one's completion.
        /// </summary>
        private WebClient _downloadClient;
        /// <summary>
        /// Pending files. SetDownloadType fills it, the first pass in StartDownloadFiles rebuilds
        /// it, and Dequeue drains it.
        /// </summary>
        private Queue<DownloadFileInfo> _downloadUriQueue;
        /// <summary>
        /// File currently in flight. Dequeue sets it and the completion handlers read it, so it is
        /// only meaningful while a download is running.
        /// </summary>
        private DownloadFileInfo _currentDownloadFileInfo;
        /// <summary>
        /// Sum of Content-Length for all queued files, used as the denominator in progress reports.
        /// </summary>
        private long _totalBytesToReceive;
        /// <summary>
        /// Bytes of files already finished; the bytes of the current file are added on top when
        /// reporting progress.
        /// </summary>
        private long _totalBytesReceived;
        /// <summary>
        /// Last byte count reported for the current file, added to _totalBytesReceived when that
        /// file completes.
        /// </summary>
        private long _bytesReceived;
        /// <summary>
        /// Files downloaded in this run. ExtractProc unpacks each of them, and the first one
        /// supplies the target folder.
        /// </summary>
        private List<DownloadFileInfo> _completedFiles;
        /// <summary>
        /// Maps each update type to the file names it downloads; a type with no entry cannot be
        /// started.
        /// </summary>
        private Dictionary<UpdateTypeEnum, List<string>> _dicFileList;
        private string _regRoot = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0";
        /// <summary>
        /// Scratch folder for downloads and extraction. It is deleted as a whole after
        /// registration, on cancel and on extraction errors, and recreated before each start.
        /// </summary>
        private string _tempDownloadPath = string.Empty;
        /// <summary>
        /// Server address resolved anew by SetDownloadType on every start; it is empty when the
        /// lookup failed.
        /// </summary>
        private string _downLoadUrl = string.Empty;
        /// <summary>
        /// Full file address used as-is for DeviceDriver, with no .cab name appended.
        /// </summary>
        private string _DeviceDriverdownLoadUrl = "https://downloads.vendor.example/25/QUAVILOR_USB_Driver_for_Mobile_Phones.exe";

        /// <summary>
        /// Per-type file names. Each becomes one queued download, with .cab appended for the URL
        /// and temp file except for the StoryAlbum setup and the device driver.
        /// </summary>
        private string[] _musicstoreFiels = new string[] { "CPKTMusicPlugin.dll", "CPSevenDigitalPlugin.dll", "Interop.smdecryptionLib.dll", "KTMusicStorePlugin.xml", "MusicStore.dll", "MusicStore.dll.config" };
        private string[] _ebookstoreFiels = new string[] { "CPPromptEBookStorePlugin.dll", "EBookStore.dll" };
        private string[] _podcastserviceFiels = new string[] { "PodcastService.dll", "PodcastService.dll.config", "PodcastService.xml" };
        private string[] _astoreFiels = new string[] { "AStorePlugin.dll", "AStorePlugin.dll.config", "AStorePlugin.xml", "Interop.AStoreMarshalLib.dll" };
        private string[] _readershubFiels = new string[] { "ReadersHubModel.dll", "ReadersHubPlugin.dll", "ReadersHubPlugin.dll.config", "ReadersHubPlugin.xml", "ReadersHubView.dll", "ReadersHubViewModel.dll" };
        private string[] _photoauthormanagerFiels = new string[] { "PhotoAuthorManager.dll" };
        private string[] _kiesairmessageFiels = new string[] { "KiesAirMessage.exe", "KiesAirMessageCtl.dll", "Not_support_model_list.ini" };
        private string[] _devicedriverFiels = new string[] { "QUAVILOR_USB_Driver_for_Mobile_Phones.exe" };
        private string[] _res = new string[] { "Kies.Locale.resources.dll" };
        private string[] _StoryAlbum = new string[] { "StoryAlbumViewer_setup.exe" };
        /// <summary>
        /// This entry only lets the ContainsKey check pass; the Kies3 branch ignores the name and
        /// builds its one entry from the resolved URL.
        /// </summary>
        private string[] _Kies3 = new string[] { "Kies3.Texe" };
       

        /// <summary>
        /// Unpacks the downloaded cabinets. Cancel also calls AbortOperation on it to stop an
        /// extraction in progress.
        /// </summary>
        private CabLib.Extract _cabExtractor;
        /// <summary>
        /// Name of the file saved by a single-file download (Kies3, DeviceDriver or StoryAlbum),
        /// set just before Finished is raised with true.
        /// </summary>
        public string _KiesDowndFileName = "";
        /// <summary>
        /// True for Kies3 and DeviceDriver: the file is saved under TargetFileName and the run
        /// finishes after one file, with no extraction.
        /// </summary>
        private bool Kies3DownFlag = false;
        /// <summary>
        /// True for StoryAlbum: the run finishes after one file with no extraction, saved under
        /// DownloadFileName.
        /// </summary>
        private bool KiesContentsViewerFlag = false;

        public bool IsCanceled { get { return _isCanceled; } }
        private bool _isCanceled;
        public bool IsBusy { get { return _isBusy; } }
        private bool _isBusy;
        
        /// <summary>
        /// Sets up the extractor and, through Initialize, the shared client, the temp folder and
        /// the file table, so the instance is ready for StartDownloadFiles.
        /// </summary>
        public WebDownloader(IEnvironVar environVar)
        {
            _environVar = environVar;
            _cabExtractor = new CabLib.Extract();

            Initialize();
        }

        private DownloadFileProgressChangedHandler _downloadProgressChangedHandler;
        /// <summary>
        /// Reports overall progress: bytes of finished files plus the current file's bytes, against
        /// the Content-Length total from the first pass.
        /// </summary>
        public event DownloadFileProgressChangedHandler DownloadProgressChanged
        {
            add
            {
                lock (this)
                {
                    _downloadProgressChangedHandler += value;
                }
            }

            remove
            {
                lock (this)
                {
                    _downloadProgressChangedHandler -= value;
                }
            }
        }

        private AsyncCompletedEventHandler _downloadFileCompletedHandler;

        /// <summary>
        /// Raised once per successfully downloaded file, before the next download or the extraction
        /// begins.
        /// </summary>
        public event AsyncCompletedEventHandler DownloadFileCompleted
        {
            add
            {
                lock (this)
                {
                    _downloadFileCompletedHandler += value;
                }
            }

            remove
            {
                lock (this)
                {
                    _downloadFileCompletedHandler -= value;
                }
            }
        }

        private ExtractHandler _extractStartHandler;
        /// <summary>
        /// Raised from the extraction worker thread, not the UI dispatcher, so handlers that touch
        /// the UI must marshal themselves.
        /// </summary>
        public event ExtractHandler ExtractStart
        {
            add
            {
                lock (this)
                {
                    _extractStartHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _extractStartHandler -= value;
                }
            }
        }

        private ExtractHandler _extractCompletedHandler;
        /// <summary>
        /// Raised with false on a cancelled extraction and with true after RegisterCOM.exe exits;
        /// both are sent through the UI dispatcher.
        /// </summary>
        public event ExtractHandler ExtractCompleted
        {
            add
            {
                lock (this)
                {
                    _extractCompletedHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _extractCompletedHandler -= value;
                }
            }
        }

        private DownloadFileCompletedHandler _downloadFinishedHander;

        /// <summary>
        /// Final outcome of a run. Raising it clears _isBusy and the queue, so another
        /// StartDownloadFiles call can proceed.
        /// </summary>
        public event DownloadFileCompletedHandler Finished
        {
            add
            {
                lock (this)
                {
                    _downloadFinishedHander += value;
                }
            }

            remove
            {
                lock (this)
                {
                    _downloadFinishedHander -= value;
                }
            }
        }

        /// <summary>
        /// Builds the shared WebClient with the product user-agent and both event hooks, ensures
        /// the temp folder exists, and fills the type-to-files table from the arrays above.
        /// </summary>
        private void Initialize()
        {
            _isBusy = false;

            _completedFiles = new List<DownloadFileInfo>();

            _downloadClient = new WebClient();
            _downloadClient.Headers.Add("user-agent", "QUAVILOR_KIES");
            _downloadClient.DownloadProgressChanged += _downloadClient_DownloadProgressChanged;
            _downloadClient.DownloadFileCompleted += _downloadClient_DownloadFileCompleted;

            // Roaming application data, for example C:\Users\x\AppData\Roaming, followed by
            // \Quavilor\Kies\TempFiles\Simple.
            _tempDownloadPath = String.Format(@"{0}\Quavilor\Kies\TempFiles\Simple", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            _downloadUriQueue = new Queue<DownloadFileInfo>();

            if (!Directory.Exists(_tempDownloadPath))
            {
                Directory.CreateDirectory(_tempDownloadPath);
            }

            _dicFileList = new Dictionary<UpdateTypeEnum, List<string>>();

            _dicFileList.Add(UpdateTypeEnum.MusicStore, new List<string>());
            _dicFileList[UpdateTypeEnum.MusicStore].AddRange(_musicstoreFiels);

            _dicFileList.Add(UpdateTypeEnum.EbookStore, new List<string>());
            _dicFileList[UpdateTypeEnum.EbookStore].AddRange(_ebookstoreFiels);

            _dicFileList.Add(UpdateTypeEnum.PodcastService, new List<string>());
            _dicFileList[UpdateTypeEnum.PodcastService].AddRange(_podcastserviceFiels);

            _dicFileList.Add(UpdateTypeEnum.AStore, new List<string>());
            _dicFileList[UpdateTypeEnum.AStore].AddRange(_astoreFiels);

            _dicFileList.Add(UpdateTypeEnum.ReadersHub, new List<string>());
            _dicFileList[UpdateTypeEnum.ReadersHub].AddRange(_readershubFiels);

            _dicFileList.Add(UpdateTypeEnum.PhotoAuthorManager, new List<string>());
            _dicFileList[UpdateTypeEnum.PhotoAuthorManager].AddRange(_photoauthormanagerFiels);

            _dicFileList.Add(UpdateTypeEnum.KiesAirMessage, new List<string>());
            _dicFileList[UpdateTypeEnum.KiesAirMessage].AddRange(_kiesairmessageFiels);

            _dicFileList.Add(UpdateTypeEnum.DeviceDriver, new List<string>());
            _dicFileList[UpdateTypeEnum.DeviceDriver].AddRange(_devicedriverFiels);

            _dicFileList.Add(UpdateTypeEnum.Res, new List<string>());
            _dicFileList[UpdateTypeEnum.Res].AddRange(_res);

            _dicFileList.Add(UpdateTypeEnum.StoryAlbum, new List<string>());
            _dicFileList[UpdateTypeEnum.StoryAlbum].AddRange(_StoryAlbum);

            _dicFileList.Add(UpdateTypeEnum.Kies3, new List<string>());
            _dicFileList[UpdateTypeEnum.Kies3].AddRange(_Kies3);
            
        }

        /// <summary>
        /// Must be called before StartDownloadFiles(UpdateTypeEnum.Res), because SetDownloadType
        /// reads _local when building the locale URL and path.
        /// </summary>
        public void SetDownloadResType(string locale)
        {
            _local = locale;
        }

        /// <summary>
        /// Sets the flag first so later checks see it, then stops any running download, which
        /// completes with Cancelled set, and any extraction in progress.
        /// </summary>
        public void Cancel()
        {
            _isCanceled = true;

            if (_downloadClient != null && _downloadClient.IsBusy == true)
            {
                _downloadClient.CancelAsync();

            }

            if (_cabExtractor != null)
            {
                _cabExtractor.AbortOperation();
            }
        }

        /// <summary>
        /// Returns false without side effects while a run is active. Otherwise it resets the
        /// per-run state, builds the queue, measures it and starts the first download; true means
        /// the first asynchronous download was issued, not that anything finished.
        /// </summary>
        public bool StartDownloadFiles(UpdateTypeEnum type)
        {
            if (_isBusy == true)
            {
                return false;
            }

            _isCanceled = false;
            Kies3DownFlag = false;
            KiesContentsViewerFlag = false;
            _completedFiles.Clear();

            if (!Directory.Exists(_tempDownloadPath))
            {
                Directory.CreateDirectory(_tempDownloadPath);
            }

            // SetDownloadType also sets _isBusy to true, so every failure path below must reset
            // it.
            bool result = SetDownloadType(type);

            if(type == UpdateTypeEnum.Kies3 || type == UpdateTypeEnum.DeviceDriver)
            {
                Kies3DownFlag = true;
            }
            else if(type == UpdateTypeEnum.StoryAlbum)
            {
                KiesContentsViewerFlag = true;
            }

            if (result == false)
            {
                _isBusy = false;
                _downloadUriQueue.Clear();
                return result;
            }

            _totalBytesReceived = 0;
            _totalBytesToReceive = 0;
            _bytesReceived = 0;

            // First pass. Each entry is moved to a new queue in the same order while its size is
            // read from the response headers, so the totals are known before any download starts.
            Queue<DownloadFileInfo> queue = new Queue<DownloadFileInfo>();

            while (_downloadUriQueue.Count > 0)
            {
                DownloadFileInfo info = _downloadUriQueue.Dequeue();
                queue.Enqueue(info);

                // Throwaway client used only for headers. Opening and at once closing the stream
                // is enough to fill ResponseHeaders.
                using (WebClient wc = new WebClient())
                {
                    // The device driver is not measured, so its run reports progress against a
                    // total of 0.
                    if (type != UpdateTypeEnum.DeviceDriver)
                    {                        
                        wc.Headers.Add("user-agent", "QUAVILOR_KIES");
                        Stream stream = null;

                        try
                        {
                            // Any failure to reach even one file aborts the whole run before
                            // anything downloads.
                            stream = wc.OpenRead(info.DownloadUri);
                        }
                        catch (Exception e)
                        {
                            KiesLogger.Log("WebDownloader : " + e.Message);
                            _isBusy = false;
                            _downloadUriQueue.Clear();
                            return false;
                        }
                        finally
                        {
                            if (stream != null)
                            {
                                stream.Close();
                            }
                        }

                        // A missing Content-Length header reads as null, which Convert.ToInt64
                        // turns into 0, so that file adds nothing to the total.
                        _totalBytesToReceive += Convert.ToInt64(wc.ResponseHeaders["Content-Length"]);                        
                    }
                }
                // Checked after each file so Cancel during the first pass ends the run without
                // starting any download.
                if (_isCanceled == true)
                {
                    queue.Clear();
                    _isBusy = false;
                    _downloadUriQueue.Clear();
                    return false;
                }
            }
            // Puts the measured entries back in their original order for DownloadFile to consume.
            _downloadUriQueue = queue;

            // Starts only the first file. The completion handler chains the rest, so a true result
            // here just means the chain has begun.
            result = DownloadFile();
            if (result == false)
            {
                _isBusy = false;
            }
            return result;
        }

        /// <summary>
        /// Marks the downloader busy, checks connectivity, resolves the server URL for the type and
        /// queues one DownloadFileInfo per file. Returns false with a user message when offline,
        /// for unknown types, or when building a Uri throws.
        /// </summary>
        private bool SetDownloadType(UpdateTypeEnum type)
        {
            _isBusy = true;

            if(NetworkInterface.GetIsNetworkAvailable() == false)
            {
                if (UpdateTypeEnum.Kies3 == type)
                {
                    string msg = Res.MSG_DeviceConnectDescription6;
                    // Converts the resource's C-style placeholder to a .NET one so string.Format
                    // can insert the product name.
                    msg = msg.Replace("%s", "{0}");
                    KiesMessageBox.Show(string.Format(msg, "Kies 3"), Res.MNU_Notice, MessageBoxButton.OK);
                    return false;
                }
                else if (UpdateTypeEnum.Kies4 == type)
                {
                    string msg = Res.MSG_DeviceConnectDescription6;
                    msg = msg.Replace("%s", "{0}");
                    KiesMessageBox.Show(string.Format(msg, "Kies 4"), Res.MNU_Notice, MessageBoxButton.OK);
                    return false;
                }
                else
                {
                    KiesMessageBox.Show(Res.MSG_WebSyncLoginConnectFailRetry, Res.MNU_Notice, MessageBoxButton.OK);
                    return false;
                }
            }

            if (UpdateTypeEnum.Kies3 == type)
            {
                _downLoadUrl = GetDownloadKies3ServerUrl();
            }
            else if (UpdateTypeEnum.Kies4 == type)
            {
                _downLoadUrl = GetDownloadKies4ServerUrl();
            }
            else if (UpdateTypeEnum.StoryAlbum == type)
            {
                _downLoadUrl = GetDownloadContentsViewerServerUrl();
            }
            else
            {
                _downLoadUrl = GetDownloadServerUrl();
            }

            // Removing the Common subfolder and this DLL's name from the assembly location gives
            // the installation root, for example C:\App\Common\Kies.Common.Util.dll becomes
            // C:\App\.
            string assemblyPath = Assembly.GetExecutingAssembly().Location;
            string path = assemblyPath.Replace(@"Common\Kies.Common.Util.dll", "");

            string installPath = string.Empty;
            string uri = string.Empty;

                      
            // AppStore shares the AStore file list and URL layout.
            if (type == UpdateTypeEnum.AppStore)
            {
                type = UpdateTypeEnum.AStore;
            }
            // A type without a table entry, Kies4 among them, stops here with false after its URL
            // lookup.
            if (!_dicFileList.ContainsKey(type))
            {
                return false;
            }

            List<string> list = _dicFileList[type];

            if (list.Count == 0)
            {
                return false;
            }

            try
            {
                switch (type)
                {
                    case UpdateTypeEnum.MusicStore:
                    case UpdateTypeEnum.EbookStore:
                    case UpdateTypeEnum.PodcastService:
                    case UpdateTypeEnum.AStore:
                    case UpdateTypeEnum.ReadersHub:
                    case UpdateTypeEnum.PhotoAuthorManager:

                        // Example: MusicStore gives <server>/Plugins/MusicStore/, so
                        // MusicStore.dll is fetched from
                        // <server>/Plugins/MusicStore/MusicStore.dll.cab.
                        uri = string.Format(@"{0}/Plugins/{1}/", _downLoadUrl, type.ToString());
                        installPath = System.IO.Path.Combine(path, string.Format(@"Plugins\{0}\", type.ToString()));
                        break;

                    case UpdateTypeEnum.KiesAirMessage:

                        uri = _downLoadUrl + @"/";
                        installPath = path;
                        break;

                    case UpdateTypeEnum.DeviceDriver:

                        uri = _DeviceDriverdownLoadUrl;
                        installPath = System.IO.Path.Combine(path, @"USB Driver\");
                        break;

                    case UpdateTypeEnum.Res:

                        uri = string.Format(@"{0}/Locale/{1}/", _downLoadUrl, _local);
                        installPath = System.IO.Path.Combine(path, string.Format(@"Locale\{0}\", _local));
                        break;

                    case UpdateTypeEnum.StoryAlbum:

                        uri = _downLoadUrl;
                        installPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\ContentsViewer";
                        break;

                    case UpdateTypeEnum.Kies3:

                        uri = string.Format(@"{0}", _downLoadUrl);
                        installPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies3Install";
                        break;
                }

                // Every type but Kies3 queues one entry per listed name, all sharing the same URL
                // prefix and install folder.
                if (type != UpdateTypeEnum.Kies3)
                {
                    foreach (string fileName in list)
                    {
                        string urifileName = fileName + ".cab";
                        // Both the StoryAlbum setup and the driver already have a complete file
                        // URL, so nothing is appended and DownloadFilePath falls back to the temp
                        // folder itself.
                        if(urifileName == "StoryAlbumViewer_setup.exe.cab")
                        {
                            urifileName = "";
                        }
                        if(type == UpdateTypeEnum.DeviceDriver)
                        {
                            urifileName = "";
                        }
                        DownloadFileInfo fileInfo = new DownloadFileInfo()
                        {
                            DownloadUri = new Uri(uri + urifileName),
                            TargetFileName = fileName,
                            TargetFolderPath = installPath,
                            DownloadFilePath = System.IO.Path.Combine(_tempDownloadPath, urifileName)
                        };
                        _downloadUriQueue.Enqueue(fileInfo);
                    }
                }
                else
                {
                    DownloadFileInfo fileInfo = new DownloadFileInfo()
                    {
                        DownloadUri = new Uri(uri),
                        TargetFileName = uri.Substring(uri.LastIndexOf(@"/") + 1),
                        TargetFolderPath = installPath,
                        DownloadFilePath = _tempDownloadPath
                    };
                    _downloadUriQueue.Enqueue(fileInfo);
                }

            }
            catch (Exception e)
            {
                // Failures while building entries, such as an empty URL rejected by the Uri
                // constructor, are logged and reported as false.
                OBRARENLogger.Log(e.Message + e.StackTrace);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the next queued file and starts its asynchronous download. It returns true without
        /// doing anything when the queue is empty, and false when cancelled or offline; the offline
        /// case also clears the queue and informs the user.
        /// </summary>
        private bool DownloadFile()
        {
            if (_isCanceled == true)
            {
                return false;
            }

            if (NetworkInterface.GetIsNetworkAvailable() == true)
            {
                DownloadFileInfo info = Dequeue();

                if (info != null)
                {
                    if (Kies3DownFlag == true)
                    {
                        // Kies3 and DeviceDriver keep the server's file name; other types use
                        // DownloadFileName, which carries the .cab suffix.
                        _downloadClient.DownloadFileAsync(info.DownloadUri, System.IO.Path.Combine(_tempDownloadPath, info.TargetFileName));
                    }
                    else
                    {
                        _downloadClient.DownloadFileAsync(info.DownloadUri, System.IO.Path.Combine(_tempDownloadPath, info.DownloadFileName));
                    }
                }
            }
            else
            {
                _downloadUriQueue.Clear();
                KiesMessageBox.Show(Res.MSG_WebSyncLoginConnectFailRetry, Res.MNU_Notice, MessageBoxButton.OK);
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the plugin host servlet for the download base URL and reads it from the
        /// /PluginHost/Resp/Url node of the XML reply. It returns an empty string when the reply is
        /// empty, is not XML, or lacks that node.
        /// </summary>
        private string GetDownloadServerUrl()
        {
            string url = string.Format("{0}/PluginHostServlet?sdk_version={1}&region={2}&mode={3}&adu=NO",
                RegistryManager.ServerURL, "2.0.4.10142_17", _environVar.Region, _environVar.UpdateMode);
            OBRARENLogger.Log(url);
            string responseString = RequestHttpQuery(url);
            OBRARENLogger.Log(responseString);

            string serverUrl = string.Empty;

            if (string.IsNullOrEmpty(responseString) == false)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(responseString);
                    XmlElement root = xmlDoc.DocumentElement;
                    XmlNode node = root.SelectSingleNode("/PluginHost/Resp/Url");

                    serverUrl = node.InnerText;
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.Message + e.StackTrace);
                }
            }

            return serverUrl;
        }

        /// <summary>
        /// Pulls the value of the downloadUrl key out of the reply text. Given "downloadUrl":"X",
        /// the start skips the 11-character key plus its three quote and colon characters (14), and
        /// the length stops one character short of the next comma, dropping the closing quote. If
        /// the key or the comma is missing, IndexOf or Substring throws and an empty string is
        /// returned.
        /// </summary>
        private string GetDownloadKies3ServerUrl()
        {
            string url = string.Format("http://update.vendor.example/update/kies3?version={0}&region={1}",
                "3.0.00000.0.0", Res.Culture);

            OBRARENLogger.Log(url);
            string responseString = RequestHttpQuery(url);
            OBRARENLogger.Log(responseString);

            string serverUrl = string.Empty;

            if (string.IsNullOrEmpty(responseString) == false)
            {
                try
                {
                    //Kies3
                    serverUrl = responseString.Substring(responseString.IndexOf("downloadUrl", 0) + 14,
                        responseString.IndexOf(",", responseString.IndexOf("downloadUrl", 0)) - responseString.IndexOf("downloadUrl", 0) - 15);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.Message + e.StackTrace);
                }
            }

            return serverUrl;
        }

        /// <summary>
        /// Same extraction as GetDownloadKies3ServerUrl, applied to the Kies4 update query.
        /// </summary>
        private string GetDownloadKies4ServerUrl()
        {
            string url = string.Format("http://update.vendor.example/update/kies4?version={0}&region={1}",
                "4.0.00000.0.0", Res.Culture);

            OBRARENLogger.Log(url);
            string responseString = RequestHttpQuery(url);
            OBRARENLogger.Log(responseString);

            string serverUrl = string.Empty;

            if (string.IsNullOrEmpty(responseString) == false)
            {
                try
                {
                    //Kies4
                    serverUrl = responseString.Substring(responseString.IndexOf("downloadUrl", 0) + 14,
                        responseString.IndexOf(",", responseString.IndexOf("downloadUrl", 0)) - responseString.IndexOf("downloadUrl", 0) - 15);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.Message + e.StackTrace);
                }
            }

            return serverUrl;
        }

        private string GetDownloadContentsViewerServerUrl()
        {
            string url = string.Format(@"http://www.vendor.example/global/download/viewer/");
            OBRARENLogger.Log(url);
            string responseString = RequestHttpQuery(url);
            OBRARENLogger.Log(responseString);

            string serverUrl = string.Empty;

            if (string.IsNullOrEmpty(responseString) == false)
            {
                try
                {
                    serverUrl = responseString.Substring(responseString.IndexOf("URL=", 0) + 4,
                        responseString.IndexOf("\"", responseString.IndexOf("URL=", 0)) - responseString.IndexOf("URL=", 0) - 4);
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.Message + e.StackTrace);
                }
            }

            return serverUrl;
        }
        /// <summary>
        /// Plain GET with a 20 second connect timeout and a 15 second read timeout, read as UTF-8.
        /// A malformed address leaves the result empty, and any exception is logged and returns an
        /// empty string, which callers treat as a failed lookup.
        /// </summary>
        private string RequestHttpQuery(string queryUrl)
        {
            string responseString = string.Empty;

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(queryUrl);
                request.Timeout = 20000;
                request.Method = "GET";
                request.UserAgent = "QUAVILOR_KIES";

                if (request.Address.IsWellFormedOriginalString())
                {
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    Stream stream = response.GetResponseStream();
                    stream.ReadTimeout = 15000;

                    StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);

                    responseString = streamReader.ReadToEnd();

                    response.Close();
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                responseString = string.Empty;
            }

            return responseString;
        }
        /// <summary>
        /// Runs on a worker thread once all files are downloaded. It unpacks every completed
        /// cabinet into temp\Extract, then starts RegisterCOM.exe to move the files into the
        /// install folder; the run ends in regiCom_Exited. Cancel or an error deletes the whole
        /// temp folder and reports failure through the UI dispatcher.
        /// </summary>
        private void ExtractProc()
        {
            try
            {
                OnExtractStart(this, true);

                string unpackingFolder = _tempDownloadPath + @"\Extract";
                if(!Directory.Exists(unpackingFolder))
                {
                    Directory.CreateDirectory(unpackingFolder);
                }
                
                foreach (DownloadFileInfo fileInfo in _completedFiles)
                {
                    // Cancel is only checked between cabinets; a running extraction is stopped by
                    // the extractor's AbortOperation.
                    _cabExtractor.ExtractFile(fileInfo.DownloadFilePath, unpackingFolder);

                    if (_isCanceled == true)
                    {
                        if (Directory.Exists(_tempDownloadPath))
                        {
                            Directory.Delete(_tempDownloadPath, true);
                        }

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            OnExtractCompleted(this, false);
                            OnDownloadFileFinished(this, false);
                        }));
                        return;
                    }
                }

                string exePath = RegistryManager.WorkingFolder;
		
		        // The first completed file's TargetFolderPath serves for all files, since every
		        // entry of one type shares the same install folder.
		        string arg     = "/FILEMOVE " + unpackingFolder + "\\\\" + " " + _completedFiles[0].TargetFolderPath + "\\";

                Process proc = new Process();
                proc.StartInfo.FileName  = exePath.TrimEnd('\\') + "\\External\\DeviceModules\\RegisterCOM.exe";
                proc.StartInfo.Arguments = arg;
                // Without EnableRaisingEvents the Exited handler would never fire and the run
                // would never finish.
                proc.EnableRaisingEvents = true;
                proc.Exited             += regiCom_Exited;
                proc.Start();
            }
            catch (Exception e)
            {
                if (Directory.Exists(_tempDownloadPath))
                {
                    Directory.Delete(_tempDownloadPath, true);
                }

                OBRARENLogger.Log(e.Message + e.StackTrace);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    KiesMessageBox.Show(Res.MSG_FileOpenError, Res.MNU_Notice, MessageBoxButton.OK);
                    OnDownloadFileFinished(this, false);
                }));

            }
        }
        /// <summary>
        /// Called when RegisterCOM.exe exits. It unhooks itself and removes the temp folder with
        /// its cabinets and extracted files. Because the events are raised in finally, both report
        /// true even if the delete throws.
        /// </summary>
        private void regiCom_Exited(object sender, EventArgs e)
        {
            try
            {
                ((Process)sender).Exited -= regiCom_Exited;

                System.IO.Directory.Delete(_tempDownloadPath, true);
            }
            catch (System.Exception ex)
            {
                OBRARENLogger.Log(ex.Message + ex.StackTrace);
            }
            finally
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnExtractCompleted(this, true);
                    OnDownloadFileFinished(this, true);
                }));
            }
        }

        /// <summary>
        /// Makes the dequeued entry the current file, or sets null when the queue is empty, so the
        /// completion handlers always refer to the download just started.
        /// </summary>
        private DownloadFileInfo Dequeue()
        {
            _currentDownloadFileInfo = null;

            if (_downloadUriQueue.Count > 0)
            {
                _currentDownloadFileInfo = _downloadUriQueue.Dequeue();
            }

            return _currentDownloadFileInfo;
        }

        /// <summary>
        /// Example: a finished first file of 300 bytes and 120 bytes so far of the second reports
        /// 420 against the total from the first pass.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _bytesReceived = e.BytesReceived;

            if (_downloadProgressChangedHandler != null)
            {
                _downloadProgressChangedHandler(sender, _totalBytesReceived + e.BytesReceived, _totalBytesToReceive);
            }
        }

        /// <summary>
        /// Folds the current file's last reported byte count into the running total and records the
        /// file for extraction.
        /// </summary>
        private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _totalBytesReceived += _bytesReceived;
            _completedFiles.Add(_currentDownloadFileInfo);

            if (_downloadFileCompletedHandler != null)
            {
                _downloadFileCompletedHandler(sender, e);
            }
        }

        /// <summary>
        /// Only place, apart from StartDownloadFiles' own failure paths, that clears _isBusy once a
        /// run has started.
        /// </summary>
        private void OnDownloadFileFinished(object sender, bool isSuccess)
        {
            _isBusy = false;
            _downloadUriQueue.Clear();


            if (_downloadFinishedHander != null)
            {
                _downloadFinishedHander(sender, isSuccess);
            }
        }

        private void OnExtractStart(object sender, bool isSuccess)
        {
            if (_extractStartHandler != null)
            {
                _extractStartHandler(sender, isSuccess);
            }
        }

        private void OnExtractCompleted(object sender, bool isSuccess)
        {
            if (_extractCompletedHandler != null)
            {
                _extractCompletedHandler(sender, isSuccess);
            }
        }


        /// <summary>
        /// Completion of each asynchronous download. An error deletes the partial .cab and ends the
        /// run with false, showing a popup unless it was a cancellation. Success either chains the
        /// next file, starts extraction when the queue is empty, or, for single-file types, records
        /// the file name and finishes with true.
        /// </summary>
        private void _downloadClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {            
            if (e.Error != null)
            {
                string FilePath = System.IO.Path.Combine(_tempDownloadPath, _currentDownloadFileInfo.DownloadFileName);
                if (System.IO.File.Exists(FilePath) == true)
                {
                    try
                    {
                        System.IO.File.Delete(FilePath);
                    }
                    catch (Exception ex)
                    {
                        KiesLogger.Log(@"FileDelete Error : " + ex.Message);
                    }
                }

                if (e.Cancelled==false)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Kies.UI.Dialogs.CommonPopup.KiesDownloadPopupVM model = new Kies.UI.Dialogs.CommonPopup.KiesDownloadPopupVM();
                        Kies.UI.Dialogs.CommonPopup.KiesDownloadPopup window = new Kies.UI.Dialogs.CommonPopup.KiesDownloadPopup();
                        window.DataContext = model;
                        model.ErrorDescriptionString = Res.MSG_DeviceConnectDescription11;
                        model.DownloadString = string.Format("Kies {0}", Res.MNU_Download);

                        // The popup is created and shown inside Dispatcher.Invoke because WPF
                        // windows must be built on the UI thread.
                        KiesPopupFrame.Show(Application.Current.MainWindow, window, "");
                        OnDownloadFileFinished(this, false);
                    }));
                }
                else
                {
                    OnDownloadFileFinished(this, false);
                }
            }
            else
            {
                OnDownloadFileCompleted(sender, e);

                if (Kies3DownFlag == false && KiesContentsViewerFlag == false)
                {
                    // Extraction starts only after the last queued file; it runs on its own thread
                    // so the cabinet work does not block the caller of this event.
                    if (_downloadUriQueue.Count == 0 && e.Cancelled == false && e.Error == null)
                    {
                        Thread th = new Thread(new ThreadStart(ExtractProc));
                        th.Start();
                    }
                    else
                    {
                        DownloadFile();
                    }
                }
                else
                {
                    if (Kies3DownFlag == true)
                    {
                        _KiesDowndFileName = _currentDownloadFileInfo.TargetFileName;
                    }
                    else
                    {
                        // For StoryAlbum, DownloadFileName returns the bare setup name, which is
                        // also the name the file was saved under.
                        _KiesDowndFileName = _currentDownloadFileInfo.DownloadFileName;
                    }
                    OnDownloadFileFinished(this, true);
                }         
            }

            
            
        }


        private void _downloadClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            OnDownloadProgressChanged(sender, e);
        }

        #region IDisposable Members

        /// <summary>
        /// Detaches from the shared client and drops pending entries, so a download still running
        /// no longer reaches this instance's handlers.
        /// </summary>
        public void Dispose()
        {
            _downloadClient.DownloadProgressChanged -= _downloadClient_DownloadProgressChanged;
            _downloadClient.DownloadFileCompleted -= _downloadClient_DownloadFileCompleted;
            _downloadUriQueue.Clear();
        }
        #endregion
    }

    /// <summary>
    /// One queued download: the address to fetch, the file name inside the install folder, that
    /// folder, and the temp path that ExtractProc unpacks from.
    /// </summary>
    class DownloadFileInfo
    {
        public Uri DownloadUri { get; set; }
        /// <summary>
        /// Name of the file saved in the temp folder. PodcastService.xml becomes
        /// PodcastService.xml.cab, while the StoryAlbum setup keeps its own name.
        /// </summary>
        public string DownloadFileName
        {
            get
            {
                if (_fileName == "StoryAlbumViewer_setup.exe")
                {
                    return _fileName;
                }
                return _fileName + ".cab";
            }

        }

        public string TargetFileName { get { return _fileName; } set { _fileName = value; } }
        public string TargetFolderPath { get; set; }
        public string DownloadFilePath { get; set; }

        string _fileName = string.Empty;
    }
}
