/*
 * Shows a modal message box with one or two buttons whose captions the caller supplies, centred on
 * the desktop work area. It reports the user's choice through DialogResult: true from the OK
 * button and false from the cancel button. The window can be dragged by pressing the mouse
 * anywhere on it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Kies.Update
{
    /// <summary>
    /// Interaction logic for PopupDlg.xaml
    /// </summary>
    public partial class PopupDlg : Window
    {
        private string _message;

        public PopupDlg(string txtMessage, string btn_OK)
        {
            InitializeComponent();

            // Centres using the Width and Height set in the XAML; the work area leaves out the
            // taskbar.
            this.Left = SystemParameters.WorkArea.Width / 2 - this.Width / 2;
            this.Top = SystemParameters.WorkArea.Height / 2 - this.Height / 2;
            
            _message = txtMessage;
            ui_text_Msg.Text = _message;
            ui_btn_OK.Content = btn_OK;
            // Hidden rather than Collapsed, so the unused cancel button still keeps its layout
            // space.
            ui_btn_Cencel.Visibility = Visibility.Hidden;
        }

        public PopupDlg(string txtMessage, string btn_OK, string btn_Cancel)
        {
            InitializeComponent();

            this.Left = SystemParameters.WorkArea.Width / 2 - this.Width / 2;
            this.Top = SystemParameters.WorkArea.Height / 2 - this.Height / 2;

            _message = txtMessage;
            ui_text_Msg.Text = _message;
            ui_btn_OK.Content = btn_OK;
            ui_btn_Cencel.Content = btn_Cancel;
        }

        private void ui_btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void ui_btn_Cencel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException unless the left button is down, for
                // example on a right click, so that case is ignored.
                this.DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
