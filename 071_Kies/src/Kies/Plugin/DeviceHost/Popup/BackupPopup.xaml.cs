/*
 * Hosts the backup dialog, whose state lives in the BackUpDlgVM taken from DataContext. Each
 * check-box handler forwards to a view-model method that recomputes the checked items. On the
 * first Loaded event, the view model's UI is told to disable the X button unless the caller is
 * iLinkBackUp. Close uninitializes the view model and copies its dialogResult into DialogResult
 * before raising Closed. SetTitle and SetXButtonEnable pass their values to the host through
 * events.
 */
using Kies.Interface.Device;
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// BackupPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BackupPopup : UserControl, IPopupFrame, IPopupFrameXButton
    {
        BackUpDlgVM backupVM;
        public BackupPopup()
        {
            InitializeComponent();

            // The handler unsubscribes itself, so the Loaded setup runs only once even if the
            // control is loaded again.
            this.Loaded += BackUpDlg_Loaded;
        }

        public BackUpDlgVM BackupVM
        {
            get
            {
                return this.DataContext as BackUpDlgVM;
            }
            set
            {
                this.backupVM = value;
            }
        }

        private Close _closed;
        public event Close Closed
        {
            add
            {
                _closed += value;
            }
            remove
            {
                _closed -= value;
            }
        }

        public void Close()
        {
            // With no Closed subscriber, Close does nothing at all: the view model is not
            // uninitialized and DialogResult is not updated.
            if (_closed != null)
            {
                var vm = this.DataContext as BackUpDlgVM;
                if (vm != null)
                {
                    vm.UnInitialize();
                    // This is set before Closed is raised, so a host that reads DialogResult in
                    // its Closed handler sees the view model's result.
                    this.DialogResult = vm.dialogResult;
                }
                _closed();
            }

        }

        public Window Owner { get; set; }

        private SetTitle _TitleChange;
        public event SetTitle TitleChange
        {
            add
            {
                _TitleChange += value;
            }
            remove
            {
                _TitleChange -= value;
            }
        }

        public void SetTitle(string title)
        {
            _TitleChange?.Invoke(title);
        }

        private bool _dialogResult;
        public bool DialogResult
        {
            get
            {
                return this._dialogResult;
            }
            set
            {
                this._dialogResult = value;
            }
        }

        private SetXButtonEnable _xButtonEnabled;
        public event SetXButtonEnable XButtonEnabled
        {
            add
            {
                _xButtonEnabled += value;
            }
            remove
            {
                _xButtonEnabled -= value;
            }
        }

        /// <summary>
        /// Raises XButtonEnabled so the host frame can enable or disable its close button.
        /// </summary>
        public void SetXButtonEnable(bool isEnabled)
        {
            _xButtonEnabled?.Invoke(isEnabled);
        }

        public BackupPopup(IDeviceHelper devHelper, int caller)
        {
            InitializeComponent();
            
        }

        private void BackUpDlg_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= BackUpDlg_Loaded;
            var vm = this.DataContext as BackUpDlgVM;

            if(vm.Caller != AppCaller.iLinkBackUp)
            {
                vm.BackupUI.SetXButtonEnable(false);
            }

        }

        /// <summary>
        /// General check boxes make the view model re-evaluate every check item.
        /// </summary>
        private void Check_Event(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as BackUpDlgVM;
            if (vm != null)
            {
                vm.RefreshAllCheckitems();
            }
        }

        private void CheckApplication_Event(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as BackUpDlgVM;
            if (vm != null)
            {
                vm.ApplicationCheckItem();
            }
        }

        /// <summary>
        /// The schedule box passes true; the to-do and S Planner handlers below pass false to the
        /// same method.
        /// </summary>
        private void ScheduleCheck_Event(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as BackUpDlgVM;
            if (vm != null)
            {
                vm.ScheduleCheckItems(true);
            }
        }

        private void TodoCheck_Event(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as BackUpDlgVM;
            if (vm != null)
            {
                vm.ScheduleCheckItems(false);
            }
        }

        private void SPlannerCheck_Event(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as BackUpDlgVM;
            if (vm != null)
            {
                vm.ScheduleCheckItems(false);
            }
        }
    }
}
