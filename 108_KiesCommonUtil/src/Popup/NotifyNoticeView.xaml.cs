/*
 * Defines a borderless notice window that shows a web page, given as a URL, in its browser
 * control. Left-dragging the grid moves the window. Confirm and cancel close it with DialogResult
 * set to true or false, and the close button closes it without setting DialogResult. A "don't ask
 * again" checkbox writes an integer flag named NotifyNotice through RegistryManager.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Kies.UI.Dialogs;
using System.Windows.Input;
using Microsoft.Win32;

namespace Kies.Common.Util.Popup
{
    public partial class NotifyNoticeView : Window
    {
        /// <summary>
        /// Mirrors the checkbox state, and is updated only after the registry write in each
        /// handler.
        /// </summary>
        public bool IsChecked;

        public NotifyNoticeView(Window owner, string url)
        {
            InitializeComponent();
            // Navigation starts before Owner is assigned; new Uri throws on a malformed or
            // relative string.
            WB1.Navigate(new Uri(url));
            this.Loaded += new RoutedEventHandler(NoticePopUp_Loaded);
            this.Owner = owner;
        }

        private void NoticePopUp_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                try
                {
                    // DragMove throws InvalidOperationException if the button is already released,
                    // which is why that exception is caught.
                    DragMove();
                }
                catch (System.InvalidOperationException)
                {
                    // igonre exception.
                }
            }
        }

        private void Close_event(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Confirm_event(object sender, RoutedEventArgs e)
        {
            // DialogResult may only be set on a window opened with ShowDialog; otherwise it throws
            // InvalidOperationException.
            this.DialogResult = true;
            this.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        public void DontAskAgain_Checkevent(object sender, RoutedEventArgs e)
        {
            // The value written is derived from IsChecked before this handler updates it: if
            // IsChecked was false, 1 is written, and if it was true, 0 is written.
            RegistryManager.SetValue<int>( "", "NotifyNotice", IsChecked ? 0 : 1, RegistryValueKind.DWord);
            this.IsChecked = true;
        }

        public void DontAskAgain_UnCheckevent(object sender, RoutedEventArgs e)
        {
            RegistryManager.SetValue<int>( "", "NotifyNotice", IsChecked ? 0 : 1, RegistryValueKind.DWord);
            this.IsChecked = false;
        }

    }
}
