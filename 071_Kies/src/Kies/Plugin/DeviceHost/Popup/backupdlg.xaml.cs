/*
 * Hosts the backup dialog as a popup frame whose view model comes from DataContext. When first
 * loaded, it turns off the host's X button unless the view model's Caller is zero. Close tears
 * down the view model, copies its dialogResult into DialogResult, then raises Closed. Title and
 * X-button changes go to the host frame through the TitleChange and XButtonEnabled events.
 */
namespace Kies.Plugin.DeviceHost.Popup
{

    #region Using

    using System;
    using System.Windows.Controls;
    using System.Windows;
    using Kies.UI.Dialogs;
    using Kies.Interface.Device;

    #endregion Using

    /// <summary>
    /// BackupDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BackUpDlg : UserControl, IPopupFrame, IPopupFrameXButton
    {
        #region Local variable

        private BackUpDlgVM backupVM;

        #region For IPopupFrame, IPopupFrameXButton
        public event Close Closed;
        #endregion For IPopupFrame, IPopupFrameXButton

        #endregion Local variable

        #region Constructor

        public BackUpDlg()
        {
            InitializeComponent();
            // The view model is read in the Loaded handler because DataContext is normally
            // assigned after construction.
            this.Loaded += new RoutedEventHandler(BackUpDlg_Loaded);
        }

        public BackUpDlg(IDeviceHelper devHelper, int caller)
        {
            InitializeComponent();            
        }

        void BackUpDlg_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first makes the Caller check run only once, even if the control is loaded
            // into the tree again.
            this.Loaded -= new RoutedEventHandler(BackUpDlg_Loaded);

            BackUpDlgVM vm = this.DataContext as BackUpDlgVM;
            if (vm != null)
            {
                if (vm.Caller != 0) // 일단 Popup으로 요청한건 아니면 disable
                {
                    vm.BackupUI.SetXButtonEnable(false);
                }
            }
        }
        #endregion Constructor

        #region WPF's property

        /// <summary>
        /// The getter always returns the DataContext cast, so a value given to the setter is not
        /// what callers read back.
        /// </summary>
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

        #endregion WPF's property
        
        #region For IPopupFrame

        public void Close()
        {
            // Teardown and copying the result happen only when some handler is attached to Closed;
            // otherwise Close does nothing.
            if (Closed != null)
            {
                BackUpDlgVM backupVM = this.DataContext as BackUpDlgVM;

                if (backupVM != null)
                {
                    backupVM.UnInitialize();

                    // The result is copied before Closed fires, so the host can read DialogResult
                    // inside its Closed handler.
                    this.DialogResult = backupVM.dialogResult;
                }

                Closed();
            }
        }

        public Window Owner { get; set; }

        #endregion For IPopupFrame

        #region For IPopupFrameXButton

        public event SetTitle TitleChange;

        /// <summary>
        /// Popup창의 Maximize, Minimize, X 버튼 위에 있는 Title을 설정하도록 한다.
        /// </summary>
        /// <param name="title">XBUTTON 영역에 보여질 Title String.</param>
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        /// <summary>
        /// DialogResult property.
        /// </summary>
        public bool DialogResult { get; set; }

        public event SetXButtonEnable XButtonEnabled;

        /// <summary>
        /// Popup의 X button이나 엔터키 등으로 창을 닫을 수 있는지 여부
        /// </summary>
        public void SetXButtonEnable(bool isEnabled)
        {
            // With no subscriber, the enable request is dropped.
            if (XButtonEnabled != null)
            {
                XButtonEnabled(isEnabled);
            }
        }

        #endregion For IPopupFrameXButton
    }
}
