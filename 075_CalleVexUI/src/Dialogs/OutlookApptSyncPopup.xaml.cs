/*
 * Runs a two-way calendar and task sync between a connected phone and Outlook inside a popup, from
 * loading the device data through applying changes and resolving conflicts. On load it creates the
 * device data providers. It can check a stored sync ID to choose between loading sync history and
 * loading full data, and once every required load ends it runs CalendarSync on a worker thread,
 * which builds the phone and Outlook providers from per-device metadata folders and counts the
 * pending changes. The Yes button runs Synchronize through a SyncController, whose state callback
 * sends queued actions to the phone while a timer polls until they finish. Conflicts block the
 * worker thread on a shared event until the user picks a resolution on the UI thread. SyncStatus
 * decides which progress bar the provider progress events feed, and each close path in the class
 * ends in SubFrameInstance_Closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Microsoft.Synchronization;
using CalleVex.Common.Data;
using CalleVex.Sync;
using CalleVex.UI.Events;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using ProgressEventArgs = CalleVex.Sync.ProgressEventArgs;

namespace CalleVex.UI.Dialogs
{
    public partial class OutlookApptSyncPopup : UserControl
    {
        #region Internal

        #region Variables

        /// <summary>
        /// Connection to the device. It feeds the data providers and the sync providers, and
        /// teardown clears it.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection _deviceConnection;
        /// <summary>
        /// Metadata folder for the phone-side replica (replica ID, knowledge, metadata and
        /// tick-count files). DeleteMetadata removes its parent folder together with folderRemote.
        /// </summary>
        private string folderLocal;
        /// <summary>
        /// Metadata folder for the Outlook-side replica. It is a sibling of folderLocal under the
        /// same per-device, per-account data path.
        /// </summary>
        private string folderRemote;
        /// <summary>
        /// Phone-side sync provider. It is created in CalendarSync and acts as the source in the
        /// SyncController call.
        /// </summary>
        private CalleVex.Sync.PhoneScheduleProvider phone;
        /// <summary>
        /// Outlook-side sync provider. It is the destination in the SyncController call, and
        /// ItemConflicting is hooked on its callbacks.
        /// </summary>
        private CalleVex.Sync.OutlookScheduleProvider outlook;
        /// <summary>
        /// Calendar data provider. It loads schedule data, reads and writes the device sync ID, and
        /// receives the sync-start status.
        /// </summary>
        private CalleVex.Services.DeviceDataServiceImpl.DeviceDataProvider _dataProvider;
        /// <summary>
        /// Task data provider. Its LoadData runs only when the device profile reports task support.
        /// </summary>
        private CalleVex.Services.DeviceDataServiceImpl.DeviceDataProvider _dataProvider2nd;
        /// <summary>
        /// Controller that runs the actual session. It is created per Synchronize call and
        /// cancelled during teardown.
        /// </summary>
        private CalleVex.Sync.SyncController syncController;
        /// <summary>
        /// Calendar load progress: the number of item responses received so far, against the
        /// announced total.
        /// </summary>
        private int _loadedCount = 0;
        private int _totalCount = 0;
        /// <summary>
        /// Task load progress counters. They drive the 20 to 40 band of the loading bar.
        /// </summary>
        private int _loadedCountTask = 0;
        private int _totalCountTask = 0;
        /// <summary>
        /// Resolution chosen in the conflict UI. It is written on the UI thread and read by the
        /// blocked worker thread once conflictEvent is set. With Apply All checked, the previous
        /// choice is reused.
        /// </summary>
        private ConflictResolutionAction _resolutionAction;
        private System.Threading.Timer _timer;
        /// <summary>
        /// Set by the No button while actions are being applied to the phone, so the end timer
        /// closes the dialog once the outstanding requests drain instead of showing completion.
        /// </summary>
        private bool bCancelPhoneAction = false;
        /// <summary>
        /// True once the session reaches Ready and actions start going to the phone. From then on,
        /// the No button defers closing.
        /// </summary>
        private bool bIsApplyPhone = false;
        /// <summary>
        /// Maximum batch size passed when building change batches and when starting the controller.
        /// </summary>
        private uint batchSize = 10000;
        /// <summary>
        /// Handshake between the sync worker thread and the UI: each conflict handler resets it,
        /// posts the conflict UI, and waits until Apply, Skip or Apply All sets it.
        /// </summary>
        private System.Threading.ManualResetEvent conflictEvent = new ManualResetEvent(false);
        public ObservableCollection<ConflictData> _ConflictCollection = new ObservableCollection<ConflictData>();
        /// <summary>
        /// Taken from the device profile. It controls whether the task provider loads, whether a
        /// second phone action queue is sent, and how the progress bands are split.
        /// </summary>
        private bool _bIsSupportTask = false;
        protected string _sCurrentAccount = string.Empty;
        /// <summary>
        /// Load-completion flags. Whichever end callback arrives last, with the required flags set,
        /// starts CalendarSync.
        /// </summary>
        private bool _bLoadCompleteSchedule = false;
        private bool _bLoadCompleteTask      = false;
        /// <summary>
        /// Profile flags read in the constructor and copied onto both sync providers in
        /// CalendarSync.
        /// </summary>
        private bool _bSupportLastModificationTime = false;
        private bool _bSupportSyncHistory = false;
        /// <summary>
        /// True when the device sync ID check did not match and full data was loaded. It is passed
        /// to the phone provider as IsFirstSyncHistory.
        /// </summary>
        private bool _bFirstSyncHistory = false;
        /// <summary>
        /// Sync history is used only when this is true and the profile supports it.
        /// </summary>
        private bool _bIsFromEasyStart = false;

        #endregion

        /// <summary>
        /// Host frame. OnLoad casts it to MessageBoxFrame, and the page-switch code resizes it.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }
        /// <summary>
        /// Phase marker. The FindLocalChangeProgress handlers update the loading bar while it is
        /// IDLE and the synchronize bar otherwise, and sc_ItemConflicting sets it to CONFLICT while
        /// waiting.
        /// </summary>
        public SyncStatus SyncStatus { get; set; }
        /// <summary>
        /// Rows shown in the conflict list view. Teardown clears the backing field and sets it to
        /// null.
        /// </summary>
        public ObservableCollection<ConflictData> ConflictCollection
        {
            get { return _ConflictCollection; }
        }

        /// <summary>
        /// Items currently in conflict. Conflict handlers set them, and EnableConflictUI reads them
        /// to build the comparison rows. Either can be null.
        /// </summary>
        public CalendarItem SourceCalendar { get; set; }

        public CalendarItem TargetCalendar { get; set; }

        /// <summary>
        /// Planned changes found on the phone side that still need to go to Outlook. CalendarSync
        /// counts them, and they are the denominators in the Outlook-side progress text.
        /// </summary>
        public int SourceChangeCreate { get; set; }
        public int SourceChangeUpdate { get; set; }
        public int SourceChangeDelete { get; set; }
        /// <summary>
        /// Planned changes found on the Outlook side that still need to go to the phone. They are
        /// shown against the phone provider's applied counts.
        /// </summary>
        public int TargetChangeCreate { get; set; }
        public int TargetChangeUpdate { get; set; }
        public int TargetChangeDelete { get; set; }

        /// <summary>
        /// True only when the user closes with Confirm after a completed sync. Every cancel or
        /// error path sets it false before closing.
        /// </summary>
        public bool OKClose { get; set; }
        /// <summary>
        /// Sync状態の変更時に呼び出されるデリゲート
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnSyncStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Filter for the conflict list. A row stays visible when either its Outlook or its Mobile
        /// text is non-empty, so rows where both sides are blank are hidden.
        /// </summary>
        public bool Contains(object conflict)
        {
            ConflictData c = conflict as ConflictData;
            if (string.IsNullOrEmpty(c.Outlook) && string.IsNullOrEmpty(c.Mobile))
                return false;

            return true;
        }

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="deviceConnection">デバイス接続情報</param>
        /// <param name="sAccount">Outlookアカウント</param>
        public OutlookApptSyncPopup(CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection deviceConnection, string sAccount, bool bIsFromEasyStart)
        {
            // Named controls are created here, so this call has to come before the filter and
            // visibility settings that follow.
            InitializeComponent();

            ui_lsvConflict.Items.Filter = new Predicate<object>(Contains);

            _deviceConnection = deviceConnection;

            // Builds a per-model, per-connection, per-account data folder. The connection ID is
            // zero-padded to eight digits, so ID 42 becomes 00000042.
            string dataPath = string.Format(PimsEnvironment._appDataPath + "\\Sync_Schedule_{0}_{1:D8}_{2}", _deviceConnection.ModelName, _deviceConnection.DeviceConnectionID, SyncHelper.MakeAccountString2FolderName(_sCurrentAccount));
            folderLocal = dataPath + "\\Local";
            folderRemote = dataPath + "\\Remote";

            ui_epdViewFieldInfo.Visibility = Visibility.Visible;

            ScheduleSupportFieldDataItems itemFields = new ScheduleSupportFieldDataItems();

            CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile devProfile = deviceConnection.Parent.GetDeviceProfile("Calendar");
            // Task support depends on the profile's CheckItem result for that code. Without a
            // profile it is false.
            _bIsSupportTask = (devProfile != null) ? devProfile.CheckItem(0x9005E) : false;
            if (devProfile != null)
            {
                //Last Modification Time
                string value = devProfile.GetPropertyValue("Calendar/LastModifiedTime");
                // ToLower makes the test case-insensitive, so "True" and "TRUE" also enable the
                // feature.
                if (!string.IsNullOrEmpty(value) && value.ToLower() == "true")
                {
                    _bSupportLastModificationTime = true;
                }
            }

            if (devProfile != null)
            {
                //Sync History
                string value = devProfile.GetPropertyValue("Calendar/SyncHistory");
                if (!string.IsNullOrEmpty(value) && value.ToLower() == "true")
                {
                    _bSupportSyncHistory = true;
                }
            }

            // The AnalyzeProfile result replaces the empty instance created above and becomes the
            // field list's source.
            itemFields = ScheduleSupportFieldDataItems.AnalyzeProfile(devProfile, null);

            ui_lsvFieldInfo.ItemsSource = itemFields;

            _sCurrentAccount = sAccount;
            _bIsFromEasyStart = bIsFromEasyStart;

            // The provider setup waits for Loaded because it needs SubFrameInstance, which the
            // caller assigns after construction.
            this.Loaded += OnLoad;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Loads a device profile from a profile file through the device-management service. It
        /// returns null when the file does not exist.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile GetDeviceProfileFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile deviceProfile = null;
            CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement management = ServiceManager.Resolve<CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement>();
            management.GetDeviceProfile(-1, filePath, out deviceProfile);
            return deviceProfile;
        }

        /// <summary>
        /// SubFrame’Close’Event
        /// </summary>
        /// <param name="obj">呼出し元</param>
        /// <param name="args">引数</param>
        private void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // Closes everything the popup owns, in order: the conflict rows, the Closed
            // subscription, both data providers, the controller (cancelled, then a 500 ms pause),
            // and the two sync providers with their event handlers. It then notifies a widget
            // bound to the parent frame and closes the frame. Callers pass null arguments, and the
            // null checks let a repeated call skip parts already released.
            WidgetBase widget = new WidgetBase();
            widget.MainSubFrame = VisualTreeSearch.FindParentControlOfType(this, typeof(MessageBoxFrame)) as SubFrame;
            widget.ShowSplashWindow = true;
            widget.InitializeSubFrame();

            if (_ConflictCollection != null)
            {
                _ConflictCollection.Clear();
                _ConflictCollection = null;
            }

            // After this detach, a Closed event raised by the Close() call at the end would not
            // run this teardown again.
            SubFrameInstance.Closed -= new SubFrameCloseEventHandler(SubFrameInstance_Closed);

            if (_dataProvider != null)
            {
                _dataProvider.Dispose();
                _dataProvider = null;
            }

            if (_dataProvider2nd != null)
            {
                _dataProvider2nd.Dispose();
                _dataProvider2nd = null;
            }

            if (syncController != null)
            {
                syncController.Cancel();
                // Pauses the calling thread for 500 ms after Cancel, before the sync providers
                // below are disposed.
                Thread.Sleep(500);
                syncController = null;
            }

            if (phone != null)
            {
                // Handlers are removed before Dispose, so a provider that raises a late event no
                // longer reaches this popup.
                phone.FindLocalChangeProgress -= new GeneralProvider.ProgressEventHandler(phone_FindLocalChangeProgress);
                phone.CustomConflicting -= new GeneralProvider.ProviderEventHandler(phone_CustomConflicting);
                phone.Dispose();
                phone = null;
            }

            if (_deviceConnection != null)
            {
                _deviceConnection = null;
            }

            if (outlook != null)
            {
                outlook.FindLocalChangeProgress -= new GeneralProvider.ProgressEventHandler(outlook_FindLocalChangeProgress);
                outlook.CustomConflicting -= new GeneralProvider.ProviderEventHandler(outlook_CustomConflicting);
                outlook.Dispose();
                outlook = null;
            }

            widget.OnSubFrameFrameLoaded(null, null);

            widget = null;

            SubFrameInstance.Close();
        }

        /// <summary>
        /// OnLoad event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event data</param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // The counts and process panels are shown only when the registry view-count setting is
            // 1.
            if (IsViewCountMode())
            {
                ui_epdViewUpdateInfo.Visibility = Visibility.Visible;
                ui_epdViewProcessInfo.Visibility = Visibility.Visible;
            }

            // Detaching makes the setup run once, even if the control is loaded again.
            this.Loaded -= OnLoad;

            ((MessageBoxFrame)SubFrameInstance).IsEnableClose = false;

            // Provider creation and the first requests are deferred through the dispatcher, so the
            // frame can finish loading first.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                _dataProvider = DeviceDataProvider.CreateCalendarInstance(_deviceConnection);
                _dataProvider.Init(_deviceConnection);
                _dataProvider2nd = DeviceDataProvider.CreateTaskInstance(_deviceConnection);
                _dataProvider2nd.Init(_deviceConnection);

                ui_ModelName.Text = _deviceConnection.Parent.DisplayName;
                ui_MobileNum.Text = _deviceConnection.PhoneNumber;

                SubFrameInstance.Closed += new SubFrameCloseEventHandler(SubFrameInstance_Closed);


                // The sync-start status is sent before any load or sync ID request.
                _dataProvider.SetSyncStatusStart(DeviceDataServiceLib.tagDATASTORE.DATASTORE_SYNCHRONIZE_ADAPTER);

                // The sync ID check runs only for an easy-start launch on a device that supports
                // sync history. Any other launch loads full calendar data (and task data when
                // supported) at once.
                if (_bSupportSyncHistory && _bIsFromEasyStart)
                {
                    Trace.WriteLine("[Sync] Request Sync ID...");
                    _dataProvider.GetSyncID(DeviceDataServiceLib.tagDATATYPE.DATATYPE_SCHEDULE, GetSyncIDResultHandler);
                }
                else
                {
                    Trace.WriteLine("[Sync] Loading Calendar data...");
                    _dataProvider.LoadData(this.CalendarLoadActionResultHandler);
                    if (_bIsSupportTask)
                    {
                        _dataProvider2nd.LoadData(this.TaskLoadActionResultHandler);
                    }
                    ui_spnlLoading.Visibility = Visibility.Visible;
                }
            }));
        }

        /// <summary>
        /// Deletes the parent of folderLocal, which removes both the Local and Remote replica
        /// folders. CalendarSync then creates new replica IDs. DirectoryNotFoundException derives
        /// from IOException, so a missing folder is logged like other I/O failures rather than
        /// thrown.
        /// </summary>
        private void DeleteMetadata()
        {
           int index = folderLocal.LastIndexOf(@"\");
            string sParentFolder = folderLocal.Substring(0, index);
            try
            {
                ForceDeleteDirectory(sParentFolder);
            }
            catch (IOException ex)
            {
                OBRARENLogger.Log("[sync]" + Res.MMW_MSG_DeleteFail + ":" + ex.Message);
            }
            catch (UnauthorizedAccessException)
            {
                OBRARENLogger.Log("[sync]" + Res.CMN_FileAuthorizeFail);
            }
        }

        /// <summary>
        /// Deletes a folder tree bottom-up. Each file's attributes are reset to Normal so read-only
        /// files can be deleted, subfolders are handled recursively, and the now-empty folder is
        /// removed with a non-recursive Delete.
        /// </summary>
        public static bool ForceDeleteDirectory(string target_dir)
        {
            bool result = false;
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                ForceDeleteDirectory(dir);
            }

            Directory.Delete(target_dir, false);
            return result;
        }

        public delegate void NoArgDelegate();

        public delegate void OneArgDelegate(string status);

        /// <summary>
        /// Handles the device's reply to the sync ID request. The reply is a semicolon-separated
        /// "status;id" string. Status "1" with an ID equal to the locally stored one selects a
        /// sync-history load. Status "2" first deletes the local metadata. Any other reply, or one
        /// with fewer than two parts, takes the full-load path. For example, "1;abc" with "abc"
        /// stored in SyncId.Sync loads history.
        /// </summary>
        private void GetSyncIDResultHandler(bool bIsEnd)
        {
            // Only the final callback carries the response, so intermediate callbacks return at
            // once.
            if (!bIsEnd)
            {
                return;
            }

            string strResult = _dataProvider.LastActionResponse.@params as string;
            string[] value = { ";" };
            string[] results = null;
            bool bSameId = false;

            if (!string.IsNullOrEmpty(strResult))
            {
                results = strResult.Split(value, StringSplitOptions.RemoveEmptyEntries);
                if (results.Length >= 2)
                {
                    string status = results[0];
                    string id = results[1];
                    string strLastSyncId1 = string.Empty;

                    // When SyncId.Sync is missing, the out value is a newly generated GUID rather
                    // than a stored ID.
                    TryGetSyncId(folderLocal, out strLastSyncId1);

                    if (status == "1" && strLastSyncId1 == id)
                    {
                        bSameId = true;
                    }
                    else if (status == "2")
                    {
                        DeleteMetadata();
                    }
                }
            }

            if (bSameId)
            {
                _bFirstSyncHistory = false;

                // The reply arrives on a provider callback, so the loads and the loading panel
                // change are posted to the UI dispatcher.
                ui_btnApply.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Trace.WriteLine("[Sync] Loading phonebook Sync History data...");
                    // History replaces the full calendar load, while the task data is still loaded
                    // in full.
                    _dataProvider.LoadSyncHistory(DeviceDataServiceLib.tagDATATYPE.DATATYPE_SCHEDULE, this.CalendarLoadActionResultHandler);
                    if (_bIsSupportTask)
                    {
                        _dataProvider2nd.LoadData(this.TaskLoadActionResultHandler);
                    }
                    ui_spnlLoading.Visibility = Visibility.Visible;
                }));
            }
            else
            {
                _bFirstSyncHistory = true;

                ui_btnApply.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Trace.WriteLine("[Sync] Loading Calendar data...");
                    _dataProvider.LoadData(this.CalendarLoadActionResultHandler);
                    if (_bIsSupportTask)
                    {
                        _dataProvider2nd.LoadData(this.TaskLoadActionResultHandler);
                    }
                    ui_spnlLoading.Visibility = Visibility.Visible;
                }));
            }
        }

        /// <summary>
        /// Calendar load callback. A failed load-info request with an invalid-account reason shows
        /// a warning and closes the dialog. The final callback marks the calendar as loaded and, if
        /// tasks are either unsupported or already loaded, starts CalendarSync on a thread-pool
        /// thread. Intermediate callbacks either record the announced item count or advance the
        /// loading bar.
        /// </summary>
        private void CalendarLoadActionResultHandler(bool isEnd)
        {
            DeviceDataServiceLib.tagACTION_RESPONSE action = _dataProvider.LastActionResponse;
            bool bResult = _dataProvider.IsLastActionSuccessed;
            CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason reason = 
                                            _dataProvider.GetLastErrorReason();

            if (action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_LOAD_INFO_REQUEST &&
                !bResult &&
                reason == CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason.InvalidAccount)
            {
                string sNotifyMsg = string.Format("{0} {1}", Res.SCH_Notify_InvalidAccount1, Res.SCH_Notify_InvalidAccount2);
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, 
                                                    sNotifyMsg, Res.CMN_Warning, 
                                                    MessageBoxOption.OK);

                // Teardown is posted to the dispatcher rather than called directly from this
                // callback.
                ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.SubFrameInstance_Closed(null, null);
                }));

                return;
            }

            Trace.WriteLine(string.Format("[Sync] Callback [CalendarLoadActionResultHandler] called isEnd = {0}", isEnd.ToString()));

            if (isEnd)
            {
                _bLoadCompleteSchedule = true;

                if ( (!_bIsSupportTask && _bLoadCompleteSchedule) ||
                     (_bIsSupportTask && _bLoadCompleteSchedule && _bLoadCompleteTask) )
                {
                    NoArgDelegate desyncDelegate = new NoArgDelegate(this.CalendarSync);
                    desyncDelegate.BeginInvoke(null, null);
                    this.SyncStatus = SyncStatus.SYNC_STATUS_READY;
                }
            }
            else
            {
                if (_dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_LOAD_INFO_RESPONSE)
                {
                    Trace.WriteLine(string.Format("[Sync] CalendarLoadActionResultHandler : Count to be loaded({0})", _dataProvider.LastActionResponse.response));
                    _totalCount = (int)_dataProvider.LastActionResponse.response;
                }
                else if (_dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_ADD_RESPONSE ||
                         _dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_UPDATE_RESPONSE ||
                         _dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_DELETE_RESPONSE ||
                         _dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_RESPONSE)
                {
                    // The calendar takes the first 20 points of the loading bar when tasks share
                    // the load, or 40 when it loads alone. With tasks, 10 of 50 items gives 20 ×
                    // 0.2 = 4, shown as "4%".
                    int  iActionProgressBar = _bIsSupportTask ? 20 : 40;
                    _loadedCount++;
                    // With no announced total, the whole band is shown as filled, which also
                    // avoids a zero denominator.
                    if (_totalCount == 0)
                    {
                        ui_pgbLoadingProgress.Value = iActionProgressBar;
                    }
                    else
                    {
                        ui_pgbLoadingProgress.Value = (double)(iActionProgressBar) * ((double)_loadedCount / (double)_totalCount);
                    }

                    // Truncates the bar value toward zero for the label, so 4.8 is shown as "4%".
                    ui_LoadingPercent.Text = ((int)(double.Parse(ui_pgbLoadingProgress.Value.ToString()))).ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Task load callback. The final callback sets the task flag and starts CalendarSync only
        /// if the calendar has already finished. Intermediate callbacks fill the 20 to 40 band of
        /// the loading bar, so 5 of 20 tasks gives 20 + 20 × 0.25 = 25.
        /// </summary>
        private void TaskLoadActionResultHandler(bool isEnd)
        {
            Trace.WriteLine(string.Format("[Sync] Callback [TaskLoadActionResultHandler] called isEnd = {0}", isEnd.ToString()));

            if (isEnd)
            {
                _bLoadCompleteTask = true;
                if( (_bIsSupportTask && _bLoadCompleteSchedule && _bLoadCompleteTask) )
                {
                    NoArgDelegate desyncDelegate = new NoArgDelegate(this.CalendarSync);
                    desyncDelegate.BeginInvoke(null, null);
                    this.SyncStatus = SyncStatus.SYNC_STATUS_READY;
                }
            }
            else
            {
                if (_dataProvider2nd.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_LOAD_INFO_RESPONSE)
                {
                    Trace.WriteLine(string.Format("[Sync] TaskLoadActionResultHandler : Count to be loaded({0})", _dataProvider2nd.LastActionResponse.response));
                    _totalCountTask = (int)_dataProvider2nd.LastActionResponse.response;
                }
                else if (_dataProvider2nd.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_ADD_RESPONSE ||
                         _dataProvider2nd.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_UPDATE_RESPONSE ||
                         _dataProvider2nd.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_DELETE_RESPONSE ||
                         _dataProvider2nd.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTION_RESPONSE)
                {
                    _loadedCountTask++;
                    if (_totalCountTask == 0)
                    {
                        ui_pgbLoadingProgress.Value = 20 * 2;
                    }
                    else
                    {
                        ui_pgbLoadingProgress.Value = 20 + 20.0 * ((double)_loadedCountTask / (double)_totalCountTask);
                    }

                    ui_LoadingPercent.Text = ((int)(double.Parse(ui_pgbLoadingProgress.Value.ToString()))).ToString() + "%";
                }
            }
        }

        private void DcaActionResultHandler(bool isEnd)
        {
            
        }

        private void LoadDataThread()
        {
            
        }

        /// <summary>
        /// Returns the text after the last backslash. With no backslash, LastIndexOf returns -1 and
        /// the whole string is returned, while "a\b.txt" gives "b.txt".
        /// </summary>
        private string ExtractFileName(string filePath)
        {
            int nameIndex = 0;
            nameIndex = filePath.LastIndexOf(@"\");
            string name = filePath.Substring(nameIndex + 1);
            return name;
        }

        /// <summary>
        /// Starts Synchronize on a thread-pool thread via the delegate's BeginInvoke, so the UI
        /// stays responsive.
        /// </summary>
        private void ui_btnSync_Click(object sender, RoutedEventArgs e)
        {
            this.SyncStatus = SyncStatus.SYNC_STATUS_SYNCING;
            Trace.WriteLine("Sync in process");
            NoArgDelegate desyncDelegate = new NoArgDelegate(this.Synchronize);
            desyncDelegate.BeginInvoke(null, null);
        }

        #endregion

        #region File Operation
        /// <summary>
        /// Restricts what the replica and sync ID files may deserialize to Guid or string.
        /// Returning null lets BinaryFormatter resolve those types itself, and any other type name
        /// raises SerializationException.
        /// </summary>
        private sealed class SyncFileBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Guid).FullName || typeName == typeof(string).FullName)
                {
                    return null;
                }

                throw new SerializationException("Unexpected type in sync file: " + typeName);
            }
        }

        /// <summary>
        /// Reads the replica GUID stored in Replica.Sync. A missing file gives Guid.Empty and
        /// false, which makes CalendarSync create and store a new ID.
        /// </summary>
        private static bool TryGetReplicaId(string folderUri, out Guid replicaId)
        {
            //Read replica.sync
            string fileLocation = Path.Combine(folderUri, "Replica.Sync");
            if (!File.Exists(fileLocation))
            {
                replicaId = Guid.Empty;
                return false;
            }
            FileStream strm = new FileStream(fileLocation, FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SyncFileBinder();
            object o = formatter.Deserialize(strm);
            replicaId = (Guid)o;
            strm.Close();
            return true;
        }

        /// <summary>
        /// Creates the folder if needed, then writes the GUID to Replica.Sync in BinaryFormatter
        /// format.
        /// </summary>
        private static void SetReplicaId(string folderUri, Guid replicaId)
        {
            //write replica.sync
            Directory.CreateDirectory(folderUri);
            FileStream strm = new FileStream(Path.Combine(folderUri, "Replica.Sync"), FileMode.OpenOrCreate);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(strm, replicaId);
            strm.Close();
        }

        /// <summary>
        /// Reads the last sync ID written by SendSetSyncAction2Phone. A missing file gives a new
        /// GUID string and false.
        /// </summary>
        private static bool TryGetSyncId(string folderUri, out string sSyncId)
        {
            //Read syncid.sync
            string fileLocation = Path.Combine(folderUri, "SyncId.Sync");
            if (!File.Exists(fileLocation))
            {
                sSyncId = Guid.NewGuid().ToString();
                return false;
            }
            FileStream strm = new FileStream(fileLocation, FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SyncFileBinder();
            object o = formatter.Deserialize(strm);
            sSyncId = (string)o;
            strm.Close();
            return true;
        }

        /// <summary>
        /// Saves the sync ID the device was just given, so the next easy-start launch can compare
        /// it with the device's reply.
        /// </summary>
        private static void SetSyncId(string folderUri, string sSyncId)
        {
            //write syncid.sync
            Directory.CreateDirectory(folderUri);
            FileStream strm = new FileStream(Path.Combine(folderUri, "SyncId.Sync"), FileMode.OpenOrCreate);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(strm, sSyncId);
            strm.Close();
        }
        #endregion

        #region Synchronization
        /// <summary>
        /// Prepares a sync session on a worker thread. It loads or creates both replica IDs, builds
        /// the phone and Outlook providers over their metadata files, copies the capability flags
        /// onto them, and hooks their progress and conflict events. It then asks each side for the
        /// changes the other side's knowledge lacks and classifies them into the Source and Target
        /// counters. A side that has deleted more than half of its previous items triggers a
        /// confirmation popup. The change counts are shown and the confirmation page opens.
        /// </summary>
        private void CalendarSync()
        {
            //Get/Create replica id and other knowledge from metadata or other resource
            Guid replicaLocal;
            Guid replicaRemote;
            if (!TryGetReplicaId(folderLocal, out replicaLocal))
            {
                replicaLocal = Guid.NewGuid();
                SetReplicaId(folderLocal, replicaLocal);
            }
            if (!TryGetReplicaId(folderRemote, out replicaRemote))
            {
                replicaRemote = Guid.NewGuid();
                SetReplicaId(folderRemote, replicaRemote);
            }

            // IDLE routes the providers' change-scan progress to the loading bar (40 to 100)
            // rather than the synchronize bar.
            this.SyncStatus = SyncStatus.SYNC_STATUS_IDLE;

            //Init a provider, the remote one and the local one.
            try
            {
                this.phone = new CalleVex.Sync.PhoneScheduleProvider(replicaLocal,
                    folderLocal,
                    folderLocal + @"\" + @"Knowledge.Sync",
                    folderLocal + @"\" + @"Metadata.Sync",
                    folderLocal + @"\" + @"TickCount.Sync",
                    _deviceConnection,
                    SyncDataType.Appointment,
                    DcaActionResultHandler,
                    _sCurrentAccount);
                
                outlook = new OutlookScheduleProvider(replicaRemote,
                    folderRemote,
                    folderRemote + @"\" + @"Knowledge.Sync",
                    folderRemote + @"\" + @"Metadata.Sync",
                    folderRemote + @"\" + @"TickCount.Sync",
                    _deviceConnection);
            }
            catch (Exception mye)
            {
                // Invoke waits until the dialog has shown the error and closed before this method
                // returns.
                ui_btnSkip.Dispatcher.Invoke(new Action(() =>
                {
                    WidgetEventAgent.MessageBoxPopup(this, mye.Message, MessageBoxOption.OK);

                    if (phone != null)
                    {
                        phone.IsSyncCancel = true;
                    }

                    OKClose = false;
                    SubFrameInstance_Closed(null, null);
                }));
                return;
            }

            phone.IsSupportTask = _bIsSupportTask;
            outlook.IsSupportTask = _bIsSupportTask;
            phone.SupportLastModificationTime = _bSupportLastModificationTime;
            outlook.SupportLastModificationTime = _bSupportLastModificationTime;

            // Sync-history settings reach the phone provider only for an easy-start launch,
            // matching the condition used in OnLoad.
            if (_bIsFromEasyStart)
            {
                phone.SupportSyncHistory = _bSupportSyncHistory;
                phone.IsFirstSyncHistory = _bFirstSyncHistory;
            }

            // Item counts from the previous sync are the denominators of the deletion-share check
            // below.
            int phoneitemCount = phone.GetPrevSyncItemCount();
            int outlookItemCount = outlook.GetPrevSyncItemCount(); 

            phone.FindLocalChangeProgress += new GeneralProvider.ProgressEventHandler(phone_FindLocalChangeProgress);
            outlook.FindLocalChangeProgress += new GeneralProvider.ProgressEventHandler(outlook_FindLocalChangeProgress);
            phone.CustomConflicting += new GeneralProvider.ProviderEventHandler(phone_CustomConflicting);
            outlook.CustomConflicting += new GeneralProvider.ProviderEventHandler(outlook_CustomConflicting);
            uint requestedBatchSize = 0;
            SyncKnowledge sourceKnowledge;
            object changeDataRetriever;
            // Outlook's knowledge is taken first, so the phone batch holds only the changes
            // Outlook has not seen. These are counted as Source changes.
            outlook.GetSyncBatchParameters(out requestedBatchSize, out sourceKnowledge);
            phone.RequestedBatchSize = 2000;
            ChangeBatch sourceChanges = phone.GetChangeBatch(batchSize, sourceKnowledge, out changeDataRetriever);
            foreach (ItemChange change in sourceChanges)
            {
                if (change.ChangeKind == ChangeKind.Update)
                {
                    // An update whose change tick count equals its creation tick count has not
                    // changed since it was created, so it counts as an add. Deletes count as
                    // deletes, and any other kind counts as an add.
                    if (change.ChangeVersion.TickCount == change.CreationVersion.TickCount)
                    {
                        SourceChangeCreate += 1;
                    }
                    else
                    {
                        SourceChangeUpdate += 1;
                    }
                }
                else if (change.ChangeKind == ChangeKind.Deleted)
                {
                    SourceChangeDelete += 1;
                }
                else
                {
                    SourceChangeCreate += 1;
                }
            }

            // Copied across before the Outlook side builds its batch.
            outlook.PhonePrevItemCount = phone.PhonePrevItemCount;

            // Same scan in the other direction: Outlook's changes against the phone's knowledge
            // become the Target counters.
            phone.GetSyncBatchParameters(out requestedBatchSize, out sourceKnowledge);
            outlook.RequestedBatchSize = 2000;
            ChangeBatch destinationChanges = outlook.GetChangeBatch(batchSize, sourceKnowledge, out changeDataRetriever);
            foreach (ItemChange change in destinationChanges)
            {
                if (change.ChangeKind == ChangeKind.Update)
                {
                    if (change.ChangeVersion.TickCount == change.CreationVersion.TickCount)
                    {
                        TargetChangeCreate += 1;
                    }
                    else
                    {
                        TargetChangeUpdate += 1;
                    }
                }
                else if (change.ChangeKind == ChangeKind.Deleted)
                {
                    TargetChangeDelete += 1;
                }
                else
                {
                    TargetChangeCreate += 1;
                }
            }

            bool bIsConfirmDeviceDeleteCount = false;
            bool bIsConfirmOutlookDeleteCount = false;

            // Flags a side whose pending deletes exceed half of its previous item count. For
            // example, 30 deletes of 50 items is 60%, which is over 50, so DEVICE is flagged.
            if ((SourceChangeDelete * 100.0 / phoneitemCount) > 50.0)
            {
                bIsConfirmDeviceDeleteCount = true;
            }

            if ((TargetChangeDelete * 100.0 / outlookItemCount) > 50.0)
            {
                bIsConfirmOutlookDeleteCount = true;
            }

            string sDeleteWhere = string.Empty;

            if (bIsConfirmDeviceDeleteCount && bIsConfirmOutlookDeleteCount == true)
            {
                sDeleteWhere = "BOTH";
            }
            else if (bIsConfirmDeviceDeleteCount)
            {
                sDeleteWhere = "DEVICE";
            }
            else if (bIsConfirmOutlookDeleteCount)
            {
                sDeleteWhere = "OUTLOOK";
            }

            if (bIsConfirmDeviceDeleteCount || bIsConfirmOutlookDeleteCount)
            {
                // The warning popup is posted before the page switch below, so on the shared
                // dispatcher it opens first. OKClose is read right after PopupSubFrame returns,
                // and when it is false the sync is cancelled and the dialog closed.
                ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OutlookSyncResetPopup warningPopup = new OutlookSyncResetPopup(folderLocal, sDeleteWhere , "SCHEDULE");
                    MessageBoxFrame msgFrame = new MessageBoxFrame(warningPopup, Res.PHB_OutLook_Sync);
                    warningPopup.SubFrameInstance = msgFrame;
                    WidgetEventAgent.PopupSubFrame(this, msgFrame, true);

                    if (!warningPopup.OKClose)
                    {
                        if (phone != null)
                        {
                            phone.IsSyncCancel = true;
                        }

                        OKClose = false;
                        SubFrameInstance_Closed(null, null);
                    }
                }));
            }

            this.SyncStatus = SyncStatus.SYNC_STATUS_READY;
            // Marks both providers as started before the user confirms with Yes.
            phone.IsSyncStart = true;
            outlook.IsSyncStart = true;

            ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
            {
                ui_mAdd.Text = SourceChangeCreate.ToString();
                ui_mUpdate.Text = SourceChangeUpdate.ToString();
                ui_mDel.Text = SourceChangeDelete.ToString();
                ui_oAdd.Text = TargetChangeCreate.ToString();
                ui_oUpdate.Text = TargetChangeUpdate.ToString();
                ui_oDel.Text = TargetChangeDelete.ToString();

                ui_dpnPage0.Visibility = Visibility.Collapsed;
                ui_dpnPage1.Visibility = Visibility.Visible;
            }));

        }

        /// <summary>
        /// Maps the Outlook provider's progress steps onto bar ranges. While syncing, sequence 2
        /// covers 2.5 to 4, 12 covers 4 to 5, 1 covers 35 to 37.5 and 11 covers 37.5 to 40. While
        /// IDLE (the change scan in CalendarSync), sequence 1 fills 70 to 85 and 11 fills 85 to 100
        /// of the loading bar. A zero total jumps to the end of the range.
        /// </summary>
        private void outlook_FindLocalChangeProgress(GeneralProvider provider, ProgressEventArgs eventArgs)
        {
            ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.SyncStatus != CalleVex.UI.Dialogs.SyncStatus.SYNC_STATUS_IDLE)
                {
                    if (eventArgs.iSequence == 2)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbSynchronizeProgress.Value = 2.5 + 1.5;
                        }
                        else
                        {
                            // For example, 3 of 6 gives 2.5 + 1.5 × 3 / 6 = 3.25.
                            ui_pgbSynchronizeProgress.Value = 2.5 + 1.5 * eventArgs.iCurrent / eventArgs.iTotal;
                        }
                    }
                    else if (eventArgs.iSequence == 12)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbSynchronizeProgress.Value = 4.0 + 1.0;
                        }
                        else
                        {
                            ui_pgbSynchronizeProgress.Value = 4.0 + (double)eventArgs.iCurrent / eventArgs.iTotal;
                        }
                    }
                    else if (eventArgs.iSequence == 1)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbSynchronizeProgress.Value = 35.0 + 2.5;
                        }
                        else
                        {
                            ui_pgbSynchronizeProgress.Value = 35.0 + 2.5 * eventArgs.iCurrent / eventArgs.iTotal;
                        }
                    }
                    else if (eventArgs.iSequence == 11)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbSynchronizeProgress.Value = 37.5 + 2.5;
                        }
                        else
                        {
                            ui_pgbSynchronizeProgress.Value = 37.5 + 2.5 * eventArgs.iCurrent / eventArgs.iTotal;
                        }
                    }
                }
                else
                {
                    if (eventArgs.iSequence == 1)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbLoadingProgress.Value = 70 + 15;
                        }
                        else
                        {
                            ui_pgbLoadingProgress.Value = 70 + (15 * eventArgs.iCurrent) / (double)eventArgs.iTotal;
                        }
                    }
                    else if (eventArgs.iSequence == 11)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbLoadingProgress.Value = 85 + 15;
                        }
                        else
                        {
                            ui_pgbLoadingProgress.Value = 85 + (15 * eventArgs.iCurrent) / (double)eventArgs.iTotal;
                        }
                    }

                    ui_LoadingPercent.Text = ((int)(double.Parse(ui_pgbLoadingProgress.Value.ToString()))).ToString() + "%";
                }
            }));
        }

        /// <summary>
        /// Maps the phone provider's progress. While syncing, sequence 1 fills 0 to 5 and sequence
        /// 2 fills 37.5 to 40 of the synchronize bar. While IDLE, every sequence fills 40 to 70 of
        /// the loading bar, so 1 of 3 gives 50.
        /// </summary>
        private void phone_FindLocalChangeProgress(GeneralProvider provider, ProgressEventArgs eventArgs)
        {
            ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.SyncStatus != CalleVex.UI.Dialogs.SyncStatus.SYNC_STATUS_IDLE)
                {
                    if (eventArgs.iSequence == 1)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbSynchronizeProgress.Value = 5;
                        }
                        else
                        {
                            ui_pgbSynchronizeProgress.Value = 0 + (5 * eventArgs.iCurrent) / (double)eventArgs.iTotal;
                        }
                    }
                    else if (eventArgs.iSequence == 2)
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            ui_pgbSynchronizeProgress.Value = 37.5 + 2.5;
                        }
                        else
                        {
                            ui_pgbSynchronizeProgress.Value = 37.5 + 2.5 * eventArgs.iCurrent / eventArgs.iTotal;
                        }
                    }
                }
                else
                {
                    if (eventArgs.iTotal == 0)
                    {
                        ui_pgbLoadingProgress.Value = 40 + 30;
                    }
                    else
                    {
                        ui_pgbLoadingProgress.Value = 40 + (30 * eventArgs.iCurrent) / (double)eventArgs.iTotal;
                    }

                    ui_LoadingPercent.Text = ((int)(double.Parse(ui_pgbLoadingProgress.Value.ToString()))).ToString() + "%";
                }
            }));
        }

        /// <summary>
        /// Runs on the provider's thread and blocks it. The reset comes before the UI is posted so
        /// an earlier Set cannot release this wait, and the wait ends only when Apply, Skip or
        /// Apply All sets the event. The choice is then handed back to the provider.
        /// </summary>
        private void outlook_CustomConflicting(object sourceItem, object targetItem)
        {
            SourceCalendar = sourceItem as CalendarItem;
            TargetCalendar = targetItem as CalendarItem;
            conflictEvent.Reset();
            ui_btnApply.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoArgDelegate(this.EnableConflictUI));

            conflictEvent.WaitOne();
            outlook.CustomConflictMethod = _resolutionAction;
        }

        /// <summary>
        /// Same blocking handshake as the Outlook handler, applied to the phone provider's conflict
        /// choice.
        /// </summary>
        private void phone_CustomConflicting(object sourceItem, object targetItem)
        {
            SourceCalendar = sourceItem as CalendarItem;
            TargetCalendar = targetItem as CalendarItem;
            conflictEvent.Reset();
            ui_btnApply.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoArgDelegate(this.EnableConflictUI));

            conflictEvent.WaitOne();
            phone.CustomConflictMethod = _resolutionAction;
        }

        /// <summary>
        /// Runs the session between the providers CalendarSync created. The phone is the source and
        /// Outlook the destination, so conflicts surface through Outlook's ItemConflicting.
        /// Progress on the phone callbacks feeds DownSessionProgress and progress on the Outlook
        /// callbacks feeds UpSessionProgress. SyncState receives the state changes. An exception
        /// marks the phone provider cancelled and is logged without being rethrown.
        /// </summary>
        private void Synchronize()
        {
            SyncCallbacks sc = phone.DestinationCallbacks;
            sc.ProgressChanged += new EventHandler<SyncStagedProgressEventArgs>(DownSessionProgress);
            sc = outlook.DestinationCallbacks;
            sc.ProgressChanged += new EventHandler<SyncStagedProgressEventArgs>(UpSessionProgress);
            sc.ItemConflicting += new EventHandler<ItemConflictingEventArgs>(sc_ItemConflicting);

            syncController = new SyncController();
            batchSize = 10000;

            try
            {
                syncController.Synchronize(phone, outlook, batchSize, "GENERIC_SCOPE", null, SyncState);
            }
            catch (Exception e)
            {
                if (phone != null)
                {
                    phone.IsSyncCancel = true;
                }
                OBRARENLogger.Log("[Sync] " + e.Message);
                return;
            }
        }

        /// <summary>
        /// Download phase: fills 40 to 70 of the synchronize bar and shows the phone's applied
        /// counts against the planned Outlook-side changes. For example, 5 of 10 units gives 55.
        /// </summary>
        private void DownSessionProgress(object o, SyncStagedProgressEventArgs e)
        {
            string sProgressContent = string.Format("[Sync] {0} --> [Total work: {1}, Completed:{2}]", e.ReportingProvider, e.TotalWork, e.CompletedWork);
            Trace.WriteLine(sProgressContent);

            ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (phone != null)
                {
                    if (e.TotalWork == 0)
                    {
                        ui_pgbSynchronizeProgress.Value = 70;
                    }
                    else
                    {
                        ui_pgbSynchronizeProgress.Value = 40.0 + 30.0 * ((double)e.CompletedWork / (double)e.TotalWork);
                    }

                    CorrectModifyCount();
                    ui_mAddCount.Text = string.Format("{0} / {1}", phone.AddedCount, TargetChangeCreate);
                    ui_mUpdateCount.Text = string.Format("{0} / {1}", phone.UpdatedCount, TargetChangeUpdate);
                    ui_mDeleteCount.Text = string.Format("{0} / {1}", phone.DeletedCount, TargetChangeDelete);
                }
            }));
        }

        /// <summary>
        /// Upload phase: fills 0 to 40 of the synchronize bar and shows Outlook's applied counts
        /// against the planned phone-side changes.
        /// </summary>
        private void UpSessionProgress(object o, SyncStagedProgressEventArgs e)
        {
            string sProgressContent = string.Format("[Sync] {0} --> [Total work: {1}, Completed:{2}]", e.ReportingProvider, e.TotalWork, e.CompletedWork);
            Trace.WriteLine(sProgressContent);

            ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (outlook != null)
                {
                    if (e.TotalWork == 0)
                    {
                        ui_pgbSynchronizeProgress.Value = 40;
                    }
                    else
                    {
                        ui_pgbSynchronizeProgress.Value = 0 + 40.0 * ((double)e.CompletedWork / (double)e.TotalWork);
                    }

                    CorrectModifyCount();
                    ui_oAddCount.Text = string.Format("{0} / {1}", outlook.AddedCount, SourceChangeCreate);
                    ui_oUpdateCount.Text = string.Format("{0} / {1}", outlook.UpdatedCount, SourceChangeUpdate);
                    ui_oDeleteCount.Text = string.Format("{0} / {1}", outlook.DeletedCount, SourceChangeDelete);
                }
            }));
        }

        /// <summary>
        /// Caps each applied count at its planned count, so a label never reads more than its
        /// total. For example, phone.AddedCount 7 with TargetChangeCreate 5 becomes 5 and shows "5
        /// / 5". Phone counts are capped by Target values and Outlook counts by Source values,
        /// because each side receives the other side's changes.
        /// </summary>
        private void CorrectModifyCount()
        {
            if (phone.AddedCount > TargetChangeCreate)
            {
                phone.AddedCount = TargetChangeCreate;
            }

            if (phone.UpdatedCount > TargetChangeUpdate)
            {
                phone.UpdatedCount = TargetChangeUpdate;
            }

            if (phone.DeletedCount > TargetChangeDelete)
            {
                phone.DeletedCount = TargetChangeDelete;
            }

            if (outlook.AddedCount > SourceChangeCreate)
            {
                outlook.AddedCount = SourceChangeCreate;
            }

            if (outlook.UpdatedCount > SourceChangeUpdate)
            {
                outlook.UpdatedCount = SourceChangeUpdate;
            }

            if (outlook.DeletedCount > SourceChangeDelete)
            {
                outlook.DeletedCount = SourceChangeDelete;
            }
        }

        /// <summary>
        /// Uploading to Downloading sets the bar to 25. Downloading to Ready marks that phone
        /// actions are now being applied, sets the bar to 70, and calls FinalizeSync on the UI
        /// thread.
        /// </summary>
        private void SyncState(object o, SyncOrchestratorStateChangedEventArgs e)
        {
            Trace.WriteLine(string.Format("[Sync] State changed : [{0} -> {1}]", e.OldState, e.NewState));

            if (e.OldState == SyncOrchestratorState.Uploading && e.NewState == SyncOrchestratorState.Downloading)
            {
                ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ui_pgbSynchronizeProgress.Value = 25;
                }));
            }
            else if (e.OldState == SyncOrchestratorState.Downloading && e.NewState == SyncOrchestratorState.Ready)
            {
                ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
                {
                    bIsApplyPhone = true;
                    ui_pgbSynchronizeProgress.Value = 70;
                    FinalizeSync();
                }));
            }
        }

        /// <summary>
        /// Timer callback every 500 ms on a thread-pool thread. The sum of RequestCount and
        /// RequestCount2nd reaching zero means the phone has no requests left. A null phone means
        /// teardown already happened, so the timer only disposes itself.
        /// </summary>
        private void SyncEndTimerCallback(object state)
        {
            if (phone == null)
            {
                _timer.Dispose();
                return;
            }

            if (phone.RequestCount + phone.RequestCount2nd == 0)
            {
                _timer.Dispose();
                ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A No press during phone apply is honoured here, once no requests are left,
                    // by cancelling and closing instead of reporting completion.
                    if (bCancelPhoneAction == true)
                    {
                        ui_btnNo.IsEnabled = false;
                        ui_btnStop.IsEnabled = false;

                        if (phone != null)
                        {
                            phone.IsSyncCancel = true;
                        }

                        if (outlook != null)
                        {
                            outlook.IsSyncCancel = true;
                        }

                        OKClose = false;
                        SubFrameInstance_Closed(null, null);
                        return;
                    }
                    ui_tbkSynchronizeStatus.Text = Res.CMN_SYNC_COMPLETED;
                    ui_pgbSynchronizeProgress.Value = 100;
                    ui_btnConfirm.Visibility = Visibility.Visible;
                    ui_btnStop.Visibility = Visibility.Collapsed;

                    UpdateApplyPhoneCount();

                    // A new sync ID is stored only after a completed sync, so the next launch can
                    // choose the history load.
                    if (_bSupportSyncHistory)
                    {
                        //Set Sync ID
                        SendSetSyncAction2Phone();
                    }

                }));
                return;
            }
            else
            {
                ui_btnYes.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The second value is the outstanding count, as the zero test above shows.
                    // With 10 requests and 4 outstanding, the bar reads 70 + 30 × 6 / 10 = 88. Any
                    // exception raised while computing or setting the value is swallowed, and
                    // polling continues.
                    int iTotalRequestCnt = (_bIsSupportTask) ? (phone.TotalRequestCount + phone.TotalRequestCount2nd) : phone.TotalRequestCount;
                    int iCompleteRequestCnt = (_bIsSupportTask) ? (phone.RequestCount + phone.RequestCount2nd) : phone.RequestCount;
                    try
                    {
                        ui_pgbSynchronizeProgress.Value = 70 + (30 * (iTotalRequestCnt - iCompleteRequestCnt)) / (double)(iTotalRequestCnt);
                    }
                    catch { }

                    UpdateApplyPhoneCount();
                }));
            }
        }

        /// <summary>
        /// Refreshes the phone-side "applied / planned" labels after capping the counts.
        /// </summary>
        private void UpdateApplyPhoneCount()
        {
            CorrectModifyCount();
            ui_mAddCount.Text = string.Format("{0} / {1}", phone.AddedCount, TargetChangeCreate);
            ui_mUpdateCount.Text = string.Format("{0} / {1}", phone.UpdatedCount, TargetChangeUpdate);
            ui_mDeleteCount.Text = string.Format("{0} / {1}", phone.DeletedCount, TargetChangeDelete);
        }

        /// <summary>
        /// Sends the queued phone actions, including the second queue when tasks are supported. It
        /// then starts a timer, created idle and started by Change with no delay and a 500 ms
        /// period, to poll for completion.
        /// </summary>
        private void FinalizeSync()
        {
            phone.SendAction2Phone();
            if (_bIsSupportTask)
            {
                phone.SendAction2Phone2nd();
            }

            _timer = new Timer(this.SyncEndTimerCallback, null, Timeout.Infinite, 500);
            _timer.Change(0, 500);
        }

        /// <summary>
        /// Generates a new ID, sends it to the device and stores it in SyncId.Sync. The next
        /// easy-start launch compares this stored value with the device's reply in
        /// GetSyncIDResultHandler.
        /// </summary>
        private void SendSetSyncAction2Phone()
        {
            if (!_bSupportSyncHistory)
            {
                return;
            }

            string strSyncId = Guid.NewGuid().ToString();
            _dataProvider.SetSyncID(strSyncId, DeviceDataServiceLib.tagDATATYPE.DATATYPE_SCHEDULE, SetSyncIDActionHandler);
            SetSyncId(folderLocal, strSyncId);
        }

        private void SetSyncIDActionHandler(bool bIsEnd)
        { }

        /// <summary>
        /// Outlook-side conflict rule. Changes that CanMerge accepts are merged and counted as one
        /// Outlook update, and a delete on both sides is merged silently. Any other conflict sets
        /// the CONFLICT status, captures both schedules (null when the change data is not a
        /// TransferScheduleMechanism), blocks this worker thread until the user chooses, applies
        /// that choice, and returns to SYNCING.
        /// </summary>
        private void sc_ItemConflicting(object sender, ItemConflictingEventArgs e)
        {
            if (CanMerge(e.SourceChangeData, e.DestinationChangeData))
            {
                outlook.UpdatedCount += 1;
                e.SetResolutionAction(ConflictResolutionAction.Merge);
                return;
            }

            if (e.SourceChange.ChangeKind == ChangeKind.Deleted && e.DestinationChange.ChangeKind == ChangeKind.Deleted)
            {
                e.SetResolutionAction(ConflictResolutionAction.Merge);
                return;
            }

            this.SyncStatus = CalleVex.UI.Dialogs.SyncStatus.SYNC_STATUS_CONFLICT;

            if (e.SourceChangeData as TransferScheduleMechanism == null)
                SourceCalendar = null;
            else
                SourceCalendar = (e.SourceChangeData as TransferScheduleMechanism).Schedule;

            if (e.DestinationChangeData as TransferScheduleMechanism == null)
                TargetCalendar = null;
            else
                TargetCalendar = (e.DestinationChangeData as TransferScheduleMechanism).Schedule;

            conflictEvent.Reset();
            ui_btnApply.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoArgDelegate(this.EnableConflictUI));

            conflictEvent.WaitOne();
            e.SetResolutionAction(_resolutionAction);

            this.SyncStatus = CalleVex.UI.Dialogs.SyncStatus.SYNC_STATUS_SYNCING;
        }

        /// <summary>
        /// Decides whether two changed schedules can be merged automatically. Without old snapshots
        /// on both sides, they merge only if their current data has no differences. With snapshots,
        /// they merge when the two sides changed disjoint keys, so changes to keys A and B merge
        /// while changes to A on both sides do not. A missing TransferScheduleMechanism on either
        /// side means no merge.
        /// </summary>
        private bool CanMerge(object src, object tgt)
        {
            TransferScheduleMechanism sSchedule = src as TransferScheduleMechanism;
            TransferScheduleMechanism tSchedule = tgt as TransferScheduleMechanism;

            if ( (sSchedule == null) || (tSchedule == null))
                return false;

            if (tSchedule.OldSchedule == null || sSchedule.OldSchedule == null)
            {
                Dictionary<string, string> changes = PhonebookItem.GetDataDiff(sSchedule.Schedule.GetDataDictionary(false), tSchedule.Schedule.GetDataDictionary(false));
                if (changes.Count > 0)
                    return false;
            }
            else
            {
                Dictionary<string, string> sChanges = PhonebookItem.GetDataDiff(sSchedule.OldSchedule.GetDataDictionary(false), sSchedule.Schedule.GetDataDictionary(false));
                Dictionary<string, string> tChanges = PhonebookItem.GetDataDiff(tSchedule.OldSchedule.GetDataDictionary(false), tSchedule.Schedule.GetDataDictionary(false));

                foreach (string key in sChanges.Keys)
                {
                    if (tChanges.ContainsKey(key))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the comparison rows on the UI thread: subject, start, end and detail first, then
        /// one row for each key that GetDataDiff reports. A missing side contributes empty text.
        /// With Apply All checked, no rows are built and the waiting worker is released at once
        /// with the previous choice.
        /// </summary>
        private void EnableConflictUI()
        {
            if (ui_chkApplyAll.IsChecked == true && ui_chkApplyAll.IsChecked.HasValue)
            {
                conflictEvent.Set();
                return;
            }

            _ConflictCollection.Clear();
            _ConflictCollection.Add(new ConflictData(SourceCalendar == null ? string.Empty : SourceCalendar.Subject,
                                                     TargetCalendar == null ? string.Empty : TargetCalendar.Subject));
            _ConflictCollection.Add(new ConflictData(SourceCalendar == null ? string.Empty : (SourceCalendar.StartDateString + " " + SourceCalendar.StartTimeString),
                                                     TargetCalendar == null ? string.Empty : (TargetCalendar.StartDateString + " " + TargetCalendar.StartTimeString)));
            _ConflictCollection.Add(new ConflictData(SourceCalendar == null ? string.Empty : (SourceCalendar.EndDateString + " " + SourceCalendar.EndTimeString),
                                                     TargetCalendar == null ? string.Empty : (TargetCalendar.EndDateString + " " + TargetCalendar.EndTimeString)));
            _ConflictCollection.Add(new ConflictData(SourceCalendar == null ? string.Empty : SourceCalendar.Detail,
                                                     TargetCalendar == null ? string.Empty : TargetCalendar.Detail));

            Dictionary<string, string> sData = SourceCalendar == null ? new Dictionary<string, string>() : SourceCalendar.GetDataDictionary(false);
            Dictionary<string, string> tData = TargetCalendar == null ? new Dictionary<string, string>() : TargetCalendar.GetDataDictionary(false);
            Dictionary<string, string> changes = PhonebookItem.GetDataDiff(sData, tData);
            foreach (var pair in changes)
            {
                string v1 = sData.ContainsKey(pair.Key) ? sData[pair.Key] : string.Empty;
                string v2 = tData.ContainsKey(pair.Key) ? tData[pair.Key] : string.Empty;
                _ConflictCollection.Add(new ConflictData(v1, v2));
            }

            ui_dpnPage2.Visibility = Visibility.Collapsed;
            ui_dpnPage3.Visibility = Visibility.Visible;

            // The frame is enlarged so the conflict page fits.
            SubFrameInstance.Height = 380;
        }
        #endregion

        #endregion

        #region UI Event
        /// <summary>
        /// Opens the progress page, starts Synchronize on a thread-pool thread, and shows every
        /// count as "applied / planned". The frame height depends on whether the count panels are
        /// visible.
        /// </summary>
        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
            ui_dpnPage1.Visibility = Visibility.Collapsed;
            ui_dpnPage2.Visibility = Visibility.Visible;

            this.SyncStatus = CalleVex.UI.Dialogs.SyncStatus.SYNC_STATUS_SYNCING;
            Trace.WriteLine("Sync in process");
            NoArgDelegate desyncDelegate = new NoArgDelegate(this.Synchronize);
            desyncDelegate.BeginInvoke(null, null);

            ui_mAddCount.Text = string.Format("{0} / {1}", phone.AddedCount, TargetChangeCreate);
            ui_mUpdateCount.Text = string.Format("{0} / {1}", phone.UpdatedCount, TargetChangeUpdate);
            ui_mDeleteCount.Text = string.Format("{0} / {1}", phone.DeletedCount, TargetChangeDelete);

            ui_oAddCount.Text = string.Format("{0} / {1}", outlook.AddedCount, SourceChangeCreate);
            ui_oUpdateCount.Text = string.Format("{0} / {1}", outlook.UpdatedCount, SourceChangeUpdate);
            ui_oDeleteCount.Text = string.Format("{0} / {1}", outlook.DeletedCount, SourceChangeDelete);

            if (IsViewCountMode())
            {
                SubFrameInstance.Height = 380;
            }
            else
            {
                SubFrameInstance.Height = 240;
            }
        }

        /// <summary>
        /// The only path that closes with OKClose set to true.
        /// </summary>
        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.IsEnabled = false;
            this.OKClose = true;
            SubFrameInstance_Closed(null, null);
        }

        /// <summary>
        /// Cancels pending phone actions first. Once phone actions are being applied, closing waits
        /// for the end timer to see no requests left. Before that, both providers are marked
        /// cancelled and the dialog closes at once.
        /// </summary>
        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            ui_btnNo.IsEnabled = false;
            ui_btnStop.IsEnabled = false;
            if (phone != null)
            {
                phone.CancelAllAction();

                if (_bIsSupportTask)
                {
                    phone.CancelAllAction2nd();
                }
            }

            if (bIsApplyPhone == true)
            {
                bCancelPhoneAction = true;
            }
            else
            {
                if (phone != null)
                {
                    phone.IsSyncCancel = true;
                    phone.CancelAllAction();
                    if (_bIsSupportTask)
                    {
                        phone.CancelAllAction2nd();
                    }
                }

                if (outlook != null)
                {
                    outlook.IsSyncCancel = true;
                }

                OKClose = false;
                SubFrameInstance_Closed(null, null);
            }
        }

        private void ui_btnStop_Click(object sender, RoutedEventArgs e)
        {
                    }

        /// <summary>
        /// Choosing Outlook maps to DestinationWins because Outlook is the destination in the
        /// controller call, and any other choice maps to SourceWins (phone). Setting the event
        /// releases the blocked worker thread.
        /// </summary>
        private void ui_btnApply_Click(object sender, RoutedEventArgs e)
        {
            ui_dpnPage3.Visibility = Visibility.Collapsed;
            ui_dpnPage2.Visibility = Visibility.Visible;

            if (ui_rdoOutlook.IsChecked == true && ui_rdoOutlook.IsChecked.HasValue)
                _resolutionAction = ConflictResolutionAction.DestinationWins;
            else
                _resolutionAction = ConflictResolutionAction.SourceWins;

            conflictEvent.Set();

            if (IsViewCountMode())
            {
                SubFrameInstance.Height = 380;
            }
            else
            {
                SubFrameInstance.Height = 240;
            }
        }

        /// <summary>
        /// Skips the conflicting change and releases the waiting worker thread.
        /// </summary>
        private void ui_btnSkip_Click(object sender, RoutedEventArgs e)
        {
            ui_dpnPage3.Visibility = Visibility.Collapsed;
            ui_dpnPage2.Visibility = Visibility.Visible;

            _resolutionAction = ConflictResolutionAction.SkipChange;

            conflictEvent.Set();

            if (IsViewCountMode())
            {
                SubFrameInstance.Height = 380;
            }
            else
            {
                SubFrameInstance.Height = 240;
            }
        }

        /// <summary>
        /// Asks for confirmation before cancelling. Yes marks both providers cancelled, closes and
        /// returns true, while No returns false and leaves the sync running.
        /// </summary>
        public bool CanClose()
        {
            if (MessageBox.Show(Res.CMN_SYNC_CANCEL_INFO + "\n" + Res.CMN_SYNC_CANCEL_CONFIRM, Res.DSW_DeviceEasyStartPhoneBookOutlookSync, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (phone != null)
                {
                    phone.IsSyncCancel = true;
                }

                if (outlook != null)
                {
                    outlook.IsSyncCancel = true;
                }

                OKClose = false;
                SubFrameInstance_Closed(null, null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks both providers cancelled, warns the user and closes with OKClose false.
        /// </summary>
        public void DeviceDisconnected()
        {
            if (phone != null)
            {
                phone.IsSyncCancel = true;
            }

            if (outlook != null)
            {
                outlook.IsSyncCancel = true;
            }

            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_DeviceDisconnected, Res.CMN_Warning, MessageBoxOption.OK);

            OKClose = false;
            SubFrameInstance_Closed(null, null);
        }

        /// <summary>
        /// Shows the bar value as a share of its Maximum. Convert.ToUInt32 rounds to the nearest
        /// whole number, with halves going to the even one, so 37.5 of 100 shows "38%".
        /// </summary>
        private void ui_pgbSynchronizeProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ui_txtSynchronizeProgress.Text = Convert.ToUInt32((ui_pgbSynchronizeProgress.Value * 100) / ui_pgbSynchronizeProgress.Maximum).ToString() + "%";
        }

        /// <summary>
        /// Reads the ViewOutlookCount value under the application's registry root with a default of
        /// 0. Only the value 1 turns on the count panels and the taller layout.
        /// </summary>
        private bool IsViewCountMode()
        {
            string root = RegistryManager.Root;
            int iResetMethod = (int)(Microsoft.Win32.Registry.GetValue(root, "ViewOutlookCount", 0));

            if (iResetMethod == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the date range from the device metadata's PHONEBOOK AVAILABLE_DATE property,
        /// matching MAXVALUE and MINVALUE case-insensitively. An empty value leaves the caller's
        /// date unchanged. A value that does not parse leaves DateTime.MinValue, because TryParse
        /// writes its out argument either way.
        /// </summary>
        private void GetPhoneScheduleMinMaxDate(ref DateTime dtMin, ref DateTime dtMax)
        {
            int iConnectionId = _deviceConnection.DeviceConnectionID;

            DeviceMetadatParser parser = new DeviceMetadatParser(iConnectionId);
            if (parser != null && parser.LoadXML())
            {
                DevPropertyWrapper objWrapper = parser.GetProperty("PHONEBOOK", "AVAILABLE_DATE");
                if (objWrapper != null)
                {
                    string minValue = string.Empty;
                    string maxValue = string.Empty;
                    foreach (DevProperty objProp in objWrapper.PropList)
                    {
                        if (objProp.PropName.ToUpper() == "MAXVALUE")
                        {
                            maxValue = objProp.PropValue;
                        }
                        else if (objProp.PropName.ToUpper() == "MINVALUE")
                        {
                            minValue = objProp.PropValue;
                        }
                    }

                    if (!string.IsNullOrEmpty(maxValue))
                        DateTime.TryParse(maxValue, out dtMax);

                    if (!string.IsNullOrEmpty(minValue))
                        DateTime.TryParse(minValue, out dtMin);
                }
            }
        }
        #endregion
    }
}
