/*
 * Shows one shared notification window at the bottom-left of the screen. Callers use the static
 * Show overloads; each builds a new KiesNotifyBoxVM holding the message, caption and optional
 * action and puts it on the shared window, creating that window first if none exists. Closing the
 * window clears the shared reference, so the next Show builds a fresh window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Forms;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// KiesNotifyMessengerBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class KiesNotifyMessengerBox : Window
    {
        private static KiesNotifyMessengerBox _Instance;
        /// <summary>
        /// Created lazily. The Closed handler is attached at creation so a closed window is
        /// dropped, because WPF cannot show a closed Window again.
        /// </summary>
        private static KiesNotifyMessengerBox Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new KiesNotifyMessengerBox();
                    _Instance.Closed += new EventHandler(_Instance_Closed);
                }
                return _Instance;
            }
        }

        private static void _Instance_Closed(object sender, EventArgs e)
        {
            _Instance = null;
        }

        public KiesNotifyMessengerBox()
        {
            this.InitializeComponent();
            // This placeholder view model is replaced by the one each Show call assigns.
            this.DataContext = new KiesNotifyBoxVM();
            this.Left = 0d; 
            // Pins the window to the left edge, with its top 118 units above the bottom of the
            // work area, which already excludes a taskbar docked at the bottom.
            this.Top = SystemParameters.WorkArea.Bottom - 118;
        }

        public static bool Show(string message) => KiesNotifyMessengerBox.Show(message, string.Empty, null);
        public static bool Show(string message, string caption) => KiesNotifyMessengerBox.Show(message, caption, null);
        public static bool Show(string message, Action action) => KiesNotifyMessengerBox.Show(message, string.Empty, action);

        /// <summary>
        /// If the window is already open, only its DataContext is swapped, so the text changes in
        /// place without a second window. The result variable is never changed, so every path
        /// returns false.
        /// </summary>
        public static bool Show(string message, string caption, Action action)
        {
            bool result = false;

            KiesNotifyBoxVM kiesnotifyboxvm = new KiesNotifyBoxVM();
            kiesnotifyboxvm.Message = message;
            kiesnotifyboxvm.Caption = caption;
            kiesnotifyboxvm.RunAction = action;
            Instance.DataContext = kiesnotifyboxvm;
            if (kiesnotifyboxvm == null) return false;

            KiesNotifyMessengerBox.Instance.Show();

            return result;
        }

        /// <summary>
        /// Clicking the message runs the attached action and then asks the view model to close,
        /// passing this window. When no action is attached, the click does nothing.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBlock;
            if (tb != null)
            {
                var kiesNotifyBoxVM = tb.DataContext as KiesNotifyBoxVM;
                if(kiesNotifyBoxVM != null)
                {
                    if (kiesNotifyBoxVM.RunAction != null)
                    {
                        kiesNotifyBoxVM.RunAction.Invoke();
                        kiesNotifyBoxVM.CloseButtonCommand_Execute(this);
                    }
                }
            }
        }

        /// <summary>
        /// Closing raises Closed, which clears the shared instance.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
