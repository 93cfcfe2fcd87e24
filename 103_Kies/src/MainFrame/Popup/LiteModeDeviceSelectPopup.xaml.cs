/*
 * Code-behind for the lite-mode device picker, hosted by a dialog frame through the IPopupFrame
 * contract. Closing and title changes are passed to whoever subscribed to Closed and TitleChange;
 * with no subscriber both calls do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using Kies.MVVM;
using Kies.Interface.Device;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// LiteModeDeviceSelectPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LiteModeDeviceSelectPopup : UserControl, Kies.UI.Dialogs.IPopupFrame
    {

        public LiteModeDeviceSelectPopup()
        {
            InitializeComponent();
        }


        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
            // The host frame reacts to this event to remove the popup; LiteModeDeviceSelectPopupVM
            // reaches this method through its close command.
            if (Closed != null) Closed();
        }
        /// <summary>
        /// Nothing in this class sets it, so it stays false unless a caller assigns it.
        /// </summary>
        public bool DialogResult
        {
            get;
            set;
        }
        
        public event Kies.UI.Dialogs.SetTitle TitleChange;
        public void SetTitle(string title)
        {
            // Forwards the text to the host frame, which owns the visible title bar.
            if (TitleChange != null) TitleChange(title);
        }
    }
}
