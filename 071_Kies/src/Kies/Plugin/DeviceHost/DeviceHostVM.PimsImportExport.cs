/*
 * Each public handler sends one PIMS kind to a workspace view model made on first use, then to one
 * of three shared paths: RunPimsImport, RunPimsExport or PimsTransferToDevice. When a run starts,
 * that path marks the kind's row on the import, export or transfer tab through SetIsProcessing.
 * Later, the workspace's end-of-tasks event clears all three tabs through SetPimsProcessingEnd.
 * Workspaces are cached in the VM fields, so import, export and transfer of a kind share one
 * instance and one end handler. MakePimsImportExportItemList builds the page rows from the same
 * commands.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DeviceHost.Pims;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost
{
    // The PIMS import, export and send-to-the-other-device handlers of the device page (in the
    // manner of PhonebookImportCommand_Execute_Main): each kind keeps one workspace view model,
    // runs its file import or export through it (or the BAT test path with the given file), and
    // marks the kind as processing on its tab until the workspace's tasks end.
    public partial class DeviceHostVM
    {
        #region Phonebook
        public void PhonebookExportCommand_Execute_Main(string path)
        {
            // Only the phonebook export reports back. The button is disabled when a user export
            // has started and comes back in PhonebookTaskManager_EndAllTasksEvent. The BAT path
            // returns false, so the button stays enabled there.
            if (RunPimsExport(PhonebookWorkspace, Res.MNU_Phonebook, path))
            {
                IsEnablePhonebookButton = false;
            }
        }

        /// <summary>The phonebook workspace, made as PhonebookImportCommand_Execute_Main makes it.</summary>
        private PhonebookWorkspaceViewModel PhonebookWorkspace
        {
            get
            {
                // Unlike the other kinds, this workspace is hooked to a named handler that also
                // restores IsEnablePhonebookButton. Because it is made only once, the handler is
                // attached only once.
                if (PhonebookVM == null)
                {
                    PhonebookVM = new PhonebookWorkspaceViewModel(this.DeviceHost);
                    PhonebookVM.IsWifiAutoBackup = false;
                    PhonebookVM.TaskManager.EndAllTasksEvent += new EventHandler(PhonebookTaskManager_EndAllTasksEvent);
                }
                return PhonebookVM;
            }
        }

        /// <summary>
        /// The phonebook workspace's tasks have all ended: the import/export line stops and the
        /// buttons come back.
        /// </summary>
        private void PhonebookTaskManager_EndAllTasksEvent(object sender, EventArgs e)
        {
            // IsEnablePhonebookButton is set at once, while SetPimsProcessingEnd only queues the
            // clearing of the tab lines to run later on the UI thread.
            SetPimsProcessingEnd(Res.MNU_Phonebook);
            IsEnablePhonebookButton = true;
        }
        #endregion

        #region Calendar, task, message, memo
        /// <summary>
        /// Calendar, task, memo and SMemo runs need no button handling: they only hand their
        /// workspace and title to the shared paths.
        /// </summary>
        public void CalendarImportCommand_Execute(string path)
        {
            RunPimsImport(CalendarWorkspace, Res.MNU_Schedule, false, path);
        }

        public void CalendarExportCommand_Execute(string path)
        {
            RunPimsExport(CalendarWorkspace, Res.MNU_Schedule, path);
        }

        public void TodoImportCommand_Execute(string path)
        {
            RunPimsImport(TaskWorkspace, Res.MNU_TodoString, false, path);
        }

        public void TodoExportCommand_Execute(string path)
        {
            RunPimsExport(TaskWorkspace, Res.MNU_TodoString, path);
        }

        public void MessageImportCommand_Execute(string path)
        {
            // The message import button is disabled before the import. It comes back when Import
            // returns false in RunPimsImport or when the workspace's tasks all end; in BAT test
            // mode only the latter applies.
            IsEnableMessageImportButton = false;
            RunPimsImport(MessageWorkspace, Res.MNU_Message, false, path);
        }

        public void MessageExportCommand_Execute(string path)
        {
            RunPimsExport(MessageWorkspace, Res.MNU_Message, path);
        }

        /// <summary>
        /// Only the memo import takes supportAsyncObex from its caller; the other imports pass
        /// false, and so does the page's MemoImportCommand.
        /// </summary>
        public void MemoImportCommand_Main(bool supportAsyncObex, string path)
        {
            RunPimsImport(MemoWorkspace, Res.MNU_Memo, supportAsyncObex, path);
        }

        public void MemoExportCommand_Main(string path)
        {
            RunPimsExport(MemoWorkspace, Res.MNU_Memo, path);
        }

        public void SMemoImportCommand_Main(string path)
        {
            RunPimsImport(SMemoWorkspace, Res.MNU_SMemo, false, path);
        }

        public void SMemoExportCommand_Main(string path)
        {
            RunPimsExport(SMemoWorkspace, Res.MNU_SMemo, path);
        }

        // Each kind's workspace, made (and hooked to end its processing line) on first use.
        private CalendarWorkspaceViewModel CalendarWorkspace
        {
            // The ?? assignment makes the workspace on the first read only, so later reads return
            // the cached one and don't attach the end handler again.
            get { return CalendarVM ?? (CalendarVM = NewHooked(new CalendarWorkspaceViewModel(this.DeviceHost), Res.MNU_Schedule)); }
        }

        private TaskWorkspaceViewModel TaskWorkspace
        {
            get { return TaskVM ?? (TaskVM = NewHooked(new TaskWorkspaceViewModel(this.DeviceHost), Res.MNU_TodoString)); }
        }

        private MessageWorkspaceViewModel MessageWorkspace
        {
            get { return MessageVM ?? (MessageVM = NewHooked(new MessageWorkspaceViewModel(this.DeviceHost), Res.MNU_Message)); }
        }

        private MemoWorkspaceViewModel MemoWorkspace
        {
            get { return MemoVM ?? (MemoVM = NewHooked(new MemoWorkspaceViewModel(this.DeviceHost), Res.MNU_Memo)); }
        }

        private SMemoWorkspaceViewModel SMemoWorkspace
        {
            get { return SMemoVM ?? (SMemoVM = NewHooked(new SMemoWorkspaceViewModel(this.DeviceHost), Res.MNU_SMemo)); }
        }

        /// <summary>
        /// Returns the same instance it was given, so a workspace can be hooked inside the ??
        /// expression that stores it.
        /// </summary>
        private T NewHooked<T>(T vm, string title) where T : PimsWorkspaceViewModel
        {
            HookPimsEnd(vm, title);
            return vm;
        }

        /// <summary>Stops the kind's processing line when all of its workspace's tasks end.</summary>
        private void HookPimsEnd(PimsWorkspaceViewModel vm, string title)
        {
            // Every workspace made through this hook gets IsWifiAutoBackup set to false, matching
            // the phonebook workspace.
            vm.IsWifiAutoBackup = false;
            // The lambda captures title, so each workspace's end clears only its own kind's rows;
            // for example, the calendar workspace clears the Res.MNU_Schedule rows.
            vm.TaskManager.EndAllTasksEvent += (sender, e) =>
            {
                SetPimsProcessingEnd(title);
                // Comparing against the same resource string picks out the message workspace,
                // whose import button MessageImportCommand_Execute disabled.
                if (title == Res.MNU_Message)
                {
                    IsEnableMessageImportButton = true;
                }
            };
        }

        /// <summary>
        /// Imports a file into the device through the workspace: the given file in BAT test mode,
        /// the file the user picks otherwise.
        /// </summary>
        private void RunPimsImport(PimsWorkspaceViewModel vm, string title, bool supportAsyncObex, string path)
        {
            // Both flags are written on every call because the workspace is reused: a memo import
            // with true followed by one with false must not keep the old value.
            vm.IsSupportAsyncObex = supportAsyncObex;
            // BAT test mode is read from DeviceHost on each run rather than fixed when the
            // workspace is made.
            vm.IsInBATTest = this.DeviceHost.isBAT_TestMode;
            if (vm.IsInBATTest)
            {
                // The BAT path uses the given path and never marks the tab as processing.
                vm.BATTest_Import(path, string.Empty, null);
            }
            else if (vm.Import())
            {
                // Import returning true means the user's import started, so the import tab shows
                // the kind as processing until the end event clears it.
                SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, title, true, true, true);
            }
            else if (title == Res.MNU_Message)
            {
                // When Import returns false, the button disabled by MessageImportCommand_Execute
                // is turned back on at once.
                IsEnableMessageImportButton = true;
            }
        }

        /// <summary>
        /// Exports the device's items of the kind to a file, as RunPimsImport does; true when the
        /// user's export started (its line shows processing).
        /// </summary>
        private bool RunPimsExport(PimsWorkspaceViewModel vm, string title, string path)
        {
            vm.IsInBATTest = this.DeviceHost.isBAT_TestMode;
            if (vm.IsInBATTest)
            {
                // The BAT export falls through to return false, so callers treat it as not
                // started.
                vm.BATTest_ExportToFile(path, string.Empty);
            }
            else if (vm.ExportToFile())
            {
                SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, true, false, true);
                return true;
            }
            return false;
        }

        /// <summary>Ends the processing line of the kind on whichever tab it ran.</summary>
        private void SetPimsProcessingEnd(string title)
        {
            // BeginInvoke posts the clearing to the application's dispatcher, so it runs on the UI
            // thread whichever thread raised the end event, and only after the handler has
            // returned.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The title alone doesn't say which tab the kind ran on, so all three tabs are
                // cleared.
                SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, title, true, true, false);
                SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, true, false, false);
                SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, title, true, false, false);
            }));
        }
        #endregion

        #region PIMS rows of the import/export page
        public ICommand PhonebookExportCommand
        {
            // Every page command passes string.Empty as the path. Only the BAT path reads it,
            // because the workspace's Import and ExportToFile take no path.
            get { return _phonebookExportCommand ?? (_phonebookExportCommand = new RelayCommand(execute => PhonebookExportCommand_Execute_Main(string.Empty))); }
        }

        public ICommand CalendarImportCommand
        {
            get { return _calendarImportCommand ?? (_calendarImportCommand = new RelayCommand(execute => CalendarImportCommand_Execute(string.Empty))); }
        }

        public ICommand CalendarExportCommand
        {
            get { return _calendarExportCommand ?? (_calendarExportCommand = new RelayCommand(execute => CalendarExportCommand_Execute(string.Empty))); }
        }

        public ICommand TodoImportCommand
        {
            get { return _todoImportCommand ?? (_todoImportCommand = new RelayCommand(execute => TodoImportCommand_Execute(string.Empty))); }
        }

        public ICommand TodoExportCommand
        {
            get { return _todoExportCommand ?? (_todoExportCommand = new RelayCommand(execute => TodoExportCommand_Execute(string.Empty))); }
        }

        public ICommand MessageImportCommand
        {
            get { return _messageImportCommand ?? (_messageImportCommand = new RelayCommand(execute => MessageImportCommand_Execute(string.Empty))); }
        }

        public ICommand MessageExportCommand
        {
            get { return _messageExportCommand ?? (_messageExportCommand = new RelayCommand(execute => MessageExportCommand_Execute(string.Empty))); }
        }

        public ICommand MemoImportCommand
        {
            get { return _memoImportCommand ?? (_memoImportCommand = new RelayCommand(execute => MemoImportCommand_Main(false, string.Empty))); }
        }

        public ICommand MemoExportCommand
        {
            get { return _memoExportCommand ?? (_memoExportCommand = new RelayCommand(execute => MemoExportCommand_Main(string.Empty))); }
        }

        public ICommand SMemoImportCommand
        {
            get { return _smemoImportCommand ?? (_smemoImportCommand = new RelayCommand(execute => SMemoImportCommand_Main(string.Empty))); }
        }

        public ICommand SMemoExportCommand
        {
            get { return _smemoExportCommand ?? (_smemoExportCommand = new RelayCommand(execute => SMemoExportCommand_Main(string.Empty))); }
        }

        /// <summary>
        /// Lists the PIMS kinds the device takes (as TogglePIMSButtons shows them) on the
        /// import/export page, each with its import and export command. The backup page's
        /// supported kinds (GetSupportDic) and the batch bundles are read from this list.
        /// </summary>
        private void MakePimsImportExportItemList()
        {
            // Cleared first so a rebuild never duplicates rows; with no device the list stays
            // empty.
            ImportExportPimsItemsList.Clear();
            if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
            {
                return;
            }
            IDeviceInfo device = this.DeviceHost.DeviceHelper.Device;

            if (PhonebookVisibility == Visibility.Visible)
            {
                AddPimsRow(Res.MNU_Phonebook, "Phonebook", PhonebookImportCommand, PhonebookExportCommand);
            }
            if (CalendarVisibility == Visibility.Visible)
            {
                AddPimsRow(Res.MNU_Schedule, "Calendar", CalendarImportCommand, CalendarExportCommand);
            }
            if (TodoVisibility == Visibility.Visible)
            {
                AddPimsRow(Res.MNU_TodoString, "Task", TodoImportCommand, TodoExportCommand);
            }
            if (MessageVisibility == Visibility.Visible)
            {
                AddPimsRow(Res.MNU_Message, "Message", MessageImportCommand, MessageExportCommand);
            }
            // A device with PROFILECATEGORY_SUPPORT_NA10M gets the TMemo row with the TMemo2
            // commands whatever MemoVisibility says. Only other devices fall back to the Memo row,
            // and only when it is visible.
            if (device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_NA10M))
            {
                AddPimsRow(Res.MNU_Memo, "TMemo", ImportTMemo2_ClickCommand, ExportTMemo2_ClickCommand);
            }
            else if (MemoVisibility == Visibility.Visible)
            {
                AddPimsRow(Res.MNU_Memo, "Memo", MemoImportCommand, MemoExportCommand);
            }
            // PROFILECATEGORY_NOTE_Android takes precedence over PROFILECATEGORY_NOTE4_memo, so a
            // device with both gets the SMemo2 commands. The SMemo and SNote rows rest on support
            // checks, not on a Visibility property.
            if (device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE_Android))
            {
                AddPimsRow(Res.MNU_SMemo, "SMemo", ImportSMemo2_ClickCommand, ExportSMemo2_ClickCommand);
            }
            else if (device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_NOTE4_memo))
            {
                AddPimsRow(Res.MNU_SMemo, "SMemo", SMemoImportCommand, SMemoExportCommand);
            }
            // Either support flag yields a single SNote row.
            if (device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_SUPPORT_SNOTE) || device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_TABLETNOTE_Android))
            {
                AddPimsRow(Res.MNU_SNote, "SNote", ImportSNote_ClickCommand, ExportSNote_ClickCommand);
            }
        }

        private void AddPimsRow(string title, string image, ICommand importCommand, ICommand exportCommand)
        {
            // For image "Calendar" the two URIs end in Large/Calendar.png and
            // Large/Calendar_d.png, and the _d one is passed as the disabled image.
            string normalImage = string.Format(@"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/{0}.png", image);
            string disabledImage = string.Format(@"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/{0}_d.png", image);
            // The title and the image pair are each passed twice, and both prompts are formatted
            // with the title, for example Res.MSG_SelectFileStored with Res.MNU_Memo.
            AddImportExportPimsItem(title, title, normalImage, disabledImage, normalImage, disabledImage, importCommand, exportCommand,
                string.Format(Res.MSG_SelectFileStored, title), string.Format(Res.MSG_AllExported, title), true);
        }
        #endregion

        #region Send to the other device
        public ICommand PhonebookTransferToDeviceButtonClickCommand
        {
            // Transfer commands reuse the import/export workspaces, so a transfer and a file run
            // of the same kind share one workspace and its end event.
            get { return _phonebookTransferToDeviceButtonClickCommand ?? (_phonebookTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(PhonebookWorkspace, Res.MNU_Phonebook))); }
        }

        public ICommand CalendarTransferToDeviceButtonClickCommand
        {
            get { return _calendarTransferToDeviceButtonClickCommand ?? (_calendarTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(CalendarWorkspace, Res.MNU_Schedule))); }
        }

        public ICommand SPlannerTransferToDeviceButtonClickCommand
        {
            // SPlanner has no cached property: this command makes SPlannerVM on first use as a
            // calendar workspace built with (false, false, true), hooked under Res.MNU_SPlanner.
            get { return _sPlannerTransferToDeviceButtonClickCommand ?? (_sPlannerTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(SPlannerVM ?? (SPlannerVM = NewHooked(new CalendarWorkspaceViewModel(this.DeviceHost, false, false, true), Res.MNU_SPlanner)), Res.MNU_SPlanner))); }
        }

        public ICommand TaskTransferToDeviceButtonClickCommand
        {
            get { return _taskTransferToDeviceButtonClickCommand ?? (_taskTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(TaskWorkspace, Res.MNU_TodoString))); }
        }

        public ICommand MessageTransferToDeviceButtonClickCommand
        {
            get { return _messageTransferToDeviceButtonClickCommand ?? (_messageTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(MessageWorkspace, Res.MNU_Message))); }
        }

        public ICommand MemoTransferToDeviceButtonClickCommand
        {
            get { return _memoTransferToDeviceButtonClickCommand ?? (_memoTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(MemoWorkspace, Res.MNU_Memo))); }
        }

        public ICommand SMemoTransferToDeviceButtonClickCommand
        {
            get { return _smemoTransferToDeviceButtonClickCommand ?? (_smemoTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(SMemoWorkspace, Res.MNU_SMemo))); }
        }

        /// <summary>
        /// The device chosen on the transfer tab, or null when none is chosen (as
        /// BatchTransferItemsCommand_Execute_DO leaves it).
        /// </summary>
        private IDeviceHelper GetSelectedTargetDeviceHelper()
        {
            int targetDeviceIndex = SelectedTargetDeviceIndex;
            // Guards against a null list and an index outside it; for example, -1 with no
            // selection, or 2 when two devices are listed, both return null.
            if (ConnectedDeviceItemsList == null || targetDeviceIndex < 0 || targetDeviceIndex >= ConnectedDeviceItemsList.Count)
            {
                return null;
            }
            return this.DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(ConnectedDeviceItemsList[targetDeviceIndex]);
        }

        /// <summary>Sends the kind's device items to the chosen other device through its workspace.</summary>
        private void PimsTransferToDevice(PimsWorkspaceViewModel vm, string title)
        {
            IDeviceHelper target = GetSelectedTargetDeviceHelper();
            // Without a chosen device the command does nothing: no workspace call and no
            // processing line.
            if (target == null)
            {
                return;
            }
            // Only a started transfer marks the transfer tab, and its end event clears it through
            // SetPimsProcessingEnd.
            if (vm.ExportToDevice(target))
            {
                SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, title, true, false, true);
            }
        }
        #endregion
    }
}
