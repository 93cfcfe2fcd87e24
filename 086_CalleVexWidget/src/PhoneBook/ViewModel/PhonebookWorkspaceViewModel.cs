/*
 * Drives one phonebook tab of the widget, bound either to a connected device or to a local file,
 * and sits between the bound view and an IService that loads and saves PhoneBookData.
 * RefreshContent builds a PhonebookListViewModel around the service's profile and data, and the
 * bound properties and lazily built RelayCommands then read and edit that list model's Repository.
 * Saving goes one of three ways: back to the current service, into a new SPB, CSV or VCF file
 * service picked in a save window, or through request events raised toward the other tab held in
 * _theOther. MergeDatas folds a source PhoneBookData into a destination one, remapping contact and
 * group record IDs as it goes. The static _SelectAllGroupOption set while CheckSaveTargetData asks
 * what to send is read later by AnnexPhonebookData, so a merge follows the most recent choice made
 * there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Util.CSVUtil;
using CalleVex.Common.Util.VCardUtil;

using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Controls.CSVPopup;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.Popups;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    public class PhonebookWorkSpaceViewModel : PimsWorkspaceViewModel
    {
        /// <summary>
        /// Backing list model. It stays null until RefreshContent first creates it, and it is set
        /// back to null by OnCloseCurrentSerivce, so many members check it for null before use.
        /// </summary>
        private PhonebookListViewModel _listViewModel;
        /// <summary>
        /// Index into _theOther.Services of the device picked in SaveToPhone. CheckSaveTargetData
        /// reads it to name that device, but only while _isLoadandSave is set.
        /// </summary>
        private int _selectedItemIndex;

        /// <summary>
        /// While true, CheckSaveTargetData replaces the display name it is given with the name of
        /// the device at _selectedItemIndex. SaveToPhone raises this flag only around its single
        /// call to that method.
        /// </summary>
        public bool _isLoadandSave = false;

        public readonly string _defaultGroupName = Res.PHB_DefaultGroupName;
        /// <summary>
        /// Start folder for the save window. SaveAsEzStart fills it and the parameterless
        /// SaveAsFileDialog clears it; when it is empty, SaveFileDialogPopup falls back to the
        /// widget data folder.
        /// </summary>
        private string _outFolderPath = "";
        /// <summary>
        /// Path under the user's Templates special folder with PimsEnvironment._addedPath appended,
        /// worked out once for each instance.
        /// </summary>
        public readonly string _tempDeviceImagePath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath;

        public int PCSYNC_LOCK_PHONEBOOK = 32;

        /// <summary>
        /// Whether a save writes straight back to the current service. When it is false on a file
        /// tab, ApplyChange and OpenFileDialog open the Save As window instead. RefreshContent
        /// forces it to true on the device tab and copies it from the service on a file tab.
        /// </summary>
        private bool _saveButtonActive = true;

        /// <summary>
        /// Static, so one value is shared by every instance. CheckSaveTargetData sets it to say
        /// whether all groups go with the data, including groups that have no members.
        /// AnnexPhonebookData reads it later when merging groups.
        /// </summary>
        private static bool _SelectAllGroupOption = false;

        /// <summary>
        /// Default group found or created by RefreshContent for business mode or for a non-local
        /// sync account. SaveAsFileDialog strips match entries that point to it, and
        /// AnnexPhonebookItem links contacts that sit only in the default group to it.
        /// </summary>
        private PhoneBookGroupItem _defaultGroupForBusinessMode;

        #region Settings Properties

        /// <summary>
        /// Layout the view starts with. ChangeViewType and SaveFileDialogPopup change it later.
        /// </summary>
        private WidgetListViewStyle _vmViewType = WidgetListViewStyle.List;

        private bool _wmenableAddition = true;
        private bool _wmEnableSaveToPC = true;

        #endregion

        #region Etc members

        /// <summary>
        /// vCard reader for the single-file and multi-file open paths, and the writer used by
        /// DoExportvCard.
        /// </summary>
        private VCardUtil vcardUtil = new VCardUtil();
        /// <summary>
        /// CSV writer used by DoExport.
        /// </summary>
        private CSVUtil csvUtil = new CSVUtil();
        private string exportPath = string.Empty;
        private bool _allBlockAddnDelete = false;
        private bool _isD2dTransfer = false;
        /// <summary>
        /// Import type checked by OpenCSVWizard. One particular value makes it skip the mapping
        /// dialog and run an export instead.
        /// </summary>
        private ImportType _importType;
        #endregion

        #region IService Properties

        public override IService CurrentService
        {
            get { return _currentService; }
            set
            {
                // A phonebook device service with FDN enabled is refused. The user is told to
                // reconnect and the previous service stays in place. The CurrentService change
                // notification is queued at ContextIdle, so it fires after the current UI event
                // has finished. A bound selector then re-reads the property and shows the
                // unchanged service instead of the rejected one.
                if (value != null && value is PhonebookDeviceService && (value as PhonebookDeviceService).IsFDNEnabled)
                {
                    WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_FdnEnabled_PleaseReconnect);
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (System.Action)(() =>
                    {
                        OnPropertyChanged("CurrentService");
                    }));
                    return;
                }

                // Once the base class has taken the service, SyncAccountVisibility is raised
                // again, because it depends on CurrentService being non-null.
                base.CurrentService = value;
                OnPropertyChanged("SyncAccountVisibility");
            }
        }
        #endregion

        #region Presentation Properties
        public PhonebookListViewModel ContentViewModel
        {
            get { return _listViewModel; }
            set
            {
                _listViewModel = value;
                OnPropertyChanged("ContentViewModel");
            }
        }

        public string TabName
        {
            get
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// The dirty flag lives on the list model. With no list model it reads false, and the
        /// setter still raises the notification so bindings refresh.
        /// </summary>
        public override bool IsDataChanged
        {
            get
            {
                if (ContentViewModel == null) return false;
                return ContentViewModel.IsDataChanged;
            }
            set
            {
                if (ContentViewModel != null)
                {
                    ContentViewModel.IsDataChanged = value;
                }

                OnPropertyChanged("IsDataChanged");
            }
        }

        public bool SaveButtonActive
        {
            get { return _saveButtonActive; }
            set
            {
                _saveButtonActive = value;
                OnPropertyChanged("SaveButtonActive");
            }
        }

        /// <summary>
        /// Mirrors the service's AllBlockAddnDelete flag. RefreshContent copies it over for file
        /// tabs.
        /// </summary>
        public bool AllBlockAddnDelete
        {
            get { return _allBlockAddnDelete; }
            set
            {
                _allBlockAddnDelete = value;
                OnPropertyChanged("AllBlockAddnDelete");
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The list model raises this when its own dirty flag changes. Because the IsDataChanged
        /// getter reads through to the list model, raising the notification here is all that is
        /// needed to keep bindings on this tab current.
        /// </summary>
        private void ContentViewModel_ChangeIsDataChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsDataChanged");
        }

        /// <summary>
        /// Both button-state properties work out their values from the list model, so a change
        /// there only needs their notifications raised again.
        /// </summary>
        private void ContentViewModel_ChangeAddItemButtonState(object sender, EventArgs e)
        {
            OnPropertyChanged("WMEnableSaveToPc");
            OnPropertyChanged("WMEnableAddition");
        }

        #endregion

        /// <summary>
        /// Layout the view binds to. ChangeViewType keeps it in step with the list model and with
        /// the service.
        /// </summary>
        public WidgetListViewStyle VMViewType
        {
            get
            {
                return _vmViewType;
            }
            set
            {
                _vmViewType = value;
                OnPropertyChanged("VMViewType");
            }
        }

        public Visibility SyncAccountVisibility
        {
            get
            {
                // Visible only when a service is set and the loaded repository lists at least one
                // sync account.
                if (CurrentService != null && ContentViewModel != null && ContentViewModel.Repository != null && ContentViewModel.Repository.syncAccountList.Count > 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public SyncAccountInfos SyncAccounts
        {
            get
            {
                if (ContentViewModel == null || ContentViewModel.Repository == null)
                {
                    return null;
                }

                // An empty account list also clears CurrentSyncAccount, so a stale selection
                // cannot outlive the accounts it came from.
                if (ContentViewModel.Repository.syncAccountList.Count <= 0)
                {
                    CurrentSyncAccount = null;
                    return null;
                }

                int tmpCnt;
                string tmpAccount;
                // Display names are rebuilt as a side effect every time this getter is read. For a
                // name containing ';', the part before it becomes the label, and the built-in
                // prefix compared below is shown as the localized mobile label instead. The count
                // of list rows carrying the full name is then appended. For example, Name "acct;x"
                // with three rows whose SyncAccountName is "acct;x" shows "acct (3)". Names
                // without ';' keep whatever DisplayName they already had.
                foreach (SyncAccountInfo saItem in ContentViewModel.Repository.syncAccountList)
                {
                    tmpCnt = saItem.Name.IndexOf(";");
                    if (tmpCnt != -1)
                    {
                        tmpAccount = saItem.Name.Substring(0, tmpCnt);
                        if (tmpAccount == "vnd.sec.contact.phone")
                        {
                            tmpAccount = Res.PHB_PEP_Mobile;
                        }
                        saItem.DisplayName = tmpAccount + " (" + GetAccountCount(saItem.Name) + ")";
                    }
                }
                
                return ContentViewModel.Repository.syncAccountList;
            }
        }

        public bool IsSupportOutlookSync
        {
            get
            {
                // With no list model or no profile, Outlook sync is reported as supported.
                if (ContentViewModel == null || ContentViewModel.Profile == null)
                    return true;

                return ContentViewModel.Profile.IsSupportOutlookSync;
            }
        }

        public SyncAccountInfo CurrentSyncAccount
        {
            get
            {
                if (ContentViewModel != null)
                {
                    return ContentViewModel.CurrentSyncAccount;
                }

                return null;
            }
            set
            {
                // Writes straight to the list model without a null check. It then raises the three
                // properties whose values depend on the chosen account.
                ContentViewModel.CurrentSyncAccount = value;
                
                OnPropertyChanged("CurrentSyncAccount");
                OnPropertyChanged("IsSupportOutlookSync");
                OnPropertyChanged("SupportGroup");
            }
        }


        public bool WMEnableAddition
        {
            get
            {
                // Addition is disabled while the service is Working. Otherwise the list model
                // decides, and the answer defaults to true when there is no list model. Assigning
                // only raises the notification, so bindings re-read this computed value.
                if (State != ServiceState.Working)
                {
                    if (ContentViewModel == null)
                        return true;

                    return ContentViewModel.EnableAddition;
                }

                return false;
            }

            set
            {
                _wmenableAddition = value;
                OnPropertyChanged("WMEnableAddition");
            }
        }

        public bool WMEnableSaveToPc
        {
            get
            {
                if (ContentViewModel == null)
                {
                    return false;
                }
                // True only when the loaded repository holds at least one contact; with no list
                // model it is false. As with WMEnableAddition, assigning just triggers a re-read.
                if (ContentViewModel.Repository != null && ContentViewModel.Repository.dataList != null && ContentViewModel.Repository.dataList.Count > 0)
                {
                    return true;
                }

                return false;
            }

            set
            {
                _wmEnableSaveToPC = value;
                OnPropertyChanged("WMEnableSaveToPc");
            }
        }

        public bool SupportGroup
        {
            get
            {
                // Same default as IsSupportOutlookSync: when there is no profile, groups are
                // treated as supported.
                if (ContentViewModel == null || ContentViewModel.Profile == null)
                    return true;

                return ContentViewModel.Profile.IsGroupSupported;
            }
        }

        public Visibility HelpToolVisibility
        {
            get
            {
                // Follows the help-tool switch in PhonebookRegistry.
                if (!PhonebookRegistry.IsHelpToolEnabled)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Owner view for the duplicate prompt in MergeDatas, used when IsD2dTransfer is set.
        /// </summary>
        public object D2DUI { get; set; }

        public bool IsD2dTransfer
        {
            get { return _isD2dTransfer; }
            set { _isD2dTransfer = value; }
        }

        #region Commands

        #region OutlookSyncCommand
        /// <summary>
        /// Each command is created the first time it is read and then cached, so bindings keep one
        /// instance. Every command in this region except the two help tools can always execute.
        /// </summary>
        private RelayCommand _outlookSyncCommand;
        public ICommand OutlookSyncCommand
        {
            get
            {
                if (_outlookSyncCommand == null)
                {
                    _outlookSyncCommand = new RelayCommand(
                        param => OutlookSyncDialog(),
                        param => true);
                }

                return _outlookSyncCommand;
            }
        }
        #endregion
        #region LoadFileCommand
        private RelayCommand _loadFileCommand;
        public ICommand LoadFileCommand
        {
            get
            {
                if (_loadFileCommand == null)
                {
                    _loadFileCommand = new RelayCommand(
                        param => OpenFileDialog(),
                        param => true);
                }

                return _loadFileCommand;
            }
        }
        #endregion

        #region SaveAsFileCommand

        private RelayCommand _saveAsFileCommand;
        public ICommand SaveAsFileCommand
        {
            get
            {
                if (_saveAsFileCommand == null)
                {
                    _saveAsFileCommand = new RelayCommand(
                        param => SaveAsFileDialog(),
                        param => true);
                }

                return _saveAsFileCommand;
            }
        }
        #endregion

        #region SaveFileCommand

        private RelayCommand _saveFileCommand;
        public ICommand SaveFileCommand
        {
            get
            {
                if (_saveFileCommand == null)
                {
                    _saveFileCommand = new RelayCommand(
                        param => SaveFile(),
                        param => true);
                }

                return _saveFileCommand;
            }
        }
        #endregion

        #region AddNewMemberCommand
        private RelayCommand _addNewMemberCommand;
        public ICommand AddNewMemberCommand
        {
            get
            {
                if (_addNewMemberCommand == null)
                {
                    _addNewMemberCommand = new RelayCommand
                        (
                            param => PopupAddItemWindow(),
                            param => true
                        );
                }

                return _addNewMemberCommand;
            }
        }
        #endregion

        #region UpdateMemberCommand
        private RelayCommand _updateMemberCommand;
        public ICommand UpdateMemberCommand
        {
            get
            {
                if (_updateMemberCommand == null)
                {
                    _updateMemberCommand = new RelayCommand
                        (
                            param => PopupUpdateItemWindow(),
                            param => true
                        );
                }

                return _updateMemberCommand;
            }
        }
        #endregion

        #region DeleteMembersCommand
        private RelayCommand _deleteMembersCommand;
        public ICommand DeleteMembersCommand
        {
            get
            {
                if (_deleteMembersCommand == null)
                {
                    _deleteMembersCommand = new RelayCommand(
                            param => DeleteMembers(),
                            param => true
                        );
                }

                return _deleteMembersCommand;
            }
        }
        #endregion

        #region ApplyListViewModeCommand
        private RelayCommand _applyListViewModeCommand;
        public ICommand ApplyListViewModeCommand
        {
            get
            {
                if (_applyListViewModeCommand == null)
                {
                    _applyListViewModeCommand = new RelayCommand
                        (
                            param => ApplyListViewMode(),
                            param => true
                        );
                }

                return _applyListViewModeCommand;
            }
        }
        #endregion

        #region ApplyCardVideModeCommand
        private RelayCommand _applyCardViewModeCommand;
        public ICommand ApplyCardVideModeCommand
        {
            get
            {
                if (_applyCardViewModeCommand == null)
                {
                    _applyCardViewModeCommand = new RelayCommand
                        (
                            param => ApplyCardViewMode(),
                            param => true
                        );

                }

                return _applyCardViewModeCommand;
            }

        }
        #endregion

        #region ApplyGroupViewModeCommand
        private RelayCommand _applyGroupViewModeCommand;
        public ICommand ApplyGroupViewModeCommand
        {
            get
            {
                if (_applyGroupViewModeCommand == null)
                {
                    _applyGroupViewModeCommand = new RelayCommand(
                            param => ApplyGroupViewMode(),
                            param => true
                        );
                }

                return _applyGroupViewModeCommand;
            }
        }
        #endregion

        #region AddNewGroupCommand
        private RelayCommand _addNewGroupCommand;
        public ICommand AddNewGroupCommand
        {
            get
            {
                if (_addNewGroupCommand == null)
                {
                    _addNewGroupCommand = new RelayCommand
                        (
                            param => AddNewGruop(),
                            param => true
                        );
                }

                return _addNewGroupCommand;
            }
        }
        #endregion

        #region UpdateGroupCommnad
        private RelayCommand _updateGroupCommand;
        public ICommand UpdateGroupCommnad
        {
            get
            {
                if (_updateGroupCommand == null)
                {
                    _updateGroupCommand = new RelayCommand
                        (
                            param => UpdateGroup(),
                            param => true
                        );
                }

                return _updateGroupCommand;
            }
        }
        #endregion

        #region DeleteGroupCommand
        private RelayCommand _deleteGroupCommand;
        public ICommand DeleteGroupCommand
        {
            get
            {
                if (_deleteGroupCommand == null)
                {
                    _deleteGroupCommand = new RelayCommand
                        (
                            param => DeleteGroup(),
                            param => true
                        );
                }

                return _deleteGroupCommand;
            }
        }
        #endregion

        #region ApplyChangeCommand
        private RelayCommand _applyChangeCommand;
        public ICommand ApplyChangeCommand
        {
            get
            {
                if (_applyChangeCommand == null)
                {
                    _applyChangeCommand = new RelayCommand(
                            param => ApplyChange(),
                            param => true
                        );
                }

                return _applyChangeCommand;
            }
        }
        #endregion

        #region SaveToPhoneCommand
        private RelayCommand _saveToPhoneCommand;
        public ICommand SaveToPhoneCommand
        {
            get
            {
                if (_saveToPhoneCommand == null)
                {
                    _saveToPhoneCommand = new RelayCommand
                        (
                            param => SaveToPhone(),
                            param => true
                        );
                }

                return _saveToPhoneCommand;
            }
        }
        #endregion

        #region Help Tool

        private RelayCommand _helpTool_DisplayNameToFirstName;

        public ICommand HelpTool_DisplayNameToFirstNameCommand
        {
            get
            {
                if (_helpTool_DisplayNameToFirstName == null)
                {
                    // The help tools can run only while the service is Idle or Connected.
                    _helpTool_DisplayNameToFirstName = new RelayCommand
                        (
                            param => HelpTool_DisplayNameToFirstName(),
                            param => State == ServiceState.Idle || State == ServiceState.Connected
                        );
                }

                return _helpTool_DisplayNameToFirstName;
            }
        }

        private RelayCommand _helpTool_RemoveDuplicate;

        public ICommand HelpTool_RemoveDuplicateCommand
        {
            get
            {
                if (_helpTool_RemoveDuplicate == null)
                {
                    _helpTool_RemoveDuplicate = new RelayCommand
                        (
                            param => HelpTool_RemoveDuplicate(),
                            param => State == ServiceState.Idle || State == ServiceState.Connected
                        );
                }

                return _helpTool_RemoveDuplicate;
            }
        }

        private object HelpTool_RemoveDuplicate()
        {
            // A missing or empty list returns null without showing the summary.
            if (ContentViewModel == null || ContentViewModel.Repository == null ||
                ContentViewModel.Repository.dataList.Count == 0)
            {
                return null;
            }

            PhonebookItem pivotItem = null;
            PhonebookItem tempItem = null;
            int i = 0;
            int j = 0;
            int removeCount = 0;

            // Keeps the earliest copy of each contact and removes later ones in place. For each
            // pivot i, every later item that Compare reports equal under all three flags is
            // removed. j is not advanced after a removal because the next item has shifted into
            // slot j. For example, [A, B, A', A''], where A' and A'' equal A, leaves [A, B] with a
            // count of 2.
            for (; i < ContentViewModel.Repository.dataList.Count; i++)
            {
                pivotItem = ContentViewModel.Repository.dataList[i];
                j = i + 1;
                while (j < ContentViewModel.Repository.dataList.Count)
                {
                    tempItem = ContentViewModel.Repository.dataList[j];
                    if (pivotItem.Compare(tempItem, true, true, true) == 0)
                    {
                        ContentViewModel.Repository.dataList.Remove(tempItem);
                        IsDataChanged = true;
                        removeCount++;
                        continue;
                    }

                    j++;
                }
            }

            // The summary is built from a literal English format string, not from a resource.
            MessageBox.Show(string.Format("{0} duplicated contact(s) are deleted, and {1} contact(s) remained.", removeCount, ContentViewModel.Repository.dataList.Count));

            // IsDataChanged reads the list model's flag, so the refresh also runs when the list
            // was already dirty before this pass.
            if (IsDataChanged)
            {
                ContentViewModel.IsDataChanged = true;
                ContentViewModel.RefreshItemVMs();
            }
            return true;
        }


        private object HelpTool_DisplayNameToFirstName()
        {
            // Only contacts with an empty FirstName are touched. The first non-empty field among
            // LastName, DisplayName and TitleName moves into FirstName, and that source field is
            // cleared. For example, FirstName "" with LastName "X" ends as FirstName "X" and
            // LastName "". Contacts with all four fields empty are left alone and not counted.
            if (ContentViewModel == null || ContentViewModel.Repository == null ||
                ContentViewModel.Repository.dataList.Count == 0)
            {
                return null;
            }
            int changeCount = 0;

            foreach (var item in ContentViewModel.Repository.dataList)
            {
                if (string.IsNullOrEmpty(item.FirstName))
                {
                    if (!string.IsNullOrEmpty(item.LastName))
                    {
                        item.FirstName = item.LastName;
                        item.LastName = string.Empty;
                        changeCount++;
                    }
                    else if (!string.IsNullOrEmpty(item.DisplayName))
                    {
                        item.FirstName = item.DisplayName;
                        item.DisplayName = string.Empty;

                        changeCount++;
                    }
                    else if (!string.IsNullOrEmpty(item.TitleName))
                    {
                        item.FirstName = item.TitleName;
                        item.TitleName = string.Empty;

                        changeCount++;
                    }
                }
            }

            MessageBox.Show(string.Format("{0} contact(s) are arranged.", changeCount));
            // The dirty flag and the view refresh follow only when at least one contact changed.
            // The method returns null either way.
            if (changeCount > 0)
            {
                IsDataChanged = true;
                ContentViewModel.IsDataChanged = true;
                ContentViewModel.RefreshView();
            }

            return null;
        }

        #endregion

        #endregion
        #region Constructor

        /// <summary>
        /// Stores whether this is the device tab and its display name. It also fixes the profile
        /// category to phonebook; every _serviceProvider call in this class passes that category.
        /// </summary>
        public PhonebookWorkSpaceViewModel(IPimsWidget pimsWidget, string tabDisplayName, bool isDeviceTab)
            : base(pimsWidget)
        {
            _isDeviceTab = isDeviceTab;
            this.DisplayName = tabDisplayName;

            _deviceProfileCategory = PROFILECATEGORY_DEVICE.DEVICE_PROFILE_CATEGORY_PHONEBOOK;
        }
        #endregion
        #region Public


        public void ProcessPreviewTabSaveState()
        {
        }

        public override void OnSelectionChanged()
        {
            base.OnSelectionChanged();
            // Only once loaded, tells every listener the tab changed, carrying this tab's current
            // addition state.
            if (IsLoaded)
            {
                ChangeTabEvent sendParam = new ChangeTabEvent();
                sendParam.Destination = WidgetEventDestination.All;
                sendParam.EventName = WidgetEventName.ViewChanged;
                sendParam.PeventName = PhonebookEventName.ChangeTab;
                sendParam.EnableAddition = this.WMEnableAddition;
                WidgetEventAgent.CallEvent(this, sendParam);
            }
        }

        #region OpenFile Functions

        /// <summary>
        /// Decides what opening a .vcf does when a phonebook is already loaded. True tells
        /// OpenFileDialog to open the file as a new service. False means the contact was added to
        /// the current list, the path was rejected, or the popup was dismissed.
        /// </summary>
        private bool openvCARDWizard(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Log("OpenVCardWizard File not Exist");
                return false;
            }
            string title = Res.PHB_OpenFile_OpenVcard;
            // The path must contain a separator. Forward slashes are turned into backslashes so
            // the split yields the file name as its last part. For example, "C:/a/b.vcf" becomes
            // "C:\a\b.vcf" and the message names "b.vcf".
            if (!filePath.Contains("\\"))
            {
                Log("OpenVCardWizard][\\ not Exist");
                if (!filePath.Contains("/"))
                {
                    Log("OpenVCardWizard][/ not Exist");
                    return false;
                }
                filePath = filePath.Replace("/", "\\");
            }

            string[] tmpArr = filePath.Split(new char[] { '\\' });
            if (tmpArr.Length < 1)
            {
                Log("OpenVCardWizard tmpArr length =" + tmpArr.Length);
                return false;
            }

            string msg = string.Format(Res.PHB_OpenFile_SelecteFile, tmpArr[tmpArr.Length - 1]);
            List<string> buttonList = new List<string>();
            if (ContentViewModel == null || ContentViewModel.Repository == null || ContentViewModel.CurrentMembers == null)
            {
                return false;
            }

            // The choice appears only when the list has contacts or a selection. An empty list
            // skips it and opens the file directly by returning true.
            if (ContentViewModel.Repository.dataList.Count > 0 || ContentViewModel.CurrentMembers.Count > 0)
            {
                int selectedindex = 0;
                buttonList.Add(Res.PHB_OpenFIle_OpenSelectedFIle);
                buttonList.Add(Res.PHB_OpenFile_OpenNAddItem);
                PimsListPopup popup = new PimsListPopup(buttonList, title, msg, PimsListCtrlStyleType.TypeC, true);

                // Index 0 is the first button (open the selected file) and index 1 the second (add
                // the contact to the current list). Any other result, such as a dismissed popup,
                // returns false.
                selectedindex = popup.Popup(this._widget.Main);

                if (selectedindex == 0)
                {
                    return true;
                }
                else if (selectedindex == 1)
                {
                    PhonebookItem addItem = vcardUtil.Read(filePath);
                    if (addItem != null)
                    {
                        // The read contact gets a fresh RecordID from the repository's allocator
                        // before it is added.
                        addItem.RecordID = ContentViewModel.Repository.dataList.AllocateNewRecordID();
                        ContentViewModel.AddMemberData(addItem);

                        // When groups are supported, the contact joins the default group through a
                        // clone of that group, and the default group's member count is raised to
                        // match. RefreshGroupList then redraws the counts.
                        if (ContentViewModel.Profile.IsGroupSupported && (ContentViewModel.GroupList != null))
                        {
                            foreach (PhoneBookGroupItem item in ContentViewModel.GroupList)
                            {
                                if (item.IsDefault)
                                {
                                    addItem.Groups = new PhoneBookGroupItems();
                                    addItem.Groups.Add(item.Clone() as PhoneBookGroupItem);
                                    item.memberNumber += 1;
                                    break;
                                }
                            }
                            ContentViewModel.RefreshGroupList();
                        }
                    }
                    // Returning false keeps the current service, because the file was folded into
                    // the open list rather than opened on its own.
                    return false;

                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        private void OpenMultiVCard(string[] filePaths)
        {
            // Reads every given vCard and appends its contacts to the current list, each with a
            // newly allocated RecordID. Nothing is added when the read yields null.
            PhonebookItems vcardItems = vcardUtil.Reads(filePaths);
            if (ContentViewModel == null)
                return;


            if (vcardItems != null)
            {
                foreach (PhonebookItem item in vcardItems)
                {
                    item.RecordID = ContentViewModel.Repository.dataList.AllocateNewRecordID();
                    ContentViewModel.AddMemberData(item);
                }
                // With group support, the default group's memberNumber is raised and the group
                // list is refreshed.
                if (ContentViewModel.Profile.IsGroupSupported && (ContentViewModel.GroupList != null))
                {
                    foreach (PhoneBookGroupItem item in ContentViewModel.GroupList)
                    {
                        if (item.IsDefault)
                        {
                            item.memberNumber += 1;
                            break;
                        }
                    }
                    ContentViewModel.RefreshGroupList();
                }
            }
        }

        #endregion


        private bool OutlookSyncDialog()
        {
            // Needs a loaded service in Idle or Connected state. With unsaved changes the user
            // chooses: Yes sets MustCallOutllook and saves through ApplyChange instead of opening
            // the popup here, while No opens the popup over the unsaved data. Past the guard the
            // method always returns true.
            if (CurrentService == null || (State != ServiceState.Idle && State != ServiceState.Connected))
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            if (IsDataChanged)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(),
                    string.Format(Res.PHB_AskSavingBeforeOutlook, this.CurrentService.DisplayName),
                    Res.PHB_MainTitle, MessageBoxOption.YesAndNo);
                if (result == MessageBoxResult.Yes)
                {
                    this.MustCallOutllook = true;
                    this.ApplyChange();
                }
                else
                {
                    PopupOutLook(this.CurrentService);
                }
            }
            else
            {
                PopupOutLook(this.CurrentService);
            }

            return true;
        }

        public override bool PopupOutLook(IService service)
        {
            string selectAccountName = "";
            // A sync account is chosen only when the device profile carries the field asked for
            // here. Accounts are left out if their own profile sets Phonebook/SupportSync to
            // "false" (in any case) or if they have no name. One remaining account is used
            // directly, several bring up a picker, and none leaves the account name empty.
            DataFieldInfo field = service.DeviceProfileForApp.GetFieldInfo(327760);
            if (field != null)
            {
                PhoneBookData pbData = service.GetItems() as PhoneBookData;
                List<string> accountList = new List<string>();
                foreach (SyncAccountInfo info in pbData.syncAccountList)
                {
                    IDeviceProfile profile = info.DeviceProfile;
                    bool accountAddToList = true;
                    if (profile != null)
                    {
                        string syncFieldValue = profile.GetPropertyValue("Phonebook/SupportSync");
                        if (!string.IsNullOrEmpty(syncFieldValue) && syncFieldValue.ToLower() == "false")
                        {
                            accountAddToList = false;
                        }
                    }

                    if (accountAddToList && !string.IsNullOrEmpty(info.Name))
                    {
                        accountList.Add(info.Name);
                    }
                }

                if (accountList.Count == 1)
                {
                    selectAccountName = accountList[0];
                }
                else if (accountList.Count > 0)
                {
                    SubFrame subframe = null;

                    MultiAccountSyncPopup syncPopup = new MultiAccountSyncPopup(accountList);
                    subframe = new MessageBoxFrame(syncPopup, Res.MTP_MusicSync_Desc2);
                    syncPopup.SubFrameInstance = subframe;
                    WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), subframe, true);

                    // Closing the account picker without OK cancels the whole sync and returns
                    // false.
                    if (!syncPopup.OKClose)
                    {
                        return false;
                    }

                    selectAccountName = syncPopup.SelectedSyncAccount;
                }
            }

            SubFrame subFrame = null;
            OutlookSyncPopup popup = new OutlookSyncPopup(service.DeviceConnection, selectAccountName, false);
            subFrame = new MessageBoxFrame(popup, Res.DSW_DeviceEasyStartPhoneBookOutlookSync);
            popup.SubFrameInstance = subFrame;
            // _syncPopup refers to the popup only while it is open. It is cleared afterwards
            // whether or not the user confirmed.
            this._syncPopup = popup;

            WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), subFrame, true);
            if (popup.OKClose)
            {
                // After an accepted sync the service is assigned again, which runs the FDN check
                // in the setter once more. SkipRequestOnce is set on its DeviceDataProvider before
                // the data is reloaded to show the synced contacts.
                this.CurrentService = service;
                DeviceDataProvider pbService = this.CurrentService.DataProvider as DeviceDataProvider;
                pbService.SkipRequestOnce = true;
                this.CurrentService.RequestLoadData();
            }
            this._syncPopup = null;
            return true;
        }

        private bool OpenFileDialog()
        {
            string address = string.Empty;
            // Cleared at the start of every call, so only a No answer during this run leaves
            // NotValidDataChange set.
            this.NotValidDataChange = false;
            MessageBoxResult result;
            if (ContentViewModel != null && IsDataChanged)
            {
                // Yes saves first: to the current service when SaveButtonActive is true, otherwise
                // through the Save As window. An exception there aborts with false. No sets
                // NotValidDataChange and carries on, and Cancel aborts.
                result = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AskSavingBeforeNewFile, Res.PHB_PC_OpenFile, MessageBoxOption.YesNoAndCancel);
                if (result == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (this.SaveButtonActive)
                        {
                            this.CurrentService.RequestSaveData(ContentViewModel.Repository);
                        }
                        else
                        {
                            this.SaveAsFileDialog();
                        }
                    }
                    catch
                    {
                        System.Diagnostics.Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                        return false;
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    this.NotValidDataChange = true;
                }
                else
                {
                    return false;
                }
            }


            // The widget data folder is where the open window starts, so it is created if missing.
            if (!Directory.Exists(_widget.PimsEnv._widgetDataPath))
            {
                Directory.CreateDirectory(_widget.PimsEnv._widgetDataPath);
            }


            IService multiVCardService = null;
            PIMSOpenFileWindow fileWindow = new PIMSOpenFileWindow();
            fileWindow.MultiSelect = false;

            FileWindow.InitialDirectory = this._widget.PimsEnv._widgetDataPath;
            fileWindow.FilterSetting = FiltetSetAdd("Open");

            MessageBoxFrame fileSubFrame = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), fileSubFrame, true);

            if (fileSubFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                // An accepted pick clears IsLocked before a service is chosen.
                this.IsLocked = false;
                FileInfo fileinfo = null;
                // Several names are joined with '|' into one address for a single local file
                // service. For example, "a.vcf" and "b.vcf" give "a.vcf|b.vcf".
                if (fileWindow.FileNames.Length > 1)
                {
                    foreach (string str in fileWindow.FileNames)
                    {
                        if (address != string.Empty)
                        {
                            address += "|";
                        }
                        address += str;
                    }
                    multiVCardService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, address, null, false, null);
                    this.CurrentService = multiVCardService;
                    return true;
                }
                else if (fileWindow.FileNames.Length <= 0)
                {
                    // When FileNames is empty, the single FileName property is used instead.
                    address = fileWindow.FileName;
                }
                else if (fileWindow.FileNames.Length == 1)
                {
                    address = fileWindow.FileNames[0];
                }


                fileinfo = new FileInfo(address);
                // A CSV file needs a column mapping first. A dismissed or failed wizard returns
                // null and no service is created, yet true is still returned.
                if (fileinfo.Extension.ToUpper().Equals(".CSV"))
                {
                    CSVPasringData data = OpenCSVWizard(address);
                    if (data != null)
                    {
                        multiVCardService = _serviceProvider.CreateCSVFileService(this._deviceProfileCategory, address, data, false);
                        this.CurrentService = multiVCardService;
                    }
                    return true;
                }
                else if (fileinfo.Extension.ToUpper().Equals(".VCF"))
                {
                    // With nothing loaded, a .vcf opens straight away. Otherwise openvCARDWizard
                    // decides between opening it and adding it to the current list.
                    if (CurrentService == null || ContentViewModel == null)
                    {
                        CurrentService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, address, null, false, null);
                    }
                    else if (openvCARDWizard(address))
                    {
                        CurrentService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, address, null, false, null);
                        return true;
                    }
                }
                else
                {
                    // Any other extension, such as the .spb, .npf and .lef entries in the filter,
                    // goes to LoadFile. This is the only branch that passes its own result back.
                    return LoadFile(address);
                }
            }

            return true;
        }

        private string ExtractExtension(string fileName)
        {
            // Returns everything after the first '.'. So "list.backup.csv" gives "backup.csv", and
            // a name without a dot gives "".
            int index = fileName.IndexOf(".");
            if (index == -1)
            {
                return "";
            }
            string extension = fileName.Substring(index + 1, fileName.Length - index - 1);
            return extension;
        }

        private FilterSets FiltetSetAdd(string windowType)
        {
            // "Open" gives an all-formats entry plus one entry each for SPB, NPF, LEF, CSV and
            // VCF. Any other value gives the SPB, CSV and VCF save filters. Patterns are extension
            // lists delimited by '|'.
            FilterSets tempFilterSet = new FilterSets();

            if (windowType == "Open")
            {
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_ALL, "|*.spb;*.npf;*.lef;*.csv;*.vcf;|", "", false, false));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_SPB, "|*.spb|", "", false, false));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_NPF, "|*.npf|", "", false, false));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_LEF, "|*.lef|", "", false, false));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_CSV, "|*.csv|", "", false, false));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_VCF, "|*.vcf", "", false, false));
            }
            else
            {
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_SPB, "|*.spb|", "", true, true));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_CSV, "|*.csv|", "", false, true));
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_VCF, "|*.vcf", "", false, false));
            }
            return tempFilterSet;
        }

        private CSVPasringData OpenCSVWizard(string filePath)
        {
            // Returns the parsed CSV rows together with their column mapping, or null when the
            // dialog is not confirmed or anything throws. For this one import type no mapping
            // dialog appears: a progress popup runs DoExport and closes through
            // RunWorkerCompletedEventHandler, and null is returned.
            if (this._importType == ImportType.CSVHuawei)
            {
                this.ProgressPopup(ePIMSAppType.ThunderUI, WorkType.Exporting, SavingTargetType.SelectedItems, "Message", "Name", "010-1111-2222",
                    new DoWorkEventHandler(DoExport), new RunWorkerCompletedEventHandler(RunWorkerCompletedEventHandler));
                return null;
            }

            try
            {
                CSVMappingPopup window = new CSVMappingPopup();
                MessageBoxFrame frame = new MessageBoxFrame(window, Res.CSV_MAP_TITLE);
                frame.IsResizable = true;
                window.subFrame = frame;
                CSVConvertModel convertModel = new CSVConvertModel();
                window.DataContext = window.ConvertModel = convertModel;
                // When InitSetting rejects the file, the frame uses the short height (188) instead
                // of the full mapping height (510).
                if (!convertModel.InitSetting(filePath))
                {
                    frame.Height = 188;
                }
                else
                {
                    frame.Height = 510;
                }

                WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), frame, true);

                if (frame.ReturnMessageBoxResult != System.Windows.MessageBoxResult.OK)
                {
                    return null;
                }

                return new CSVPasringData(window.ConvertModel.CSVItemList, window.ConvertModel.MappingData);
            }
            catch (Exception)
            {
                Log("CSV ParsingData가 null로, 제대로 들어오지 않았습니다.");
                return null;
            }
        }

        private void DoImportVCard(object sender, DoWorkEventArgs e)
        {

        }

        public override bool SaveFile()
        {
            // Needs a loaded service in Idle or Connected state. After the service is asked to
            // save the repository, a non-empty Password is also set as its InputPassword.
            if ((CurrentService == null) || ((State != ServiceState.Idle) && (State != ServiceState.Connected)))
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            CurrentService.RequestSaveData(ContentViewModel.Repository);
            if (this.Password != null && this.Password.Length > 0)
            {
                CurrentService.InputPassword = this.Password;
            }

            return true;
        }

        private PhoneBookData CheckSaveTargetData(string displayName, bool checkSelection)
        {
            // Returns a copy of the data to save or send, or null when the user declines. Along
            // the way it sets _SelectAllGroupOption: true means every group goes with the data,
            // false means AnnexPhonebookData leaves out groups without members.
            PhoneBookData saveData = new PhoneBookData();
            _SelectAllGroupOption = false;

            string title = "";
            if (this.IsDevice)
            {
                title = Res.PHB_StoreFile;
            }
            else
            {
                title = Res.CMN_TransferToDevice;
            }

            string content;

            // With no display name, the prompt names the current service.
            if (string.IsNullOrEmpty(displayName))
            {
                content = string.Format(Res.PHB_AskChangedInfoToMobile, CurrentService.DisplayName);
            }
            else
            {
                if (_isLoadandSave)
                {
                    displayName = _theOther.Services[_selectedItemIndex].DisplayName;
                }

                content = string.Format(Res.PHB_AskChangedInfoToMobile, displayName);
            }

            // Without checkSelection the whole repository is cloned and _SelectAllGroupOption
            // stays false.
            if (checkSelection)
            {
                List<string> buttonList = new List<string>();

                int count = (ContentViewModel.Repository.dataList != null) ? ContentViewModel.Repository.dataList.Count : 0;
                int selectedItemCount = ContentViewModel.CurrentMembers.Count;

                bool Tranfer_NotSelectedItems = false;
                if (ContentViewModel.CurrentMembers != null)
                {
                    // A selection counts only when more than one row is selected, or when exactly
                    // one row is selected and checked. A single unchecked selected row is treated
                    // as no selection.
                    if ((selectedItemCount > 1) || (selectedItemCount == 1 && ContentViewModel.CurrentMember.ItemChecked == true))
                    {
                        Tranfer_NotSelectedItems = true;
                    }
                }

                // With no real selection, the whole list is offered. On the device tab a Yes/No
                // prompt sends everything along with all groups. On a file tab the prompt has a
                // checkbox for groups without members, and _SelectAllGroupOption ends true only
                // when that box is ticked.
                if (Tranfer_NotSelectedItems == false)
                {
                    if (this.IsDevice)
                    {
                        content = string.Format(Res.PHB_AskAllChangedInfoToPC, displayName);

                        MessageBoxResult messageResult = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), content, title, MessageBoxOption.YesAndNo);

                        if (messageResult == MessageBoxResult.Yes)
                        {
                            _SelectAllGroupOption = true;
                            saveData = ContentViewModel.Repository.Clone() as PhoneBookData;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        content = string.Format(Res.PHB_AskAllChangedInfoToMobile, displayName);
                        bool? IsTransferWithNoMembersGroups = false;

                        _SelectAllGroupOption = true;

                        MessageBoxResult messageResult = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView()
                            , TypedMessagePanel.MessageType.Question, title, content, null,
                            MessageBoxOption.YesAndNo, null, out IsTransferWithNoMembersGroups, true, Res.PHB_IncludeGroupWithNoMemberInfo);

                        if (messageResult == MessageBoxResult.Yes)
                        {
                            // The check against true treats both an unticked box and a null result
                            // as "leave empty groups out".
                            if (IsTransferWithNoMembersGroups != true)
                            {
                                _SelectAllGroupOption = false;
                            }

                            saveData = ContentViewModel.Repository.Clone() as PhoneBookData;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else if (count != selectedItemCount && selectedItemCount > 0)
                {
                    // A partial selection offers "selected" or "all". For example, 50 contacts
                    // with 3 selected shows this choice, while 50 of 50 selected falls to the last
                    // branch and sends everything.
                    buttonList.Add(Res.PHB_TransferSelectedItems);
                    buttonList.Add(Res.PHB_TransferAllItems);

                    string popUpAlt = "";
                    if (!this.IsDevice)
                    {
                        string sTemp = Res.SCH_DevInfo_Saving;
                        popUpAlt = String.Format(sTemp, displayName);

                    }
                    else
                    {
                        string sTemp = Res.SCH_DevInfo_SavetoPC;
                        popUpAlt = string.Format(sTemp, displayName);
                    }

                    PimsListPopup popup = new PimsListPopup(buttonList, title, popUpAlt, PimsListCtrlStyleType.TypeC, true, System.Windows.Visibility.Collapsed);

                    int selectedindex = popup.Popup(this._widget.Main);
                    // -1 is a dismissed popup, which cancels the save.
                    if (selectedindex == -1)
                        return null;

                    if (selectedindex == 0)
                    {
                        //Only Selected Member Save
                        foreach (var item in ContentViewModel.CurrentMembers)
                        {
                            // Selected contacts are cloned, but groups are added as the same
                            // objects the repository holds. Only match entries whose PB_ID equals
                            // a selected contact's RecordID are carried over.
                            saveData.dataList.Add(item.PhonebookItem.Clone() as PhonebookItem);
                        }

                        foreach (var item in ContentViewModel.Repository.groupList)
                        {
                            saveData.groupList.Add(item);
                        }

                        foreach (PhonebookItem ph in saveData.dataList)
                        {
                            foreach (GroupMacthItem mh in ContentViewModel.Repository.matchList)
                            {
                                if (mh.PB_ID == ph.RecordID)
                                {
                                    saveData.matchList.Add(mh);
                                }
                            }
                        }

                        // The group support flag and the profile content are copied so the partial
                        // set is saved the same way a full clone would be.
                        saveData.SupportGroup = ContentViewModel.Profile.IsGroupSupported;
                        saveData.ProfileContent = ContentViewModel.Repository.ProfileContent;
                    }
                    else
                    {
                        _SelectAllGroupOption = true;
                        //All Phonebook
                        saveData = ContentViewModel.Repository.Clone() as PhoneBookData;
                    }
                }
                else
                {
                    _SelectAllGroupOption = true;
                    saveData = ContentViewModel.Repository.Clone() as PhoneBookData;
                }
            }
            else
            {
                saveData = ContentViewModel.Repository.Clone() as PhoneBookData;
            }

            return saveData;
        }

        private void RunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closes the progress popup opened by OpenCSVWizard once DoExport has finished.
            ProgressClose();
        }

        private void DoExport(object sender, DoWorkEventArgs e)
        {
            // CSVUtil writes with its Encoding, which nothing else sets here; the device data
            // service saves CSV with the system default the same way.
            csvUtil.Encoding = System.Text.Encoding.Default;
            csvUtil.Export(ContentViewModel.Repository, exportPath);
        }

        private void DoExportvCard(object sender, DoWorkEventArgs e)
        {
            // Writes every contact in the repository as vCards to exportPath.
            vcardUtil.Save(exportPath, ContentViewModel.Repository.dataList);
        }

        #region Save Function

        public bool SaveAsFileDialog()
        {
            // Clearing _outFolderPath makes the save window start in the widget data folder. The
            // device tab passes its DisplayName as the model name, and a file tab passes null.
            this._outFolderPath = "";
            string fileName = GetDefaultFileNameOfCurrentService();
            string modelName;
            if (this.IsDevice)
            {
                modelName = this.CurrentService.DisplayName;
            }
            else
            {
                modelName = null;
            }
            return SaveAsFileDialog(fileName, modelName);
        }

        public bool SaveAsEzStart(string filePath)
        {
            // Same as the parameterless SaveAsFileDialog, except that it passes the device
            // ModelName and starts the save window in filePath.
            string fileName = GetDefaultFileNameOfCurrentService();
            string modelName;
            if (this.IsDevice)
            {
                modelName = this.CurrentService.ModelName;
            }
            else
            {
                modelName = null;
            }
            _outFolderPath = filePath;
            return SaveAsFileDialog(fileName, modelName);
        }

        public override bool SaveAsFileDialog(string defaultFileName, string modelName)
        {
            // Needs a loaded repository. Outside easy start, CheckSaveTargetData lets the user
            // choose what to save, and only the device tab is offered the selection choice. Easy
            // start saves a full clone without asking.
            if (this.ContentViewModel == null || this.ContentViewModel.Repository == null)
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            PhoneBookData saveData = new PhoneBookData();
            if (!_isEasyStartMode)
            {
                string sName;
                if (this.IsDevice)
                {
                    sName = Res.SCH_PC;
                }
                else
                {
                    sName = defaultFileName;
                }
                saveData = CheckSaveTargetData(sName, this.IsDevice);
            }
            else
            {
                saveData = ContentViewModel.Repository.Clone() as PhoneBookData;
            }

            // In business mode, links to the business default group are stripped from the copy.
            // The loop runs from the end so RemoveAt never skips the entry that moves into the
            // freed slot. For example, matches to groups [5, 9, 5] with default ID 5 leave [9].
            if ((saveData != null) && this.ContentViewModel.IsBusinessMode)
            {
                // remove business group match items
                GroupMatchItems matchItems = saveData.matchList;

                for (int i = matchItems.Count - 1; i >= 0; i--)
                {
                    if (matchItems[i].GROUP_ID == _defaultGroupForBusinessMode.RecordID)
                    {
                        matchItems.RemoveAt(i);
                    }
                }
            }

            return SaveFileDialogPopup(saveData, defaultFileName, modelName);
        }

        public override bool SaveExternalDataAsFileDialog(string defaultFileName, string modelName, Object saveItems)
        {
            // Saves data supplied by the caller, and returns false when it is not PhoneBookData.
            PhoneBookData saveData = saveItems as PhoneBookData;
            if (saveData == null)
            {
                return false;
            }
            return SaveFileDialogPopup(saveData, defaultFileName, modelName);
        }

        private bool SaveFileDialogPopup(PhoneBookData saveData, string defaultFileName, string modelName)
        {
            // Shows the save window, builds a file service for the chosen SPB, CSV or VCF path,
            // and writes through it. On the device tab outside easy start, the write is handed off
            // as a Save request event. Otherwise the new service is asked directly to save the
            // repository, and a file tab then switches over to the new file. Returns false on
            // cancel, a dismissed settings dialog, a failed path check or an exception.
            bool isChangeFileName = false;
            if (saveData == null)
            {
                return false;
            }

            string address = "";

            string workingFolder = "";
            // Uses _outFolderPath when SaveAsEzStart supplied one, otherwise the widget data
            // folder, and creates the folder if it is missing.
            if (this._outFolderPath != null && this._outFolderPath.Length > 0)
            {
                workingFolder = this._outFolderPath;
            }
            else
            {
                workingFolder = _widget.PimsEnv._widgetDataPath;
            }

            string password = "";
            IService saveLocalFileService = null;
            bool isLocalFileService = false;
            if (!Directory.Exists(workingFolder))
            {
                Directory.CreateDirectory(workingFolder);
            }

            CustomSaveFileWindow saveFileWindow = new CustomSaveFileWindow();
            FileWindow.InitialDirectory = workingFolder;
            // The suggested name comes from GetDefaultFileNameOfCurrentService, so it is the next
            // free numbered SPB name in the data folder.
            saveFileWindow.InitialFileName = GetDefaultFileNameOfCurrentService();
            saveFileWindow.Password = password;
            if (!_isEasyStartMode)
            {
                saveFileWindow.FilterSetting = FiltetSetAdd("Save");
            }
            else
            {
                FilterSets tempFilterSet = new FilterSets();
                tempFilterSet.Items.Add(new FilterSet(Res.PHB_Extension_SPB, "|*.spb", "", true, true));
                saveFileWindow.FilterSetting = tempFilterSet;
            }
            // On the device tab the window may overwrite the file opened in the other tab, and it
            // is told whether that tab has unsaved changes. On a file tab it only knows this tab's
            // own file path.
            if (this.IsDevice)
            {
                saveFileWindow.OverWritingOption = true;
                if (this._theOther != null && this._theOther.Services.Count > 0)
                {
                    string filePath = this._theOther.Services[0].FilePath;
                    saveFileWindow.OpenedFilePath = filePath;
                    saveFileWindow.IsDataChanged = this._theOther.IsDataChanged;
                }
            }
            else
            {
                saveFileWindow.OverWritingOption = false;
                saveFileWindow.OpenedFilePath = (this.CurrentService != null) ? this.CurrentService.FilePath : null;
            }
            saveFileWindow.CurrentUsedFileName = saveFileWindow.OpenedFilePath;
            // The warning about a file in use is switched on only when there is an opened path.
            saveFileWindow.IsAlertCurrentUsedFile = saveFileWindow.OpenedFilePath != null;
            MessageBoxFrame saveFileSubFrame = new MessageBoxFrame(saveFileWindow, Res.CMN_SaveAs_File);
            WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), saveFileSubFrame, true);

            // An empty name means the window was closed without a choice.
            if ((saveFileWindow.FileName == null) || (saveFileWindow.FileName == string.Empty))
            {
                return false;
            }

            if (saveFileSubFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                address = saveFileWindow.FileName;

                FileInfo fileInfo = new FileInfo(address);

                // For SPB, the password typed in the window is used. An existing read-only file
                // can be made writable after a Yes; if clearing the flag fails, this is only
                // traced and the save goes on.
                if (fileInfo.Extension.ToUpper().Equals(".SPB"))
                {
                    password = saveFileWindow.Password;

                    FileInfo info = new FileInfo(address);
                    if (File.Exists(address) && info.IsReadOnly)
                    {
                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.CMN_CheckReadOnlyFile, Res.PHB_MainTitle, MessageBoxOption.YesAndNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            try
                            {
                                info.IsReadOnly = false;
                            }
                            catch
                            {
                                Trace.WriteLine("[PhoneBook] Serialize Fail..Exception (fileinfo.IsReadOnly = false;)..");
                            }
                        }
                    }

                    bool isDevice = this.IsDevice;

                    // The view drops back to the list layout, and a file tab clears its row
                    // models, before the new file service takes over.
                    VMViewType = WidgetListViewStyle.List;
                    if (!this.IsDevice && this.ContentViewModel.ItemVMs != null && this.ContentViewModel.ItemVMs.Count > 0)
                    {
                        this.ContentViewModel.ItemVMs.Clear();
                    }

                    saveLocalFileService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, address, modelName, isDevice, password);

                    isLocalFileService = true;

                    // In easy start the path is recorded as the recent file and the environment is
                    // saved at once.
                    if (_isEasyStartMode && _widget.PimsEnv != null )
                    {
                        _widget.PimsEnv._recentFilePath = address;
                        PimsEnvironment.Save(_widget.PimsEnv);
                    }
                }
                else if (fileInfo.Extension.ToUpper().Equals(".CSV"))
                {
                    // With a sync account chosen, only that account's groups and contacts are
                    // exported, and entries with no account name are kept. Both loops run from the
                    // end so RemoveAt skips nothing. For example, a current account "a;b" keeps
                    // entries named "a;b" or null and drops "c;d".
                    if (this.CurrentSyncAccount != null)
                    {
                        //Account가 여러개인 경우 해당 AC에 속한 Group만 남기고 나머지 Group 삭재한다.
                        for (int i = saveData.groupList.Count - 1; i >= 0; i--)
                        {
                            if (saveData.groupList[i].SyncAccountName != null && this.CurrentSyncAccount != null && saveData.groupList[i].SyncAccountName != this.CurrentSyncAccount.Name)
                            {
                                saveData.groupList.RemoveAt(i);
                            }
                        }

                        for (int i = saveData.dataList.Count - 1; i >= 0; i--)
                        {
                            if (saveData.dataList[i].SyncAccountName != null && this.CurrentSyncAccount != null && saveData.dataList[i].SyncAccountName != this.CurrentSyncAccount.Name)
                            {
                                saveData.dataList.RemoveAt(i);
                            }
                        }
                    }

                    CSVSetting win = new CSVSetting();
                    MessageBoxFrame csvSubFrame = new MessageBoxFrame(win, Res.CSV_SET_TITLE);
                    WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), csvSubFrame, true);
                    // A cancelled settings dialog, or one with no encoding chosen, aborts before
                    // anything is written.
                    if (csvSubFrame.ReturnMessageBoxResult != MessageBoxResult.OK || win.Encoding == null)
                    {
                        return false;
                    }
                    CSVEncodingConfig encoding = new CSVEncodingConfig();
                    encoding.DelimiterType = win.Delimiter;
                    encoding.Encoding = win.Encoding;

                    saveLocalFileService = _serviceProvider.CreateCSVFileService(this._deviceProfileCategory, address, encoding, false);
                    isLocalFileService = true;
                }
                else if (fileInfo.Extension.ToUpper().Equals(".VCF"))
                {
                    // A vCard save builds its service from the file's directory rather than the
                    // file itself. isChangeFileName keeps the tab on its current service after the
                    // write.
                    saveLocalFileService = _serviceProvider.CreateLocalFileService(this._deviceProfileCategory, fileInfo.DirectoryName, null, this.IsDevice, null);
                    isLocalFileService = true;
                    isChangeFileName = true;
                }
            }

            if (this.IsDevice && isLocalFileService != false && !_isEasyStartMode)
            {
                // The new service's FilePath is checked before anything is written, and each
                // failure reason shows its own message.
                SaveFailReason result = CheckFilePathValidation(saveLocalFileService.FilePath);
                if (result == SaveFailReason.DisableRestrictUser)
                {
                    WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.CDB_ERR_UNAUTHORITY);
                    return false;
                }
                else if (result == SaveFailReason.UnableToSaveFileOrDirecory)
                {
                    WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.CMN_AlertFileSaveState);
                    return false;
                }

                try
                {
                    // The handler of the Save request receives the new service, the password and a
                    // fresh clone of saveData.
                    PimsWorkspaceViewModel.LocalSaveEventArgs eventArgs = new PimsWorkspaceViewModel.LocalSaveEventArgs();
                    eventArgs.action = PimsWorkspaceViewModel.ActionType.Save;
                    eventArgs.service = saveLocalFileService;
                    eventArgs.password = password;
                    eventArgs.data = saveData.Clone();
                    RaiseRequestActionEvent(eventArgs);
                }
                catch
                {
                    Log("[PhoneBook] RequestSaveData Failed..");
                    return false;
                }
            }
            else
            {
                try
                {
                    bool isPasswordSet = false;
                    // A non-empty password is kept on the tab and set on the new service. Without
                    // one, the tab's password is cleared, and on the device tab in easy start the
                    // service's password is emptied explicitly as well.
                    if (password != null && password.Length > 0)
                    {
                        //password를 입력받은 경우라면, 대상 WidgetDataService의 DataProvider에 대하여 암호화 키 입력..
                        isPasswordSet = true;
                        this.Password = password;
                        saveLocalFileService.InputPassword = password;
                    }
                    else
                    {
                        isPasswordSet = false;
                        this.Password = string.Empty;
                        if (this.IsDevice && _isEasyStartMode)
                        {
                            saveLocalFileService.InputPassword = string.Empty;
                        }
                    }
                    // The service saves the repository and reports a SaveFailReason. Each of the
                    // two failure values shows its message and returns false.
                    SaveFailReason result = saveLocalFileService.RequestSaveData(this.ContentViewModel.Repository);
                    if (result == SaveFailReason.DisableRestrictUser)
                    {
                        WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.CDB_ERR_UNAUTHORITY);
                        return false;
                    }
                    else if (result == SaveFailReason.UnableToSaveFileOrDirecory)
                    {
                        WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.CMN_AlertFileSaveState);
                        return false;
                    }


                    // A file tab now stands for the saved file. It becomes clean, switches to the
                    // new service unless a vCard was written, and is locked when a password was
                    // set.
                    if (!this.IsDevice)
                    {
                        this.IsDataChanged = false;
                        if (!isChangeFileName)
                        {
                            CurrentService = saveLocalFileService;
                        }
                        // After the tab switches to a CSV file, photo, photo type, decoded photo
                        // and thumbnail data are dropped from every contact in memory.
                        if (saveLocalFileService.FilePath.ToUpper().EndsWith(".CSV"))
                        {
                            foreach (PhonebookItem item in ContentViewModel.Repository.dataList)
                            {
                                item.Photo = null;
                                item.Photo_Type = PhonebookItem.Photo_None;
                                item.PhotoDecode = null;
                                item.ThumbNailPath = null;
                            }
                        }

                        if (isPasswordSet)
                        {
                            this.IsLocked = true;
                        }
                        else
                        {
                            this.IsLocked = false;
                        }
                    }

                }
                catch (Exception e)
                {
                    Trace.WriteLine("[PhoneBook][Save AS] RequestSaveData Failed.." + e.ToString());
                    return false;
                }
            }
            return true;
        }

        private SaveFailReason CheckFilePathValidation(string filePath)
        {
            // Maps a path to a SaveFailReason without writing anything. An existing directory
            // whose access rules are protected from inheritance gives DisableRestrictUser, and an
            // existing read-only file gives UnableToSaveFileOrDirecory. For a new path, a
            // directory attribute gives UnableToSaveFileOrDirecory; otherwise the parent
            // directory's rules are checked in the same way. Anything else gives None.
            DirectoryInfo dirInfo = new DirectoryInfo(filePath);

            if (Directory.Exists(filePath))
            {
                System.Security.AccessControl.DirectorySecurity dirAcl = dirInfo.GetAccessControl();
                if (dirAcl.AreAccessRulesProtected)
                {
                    return SaveFailReason.DisableRestrictUser;
                }
            }
            else if (File.Exists(filePath))
            {
                FileInfo fileinfo = new FileInfo(filePath);
                if (fileinfo.IsReadOnly)
                {
                    return SaveFailReason.UnableToSaveFileOrDirecory;
                }
            }
            else
            {
                FileInfo fileinfo = new FileInfo(filePath);
                if (fileinfo.Attributes == FileAttributes.Directory)
                {
                    return SaveFailReason.UnableToSaveFileOrDirecory;
                }

                dirInfo = new DirectoryInfo(fileinfo.Directory.FullName);
                System.Security.AccessControl.DirectorySecurity dirAcl = dirInfo.GetAccessControl();
                if (dirAcl.AreAccessRulesProtected)
                {
                    return SaveFailReason.DisableRestrictUser;
                }
            }
            return SaveFailReason.None;
        }

        public bool MergeAndRequestSaveData(Object o)
        {
            // Saves the given data through the current service; an argument that is not
            // PhoneBookData is passed on as null.
            PhoneBookData mergeItem = o as PhoneBookData;

            CurrentService.RequestSaveData(mergeItem);
            return true;
        }

        public string GetDefaultFileNameOfCurrentService()
        {
            string dirPath = _widget.PimsEnv._widgetDataPath;
            string defaultFileName = Res.PHB_MainTitle;
            // Picks the first name made of the title plus a three-digit counter, starting at 001,
            // that has no .spb file in the widget data folder. Line breaks in the title are
            // removed first. For example, with title T and files T001.spb and T002.spb present,
            // the result is "T003". Past 999 the counter simply grows longer, as in "T1000".
            defaultFileName = defaultFileName.Replace("\r\n", "");
            int count = 1;
            string sTempFileName = string.Format("{0}{1:d3}", defaultFileName, count);
            while (File.Exists(dirPath + @"\" + sTempFileName + ".spb"))
            {
                count ++;
                sTempFileName = string.Format("{0}{1:d3}", defaultFileName, count);
            }

            return sTempFileName;
        }
        #endregion
        #region Apply Function
        #region ByWayOfExcel

        public override bool ApplyChange()
        {
            // A missing service shows an error and still returns true. The device tab, and file
            // tabs with SaveButtonActive, write straight to the current service; other file tabs
            // go through the Save As window. Exceptions return false.
            if (this.CurrentService == null)
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), "error .", "전송", MessageBoxOption.Ok);
                return true;
            }

            try
            {
                // 디바이스 모드일 때는 데이터 변경시 100% 상시 저장하므로 무조건 저장 
                if (this.IsDevice || this.SaveButtonActive)
                {
                    CurrentService.RequestSaveData(ContentViewModel.Repository);
                }
                else
                {
                    this.SaveAsFileDialog();
                }
            }
            catch
            {
                Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                return false;
            }

            return true;
        }

        public bool SaveToPhone()
        {
            string temp = "";
            // Sends this tab's contacts to a device listed in the other tab. Returns false when
            // there is nothing to send, no device, no valid pick, a locked device, a declined
            // prompt or an exception.
            if (this.ContentViewModel == null || this.ContentViewModel.Repository.dataList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_No_Stored_Phonebook, Res.CMN_TransferToDevice, MessageBoxOption.Ok);
                return false;
            }

            IService service  = null;
            _selectedItemIndex = 0;
            string msg;
            if (_theOther.Services.Count == 0)
            {
                msg = Res.CMN_CantTransfer_NoSelectedDevice;
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), msg, Res.CMN_TransferToDevice, MessageBoxOption.Ok);
                return false;
            }

            List<string> modelNameList = new List<string>();
            List<string> phoneNumberList = new List<string>();
            // Candidates are gathered only when the other tab has several services. Each must be a
            // supported device whose storage is not Memory.
            if (_theOther.Services.Count > 1)
            {
                foreach (IService byService in _theOther.Services)
                {
                    if (byService.IsSupportedDevice && byService.StorageLocation != StorageLocationType.Memory)
                    {
                        modelNameList.Add(byService.DisplayName);
                        phoneNumberList.Add(byService.PhoneNumber);
                    }
                }
            }
            #region Pims Device List Popup
            // With more than one candidate the user picks, and the picked index is used against
            // _theOther.Services. Otherwise the first service is used, or the other tab's current
            // service when its storage is Memory.
            if (modelNameList.Count > 1)
            {
                PimsDeviceListPopup popup = new PimsDeviceListPopup(Res.CMN_ApplyToDevice, Res.CMN_Select_Device_Message);
                popup.ParentsWindow = _theOther;
                _selectedItemIndex = popup.Popup(PhoneBookWidget.GetMainView());
            }
            else
            {
                _selectedItemIndex = 0;
                if (_theOther.CurrentService != null && _theOther.CurrentService.StorageLocation == StorageLocationType.Memory)
                {
                    _selectedItemIndex = this._theOther.Services.IndexOf(this._theOther.CurrentService);
                }
            }

            // A dismissed popup (-1) or an index outside the service list stops the transfer.
            if (_selectedItemIndex > -1 && _selectedItemIndex < this._theOther.Services.Count)
            {
                service = this._theOther.Services[_selectedItemIndex];
            }
            else
            {
                return false;
            }
            #endregion

            object sourceclone = null;
            // The other tab is taken to be a phonebook workspace too, and any unsaved changes
            // there are dealt with first.
            PhonebookWorkSpaceViewModel vm = _theOther as PhonebookWorkSpaceViewModel;
            if (vm.IsDataChanged)
            {
                temp = _theOther.CurrentService.DisplayName + " " + Res.PHB_AskApplyChangedBeforeSaveToDevice;
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), temp, Res.CMN_TransferToDevice, MessageBoxOption.YesNoAndCancel);
                // Yes saves the other tab's repository to each of its services whose DisplayName
                // matches that tab's list, then ends without sending. No carries on without source
                // data, and Cancel stops.
                if (result == MessageBoxResult.Yes)
                {
                    sourceclone = vm.ContentViewModel.Repository;
                    foreach (IService svc in vm.Services)
                        if (svc.DisplayName == vm.ContentViewModel.DisplayName)
                        {
                            svc.RequestSaveData(sourceclone);
                        }

                    return true;
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
                else
                {
                    sourceclone = null;
                }
            }

            // When the target is the device already shown in the other tab, a single Save request
            // carrying the chosen data is raised.
            if (_theOther.CurrentService != null && service == _theOther.CurrentService)
            {
                try
                {
                    // A locked service that cannot be privacy-unlocked refuses the transfer with a
                    // message.
                    if (service.State == ServiceState.Locked && !service.IsCanPrivacyUnlock)
                    {
                        string msg_program = string.Format(Res.SCH_MainWnd_LockedSaveError, Res.PHB_MainTitle);
                        WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), msg_program, Res.CMN_TransferToDevice, MessageBoxOption.Ok);
                        return false;
                    }

                    PimsWorkspaceViewModel.LocalEventArgs eventArgs = new LocalEventArgs();
                    eventArgs.action = PimsWorkspaceViewModel.ActionType.Save;
                    eventArgs.service = service;

                    PhoneBookData temp_pbData = CheckSaveTargetData(service.DisplayName, true);

                    if (temp_pbData == null)
                    {
                        return false;
                    }
                    eventArgs.srcData = sourceclone;
                    eventArgs.data = temp_pbData;

                    RaiseRequestActionEvent(eventArgs);
                }
                catch
                {
                    Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                    return false;
                }
            }
            else
            {
                try
                {
                    if (service.State == ServiceState.Locked && !service.IsCanPrivacyUnlock)
                    {
                        string msg_program = string.Format(Res.SCH_MainWnd_LockedSaveError, Res.PHB_MainTitle);
                        WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), msg_program, Res.CMN_TransferToDevice, MessageBoxOption.Ok);
                        return false;
                    }
                    // Makes CheckSaveTargetData name the picked device in its prompt. The flag is
                    // reset once the prompt is done.
                    _isLoadandSave = true;
                    PhoneBookData temp_pbData = CheckSaveTargetData(service.DisplayName, true);
                    _isLoadandSave = false;
                    if (temp_pbData != null)
                    {
                        // For any other device, a Load request for that device is raised before
                        // the Save request, so the handler receives them in that order. Nothing is
                        // raised when CheckSaveTargetData returns null.
                        PimsWorkspaceViewModel.LocalEventArgs eventArgs = new LocalEventArgs();
                        eventArgs.action = PimsWorkspaceViewModel.ActionType.Load;
                        eventArgs.service = service;
                        this.RaiseRequestActionEvent(eventArgs);

                        eventArgs = new LocalEventArgs();
                        eventArgs.action = PimsWorkspaceViewModel.ActionType.Save;
                        eventArgs.service = service;
                        eventArgs.data = temp_pbData;
                        eventArgs.srcData = sourceclone;

                        this.RaiseRequestActionEvent(eventArgs);
                    }
                }
                catch
                {
                    Trace.WriteLine("[PhoneBook] RequestSaveData Failed..");
                    return false;
                }
            }
            return true;
        }



        #endregion

        #endregion

        #region Override CommonFunction

        protected override object GetContentData()
        {
            // Hands back the live repository rather than a copy, or null when there is no list
            // model.
            if (ContentViewModel != null)
            {
                return ContentViewModel.Repository;
            }
            return null;
        }

        public override bool RefreshContent(object data)
        {
            // Keeps the existing list model unless one is missing.
            return RefreshContent(data, false);
        }

        public override bool RefreshContent(object data, bool forceToCreateContentViewModel)
        {
            try
            {
                // A new list model is built only when none exists or the caller forces it, and
                // only that new model gets the event handlers, so they are never attached twice.
                // After that the repository is replaced, bindings are refreshed, the dirty flag is
                // cleared, a default group is ensured where needed and the view type is broadcast.
                // The method always returns true.
                if (this.ContentViewModel == null || forceToCreateContentViewModel)
                {
                    ContentViewModel = new PhonebookListViewModel(this.CurrentService.PIMSProfile as PhonebookProfile);
                    this.ContentViewModel.IsDevice = this.IsDevice;

                    this.ContentViewModel.ChangeIsDataChanged += new EventHandler(ContentViewModel_ChangeIsDataChanged);
                    this.ContentViewModel.ChangeAddItemButtonState += new EventHandler(ContentViewModel_ChangeAddItemButtonState);

                    this.ContentViewModel.TabName = TabName;

                    // On two-phone services, the item and group counts held by the other mode are
                    // stored; MergeDatas subtracts them from the device maximums. Business mode
                    // follows the service's TwoPhoneMode.
                    if (CurrentService.TwoPhoneSupport)
                    {
                        ContentViewModel.TwoPhoneModeLeastNumber = CurrentService.GetOtherModeItemCount();
                        ContentViewModel.TwoPhoneModeGroupLeastNumber = CurrentService.GetOtherModeGroupItemCount();
                        ContentViewModel.IsBusinessMode = CurrentService.TwoPhoneMode == TwoPhoneModeType.Business;
                    }
                    // The device tab always saves directly. A file tab takes its button, icon,
                    // leaf and blocking settings from the service, and a service password locks
                    // the tab and becomes Password.
                    if (this.IsDevice)
                    {
                        SaveButtonActive = true;
                    }
                    else
                    {
                        SaveButtonActive = this.CurrentService.SaveButtonActive;
                        this.ContentViewModel.SupportImageIcon = this.CurrentService.SupportImageIcon;
                        this.ContentViewModel.SupportCalendarLeaf = this.CurrentService.SupportCalendarLeaf;

                        this.ContentViewModel.AllBlockAddnDelete = this.CurrentService.AllBlockAddnDelete;
                        this.AllBlockAddnDelete = this.CurrentService.AllBlockAddnDelete;

                        if (this.CurrentService.InputPassword != null && this.CurrentService.InputPassword.Length > 0)
                        {
                            if (!this.IsLocked)
                            {
                                this.IsLocked = true;
                            }
                            this.Password = this.CurrentService.InputPassword;
                        }
                        else
                        {
                            this.IsLocked = false;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // An exception while building is shown in a message box, and the method then goes
                // on to assign the repository.
                MessageBox.Show(e.ToString());
            }
            // data that is not PhoneBookData leaves the repository null.
            ContentViewModel.Repository = data as PhoneBookData;

            this.OnPropertyChanged("SyncAccountVisibility");
            this.OnPropertyChanged("SyncAccounts");
            this.OnPropertyChanged("CurrentSyncAccount");
            
            WMEnableAddition = this.ContentViewModel.EnableAddition;

            if (this.ContentViewModel.Repository != null && this.ContentViewModel.Repository.dataList != null)
            {
                WMEnableSaveToPc = this.ContentViewModel.Repository.dataList.Count > 0;
            }

            if (this.CurrentService != null)
            {
                // The list model takes the service's display name. SaveToPhone compares this
                // against service names when saving the other tab.
                this.ContentViewModel.DisplayName = this.CurrentService.DisplayName;
                this.OnPropertyChanged("IsSupportOutlookSync");
                this.OnPropertyChanged("SupportGroup");
            }

            // A freshly loaded list starts clean.
            IsDataChanged = false;

            // Business mode, or any sync account other than the one whose full name is compared
            // here, needs a default group. The list's existing default group is used, otherwise
            // CreateDefaultGroup makes one.
            if (this.ContentViewModel.IsBusinessMode || (this.CurrentSyncAccount != null && this.CurrentSyncAccount.Name != "vnd.sec.contact.phone;vnd.sec.contact.phone"))
            {
                this._defaultGroupForBusinessMode = null;

                foreach (PhoneBookGroupItem groupItem in ContentViewModel.GroupList)
                {
                    if (groupItem.IsDefault)
                    {
                        this._defaultGroupForBusinessMode = groupItem;
                        break;
                    }
                }

                if (this._defaultGroupForBusinessMode == null)
                {
                    this._defaultGroupForBusinessMode = ContentViewModel.CreateDefaultGroup();
                }
            }

            if (this.ContentViewModel != null)
            {
                WMEnableAddition = this.ContentViewModel.EnableAddition;
                // The view type stored on the service by ChangeViewType is restored and announced
                // to all listeners, together with whether this is the device tab.
                this.ContentViewModel.ViewType = this.CurrentService.ViewType;
                ChangeViewEvent sendParam = new ChangeViewEvent();
                sendParam.style = ContentViewModel.ViewType;
                sendParam.Destination = WidgetEventDestination.All;
                sendParam.EventName = WidgetEventName.ViewChanged;
                sendParam.PeventName = PhonebookEventName.ChangeViewType;
                sendParam.IsDevice = this.IsDevice;
                WidgetEventAgent.CallEvent(this, sendParam);
            }

            return true;
        }

        private int GetAccountCount(string syncAccountName)
        {
            // Counts list rows whose SyncAccountName equals the full account name exactly. It
            // counts the list model's row models, not repository entries.
            int count = 0;
            for (int i = 0; i < ContentViewModel.ItemVMs.Count; i++)
            {
                if (ContentViewModel.ItemVMs[i].SyncAccountName == syncAccountName)
                {
                    count++;
                }
            }

            return count;
        }

        public override void SetVisualMode()
        {
            // The column layout is sent only when a list model exists.
            if (ContentViewModel != null)
            {
                ApplyColumList();
            }
        }

        private void ApplyColumList()
        {
            Log("");
            // Broadcasts ApplyColumnList with the tab name, plus the list's display name when
            // there is a list model.
            ColEvent sendParam = new ColEvent();
            sendParam.Destination = WidgetEventDestination.All;
            sendParam.EventName = WidgetEventName.ViewChanged;
            sendParam.PeventName = PhonebookEventName.ApplyColumnList;
            sendParam.TabName = TabName;
            if (ContentViewModel != null)
            {
                sendParam.DisplayName = ContentViewModel.DisplayName;
            }

            WidgetEventAgent.CallEvent(this, sendParam);
        }

        protected override void OnCloseCurrentSerivce()
        {
            // The list model releases its service first and is then dropped. Afterwards
            // IsDataChanged reads false and the list-dependent properties fall back to their
            // defaults.
            if (ContentViewModel != null)
            {
                ContentViewModel.OnCloseSerivce();
                ContentViewModel = null;
            }
        }


        #endregion

        private static void OnCloseProgressPopup(object state)
        {
        }

        #endregion

        #region PhonebookWorkSpaceViewModel members

        private bool PopupAddItemWindow()
        {
            // Needs a loaded service in Idle or Connected state. On the device tab, when the list
            // model refuses additions, the limit taken from the device profile field read here is
            // shown, or -1 when the profile has none.
            if (CurrentService == null || (State != ServiceState.Idle && State != ServiceState.Connected))
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            if (IsDevice && CurrentService != null && CurrentService.DeviceProfileForApp != null)
            {
                DataFieldInfo dfi_MaxCount = null;
                dfi_MaxCount = CurrentService.DeviceProfileForApp.GetFieldInfo(327689);

                int maxCount = -1;
                if (dfi_MaxCount != null && dfi_MaxCount.value.Length > 0)
                {
                    maxCount = int.Parse(dfi_MaxCount.value);
                }

                if (!ContentViewModel.EnableAddition)
                {
                    string msg = string.Format(Res.PHB_AlarmSupportedMemberNumber, maxCount);
                    WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), msg, Res.PHB_MainTitle, MessageBoxOption.Ok);
                    return false;
                }
            }

            // AddMemberData returns true when a contact was added. The tab then becomes dirty, and
            // SyncAccounts is raised again so its per-account counts update.
            if (ContentViewModel.AddMemberData())
            {
                IsDataChanged = true;
                this.OnPropertyChanged("SyncAccounts");
            }

            // The addition state is read again because this add may have reached the limit.
            if (ContentViewModel != null)
            {
                WMEnableAddition = this.ContentViewModel.EnableAddition;
            }

            return true;
        }

        private bool PopupUpdateItemWindow()
        {
            if (CurrentService == null || (State != ServiceState.Idle && State != ServiceState.Connected))
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AlertNotLoadPhonebook);
                return false;
            }

            // The tab becomes dirty only when the edit was confirmed.
            if (ContentViewModel.EditMemberData())
            {
                IsDataChanged = true;
            }
            return true;
        }

        private void DeleteMembers()
        {
            // Same guard as adding. A confirmed delete marks the tab dirty and refreshes the
            // account counts, and the addition state is read again because the delete may have
            // freed room.
            if (CurrentService == null || (State != ServiceState.Idle && State != ServiceState.Connected))
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_AlertNotLoadPhonebook);
                return;
            }

            bool returnValue = false;

            if (ContentViewModel != null)
            {
                returnValue = ContentViewModel.DeleteMemberData();
                if (returnValue)
                {
                    IsDataChanged = true;
                    this.OnPropertyChanged("SyncAccounts");
                }
            }

            if (ContentViewModel != null)
            {
                WMEnableAddition = this.ContentViewModel.EnableAddition;
            }
        }

        private void ApplyListViewMode()
        {
            ChangeViewType(WidgetListViewStyle.List);
        }

        private void ApplyCardViewMode()
        {
            ChangeViewType(WidgetListViewStyle.Card);
        }

        private void ApplyGroupViewMode()
        {
            // The group list and view are refreshed before switching, so the group layout shows
            // current membership.
            this.ContentViewModel.RefreshGroupList();
            this.ContentViewModel.RefreshView();
            ChangeViewType(WidgetListViewStyle.GroupList);
        }

        private void ChangeViewType(WidgetListViewStyle value)
        {
            // Ignored until the list model has row models. The choice is also stored on the
            // service, so RefreshContent restores it for that service.
            if (ContentViewModel != null && ContentViewModel.ItemVMs != null)
            {
                ContentViewModel.ViewType = value;
                VMViewType = value;
                if (this.CurrentService != null)
                {
                    this.CurrentService.ViewType = value;
                }
            }
        }

        private void AddNewGruop()
        {
            // Group editing goes straight to the list model, with no state check and no change to
            // the dirty flag here.
            ContentViewModel.AddGroupData();
        }

        private void UpdateGroup()
        {
            ContentViewModel.EditGroupData();
        }

        private void DeleteGroup()
        {
            ContentViewModel.DeleteGroupData();
        }
        #endregion
        #region ISupportsMerge members
        public override object MergeDatas(object src, object dst, IPimsProfile pimsProfile, ref int AddedNumber)
        {
            // Merges src into dst for a transfer and returns a clone of the result, or null when
            // the user cancels or the result goes over a device limit. AddedNumber receives the
            // number of contacts added. The steps run in order: choose the sync account, count
            // duplicates and ask how to treat them, merge, then check capacity.
            PhoneBookData srcData = src as PhoneBookData;
            PhoneBookData srcClone = srcData.Clone() as PhoneBookData;
            PhoneBookData dstData = dst as PhoneBookData;
            PhoneBookData mergedData = new PhoneBookData();
            PhonebookProfile profile = pimsProfile as PhonebookProfile;

            int itemCount = 0;
            int selectedIndex = -1;
            bool isExistSyncName = false;
            // With several accounts, the one matching the first source contact's account is
            // preselected. selectedIndex is raised before each comparison, so it ends at that
            // account's position: accounts [A, B, C] with the first contact in B give 1.
            // Dismissing the picker returns null.
            if (dstData.syncAccountList.Count > 1)
            {
                foreach (SyncAccountInfo info in dstData.syncAccountList)
                {
                    selectedIndex++;
                    if (info.Name == srcClone.dataList[0].SyncAccountName)
                    {
                        isExistSyncName = true;
                        this.CurrentSyncAccount = info;
                        break;
                    }
                }
                SyncAccountInfo syncInfo = null;
                if (isExistSyncName)
                {
                    syncInfo = SelectSyncAccountPopup.PopupWindow(PhoneBookWidget.GetMainView(), dstData.syncAccountList, selectedIndex);
                }
                else
                {
                    syncInfo = SelectSyncAccountPopup.PopupWindow(PhoneBookWidget.GetMainView(), dstData.syncAccountList);
                }

                if (syncInfo != null)
                {
                    this.CurrentSyncAccount = syncInfo;
                }
                else
                {
                    return null;
                }
            }
            else if (dstData.syncAccountList.Count == 1)
            {
                this.CurrentSyncAccount = dstData.syncAccountList[0];
            }

            DuplicateDataCheckPopup.ProcessType dataProcessType = DuplicateDataCheckPopup.ProcessType.AddNew;
            // itemCount starts at 0 and ends as the number of source contacts with a match. The
            // prompt is owned by D2DUI during a D2D transfer, otherwise by the main view.
            if (CheckDuplicateDataExist(srcClone, dstData, ref itemCount))
            {
                if (this.IsD2dTransfer && this.D2DUI != null)
                {
                    dataProcessType = DuplicateDataCheckPopup.Popup(this.D2DUI, itemCount);
                }
                else
                {
                    dataProcessType = DuplicateDataCheckPopup.Popup(PhoneBookWidget.GetMainView(), itemCount);
                }
            }

            // None from the prompt means cancel.
            if (dataProcessType == DuplicateDataCheckPopup.ProcessType.None)
            {
                return null;
            }
            // The static PhonebookProfile._validTelTypes is cleared before the merge converts
            // items with the profile.
            PhonebookProfile._validTelTypes = null;
            dstData = AnnexPhonebookData(dataProcessType, srcClone, dstData, ref AddedNumber, profile);
            mergedData = dstData.Clone() as PhoneBookData;
            // dstData itself was changed in place by the merge. The returned copy is flagged
            // SaveFromPcToDevice.
            mergedData.SaveFromPcToDevice = true;

            #region Capacity Check
            if (this.CurrentService != null)
            {
                //프로파일에 저장되있는 최대 개수와 전체 데이타 개수의 합이 최대 PhoneBook 개수를 넘지 않도록.
                int maxBookCount = -1;
                if (!string.IsNullOrEmpty(profile.MaxItemCountString))
                {
                    // A missing maximum leaves -1, which turns the check off. An unparsable one
                    // leaves 0, which fails any non-empty merge.
                    int.TryParse(profile.MaxItemCountString, out maxBookCount);
                }
                // On a two-phone device, the other mode's contacts count against the limit. For
                // example, a maximum of 1000 with 200 in the other mode allows 800, and a merged
                // list of 850 shows the limit message and returns null.
                if (maxBookCount != -1 && CurrentService.DeviceConnection.TwoPhoneSupport)
                {
                    maxBookCount -= ContentViewModel.TwoPhoneModeLeastNumber;
                }
                string msg = "";
                if (maxBookCount != -1 && maxBookCount < mergedData.dataList.Count)
                {
                    msg = string.Format(Res.PHB_AlarmSupportedMemberNumber, maxBookCount);
                    WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), msg, Res.PHB_MainTitle, MessageBoxOption.Ok);
                    return null;
                }

                // Groups are limited the same way, using the device's group maximum minus the
                // other mode's groups.
                if (PhonebookDeviceService.CheckGroupSupport(this.CurrentService))
                {
                    maxBookCount = PhonebookDeviceService.GetGroupMaxCount(this.CurrentService);
                    if (CurrentService.TwoPhoneSupport)
                    {
                        maxBookCount -= ContentViewModel.TwoPhoneModeGroupLeastNumber;
                    }
                    if (maxBookCount != -1 && maxBookCount < mergedData.groupList.Count)
                    {
                        msg = string.Format(Res.PHB_AlarmSupportedGroupNumber, maxBookCount);
                        WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), msg, Res.PHB_MainTitle, MessageBoxOption.Ok);
                        return null;
                    }
                }
            }
            #endregion

            return mergedData;
        }

        private PhoneBookData AnnexPhonebookData(DuplicateDataCheckPopup.ProcessType dataProcessType, PhoneBookData srcClone, PhoneBookData dstData, ref int addedNumber, PhonebookProfile pimsProfile)
        {
            bool duplicated = false;
            addedNumber = 0;

            // appended is a snapshot of dstData taken before anything is merged. Duplicate tests
            // compare only against contacts that were already there, never against ones added
            // during this call.
            PhoneBookData appended = (PhoneBookData)dstData.Clone();
            PhonebookProfile profile = pimsProfile;
            GroupMatchItems srcMatchItems = new GroupMatchItems();

            // Groups are merged here only when the profile shares groups across accounts or the
            // current account is local. Otherwise AnnexPhonebookItem handles group links per item.
            if (!profile.IsAccountGroupSeperated || (this.CurrentSyncAccount != null && this.CurrentSyncAccount.IsLocal))
            {
                if (dstData.SupportGroup)
                {
                    // When _SelectAllGroupOption is false, only source groups referenced by at
                    // least one source match entry are merged.
                    if (_SelectAllGroupOption)
                    {
                        dstData.groupList = AnnexGroupList(srcClone.groupList, dstData.groupList, ref srcMatchItems, profile);
                    }
                    else // exclude groups with no members when transferring data
                    {
                        PhoneBookGroupItems srcGroupList = new PhoneBookGroupItems();
                        bool membersExist;

                        foreach (PhoneBookGroupItem item in srcClone.groupList)
                        {
                            membersExist = false;
                            foreach (GroupMacthItem matchItem in srcClone.matchList)
                            {
                                if (matchItem.GROUP_ID == item.RecordID)
                                {
                                    membersExist = true;
                                    break;
                                }
                            }

                            if (membersExist)
                                srcGroupList.Add(item);
                        }

                        dstData.groupList = AnnexGroupList(srcGroupList, dstData.groupList, ref srcMatchItems, profile);
                    }
                }
                else
                {
                    // A target without group support loses all its groups and match entries.
                    if (dstData.groupList != null)
                    {
                        dstData.groupList.Clear();
                    }
                    if (dstData.matchList != null)
                    {
                        dstData.matchList.Clear();
                    }
                }
            }

            // Without overwrite, each source contact is tested against the snapshot. Contacts that
            // are not duplicates are always added. Duplicates are added only for AddNew, so any
            // other process type leaves them out.
            if (dataProcessType != DuplicateDataCheckPopup.ProcessType.OverWrite)
            {
                foreach (PhonebookItem srcItem in srcClone.dataList)
                {
                    duplicated = false;
                    foreach (PhonebookItem dstItem in appended.dataList)
                    {
                        if (ComparePhoneItems(srcItem, dstItem) == 0)
                        {
                            duplicated = true;
                            break;
                        }
                    }
                    if (duplicated)
                    {
                        if (dataProcessType == DuplicateDataCheckPopup.ProcessType.AddNew)
                        {
                            AnnexPhonebookItem(dstData, srcMatchItems, srcItem, srcClone.matchList, profile);
                            addedNumber++;
                        }
                    }
                    else
                    {
                        AnnexPhonebookItem(dstData, srcMatchItems, srcItem, srcClone.matchList, profile);
                        addedNumber++;
                    }
                }
            }
            else
            {
                // Overwrite removes every destination contact equal to any source contact,
                // scanning from the end for RemoveAt, then adds all source contacts. For example,
                // dst [A, B] and src [A', C], with A' equal to A, end as [B, A', C] with 2 added.
                dstData.dataList.FindHighestRecordID();

                //2. 업데이트 되는 항목을 찾어 삭제.
                for (int i = 0; i < srcClone.dataList.Count; i++)
                {
                    for (int j = dstData.dataList.Count - 1; j >= 0; j--)
                    {
                        if (ComparePhoneItems(srcClone.dataList[i], dstData.dataList[j]) == 0)
                        {
                            dstData.dataList.RemoveAt(j);
                        }
                    }
                }

                //3. dataList 에 merge.
                foreach (PhonebookItem srcItem in srcClone.dataList)
                {
                    AnnexPhonebookItem(dstData, srcMatchItems, srcItem, srcClone.matchList, profile);
                    addedNumber++;
                }
            }
            return dstData;
        }


        private int FindSameItem(PhonebookItems itemList, int id)
        {
            // Index of the first item whose RecordID is id, or -1.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].RecordID == id)
                {
                    return i;
                }
            }

            return -1;
        }

        private PhoneBookGroupItems AnnexGroupList(PhoneBookGroupItems srcCloneList, PhoneBookGroupItems dstList, ref GroupMatchItems matchList, PhonebookProfile profile)
        {
            // Returns the destination groups plus any new source groups. matchList is cleared and
            // refilled as a group ID map: in each entry PB_ID holds a source group ID and GROUP_ID
            // the destination one. Default source groups are skipped and get no entry. For
            // example, source "Family" with ID 3 and destination "Family" with ID 7 give (3, 7);
            // source "Work" with ID 4, absent from the destination, is added with a newly
            // allocated ID n and gives (4, n).
            PhoneBookGroupItems newList = new PhoneBookGroupItems();
            bool defaultGroupExist = false;
            foreach (PhoneBookGroupItem item in dstList)
            {
                if (!defaultGroupExist && item.IsDefault)
                {
                    defaultGroupExist = true;
                }
                newList.Add(item);
            }

            if (matchList == null)
            {
                matchList = new GroupMatchItems();
            }
            else
            {
                matchList.Clear();
            }
            GroupMacthItem match;
            bool isExist = false;
            foreach (PhoneBookGroupItem item in srcCloneList)
            {
                isExist = false;
                if (!item.IsDefault)
                {
                    foreach (PhoneBookGroupItem dstItem in dstList)
                    {
                        if (item.GroupName == dstItem.GroupName)
                        {
                            // When groups are split per account, a same-named group counts only if
                            // it belongs to the current account.
                            if (!profile.IsAccountGroupSeperated || (this.CurrentSyncAccount != null && this.CurrentSyncAccount.Name == dstItem.SyncAccountName))
                            {
                                match = new GroupMacthItem();
                                match.PB_ID = item.RecordID;
                                match.GROUP_ID = dstItem.RecordID;
                                matchList.Add(match);
                                isExist = true;
                                break;
                            }
                        }
                    }
                    if (!isExist)
                    {
                        bool bExist = false;
                        int matchID = -1;

                        // A same-named group already in newList is reused rather than duplicated.
                        // It may have been added earlier in this loop, or kept from the
                        // destination under another account.
                        foreach (PhoneBookGroupItem addItem in newList)
                        {
                            if (addItem.GroupName == item.GroupName)
                            {
                                bExist = true;
                                matchID = addItem.RecordID;
                                break;
                            }
                        }


                        match = new GroupMacthItem();
                        // The source ID is stored before the item's RecordID is overwritten, so
                        // the map keeps the old-to-new link. A newly added group is also tagged
                        // with the current account.
                        match.PB_ID = item.RecordID;
                        if (!bExist)
                        {
                            match.GROUP_ID = newList.AllocateNewRecordID();
                            item.RecordID = match.GROUP_ID;

                            if (this.CurrentSyncAccount != null)
                            {
                                item.SyncAccountName = this.CurrentSyncAccount.Name;
                            }

                            newList.Add(item);
                        }
                        else
                        {
                            match.GROUP_ID = matchID;
                        }

                        matchList.Add(match);
                    }
                }
            }
            return newList;
        }


        private bool AnnexPhonebookItem(PhoneBookData dstData, GroupMatchItems remainMatchItems, PhonebookItem srcClone, GroupMatchItems srcMatchItems, PhonebookProfile profile)
        {
            // Adds one source contact to dstData with a new RecordID and rebuilds its group links.
            // beforeAddedItemID keeps the source ID so the source match entries can still be
            // found. ConvertValidTargetItem may return a different object, and that object is the
            // one added.
            int beforeAddedItemID = srcClone.RecordID;
            srcClone.RecordID = dstData.dataList.AllocateNewRecordID();

            srcClone = profile.ConvertValidTargetItem(srcClone);

            // Targets with sync accounts give the contact the current account, or the first listed
            // account when none is chosen. Targets without accounts give it an empty name.
            bool isSupportSyncAccount = dstData.syncAccountList.Count > 0;
            if (isSupportSyncAccount)
            {
                if(this.CurrentSyncAccount == null)
                {
                    srcClone.SyncAccountName = dstData.syncAccountList[0].Name;
                }
                else
                {
                    srcClone.SyncAccountName = this.CurrentSyncAccount.Name;
                }
            }
            else
            {
                srcClone.SyncAccountName = string.Empty;
            }

            srcClone.bItemChanged = true;
            // The SIM template rebuilds the display name from the name parts when one is set, and
            // adds the contact with no group links.
            if (profile.GuiTemplate == "SIM")
            {
                if (!string.IsNullOrEmpty(srcClone.DisplayName))
                {
                    srcClone.DisplayName = PhonebookEditPopupHelper.ComposeDisplayNameFromName(srcClone);
                }

                dstData.dataList.Add(srcClone);

                return true;
            }

            // WeedOutShortcutData is given the destination list before the contact joins it.
            srcClone.WeedOutShortcutData(dstData.dataList);

            dstData.dataList.Add(srcClone);

            // With per-account groups and a non-local account, a contact whose only group is the
            // default one is linked to _defaultGroupForBusinessMode. That group is looked up in
            // GroupList if it is not known yet.
            if (profile.IsAccountGroupSeperated && (this.CurrentSyncAccount != null && !this.CurrentSyncAccount.IsLocal))
            {
                if (srcClone.Groups != null && srcClone.Groups.Count == 1 && srcClone.Groups[0].IsDefault)
                {
                    if (this._defaultGroupForBusinessMode == null)
                    {
                        foreach (PhoneBookGroupItem item in ContentViewModel.GroupList)
                        {
                            if (item.IsDefault)
                            {
                                this._defaultGroupForBusinessMode = item;
                                break;
                            }
                        }
                    }

                    GroupMacthItem m = new GroupMacthItem();
                    m.GROUP_ID = this._defaultGroupForBusinessMode.RecordID;
                    m.PB_ID = srcClone.RecordID;

                    dstData.matchList.Add(m);
                }
            }
            else if (dstData.SupportGroup) //대상폰단말이 그룹을 지원하는 경우.
            {
                // Each source membership is rewritten with the new contact ID and a group ID
                // mapped through remainMatchItems. IDs missing from the map pass through
                // unchanged.
                foreach (GroupMacthItem macthItem in srcMatchItems)
                {
                    if (macthItem.PB_ID == beforeAddedItemID)
                    {
                        GroupMacthItem item = new GroupMacthItem();
                        item.PB_ID = srcClone.RecordID;
                        item.GROUP_ID = GetNewMatchGroupID(remainMatchItems, macthItem.GROUP_ID);
                        dstData.matchList.Add(item);
                    }
                }

                // In business mode, a contact that sits only in the default group is also linked
                // to the business default group.
                if (this.ContentViewModel.IsBusinessMode)
                {
                    if (srcClone.Groups != null && srcClone.Groups.Count == 1 && srcClone.Groups[0].IsDefault)
                    {
                        GroupMacthItem m = new GroupMacthItem();
                        m.GROUP_ID = this._defaultGroupForBusinessMode.RecordID;
                        m.PB_ID = srcClone.RecordID;

                        dstData.matchList.Add(m);
                    }
                }
            }
            return true;
        }

        private bool CheckDuplicateDataExist(PhoneBookData srcData, PhoneBookData dstData, ref int DuplicateNumber)
        {
            // Counts source contacts that equal at least one destination contact, adding to
            // DuplicateNumber, and returns whether any did. With more than one destination account
            // and a chosen account, only destination contacts in that account are compared.
            bool duplicated = false;            

                foreach (PhonebookItem srcItem in srcData.dataList)
                {
                    foreach (PhonebookItem dstItem in dstData.dataList)
                    {
                        if (dstData.syncAccountList.Count <= 1 || this.CurrentSyncAccount == null || this.CurrentSyncAccount == null || dstItem.SyncAccountName == this.CurrentSyncAccount.Name)
                        {
                            if (ComparePhoneItems(srcItem, dstItem) == 0)
                            {

                                DuplicateNumber = DuplicateNumber + 1;
                                duplicated = true;
                                break;
                            }
                        }
                    }
                }

            return duplicated;
        }

        private List<string> FindGroupNames(PhonebookItem item, GroupMatchItems matchList, PhoneBookGroupItems groupList)
        {
            // Names of the groups the item belongs to, in match order. Returns null, not an empty
            // list, when any input is missing or empty.
            List<string> retList = new List<string>();
            if (item == null || matchList == null || matchList.Count == 0 || groupList == null || groupList.Count == 0)
            {
                return null;
            }

            foreach (GroupMacthItem match in matchList)
            {
                if (match.PB_ID == item.RecordID)
                {
                    foreach (PhoneBookGroupItem group in groupList)
                    {
                        if (group.RecordID == match.GROUP_ID)
                        {
                            retList.Add(group.GroupName);
                            break;
                        }
                    }
                }
            }
            return retList;
        }

        private bool CompareGroupNames(List<string> src, List<string> dst)
        {
            // True when both lists are the same size and every src name appears in dst, in any
            // order; for example ["x","y"] against ["y","x"] gives true. A null list gives false.
            if (src == null || dst == null)
            {
                return false;
            }
            if (src.Count != dst.Count)
            {
                return false;
            }

            int count = 0;
            foreach (string strA in src)
            {
                foreach (string strB in dst)
                {
                    if (strA == strB)
                    {
                        count++;
                        break;
                    }
                }
            }

            if (src.Count != count)
            {
                return false;
            }
            return true;
        }

        private bool CheckNoGroupItem(PhonebookItem item, GroupMatchItems matchList)
        {
            // True when no match entry refers to the item.
            foreach (GroupMacthItem match in matchList)
            {
                if (item.RecordID == match.PB_ID)
                {
                    return false;
                }
            }
            return true;
        }

        private int GetNewMatchGroupID(GroupMatchItems matchList, int oldID)
        {
            // Looks up oldID among the PB_ID values of a group ID map built by AnnexGroupList and
            // returns the paired GROUP_ID. An empty map or a missing ID returns oldID.
            if (matchList.Count == 0)
            {
                return oldID;
            }

            foreach (GroupMacthItem match in matchList)
            {
                if (match.PB_ID == oldID)
                {
                    return match.GROUP_ID;
                }
            }
            return oldID;
        }

        public int ComparePhoneItems(PhonebookItem source, PhonebookItem target)
        {
            // 0 means equal under the name, telephone and e-mail settings held in
            // PhoneBookMainWindow._info. Every duplicate and overwrite test in the merge goes
            // through this.
            return source.Compare(target, PhoneBookMainWindow._info.Name, PhoneBookMainWindow._info.Tel, PhoneBookMainWindow._info.Email);
        }
        #endregion
        #region For Password
        public void SetLockRelease()
        {
            // Runs the password change popup. Unlock clears IsLocked and the service password and
            // marks the tab dirty so the change gets saved. Lock asks for a new password and
            // applies it to the tab and the service, and does nothing when none is entered.
            PasswordChangePopup.PasswordChangeType passwordResult = PasswordChangePopup.PasswordChangePopupWindow(PhoneBookWidget.GetMainView(), this.Password);
            if (passwordResult == PasswordChangePopup.PasswordChangeType.UnlockPopup)
            {
                this.IsLocked = false;
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), TypedMessagePanel.MessageType.Information, string.Format(Res.PHB_ReleasePassword, this.CurrentService.DisplayName), Res.PHB_ReleasePasswordTitle, MessageBoxOption.Ok);
                this.CurrentService.InputPassword = null;
                IsDataChanged = true;
            }
            else if (passwordResult == PasswordChangePopup.PasswordChangeType.LockPopup)
            {
                string password = PasswordApplyPopup.PasswordApplyPopupWindow(PhoneBookWidget.GetMainView(), this.CurrentService.FileName);
                if (!string.IsNullOrEmpty(password))
                {
                    this.Password = password;
                    this.CurrentService.InputPassword = this.Password;
                    IsDataChanged = true;
                }
            }
        }
        #endregion
    }
}
