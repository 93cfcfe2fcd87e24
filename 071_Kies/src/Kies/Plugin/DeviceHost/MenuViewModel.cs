/*
 * View models for the device-host batch menus and job screens for backup, restore, transfer and
 * import/export. MenuViewModel maps batch service types to display groups and hands its current
 * information item to the bundle helper. ResoreMenuViewModel adds a restore selection that calls
 * its subscribers when it changes. BatchImportingExportingViewModel holds the shared job state: it
 * copies a progress manager's task updates into bindable progress fields and derives selection
 * counts from each service's State, while subclasses supply the running and completion guide
 * texts. The static cancel flags and LastState are shared by all instances and are reset when the
 * restore and backup completion texts are read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Kies.MVVM;
using System.Windows.Input;
using System.Xml.Linq;
using System.Windows;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using System.Windows.Threading;


namespace Kies.Plugin.DeviceHost
{

    public class MenuViewModel: ViewModelBase
    {
        public BatchInfomationItem InfomationItem { get; set; } 
        /// <summary>
        /// Whatever InfomationItem holds at call time is passed to the helper, so set or select the
        /// item before asking for its bundle.
        /// </summary>
        public BatchServiceBundle GetSelectedBundle(BatchServiceWorkMode mode, BundlePurpose makingType, IDeviceHost deviceHost, IDeviceConnectionInfo internalDC, string snoteDefaultFolder)
        {
            return BatchServiceBundleManagerHelper.GetSelectedBundle(this.InfomationItem, mode, makingType, deviceHost, internalDC, snoteDefaultFolder);
        }

        /// <summary>
        /// Groups service types for the menus: personal data such as contacts, calendar and
        /// messages becomes Pims; media files and applications become Multimedia; email and alarms
        /// become BKFile; device settings become Setting. Any type not listed here keeps the
        /// initial value None. For example, Contacts gives Pims and Wallpaper gives Setting.
        /// </summary>
        public static DisplayType GetDisPlayTypeFromServiceType(BatchServiceType type)
        {
            DisplayType result = DisplayType.None;
            switch(type)
            {
                // pims
                case BatchServiceType.Contacts:
                case BatchServiceType.Calendar:
                case BatchServiceType.Task:
                case BatchServiceType.Memo:
                case BatchServiceType.SMemo:
                case BatchServiceType.SMemo2:
                case BatchServiceType.SNote:
                case BatchServiceType.SNote3:
                case BatchServiceType.NMemo:
                case BatchServiceType.TMemo2:
                case BatchServiceType.LifeTimes:
                case BatchServiceType.SPlanner:
                case BatchServiceType.Calllog:
                case BatchServiceType.SHealth:
                case BatchServiceType.BnRMessage:
                case BatchServiceType.BnRCallLog:
                case BatchServiceType.MiniDiary:
                case BatchServiceType.PenMemo:
                case BatchServiceType.Message:
                    result = DisplayType.Pims;
                    break;
                // multimedia
                case BatchServiceType.VoiceMemo:
                case BatchServiceType.Video:
                case BatchServiceType.Music:
                case BatchServiceType.Photo:
                case BatchServiceType.EBook:
                case BatchServiceType.Others:
                case BatchServiceType.StoryAlbum:
                case BatchServiceType.AsyncRingtone:
                case BatchServiceType.Application:
                    result = DisplayType.Multimedia;
                    break;
                // bkFile
                case BatchServiceType.EMail:
                case BatchServiceType.Alarm:
                    result = DisplayType.BKFile;
                    break;
                //setting
                case BatchServiceType.Configuration:
                case BatchServiceType.LockScreen:
                case BatchServiceType.Wallpaper:
                case BatchServiceType.Radio:
                case BatchServiceType.AsyncBookmark:
                case BatchServiceType.BookMark:
                case BatchServiceType.WIFI:
                case BatchServiceType.Network:			
                case BatchServiceType.LocationServiceVzw:
                case BatchServiceType.Navigation:
                    result = DisplayType.Setting;
                    break;
            }
            return result;
        }
    }

    public class BackupMenuViewModel: MenuViewModel
    {

    }

    public class TransferToOtherDeviceMenuViewModel : MenuViewModel
    {

    }

    public class ResoreMenuViewModel : MenuViewModel
    {
        /// <summary>
        /// Backing delegate for the event below. The explicit accessors combine and remove handlers
        /// by hand, and the SelectedBundle setter invokes the delegate directly.
        /// </summary>
        private CustomTaskFunc _SelectedBundleChangedHandle;
        private BatchInfomationData _vManager;
        public event CustomTaskFunc SelectedBundleChangedHandle
        {
            add
            {
                _SelectedBundleChangedHandle = (CustomTaskFunc)Delegate.Combine(_SelectedBundleChangedHandle, value);
            }
            remove
            {
                _SelectedBundleChangedHandle = (CustomTaskFunc)Delegate.Remove(_SelectedBundleChangedHandle, value);
            }
        }

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the same instance
        /// is assigned again.
        /// </summary>
        public BatchInfomationData Manager 
        {
            get { return _vManager; } 
            set
            {
                _vManager = value;
                OnPropertyChanged("Manager");
            }
        }

        /// <summary>
        /// Aliases the inherited InfomationItem, so selecting here also changes what
        /// GetSelectedBundle passes to the helper.
        /// </summary>
        public BatchInfomationItem SelectedBundle
        {
            get
            {
                return this.InfomationItem;
            }
            set
            {
                // An equal assignment returns early, so subscribers are not called when nothing
                // changed.
                if (this.InfomationItem == value)
                    return;

                this.InfomationItem = value;

                OnPropertyChanged("SelectedBundle");
                // Bindings are notified first, then every combined handler is called with the new
                // item. With no subscribers the delegate is null and the call is skipped.
                if (this._SelectedBundleChangedHandle != null)
                {
                    this._SelectedBundleChangedHandle(InfomationItem);
                }
            }
        }

        public void Init(BatchInfomationData historyData)
        {
            Manager = historyData;
        }
    }

    /// <summary>
    /// Shared base for job screens. DeviceHost must be set before initProgressManager runs, and
    /// TargetBundle must be set before the guide texts or IsBnRSuccess are read.
    /// </summary>
    public abstract class BatchImportingExportingViewModel: ViewModelBase
    {
        
        public DeviceHost DeviceHost { get; set; }
        public BatchServiceBundle TargetBundle { get; set; }

        public DateTime LastImportedTime { get; set; }

        private bool _IsJobEnd = false;
        private long _TransTotalSize = 0;
        /// <summary>
        /// Progress range defaults to 0 to 100 until a registered task reports its own Min and Max.
        /// </summary>
        private double _MinValue = 0;
        private double _MaxValue = 100;
        private int _ProgressValue = 0;
        /// <summary>
        /// Recomputed from scratch on every read of CheckCountString.
        /// </summary>
        private int CheckCount = 0;
        private bool _ItemsAllCheck= false;
        
        /// <summary>
        /// Public field set by the ModelToView methods and the RuningModelGuide getters. It is used
        /// in the backup and transfer texts and stays empty until one of these runs.
        /// </summary>
        public string DeviceModelName = string.Empty;
        private DateTime _Jobdate = new DateTime();
        private string _LastBatchDate = "";
        private string _FailedItems = string.Empty;
        private string _CurrentTaskMessage = string.Empty;
        private BatchServiceBundle _bundle = null;
        private BatchServiceBundle SupportBundle = null;
        private RelayCommand _StartCommand;
        private RelayCommand _DelleteFileCommand;

        public abstract string RuningModelGuide { get; }

        public abstract string CompletedModelGuide { get; }

        public abstract void UpdatedCompletedModelGuideProperty();

        /// <summary>
        /// These static flags are shared by every instance. The restore and backup
        /// CompletedModelGuide getters read them together with LastState and then reset them.
        /// </summary>
        public static bool IsUserCancelBackUp { get; set; }

        public static bool IsUserCancelRestore { get; set; }

        public static BatchServiceState LastState { get; set; }

        /// <summary>
        /// Returns true as soon as any service in TargetBundle ended as Successed or
        /// PartialSuccess. An empty list gives false, and a null TargetBundle is not checked for.
        /// </summary>
        public bool IsBnRSuccess()
        {
            foreach (BatchService curService in this.TargetBundle.ItemList)
            {
                if(curService.State == BatchServiceState.Successed || curService.State == BatchServiceState.PartialSuccess)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsJobEnd
        {
            get { return _IsJobEnd; }
            set
            {
                if (_IsJobEnd == value) return;
                _IsJobEnd = value;
                OnPropertyChanged("IsJobEnd");
            }
        }

        public long TransTotalSize
        {
            get { return _TransTotalSize; }
            set
            {
                if (_TransTotalSize == value) return;
                _TransTotalSize = value;
                OnPropertyChanged("TransTotalSize");
            }
        }
        /// <summary>
        /// JobDateString is derived from Jobdate, so its notification is raised here as well.
        /// </summary>
        public DateTime Jobdate
        {
            get { return this._Jobdate; }
            set
            {
                if (_Jobdate == value) return;
                _Jobdate = value;
                OnPropertyChanged("Jobdate");
                OnPropertyChanged("JobDateString");
            }
        }

        public string LastBatchDate
        {
            get
            {
                // A LastImportedTime in year 1900 yields an empty string. Any other time is
                // formatted with the resource culture into the MNU_LastBatchImportDate text.
                if (this.LastImportedTime.Year == 1900)
                    return "";
                return string.Format(Locale.Resources.Res.MNU_LastBatchImportDate, this.LastImportedTime.ToString(Locale.Resources.Res.Culture));
            }
        }

        public string JobDateString
        {
            get { return this.Jobdate.ToString(Locale.Resources.Res.Culture); }
        }

        public string FailedItems 
        {
            get { return this._FailedItems; }
            set
            {
                if (_FailedItems == value) return;
                _FailedItems = value;
                OnPropertyChanged("FailedItems");
            }
        }

        public string CurrentTaskMessage
        {
            get { return _CurrentTaskMessage; }
            set
            {
                if (_CurrentTaskMessage == value) return;
                _CurrentTaskMessage = value;
                OnPropertyChanged("CurrentTaskMessage");
            }
        }

        public double MinValue
        {
            get { return _MinValue; }
            set
            {
                if (_MinValue == value) return;
                _MinValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public double MaxValue
        {
            get { return _MaxValue; }
            set
            {
                if (_MaxValue == value) return;
                _MaxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// ProgressStyleChange and DisPlayProgressValue are computed from this value, so their
        /// notifications are raised together with it.
        /// </summary>
        public int ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                if (_ProgressValue == value) return;
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
                OnPropertyChanged("ProgressStyleChange");
                OnPropertyChanged("DisPlayProgressValue");
            }
        }

        public string DisPlayProgressValue
        {
            get
            {
                // For example, a ProgressValue of 42 shows as "42 %".
                return ProgressValue.ToString() + " %";
            }
            
        }

        public bool ProgressStyleChange
        {
            get
            {
                // True while no progress has been reported, meaning the value is zero or below.
                if (ProgressValue <= 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Counts every service whose State is not Pass, so Pass marks a service as unselected. For
        /// example, five services with two at Pass give a count of 3 in the MSG_Selected text. A
        /// missing bundle or item list counts as zero.
        /// </summary>
        public string CheckCountString
        {
            get
            {
                CheckCount = 0;
                if (Bundle != null && Bundle.ItemList != null)
                {
                    Bundle.ItemList.ForEach(item =>
                        {
                            if (item.State != BatchServiceState.Pass)
                                CheckCount++;
                        });
                }
                return string.Format(Locale.Resources.Res.MSG_Selected, CheckCount);
            }

        }

        public bool ItemsAllCheck
        {
            get
            {
                // True only when no service is at Pass. An empty list yields true, and a missing
                // bundle or list yields false. The result is cached in _ItemsAllCheck, which the
                // setter compares against.
                if (this.Bundle == null || this.Bundle.ItemList == null)
                    return false;
                _ItemsAllCheck = true;
                
               if (Bundle != null && Bundle.ItemList != null)
               {
                Bundle.ItemList.ForEach(item =>
                    {
                        _ItemsAllCheck &= (item.State != BatchServiceState.Pass);
                    });
               }
                return _ItemsAllCheck;
            }
            set
            {
                // The comparison uses the value cached by the last get or set, not a fresh scan of
                // the items.
                if (value == _ItemsAllCheck)
                    return;

               if (Bundle != null && Bundle.ItemList != null)
               {
                  foreach (BatchService item in this.Bundle.ItemList)
                  {
                     // Services at CanNotTransfer keep their state. Selecting all moves the others
                     // to Unchecked, which still counts as selected because it is not Pass;
                     // clearing moves them to Pass.
                     if (item.State != BatchServiceState.CanNotTransfer)
                        item.State = (value ? BatchServiceState.Unchecked : BatchServiceState.Pass);
                  }
               }

                _ItemsAllCheck = value;
                OnPropertyChanged("ItemsAllCheck");
                // The count text depends on the same states, so it is refreshed with the
                // select-all flag.
                OnPropertyChanged("CheckCountString");
            }
        }

        /// <summary>
        /// Call this after changing a single service's State so the select-all flag and the count
        /// text are read again.
        /// </summary>
        public void UpdateCheckedProperty() 
        {
            OnPropertyChanged("ItemsAllCheck");
            OnPropertyChanged("CheckCountString");
        }

        public BatchServiceBundle Bundle
        {
            get { return _bundle; }
            set
            {
                _bundle = value;
                OnPropertyChanged("Bundle");
            }
        }

        public void initProgressManager(BatchServiceBundle _Bundle)
        {
            // Nothing is hooked unless the plugin host's manager is a ProgressManager and a bundle
            // is given. Each call adds another pair of subscriptions, and the bundle is told to
            // report through the same manager.
            var target = DeviceHost.PluginHost.BatChExportImportProgressManager as Common.MainUI.ProgressManager;
            if (target != null && _Bundle != null)
            {
                target.Registered += new Action<Interface.MainUI.ITaskProvider>(PM_Registered);
                target.DeRegistered += new Action<Interface.MainUI.ITaskProvider>(PM_DeRegistered);
                _Bundle.SetProgressManager(target);
            }
        }


        public void ModelToViewConversionSource(BatchServiceBundle _Bundle, bool IsImport)
        {
            // Only the model name is copied, with an empty string for a null bundle; no
            // notification is raised.
            DeviceModelName = (_Bundle == null) ? "" : _Bundle.ModelName;
        }

        public void ModelToViewTransferSource(BatchServiceBundle _Bundle)
        {
            // Unlike the conversion variant, this dereferences the bundle without a null check. It
            // also refreshes the guide and count bindings.
            DeviceModelName = _Bundle.ModelName;
            OnPropertyChanged("ExportingModelGuide");
            OnPropertyChanged("ImportingModelGuide");
            OnPropertyChanged("CheckCountString");
        }

        public void SetSupportBundle(BatchServiceBundle _supportbundle)
        {
            this.SupportBundle = _supportbundle;
        }

        void PM_Registered(Interface.MainUI.ITaskProvider obj)
        {
            // Every task the manager registers gets its Updated and Completed events hooked, so
            // progress from any registered task flows into this view model.
            AddTaskVM(obj);
        }

        void PM_DeRegistered(Interface.MainUI.ITaskProvider obj)
        {

        }
        void AddTaskVM(Interface.MainUI.ITaskProvider provider)
        {
            provider.Updated += new Action<Interface.MainUI.ITaskProvider>(provider_Updated);
            provider.Completed += new Action<Interface.MainUI.ITaskProvider>(provider_Completed);
        }

        void provider_Completed(Interface.MainUI.ITaskProvider obj)
        {
            // Removal works with new delegate instances because delegates over the same method and
            // target compare equal, so a finished task stops updating the progress fields.
            obj.Updated -= new Action<Interface.MainUI.ITaskProvider>(provider_Updated);
            obj.Completed -= new Action<Interface.MainUI.ITaskProvider>(provider_Completed);
        }

        void provider_Updated(Interface.MainUI.ITaskProvider obj)
        {
            // Copies the task's range, current position and title into the bound properties. Each
            // setter raises notifications only when its value changes.
            MinValue = obj.Min;
            MaxValue = obj.Max;
            ProgressValue = obj.Current;
            CurrentTaskMessage = obj.Title;
        }

        public ICommand StartCommand
        {
            get
            {
                if (_StartCommand == null)
                {
                    _StartCommand = new RelayCommand(
                    execute => this.StartCommand_Execute(),
                    canexecute => this.StartCommand_CanExecute());
                }
                return _StartCommand;
            }
        }

        public void StartCommand_Execute()
        {

        }

        public bool StartCommand_CanExecute()
        {
            // Enabled only when at least one service is not at Pass, that is, when something is
            // selected. A missing bundle or item list disables the command.
            if (this.Bundle != null && this.Bundle.ItemList != null)
            {
                bool bCanExe = false;

                foreach (BatchService service in this.Bundle.ItemList)
                {
                    if (service.State != BatchServiceState.Pass)
                    {
                        bCanExe = true;
                        break;
                    }
                }

                return bCanExe;
            }
            return false;
        }

        public ICommand DelleteFileCommand
        {
            get
            {
                if (_DelleteFileCommand == null)
                {
                    _DelleteFileCommand = new RelayCommand(DelleteFileCommand_Execute,
                        canexecute => { return true; });
                }

                return _DelleteFileCommand;
            }
        }

        public void DelleteFileCommand_Execute(object sender)
        {
            BatchServiceBundle bundle = sender as BatchServiceBundle;
            // Acts only when this instance is a BatchImportMenuViewModel and the parameter is a
            // bundle; otherwise the call does nothing.
            var importMenuViewModel = this as BatchImportMenuViewModel;
            
            if (importMenuViewModel == null || bundle == null)
                return;
            
            int currentSelectedIndex = importMenuViewModel.SelectedBundelIndex;
            // The index must be read before deletion, because afterwards the bundle is no longer
            // in Manager.
            int removedIndex = importMenuViewModel.Manager.IndexOf(bundle);

            importMenuViewModel.Manager.DeleteBundle(bundle);

            // The selection is adjusted only when the deleted bundle was the selected one. At
            // index 0 the index is assigned 0 again, so the setter loads whichever bundle now sits
            // there, or -1 when the list became empty. Otherwise the index steps back by one:
            // deleting the selected third bundle of three leaves index 1, which is valid for the
            // two that remain.
            if (removedIndex == currentSelectedIndex)
            {
                if (currentSelectedIndex == 0)
                {
                    importMenuViewModel.SelectedBundelIndex = importMenuViewModel.Manager.Count == 0 ? -1 : 0;
                }
                else
                {
                   importMenuViewModel.SelectedBundelIndex -= 1;
                }
            }
        }

    }

    public class BatchRestoreViewModel : BatchImportingExportingViewModel
    {
        public override string RuningModelGuide
        {
            
            get 
            {
                // Reading the running text refreshes DeviceModelName from TargetBundle, which must
                // not be null. It also prompts bindings to read the completion text again.
                DeviceModelName = TargetBundle.ModelName;
                OnPropertyChanged("CompletedModelGuide");
                return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_DataRestore, DeviceModelName).ToString();
            }
        }

        public override string CompletedModelGuide
        {
            get 
            {
                // Uses the connected device's model name from the host view model, or an empty
                // string when the host or its view model is missing.
                string deviceModelName = string.Empty;
                if (this.DeviceHost != null && this.DeviceHost.DeviceHostVM != null)
                {
                    deviceModelName = this.DeviceHost.DeviceHostVM.ModelName;
                }

                // Reading this getter consumes a user cancel. The first read after a cancelled
                // restore returns the cancel text and resets LastState to Ing and the flag to
                // false, so later reads return the completion text.
                if (BatchImportingExportingViewModel.IsUserCancelRestore && 
                    BatchImportingExportingViewModel.LastState == BatchServiceState.Cancel)
                {
                    BatchImportingExportingViewModel.LastState = BatchServiceState.Ing;
                    BatchImportingExportingViewModel.IsUserCancelRestore = false;
                    return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_RestoreCancelToDevice, deviceModelName).ToString();                    
                }

                else if (this.IsBnRSuccess() == false)
                {
                    return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_RestoreCompleteToDevice, deviceModelName).ToString();                    
                }

                return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_RestoreCompleteToDevice, deviceModelName).ToString();                
            }
        }

        public override void UpdatedCompletedModelGuideProperty()
        {
            OnPropertyChanged("CompletedModelGuide");
        }
    }

    /// <summary>
    /// Import list screen: Manager holds the saved bundles, and SelectedBundelIndex copies one of
    /// them into both SelectedBundle and Bundle.
    /// </summary>
    public class BatchImportMenuViewModel: BatchRestoreViewModel
    {
        private RelayCommand _batchimportStartCommand;

        public BatchServiceBundleManager Manager { get; set; }

        public BatchServiceBundle SelectedBundle { get; set; }

        private int _SelectedBundelIndex = -1;

        public int SelectedBundelIndex
        {
            get
            {
                return _SelectedBundelIndex;
            }
            set
            {
                // Only values below Manager.Count are accepted, so an empty or absent Manager
                // ignores every value, while negative values get through and clear the selection.
                // With a Count of 3, for example, 3 is ignored, 2 selects the third bundle, and -1
                // sets both properties to null.
                if (Manager != null && Manager.Count > value)
                {
                    _SelectedBundelIndex = value;
                    if (_SelectedBundelIndex < 0 || Manager.Count == 0)
                    {
                        Bundle = SelectedBundle = null;
                    }
                    else
                    {
                        Bundle = SelectedBundle = Manager[_SelectedBundelIndex];
                    }

                    // Refreshes DeviceModelName from the new selection, using an empty string when
                    // the selection was cleared.
                    ModelToViewConversionSource(SelectedBundle, true);

                    OnPropertyChanged("SelectedBundelIndex");
                    OnPropertyChanged("SelectedBundle");
                }
            }
        }

        public BatchImportMenuViewModel(DeviceHost deviceHost, Dictionary<BatchServiceType, string> supDic)
        {
            this.DeviceHost = deviceHost;
            // Loads the saved bundles through the host, then selects the first one and checks its
            // services against the support dictionary.
            InitManager(supDic);
        }

        public BatchImportMenuViewModel(DeviceHost deviceHost, BatchServiceBundleManager Manager)
        {
            this.DeviceHost = deviceHost;
            this.Manager = Manager;
        }

        public ICommand BatchimportStartCommand
        {
            get
            {
                if (_batchimportStartCommand == null)
                {
                    _batchimportStartCommand = new RelayCommand(
                    execute => this.BatchimportStartCommand_Execute());
                }
                return _batchimportStartCommand;
            }
        }

        public void BatchimportStartCommand_Execute()
        {
            // Calls CleanUpTheList on the selected bundle; with no selection nothing happens.
            if (SelectedBundle != null)
                SelectedBundle.CleanUpTheList();
        }

        public void InitManager(Dictionary<BatchServiceType, string> supDic)
        {
            this.Manager = BatchServiceBundleManagerHelper.LoadManager(this.DeviceHost);
            
            if (this.Manager.Count > 0)
            {
                // The index setter that follows assigns Manager[0] to SelectedBundle again and
                // also sets Bundle. Validation runs only when at least one bundle exists.
                this.SelectedBundle = this.Manager[0];
                this.SelectedBundelIndex = 0;
                this.Manager.ValidateCanNotTransferService(supDic);
            }
        }
    }

    public class BatchExportMenuViewModel : BatchRestoreViewModel
    {
        private RelayCommand _batchExportStartCommand;
        public BatchExportMenuViewModel(DeviceHost deviceHost, BatchServiceBundle targetBundle)
        {
            this.DeviceHost = deviceHost;
            // Bundle and TargetBundle share one instance, so the selection counts and the progress
            // both refer to the bundle being exported. Its progress is hooked to the host's
            // manager here.
            Bundle = this.TargetBundle = targetBundle;
            initProgressManager(TargetBundle);
        }

        public ICommand BatchExportStartCommand
        {
            get
            {
                if (_batchExportStartCommand == null)
                {
                    _batchExportStartCommand = new RelayCommand(
                    execute => this.BatchExportStartCommand_Execute());
                }
                return _batchExportStartCommand;
            }
        }

        public void BatchExportStartCommand_Execute()
        {
            if(TargetBundle != null)
                TargetBundle.CleanUpTheList();

            // The finished handler is attached before Export runs, so it is already in place when
            // the export reports completion. It reloads the saved manager, appends this bundle and
            // saves the manager. Each execution attaches one more handler.
            TargetBundle.BatchItemImportExport_Finished += (sender, saveFailerReason) =>
                {
                    var manager = BatchServiceBundleManagerHelper.LoadManager(this.DeviceHost);
                    manager.Add(TargetBundle);
                    BatchServiceBundleManagerHelper.SaveInformation(manager);
                };
            this.TargetBundle.Export();
        }
    }

    public class BatchBackupViewModel : BatchImportingExportingViewModel
    {
        public override string RuningModelGuide
        {
            get 
            {
                // Reading the running text fills DeviceModelName, which the completion text below
                // uses.
                DeviceModelName = TargetBundle.ModelName;
                OnPropertyChanged("CompletedModelGuide");
                return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_DataBackup, DeviceModelName).ToString();
            }
        }

        public override string CompletedModelGuide
        {
            get 
            {
                // As in the restore view model, the first read after a user cancel returns the
                // cancel text and resets LastState and the flag, so later reads return the
                // completion text.
                if (BatchImportingExportingViewModel.IsUserCancelBackUp && 
                    BatchImportingExportingViewModel.LastState == BatchServiceState.Cancel)
                {
                    BatchImportingExportingViewModel.LastState = BatchServiceState.Ing;
                    BatchImportingExportingViewModel.IsUserCancelBackUp = false; 
                    return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_BackupUserCancel, DeviceModelName).ToString();
                }
                else if (this.IsBnRSuccess() == false)
                {
                    return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_CompleteDataBackup, DeviceModelName).ToString();
                }

                return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_CompleteDataBackup, DeviceModelName).ToString();
            }
        }

        public override void UpdatedCompletedModelGuideProperty()
        {
            OnPropertyChanged("CompletedModelGuide");
        }
    }
    public class BatchTransferViewModel: BatchImportingExportingViewModel
    {
        /// <summary>
        /// Transfer texts come only from DeviceModelName. The completion text has no cancel branch
        /// and leaves the shared flags untouched.
        /// </summary>
        public override string RuningModelGuide
        {
            get
            {
                DeviceModelName = TargetBundle.ModelName;
                OnPropertyChanged("CompletedModelGuide");
                return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_SyncTransfering, DeviceModelName).ToString();
            }
        }

        public override string CompletedModelGuide
        {
            get 
            {
                return (new System.Text.StringBuilder()).AppendFormat(Locale.Resources.Res.MSG_SyncTransferCompleted, DeviceModelName).ToString();
            }
        }

        public override void UpdatedCompletedModelGuideProperty()
        {
            
        }
    }
}
