/*
 * Hosts a CSV mapping form inside a sub-frame and closes that frame with an OK or Cancel result.
 * The OK and Cancel buttons both close through one path, which reads the hosting frame from an
 * inherited dependency property. The expander handlers resize both this control and the separately
 * assigned `subFrame` to grow or shrink the popup.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.PhoneBook.ViewModel;

namespace CalleVex.Widget.PhoneBook.Popups
{
    /// <summary>
    /// CSVMappingPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CSVMappingPopup : UserControl
    {
        /// <summary>
        /// Public field for the caller to fill; nothing in this class reads it.
        /// </summary>
        public CSVConvertModel ConvertModel;
        /// <summary>
        /// Must be assigned by the host before the expander is toggled, because both expander
        /// handlers set its height.
        /// </summary>
        public SubFrame subFrame;

        public CSVMappingPopup()
        {
            InitializeComponent();
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            CloseMappingWindow(true);
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseMappingWindow(false);
        }

        /// <summary>
        /// Looks up the hosting frame through `MainSubFrameProperty`; if none is set, the click
        /// does nothing. Only a `MessageBoxFrame` receives a result (true gives OK, false gives
        /// Cancel). Any other frame is closed without one.
        /// </summary>
        private void CloseMappingWindow(bool value)
        {
            SubFrame mainSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (mainSubFrame != null)
            {
                MessageBoxFrame messageBoxFrame = mainSubFrame as MessageBoxFrame;
                if (messageBoxFrame != null)
                {
                    if (value == true)
                    {
                        messageBoxFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                    }
                    else
                    {
                        messageBoxFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                    }
                }
                mainSubFrame.Close();
            }
        }

        /// <summary>
        /// Expanding fixes this control at 480. Setting the frame's height to NaN lets it size
        /// itself to the new content, and `UpdateLayout` applies this at once.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            this.Height = 480;
            subFrame.Height = double.NaN;
            this.UpdateLayout();
        }

        /// <summary>
        /// Collapsing shrinks this control to 160 and leaves the frame auto-sized so it follows the
        /// smaller content.
        /// </summary>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            subFrame.Height = double.NaN;
            this.Height = 160;
            this.UpdateLayout();
        }


    }
}
