/*
 * A user control lets the user pick an import source with radio buttons and confirm or cancel.
 * Each radio's Checked handler stores its choice in Mode. OK first asks PrepareOK, which
 * subclasses may override to stop the close. Both OK and Cancel then close the hosting SubFrame,
 * read from a dependency property, and record OK or Cancel when that frame is a MessageBoxFrame.
 */
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Common;

namespace CalleVex.UI.Controls.CSVPopup
{
    /// <summary>
    /// ImportWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ImportWindow : UserControl
    {
        public ImportType Mode { get; set; }

        public ImportWindow()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(ImportWindow_Loaded);
        }

        void ImportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The SPB radio is the default choice each time the control loads.
            ui_rdspb.IsChecked = true;
        }

        /// <summary>
        /// The base version always allows closing; an override returning false keeps the window
        /// open.
        /// </summary>
        protected virtual bool PrepareOK()
        {
            return true;
        }

        protected virtual void OnOK()
        {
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
            SubFrame subFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            // Without a hosting frame, nothing is closed and no result is recorded.
            if (subFrame != null)
            {
                MessageBoxFrame msgFrame = subFrame as MessageBoxFrame;
                // Other frame types are closed without recording a result.
                if (msgFrame != null)
                {
                    if (value)
                    {
                        msgFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                    }
                    else
                    {
                        msgFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                    }
                }

                subFrame.Close();
            }
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.OnOK();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.OnCancel();
        }

        private void ui_rdvCard_Checked(object sender, RoutedEventArgs e)
        {
            Mode = ImportType.VCARD;
        }

        private void ui_rdOthers_Checked(object sender, RoutedEventArgs e)
        {
            Mode = ImportType.Others;
        }

        private void ui_rdspb_Checked(object sender, RoutedEventArgs e)
        {
            Mode = ImportType.SPB;
        }
    }
}
