/*
 * Backs the DLNA settings dialog. It holds the server name, the IP text, on/off flags for the
 * media server (DMS) and the renderer (DMR), the default media folders, the upload folder, and a
 * list of client devices that are each allowed or denied. The constructor loads these values from
 * the running media service through DmsManager, or from the registry through DLNARegistryManager
 * when that service is not running. The view's commands only change this in-memory state or close
 * the frame. Nothing is applied until update runs from the OK or wizard-confirm handlers; it
 * starts or stops the service and renderer, sends the name and device rules, saves settings and
 * may start a database build. The view must assign LB_DEVICES for sorting to reach the list, and
 * SubFrameInstance for the close calls to work.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.DLNA.Util;
using CalleVex.Widget.DLNA.View;

namespace CalleVex.Widget.DLNA.ViewModels
{
    /// <summary>
    /// The properties wrap private fields declared after the command region. Setters that call
    /// OnPropertyChanged refresh the bound view. DMS_NAME and the boolean flags are read back from
    /// their fields by update when the dialog is confirmed.
    /// </summary>
    public class SettingViewModel : ViewModelBase
    {
        /// <summary>
        /// The frame hosting this dialog, closed by OK, cancel and wizard confirm; when it is null
        /// those handlers skip the close.
        /// </summary>
        private SubFrame subFrameInstance;

        public string DMS_NAME
        {
            get
            {
                return dmsName;
            }
            set
            {
                dmsName = value;
            }
        }

        /// <summary>
        /// Holds display text rather than a bare address, because initialize prefixes "IP : " to
        /// the local IP.
        /// </summary>
        public string IPAddr
        {
            get
            {
                return ipaddr;
            }
            set
            {
                ipaddr = value;
                OnPropertyChanged("IPAddr");
            }
        }

        public bool DMSState
        {
            get
            {
                return dmsState;
            }
            set
            {
                dmsState = value;
            }
        }

        public bool DMRState
        {
            get
            {
                return dmrState;
            }
            set
            {
                dmrState = value;
            }
        }

        public bool UseDefaultFolder
        {
            get
            {
                return useDefaultFolder;
            }
            set
            {
                useDefaultFolder = value;
            }
        }

        public string DefImageFolder
        {
            get
            {
                return defImageFolder;
            }
            set
            {
                defImageFolder = value;
                OnPropertyChanged("DefImageFolder");
            }
        }

        public string DefAudioFolder
        {
            get
            {
                return defAudioFolder;
            }
            set
            {
                defAudioFolder = value;
                OnPropertyChanged("DefAudioFolder");
            }
        }

        public string DefVideoFolder
        {
            get
            {
                return defVideoFolder;
            }
            set
            {
                defVideoFolder = value;
                OnPropertyChanged("DefVideoFolder");
            }
        }

        public string UploadFolder
        {
            get
            {
                return uploadFolder;
            }
            set
            {
                uploadFolder = value;
                OnPropertyChanged("UploadFolder");
            }
        }

        public DeviceList DevList
        {
            get
            {
                return devList;
            }
            set
            {
                devList = value;
                OnPropertyChanged("DevList");
            }
        }

        public DeviceInformation SelectedDevice
        {
            get
            {
                return selectedDevice;
            }
            set
            {
                selectedDevice = value;
                OnPropertyChanged("SelectedDevice");
            }
        }

        public Visibility NoItem
        {
            get
            {
                return noItem;
            }
            set
            {
                noItem = value; 
                OnPropertyChanged("NoItem");
            }
        }

        public Visibility DevListVisiblity
        {
            get
            {
                return devListVisiblity;
            }
            set
            {
                devListVisiblity = value;
                OnPropertyChanged("DevListVisiblity");
            }
        }

        public SubFrame SubFrameInstance
        {
            get { return subFrameInstance; }
            set { subFrameInstance = value; }
        }

        public bool ALL_ALLOW_IsEnable
        {
            get
            {
                return all_allow_IsEnable;
            }
            set
            {
                all_allow_IsEnable = value;
                OnPropertyChanged("ALL_ALLOW_IsEnable");
            }
        }

        public bool ALL_DENY_IsEnable
        {
            get
            {
                return all_deny_IsEnable;
            }
            set
            {
                all_deny_IsEnable = value;
                OnPropertyChanged("ALL_DENY_IsEnable");
            }
        }

        /// <summary>
        /// Setting the count also sets both bulk buttons: any positive value enables allow-all and
        /// deny-all, and zero or less disables both. For example, a refresh that finds 3 devices
        /// enables both buttons.
        /// </summary>
        public int DeviceCount
        {
            get
            {
                return deviceCount;
            }
            set
            {
                deviceCount = value;
                if (deviceCount > 0)
                {
                    ALL_ALLOW_IsEnable = true;
                    ALL_DENY_IsEnable = true;
                }
                else
                {
                    ALL_ALLOW_IsEnable = false;
                    ALL_DENY_IsEnable = false;
                }
            }
        }

        #region Commands

        /// <summary>
        /// Each command is created on first read and cached in its field, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand CMD_BT_SET_NOK_CLICK
        {
            get
            {
                if (cmd_BT_SET_NOK_CLICK == null)
                {
                    cmd_BT_SET_NOK_CLICK = new RelayCommand(param => this.FUNC_BT_SET_NOK_CLICK());
                }
                return cmd_BT_SET_NOK_CLICK;
            }
        }

        public ICommand CMD_BT_ALL_ALLOW_CLICK
        {
            get
            {
                if (cmd_BT_ALL_ALLOW_CLICK == null)
                {
                    cmd_BT_ALL_ALLOW_CLICK = new RelayCommand(param => this.FUNC_BT_ALL_ALLOW_CLICK());
                }
                return cmd_BT_ALL_ALLOW_CLICK;
            }
        }

        public ICommand CMD_BT_ALL_DENY_CLICK
        {
            get
            {
                if (cmd_BT_ALL_DENY_CLICK == null)
                {
                    cmd_BT_ALL_DENY_CLICK = new RelayCommand(param => this.FUNC_BT_ALL_DENY_CLICK());
                }
                return cmd_BT_ALL_DENY_CLICK;
            }
        }

        public ICommand CMD_BT_ALL_REFRESH_CLICK
        {
            get
            {
                if (cmd_BT_ALL_REFRESH_CLICK == null)
                {
                    cmd_BT_ALL_REFRESH_CLICK = new RelayCommand(param => this.FUNC_BT_ALL_REFRESH_CLICK());
                }
                return cmd_BT_ALL_REFRESH_CLICK;
            }
        }

        public ICommand CMD_REMOVE_DEVICE_CLICK
        {
            get
            {
                if (cmd_REMOVE_DEVICE_CLICK == null)
                {
                    cmd_REMOVE_DEVICE_CLICK = new RelayCommand(param => this.FUNC_REMOVE_DEVICE_CLICK());
                }
                return cmd_REMOVE_DEVICE_CLICK;
            }
        }

        #endregion


        /// <summary>
        /// Backing fields; these string fields start empty rather than null, so string checks in
        /// update see an empty value until something is loaded.
        /// </summary>
        private string dmsName = "";
        private string ipaddr = "";
        private bool dmsState = false;
        private bool dmrState = false;
        
        private bool useDefaultFolder = false;
        private string defImageFolder = "";
        private string defAudioFolder = "";
        private string defVideoFolder = "";
        
        private string uploadFolder = "";

        /// <summary>
        /// Filled by two device-list requests, one per upnp_acl_t value. Each item's DeviceState
        /// later decides whether update sends accept or deny for that device.
        /// </summary>
        private DeviceList devList = new DeviceList();
        private DeviceInformation selectedDevice = new DeviceInformation();
        /// <summary>
        /// The two visibilities are kept opposite: the "no item" placeholder shows while the list
        /// is empty, and the list shows otherwise.
        /// </summary>
        private Visibility noItem = Visibility.Visible;
        private Visibility devListVisiblity = Visibility.Collapsed;

        private bool all_allow_IsEnable = false;
        private bool all_deny_IsEnable = false;
        /// <summary>
        /// The last sort key and direction are remembered so that picking the same key again flips
        /// the direction.
        /// </summary>
        private string SortProperty = "";
        private ListSortDirection LastSortedLSD = ListSortDirection.Ascending;

        /// <summary>
        /// Assigned from outside; while it is null, SortListViewItems only records the sort state.
        /// </summary>
        public ListBox LB_DEVICES = null;

        private int deviceCount = 0;

        private RelayCommand cmd_BT_SET_NOK_CLICK = null;
        private RelayCommand cmd_BT_ALL_ALLOW_CLICK = null;
        private RelayCommand cmd_BT_ALL_DENY_CLICK = null;
        private RelayCommand cmd_BT_ALL_REFRESH_CLICK = null;
        private RelayCommand cmd_REMOVE_DEVICE_CLICK = null;

        public SettingViewModel()
        {
            initialize();
        }

        private void initialize()
        {
            // A running service supplies the live name, upload folder and device list; otherwise
            // the name and upload folder come from the registry and the device list stays empty.
            ServiceControllerStatus svcState = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (svcState == ServiceControllerStatus.Running)
            {
                DmsManager.Instance.send_DMS_MSG_CMD_GET_SERVER_NAME(ref dmsName);
                IPAddr = "IP : " + NetworkUtil.GetMyIP();
                DmsManager.Instance.send_DMS_MSG_CMD_GET_UPLOAD_DIR(ref uploadFolder);

                // The list is cleared first because both requests below fill the same list, giving
                // one combined list of both ACL kinds.
                devList.Clear();
                DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(devList, upnp_acl_t.UPNP_ACL_D);
                DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(devList, upnp_acl_t.UPNP_ACL_P);
                // Going through the DeviceCount property sets the bulk-button states as well.
                DeviceCount = devList.Count;
                if (devList.Count > 0)
                {
                    // Fields are written directly here, so no change events are raised during
                    // construction.
                    noItem = Visibility.Collapsed;
                    devListVisiblity = Visibility.Visible;
                }

            }
            else
            {
                uploadFolder = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultUploadFolder");
                dmsName = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DMSNAME");
            }

            // The default folders and the three flags are read from the registry whether or not
            // the service runs.
            defAudioFolder = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultAudioFolder");
            defVideoFolder = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultVideoFolder");
            defImageFolder = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultImageFolder");

            dmsState = DLNARegistryManager.GetServiceState("DMS_STATE", 1); 
            dmrState = DLNARegistryManager.GetServiceState("DMR_STATE", 1);
            useDefaultFolder = DLNARegistryManager.GetServiceState("USE_DEFAULT_FOLDER", 1);

            
        }

        /*
         * owner : 설정창
         */
        public void update(object owner)
        {
            // Applies the dialog in a fixed order: start the service if DMS is wanted but not
            // running, push the name and device rules, save DMS_STATE, stop the service if DMS is
            // off, start or stop the renderer, then (with the service running) set folders and
            // rebuild the database, and finally save the upload folder and name. Any exception is
            // logged and skips all later steps.
            Global.DebugLog("SettingViewModel.update(ENTER)");

            try
            {
                ServiceControllerStatus svcState = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                // DMS_STATE is written true before the start attempt, so it stays true even when
                // the start fails and the method returns early after the error popup.
                if (dmsState && svcState != ServiceControllerStatus.Running)
                {
                    DLNARegistryManager.SetServiceState("DMS_STATE", true);
                    DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", ServiceStatus.SVC_STS_START);

                    // The status is read again after the start request, and only Running counts as
                    // success.
                    svcState = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                    if (svcState != ServiceControllerStatus.Running)
                    {
                        WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.ERROR, Res.CHW_Msg_cant_active_server, Res.CHW_Status_share_pc, MessageBoxOption.NONE);
                        return;
                    }
                    
                    // With the server up, the directory list is shown and adding directories is
                    // enabled; the DMS-off branch below reverses each of these.
                    DirectoryListViewModel.Instance.DataSearchV = Visibility.Collapsed;
                    DirectoryListViewModel.Instance.NotDirNotDmsV = Visibility.Collapsed;
                    DirectoryListViewModel.Instance.AddDirBtnEnabled = true;

                    DLNAWidget.GetMainView().DIR_LIST_VIEW.LB_DIR.Visibility = Visibility.Visible; 
                        
                    string svrName = "";
                    // The service's own name goes to the shared server model, and it fills
                    // DMS_NAME only when the user left the name empty.
                    DmsManager.Instance.send_DMS_MSG_CMD_GET_SERVER_NAME(ref svrName);
                    DMSViewModel.Instance.DmsServer.DeviceName = svrName;
                    if (string.IsNullOrEmpty(DMS_NAME))
                    {
                        DMS_NAME = svrName;
                    }

                    string UDN = "";
                    DmsManager.Instance.send_DMS_MSG_CMD_GET_UDN(ref UDN);
                    DMSViewModel.Instance.DmsServer.UDN = UDN;
                        
                    string downloadDir = "";
                    DmsManager.Instance.send_DMS_MSG_CMD_GET_UPLOAD_DIR(ref downloadDir);
                    // As with the name, the service's upload directory is used only when no upload
                    // folder was entered.
                    if (string.IsNullOrEmpty(uploadFolder))
                    {
                        uploadFolder = downloadDir;
                    }

                    DirectoryListViewModel.Instance.LoadSharedFolders();
                    ContentListViewModel.Instance.InitItemSource();

                    DmsManager.Instance.StartCallBack();
                }
                
                // svcState here holds the value re-read after any start above, so a service just
                // started in this call also gets the name and device rules.
                if (svcState == ServiceControllerStatus.Running)
                {
                    // The default user agent embeds dmsName, so renaming the server also changes
                    // this string.
                    DmcManager.Instance.getDAPI().DAPI_SET_DEFAULT_USER_AGENT("DLNADOC/1.50 SEC_HHP_" + dmsName + "/1.0");
                    DmsManager.Instance.send_DMS_MSG_CMD_SET_SERVER_NAME(dmsName);
                    // Only an already-started renderer is renamed here; a renderer started later
                    // in this method takes its name from DmsServer.DeviceName instead.
                    if (DmrManager.Instance.DmrState == DRAPI_STATE.DRAPI_STARTED)
                    {
                        DmrManager.Instance.DMRHelper.DMR_CHANGE_FRIENDLYNAME(dmsName);
                    }
                    // Each device's DeviceState chooses accept or deny, and its IP, MAC and name
                    // are sent as UTF-8 bytes.
                    foreach (DeviceInformation item in devList)
                    {
                        int result = 0;
                        if (item.DeviceState)
                        {
                            result = DmsManager.Instance.send_DMS_MSG_CMD_ACCP_DEV(Encoding.UTF8.GetBytes(item.IpAddr), Encoding.UTF8.GetBytes(item.MacAddr), Encoding.UTF8.GetBytes(item.DeviceName));
                        }
                        else
                        {
                            result = DmsManager.Instance.send_DMS_MSG_CMD_DENY_DEV(Encoding.UTF8.GetBytes(item.IpAddr), Encoding.UTF8.GetBytes(item.MacAddr), Encoding.UTF8.GetBytes(item.DeviceName));
                        }
                    }
                   
                }
                // DMS_STATE is saved for both values, so turning the server off is also
                // remembered.
                DLNARegistryManager.SetServiceState("DMS_STATE", dmsState);

                // Turning DMS off hides the directory list, switches the content list to NoShare
                // and stops the service. Stop errors are caught here so the renderer steps still
                // run.
                if (!dmsState)
                {
                    DLNAWidget.GetMainView().DIR_LIST_VIEW.LB_DIR.Visibility = Visibility.Collapsed;

                    DirectoryListViewModel.Instance.DataSearchV = Visibility.Visible;
                    DirectoryListViewModel.Instance.NotDirNotDmsV = Visibility.Visible;
                    DirectoryListViewModel.Instance.AddDirBtnEnabled = false;
                    ContentListViewModel.Instance.SetContentListState(ContentListViewModel.ContentListState.NoShare);

                    try
                    {
                        DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", ServiceStatus.SVC_STS_STOP);
                        DmsManager.Instance.StopCallBack();
                    }
                    catch (Exception e)
                    {
                        Global.DebugLog(e.ToString());
                    }
                }
                    
                // The renderer is initialised and started only from the stopped state. DmrState is
                // marked started whenever the block finishes without an exception, while the
                // friendly name and renderer UDN are set only when DMR_START returns
                // DRERR_NO_ERROR.
                DLNARegistryManager.SetServiceState("DMR_STATE", dmrState);
                if (dmrState)
                {
                    try
                    {
                        if (DmrManager.Instance.DmrState == DRAPI_STATE.DRAPI_STOPPED)
                        {
                            derr derr = derr.DRERR_NO_ERROR;
                            
                            DmrManager.Instance.DMRHelper.DMR_INIT("QUAVILOR KiesAllShare Service");
                            
                            derr = DRAPICallBacks.registerCallbackFunctions(DmrManager.Instance.DMRHelper);
                            
                            derr = DmrManager.Instance.DMRHelper.DMR_START();
                            if (derr == derr.DRERR_NO_ERROR)
                            {
                                // The renderer takes DmsServer.DeviceName, which this call
                                // refreshed only if it started the service; otherwise the earlier
                                // value is used.
                                DmrManager.Instance.DMRHelper.DMR_CHANGE_FRIENDLYNAME(DMSViewModel.Instance.DmsServer.DeviceName);
                             
                                string UDN = "";
                                DmrManager.Instance.DMRHelper.DMR_GET_DEVICE_UDN(ref UDN);
                                DMSViewModel.Instance.MyRenderer.UDN = UDN;
                             }

                        }
                        
                        DmrManager.Instance.DmrState = DRAPI_STATE.DRAPI_STARTED;
                    }
                    catch (Exception e)
                    {
                        Global.DebugLog(e.ToString());
                    }
                }
                else
                {
                    try
                    {
                        // The renderer is stopped and terminated only if it is marked started, and
                        // it is marked stopped in either case.
                        if (DmrManager.Instance.DmrState == DRAPI_STATE.DRAPI_STARTED)
                        {
                            derr derr = derr.DRERR_NO_ERROR;
                            derr = DmrManager.Instance.DMRHelper.DMR_STOP();
                            derr = DmrManager.Instance.DMRHelper.DMR_TERMINATE();
                        }
                        DmrManager.Instance.DmrState = DRAPI_STATE.DRAPI_STOPPED;
                    }
                    catch (Exception e)
                    {
                        Global.DebugLog(e.ToString());
                    }
                }

                // Everything below, up to the final registry writes, needs DMS both enabled and
                // running.
                if (dmsState && svcState == ServiceControllerStatus.Running)
                {
                    // An empty upload folder is not sent, so the service keeps its current upload
                    // directory.
                    if (uploadFolder != null && uploadFolder.Length > 0)
                        DmsManager.Instance.send_DMS_MSG_CMD_SET_UPLOAD_DIR(UploadFolder);

                    DLNARegistryManager.SetServiceState("USE_DEFAULT_FOLDER", useDefaultFolder);
                    // When USE_DEFAULT_FOLDER is false, the three folder paths are saved and then
                    // offered to the shared-folder list.
                    if (!useDefaultFolder)
                    {
                        Global.DebugLog("USE_DEFAULT_FOLDER");
                        DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultAudioFolder", defAudioFolder);
                        DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultVideoFolder", defVideoFolder);
                        DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultImageFolder", defImageFolder);
                        
                        int nErr = 0;
                        int nStarted, nCompleted;
                        // If the status request succeeds (nErr 0) and nStarted is 0, an error
                        // popup is shown and the method returns. That skips the folder adds, the
                        // database build and the final saves of upload folder and name.
                        nErr = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out nStarted, out nCompleted);
                        if (nErr == 0 && nStarted == 0)
                        {
                            WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.ERROR, Res.CHW_ServerDBUpdate, Res.CMN_Update, MessageBoxOption.NONE);
                            return;
                        }

                        // A folder is sent to the service with ADD_DIR only when it is non-empty
                        // and AddDefaultFolder returns true. The same rule applies to the video
                        // and image folders.
                        if (!string.IsNullOrEmpty(defAudioFolder))
                        {
                            if (DirectoryListViewModel.Instance.AddDefaultFolder(defAudioFolder))
                            {
                                    DmsManager.Instance.send_DMS_MSG_CMD_ADD_DIR(defAudioFolder);
                                    Global.DebugLog("AUDIO FOLDER ADDED:" + defAudioFolder);
                              }
                        }
                        if (!string.IsNullOrEmpty(defVideoFolder))
                        {
                            if (DirectoryListViewModel.Instance.AddDefaultFolder(defVideoFolder))
                            {
                                DmsManager.Instance.send_DMS_MSG_CMD_ADD_DIR(defVideoFolder);
                                Global.DebugLog("VIDEO FOLDER ADDED:" + defVideoFolder);
                            }
                        }
                        if (!string.IsNullOrEmpty(defImageFolder))
                        {
                            if (DirectoryListViewModel.Instance.AddDefaultFolder(defImageFolder))
                            {
                                DmsManager.Instance.send_DMS_MSG_CMD_ADD_DIR(defImageFolder);
                                Global.DebugLog("PHOTO FOLDER ADDED:" + defImageFolder);
                            }
                        }

                        // The content list is reset after all three folders have been handled, so
                        // it reflects any folders just added.
                        ContentListViewModel.Instance.ResetItemSource(true);
                    }

                    // After the build request, an update window is shown inside a MessageBoxFrame.
                    // The window is given that frame as its SubFrameInstance.
                    DmsManager.Instance.send_DMS_MSG_CMD_BUILD_DB();

                    DLNADBUpdateWindow ucUpdate = new DLNADBUpdateWindow();
                    MessageBoxFrame msgBox = new MessageBoxFrame(ucUpdate, Res.CMN_Update);
                    ucUpdate.SubFrameInstance = msgBox;
                    WidgetEventAgent.PopupSubFrame(owner, msgBox, true);
                }
            
                // The upload folder and name are saved only when non-empty, so clearing either
                // field keeps the previous registry value.
                if (!string.IsNullOrEmpty(uploadFolder))
                {
                    DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultUploadFolder", uploadFolder);
                }

                if (!string.IsNullOrEmpty(dmsName))
                {
                    DLNARegistryManager.SetDLNADefaultFolder("DLNA_DMSNAME", dmsName);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
            // The exit line is logged after caught exceptions too, but not after the two early
            // returns.
            Global.DebugLog("SettingViewModel.update(EXIT)");
        }
            
        /// <summary>
        /// Empties the device list; the OK and wizard handlers call this after update, which is the
        /// step that reads the list.
        /// </summary>
        public void clear()
        {
            devList.Clear();
        }

        /// <summary>
        /// Opens a folder browser starting at the widget's last opened folder if it still exists,
        /// or at the personal documents folder otherwise. Cancelling returns false and leaves
        /// folcder unchanged. A choice is saved as the new last opened folder, written to folcder,
        /// and true is returned.
        /// </summary>
        public bool openAddFolderWindow(ref string folcder)
        {

            #region Open Folder Select Explorer 

            // A one-element array, because the same array is later passed to SetLastOpenedFolder.
            String[] selectedPath = new String[1];

            if (Directory.Exists(RegistryManager.GetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget")))
            {
                selectedPath[0] = RegistryManager.GetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget");
            }
            else
            {
                selectedPath[0] = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            ShFolderBrowserDialog folderDlg = new ShFolderBrowserDialog();
            folderDlg.Init(false, Res.CHW_SelectDownFolderMediaDevice, selectedPath[0]);
            if (folderDlg.ShowDialog() == false)
                return false;

            selectedPath[0] = folderDlg.SelectedPath;
            if (selectedPath.Length <= 0)
                return false;

            RegistryManager.SetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget", selectedPath);

            folcder = selectedPath[0];
            return true;
            #endregion
        }

        /// <summary>
        /// Marks the wizard done, then applies the settings through update and clears the device
        /// list. Only afterwards does it overwrite the three default-folder registry entries with
        /// the user's music, pictures and My Videos folders, so update worked with the dialog's
        /// values, not these. The upload folder and name are written here even when empty, unlike
        /// in update.
        /// </summary>
        public void FUNC_WIZARD_BT_CONFIRM_CLICK(object owner)
        {
            DLNARegistryManager.SetWizardCompleted(true); //WizardShow setting
            update(owner);
            clear();

            #region Directory 생성

            // My Videos is created under the personal documents folder if missing, so the saved
            // video path always exists.
            string strDocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!Directory.Exists(strDocumentPath + "\\My Videos"))
            {
                Directory.CreateDirectory(strDocumentPath + "\\My Videos");
            }

            string myPhotoPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            string myMusicPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            string myVideoPath = strDocumentPath + "\\My Videos";

            DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultAudioFolder", myMusicPath);
            DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultVideoFolder", myVideoPath);
            DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultImageFolder", myPhotoPath);
            DLNARegistryManager.SetDLNADefaultFolder("DLNA_DefaultUploadFolder", uploadFolder);
            DLNARegistryManager.SetDLNADefaultFolder("DLNA_DMSNAME", dmsName);
            #endregion
            if (subFrameInstance != null) subFrameInstance.Close();
        }

        /// <summary>
        /// Applies the settings, empties the device list and closes the dialog, in that order.
        /// </summary>
        public void FUNC_BT_SET_OK_CLICK(object owner)
        {
            update(owner);
            clear();

            if (subFrameInstance != null) subFrameInstance.Close();
        }

        /// <summary>
        /// Closes without calling update, so nothing is sent or saved.
        /// </summary>
        private void FUNC_BT_SET_NOK_CLICK()
        {
            if (subFrameInstance != null) subFrameInstance.Close();
        }
                
        /// <summary>
        /// Marks every non-null device allowed in memory only; update sends the rules later.
        /// Afterwards allow-all is disabled and deny-all enabled.
        /// </summary>
        private void FUNC_BT_ALL_ALLOW_CLICK()
        {

            try
            {
                foreach (DeviceInformation item in devList)
                {
                    if (item != null) item.DeviceState = true;
                }
                ALL_ALLOW_IsEnable = false;
                ALL_DENY_IsEnable = true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// The mirror of allow-all: every non-null device is marked denied, and the button states
        /// are swapped.
        /// </summary>
        private void FUNC_BT_ALL_DENY_CLICK()
        {
            try
            {
                foreach (DeviceInformation item in devList)
                {
                    if (item != null) item.DeviceState = false;
                }
                ALL_ALLOW_IsEnable = true;
                ALL_DENY_IsEnable = false;

            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
            
        }

        /// <summary>
        /// Reloads the device list from the service, replacing its items, so allow or deny changes
        /// not yet applied by update are lost. When the service is not running, the list stays
        /// empty and the placeholder shows, but DeviceCount keeps its old value and so do the
        /// button states.
        /// </summary>
        private void FUNC_BT_ALL_REFRESH_CLICK()
        {

            try
            {
                Global.DebugLog("FUNC_BT_ALL_REFRESH_CLICK");

                devList.Clear();
                ServiceControllerStatus svcState = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");

                if (svcState == ServiceControllerStatus.Running)
                {
                    DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(devList, upnp_acl_t.UPNP_ACL_D);
                    DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(devList, upnp_acl_t.UPNP_ACL_P);
                    DeviceCount = devList.Count;
                }
                
                if (devList.Count == 0)
                {
                    NoItem = Visibility.Visible;
                    DevListVisiblity = Visibility.Collapsed;
                }
                else
                {
                    NoItem = Visibility.Collapsed;
                    DevListVisiblity = Visibility.Visible;
                }

            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
        }

        //  RightClick  ContextMenu
        public void ListContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // A fresh menu is built on each opening, and only when at least one item is selected.
            // The sort entries are checked when their Tag matches the current SortProperty, and
            // Delete is bound to the remove command.
            ListBox lb = sender as ListBox;
            if (lb.SelectedItems.Count > 0)
            {
                ContextMenu ctxMenu = new ContextMenu();

                #region add menu item

                MenuItem parentItem = new MenuItem();
                parentItem.Header = Res.CMN_DeviceOrderProperty;
                ctxMenu.Items.Add(parentItem);

                MenuItem menuItem = new MenuItem();
                menuItem.Header = Res.CMN_Name;
                menuItem.Tag = "DeviceName";
                menuItem.IsChecked = SortProperty.Equals(menuItem.Tag);
                menuItem.Click += new RoutedEventHandler(Sort_MenuItem_Click);
                parentItem.Items.Add(menuItem);

                menuItem = new MenuItem();
                menuItem.Header = Res.CMN_IPAddress;
                menuItem.Tag = "IpAddr";
                menuItem.IsChecked = SortProperty.Equals(menuItem.Tag);
                menuItem.Click += new RoutedEventHandler(Sort_MenuItem_Click);
                parentItem.Items.Add(menuItem);

                menuItem = new MenuItem();
                menuItem.Header = Res.CMN_Delete;
                menuItem.Command = CMD_REMOVE_DEVICE_CLICK;
                ctxMenu.Items.Add(menuItem);

                ctxMenu.IsOpen = true;

                #endregion
            }
        }

        /// <summary>
        /// Asks the running service to remove the bound SelectedDevice and logs the returned code.
        /// The list is then refreshed whether or not the service was running.
        /// </summary>
        private void FUNC_REMOVE_DEVICE_CLICK()
        {
            try
            {
                Global.DebugLog("FUNC_REMOVE_DEVICE_CLICK");

                ServiceControllerStatus svcState = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                if (svcState == ServiceControllerStatus.Running)
                {
                    if (selectedDevice != null)
                    {
                        int ret = DmsManager.Instance.send_DMS_MSG_CMD_REMV_DEV(Encoding.UTF8.GetBytes(selectedDevice.IpAddr), Encoding.UTF8.GetBytes(selectedDevice.MacAddr), Encoding.UTF8.GetBytes(selectedDevice.DeviceName));
                        Global.DebugLog("RemoveDeviceClick:RESULT=" + ret);
                    }
                }
                FUNC_BT_ALL_REFRESH_CLICK();
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// The menu item's Tag holds the property path to sort by, "DeviceName" or "IpAddr" as set
        /// in ListContextMenuOpening.
        /// </summary>
        private void Sort_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            if (menu == null) return;


            string property = menu.Tag as String;
            SortListViewItems(property);
        }

        /// <summary>
        /// 선택된 프로퍼티 기준으로 장치 목록 정렬
        /// </summary>
        /// <param name="property"></param>
        private void SortListViewItems(string property)
        {
            // The direction flips only when the same property is chosen again after an ascending
            // sort; otherwise it is ascending. For example, choosing Name three times gives
            // ascending, descending, ascending, and then choosing IpAddr gives ascending.
            ListSortDirection lsd = ListSortDirection.Ascending;

            if (property.Equals(SortProperty))
            {
                if (LastSortedLSD == ListSortDirection.Ascending)
                    lsd = ListSortDirection.Descending;
            }

            if (LB_DEVICES != null && !string.IsNullOrEmpty(property))
            {
                // Existing sort descriptions are cleared so that only one key applies, and Refresh
                // re-applies the view's ordering.
                LB_DEVICES.Items.SortDescriptions.Clear();
                LB_DEVICES.Items.SortDescriptions.Add(new SortDescription(property, lsd));

                LB_DEVICES.Items.Refresh();
            }

            LastSortedLSD = lsd;
            SortProperty = property;
        }
    }
}
