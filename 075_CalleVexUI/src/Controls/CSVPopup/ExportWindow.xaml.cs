/*
 * Lets the user pick an export format with three radio buttons, keeping the choice in Mode, and
 * closes its hosting frame on OK or Cancel. Loading checks the SPB button, so Mode starts as SPB.
 * OK first asks PrepareOK, a hook subclasses can override to keep the window open; both buttons
 * then close the SubFrame stored in the MainSubFrame dependency property, recording OK or Cancel
 * when that frame is a MessageBoxFrame.
 */
namespace CalleVex.UI.Controls.CSVPopup
{
    /// <summary>
    /// ExportWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    /// 
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.UI.Common;

    public partial class ExportWindow : UserControl
    {
        public ExportWindow()
        {
            this.InitializeComponent();
            this.Loaded += this.ExportWindow_Loaded;
        }

        public ExportType Mode { get; set; }
        

        /// <summary>
        /// Returning false from an override makes OnOK return without closing, so the frame stays
        /// open and no result is recorded.
        /// </summary>
        protected virtual bool PrepareOK()
        {
            return true;
        }

        protected virtual void OnOK()
        {
            // 기본 처리
            if (!this.PrepareOK())
            {
                return;
            }

            this.CloseSettingWindow(true);
        }

        protected virtual void OnCancel()
        {
            this.CloseSettingWindow(false);
        }

        private void CloseSettingWindow(bool value)
        {
            // When no frame was attached through this property, nothing is closed and no result is
            // set; a frame that is not a MessageBoxFrame is closed without a result.
            SubFrame mainSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            if (mainSubFrame != null)
            {
                MessageBoxFrame messageBoxFrame = mainSubFrame as MessageBoxFrame;
                if (messageBoxFrame != null)
                {
                    if (value)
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

        private void ExportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_rdspb.IsChecked = true;
        }
        private void ui_rdvCard_Checked(object sender, RoutedEventArgs e)
        {
            this.Mode = ExportType.VCARD;
        }

        private void ui_rdCsv_Checked(object sender, RoutedEventArgs e)
        {
            this.Mode = ExportType.CSV;
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.OnOK();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.OnCancel();
        }

        private void ui_rdspb_Checked(object sender, RoutedEventArgs e)
        {
            this.Mode = ExportType.SPB;
        }
    }
}
