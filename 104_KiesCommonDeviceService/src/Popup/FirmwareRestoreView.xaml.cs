/*
 * Hosts the firmware restore view, whose state lives in a FirmWareRestoreVM set as DataContext.
 * Close asks that view model before raising Closed. SetXButtonEnable lets callers enable or
 * disable the frame's close button through XButtonEnabled, doing nothing when no handler is
 * attached.
 */
using System.Windows;
using Kies.UI.Dialogs;
using Kies.Interface.Util;
using System.Windows.Controls;
using Kies.Common.DeviceService.ViewModel;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// FirmwareRestoreView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FirmwareRestoreView : UserControl, IPopupFrame, IPopupFrameXButton
    {
        public event Kies.UI.Dialogs.Close Closed;
        public System.Windows.Window Owner { get; set; }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public FirmwareRestoreView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when DataContext is not a FirmWareRestoreVM. Unless the view model is at
        /// step 2 or a button click has already been routed, the exit command runs first. Closed
        /// fires only if the view model then reports _isClose, and it is raised without a null
        /// check.
        /// </summary>
        public void Close()
        {
            FirmWareRestoreVM VM = this.DataContext as FirmWareRestoreVM;

            if (VM != null)
            {
                if (VM.CurrentStep != 2 && false == VM.BtnClickedRouted)
                {
                    VM.ExitButtonClickCommand();
                }
                if (VM._isClose)
                {
                    Closed();
                }
            }
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        bool _dialogResult = false;
        public bool DialogResult
        {
            set
            {
                _dialogResult = value;
            }

            get
            {
                return _dialogResult;
            }
        }

        public event Kies.UI.Dialogs.SetXButtonEnable XButtonEnabled;
        public void SetXButtonEnable(bool isEnabled)
        {
            if (this.XButtonEnabled != null)
                this.XButtonEnabled(isEnabled);
        }
    }
}
