/*
 * A confirmation dialog, centred on the screen work area, whose message and button captions come
 * from its constructor. One constructor gives a single OK button and the other adds a cancel
 * button. Each button sets DialogResult to true or false and closes the window. Setting
 * DialogResult only works on a window opened with ShowDialog, so callers must show it that way and
 * read the result from that call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace  BRANELOR.Thunder.Update
{
    public partial class PopupDlg : Window
    {
        private string _message;
        
        public PopupDlg(string txtMessage, string btn_OK)
        {
            InitializeComponent();

            // Uses the Width and Height set in XAML, so this has to come after
            // InitializeComponent; the work area excludes the taskbar.
            this.Left = System.Windows.SystemParameters.WorkArea.Width / 2 - this.Width / 2;
            this.Top = System.Windows.SystemParameters.WorkArea.Height / 2 - this.Height / 2;

            //设置窗口布局
            _message = txtMessage;//与传入的_message相等
            ui_text_Msg.Text = _message;
            ui_btn_OK.Content = btn_OK;
            // This two-argument form collapses the cancel button, leaving OK as the only choice.
            ui_btn_Cencel.Visibility = Visibility.Collapsed;
           
        }
      
        public PopupDlg(string txtMessage, string btn_OK, string btn_Cancel)
        {
            InitializeComponent();
            this.Left = System.Windows.SystemParameters.WorkArea.Width / 2 - this.Width / 2;
            this.Top = System.Windows.SystemParameters.WorkArea.Height / 2 - this.Height / 2;
            _message = txtMessage;//与传入的_message相等
            ui_text_Msg.Text = _message; ;
            ui_btn_OK.Content = btn_OK;
            ui_btn_Cencel.Content = btn_Cancel;
        }
       

        private void ui_btn_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ui_btn_Cencel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
