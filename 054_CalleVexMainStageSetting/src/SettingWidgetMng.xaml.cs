/*
 * Shows a widget settings page whose checkboxes say which widgets should be installed, and turns
 * those choices into install and uninstall requests. On first load the page builds a
 * WidgetSettingWindowVM from WidgetManager and WidgetDoc. Creating that view model starts a worker
 * thread that downloads the list of addable widgets. The worker then fills WidgetIconVMList on the
 * UI dispatcher with widgets from that list and with locally installed widgets missing from it.
 * The page binds a loading overlay to the view model's IsLoading and shows a checked-count text,
 * refreshed after clicks and once the list is filled. WriteToRegistry calls ApplySetting, which
 * starts downloads or confirmed uninstalls, and download progress events later update each item's
 * flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// SettingWidgetMng.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingWidgetMng : Page
    {
        /// <summary>
        /// Holds the most recently constructed page, because every constructor overwrites it;
        /// Instance builds a new page only while no page has been created yet.
        /// </summary>
        private static SettingWidgetMng _instance;


        #region Constructor

        public SettingWidgetMng()
        {
            InitializeComponent();
            _instance = this;

            // Initialization waits for Loaded so that WidgetManager and WidgetDoc can be assigned
            // after construction and before the view model is built.
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Loaded can fire again each time the page re-enters the visual tree; the flag keeps
            // one view model and one event subscription per page.
            if (!_initialized)
            {
                // The view model constructor assigns WidgetManager, whose setter calls Initialize
                // and starts the background list load, so items arrive asynchronously after this
                // line.
                ViewModel = new WidgetSettingWindowVM(WidgetManager, WidgetDoc);
                // The view model raises this after the worker's UI-thread pass has added the
                // items, so the count text can be refreshed to the loaded list.
                ViewModel.UpdateDisplayTextEvent += new WidgetSettingWindowVM.DeleUpdateDisplayText(ViewModel_UpdateDisplayTextEvent);

                ui_itcWidgetSettingWrap.ItemsSource = ViewModel.WidgetIconVMList;

                DataContext = ViewModel;

                // The binding resolves against the DataContext set on the line above, so it must
                // come after it; changes then reach OnIsLoadingChanged, which shows or hides the
                // overlay.
                SetBinding(IsLoadingProperty, "IsLoading");

                // Shows the count of the list as it stands now; it is recomputed when
                // UpdateDisplayTextEvent fires after loading.
                DisplayText();

                _initialized = true;
            }
        }

        void ViewModel_UpdateDisplayTextEvent()
        {
            DisplayText();
        }

        #endregion

        #region DepedencyProperty
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading",
                typeof(bool),
                typeof(SettingWidgetMng),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsLoadingChanged)));

        /// <summary>
        /// Both branches recount the checked items. True makes ui_grdLoading visible. False uses
        /// Hidden, so the overlay keeps its layout space. Values that are not bool and senders of
        /// another type are ignored.
        /// </summary>
        private static void OnIsLoadingChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            SettingWidgetMng obj = depObj as SettingWidgetMng;

            if (obj != null && e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                {
                    obj.DisplayText();
                    obj.ui_grdLoading.Visibility = Visibility.Visible;
                }
                else
                {
                    obj.DisplayText();
                    obj.ui_grdLoading.Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Backing value for IsModified; the Apply button is enabled only through the property
        /// setter.
        /// </summary>
        public bool _isModified = false;
        /// <summary>
        /// Setting true walks up the visual tree to the enclosing SettingMainWindow and enables its
        /// Apply button. Setting false only clears the flag and leaves the button as it is.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (value == true)
                {
                    SettingMainWindow window = VisualTreeSearch.FindByParentType(this, typeof(SettingMainWindow)) as SettingMainWindow;
                    if (window != null)
                        window.ui_btnApply.IsEnabled = true;
                }

                _isModified = value;
            }
        }

        bool _initialized = false;
        public WidgetSettingWindowVM ViewModel { get; set; }

        IWidgetManager _widgetManager;
        public IWidgetManager WidgetManager
        {
            get { return _widgetManager; }
            set { _widgetManager = value; }
        }

        WidgetDockVM _widgetDoc;
        public WidgetDockVM WidgetDoc
        {
            get { return _widgetDoc; }
            set { _widgetDoc = value; }
        }


        /// <summary>
        /// Lazily creates a page when none exists. Since the constructor also assigns _instance,
        /// the getter returns whichever page was constructed last.
        /// </summary>
        public static SettingWidgetMng Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingWidgetMng();
                }

                return _instance;
            }
            set { _instance = value; }
        }

        #endregion

        #region PublicMethod
        public void ReadFromRegistry()
        {
        }

        /// <summary>
        /// ViewModel exists only after the page's first Loaded, so calling this earlier applies
        /// nothing.
        /// </summary>
        public void WriteToRegistry()
        {
            if (ViewModel != null)
                ViewModel.ApplySetting();
        }

        public void ResetUI()
        {

        }

        private void ChkAllItem_Click(object sender, RoutedEventArgs e)
        {
            // AllCheck changes only items still available for download, so checking all can leave
            // queued items unchecked and the count below the list length.
            bool isCheck = (bool)cbAllSelect.IsChecked;
            ViewModel.AllCheck(isCheck);
            DisplayText();

            IsModified = true;
        }

        private void ChkSettingIcon_Click(object sender, RoutedEventArgs e)
        {
            // No item is inspected here: any icon toggle marks the page modified and recounts
            // every item through CheckedCount.
            IsModified = true;
            DisplayText();
        }

        public void DisplayText()
        {
            // Res.SET_Widget_Count is a format string whose {0} receives the number of items with
            // SetInstall true. It dereferences ViewModel, so it relies on OnLoaded having created
            // it.
            txtSelectedCount.Text = string.Format(Res.SET_Widget_Count, ViewModel.CheckedCount);
        }

        #endregion

        /// <summary>
        /// Each icon button gets its tooltip when it loads. The text comes from the item's
        /// WidgetDescription, the subject is left empty, and the tip is placed to the right.
        /// Buttons whose DataContext is not a WidgetSettingIconVM get none.
        /// </summary>
        private void ui_Tooltip_Loaded(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                WidgetSettingIconVM vm = btn.DataContext as WidgetSettingIconVM;
                if (vm != null)
                {
                    TipGuide tip = new TipGuide(btn, Application.Current.MainWindow);
                    tip.Subject = "";
                    tip.Description = vm.WidgetDescription;
                    tip.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                    btn.SetValue(TipGuideManager.TipGuideProperty, tip);
                }
            }
        }
    }

    /// <summary>
    /// Holds one WidgetSettingIconVM per listed widget, and compares each item's checked state with
    /// its installed state to decide what to install or remove.
    /// </summary>
    public class WidgetSettingWindowVM : ViewModelBase
    {

        #region PublicProperty
        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; OnPropertyChanged("IsLoading"); }
        }

        public WidgetDockVM MainWidgetDockVM
        {
            get { return _mainWidgetDockVM; }
        }

        public IWidgetManager WidgetManager
        {
            get { return _widgetManager; }
            set
            {
                // Only the first assignment while the field is still null is kept and runs
                // Initialize; later assignments are ignored, so the manager cannot be swapped.
                if (_widgetManager == null)
                {
                    _widgetManager = value;
                    Initialize();
                }
            }
        }

        public CustomProgressBarViewModel InstallProgressBarVM
        {
            get { return _installProgressBarVM; }
        }

        public int CheckedCount
        {
            get
            {
                // Recomputed by a full scan on every read; for example, five items with three set
                // to install give 3.
                int count = 0;
                foreach (WidgetSettingIconVM viewmodel in WidgetIconVMList)
                {
                    if (viewmodel.SetInstall == true)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public ObservableCollection<WidgetSettingIconVM> WidgetIconVMList
        {
            get
            {
                // Created on first access, so the page's ItemsSource and the worker thread share
                // this same collection instance.
                if (_widgetSettingIconVMList == null)
                {
                    _widgetSettingIconVMList = new ObservableCollection<WidgetSettingIconVM>();
                    _widgetSettingIconVMList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnWidgetSettingIconVMListChanged);
                }

                return _widgetSettingIconVMList;
            }
        }

        #endregion

        #region PublicMethdos
        void OnWidgetSettingIconVMListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
            }
        }

        /// <summary>
        /// Load된 가젯중 서버에 있는 가젯을 체크하여 UI에 설치, 미설치 상태를 유흐한다.
        /// </summary>
        void WidgetListUpdateThread()
        {
            // Runs on the worker thread; IsLoading is true only around the blocking download, so
            // the overlay covers the download but not the list building.
            IsLoading = true;
            // May return null, in which case only locally installed widgets are listed in the
            // second pass.
            AddableWidgetInfo[] addableWidgetInfos = WidgetManager.DownloadWidgetInfos();
            IsLoading = false;

            // Items are added on the application dispatcher, so the bound ObservableCollection
            // changes on the UI thread; Invoke blocks the worker until this whole delegate has
            // run.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
            {
                if (addableWidgetInfos != null)
                {
                    for (int i = 0; i < addableWidgetInfos.Length; i++)
                    {
                        WidgetSettingIconVM widgetSettingIconViewModel;
                        // The installed flag comes from RegistryManager.IsExistWidgetNamespace for
                        // this namespace, and the server info is kept on the item for later
                        // installs.
                        widgetSettingIconViewModel = new WidgetSettingIconVM(
                                addableWidgetInfos[i].WidgetNamespace,
                                addableWidgetInfos[i].WidgetName,
                                addableWidgetInfos[i].WidgetIconUrl,
                                RegistryManager.IsExistWidgetNamespace(addableWidgetInfos[i].WidgetNamespace),
                                addableWidgetInfos[i].WidgetDescription,
                                addableWidgetInfos[i],
                                WidgetManager);
                        // If this widget already sits in the manager's install queue, the item is
                        // locked against another download and subscribes to that queue entry, so
                        // Ready, Failed or Finish later unlock and update it.
                        for (int j = 0; j < WidgetManager.InstallWidgetQueue.Count; j++)
                        {
                            if (WidgetManager.InstallWidgetQueue[j].WidgetNamespace == addableWidgetInfos[i].WidgetNamespace)
                            {
                                widgetSettingIconViewModel.IsDownloadAvailable = false;
                                WidgetManager.InstallWidgetQueue[j].WidgetDownloadProgress += new WidgetDownloadProgressEventHandler(OnWidgetDownloadProgress);
                            }
                        }

                        WidgetIconVMList.Add(widgetSettingIconViewModel);
                    }
                }

                // Second pass: namespaces recorded as installed but absent from the server list
                // are listed using data read from a created widget instance.
                string[] installedWidgetNamespaces = RegistryManager.InstalledWidgetNamespaces;

                foreach (string widgetNamespace in installedWidgetNamespaces)
                {
                    // 다운로드 받을 수 있는 목록이 존재하면 패스
                    if (addableWidgetInfos != null)
                    {
                        bool isMatched = false;
                        // Linear match by namespace; for example, installed ["A","C"] against
                        // server ["A","B"] lets only "C" through to this pass.
                        for (int i = 0; i < addableWidgetInfos.Length; i++)
                        {
                            if (widgetNamespace == addableWidgetInfos[i].WidgetNamespace)
                            {
                                isMatched = true;
                                break;
                            }
                        }
                        // 다운로드 받을 수 있는 목록과 일치할경우 목록을 추가 하지 않음.
                        if (isMatched == true)
                            continue;
                    }
                    // 다운로드 받을 수 있는 목록이 없으면서 이미 설치(존재) 한 가젯
                    WidgetBase widget = WidgetHelper.CreateWidgetInstance(widgetNamespace);
                    // Assumed still installed until creating the instance or reading its
                    // properties fails.
                    bool isAreadyInstalled = true;

                    if (widget != null)
                    {
                        try
                        {
                            // An AddableWidgetInfo built from the instance gives the item a
                            // WidgetInfo carrying its namespace, as server items have.
                            AddableWidgetInfo addableWidgetInfo = new AddableWidgetInfo();
                            addableWidgetInfo.WidgetNamespace = widgetNamespace;
                            addableWidgetInfo.WidgetIconUrl = widget.WidgetIconUri;
                            addableWidgetInfo.WidgetDescription = widget.Description;
                            addableWidgetInfo.WidgetName = widget.Title;

                            WidgetSettingIconVM widgetSettingIconVM = new WidgetSettingIconVM(
                                    widgetNamespace,
                                    widget.Title,
                                    widget.WidgetIconUri,
                                    RegistryManager.IsExistWidgetNamespace(widgetNamespace),
                                    widget.Description,
                                    addableWidgetInfo,
                                    WidgetManager);
                            WidgetIconVMList.Add(widgetSettingIconVM);
                        }
                        catch (Exception)
                        {
                            // A failure while reading the instance or building the item drops it
                            // from the list and marks the registry entry for removal.
                            isAreadyInstalled = false;
                        }
                    }
                    else
                    {
                        // 설치되었던 가젯의 네임스페이스가 존재하지 않는경우
                        isAreadyInstalled = false;
                    }

                    // Installed-namespace entries whose widget cannot be created or described are
                    // removed, so later loads do not try them again.
                    if (!isAreadyInstalled)
                        RegistryManager.RemoveInstalledWidgetNamespace(widgetNamespace);
                }

                // Inside this delegate the current dispatcher is the UI one, so ThreadEnded is
                // queued behind the current work and raises UpdateDisplayTextEvent once every item
                // has been added.
                Dispatcher.CurrentDispatcher.BeginInvoke(new DeleThreadEnded(ThreadEnded), new object[] { });
            }));
        }

        public void ThreadEnded()
        {
            // Raised only when a handler is subscribed; the page subscribes in OnLoaded.
            if (UpdateDisplayTextEvent != null)
            {
                UpdateDisplayTextEvent();
            }
        }

        public delegate void DeleThreadEnded();

        public delegate void DeleUpdateDisplayText();
        public event DeleUpdateDisplayText UpdateDisplayTextEvent;
        #endregion

        #region Load
        /// <summary>
        /// Output flags of WinINet's InternetGetConnectedState, passed by reference from
        /// IsNetworkAvailable.
        /// </summary>
        [Flags]
        enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
        [DllImport("WININET", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        public void Initialize()
        {
            // Runs once per view model: it creates the install progress bar model and starts a
            // plain, foreground thread running WidgetListUpdateThread, which loads the list.
            if (_bInitiallized == false)
            {
                _installProgressBarVM = new CustomProgressBarViewModel(this, "InstallProgressBarVM");
                Thread WidevineComponentThread = new Thread(new ThreadStart(WidgetListUpdateThread));
                WidevineComponentThread.Start();
            }

            _bInitiallized = true;
        }
        #endregion

        #region PublicMethod

        public void AllCheck(bool check)
        {
            foreach (WidgetSettingIconVM widgetSettingIconVM in WidgetIconVMList)
            {
                // Items whose download is queued or in progress keep their current SetInstall.
                if (widgetSettingIconVM.IsDownloadAvailable == true)
                {
                    widgetSettingIconVM.SetInstall = check;
                }
            }
        }
        #endregion

        #region Private Field

        bool _bInitiallized = false;

        ObservableCollection<WidgetSettingIconVM> _widgetSettingIconVMList;
        IWidgetManager _widgetManager = null;
        WidgetDockVM _mainWidgetDockVM = null;
        bool _isLoading = false;
        CustomProgressBarViewModel _installProgressBarVM;
        #endregion

        #region Constructor
        public WidgetSettingWindowVM(IWidgetManager widgetManager, WidgetDockVM widgetDockVM)
        {
            // Assigned through the property so Initialize runs and loading starts during
            // construction; the dock view model is stored afterwards.
            WidgetManager = widgetManager;
            _mainWidgetDockVM = widgetDockVM;
        }

        #endregion

        public bool UninstallWidget(string widgetNamespace)
        {
            // Asks a Yes/No question naming the widget. It returns false on No, when there is no
            // dock view model, or when the dock refuses removal. Otherwise it clears the registry
            // entry, runs the widget's uninstall hook, records the uninstall, drops its dock icon,
            // marks the item not installed, and returns true.
            string msg = string.Format(Res.WGD_MSG_Uninstall, WidgetNameConverter.WidgetNameFromNamespace(widgetNamespace));
            if (WidgetEventAgent.MessageBoxPopup(this, msg, MessageBoxOption.YesNo) == System.Windows.MessageBoxResult.Yes)
            {
                if (MainWidgetDockVM != null)
                {
                    if (MainWidgetDockVM.IsExistWidget(widgetNamespace)) // 아이콘이 존재하면.
                    {
                        if (MainWidgetDockVM.RemoveWidget(widgetNamespace) == false)
                        {
                            return false;
                        }
                    }

                    RegistryManager.RemoveWidgetNamespace(widgetNamespace);

                    // 삭제후 별다른 처리가 필요하면 처리함.
                    WidgetBase widgetBase = WidgetHelper.CreateWidgetInstance(widgetNamespace);
                    if (widgetBase != null)
                    {
                        widgetBase.OnUninstalled();
                        RegistryManager.AddUnInstallWidgetNamespace(widgetNamespace);
                        // The loop remembers the last match, and a single icon is removed at the
                        // index IndexOf gives for it.
                        int removalRequestItemNo = -1;
                        for (int i = 0; i < WidgetDock.listIcon.Count; i++)
                        {
                            if (widgetNamespace.Equals(WidgetDock.listIcon[i].WidgetNamespace))
                            {
                                removalRequestItemNo = WidgetDock.listIcon.IndexOf(WidgetDock.listIcon[i]);
                            }

                        }
                        if (removalRequestItemNo != -1)
                        {
                            WidgetDock.listIcon.RemoveAt(removalRequestItemNo);
                        }
                    }
                    // Only IsAreadyInstalled is cleared; SetInstall is already false, so the next
                    // ApplySetting sees no difference for this item.
                    WidgetSettingIconVM viewModel = GetWidgetSettingIconVM(widgetNamespace);
                    if (viewModel != null)
                    {
                        viewModel.IsAreadyInstalled = false;
                    }
                    return true;
                }
            }

            return false;
        }

        public void ApplySetting()
        {
            // An item is acted on only when its checkbox differs from its installed state. For
            // example, SetInstall true and IsAreadyInstalled false starts a download and locks the
            // item until progress reports. An unchecked installed item is uninstalled.
            foreach (WidgetSettingIconVM widgetSettingIconViewModel in WidgetIconVMList)
            {
                if (widgetSettingIconViewModel.SetInstall != widgetSettingIconViewModel.IsAreadyInstalled)
                {
                    if (widgetSettingIconViewModel.SetInstall == true)
                    {
                        if (InstallWidget(widgetSettingIconViewModel.WidgetInfo))
                        {
                            widgetSettingIconViewModel.IsDownloadAvailable = false;
                        }
                    }
                    else
                    {
                        if (!UninstallWidget(widgetSettingIconViewModel.WidgetNamespace))
                        {
                            // A declined or failed uninstall re-checks the box, so it matches the
                            // widget that stays installed.
                            widgetSettingIconViewModel.SetInstall = true;
                        }
                    }
                }
            }
        }

        public bool InstallWidget(AddableWidgetInfo widgetInfo)
        {
            // An item whose info equals AddableWidgetInfo.EmptyInfo is not downloaded, and
            // ApplySetting then leaves it unlocked.
            if (widgetInfo.Equals(AddableWidgetInfo.EmptyInfo))
            {
                return false;
            }

            // Any handler from an earlier install is removed first, so each progress event is
            // delivered once.
            widgetInfo.WidgetDownloadProgress -= OnWidgetDownloadProgress;
            widgetInfo.WidgetDownloadProgress += OnWidgetDownloadProgress;
            // True means the download was requested, not that it finished; the result arrives
            // through OnWidgetDownloadProgress.
            WidgetManager.DownloadWidget(widgetInfo);

            return true;
        }

        public WidgetSettingIconVM GetWidgetSettingIconVM(string widgetNamespace)
        {
            // Returns the first item with the same namespace, or null when none matches.
            foreach (WidgetSettingIconVM widgetSettingIconVM in WidgetIconVMList)
            {
                if (widgetSettingIconVM.WidgetNamespace == widgetNamespace)
                {
                    return widgetSettingIconVM;
                }
            }

            return null;
        }

        void OnWidgetDownloadProgress(object sender, WidgetDownloadProgressEventArgs args)
        {
            WidgetSettingIconVM widgetSettingIconVM = GetWidgetSettingIconVM(args.WidgetInfo.WidgetNamespace);

            if (widgetSettingIconVM != null)
            {
                // Start changes nothing. Failed or Ready unlock the item and clear both its
                // checked and installed flags. Finish unlocks it and sets both flags, so the next
                // ApplySetting leaves it alone.
                switch (args.Status)
                {
                    case WidgetDownloadStatus.Start:
                        {
                            break;
                        }
                    case WidgetDownloadStatus.Failed:
                    case WidgetDownloadStatus.Ready:
                        {
                            widgetSettingIconVM.IsDownloadAvailable = true;
                            widgetSettingIconVM.SetInstall = false;
                            widgetSettingIconVM.IsAreadyInstalled = false;
                            break;
                        }

                    case WidgetDownloadStatus.Finish:
                        {
                            widgetSettingIconVM.IsDownloadAvailable = true;
                            widgetSettingIconVM.SetInstall = true;
                            widgetSettingIconVM.IsAreadyInstalled = true;
                            break;
                        }
                }
            }
        }

        bool IsNetworkAvailable()
        {
            // Only the boolean result is used; the connection flags written into connDesc are
            // ignored.
            InternetConnectionState connDesc = 0;
            return InternetGetConnectedState(ref connDesc, 0);
        }
    }
}
