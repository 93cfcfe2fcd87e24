/*
 * A password-entry popup control that satisfies IPopupFrame with its own result, owner, title and
 * close events. On first load it focuses the password box and attaches a key handler, and
 * unloading detaches it. Pressing Enter in the box runs the confirm button's command, so keyboard
 * users submit the same way as clicking.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Windows.Input;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// PasswordInput.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PasswordInput : UserControl, IPopupFrame
    {
        public PasswordInput()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PasswordInput_Loaded);
            this.Unloaded += new RoutedEventHandler(PasswordInput_Unloaded);
        }

        private void PasswordInput_Loaded(object sender, RoutedEventArgs e)
        {
            pwd_Password.PreviewKeyDown += new KeyEventHandler(pwd_Password_PreviewKeyDown);
            pwd_Password.Focus();
            // Unsubscribes itself, so focusing and handler attachment happen only on the first
            // load. A new delegate to the same method matches the original for removal.
            this.Loaded -= new RoutedEventHandler(PasswordInput_Loaded);
        }

        private void PasswordInput_Unloaded(object sender, RoutedEventArgs e)
        {
            pwd_Password.PreviewKeyDown -= new KeyEventHandler(pwd_Password_PreviewKeyDown);
            this.Unloaded -= new RoutedEventHandler(PasswordInput_Unloaded);
        }

        private void pwd_Password_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is acted on, and only when the confirm button has a command. Handled is
            // set so the key goes no further.
            if (e.Key == Key.Return)
            {
                if (btn_Confirm.Command != null)
                {
                    btn_Confirm.Command.Execute(btn_Confirm.CommandParameter);
                    e.Handled = true;
                }
            }
        }

        #region IPopupFrame 멤버

        public MessageBoxResult Result { get; set; }

        public event Close Closed;

        /// <summary>
        /// Raises Closed only when someone has subscribed, and does nothing otherwise.
        /// </summary>
        public void Close()
        {
            if (this.Closed != null)
                Closed();
        }

        public Window Owner { get; set; }

        public event SetTitle TitleChange;

        /// <summary>
        /// Forwards the title to TitleChange subscribers, if any.
        /// </summary>
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        /// <summary>
        /// A plain backing field. Setting it does not close the popup.
        /// </summary>
        private bool _dialogResult;
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        #endregion
    }
}
