/*
 * Top-level view model for the widget. It lazily creates and shares the content, directory,
 * DMR-list and DMS-list view models, each built with a reference back to this object. initialize()
 * runs InitializeWidget on a background thread, which works through startup in a fixed order: it
 * syncs the DMS service with its registry flag, loads the server's name, UDN and shared folders,
 * sets up DAPI with its callback and user agent, starts the renderer, and finally shows the wizard
 * if setup is unfinished. Because this sequence runs off the UI thread, the wizard step marshals
 * to the main window's dispatcher. The static AddSharingFolder fills the directory list from a
 * browse of a remote device.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceProcess;

using System.Threading;
using System.Windows;

using ServiceStatus = CalleVex.Widget.DLNA.ServiceStatus;

namespace CalleVex.Widget.DLNA.ViewModels
{
	public class MainViewModel : ViewModelBase
    {
        private const string KIES_SERVICE_NAME = "QUAVILOR KiesAllShare Service";

        /// <summary>
        /// Created on first read of ContentListVM and reused afterwards; the other three child view
        /// models follow the same pattern.
        /// </summary>
        private ContentListViewModel _contentListVM = null;
        public ContentListViewModel ContentListVM
        {
            get
            {
                if (_contentListVM == null)
                {
                    _contentListVM = new ContentListViewModel(this);
                }
                return _contentListVM;
            }
        }
        private DirectoryListViewModel _directoryListVM = null;
        public DirectoryListViewModel DirectoryListVM
        {
            get
            {
                if (_directoryListVM == null)
                {
                    _directoryListVM = new DirectoryListViewModel(this);
                }
                return _directoryListVM;
            }
        }

        private DMRListViewModel _dmrListVM = null;
        public DMRListViewModel DmrListVM
        {
            get
            {
                if (_dmrListVM == null)
                {
                    _dmrListVM = new DMRListViewModel(this);
                }
                return _dmrListVM;
            }
        }

        private DMSListViewModel _dmsListVM = null;
        public DMSListViewModel DmsListVM
        {
            get
            {
                if (_dmsListVM == null)
                {
                    _dmsListVM = new DMSListViewModel(this);
                }
                return _dmsListVM;
            }
        }
        
        /// <summary>
        /// Holds the startup thread so other code can observe or wait on it; it stays null until
        /// initialize() runs.
        /// </summary>
        public Thread initThread = null;
        public MainViewModel()
        { }
        /// <summary>
        /// Returns right away. The thread is a background thread, so it will not keep the process
        /// alive if the application exits mid-startup.
        /// </summary>
        public void initialize()
        {
          
            ThreadStart vmInitThreadStart = new ThreadStart(InitializeWidget);
            initThread = new Thread(vmInitThreadStart);
            initThread.IsBackground = true;
            initThread.Start();
        }

        #region "initializeCode"
        private void InitializeWidget()
        {
            Global.DebugLog("InitializeWidget(ENTER)");
            DLNAManager.AllShraeWidgetWorking = true;
            
            // GetDMSInfo depends on this step having started the service, since it only loads
            // server data when the service reports Running.
            CheckDMSServerState();
            GetDMSInfo();
            // Initialize DAPI
            dapi_err_code derr = DmcManager.Instance.getDAPI().DAPI_INIT();
            int iRet = DmcManager.Instance.getDAPI().DAPI_REGISTER_CALLBACK(DmcManager.callbackDmcEvent);
            // The string is only a starting value; the get-server-name call passes it by ref and
            // may replace it.
            string serverName = "Kies AllShare";
            DmsManager.Instance.send_DMS_MSG_CMD_GET_SERVER_NAME(ref serverName);

            // The user agent embeds the server name between a fixed prefix and "/1.0", so the name
            // read just above appears in outgoing requests.
            DmcManager.Instance.getDAPI().DAPI_SET_DEFAULT_USER_AGENT("DLNADOC/1.50 SEC_HHP_" + serverName + "/1.0");
            Global.DebugLog("2. DMC is initialized");
            // Runs after GetDMSInfo because the renderer's friendly name is copied from
            // DmsServer.DeviceName, which GetDMSInfo fills in.
            SetDMRState(serverName);

            // Wizard pop up
            CheckWizardWindow();

            Global.DebugLog("MAIN_WINDOW_Loaded(EXIT)");
        }

        /// <summary>
        /// When the registry flag is on, a stopped service is started, and callbacks begin only if
        /// the start reports success; an already running service just gets callbacks started. When
        /// the flag is off, the service is stopped and callbacks are stopped. Any exception is
        /// logged and startup continues.
        /// </summary>
        private void CheckDMSServerState()
        {
            bool DMSState = DLNARegistryManager.GetServiceState("DMS_STATE", 1);
            try
            {
                if (DMSState)
                {
                    ServiceControllerStatus dms_service_status = DmsManager.Instance.getServiceStatus(KIES_SERVICE_NAME);
                    if (dms_service_status != ServiceControllerStatus.Running)
                    {
                        bool bSvcRet = DLNAManager.ServiceManagement(KIES_SERVICE_NAME, ServiceStatus.SVC_STS_START);
                        if (bSvcRet)
                        {
                            DmsManager.Instance.StartCallBack();
                        }
                    }
                    else
                    {
                        DmsManager.Instance.StartCallBack();
                    }
                }
                else
                {
                    DLNAManager.ServiceManagement(KIES_SERVICE_NAME, ServiceStatus.SVC_STS_STOP);
                    DmsManager.Instance.StopCallBack();
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Server data is loaded only when the service reports Running; otherwise the directory
        /// view shows its no-server panels, the add-folder button is disabled, and the content list
        /// switches to the NoShare state.
        /// </summary>
        private void GetDMSInfo()
        {
            ServiceControllerStatus result = ServiceControllerStatus.Stopped;
            result = DmsManager.Instance.getServiceStatus(KIES_SERVICE_NAME);
            if (result == ServiceControllerStatus.Running)
            {
                string serverName = "";
                DmsManager.Instance.send_DMS_MSG_CMD_GET_SERVER_NAME(ref serverName);// Get server name

                DMSViewModel.Instance.DmsServer.DeviceName = serverName;
                string dms_path;
                // This branch runs while the wizard is unfinished. It resets the server name and
                // points the upload folder at an AllShare subfolder of the download path; for
                // example, a download path of D:\Downloads gives D:\Downloads\AllShare.
                if (!DLNARegistryManager.IsWizardCompleted())
                {
                    DmsManager.Instance.send_DMS_MSG_CMD_SET_SERVER_NAME("Kies AllShare");
                    dms_path = CalleVex.Common.Util.RegistryManager.GetDownloadFolderPath();
                    dms_path += "\\AllShare";
                    if (!Directory.Exists(dms_path))
                    {
                        // A failed folder creation is swallowed, and the path is still sent as the
                        // upload directory.
                        try
                        {
                            Directory.CreateDirectory(dms_path);
                        }
                        catch
                        {
                        }
                    }
                    DmsManager.Instance.send_DMS_MSG_CMD_SET_UPLOAD_DIR(dms_path);
                }
            
                string uDN = "";
                DmsManager.Instance.send_DMS_MSG_CMD_GET_UDN(ref uDN); // Get UDN

                  // The UDN has to be stored before the default folders and shared folders are
                  // loaded below.
                  DMSViewModel.Instance.DmsServer.UDN = uDN;
                DMSViewModel.Instance.GET_DEFAULT_FOLDERS();
                    
                DirectoryListViewModel.Instance.LoadSharedFolders();
                ContentListViewModel.Instance.InitItemSource();

                DmsManager.Instance.StartCallBack();
            }
            else
            {
                DirectoryListViewModel.Instance.DataSearchV = Visibility.Visible;
                DirectoryListViewModel.Instance.NotDirNotDmsV = Visibility.Visible;

                DirectoryListViewModel.Instance.AddDirBtnEnabled = false;

                ContentListViewModel.Instance.SetContentListState(ContentListViewModel.ContentListState.NoShare);
            }
            Global.DebugLog("1. DMS initialized");
        }

        /// <summary>
        /// Startup runs on a background thread, so the wizard is opened through the main window's
        /// dispatcher. Invoke blocks this thread until the handler has run on the UI thread.
        /// </summary>
        private void CheckWizardWindow()
        {
            // Wizard pop up
            if (!DLNARegistryManager.IsWizardCompleted())
            {
                try
                {
                    CalleVex.Widget.DLNA.View.DLNAMainWindow mainWindow = DLNAWidget.GetMainView();
                    mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                      delegate()
                      {
                          mainWindow.WizardThreadStartHandler();
                      }));
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
                Global.DebugLog("4. Wizard pop up");
            }
        }

        /// <summary>
        /// Renderer setup runs only when the DMR_STATE registry flag is on. After a successful
        /// start, the renderer takes the DMS server's device name as its friendly name and stores
        /// its own UDN in MyRenderer. Exceptions are logged and not rethrown.
        /// </summary>
        private void SetDMRState(string serverName)
        {
           
            try
            {
                bool DMRState = DLNARegistryManager.GetServiceState("DMR_STATE", 1);
                if (DMRState)
                {
                    derr err = derr.DRERR_NO_ERROR;

                    DmrManager.Instance.DMRHelper.DMR_INIT(serverName);
                    if (err != derr.DRERR_NO_ERROR)
                    {
                        Global.DebugLog("Fail to Initialize DRAPI. RESULT=" + err);
                    }

                    err = DRAPICallBacks.registerCallbackFunctions(DmrManager.Instance.DMRHelper);
                    if (err != derr.DRERR_NO_ERROR)
                    {
                        Global.DebugLog("Fail to register callbacks. RESULT=" + err);
                    }

                    err = DmrManager.Instance.DMRHelper.DMR_START();
                    if (err == derr.DRERR_NO_ERROR)
                    {
                        DmrManager.Instance.DMRHelper.DMR_CHANGE_FRIENDLYNAME(DMSViewModel.Instance.DmsServer.DeviceName);
                        string udn = "";
                        DmrManager.Instance.DMRHelper.DMR_GET_DEVICE_UDN(ref udn);
                        DMSViewModel.Instance.MyRenderer.UDN = udn;
                    }
                    else
                    {
                        Global.DebugLog("Fail to START. RESULT=" + err);
                    }
                    DmrManager.Instance.DmrState = DRAPI_STATE.DRAPI_STARTED;
                }
                Global.DebugLog("3. DMR is initialized");
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

        }
#endregion
        #region "browse related"
        /// <summary>
        /// Browses the children of container id on the device with the given UDN and adds one
        /// DirectoryElement per child to DIR_LIST, tagged with the type that matches dtype. The
        /// search goes only one level deeper: each child's direct contents become its MEDIALIST. If
        /// the first browse fails, nothing is added. If a child's browse fails, that directory is
        /// still added, but with an empty media list.
        /// </summary>
        public static void AddSharingFolder(string id, DIRTYPE dtype, string UDN)
        {
            System.Collections.ArrayList childElements = null;
            dapi_err_code err = DmcManager.Instance.DAPI_BROWSE(UDN, id, ref childElements);
            if (err == dapi_err_code.DERR_NO_ERROR)
            {
                foreach (MediaElement element in childElements)
                {
                    DirectoryElement de = new DirectoryElement("", element.Title);
                    de.DirType = DirectoryType.DIR[(int)dtype];
                    Global.DebugLog("Folder Name : " + element.Title);
                    Global.DebugLog("Folder ID   : " + element.Id);

                    System.Collections.ArrayList fileElements = null;
                    // The extra false argument marks this second browse apart from the one that
                    // lists the folders.
                    err = DmcManager.Instance.DAPI_BROWSE(UDN, element.Id, ref fileElements, false);
                    if (err == dapi_err_code.DERR_NO_ERROR)
                    {
                        foreach (MediaElement file in fileElements)
                        {
                            de.MEDIALIST.Add(file);
                            Global.DebugLog("File Name : " + file.Title);
                        }
                    }
                    DirectoryListViewModel.Instance.DIR_LIST.Add(de);
                }
            }
        }
#endregion
    }
}
