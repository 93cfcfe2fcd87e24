/*
 * Runs a contact synchronization between a connected phone and the outlook contact store, as a
 * popup that walks through loading, counting, syncing, conflict and completion pages. The
 * constructor builds per-device metadata folders and reads capability flags. OnLoad then either
 * asks the phone for its sync ID or loads the phonebook straight away, and the load callback
 * starts ContactSync on a thread-pool thread, which builds both Sync Framework providers, counts
 * pending changes each way and shows the counts page. Yes starts Synchronize on another pool
 * thread; conflicts block that thread on conflictEvent until the UI answers, and the
 * Downloading-to-Ready state change hands off to FinalizeSync, whose one-shot timer polls until
 * the phone has drained its requests. Every exit path runs SubFrameInstance_Closed, which disposes
 * the providers and closes the frame.
 */
namespace CalleVex.UI.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using DeviceDataServiceLib;

    using Microsoft.Synchronization;
    using Microsoft.Win32;

    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Services.DeviceDataServiceImpl;
    using CalleVex.Sync;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;

    using PhonebookItem = CalleVex.Common.Data.PhonebookItem;
    using ProgressEventArgs = CalleVex.Sync.ProgressEventArgs;

    /// <summary>
    /// OutlookSyncPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OutlookSyncPopup
    {
        /// <summary>
        /// Connected device: its model name, connection id and mode name go into the metadata
        /// folder path, and it is handed to both providers and the data provider. Cleared during
        /// teardown.
        /// </summary>
        private IDeviceConnection _deviceConnection;

        /// <summary>
        /// Metadata folder of the phone-side provider: it holds the replica, knowledge, metadata
        /// and tick-count files, the SyncId.Sync file and the Photo subfolder. It is always
        /// rootPath plus "\Local", which DeleteMetadata relies on to find the parent.
        /// </summary>
        private string folderLocal;

        /// <summary>
        /// Metadata folder of the outlook-side provider, a sibling of folderLocal under the same
        /// root.
        /// </summary>
        private string folderRemote;

        /// <summary>
        /// Source provider passed first to SyncController.Synchronize. It is null until ContactSync
        /// creates it and again after teardown, so handlers that can run late test it for null.
        /// </summary>
        private PhoneContactProvider phone;

        /// <summary>
        /// Destination provider; its DestinationCallbacks carry the upload progress and the
        /// ItemConflicting event. Null before ContactSync and after teardown.
        /// </summary>
        private OutlookContactProvider outlook;

        /// <summary>
        /// Phonebook data provider used for loading the phone's entries, exchanging the sync ID and
        /// copying photos; disposed in SubFrameInstance_Closed.
        /// </summary>
        private DeviceDataProvider _dataProvider;

        /// <summary>
        /// Controller created anew by each Synchronize call and kept so that teardown can cancel
        /// it.
        /// </summary>
        private SyncController syncController;

        /// <summary>
        /// Count of data-bearing responses received while loading; the loading bar shows 40 *
        /// loaded / total, so 25 of 100 gives 10.
        /// </summary>
        private int _loadedCount;

        /// <summary>
        /// Total announced by the COUNT response while loading; while it is 0 the loading bar stays
        /// at 0 instead of dividing by zero.
        /// </summary>
        private int _totalCount;

        /// <summary>
        /// Conflict answer written on the UI thread by Apply or Skip and read by the blocked sync
        /// thread once conflictEvent is set. With "Apply to all" checked the value from the last
        /// answer is reused.
        /// </summary>
        private ConflictResolutionAction _resolutionAction;

        /// <summary>
        /// One-shot timer created by FinalizeSync; each callback either disposes it or rearms it
        /// for another 500 ms.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// Set just before a phonebook load so that the first completion callback loads photos;
        /// cleared right after photo loading starts so it happens once per load.
        /// </summary>
        private bool is_PhoneBookLoading;

        /// <summary>
        /// Set by No while changes are being applied to the phone; the timer callback then closes
        /// the dialog without OK instead of showing the completion page.
        /// </summary>
        private bool bCancelPhoneAction;

        /// <summary>
        /// Set when the orchestrator moves from Downloading to Ready; from then on No only flags
        /// the cancel and leaves closing to the timer callback.
        /// </summary>
        private bool bIsApplyPhone;

        /// <summary>
        /// True when the device profile property "Phonebook/LastModifiedTime" equals "true" in any
        /// letter case; it enables photo loading and is copied to both providers.
        /// </summary>
        private bool _bSupportLastModificationTime;

        /// <summary>
        /// True when the profile property "Phonebook/SyncHistory" equals "true" in any letter case;
        /// together with _bIsFromEasyStart it makes OnLoad request the phone's sync ID, and it
        /// makes completion write a new one.
        /// </summary>
        private bool _bSupportSyncHistory;

        /// <summary>
        /// True when the phone's sync ID did not pair with the local one; passed to the phone
        /// provider as IsFirstSyncHistory.
        /// </summary>
        private bool _bFirstSyncHistory;

        /// <summary>
        /// Set from the model property "ImmediateSendingAction" (exact "true"); FinalizeSync then
        /// calls SendLastEndSessionAction instead of SendAction2Phone.
        /// </summary>
        private bool _bDirectSendAction;

        /// <summary>
        /// Gates the sync ID request in OnLoad and the sync history settings given to the phone
        /// provider in ContactSync.
        /// </summary>
        private bool _bIsFromEasyStart;

        /// <summary>
        /// Batch size passed to both GetChangeBatch calls and to SyncController.Synchronize;
        /// Synchronize sets it to 10000 again before use.
        /// </summary>
        private uint batchSize = 10000;

        /// <summary>
        /// Handshake between a blocked sync thread and the UI thread. Being manual-reset, it stays
        /// signalled until Reset, so every waiter resets it before posting EnableConflictUI;
        /// otherwise an earlier Set would let WaitOne return at once with a stale answer.
        /// </summary>
        private ManualResetEvent conflictEvent = new ManualResetEvent(false);

        /// <summary>
        /// Rows of the conflict list, one ConflictData per compared field; the list view filters
        /// them through Contains. Teardown clears it and sets it to null.
        /// </summary>
        public ObservableCollection<ConflictData> _ConflictCollection = new ObservableCollection<ConflictData>();

        /// <summary>
        /// Account whose contacts are synced; it becomes part of the metadata folder name and is
        /// passed to the phone provider.
        /// </summary>
        protected string _sCurrentAccount = string.Empty;

        /// <summary>
        /// XML file that LoadSettingInfo reads to choose which contact fields take part in the
        /// sync.
        /// </summary>
        private readonly string _settingPath = PimsEnvironment._rootPath + @"\Phonebook\Setting.dat";

        /// <summary>
        /// Frame hosting this popup. It must be set before the control loads, because OnLoad casts
        /// it to MessageBoxFrame and subscribes to its Closed event.
        /// </summary>
        public CalleVex.UI.Controls.SubFrame SubFrameInstance { get; set; }

        // 동기화 시작 후 상태.
        public SyncStatus SyncStatus { get; set; }

        // conflict UI에 표현할 데이타.
        public ObservableCollection<ConflictData> ConflictCollection
        {
            // Returns the field itself, so after teardown this yields null.
            get
            {
                return this._ConflictCollection;
            }
        }

        /// <summary>
        /// Phone-side contact of the conflict being shown, set by whichever conflict handler fires;
        /// null when the change data is not a contact.
        /// </summary>
        public PhonebookItem SourcePhonebook { get; set; }

        /// <summary>
        /// Outlook-side contact of the conflict being shown; null when the change data is not a
        /// contact.
        /// </summary>
        public PhonebookItem TargetPhonebook { get; set; }

        /// <summary>
        /// Phone changes found in ContactSync, counted from zero there; the outlook counters are
        /// capped at these values and shown as "applied / n".
        /// </summary>
        public int SourceChangeCreate { get; set; }

        public int SourceChangeUpdate { get; set; }

        public int SourceChangeDelete { get; set; }

        /// <summary>
        /// Outlook changes found in ContactSync; they are the expected totals for what gets applied
        /// to the phone, and the phone counters are capped at them.
        /// </summary>
        public int TargetChangeCreate { get; set; }

        public int TargetChangeUpdate { get; set; }

        public int TargetChangeDelete { get; set; }

        /// <summary>
        /// True only when the user confirms the finished sync; every cancel, error and disconnect
        /// path sets it false before teardown.
        /// </summary>
        public bool OKClose { get; set; }

        public delegate void OneArgDelegate(string status);

        /// <summary>
        /// Used with delegate BeginInvoke to run ContactSync and Synchronize on thread-pool
        /// threads, and with Dispatcher.BeginInvoke to post EnableConflictUI.
        /// </summary>
        public delegate void NoArgDelegate();

        // sync2.0 2011.09.23 잘못된값을 표현하지 않기 위해 수정
        #region Static Methods
        private static void OnSyncStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Filter for the conflict list: a row is hidden when both its outlook and mobile values
        /// are null or empty, so a ("", "") row never shows while ("A", "") does.
        /// </summary>
        public bool Contains(object conflict)
        {
            ConflictData conflictData = conflict as ConflictData;
            if (string.IsNullOrEmpty(conflictData.Outlook) && string.IsNullOrEmpty(conflictData.Mobile))
            {
                return false;
            }

            return true;
        }

        #region Constructors and Destructors
        /// <summary>
        /// Sets up paths and capability flags only; device I/O waits for OnLoad, once the frame
        /// exists.
        /// </summary>
        public OutlookSyncPopup(
           IDeviceConnection deviceConnection,
           string sAccount,
           bool bIsFromEasyStart)
        {
            this.InitializeComponent();

            // Applies Contains to the list view so rows with no value on either side are never
            // displayed.
            ui_lsvConflict.Items.Filter = new Predicate<object>(this.Contains);

            this._deviceConnection = deviceConnection;
            // Each device, account and mode gets its own metadata root. "{1:D8}" zero-pads the
            // connection id, so 42 becomes "00000042", and the last part is the first letter of
            // the mode's name, upper-cased.
            string rootPath = string.Format(
                                 PimsEnvironment._appDataPath + @"\Sync_Contact_{0}_{1:D8}_{2}_{3}",
                                 this._deviceConnection.ModelName,
                                 this._deviceConnection.DeviceConnectionID,
                                 SyncHelper.MakeAccountString2FolderName(sAccount),
                                 this._deviceConnection.CurrentTwoPhoneMode.ToString().Substring(0, 1).ToUpper());

            this.folderLocal = rootPath + @"\Local";
            this.folderRemote = rootPath + @"\Remote";

            // 처음 전화번부의 메타에 들어있는 사진 경로로 데이타를 로딩할때만 사진을 읽어오도록 설계 되어 있음.
            this.is_PhoneBookLoading = false;

            // The field support panel is shown from the start; the update and process panels are
            // shown only in count mode (see OnLoad).
            this.ui_epdViewFieldInfo.Visibility = Visibility.Visible;
            SupportFieldDataItems syncResults = new SupportFieldDataItems();

            // When the device has no phonebook profile both capability flags stay false, and
            // AnalyzeProfile gets a null device profile.
            IDeviceProfile dcaProfile = deviceConnection.Parent.GetDeviceProfile("Phonebook");
            string lastModifiedTimeSupport = string.Empty;
            if (dcaProfile != null)
            {
                lastModifiedTimeSupport = dcaProfile.GetPropertyValue("Phonebook/LastModifiedTime");
                if (!string.IsNullOrEmpty(lastModifiedTimeSupport) && lastModifiedTimeSupport.ToLower() == "true")
                {
                    this._bSupportLastModificationTime = true;
                }
            }

            string syncHistorySupport = string.Empty;
            if (dcaProfile != null)
            {
                syncHistorySupport = dcaProfile.GetPropertyValue("Phonebook/SyncHistory");
                if (!string.IsNullOrEmpty(syncHistorySupport) && syncHistorySupport.ToLower() == "true")
                {
                    this._bSupportSyncHistory = true;
                }
            }

            // Unlike the profile checks above, this comparison is case-sensitive.
            if (this._deviceConnection.GetModelDBProperty("ImmediateSendingAction") == "true")
            {
                this._bDirectSendAction = true;
            }

            // Static profile describing the fields the PC side supports; when the file is absent
            // GetDeviceProfileFromFile returns null.
            string dca_folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                              + @"\Quavilor\DeviceProfile\Static\Outlook\Phonebook.xml";
            IDeviceProfile pcProfile = this.GetDeviceProfileFromFile(dca_folder);

            // Combines the device and PC profiles into the field support list that ui_lsvFieldInfo
            // displays.
            syncResults = SupportFieldDataItems.AnalyzeProfile(dcaProfile, pcProfile);

            this.ui_lsvFieldInfo.ItemsSource = syncResults;

            this._sCurrentAccount = sAccount;
            this._bIsFromEasyStart = bIsFromEasyStart;

            // Device work is deferred to Loaded so that SubFrameInstance and the visual tree exist
            // by then.
            this.Loaded += new RoutedEventHandler(this.OnLoad);
        }

        /// <summary>
        /// Returns null without touching the device management service when the file does not
        /// exist; otherwise the service fills the profile through its out parameter.
        /// </summary>
        private IDeviceProfile GetDeviceProfileFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            IDeviceProfile simpleProfile = null;

            IDeviceManagement dev_mgmt = ServiceManager.Resolve<IDeviceManagement>();
            dev_mgmt.GetDeviceProfile(-1, filePath, out simpleProfile);

            return simpleProfile;
        }

        /// <summary>
        /// Single teardown path for every exit: Confirm, No, CanClose, errors, disconnect and the
        /// reset popup's refusal all call it with null arguments. It releases state, cancels the
        /// controller and providers, then closes the frame.
        /// </summary>
        private void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // A WidgetBase is bound to the enclosing MessageBoxFrame here; its
            // OnSubFrameFrameLoaded runs only after all providers are released, just before the
            // frame closes.
            WidgetBase newDialog = new WidgetBase();
            newDialog.MainSubFrame = VisualTreeSearch.FindParentControlOfType(this, typeof(MessageBoxFrame)) as SubFrame;
            newDialog.ShowSplashWindow = true;
            newDialog.InitializeSubFrame();

            // DataGrid Close에서의 메모리 최적화 코드
            if (this._ConflictCollection != null)
            {
                // Emptying the list before dropping the reference clears the rows bound to the
                // conflict view.
                this._ConflictCollection.Clear();
            }

            this._ConflictCollection = null;

            // Unsubscribing before Close at the end keeps that Close from calling this handler
            // again.
            this.SubFrameInstance.Closed -= this.SubFrameInstance_Closed;

            if (this._dataProvider != null)
            {
                this._dataProvider.Dispose();
            }

            this._dataProvider = null;

            if (this.syncController != null)
            {
                // Cancels a running sync and then blocks the calling thread for 500 ms before
                // dropping the reference.
                this.syncController.Cancel();

                Thread.Sleep(500);
                this.syncController = null;
            }

            if (this.phone != null)
            {
                // Handlers are detached before Dispose so that no late progress or conflict
                // callback reaches this closing dialog. Removing a new delegate works because
                // delegates compare equal by target and method.
                this.phone.FindLocalChangeProgress -= new GeneralProvider.ProgressEventHandler(this.phone_FindLocalChangeProgress);
                this.phone.CustomConflicting -= new GeneralProvider.ProviderEventHandler(this.phone_CustomConflicting);
                this.phone.Dispose();
                this.phone = null;
            }

            if (this._deviceConnection != null)
            {
                this._deviceConnection = null;
            }

            if (this.outlook != null)
            {
                this.outlook.FindLocalChangeProgress -= new GeneralProvider.ProgressEventHandler(this.outlook_FindLocalChangeProgress);
                this.outlook.CustomConflicting -= new GeneralProvider.ProviderEventHandler(this.outlook_CustomConflicting);
                this.outlook.Dispose();
                this.outlook = null;
            }

            // Runs only after teardown, with null sender and arguments.
            newDialog.OnSubFrameFrameLoaded(null, null);
            newDialog = null;

            // Closing the frame last means everything above has finished before the host sees the
            // popup close.
            this.SubFrameInstance.Close();
            System.Diagnostics.Trace.WriteLine("[sync2] this.SubFrameInstance.Close();");
        }
        #endregion

        #region Contact Sync 

        /// <summary>
        /// Shows the extra count panels in count mode, disables the frame's close button, then
        /// queues the device work on the dispatcher so that the popup renders first.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            if (this.IsViewCountMode())
            {
                this.ui_epdViewUpdateInfo.Visibility = Visibility.Visible;
                this.ui_epdViewProcessInfo.Visibility = Visibility.Visible;
            }

            // Loaded can fire more than once in WPF, so the handler removes itself to run the
            // setup once.
            this.Loaded -= new RoutedEventHandler(this.OnLoad);
            ((MessageBoxFrame)this.SubFrameInstance).IsEnableClose = false;

            // Everything inside this lambda needs the device connection and the frame, and runs on
            // the UI thread after the current layout pass.
            this.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    this._dataProvider = DeviceDataProvider.CreatePhonebookInstance(this._deviceConnection);
                    this._dataProvider.Init(this._deviceConnection);

                    this.ui_ModelName.Text = this._deviceConnection.Parent.DisplayName;

                    // Mobile number
                    this.ui_MobileNum.Text = this._deviceConnection.PhoneNumber;

                    this.SubFrameInstance.Closed += this.SubFrameInstance_Closed;

                    // Marks the phonebook store as being synced on the device side before any load
                    // or sync ID request.
                    this._dataProvider.SetSyncStatusStart(tagDATASTORE.DATASTORE_PHONEBOOK);

                    // Only easy-start runs on history-capable devices check pairing first; every
                    // other run loads the full phonebook.
                    if (this._bSupportSyncHistory && this._bIsFromEasyStart)
                    {
                        System.Diagnostics.Trace.WriteLine("[Sync] Request Sync ID...");
                        this._dataProvider.GetSyncID(
                                                  tagDATATYPE.DATATYPE_PHONEBOOK_ALL,
                                                  new CalleVex.Common.Interfaces.DeviceDataService.ActionResultHandler(this.GetSyncIDResultHandler));
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("[Sync] Loading phonebook data...");

                        // Set before the load so that PhonebookLoadActionResultHandler loads
                        // photos when the load completes.
                        this.is_PhoneBookLoading = true;

                        this._dataProvider.LoadData(new CalleVex.Common.Interfaces.DeviceDataService.ActionResultHandler(this.PhonebookLoadActionResultHandler));

                        this.ui_spnlLoading.Visibility = Visibility.Visible;
                    }
                }));
        }

        /// <summary>
        /// Deletes the whole metadata root, Local and Remote together: "...\Sync_Contact_X\Local"
        /// is cut at its last backslash to "...\Sync_Contact_X". ContactSync then finds no replica
        /// files and creates new replica ids, as on a first sync.
        /// </summary>
        private void DeleteMetadata()
        {
            string strFolderLocalParents;
            int resultIndex;

            resultIndex = this.folderLocal.LastIndexOf("\\");
            strFolderLocalParents = this.folderLocal.Substring(0, resultIndex);

            // meatadata 폴더 삭제.
            try
            {
                // IO and access errors are logged and swallowed, so the sync goes on even if old
                // metadata remains; other exception types propagate.
                ForceDeleteDirectory(strFolderLocalParents);
            }
            catch (IOException e)
            {
                OBRARENLogger.Log("[sync]" + CalleVex.Common.Resources.Res.MMW_MSG_DeleteFail + ":" + e.Message);
            }
            catch (UnauthorizedAccessException)
            {
                OBRARENLogger.Log("[sync]" + Res.CMN_FileAuthorizeFail);
            }
        }

        /// <summary>
        /// 폴더를 강제 삭제 하는 메소드
        /// </summary>
        /// <param name="target_dir">삭제하고자 하는 폴더경로</param>
        public static bool ForceDeleteDirectory(string target_dir)
        {
            // Deletes depth first: files in this folder, then each subfolder recursively, then the
            // folder itself. result is never changed, so the value returned is false;
            // DeleteMetadata ignores it.
            bool result = false;

            // A missing folder throws DirectoryNotFoundException, which is an IOException and is
            // therefore logged by DeleteMetadata.
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                // File.Delete fails on read-only files, so the attributes are reset first.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                ForceDeleteDirectory(dir);
            }

            // A non-recursive delete is enough here, because the loops above have already emptied
            // the folder.
            Directory.Delete(target_dir, false);
            return result;
        }

        /// <summary>
        /// 폰으로부터 가져온 Sync ID 정보로 이전 동기화와 같은 쌍인지 확인한 뒤 전화번호부를 읽어온다.
        /// </summary>
        /// <param name="bIsEnd">응답 완료 여부</param>
        private void GetSyncIDResultHandler(bool bIsEnd)
        {
            // Intermediate notifications are ignored; only the final response carries the sync ID.
            if (!bIsEnd)
            {
                return;
            }

            // The response is split on ";" into a flag and an id. With "1;X" and a local
            // SyncId.Sync holding X, the sync is paired. With "2;X" the metadata is deleted and
            // the run acts as a first sync. With any other flag, a mismatch, fewer than two parts
            // or an empty response, the run also acts as a first sync but the metadata is kept.
            string syncString = this._dataProvider.LastActionResponse.@params as string;

            string[] separators = { ";" };
            string[] syncArray = null;
            bool bPairedSync = false;

            if (!string.IsNullOrEmpty(syncString))
            {
                syncArray = syncString.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                // 1인 경우만 Sync ID를 비교하여 처리하고, 2인 경우 Local 파일 삭제한 후 첫번째 Sync처럼 동작함
                if (syncArray.Length >= 2)
                {
                    string YN = syncArray[0];
                    string SyncID = syncArray[1];
                    string LocalSyncID = string.Empty;

                    // When SyncId.Sync is missing, TryGetSyncId yields a freshly generated GUID,
                    // so a missing file does not pair in practice; the return value is not
                    // checked.
                    TryGetSyncId(this.folderLocal, out LocalSyncID);

                    if (YN == "1" && LocalSyncID == SyncID)
                    {
                        bPairedSync = true;
                    }
                    else if (YN == "2")
                    {
                        this.DeleteMetadata();
                    }
                }
            }

            if (bPairedSync == true)
            {
                // Sync History를 지원하고 폰과 마지막 동기화를 동일 단말과 매칭해서 Sync하려는 경우
                this._bFirstSyncHistory = false;

                // Posted to the UI dispatcher because the lambda touches ui_spnlLoading and sets
                // up the next load.
                this.ui_btnApply.Dispatcher.BeginInvoke(
                    (Action)(() =>
                    {
                        System.Diagnostics.Trace.WriteLine("[Sync] Loading phonebook Sync History data...");

                        // Sync에서 사용할 데이타 일단 가져오기
                        this.is_PhoneBookLoading = true;

                        // Sync History 정보를 읽어옴
                        this._dataProvider.LoadSyncHistory(
                                                    tagDATATYPE.DATATYPE_PHONEBOOK_ALL,
                                                    new CalleVex.Common.Interfaces.DeviceDataService.ActionResultHandler(this.PhonebookLoadActionResultHandler));

                        this.ui_spnlLoading.Visibility = Visibility.Visible;
                    }));
            }
            else
            {
                // Sync History를 지원하지만 폰은 최초 Sync이거나, 마지막 Sync 단말과 동일하지 않은 경우
                this._bFirstSyncHistory = true;

                this.ui_btnApply.Dispatcher.BeginInvoke(
                    (Action)(() =>
                    {
                        // PC File 조회.
                        System.Diagnostics.Trace.WriteLine("[Sync] Loading phonebook data...");

                        // Sync에서 사용할 데이타 일단 가져오기
                        this.is_PhoneBookLoading = true;
                        // Full phonebook load for the unpaired or first-sync case.
                        this._dataProvider.LoadData(new CalleVex.Common.Interfaces.DeviceDataService.ActionResultHandler(this.PhonebookLoadActionResultHandler));

                        this.ui_spnlLoading.Visibility = Visibility.Visible;
                    }));
            }
        }

        /// <summary>
        /// Intermediate callbacks drive the 0-40 band of the loading bar. The final one optionally
        /// loads photos and starts ContactSync. The phone and outlook progress handlers later fill
        /// 40-70 and 70-100 of the same bar.
        /// </summary>
        private void PhonebookLoadActionResultHandler(bool isEnd)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("[Sync] Callback [PhonebookLoadActionResultHandler] called isEnd = {0}", isEnd.ToString()));

            if (isEnd)
            {
                // 사진 관련 정보를 가지고 있음.
                if (this._bSupportLastModificationTime && this._deviceConnection.GetModelDBProperty("UseMemDB") == "true" && this.is_PhoneBookLoading)
                {
                    this.LoadPhonebookPicture();
                    this.is_PhoneBookLoading = false;
                }

                // Phonebook 목록 다 읽어 들인 뒤 Sync 시작
                NoArgDelegate dVoid = new NoArgDelegate(this.ContactSync);
                // Delegate BeginInvoke runs ContactSync on a thread-pool thread, so this callback
                // returns without waiting for the change counting.
                dVoid.BeginInvoke(null, null);

                // While the status is READY, both FindLocalChangeProgress handlers drive the
                // loading bar rather than the synchronize bar.
                this.SyncStatus = SyncStatus.SYNC_STATUS_READY;

                if (this._bSupportLastModificationTime && this._deviceConnection.GetModelDBProperty("UseMemDB") != "true" && this.is_PhoneBookLoading)
                {
                    // A dedicated thread copies the photos while ContactSync runs.
                    Thread oLoad = new Thread(this.LoadPhonebookPicture);
                    oLoad.Start();
                    this.is_PhoneBookLoading = false;
                }
            }
            else
            {
                if (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_COUNT)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("[Sync] PhonebookLoadActionResultHandler : Count to be loaded({0})", this._dataProvider.LastActionResponse.response));
                    // The COUNT response carries the number of entries to expect; it becomes the
                    // denominator of the loading percentage.
                    this._totalCount = (int)this._dataProvider.LastActionResponse.response;
                }
                else if ((this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_SEARCHDATA) ||
                         (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_MESSAGE_RESPONSE) ||
                         (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_BACKUP) ||
                         (this._dataProvider.LastActionResponse.actionFlag == tagACTIONFLAG.ACTIONFLAG_RESTORE))
                {
                    // Each data-bearing response counts as one loaded entry: 30 of 60 gives 40 *
                    // 0.5 = 20 on the bar.
                    this._loadedCount++;
                    if (this._totalCount == 0)
                    {
                        this.ui_pgbLoadingProgress.Value = 0;
                    }
                    else
                    {
                        this.ui_pgbLoadingProgress.Value = 40 * ((double)this._loadedCount / (double)this._totalCount);
                    }

                    // The bar value is round-tripped through a string and truncated, so 19.9 shows
                    // as "19%".
                    this.ui_LoadingPercent.Text = ((int)double.Parse(this.ui_pgbLoadingProgress.Value.ToString())).ToString() + "%";

                    System.Diagnostics.Trace.WriteLine(string.Format("[Sync] PhonebookLoadActionResultHandler : Loaded ({0} / {1})", this._loadedCount, this._totalCount));
                }
            }
        }

        /// <summary>
        /// Given to the phone provider as its action result callback; it ignores every
        /// notification.
        /// </summary>
        private void DcaActionResultHandler(bool isEnd)
        {
        }

        /// <summary>
        /// Reads the phone's entries and, for each one with an image, copies the photo into
        /// folderLocal\Photo\ and points the item's thumbnail path at the copy. A failure on one
        /// item is written to the console and the loop continues; a failure around the loop ends
        /// the method.
        /// </summary>
        private void LoadPhonebookPicture()
        {
            try
            {
                // Both string arguments are passed exactly as written.
                List<IDataItem> datas = this._dataProvider.GetDataStream("PhonebooK", "PHONEBOOK");
                string strPathFrom = "";
                string strPathTo = "";
                PhonebookItem pbItem = null;
                // Copies keep only the file name, so two source photos with the same name map to
                // the same target file.
                string strToFolder = this.folderLocal + @"\" + "Photo" + @"\";

                // 폴더가 없으면 생성해준다.
                if (!Directory.Exists(this.folderLocal + @"\" + "Photo" + @"\"))
                {
                    Directory.CreateDirectory(this.folderLocal + @"\" + "Photo" + @"\");
                }

                foreach (IDataItem data in datas)
                {
                    pbItem = new PhonebookItem();
                    pbItem.MakeDevPhoneBookItemList(data);

                    // Only items whose photo type is an image keep a thumbnail path.
                    if (pbItem.Photo_Type != PhonebookItem.Photo_Image)
                    {
                        pbItem.ThumbNailPath = null;
                    }
                    else
                    {
                        strPathFrom = pbItem.ThumbNailPath;

                        // File Name을 추출
                        string strFileName = this.ExtractFileName(pbItem.ThumbNailPath);

                        // 파일 경로와 파일명으로 전화번호부에 넣기 위한 정보를 만든다.
                        strPathTo = strToFolder + strFileName;

                        // File Copy
                        try
                        {
                            // The path must be recognized as a phonebook photo and the copy must
                            // succeed; otherwise the item is downgraded to no photo with a null
                            // path.
                            if (this._dataProvider.IsPhoneBookPhoto(strPathFrom))
                            {
                                if (this._dataProvider.CopyPhoneBookPhoto(pbItem.ThumbNailPath, strPathTo))
                                {
                                    pbItem.ThumbNailPath = strPathTo;
                                }
                                else
                                {
                                    pbItem.Photo_Type = PhonebookItem.Photo_None;
                                    pbItem.ThumbNailPath = null;
                                }
                            }
                            else
                            {
                                pbItem.Photo_Type = PhonebookItem.Photo_None;
                                pbItem.ThumbNailPath = null;
                            }
                        }
                        catch (SystemException e)
                        {
                            Console.Write("[OutlookSyncPopup]" + e.ToString());
                        }
                    }
                }

                // Releases the item list once all photos are processed.
                datas.Clear();
            }
            catch (SystemException e)
            {
                Console.Write("[OutlookSyncPopup]" + e.ToString());
            }
        }

        /// <summary>
        /// Path가 포함되어있는 파일 경로에서 파일명만 추출한다.
        /// </summary>
        /// <param name="filePath">Path가 포함되어있는 파일경로</param>
        /// <returns>파일명</returns>
        private string ExtractFileName(string filePath)
        {
            // Returns the text after the last backslash, so "A\B\p.jpg" gives "p.jpg". With no
            // backslash LastIndexOf returns -1 and Substring(0) returns the whole string; a null
            // path throws.
            int resultIndex = 0;

            resultIndex = filePath.LastIndexOf("\\");
            string strFileName = filePath.Substring(resultIndex + 1);

            return strFileName;
        }

        /// <summary>
        /// Starts the same background Synchronize as Yes, but without switching pages or refreshing
        /// the counters.
        /// </summary>
        private void ui_btnSync_Click(object sender, RoutedEventArgs e)
        {
            this.SyncStatus = SyncStatus.SYNC_STATUS_SYNCING;

            System.Diagnostics.Trace.WriteLine("Sync in process");
            NoArgDelegate dVoid = new NoArgDelegate(this.Synchronize);
            dVoid.BeginInvoke(null, null);
        }

        /// <summary>
        /// Reads the replica GUID that a provider keeps for this folder. When Replica.Sync is
        /// missing it returns false with Guid.Empty; a file holding any type other than Guid or
        /// string makes SyncFileBinder throw, and the exception propagates.
        /// </summary>
        private static bool TryGetReplicaId(string folderUri, out Guid replicaId)
        {
            string infoPath = Path.Combine(folderUri, "Replica.Sync");
            if (!File.Exists(infoPath))
            {
                replicaId = Guid.Empty;
                return false;
            }

            // FileMode.Open requires the file, which the File.Exists check above has confirmed.
            FileStream f = new FileStream(infoPath, FileMode.Open);
            BinaryFormatter b = new BinaryFormatter();
            b.Binder = new SyncFileBinder();
            replicaId = (Guid)b.Deserialize(f);
            f.Close();

            return true;
        }

        /// <summary>
        /// CreateDirectory is a no-op when the folder exists. ContactSync calls this only when no
        /// replica file was found, so a new file is written.
        /// </summary>
        private static void SetReplicaId(string folderUri, Guid replicaId)
        {
            Directory.CreateDirectory(folderUri);

            // OpenOrCreate writes over an existing file from its start without truncating it
            // first.
            FileStream f = new FileStream(Path.Combine(folderUri, "Replica.Sync"), FileMode.OpenOrCreate);
            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(f, replicaId);
            f.Close();
        }

        /// <summary>
        /// Reads the locally stored sync ID. When SyncId.Sync is missing it returns false and
        /// yields a new random GUID string instead of an empty one.
        /// </summary>
        private static bool TryGetSyncId(string folderUri, out string sSyncId)
        {
            string infoPath = Path.Combine(folderUri, "SyncId.Sync");
            if (!File.Exists(infoPath))
            {
                sSyncId = Guid.NewGuid().ToString();
                return false;
            }

            FileStream f = new FileStream(infoPath, FileMode.Open);
            BinaryFormatter b = new BinaryFormatter();
            b.Binder = new SyncFileBinder();
            sSyncId = (string)b.Deserialize(f);
            f.Close();
            
            return true;
        }

        /// <summary>
        /// Called after a completed sync and when the reset popup is declined. Every id written is
        /// a Guid string of fixed length, and OpenOrCreate does not truncate, so an overwrite
        /// covers the old content byte for byte.
        /// </summary>
        private static void SetSyncId(string folderUri, string sSyncId)
        {
            Directory.CreateDirectory(folderUri);

            FileStream f = new FileStream(Path.Combine(folderUri, "SyncId.Sync"), FileMode.OpenOrCreate);
            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(f, sSyncId);
            f.Close();
        }

        // 동기화 파일에서 Guid와 문자열 이외의 형식은 읽지 않는다.
        private sealed class SyncFileBinder : SerializationBinder
        {
            /// <summary>
            /// Matches on the full type name only and ignores the assembly name. Any other type
            /// throws SerializationException carrying that name, which aborts Deserialize in
            /// TryGetReplicaId or TryGetSyncId.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Guid).FullName)
                {
                    return typeof(Guid);
                }

                if (typeName == typeof(string).FullName)
                {
                    return typeof(string);
                }

                throw new SerializationException(typeName);
            }
        }

        /// <summary>
        /// Shows the error, cancels the phone's sync and closes the popup without OK.
        /// </summary>
        private void CloseOnSyncError(Exception e)
        {
            // Dispatcher.Invoke is synchronous, so the calling sync thread stays blocked until the
            // message box call returns and teardown has run on the UI thread.
            this.ui_btnSkip.Dispatcher.Invoke((Action)(() =>
            {
                WidgetEventAgent.MessageBoxPopup(
                                  this,
                                  e.Message,
                                  MessageBoxOption.OK);

                if (this.phone != null)
                {
                    this.phone.IsSyncCancel = true;
                }

                this.OKClose = false;
                this.SubFrameInstance_Closed(null, null);
            }));
        }

        /// <summary>
        /// Runs on a thread-pool thread once loading ends. It ensures replica ids, creates both
        /// providers, configures them, counts the pending changes each way, may ask about a reset,
        /// then shows the counts page. Replica ids are persisted so that each provider keeps the
        /// same identity across runs.
        /// </summary>
        private void ContactSync()
        {
            Guid localReplicaId;
            if (!TryGetReplicaId(this.folderLocal, out localReplicaId))
            {
                // A first run, or a run after DeleteMetadata, has no replica file, so a new
                // identity is created and saved before the provider is built.
                localReplicaId = Guid.NewGuid();
                SetReplicaId(this.folderLocal, localReplicaId);
            }

            Guid remoteReplicaId;
            if (!TryGetReplicaId(this.folderRemote, out remoteReplicaId))
            {
                remoteReplicaId = Guid.NewGuid();
                SetReplicaId(this.folderRemote, remoteReplicaId);
            }

            // IDLE takes the status away from READY for the rest of the counting, until it is set
            // to READY again further down.
            this.SyncStatus = SyncStatus.SYNC_STATUS_IDLE;

            try
            {
                // Each provider keeps its knowledge, metadata and tick-count files inside its own
                // folder; the phone provider also gets the device, the contact data type, an
                // action callback and the account.
                this.phone = new PhoneContactProvider(
                                          localReplicaId,
                                          this.folderLocal,
                                          Path.Combine(this.folderLocal, "Knowledge.Sync"),
                                          Path.Combine(this.folderLocal, "Metadata.Sync"),
                                          Path.Combine(this.folderLocal, "TickCount.Sync"),
                                          this._deviceConnection,
                                          SyncDataType.Contact,
                                          new CalleVex.Common.Interfaces.DeviceDataService.ActionResultHandler(this.DcaActionResultHandler),
                                          this._sCurrentAccount);

                this.outlook = new OutlookContactProvider(
                                          remoteReplicaId,
                                          this.folderRemote,
                                          Path.Combine(this.folderRemote, "Knowledge.Sync"),
                                          Path.Combine(this.folderRemote, "Metadata.Sync"),
                                          Path.Combine(this.folderRemote, "TickCount.Sync"),
                                          this._deviceConnection);
            }
            catch (Exception e)
            {
                // Construction failures are reported and the popup closes; returning here keeps
                // the code below from using providers that were never built.
                this.CloseOnSyncError(e);

                return;
            }

            SettingInfo ret;
            // One settings instance is shared by both providers, so both sides use the same field
            // selection.
            ret = this.LoadSettingInfo();

            this.phone.PbSettingInfo = ret;
            this.outlook.PbSettingInfo = ret;

            // sync2.0 2011.09.22 인터페이스를 통해 속성을 결정하도록 수정.
            this.phone.SupportLastModificationTime = this._bSupportLastModificationTime;
            this.outlook.SupportLastModificationTime = this._bSupportLastModificationTime;

            // Sync history settings apply only to easy-start runs; otherwise the phone provider
            // keeps its own defaults.
            if (this._bIsFromEasyStart)
            {
                this.phone.SupportSyncHistory = this._bSupportSyncHistory;
                this.phone.IsFirstSyncHistory = this._bFirstSyncHistory;
            }

            this.phone.SupportDirectSendAction = this._bDirectSendAction;

            // Gives the phone provider the UI dispatcher to post work to.
            this.phone.uiDispatcher = this.Dispatcher;

            // key item sync하기 전에 이전에 key item의 개수(이값은 provider의 PrevSyncItemCount 프로퍼티로 접근가능)를 받아논다.
            int iPrevSourceItemCount = this.phone.GetPrevSyncItemCount();
            int iPrevTargetItemCount = this.outlook.GetPrevSyncItemCount();

            // provider에 local change 상황을 파악하기 위한 event handler 등록
            this.phone.FindLocalChangeProgress += new GeneralProvider.ProgressEventHandler(this.phone_FindLocalChangeProgress);
            this.outlook.FindLocalChangeProgress += new GeneralProvider.ProgressEventHandler(this.outlook_FindLocalChangeProgress);

            // CustomMethod 설정 하려면 반드시 custom conflict method을 등록해줘야 한다.
            // conflict detail을 보여렴면 provider에 custom conflicting event를 받아옴.
            this.phone.CustomConflicting += new GeneralProvider.ProviderEventHandler(this.phone_CustomConflicting);
            this.outlook.CustomConflicting += new GeneralProvider.ProviderEventHandler(this.outlook_CustomConflicting);

            // sync2.0 2011.09.22 whlee - key값을 변경한 이후에 source에서 읽어들여야 되서 이것을 앞으로 옮김.
            // source object들의 변경 상황을 판단하기 위해 getChangeBatch를 호출한다.
            uint unRequestedBatchSize;
            SyncKnowledge tempKnowledge;

            // Standard Sync Framework order: the destination's knowledge goes into the source's
            // GetChangeBatch, so the batch holds only phone changes that the outlook replica has
            // not yet seen. The batch size returned here is not used.
            outlook.GetSyncBatchParameters(out unRequestedBatchSize, out tempKnowledge);

            phone.RequestedBatchSize = 3000;

            object ignoredData;
            ChangeBatch modifyBatch = phone.GetChangeBatch(
                batchSize,
                tempKnowledge,
                out ignoredData);

            // Teardown on the UI thread, such as CanClose, can null these fields while this thread
            // is busy; the method then stops quietly.
            if (this.phone == null || this.outlook == null)
            {
                return;
            }

            // An Update whose change tick equals its creation tick has never changed since
            // creation and counts as a create: creation 5 and change 5 is a create, creation 5 and
            // change 9 is an update. Deleted counts as a delete, and any other kind counts as a
            // create.
            foreach (ItemChange change in modifyBatch)
            {
                if (change.ChangeKind == ChangeKind.Update)
                {
                    if (change.ChangeVersion.TickCount == change.CreationVersion.TickCount)
                    {
                        this.SourceChangeCreate++;
                    }
                    else
                    {
                        this.SourceChangeUpdate++;
                    }
                }
                else if (change.ChangeKind == ChangeKind.Deleted)
                {
                    this.SourceChangeDelete++;
                }
                else
                {
                    this.SourceChangeCreate++;
                }
            }

            // sync2.0 2011.09.22 최초 동기화 인지 판단하기 위한 phone 전화번호부 카운터를 각 provider에 넘겨준다.
            this.outlook.PhonePrevItemCount = this.phone.PhonePrevItemCount;
            // Reverse direction: the phone's knowledge filters the outlook batch.
            phone.GetSyncBatchParameters(out unRequestedBatchSize, out tempKnowledge);
            outlook.RequestedBatchSize = 3000;

            ChangeBatch targetModifyBatch = null;

            try
            {
                // The outlook batch can throw; the error is traced, the user is shown the message
                // and the popup closes.
                targetModifyBatch = outlook.GetChangeBatch(
                    batchSize,
                    tempKnowledge,
                    out ignoredData);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);

                this.CloseOnSyncError(e);

                return;
            }

            foreach (ItemChange change in targetModifyBatch)
            {
                if (change.ChangeKind == ChangeKind.Update)
                {
                    if (change.ChangeVersion.TickCount == change.CreationVersion.TickCount)
                    {
                        this.TargetChangeCreate++;
                    }
                    else
                    {
                        this.TargetChangeUpdate++;
                    }
                }
                else if (change.ChangeKind == ChangeKind.Deleted)
                {
                    this.TargetChangeDelete++;
                }
                else
                {
                    this.TargetChangeCreate++;
                }
            }

            // check resetting DB
            Boolean bDeleteSource = false;
            Boolean bDeleteTarget = false;

            // A side counts as reset when more than half of its previously synced items are being
            // deleted: 25 deletes of 40 gives 62.5, above 50. The arithmetic is in double, so a
            // previous count of 0 gives infinity (flagged) when deletes exist and NaN (not
            // flagged) when there are none.
            if ((SourceChangeDelete * 100.0) / iPrevSourceItemCount > 50)
            {
                bDeleteSource = true;
            }

            if ((TargetChangeDelete * 100.0) / iPrevTargetItemCount > 50)
            {
                bDeleteTarget = true;
            }

            // Tells the reset popup which side lost its data: "DEVICE" for the phone, "OUTLOOK"
            // for the outlook store, "BOTH", or empty when nothing is flagged.
            string sDeleteWhere = string.Empty;

            if (bDeleteSource && bDeleteTarget)
            {
                sDeleteWhere = "BOTH";
            }
            else if (bDeleteSource)
            {
                sDeleteWhere = "DEVICE";
            }
            else if (bDeleteTarget)
            {
                sDeleteWhere = "OUTLOOK";
            }

            if (bDeleteSource || bDeleteTarget)
            {
                // The reset question runs on the UI thread. If the user does not confirm, a fresh
                // local sync ID is written so that the next history check does not pair, the phone
                // sync is cancelled and the popup closes. BeginInvoke does not wait, so the lines
                // below run whatever the user chooses.
                this.ui_btnYes.Dispatcher.BeginInvoke(
                    (Action)(() =>
                    {
                        var dc = new OutlookSyncResetPopup(this.folderLocal, sDeleteWhere, "PHONEBOOK");

                        var messageFrame = new MessageBoxFrame(dc, Res.PHB_OutLook_Sync);

                        dc.SubFrameInstance = messageFrame;
                        WidgetEventAgent.PopupSubFrame(this, messageFrame, true);

                        if (!dc.OKClose)
                        {
                            if (this._bSupportSyncHistory)
                            {
                                string sSyncId = System.Guid.NewGuid().ToString();
                                SetSyncId(this.folderLocal, sSyncId);
                            }

                            if (this.phone != null)
                            {
                                this.phone.IsSyncCancel = true;
                            }

                            this.OKClose = false;
                            this.SubFrameInstance_Closed(null, null);
                        }
                    }));
            }

            // READY sends the providers' later local-change progress to the loading bar;
            // IsSyncStart is set on both providers.
            this.SyncStatus = SyncStatus.SYNC_STATUS_READY;
            this.phone.IsSyncStart = true;
            this.outlook.IsSyncStart = true;

            // Shows the counted changes and switches from the loading page to the confirmation
            // page.
            this.ui_btnYes.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    // local 대상 object 변경 카운터 표시
                    this.ui_mAdd.Text = this.SourceChangeCreate.ToString();
                    this.ui_mUpdate.Text = this.SourceChangeUpdate.ToString();
                    this.ui_mDel.Text = this.SourceChangeDelete.ToString();

                    // 원격 object 변경 카운터 표시
                    this.ui_oAdd.Text = this.TargetChangeCreate.ToString();
                    this.ui_oUpdate.Text = this.TargetChangeUpdate.ToString();
                    this.ui_oDel.Text = this.TargetChangeDelete.ToString();

                    this.ui_dpnPage0.Visibility = Visibility.Collapsed;
                    this.ui_dpnPage1.Visibility = Visibility.Visible;
                }));
        }

        /// <summary>
        /// Maps the outlook provider's local-change progress onto the bars by sequence value. While
        /// a sync runs: 2 gives 2.5-4, 12 gives 4-5, 1 gives 35-37.5 and 11 gives 37.5-40 on the
        /// synchronize bar. While READY: 1 gives 70-85 and 11 gives 85-100 on the loading bar. A
        /// total of 0 jumps to the top of the band.
        /// </summary>
        private void outlook_FindLocalChangeProgress(GeneralProvider provider, ProgressEventArgs eventArgs)
        {
            this.ui_btnYes.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    if (this.SyncStatus != SyncStatus.SYNC_STATUS_READY)
                    {
                        // provider 입장에서 local change를 찾는 경우.
                        if (eventArgs.iSequence == 2)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 4;
                            }
                            else
                            {
                                // With 1 of 4 items, 2.5 + 1.5 * 1 / 4 = 2.875; multiplying by 1.5
                                // first makes the division a floating-point one.
                                this.ui_pgbSynchronizeProgress.Value =
                                    2.5 + (1.5 * eventArgs.iCurrent / eventArgs.iTotal);
                            }
                        }
                        else if (eventArgs.iSequence == 12)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 5;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    4 + ((double)eventArgs.iCurrent / (double)eventArgs.iTotal);
                            }
                        }
                        else if (eventArgs.iSequence == 1)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 37.5;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    35 + (2.5 * eventArgs.iCurrent / eventArgs.iTotal);
                            }
                        }
                        else if (eventArgs.iSequence == 11)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 40;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    37.5 + (2.5 * eventArgs.iCurrent / eventArgs.iTotal);
                            }
                        }
                    }
                    else
                    {
                        if (eventArgs.iSequence == 1)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbLoadingProgress.Value = 85;
                            }
                            else
                            {
                                // With 3 of 6 items, 70 + 45 / 6 = 77.5, which the text shows as
                                // "77%".
                                this.ui_pgbLoadingProgress.Value =
                                    70 + ((double)(15 * eventArgs.iCurrent) / (double)eventArgs.iTotal);
                            }
                        }
                        else if (eventArgs.iSequence == 11)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbLoadingProgress.Value = 100;
                            }
                            else
                            {
                                this.ui_pgbLoadingProgress.Value =
                                    85 + ((double)(15 * eventArgs.iCurrent) / (double)eventArgs.iTotal);
                            }
                        }

                        this.ui_LoadingPercent.Text = ((int)double.Parse(this.ui_pgbLoadingProgress.Value.ToString())).ToString() + "%";
                    }
                }));
        }

        /// <summary>
        /// Maps the phone provider's local-change progress. While a sync runs, sequence 1 gives 0-5
        /// and sequence 2 gives 37.5-40 on the synchronize bar. While READY, any sequence fills the
        /// 40-70 band of the loading bar: 10 of 20 gives 40 + 300 / 20 = 55.
        /// </summary>
        private void phone_FindLocalChangeProgress(GeneralProvider provider, ProgressEventArgs eventArgs)
        {
            this.ui_btnYes.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    if (this.SyncStatus != SyncStatus.SYNC_STATUS_READY)
                    {
                        if (eventArgs.iSequence == 1)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 5;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    0 + ((double)(5 * eventArgs.iCurrent) / (double)eventArgs.iTotal);
                            }
                        }
                        else if (eventArgs.iSequence == 2)
                        {
                            if (eventArgs.iTotal == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 40;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    37.5 + (2.5 * eventArgs.iCurrent / eventArgs.iTotal);
                            }
                        }
                    }
                    else
                    {
                        if (eventArgs.iTotal == 0)
                        {
                            this.ui_pgbLoadingProgress.Value = 70;
                        }
                        else
                        {
                            this.ui_pgbLoadingProgress.Value =
                                40 + ((double)(30 * eventArgs.iCurrent) / (double)eventArgs.iTotal);
                        }

                        this.ui_LoadingPercent.Text = ((int)double.Parse(this.ui_pgbLoadingProgress.Value.ToString())).ToString() + "%";
                    }
                }));
        }

        //// sync2.0 2011.09.08 충돌이 났을때 이벤트 핸들러가 Thunder로 넘어옴
        // Destination provider 입장에서 conflict 발생.
        //// 피쳐폰 쪽 충돌은 이 함수로 들어오게 된다.
        private void outlook_CustomConflicting(
            object sourceItem,
            object targetItem)
        {
            // Called on a provider thread when the outlook provider raises a custom conflict. A
            // non-contact argument becomes null, which EnableConflictUI shows as empty strings.
            // The thread blocks until the UI answers, then hands the chosen action to the outlook
            // provider.
            this.SourcePhonebook = sourceItem as PhonebookItem;
            this.TargetPhonebook = targetItem as PhonebookItem;

            // Resetting before posting the UI work keeps an earlier Set from releasing the WaitOne
            // below too early.
            conflictEvent.Reset();
            this.ui_btnApply.Dispatcher.BeginInvoke(
                 DispatcherPriority.Normal,
                 new NoArgDelegate(this.EnableConflictUI));

            conflictEvent.WaitOne();
            this.outlook.CustomConflictMethod = this._resolutionAction;
        }

        //// sync2.0 2011.09.08 충돌이 났을때 이벤트 핸들러가 Thunder로 넘어옴
        // Source provider 입장에서 conflict 발생.
        //// pc가 충돌이 난 경우 들어옴
        private void phone_CustomConflicting(object sourceItem, object targetItem)
        {
            // Phone-side twin of outlook_CustomConflicting: same handshake, but the answer goes to
            // the phone provider.
            this.SourcePhonebook = sourceItem as PhonebookItem;
            this.TargetPhonebook = targetItem as PhonebookItem;

            conflictEvent.Reset();
            this.ui_btnApply.Dispatcher.BeginInvoke(
                 DispatcherPriority.Normal,
                 new NoArgDelegate(this.EnableConflictUI));

            //  wait util UI thread singal
            // This blocks the phone provider's thread until the user answers the conflict page.
            // Apply or Skip signal the event. If "Apply to all" is checked, EnableConflictUI
            // signals it at once instead, so the previous _resolutionAction is reused.
            conflictEvent.WaitOne();
            // Runs only after Apply, Skip or "Apply to all" has set the event.
            this.phone.CustomConflictMethod = this._resolutionAction;
        }

        /// <summary>
        /// Contact Sync 수행.
        /// </summary>
        private void Synchronize()
        {
            // source provider는 destination provider가 보고하는 progress event를 통해 Phone 쪽 progress 상황을 표시해줌.
            SyncCallbacks phoneCallbacks = this.phone.DestinationCallbacks;
            // Runs on a thread-pool thread started by Yes or Sync, and blocks that thread for the
            // whole session, conflict waits included.
            phoneCallbacks.ProgressChanged += new EventHandler<SyncStagedProgressEventArgs>(this.DownSessionProgress);

            // destination provider는 Source provider가 보고하는 progress event를 통해 Outlook 쪽 progress 상황을 표시해줌.
            SyncCallbacks outlookCallbacks = this.outlook.DestinationCallbacks;
            outlookCallbacks.ProgressChanged += new EventHandler<SyncStagedProgressEventArgs>(this.UpSessionProgress);
            // Only the outlook provider's destination callbacks route item conflicts, to
            // sc_ItemConflicting.
            outlookCallbacks.ItemConflicting += new EventHandler<ItemConflictingEventArgs>(this.sc_ItemConflicting);

            // A new controller for each run, stored so that teardown can cancel it.
            this.syncController = new SyncController();
            //// sync2.0 2011.09.22 storage size가 크게되면 block할수 있음.
            //// 이러한 문제를 개선하기 위해 10000형태로 강제한다. thunder 천단위 xml로 저장함.
            batchSize = 10000;

            try
            {
                // The phone is the source and the outlook provider the destination; SyncState
                // receives the orchestrator state changes that end in FinalizeSync.
                this.syncController.Synchronize(this.phone, this.outlook, this.batchSize, "GENERIC_SCOPE", null, this.SyncState);
            }
            catch (Exception e)
            {
                // On failure the phone sync is only flagged as cancelled and the error logged; the
                // popup stays open.
                if (this.phone != null)
                {
                    this.phone.IsSyncCancel = true;
                }

                OBRARENLogger.Log("[Sync] " + e.Message);
            }
        }

        //// sync2.0 2011.09.08 source provider 입장에서 progress 표시.
        private void DownSessionProgress(object o, SyncStagedProgressEventArgs e)
        {
            // Reports work done by the phone destination. It fills the 40-70 band of the
            // synchronize bar (3 of 4 gives 40 + 22.5 = 62.5; 0 total jumps to 70) and shows
            // applied against expected counts, the expected ones being the outlook-side changes.
            string strMsg = string.Format(
                "[Sync] {0} --> [Total work: {1}, Completed:{2}]",
                e.ReportingProvider,
                e.TotalWork,
                e.CompletedWork);
            System.Diagnostics.Trace.WriteLine(strMsg);

            this.ui_btnYes.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    try
                    {
                        if (this.phone != null)
                        {
                            if (e.TotalWork == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 70;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    40 + (30 * ((double)e.CompletedWork / (double)e.TotalWork));
                            }

                            this.CorrectModifyCount();

                            // source 장비의 보고이므로 source에서 반영해야할 object 변경 건수는 destination에서 감지한 object 변경 건수에만 의존해야함..
                            this.ui_mAddCount.Text = string.Format(
                                                       "{0} / {1}",
                                                       this.phone.AddedCount,
                                                       this.TargetChangeCreate);

                            this.ui_mUpdateCount.Text = string.Format(
                                                    "{0} / {1}",
                                                    this.phone.UpdatedCount,
                                                    this.TargetChangeUpdate);

                            this.ui_mDeleteCount.Text = string.Format(
                                                       "{0} / {1}",
                                                       this.phone.DeletedCount,
                                                       this.TargetChangeDelete);
                        }
                    }
                    catch (Exception exMsg)
                    {
                        string strExceptionMsg = exMsg.Message;
                    }
                }));
        }

        //// sync2.0 2011.09.08 destination provider 입장에서 progress 표시.
        private void UpSessionProgress(object o, SyncStagedProgressEventArgs e)
        {
            // Reports work done by the outlook destination. It fills the 0-40 band (1 of 4 gives
            // 10; 0 total jumps to 40) and shows the outlook provider's applied counts against the
            // phone-side changes.
            string strMsg = string.Format(
                "[Sync] {0} --> [Total work: {1}, Completed:{2}]",
                e.ReportingProvider,
                e.TotalWork,
                e.CompletedWork);
            System.Diagnostics.Trace.WriteLine(strMsg);

            this.ui_btnYes.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    try
                    {
                        if (this.outlook != null)
                        {
                            if (e.TotalWork == 0)
                            {
                                this.ui_pgbSynchronizeProgress.Value = 40;
                            }
                            else
                            {
                                this.ui_pgbSynchronizeProgress.Value =
                                    0 + (40 * ((double)e.CompletedWork / (double)e.TotalWork));
                            }

                            this.CorrectModifyCount();

                            this.ui_oAddCount.Text = string.Format(
                                                       "{0} / {1}",
                                                       this.outlook.AddedCount,
                                                       this.SourceChangeCreate);

                            this.ui_oUpdateCount.Text = string.Format(
                                                    "{0} / {1}",
                                                    this.outlook.UpdatedCount,
                                                    this.SourceChangeUpdate);

                            this.ui_oDeleteCount.Text = string.Format(
                                                       "{0} / {1}",
                                                       this.outlook.DeletedCount,
                                                       this.SourceChangeDelete);
                        }
                    }
                    catch (Exception exMsg)
                    {
                        string strExceptionMsg = exMsg.Message;
                    }
                }));
        }

        //// sync2.0 2011.09.26 progress report 파악하기 힘든 문제로 변경 상황을 물어보도록 강제로 수정되었으나 변경건수를 초과해서 보이는 문제 있어 보정데이타 추가함.
        private void CorrectModifyCount()
        {
            // Caps each provider counter at the matching change count from ContactSync, phone
            // counters against the outlook changes and outlook counters against the phone changes.
            // The capped value is written back into the provider, so phone.AddedCount 7 with
            // TargetChangeCreate 5 stays 5 from then on.
            try
            {
                if (this.phone == null ||
                    this.outlook == null)
                {
                    return;
                }

                if (this.phone.AddedCount > this.TargetChangeCreate)
                {
                    this.phone.AddedCount = this.TargetChangeCreate;
                }

                if (this.phone.UpdatedCount > this.TargetChangeUpdate)
                {
                    this.phone.UpdatedCount = this.TargetChangeUpdate;
                }

                if (this.phone.DeletedCount > this.TargetChangeDelete)
                {
                    this.phone.DeletedCount = this.TargetChangeDelete;
                }

                if (this.outlook.AddedCount > this.SourceChangeCreate)
                {
                    this.outlook.AddedCount = this.SourceChangeCreate;
                }

                if (this.outlook.UpdatedCount > this.SourceChangeUpdate)
                {
                    this.outlook.UpdatedCount = this.SourceChangeUpdate;
                }

                if (this.outlook.DeletedCount > this.SourceChangeDelete)
                {
                    this.outlook.DeletedCount = this.SourceChangeDelete;
                }
            }
            catch (Exception e)
            {
                string strMsg = e.Message;
            }
        }

        //// sync 프로세스가 시작하고 종료하는 시점 UI 업데이트.
        private void SyncState(object o, SyncOrchestratorStateChangedEventArgs e)
        {
            // Only two transitions act: Uploading to Downloading moves the bar to 25, and
            // Downloading to Ready starts the phone-apply phase on the UI thread.
            System.Diagnostics.Trace.WriteLine(string.Format("[Sync] State changed : [{0} -> {1}]", e.OldState, e.NewState));

            if (e.OldState == SyncOrchestratorState.Uploading &&
                e.NewState == SyncOrchestratorState.Downloading)
            {
                this.ui_btnYes.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.ui_pgbSynchronizeProgress.Value = 25;
                }));
            }
            else if (e.OldState == SyncOrchestratorState.Downloading &&
                     e.NewState == SyncOrchestratorState.Ready)
            {
                this.ui_btnYes.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // From here on No defers closing to the timer callback instead of closing at
                    // once.
                    this.bIsApplyPhone = true;
                    this.ui_pgbSynchronizeProgress.Value = 70; //// 이지점에 오면 change 리스트는 모두 종료됨. 폰에만 적용 중. 70으로 고정 시킴.
                    this.FinalizeSync();
                }));
            }
        }

        //// Action(오브젝트) 타임아웃.
        private void SyncEndTimerCallback(object state)
        {
            // Runs on a timer thread. Each call either finishes or rearms the one-shot timer, so
            // callbacks never overlap. A null phone means teardown has run, and the timer just
            // stops. The phone is done when it has no outstanding requests and has received the
            // end of session.
            if (this.phone == null)
            {
                this._timer.Dispose();
            }
            else
            {
                if ((this.phone.RequestCount == 0) && (this.phone._bReceivedEndSession))
                {
                    this._timer.Dispose();
                    this.ui_btnYes.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // A No pressed during the apply phase ends here: the dialog closes without
                        // OK instead of showing the completion page.
                        if (this.bCancelPhoneAction == true)
                        {
                            this.ui_btnNo.IsEnabled = false;
                            this.ui_btnStop.IsEnabled = false;

                            if (this.phone != null)
                            {
                                this.phone.IsSyncCancel = true;
                            }

                            if (this.outlook != null)
                            {
                                this.outlook.IsSyncCancel = true;
                            }

                            this.OKClose = false;
                            this.SubFrameInstance_Closed(null, null);

                            return;
                        }

                        this.ui_tbkSynchronizeStatus.Text = Res.CMN_SYNC_COMPLETED;
                        this.ui_pgbSynchronizeProgress.Value = 100; //// 디스패처가 변경 메시지 큐잉이 늦어질수 있어 최종적으로 여기 들어오면 progress 100으로 변경.
                        this.ui_btnConfirm.Visibility = Visibility.Visible;
                        this.ui_btnStop.Visibility = Visibility.Collapsed;

                        //// sync2.0 2011.09.26 progress report 파악하기 힘든 문제로 변경 상황을 물어보도록 강제로 수정되었으나 변경건수를 초과해서 보이는 문제 있어 보정데이타 추가함.
                        this.UpdateApplyPhoneCount();

                        // Runs only after a completed apply, so the new sync ID is recorded only
                        // for finished syncs.
                        this.SendSetSyncAction2Phone();
                    }));
                }
                else
                {
                    this.ui_btnYes.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // Maps the requests already answered onto 70-100: 30 of 40 answered
                            // gives 70 + 900 / 40 = 92.5. The empty catch swallows any failure of
                            // this assignment.
                            this.ui_pgbSynchronizeProgress.Value =
                                   70 + ((double)(30 * (this.phone.TotalRequestCount - this.phone.RequestCount)) / (double)this.phone.TotalRequestCount);
                        }
                        catch
                        {
                        }

                        //// sync2.0 2011.09.26 progress report 파악하기 힘든 문제로 변경 상황을 물어보도록 강제로 수정되었으나 변경건수를 초과해서 보이는 문제 있어 보정데이타 추가함.
                        this.UpdateApplyPhoneCount();
                    }));

                    // Polls again in 500 ms; the period stays infinite, so this is a single new
                    // shot.
                    this._timer.Change(500, Timeout.Infinite);
                }
            }
        }

        //// sync2.0 2011.09.26 progress report 파악하기 힘든 문제로 변경 상황을 물어보도록 강제로 수정되었으나 변경건수를 초과해서 보이는 문제 있어 보정데이타 추가함.
        private void UpdateApplyPhoneCount()
        {
            // Only called from lambdas that SyncEndTimerCallback posts to the UI dispatcher,
            // because it writes to text blocks.
            this.CorrectModifyCount();

            // source 장비의 보고이므로 source에서 반영해야할 object 변경 건수는 destination에서 감지한 object 변경 건수에만 의존해야함..
            this.ui_mAddCount.Text = string.Format(
                                       "{0} / {1}",
                                       this.phone.AddedCount,
                                       this.TargetChangeCreate);   //// phone에 반영해야할 건수이므로 outlook에서 조회된 object 수만큼만 반영해야함.

            this.ui_mUpdateCount.Text = string.Format(
                                        "{0} / {1}",
                                        this.phone.UpdatedCount,
                                        this.TargetChangeUpdate);   //// phone에 반영해야할 건수이므로 outlook에서 조회된 object 수만큼만 반영해야함.

            this.ui_mDeleteCount.Text = string.Format(
                                       "{0} / {1}",
                                       this.phone.DeletedCount,
                                       this.TargetChangeDelete);   //// phone에 반영해야할 건수이므로 outlook에서 조회된 object 수만큼만 반영해야함.
        }

        /// <summary>
        /// Sync 종료 처리.
        /// </summary>
        private void FinalizeSync()
        {
            // Runs on the UI thread when the orchestrator reaches Ready. It sends the phone's
            // pending actions, either as one final end-session action or as the queued actions,
            // then starts polling for completion.
            if (this._bDirectSendAction)
            {
                this.phone.SendLastEndSessionAction();
            }
            else
            {
                this.phone.SendAction2Phone();
            }

            // The timer is created disabled and started afterwards because its callback reads
            // this._timer; a timer started by the constructor could fire before the field is
            // assigned.
            this._timer = new Timer(this.SyncEndTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            this._timer.Change(0, Timeout.Infinite);
            System.Diagnostics.Trace.WriteLine(string.Format("[sync2] TotalRequestCount={0}, RequestCount={1}", this.phone.TotalRequestCount, this.phone.RequestCount));
        }

        /// <summary>
        /// sync history set을 phone에 set한다
        /// </summary>
        private void SendSetSyncAction2Phone()
        {
            // Does nothing unless the device supports sync history. Otherwise it sends a new GUID
            // to the phone and saves the same value in SyncId.Sync, so that GetSyncIDResultHandler
            // can pair the two next time. The local file is written without waiting for the
            // phone's answer.
            if (!this._bSupportSyncHistory)
            {
                return;
            }

            string sSyncId = System.Guid.NewGuid().ToString();
            this._dataProvider.SetSyncID(
                                sSyncId,
                                tagDATATYPE.DATATYPE_PHONEBOOK_ALL,
                                new CalleVex.Common.Interfaces.DeviceDataService.ActionResultHandler(this.SetSyncIDActionHandler));

            SetSyncId(this.folderLocal, sSyncId);
        }

        // sync history set 후 callback 함수
        private void SetSyncIDActionHandler(bool bIsEnd)
        {
        }
        #endregion

        #region Technical Methods
        /// <summary>
        /// Runs on the sync thread for each conflict. Non-overlapping edits merge automatically and
        /// count as one outlook update. Deletions on both sides also merge. Anything else blocks
        /// this thread until the user picks a resolution.
        /// </summary>
        private void sc_ItemConflicting(object sender, ItemConflictingEventArgs e)
        {
            if (CanMerge(e.SourceChangeData, e.DestinationChangeData))
            {
                //// outlook update로 변경.
                this.outlook.UpdatedCount += 1;
                e.SetResolutionAction(ConflictResolutionAction.Merge);
                return;
            }

            if (e.SourceChange.ChangeKind == ChangeKind.Deleted &&
                e.DestinationChange.ChangeKind == ChangeKind.Deleted)
            {
                e.SetResolutionAction(ConflictResolutionAction.Merge);
                return;
            }

            this.SyncStatus = SyncStatus.SYNC_STATUS_CONFLICT;

            // Only contact transfer data can be shown; other change data leaves that side empty in
            // the conflict view.
            if (!(e.SourceChangeData is TransferContactMechanism))
            {
                this.SourcePhonebook = null;
            }
            else
            {
                //// sync2.0 2011.09.08 phone provider 에서 충돌상황시 발생함.
                this.SourcePhonebook = ((TransferContactMechanism)(e.SourceChangeData)).Contact;
            }

            if (!(e.DestinationChangeData is TransferContactMechanism))
            {
                this.TargetPhonebook = null;
            }
            else
            {
                //// sync2.0 2011.09.08 feature phone provider 에서 충돌상횡시 발생함.
                this.TargetPhonebook = ((TransferContactMechanism)(e.DestinationChangeData)).Contact;
            }

            // Same reset, post, wait handshake as the custom conflict handlers; the status goes
            // back to SYNCING once answered.
            conflictEvent.Reset();
            this.ui_btnApply.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,
                new NoArgDelegate(this.EnableConflictUI));

            conflictEvent.WaitOne();
            e.SetResolutionAction(this._resolutionAction);
            this.SyncStatus = SyncStatus.SYNC_STATUS_SYNCING;
        }

        /// <summary>
        /// 양쪽 데이타의 변경 필드가 서로 겹치지 않으면 merge 가능한 것으로 판단한다.
        /// 원본 데이타(TransferContactMechanism.OldContact)가 없으면 양쪽 값이 동일한 경우에만 merge 가능하다.
        /// </summary>
        /// <param name="src">source 데이타</param>
        /// <param name="tgt">destination 데이타</param>
        /// <returns>merge결과</returns>
        private bool CanMerge(object src, object tgt)
        {
            // Worked cases: without both old versions, the contacts must not differ at all. With
            // both old versions, a phone edit of the telephone and an outlook edit of the email
            // merge, while both sides editing the telephone do not. Change data that is not a
            // contact transfer never merges.
            TransferContactMechanism srcMech = src as TransferContactMechanism;
            TransferContactMechanism tgtMech = tgt as TransferContactMechanism;

            if (srcMech == null || tgtMech == null)
            {
                return false;
            }

            if (tgtMech.OldContact == null || srcMech.OldContact == null)
            {
                Dictionary<string, string> tempDiff = PhonebookItem.GetDataDiff(srcMech.Contact.GetDataDictionary(), tgtMech.Contact.GetDataDictionary());

                if (tempDiff.Count > 0)
                {
                    return false;
                }
            }
            else
            {
                Dictionary<string, string> srcDiff = PhonebookItem.GetDataDiff(srcMech.OldContact.GetDataDictionary(), srcMech.Contact.GetDataDictionary());
                Dictionary<string, string> tgtDiff = PhonebookItem.GetDataDiff(tgtMech.OldContact.GetDataDictionary(), tgtMech.Contact.GetDataDictionary());

                foreach (string sKey in srcDiff.Keys)
                {
                    // 양쪽에서 같은 필드가 변경되었으면 merge 불가.
                    if (tgtDiff.ContainsKey(sKey))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        // 충돌이 난 경우 DataGrid에 충돌난 정보를 표시해준다.
        private void EnableConflictUI()
        {
            // Runs on the UI thread. With "Apply to all" checked it releases the waiting sync
            // thread at once, keeping the previous answer. Otherwise it rebuilds the rows: first
            // name, last name, company, first email and first telephone, then one row for each key
            // that GetDataDiff reports, and shows the conflict page.
            if (this.ui_chkApplyAll.IsChecked.GetValueOrDefault(false))
            {
                this.conflictEvent.Set();
                return;
            }

            this._ConflictCollection.Clear();

            this._ConflictCollection.Add(
                new ConflictData(
                    (this.SourcePhonebook == null) ? string.Empty : this.SourcePhonebook.FirstName,
                    (this.TargetPhonebook == null) ? string.Empty : this.TargetPhonebook.FirstName));

            this._ConflictCollection.Add(
                new ConflictData(
                    (this.SourcePhonebook == null) ? string.Empty : this.SourcePhonebook.LastName,
                    (this.TargetPhonebook == null) ? string.Empty : this.TargetPhonebook.LastName));

            this._ConflictCollection.Add(
                new ConflictData(
                    (this.SourcePhonebook == null) ? string.Empty : this.SourcePhonebook.CompanyName,
                    (this.TargetPhonebook == null) ? string.Empty : this.TargetPhonebook.CompanyName));

            this._ConflictCollection.Add(
                new ConflictData(
                    (this.SourcePhonebook == null) ? string.Empty : this.SourcePhonebook.Email[0].Value,
                    (this.TargetPhonebook == null) ? string.Empty : this.TargetPhonebook.Email[0].Value));

            this._ConflictCollection.Add(
                new ConflictData(
                    (this.SourcePhonebook == null) ? string.Empty : this.SourcePhonebook.TelNum[0].TelNum,
                    (this.TargetPhonebook == null) ? string.Empty : this.TargetPhonebook.TelNum[0].TelNum));

            // A missing contact is treated as an empty dictionary, and the lookups below fall back
            // to empty strings.
            Dictionary<string, string> sourceValues = (this.SourcePhonebook == null) ? new Dictionary<string, string>() : this.SourcePhonebook.GetDataDictionary();
            Dictionary<string, string> targetValues = (this.TargetPhonebook == null) ? new Dictionary<string, string>() : this.TargetPhonebook.GetDataDictionary();
            Dictionary<string, string> diffDictionary = PhonebookItem.GetDataDiff(sourceValues, targetValues);

            // 충돌난 필드의 값을 표시해준다.
            foreach (KeyValuePair<string, string> difference in diffDictionary)
            {
                string sourceValue = sourceValues.ContainsKey(difference.Key) ? sourceValues[difference.Key] : string.Empty;
                string targetValue = targetValues.ContainsKey(difference.Key) ? targetValues[difference.Key] : string.Empty;

                this._ConflictCollection.Add(new ConflictData(sourceValue, targetValue));
            }

            this.ui_dpnPage2.Visibility = Visibility.Collapsed;
            this.ui_dpnPage3.Visibility = Visibility.Visible;

            // The conflict page needs the taller frame; Apply and Skip set the height again
            // afterwards.
            this.SubFrameInstance.Height = 380;
        }

        /// <summary>
        /// 동기화 시작.
        /// </summary>
        /// <param name="sender">컨트롤 객체</param>
        /// <param name="e">라우티드 이벤트 인자</param>
        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Moves to the progress page and starts the background Synchronize, then shows each
            // direction's counters as "applied / expected" before any progress arrives.
            this.ui_dpnPage1.Visibility = Visibility.Collapsed;
            this.ui_dpnPage2.Visibility = Visibility.Visible;

            this.SyncStatus = SyncStatus.SYNC_STATUS_SYNCING;

            System.Diagnostics.Trace.WriteLine("Sync in process");
            NoArgDelegate dVoid = new NoArgDelegate(this.Synchronize);
            dVoid.BeginInvoke(null, null);

            this.ui_mAddCount.Text = string.Format(
                                       "{0} / {1}",
                                       this.phone.AddedCount,
                                       this.TargetChangeCreate);

            this.ui_mUpdateCount.Text = string.Format(
                                        "{0} / {1}",
                                        this.phone.UpdatedCount,
                                        this.TargetChangeUpdate);

            this.ui_mDeleteCount.Text = string.Format(
                                       "{0} / {1}",
                                       this.phone.DeletedCount,
                                       this.TargetChangeDelete);

            this.ui_oAddCount.Text = string.Format(
                                       "{0} / {1}",
                                       this.outlook.AddedCount,
                                       this.SourceChangeCreate);

            this.ui_oUpdateCount.Text = string.Format(
                                        "{0} / {1}",
                                        this.outlook.UpdatedCount,
                                        this.SourceChangeUpdate);

            this.ui_oDeleteCount.Text = string.Format(
                                       "{0} / {1}",
                                       this.outlook.DeletedCount,
                                       this.SourceChangeDelete);

            // Count mode shows the extra panels and needs the taller frame.
            if (this.IsViewCountMode())
            {
                this.SubFrameInstance.Height = 380;
            }
            else
            {
                this.SubFrameInstance.Height = 240;
            }
        }

        // 동기화 완료 후 닫기.
        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Disabled first so that a second click cannot run teardown twice.
            this.ui_btnConfirm.IsEnabled = false;

            this.OKClose = true;
            this.SubFrameInstance_Closed(null, null);
        }

        // sync 과정 중단.
        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            // Cancels the phone's actions in every case. Once the phone-apply phase has begun,
            // only the flag is set and SyncEndTimerCallback closes the dialog after the phone's
            // requests drain; before that phase, both providers are cancelled and the popup closes
            // now.
            this.ui_btnNo.IsEnabled = false;
            this.ui_btnStop.IsEnabled = false;
            if (this.phone != null)
                this.phone.CancelAllAction();

            // sync2.0 2011.09.23 actionflag cancel 관련 무한 대기에 걸리는 문제 해결.
            if (this.bIsApplyPhone)
            {
                this.bCancelPhoneAction = true;
            }
            else
            {
                if (this.phone != null)
                {
                    this.phone.IsSyncCancel = true;
                    this.phone.CancelAllAction(); // sync2.0 2011.09.22 action flag 무한 대기 상태 방지.
                }

                if (this.outlook != null)
                {
                    this.outlook.IsSyncCancel = true;
                }

                this.OKClose = false;
                this.SubFrameInstance_Closed(null, null);
            }
        }

        private void ui_btnStop_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        // 사용자가 충돌사항 조회 결과.
        private void ui_btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Outlook is the destination provider, so choosing it maps to DestinationWins and any
            // other choice to SourceWins (the phone). The action is stored before Set, so the
            // woken thread reads the new value.
            this.ui_dpnPage3.Visibility = Visibility.Collapsed;
            this.ui_dpnPage2.Visibility = Visibility.Visible;

            if (this.ui_rdoOutlook.IsChecked == true)
            {
                this._resolutionAction = ConflictResolutionAction.DestinationWins;
            }
            else
            {
                this._resolutionAction = ConflictResolutionAction.SourceWins;
            }

            this.conflictEvent.Set();

            if (this.IsViewCountMode())
            {
                this.SubFrameInstance.Height = 380;
            }
            else
            {
                this.SubFrameInstance.Height = 240;
            }
        }

        /// <summary>
        /// Leaves this conflicting change unapplied and releases the waiting sync thread.
        /// </summary>
        private void ui_btnSkip_Click(object sender, RoutedEventArgs e)
        {
            this.ui_dpnPage3.Visibility = Visibility.Collapsed;
            this.ui_dpnPage2.Visibility = Visibility.Visible;

            this._resolutionAction = ConflictResolutionAction.SkipChange;

            this.conflictEvent.Set();

            if (this.IsViewCountMode())
            {
                this.SubFrameInstance.Height = 380;
            }
            else
            {
                this.SubFrameInstance.Height = 240;
            }
        }

        //// 팝업 취소             
        public bool CanClose()
        {
            // Called when the user tries to close. Yes cancels both providers, runs teardown and
            // returns true; No returns false and changes nothing.
            if (System.Windows.MessageBox.Show(Res.CMN_SYNC_CANCEL_INFO + "\n" + Res.CMN_SYNC_CANCEL_CONFIRM, Res.DSW_DeviceEasyStartPhoneBookOutlookSync, System.Windows.MessageBoxButton.YesNo)
                == System.Windows.MessageBoxResult.Yes)
            {
                if (this.phone != null)
                {
                    this.phone.IsSyncCancel = true;
                }

                if (this.outlook != null)
                {
                    this.outlook.IsSyncCancel = true;
                }

                this.OKClose = false;
                this.SubFrameInstance_Closed(null, null);

                return true;
            }

            return false;
        }

        //// 장비 비정상 분리.
        public void DeviceDisconnected()
        {
            // Flags both providers as cancelled before the warning, then closes without OK.
            if (this.phone != null)
            {
                this.phone.IsSyncCancel = true;
            }

            if (this.outlook != null)
            {
                this.outlook.IsSyncCancel = true;
            }

            WidgetEventAgent.MessageBoxPopup(
                              this,
                              TypedMessagePanel.MessageType.WARNING,
                              Res.CMN_DeviceDisconnected,
                              Res.CMN_Warning,
                              MessageBoxOption.OK);

            this.OKClose = false;
            this.SubFrameInstance_Closed(null, null);
        }

        private void ui_pgbSynchronizeProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows the bar as a whole percentage. Convert.ToUInt32 rounds half to even, so 62.5
            // of a maximum of 100 shows "62 %".
            this.ui_txtSynchronizeProgress.Text = Convert.ToUInt32(this.ui_pgbSynchronizeProgress.Value * 100 / this.ui_pgbSynchronizeProgress.Maximum).ToString() + " %";
        }

        private bool IsViewCountMode()
        {
            // True only when the registry value ViewOutlookCount under the application root is 1;
            // a missing value defaults to 0.
            string _key_root = RegistryManager.Root;

            int dwParam1 = (int)Registry.GetValue(_key_root, "ViewOutlookCount", 0);

            if (dwParam1 == 1)
            {
                return true;
            }

            return false;
        }

        private SettingInfo LoadSettingInfo()
        {
            // Deserializes the field selection from the settings file; a missing file, or a null
            // result, gives the default of name and telephone on and email off.
            SettingInfo ret = new SettingInfo();

            if (File.Exists(this._settingPath))
            {
                FileStream fs = File.OpenRead(this._settingPath);

                System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(SettingInfo), "CalleVex.Widget.SettingInfo");
                ret = (SettingInfo)xs.Deserialize(fs);
                fs.Close();
            }
            else
            {
                ret = null;
            }

            if (ret == null)
            {
                ret = new SettingInfo();
                ret.Name = true;
                ret.Tel = true;
                ret.Email = false;
            }

            return ret;
        }

        /// <summary>
        /// sync가 성공될때마다 sync time을 기록
        /// </summary>
        private void SaveLastSyncTime2Reg()
        {
            // Keeps up to five sync times in one registry string as UTC "u" timestamps joined by
            // ";". When the fifth slot holds a valid date, all slots shift left and the oldest
            // drops out; the current time then fills the first empty slot.
            string addInRootRegistryPath = this.GetAddInRegistryRoot();
            string[] sSyncHistories = new string[5];

            char[] separator = { ';' };
            string historyName = "OutlookSyncDate";

            object oReg = null;

            try
            {
                oReg = Microsoft.Win32.Registry.GetValue(addInRootRegistryPath, historyName, "");
                if (oReg != null)
                {
                    string strReg = oReg as string;
                    // With fewer than five stored entries, indexing past the array end throws and
                    // the empty catch stops the copy, keeping the entries already copied: three
                    // stored times stay in slots 0-2 and the new one lands in slot 3.
                    string[] strRegArray = strReg.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < 5; i++)
                    {
                        if (!string.IsNullOrEmpty(strRegArray[i]))
                        {
                            sSyncHistories[i] = strRegArray[i];
                        }
                    }
                }
            }
            catch
            {
            }

            DateTime TempDateTime = DateTime.MinValue;
            if (!string.IsNullOrEmpty(sSyncHistories[4]) &&
                 DateTime.TryParse(sSyncHistories[4], out TempDateTime))
            {
                for (int i = 0; i < 4; i++)
                {
                    sSyncHistories[i] = sSyncHistories[i + 1];
                }

                sSyncHistories[4] = string.Empty;
            }

            for (int i = 0; i < 5; i++)
            {
                if (string.IsNullOrEmpty(sSyncHistories[i]))
                {
                    sSyncHistories[i] = System.DateTime.Now.ToUniversalTime().ToString("u");
                    break;
                }
            }

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < 5; i++)
            {
                if (!string.IsNullOrEmpty(sSyncHistories[i]))
                {
                    strBuilder.Append(sSyncHistories[i]);
                    strBuilder.Append(";");
                }
            }

            Microsoft.Win32.Registry.SetValue(addInRootRegistryPath, historyName, strBuilder.ToString(), RegistryValueKind.String);
        }

      #region protected method

        protected string GetAddInRegistryRoot()
        {
            // Registry key under the application root where the sync history string is stored.
            return RegistryManager.Root + @"\OutlookAddIn";
        }

        #endregion

    }
}
