/*
 * Collects a value typed in two parts, the first in a text box and the second in a password box,
 * and copies each part into a dependency property so bindings can read it. Typing six or more
 * characters in the first box moves focus to the password box. Setting IsVerification to true
 * disables the whole control, and setting it to false enables it again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// SSNControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SSNControl : UserControl
    {
        /// <summary>
        /// Only this property has a change callback; FirstSSN and SecondSSN are set by the text
        /// handlers below.
        /// </summary>
        public static readonly DependencyProperty IsVerificationProperty =
            DependencyProperty.Register("IsVerification", typeof(bool), typeof(SSNControl), new PropertyMetadata(VerificationChanged));
        public static readonly DependencyProperty FirstSSNProperty =
            DependencyProperty.Register("FirstSSN", typeof(string), typeof(SSNControl), new PropertyMetadata());
        public static readonly DependencyProperty SecondSSNProperty =
            DependencyProperty.Register("SecondSSN", typeof(string), typeof(SSNControl), new PropertyMetadata());

        public bool IsVerification
        {
            set { this.SetValue(IsVerificationProperty, value); }
            get { return (bool)this.GetValue(IsVerificationProperty); }
        }

        public string FirstSSN
        {
            set { this.SetValue(FirstSSNProperty, value); }
            get { return (string)this.GetValue(FirstSSNProperty); }
        }

        public string SecondSSN
        {
            set { this.SetValue(SecondSSNProperty, value); }
            get { return (string)this.GetValue(SecondSSNProperty); }
        }

        public SSNControl()
        {
            InitializeComponent();
        }

        private static void VerificationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The new value is unboxed straight to bool, so true turns IsEnabled off and false
            // turns it back on.
            if (true == (bool)e.NewValue)
                ((SSNControl)d).IsEnabled = false;
            else
                ((SSNControl)d).IsEnabled = true;
        }

        private void OnSSNFristTextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            // Focus moves on every change while the text holds 6 or more characters. The text is
            // still copied afterwards, so FirstSSN always matches the box.
            if (tb.Text.Length >= 6)
            {
                ui_pwbSSN.Focus();
            }
            this.FirstSSN = tb.Text;
        }

        private void OnSSNSecondTextChanged(object sender, RoutedEventArgs e)
        {
            var pwb = sender as PasswordBox;
            // PasswordBox.Password is not a dependency property and cannot be bound, so this
            // handler copies it into SecondSSN on each change.
            this.SecondSSN = pwb.Password;
        }
    }
}
