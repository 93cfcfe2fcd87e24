/*
 * Shows a web page from a URL in a window owned by the caller, with a draggable surface and
 * confirm, cancel and close buttons. Confirm and Cancel report through DialogResult, so they
 * assume the window was opened with ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;



namespace DeviceHost.Popup
{
    /// <summary>
    /// NoticePopUp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticePopUp : Window
    {
        public NoticePopUp(Window owner, string url)
        {

            InitializeComponent();

            // new Uri throws on a null or relative url string, so a bad address fails here before
            // the window is shown.
            WB1.Navigate(new Uri(url));

            this.Loaded += new RoutedEventHandler(NoticePopUp_Loaded);

            this.Owner = owner;
        }

        void NoticePopUp_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();

        }

        private void Grid_MouseMove(object sender, MouseEventArgs e) // 컨트롤 창 마우스 이동
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    // DragMove can throw InvalidOperationException if the left button is no longer
                    // down by the time it runs.
                    DragMove();
                }
                catch (InvalidOperationException)
                {
                    // Exception base Class which  ignore. 
                }
            }
        }
        private void Close_event(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so ShowDialog returns false just as it does for
            // Cancel.
            Close();
        }
        private void Confirm_event(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }



        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

            this.Close();
        }
    }
}
