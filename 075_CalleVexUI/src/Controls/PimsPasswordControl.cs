/*
 * Provides a password prompt that checks typed text against the OriginalPassword property and
 * reports the outcome through PasswordCtrlState. A match sets Pass and Cancel sets Cancel. A
 * mismatch swaps the body text for the wrong-password panel and leaves the state unchanged. The OK
 * button is enabled only once at least four characters are typed, spaces cannot be entered, and
 * the box is cleared after every OK or Cancel. The icon, titles, body, password and file path
 * arrive through dependency properties.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using CalleVex.Common;

    /// <summary>
    /// Carries a PasswordStateType in its type property.
    /// </summary>
    public class PasswordEvent : EventArgs
    {
        public PasswordStateType type { get; set; }
    }

    public partial class PimsPasswordControl : UserControl
    {
        /// <summary>
        /// Backing store for StateEnd; the add and remove accessors lock on the instance.
        /// </summary>
        private EventHandler _stateEndHandler;

        public event EventHandler StateEnd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._stateEndHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._stateEndHandler -= value;
            }
        }

        /// <summary>
        /// These properties are registered without metadata, so each starts at its type's default
        /// (null for strings and images) and has no change callback.
        /// </summary>
        public static DependencyProperty IconImageProperty = DependencyProperty.Register("IconImage", typeof(System.Windows.Media.ImageSource), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        private static DependencyProperty TitleTextProperty = DependencyProperty.Register("TitleText", typeof(string), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        private static DependencyProperty SubTitleTextProperty = DependencyProperty.Register("SubTitleText", typeof(string), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        private static DependencyProperty BodyTextProperty = DependencyProperty.Register("BodyText", typeof(string), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        public static DependencyProperty BodyImageProperty = DependencyProperty.Register("BodyImage", typeof(System.Windows.Media.ImageSource), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        public static DependencyProperty OriginalPasswordProperty = DependencyProperty.Register("OriginalPassword", typeof(string), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        public static DependencyProperty PasswordCtrlStateProperty = DependencyProperty.Register("PasswordCtrlState", typeof(CalleVex.UI.Controls.PasswordStateType), typeof(CalleVex.UI.Controls.PimsPasswordControl));
        public static DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(CalleVex.UI.Controls.PimsPasswordControl));

        public ImageSource IconImage
        {
            get
            {
                return (ImageSource)GetValue(IconImageProperty);
            }
            set
            {
                SetValue(IconImageProperty, value);
            }
        }

        public string TitleText
        {
            get
            {
                return (string)GetValue(TitleTextProperty);
            }
            set
            {
                SetValue(TitleTextProperty, value);
            }
        }

        public string SubTitleText
        {
            get
            {
                return (string)GetValue(SubTitleTextProperty);
            }
            set
            {
                SetValue(SubTitleTextProperty, value);
            }
        }

        public string BodyText
        {
            get
            {
                return (string)GetValue(BodyTextProperty);
            }
            set
            {
                SetValue(BodyTextProperty, value);
            }
        }

        public ImageSource BodyImage
        {
            get
            {
                return (ImageSource)GetValue(BodyImageProperty);
            }
            set
            {
                SetValue(BodyImageProperty, value);
            }
        }

        public string OriginalPassword
        {
            get
            {
                return (string)GetValue(OriginalPasswordProperty);
            }
            set
            {
                SetValue(OriginalPasswordProperty, value);
            }
        }

        /// <summary>
        /// The buttons set it only to Pass or Cancel. A wrong password leaves it as it was, so
        /// anyone watching it sees only a successful or a cancelled prompt.
        /// </summary>
        public PasswordStateType PasswordCtrlState
        {
            get
            {
                return (PasswordStateType)GetValue(PasswordCtrlStateProperty);
            }
            set
            {
                SetValue(PasswordCtrlStateProperty, value);
            }
        }

        public string FilePath
        {
            get
            {
                return (string)GetValue(FilePathProperty);
            }
            set
            {
                SetValue(FilePathProperty, value);
            }
        }
        
        public PimsPasswordControl()
        {
            if (this.IconImage == null && this.TitleText == "" && this.SubTitleText == "")
            {
                this.ui_spnDeviceInfo.Visibility = Visibility.Collapsed;
            }

            this.InitializeComponent();
            // PasswordChanged is attached later, in Loaded, so the OK button only follows edits
            // made after loading.
            this.Loaded += new System.Windows.RoutedEventHandler(this.PimsPasswordControl_Loaded);
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(this.PimsPasswordControl_IsEnabledChanged);
            this.ui_tbxPassword.PreviewKeyDown += new KeyEventHandler(this.ui_tbxPassword_PreviewKeyDown);
        }

        private void ui_tbxPassword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Space handled in PreviewKeyDown keeps space characters out of the password.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enabling or disabling the control resets the message area to the default body text and
        /// label and hides the wrong-password panel.
        /// </summary>
        private void PimsPasswordControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.ui_tbkBodyText.Visibility = Visibility.Visible;
            this.ui_lblDefault.Visibility = Visibility.Visible;
            this.ui_splWrongText.Visibility = Visibility.Collapsed;
        }

        private void PimsPasswordControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_tbxPassword.PasswordChanged += new RoutedEventHandler(this.ui_tbxPassword_PasswordChanged);
        }

        private void ui_tbxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Fewer than four characters disables OK: "abc" leaves it off, while "abcd" turns it
            // on.
            if (ui_tbxPassword.Password.Length < 4)
            {
                ui_btnOK.IsEnabled = false;
                return;
            }

            ui_btnOK.IsEnabled = true;
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is an ordinal string equality. On a mismatch only the message panels
            // change.
            if (ui_tbxPassword.Password == OriginalPassword)
            {
                PasswordCtrlState = PasswordStateType.Pass;
            }
            else
            {
                ui_tbkBodyText.Visibility = Visibility.Collapsed;
                ui_splWrongText.Visibility = Visibility.Visible;
            }
            // Cleared after both outcomes, so each attempt starts from an empty box.
            ui_tbxPassword.Password = "";
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel always reports Cancel, whatever was typed, and clears the box.
            PasswordCtrlState = PasswordStateType.Cancel;
            ui_tbxPassword.Password = "";
        }
    }
}
