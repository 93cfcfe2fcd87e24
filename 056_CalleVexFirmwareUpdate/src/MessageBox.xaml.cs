/*
 * Defines the button layouts used by the popup dialogs and a message window that can be dragged by
 * its title element. The window shows text either alone at a wider width or beside a warning image
 * at a narrower width. Any button closes it.
 */
using System.Windows;
using System.Windows.Input;

namespace CalleVex.FirmwareUpdate
{
    public enum ButtonState
    {
        ConfirmAndCancel,
        Confirm,
        YesOrNo
    }

    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MsgBox : Window
    {
        public enum Icons{
            Warning
        }

        public MsgBox()
        {
            InitializeComponent();
            // Hooks dragging to the title element only, so the rest of the window does not start a
            // move.
            this.ui_rtTitle.MouseMove += new System.Windows.Input.MouseEventHandler(ui_rtTitle_MouseMove);
        }

        private void ui_rtTitle_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // DragMove needs the left button to be held down, so the window moves only while it is
            // pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// With the image hidden, the text may use the full 330-pixel width.
        /// </summary>
        private void Show(string message)
        {
            this.warning_img.Visibility = System.Windows.Visibility.Collapsed;
            this.message_txb_1.MaxWidth = 330;
            this.message_txb_1.Text = message;
        }

        public void Show(string message, Icons icon)
        {
            switch (icon)
            {
                case Icons.Warning: this.warning_img.Visibility = System.Windows.Visibility.Visible; break;
            }
            // Narrowed to 250 pixels to leave room for the visible warning image.
            this.message_txb_1.MaxWidth = 250;
            this.message_txb_1.Text = message;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Every button shares this handler and closes the window; no DialogResult is set here.
            Close();
        }
    }
}
