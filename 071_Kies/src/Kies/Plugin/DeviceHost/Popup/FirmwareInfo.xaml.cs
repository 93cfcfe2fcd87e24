/*
 * Hosts the firmware information view inside a popup frame. Once loaded, it moves keyboard focus
 * to the confirm button, and it passes close and title requests to subscribers of the IPopupFrame
 * events.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// FirmwareInfo.xaml에 대한 상호 작용 논리
    /// </summary>

    public partial class FirmwareInfo : UserControl, IPopupFrame
    {
        public FirmwareInfo()
        {
            this.InitializeComponent();
            
            this.Loaded += new RoutedEventHandler(FirmwareInfo_Loaded);
        }

        /// <summary>
        /// Focus is set on Loaded rather than in the constructor, because during construction the
        /// button is not yet part of a visual tree.
        /// </summary>
        private void FirmwareInfo_Loaded(object sender, RoutedEventArgs e)
        {
            btn_Confirm.Focus();
        }

        #region IPopupFrame

        public event Close Closed;
        public void Close()
        {
            Closed();
        }

        public event SetTitle TitleChange;
        /// <summary>
        /// The title is forwarded only when a handler is attached; otherwise the call does nothing.
        /// </summary>
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        
        /// <summary>
        /// A plain stored flag; nothing in this class sets it.
        /// </summary>
        public bool DialogResult { get; set; }
        #endregion
    }
}
