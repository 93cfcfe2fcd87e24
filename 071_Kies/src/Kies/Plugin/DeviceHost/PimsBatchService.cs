/*
 * Runs batch import, export and device-to-device export of personal data (contacts, calendar, S
 * Planner, tasks, messages, memos) through a per-kind workspace view model. Each subclass
 * overrides ViewModel to lazily build the matching view model from DeviceHost and FilePath.
 * Import, Export and ExportToOtherDevice subscribe TaskManager_EndAllTasksEventForPimsImportExport
 * to the view model's EndAllTasksEvent and then start the work. When the tasks finish, that
 * handler copies counts, unsubscribes, disposes the view model and turns the TaskResult into a
 * result state and fail reason for EndBatchService. Cancel closes the progress with the same
 * cancel message the handler recognises.
 */
using DeviceHost.Pims;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.MVVM;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;


namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Base for the per-kind services; by itself ViewModel just returns the backing field, so a
    /// usable view model comes from a subclass override that fills _viewMoel.
    /// </summary>
    public class PimsBatchService : BatchService
    {
        /// <summary>
        /// Backing field shared with every subclass override; it is filled on the first ViewModel
        /// read and kept afterwards, so later FilePath changes do not reach an already built view
        /// model.
        /// </summary>
        [XmlIgnore]
        protected PimsWorkspaceViewModel _viewMoel;

        [XmlIgnore]
        public virtual PimsWorkspaceViewModel ViewModel
        {
            get { return this._viewMoel; }
        }

        /// <summary>
        /// Reads and writes through Information; the setter assigns only when the value differs.
        /// </summary>
        public int AccountCount
        {
            get
            {
                return this.Information.AccountCount;
            }
            set
            {
                if (this.Information.AccountCount != value)
                {
                    this.Information.AccountCount = value;
                }
            }
        }

        /// <summary>
        /// The file check comes first, so a missing file ends the batch with FileNotExist before
        /// any view model is built.
        /// </summary>
        public override void Import()
        {
            if (System.IO.File.Exists(this.FilePath) == false)
            {
                this.EndBatchService(BatchServiceResultState.Fail, BatchServiceSaveFailReason.FileNotExist);
                return;
            }

            if (ViewModel == null)
                return;

            // The handler is attached before the import starts so that a completion raised while
            // ImportBatchExportedFile runs is still delivered.
            this.ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);
            this.ViewModel.ImportBatchExportedFile(this.FilePath);
        }

        public override void Export()
        {
            if (ViewModel == null)
                return;

            // Same pattern as Import: subscribe to the completion event, then start writing the
            // file.
            ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);
            ViewModel.ExportToFile();
        }

        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            if (ViewModel == null)
                return;

            // Subscribe first, then export to the target device given by deviceHelper.
            ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);
            ViewModel.ExportToDevice(deviceHelper);
        }

        /// <summary>
        /// Completion handler for all three operations. It first harvests item, account and
        /// importing counts plus the file size from the view model, because the view model is
        /// disposed right after. It then maps the outcome: a missing or non-TaskResult sender or a
        /// successful result gives Successed/Success, and a failed result with a message is
        /// classified by the branch chain below.
        /// </summary>
        public void TaskManager_EndAllTasksEventForPimsImportExport(object sender, EventArgs e)
        {
            if (this.ViewModel != null)
            {
                this.ItemsCount = this.ViewModel.CurrentServiceItemCount;
                this.AccountCount = this.ViewModel.CurrentServiceAccountCount;
                this.ImportingItemsCount = this.ViewModel.ImportingItemCount;
                // Measured after the tasks finish, so for an export this is the size of the file
                // just written.
                this.FileSize = BatchServiceBundleManagerHelper.GetFileSize(this.FilePath);

                if (ViewModel.TaskManager != null)
                {
                    // Removing a new delegate works because C# delegate equality compares target
                    // and method, so this detaches the handler added at the start and a reused
                    // view model will not call it twice.
                    this.ViewModel.TaskManager.EndAllTasksEvent -= new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);
                }

                this.ViewModel.Dispose();
            }

            // The sender is expected to be the task result; any other sender type leaves t null
            // and the result stays Successed.
            PimsWorkspaceViewModel.PimsTaskManager.TaskResult t = sender as PimsWorkspaceViewModel.PimsTaskManager.TaskResult;

            BatchServiceResultState resultState = BatchServiceResultState.Successed;
            BatchServiceSaveFailReason failReason = BatchServiceSaveFailReason.Success;

            // Branch order matters: the first matching test wins. For example a message containing
            // MemoryFull while _isLocalMemoryFull is set reports LocalMemoryFull, not the device
            // memory outcome.
            if (t != null && !t.IsSuccess)
            {
                if (!string.IsNullOrEmpty(t.ErrMessage))
                {
                    Trace.Write(string.Format("일괄가져오기 실패사유 : {0}", t.ErrMessage));
                    // This literal is the same string Cancel passes to ProgressClose, so a user
                    // cancel is reported as Cancel/UserCancel and also moves State to Cancel.
                    if (!string.IsNullOrEmpty(t.ErrMessage) && t.ErrMessage.Equals("사용자가 취소함"))
                    {
                        this.State = BatchServiceState.Cancel;
                        resultState = BatchServiceResultState.Cancel;
                        failReason = BatchServiceSaveFailReason.UserCancel;
                    }
                    else if (!string.IsNullOrEmpty(t.ErrMessage) && t.ErrMessage.Equals("NoDataToSave"))
                    {
                        resultState = BatchServiceResultState.Fail;
                        failReason = BatchServiceSaveFailReason.NoDataToSave;
                    }
                    else if (!string.IsNullOrEmpty(t.ErrMessage) && t.ErrMessage.Equals("CallingWhileProcess"))
                    {
                        resultState = BatchServiceResultState.Fail;
                        failReason = BatchServiceSaveFailReason.CallingWhileProcess;
                    }
                    else if (!string.IsNullOrEmpty(t.ErrMessage) && t.ErrMessage.ToLowerInvariant().Contains("timeout"))
                    {
                        // A message containing timeout in any letter case only raises
                        // CheckIsObexTimeOut; resultState and failReason keep their
                        // Successed/Success defaults.
                        this.CheckIsObexTimeOut = true;
                    }
                    else if (_isLocalMemoryFull)
                    {
                        resultState = BatchServiceResultState.Fail;
                        failReason = BatchServiceSaveFailReason.LocalMemoryFull;
                    }
                    else if (!string.IsNullOrEmpty(t.ErrMessage) && t.ErrMessage.Contains("MemoryFull"))
                    {
                        // bf is true only when a device is attached and GetAsyncPimsSupport
                        // returns non-null; a null DeviceHelper or Device gives false.
                        bool bf = (DeviceHelper != null && DeviceHelper.Device != null ? (DeviceHelper.Device.GetAsyncPimsSupport() != null) : false);
                        // MemoryFull outside a backup and without that support counts as a partial
                        // success capped by the device maximum; otherwise it is a device error and
                        // _isDeviceMemoryFull is set.
                        if ((DeviceHostVM.IsBackUpData == false) && (bf == false))
                        {
                            resultState = BatchServiceResultState.PartialSuccess;
                            failReason = BatchServiceSaveFailReason.PartialSuccessMaxcount;
                        }
                        else
                        {
                            resultState = BatchServiceResultState.Fail;
                            failReason = BatchServiceSaveFailReason.DeviceError;
                            _isDeviceMemoryFull = true;
                        }
                    }
                    else
                    {
                        resultState = BatchServiceResultState.Fail;
                        failReason = BatchServiceSaveFailReason.ComputerError;
                    }
                }
            }
            else if (t != null && t.IsSuccess)
            {
                // On success an overflow flag on the device helper downgrades the result to
                // PartialSuccess while failReason stays Success.
                if (this.DeviceHost.DeviceHelper.bIsPimsOverFlow)
                {
                    resultState = BatchServiceResultState.PartialSuccess;
                    // The flag is cleared once read so the next batch does not inherit the partial
                    // state.
                    this.DeviceHost.DeviceHelper.bIsPimsOverFlow = false;
                }
            }

            // Every path through the handler ends the batch exactly once here with the chosen
            // state and reason.
            this.EndBatchService(resultState, failReason);
        }

        public override void Cancel()
        {
            if (ViewModel != null)
            {
                // Passes the cancel text matched in the completion handler, then detaches and
                // disposes just as the handler does.
                ViewModel.ProgressClose(false, true, "사용자가 취소함");

                if (ViewModel.TaskManager != null)
                {
                    this.ViewModel.TaskManager.EndAllTasksEvent -= new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);
                }

                this.ViewModel.Dispose();
            }

        }


    }

    public class ContactsBatchService : PimsBatchService
    {
        /// <summary>
        /// Unlike the other kinds, the file path goes into the constructor rather than through
        /// SettingForBatchImportExport. Returns null while DeviceHost is null.
        /// </summary>
        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                if (this._viewMoel == null && this.DeviceHost != null)
                    this._viewMoel = new PhonebookWorkspaceViewModel(this.DeviceHost, false, true, this.FilePath);
                return this._viewMoel;
            }
        }

        public ContactsBatchService()
            : base()
        {
            this.Type = BatchServiceType.Contacts;
            this.FileName = "Contacts.spb";
        }

        public ContactsBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        /// <summary>
        /// Chains to base() rather than this(), so Type is set here and DeviceHost stays unset
        /// until assigned; until then ViewModel is null and the operations return early.
        /// </summary>
        public ContactsBatchService(string FolderPath, string FileName)
            : base()
        {
            Type = BatchServiceType.Contacts;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }



    }

    public class CalendarBatchService : PimsBatchService
    {
        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                // Built once on first read; DeviceHost must be set before then, or null is
                // returned and built again on a later read.
                if (this._viewMoel == null && this.DeviceHost != null)
                {
                    this._viewMoel = new CalendarWorkspaceViewModel(this.DeviceHost, false, true);
                    this._viewMoel.SettingForBatchImportExport(this.FilePath);
                }
                return this._viewMoel;
            }
        }

        public CalendarBatchService()
            : base()
        {
            this.Type = BatchServiceType.Calendar;
            this.FileName = "Calendar.ssc";
        }

        public CalendarBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        public CalendarBatchService(string FolderPath, string FileName)
            : base()
        {
            Type = BatchServiceType.Calendar;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

        /// <summary>
        /// Device-to-device export: the CALENDAR group is added before the view model is touched,
        /// then a second view model bound to the target deviceHelper is placed in _theOther before
        /// ExportToDevice runs.
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            AddCalendarTodoGroupToMirrorDB("CALENDAR");
            if (ViewModel == null)
                return;

            ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);

            ViewModel._theOther = new CalendarWorkspaceViewModel(this.DeviceHost, deviceHelper);
            ViewModel.ExportToDevice(deviceHelper);
        }

        /// <summary>
        /// Adds the CALENDAR group before the shared import path runs.
        /// </summary>
        public override void Import()
        {
            AddCalendarTodoGroupToMirrorDB("CALENDAR");
            base.Import();
        }

        public override void Export()
        {
            AddCalendarTodoGroupToMirrorDB("CALENDAR");
            base.Export();
        }

    }

    public class SPlannerBatchService : PimsBatchService
    {

        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                if (this._viewMoel == null && this.DeviceHost != null)
                {
                    // Same calendar view model type as CalendarBatchService, built with one extra
                    // true argument for this kind.
                    this._viewMoel = new CalendarWorkspaceViewModel(this.DeviceHost, false, true, true);
                    this._viewMoel.SettingForBatchImportExport(this.FilePath);
                }
                return this._viewMoel;
            }
        }

        public SPlannerBatchService()
            : base()
        {
            this.Type = BatchServiceType.SPlanner;
            this.FileName = "SPlanner.ssc";
        }

        public SPlannerBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        public SPlannerBatchService(string FolderPath, string FileName)
            : base()
        {
            Type = BatchServiceType.SPlanner;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

        /// <summary>
        /// Registers both the CALENDAR and TASK groups, since this kind covers both, then exports
        /// with a calendar view model as _theOther.
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            AddCalendarTodoGroupToMirrorDB("CALENDAR");
            AddCalendarTodoGroupToMirrorDB("TASK");
            if (ViewModel == null)
                return;

            ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);

            ViewModel._theOther = new CalendarWorkspaceViewModel(this.DeviceHost, deviceHelper);
            ViewModel.ExportToDevice(deviceHelper);
        }

        /// <summary>
        /// Both groups are added before the base import checks the file.
        /// </summary>
        public override void Import()
        {
            AddCalendarTodoGroupToMirrorDB("CALENDAR");
            AddCalendarTodoGroupToMirrorDB("TASK");
            base.Import();
        }

        public override void Export()
        {
            AddCalendarTodoGroupToMirrorDB("CALENDAR");
            AddCalendarTodoGroupToMirrorDB("TASK");
            base.Export();
        }
    }

    public class TaskIBatchService : PimsBatchService
    {
        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                if (this._viewMoel == null && this.DeviceHost != null)
                {
                    // Task view model, filled once and then reused for the rest of the batch.
                    this._viewMoel = new TaskWorkspaceViewModel(this.DeviceHost, false, true);
                    this._viewMoel.SettingForBatchImportExport(this.FilePath);
                }
                return this._viewMoel;
            }
        }

        public TaskIBatchService()
            : base()
        {
            this.Type = BatchServiceType.Task;
            this.FileName = "Task.std";
        }

        public TaskIBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        public TaskIBatchService(string FolderPath, string FileName)
            : base()
        {
            Type = BatchServiceType.Task;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

        /// <summary>
        /// Only the TASK group is added; _theOther is a task view model bound to the target device.
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            AddCalendarTodoGroupToMirrorDB("TASK");
            if (ViewModel == null)
                return;

            ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);

            ViewModel._theOther = new TaskWorkspaceViewModel(this.DeviceHost, deviceHelper);
            ViewModel.ExportToDevice(deviceHelper);
        }

        public override void Import()
        {
            AddCalendarTodoGroupToMirrorDB("TASK");
            base.Import();
        }

        public override void Export()
        {
            AddCalendarTodoGroupToMirrorDB("TASK");
            base.Export();
        }

    }

    /// <summary>
    /// Message batches also record SMS and MMS counts, kept in a MessageInformation object that
    /// replaces Information in both constructors.
    /// </summary>
    public class MessageBatchService : PimsBatchService
    {
        public int SmsCount
        {
            get
            {
                // The as cast gives null when Information is not a MessageInformation, so a read
                // or write then throws NullReferenceException; the constructors set it up first.
                return (this.Information as MessageInformation).SMSCount;
            }
            set
            {
                (this.Information as MessageInformation).SMSCount = value;
            }
        }

        public int MmsCount
        {
            get
            {
                return (this.Information as MessageInformation).MMSCount;
            }
            set
            {
                (this.Information as MessageInformation).MMSCount = value;
            }
        }

        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                if (this._viewMoel == null && this.DeviceHost != null)
                {
                    this._viewMoel = new MessageWorkspaceViewModel(this.DeviceHost, false, true);
                    this._viewMoel.SettingForBatchImportExport(this.FilePath);
                }
                return this._viewMoel;
            }
        }

        public MessageBatchService()
            : base()
        {
            // Information is replaced before SmsCount and MmsCount are written, since those
            // setters cast it to MessageInformation.
            this.Information = new MessageInformation();
            this.Type = BatchServiceType.Message;
            this.FileName = "Message.sme";
            this.SmsCount = 0;
            this.MmsCount = 0;
        }

        public MessageBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        public MessageBatchService(string FolderPath, string FileName)
            : base()
        {
            // Needed here too because this constructor chains to base() and not this().
            this.Information = new MessageInformation();
            Type = BatchServiceType.Message;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

        /// <summary>
        /// Unlike the calendar kinds, no group is added before building the message view model for
        /// the target device.
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            if (ViewModel == null)
                return;

            ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndAllTasksEventForPimsImportExport);

            ViewModel._theOther = new MessageWorkspaceViewModel(this.DeviceHost, deviceHelper);
            ViewModel.ExportToDevice(deviceHelper);
        }

        /// <summary>
        /// Adds a message-specific handler in front of the one base.Export adds.
        /// </summary>
        public override void Export()
        {
            if (ViewModel == null)
                return;

            // Multicast delegates run in subscription order, so this handler reads SMS and MMS
            // counts before the base handler disposes the view model.
            this.ViewModel.TaskManager.EndAllTasksEvent += new EventHandler(TaskManager_EndMessageTasksEventForExport);
            base.Export();
        }

        /// <summary>
        /// Copies the per-kind counts from the message view model and then detaches itself, leaving
        /// the shared handler to end the batch.
        /// </summary>
        void TaskManager_EndMessageTasksEventForExport(object sender, EventArgs e)
        {
            if (this.ViewModel != null)
            {
                this.SmsCount = (this.ViewModel as MessageWorkspaceViewModel).SMSItemsCount;
                this.MmsCount = (this.ViewModel as MessageWorkspaceViewModel).MMSItemsCount;
            }
            // ViewModel here is the cached instance, so this reaches the same task manager that
            // raised the event.
            if (ViewModel.TaskManager != null)
            {
                this.ViewModel.TaskManager.EndAllTasksEvent -= new EventHandler(TaskManager_EndMessageTasksEventForExport);
            }
        }
    }

    public class MemoBatchService : PimsBatchService
    {
        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                if (this._viewMoel == null && this.DeviceHost != null)
                {
                    // Memo view model, created once per service and reused.
                    this._viewMoel = new MemoWorkspaceViewModel(this.DeviceHost, false, true);
                    this._viewMoel.SettingForBatchImportExport(this.FilePath);
                }
                return this._viewMoel;
            }
        }

        public MemoBatchService()
            : base()
        {
            this.Type = BatchServiceType.Memo;
            this.FileName = "Memo.smm";
        }

        public MemoBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        public MemoBatchService(string FolderPath, string FileName)
            : base()
        {
            Type = BatchServiceType.Memo;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }
    }

    public class SMemoBatchService : PimsBatchService
    {
        public override PimsWorkspaceViewModel ViewModel
        {
            get
            {
                if (this._viewMoel == null && this.DeviceHost != null)
                {
                    // Same lazy pattern as the other kinds, with the file path applied right after
                    // construction.
                    this._viewMoel = new SMemoWorkspaceViewModel(this.DeviceHost, false, true);
                    this._viewMoel.SettingForBatchImportExport(this.FilePath);
                }
                return this._viewMoel;
            }
        }

        /// <summary>
        /// Default file name for this kind; the two-argument constructor takes folder and file name
        /// from the caller.
        /// </summary>
        public SMemoBatchService()
            : base()
        {
            this.Type = BatchServiceType.SMemo;
            this.FileName = "SMemo.ssm";
        }

        public SMemoBatchService(Kies.Interface.Framework.IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        public SMemoBatchService(string FolderPath, string FileName)
            : base()
        {
            Type = BatchServiceType.SMemo;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }
    }
}
