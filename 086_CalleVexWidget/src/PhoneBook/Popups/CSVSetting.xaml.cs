using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util.CSVUtil;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.PhoneBook.Popups
{
    /// <summary>
    /// Asks for the delimiter and text encoding of a CSV file that the phone book is saved to; the
    /// frame reports OK only when OK was pressed.
    /// </summary>
    public partial class CSVSetting : UserControl
    {
        public CSVSetting()
        {
            this.InitializeComponent();
            this.ui_cbbEncoding.ItemsSource = new Encoding[] { Encoding.Default, Encoding.UTF8, Encoding.Unicode };
            this.ui_cbbEncoding.SelectedIndex = 0;
        }

        public DelimiterType Delimiter { get; private set; }

        /// <summary>
        /// Null until OK is pressed.
        /// </summary>
        public Encoding Encoding { get; private set; }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Delimiter = (this.ui_rdTab.IsChecked == true) ? DelimiterType.Tab : DelimiterType.Comma;
            this.Encoding = this.ui_cbbEncoding.SelectedItem as Encoding;
            CloseSettingWindow(true);
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseSettingWindow(false);
        }

        private void CloseSettingWindow(bool value)
        {
            SubFrame mainSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (mainSubFrame != null)
            {
                MessageBoxFrame messageBoxFrame = mainSubFrame as MessageBoxFrame;
                if (messageBoxFrame != null)
                {
                    messageBoxFrame.ReturnMessageBoxResult = value ? MessageBoxResult.OK : MessageBoxResult.Cancel;
                }
                mainSubFrame.Close();
            }
        }
    }
}
