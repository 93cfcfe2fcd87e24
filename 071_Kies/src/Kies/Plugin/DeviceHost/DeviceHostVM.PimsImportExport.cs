using System;
using System.Windows.Input;
using DeviceHost.Pims;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost
{
    // The PIMS import, export and send-to-the-other-device handlers of the device page (written
    // the way PhonebookImportCommand_Execute_Main works): each kind keeps one workspace view model,
    // runs its file import or export through it (or the BAT test path with the given file), and
    // marks the kind as processing on its tab until the workspace's tasks end.
    public partial class DeviceHostVM
    {
        #region Phonebook
        public void PhonebookExportCommand_Execute_Main(string path)
        {
            if (PhonebookVM == null)
            {
                PhonebookVM = new PhonebookWorkspaceViewModel(this.DeviceHost);
                PhonebookVM.IsWifiAutoBackup = false;
                PhonebookVM.TaskManager.EndAllTasksEvent += new EventHandler(PhonebookTaskManager_EndAllTasksEvent);
            }
            PhonebookVM.IsInBATTest = this.DeviceHost.isBAT_TestMode;

            if (PhonebookVM.IsInBATTest)
            {
                PhonebookVM.BATTest_ExportToFile(path, string.Empty);
            }
            else if (PhonebookVM.ExportToFile())
            {
                SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, Res.MNU_Phonebook, true, false, true);
                IsEnablePhonebookButton = false;
            }
        }

        /// <summary>
        /// The phonebook workspace's tasks have all ended: the import/export line stops and the
        /// buttons come back.
        /// </summary>
        private void PhonebookTaskManager_EndAllTasksEvent(object sender, EventArgs e)
        {
            SetPimsProcessingEnd(Res.MNU_Phonebook);
            IsEnablePhonebookButton = true;
        }
        #endregion

        #region Calendar, task, message, memo
        public void CalendarImportCommand_Execute(string path)
        {
            if (CalendarVM == null)
            {
                CalendarVM = new CalendarWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(CalendarVM, Res.MNU_Schedule);
            }
            RunPimsImport(CalendarVM, Res.MNU_Schedule, false, path);
        }

        public void CalendarExportCommand_Execute(string path)
        {
            if (CalendarVM == null)
            {
                CalendarVM = new CalendarWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(CalendarVM, Res.MNU_Schedule);
            }
            RunPimsExport(CalendarVM, Res.MNU_Schedule, path);
        }

        public void TodoImportCommand_Execute(string path)
        {
            if (TaskVM == null)
            {
                TaskVM = new TaskWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(TaskVM, Res.MNU_TodoString);
            }
            RunPimsImport(TaskVM, Res.MNU_TodoString, false, path);
        }

        public void TodoExportCommand_Execute(string path)
        {
            if (TaskVM == null)
            {
                TaskVM = new TaskWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(TaskVM, Res.MNU_TodoString);
            }
            RunPimsExport(TaskVM, Res.MNU_TodoString, path);
        }

        public void MessageImportCommand_Execute(string path)
        {
            if (MessageVM == null)
            {
                MessageVM = new MessageWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(MessageVM, Res.MNU_Message);
            }
            IsEnableMessageImportButton = false;
            RunPimsImport(MessageVM, Res.MNU_Message, false, path);
        }

        public void MessageExportCommand_Execute(string path)
        {
            if (MessageVM == null)
            {
                MessageVM = new MessageWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(MessageVM, Res.MNU_Message);
            }
            RunPimsExport(MessageVM, Res.MNU_Message, path);
        }

        public void MemoImportCommand_Main(bool supportAsyncObex, string path)
        {
            if (MemoVM == null)
            {
                MemoVM = new MemoWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(MemoVM, Res.MNU_Memo);
            }
            RunPimsImport(MemoVM, Res.MNU_Memo, supportAsyncObex, path);
        }

        public void MemoExportCommand_Main(string path)
        {
            if (MemoVM == null)
            {
                MemoVM = new MemoWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(MemoVM, Res.MNU_Memo);
            }
            RunPimsExport(MemoVM, Res.MNU_Memo, path);
        }

        public void SMemoImportCommand_Main(string path)
        {
            if (SMemoVM == null)
            {
                SMemoVM = new SMemoWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(SMemoVM, Res.MNU_SMemo);
            }
            RunPimsImport(SMemoVM, Res.MNU_SMemo, false, path);
        }

        public void SMemoExportCommand_Main(string path)
        {
            if (SMemoVM == null)
            {
                SMemoVM = new SMemoWorkspaceViewModel(this.DeviceHost);
                HookPimsEnd(SMemoVM, Res.MNU_SMemo);
            }
            RunPimsExport(SMemoVM, Res.MNU_SMemo, path);
        }

        /// <summary>Stops the kind's processing line when all of its workspace's tasks end.</summary>
        private void HookPimsEnd(PimsWorkspaceViewModel vm, string title)
        {
            vm.IsWifiAutoBackup = false;
            vm.TaskManager.EndAllTasksEvent += (sender, e) =>
            {
                SetPimsProcessingEnd(title);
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
            vm.IsSupportAsyncObex = supportAsyncObex;
            vm.IsInBATTest = this.DeviceHost.isBAT_TestMode;
            if (vm.IsInBATTest)
            {
                vm.BATTest_Import(path, string.Empty, null);
            }
            else if (vm.Import())
            {
                SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, title, true, true, true);
            }
            else if (title == Res.MNU_Message)
            {
                IsEnableMessageImportButton = true;
            }
        }

        /// <summary>Exports the device's items of the kind to a file, as RunPimsImport does.</summary>
        private void RunPimsExport(PimsWorkspaceViewModel vm, string title, string path)
        {
            vm.IsInBATTest = this.DeviceHost.isBAT_TestMode;
            if (vm.IsInBATTest)
            {
                vm.BATTest_ExportToFile(path, string.Empty);
            }
            else if (vm.ExportToFile())
            {
                SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, true, false, true);
            }
        }

        /// <summary>Ends the processing line of the kind on whichever tab it ran.</summary>
        private void SetPimsProcessingEnd(string title)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, title, true, true, false);
                SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, true, false, false);
                SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, title, true, false, false);
            }));
        }
        #endregion

        #region Send to the other device
        public ICommand PhonebookTransferToDeviceButtonClickCommand
        {
            get { return _phonebookTransferToDeviceButtonClickCommand ?? (_phonebookTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(PhonebookVM ?? (PhonebookVM = NewHooked(new PhonebookWorkspaceViewModel(this.DeviceHost), Res.MNU_Phonebook)), Res.MNU_Phonebook))); }
        }

        public ICommand CalendarTransferToDeviceButtonClickCommand
        {
            get { return _calendarTransferToDeviceButtonClickCommand ?? (_calendarTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(CalendarVM ?? (CalendarVM = NewHooked(new CalendarWorkspaceViewModel(this.DeviceHost), Res.MNU_Schedule)), Res.MNU_Schedule))); }
        }

        public ICommand SPlannerTransferToDeviceButtonClickCommand
        {
            get { return _sPlannerTransferToDeviceButtonClickCommand ?? (_sPlannerTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(SPlannerVM ?? (SPlannerVM = NewHooked(new CalendarWorkspaceViewModel(this.DeviceHost, false, false, true), Res.MNU_SPlanner)), Res.MNU_SPlanner))); }
        }

        public ICommand TaskTransferToDeviceButtonClickCommand
        {
            get { return _taskTransferToDeviceButtonClickCommand ?? (_taskTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(TaskVM ?? (TaskVM = NewHooked(new TaskWorkspaceViewModel(this.DeviceHost), Res.MNU_TodoString)), Res.MNU_TodoString))); }
        }

        public ICommand MessageTransferToDeviceButtonClickCommand
        {
            get { return _messageTransferToDeviceButtonClickCommand ?? (_messageTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(MessageVM ?? (MessageVM = NewHooked(new MessageWorkspaceViewModel(this.DeviceHost), Res.MNU_Message)), Res.MNU_Message))); }
        }

        public ICommand MemoTransferToDeviceButtonClickCommand
        {
            get { return _memoTransferToDeviceButtonClickCommand ?? (_memoTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(MemoVM ?? (MemoVM = NewHooked(new MemoWorkspaceViewModel(this.DeviceHost), Res.MNU_Memo)), Res.MNU_Memo))); }
        }

        public ICommand SMemoTransferToDeviceButtonClickCommand
        {
            get { return _smemoTransferToDeviceButtonClickCommand ?? (_smemoTransferToDeviceButtonClickCommand = new RelayCommand(execute => PimsTransferToDevice(SMemoVM ?? (SMemoVM = NewHooked(new SMemoWorkspaceViewModel(this.DeviceHost), Res.MNU_SMemo)), Res.MNU_SMemo))); }
        }

        private T NewHooked<T>(T vm, string title) where T : PimsWorkspaceViewModel
        {
            HookPimsEnd(vm, title);
            return vm;
        }

        /// <summary>
        /// The device chosen on the transfer tab (the first connected one when none is chosen),
        /// or null when no other device is connected.
        /// </summary>
        private IDeviceHelper GetSelectedTargetDeviceHelper()
        {
            if (ConnectedDeviceItemsList == null || ConnectedDeviceItemsList.Count == 0)
            {
                return null;
            }
            int targetDeviceIndex = SelectedTargetDeviceIndex;
            if (targetDeviceIndex < 0 || targetDeviceIndex >= ConnectedDeviceItemsList.Count)
            {
                targetDeviceIndex = 0;
            }
            return this.DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(ConnectedDeviceItemsList[targetDeviceIndex]);
        }

        /// <summary>Sends the kind's device items to the chosen other device through its workspace.</summary>
        private void PimsTransferToDevice(PimsWorkspaceViewModel vm, string title)
        {
            IDeviceHelper target = GetSelectedTargetDeviceHelper();
            if (target == null)
            {
                return;
            }
            if (vm.ExportToDevice(target))
            {
                SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, title, true, false, true);
            }
        }
        #endregion
    }
}
