/*
 * A modal popup that shows a title, a description and a confirm button, plus a cancel button for
 * some ButtonState values. A click on either button detaches the constructor's handlers and then
 * sets DialogResult, which closes the window and hands true or false back to the ShowDialog
 * caller. Holding the left button over the title area drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate
{
    public partial class ClosePopupWindow : Window
    {
        /// <summary>
        /// Kept so CleanUpEvent knows which cancel handler the constructor attached.
        /// </summary>
        private ButtonState _state;

        public ClosePopupWindow(string strTitle, string strDesc, ButtonState state)
        {
            InitializeComponent();
            _state = state;
            ui_tbkTitle.Text = strTitle;
            btnConfirm.Click += new RoutedEventHandler(btnConfirm_Click);
            // OK and ConfirmAndCancel show both buttons with their default captions; YesOrNo also
            // swaps the captions.
            if (state == ButtonState.Confirm || state == ButtonState.ConfirmAndCancel)
            {
                btnCancel.Visibility = Visibility.Visible;
                btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            }
            else if (state == ButtonState.YesOrNo)
            {
                btnConfirm.Content = CalleVex.Common.Resources.Res.FWU_YES;
                btnCancel.Content = CalleVex.Common.Resources.Res.BNR_NO;
                btnCancel.Visibility = Visibility.Visible;
                btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            }

            rtTitle.MouseMove += new MouseEventHandler(rtTitle_MouseMove);
            this.ui_textDesc.Text = strDesc;
        }

        /// <summary>
        /// Both click handlers call this before setting DialogResult.
        /// </summary>
        public void CleanUpEvent()
        {
            btnConfirm.Click -= new RoutedEventHandler(btnConfirm_Click);
            // Only the OK and ConfirmAndCancel branch is unhooked here, so a YesOrNo popup keeps
            // its cancel handler attached.
            if (_state == ButtonState.Confirm || _state == ButtonState.ConfirmAndCancel)
            {
                btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
            }
            rtTitle.MouseMove -= new MouseEventHandler(rtTitle_MouseMove);
        }

        private void rtTitle_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left button is down, so the check is needed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CleanUpEvent();
            // Setting DialogResult closes the window; WPF only allows this on a window opened with
            // ShowDialog.
            DialogResult = false;
        }
        void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            CleanUpEvent();
            this.DialogResult = true;
        }
    }
}
