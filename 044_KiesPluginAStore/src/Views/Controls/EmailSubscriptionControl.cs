/*
 * Keeps a yes/no pair of radio buttons in step with the string property CheckStr, which holds
 * "true" or "false". Setting CheckStr from outside checks the matching button through the
 * property-changed callback, and checking a button writes the matching string back into CheckStr.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// EmailSubscriptionControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EmailSubscriptionControl : UserControl
    {
        /// <summary>
        /// The default is an empty string, so neither radio button is checked by the callback until
        /// CheckStr becomes "true" or "false".
        /// </summary>
        public static readonly DependencyProperty CheckStrProperty = DependencyProperty.Register("CheckStr", typeof(string), typeof(EmailSubscriptionControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(CheckStrPropertyChanged)));

        public string CheckStr
        {
            get
            {
                return (string)GetValue(CheckStrProperty);
            }

            set
            {
                SetValue(CheckStrProperty, value);
            }
        }

        #region Initialize
        public EmailSubscriptionControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Function

        private static void CheckStrPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Returns early when the old and new values compare equal as objects.
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            var control = sender as EmailSubscriptionControl;
            if (control != null)
            {
                // Only the exact lowercase strings "true" and "false" move the selection; null,
                // empty or any other text such as "True" falls to default and leaves both buttons
                // as they are.
                switch (e.NewValue as string)
                {
                    case "true":
                        control.ui_rdbYes.IsChecked = true;
                        break;
                    case "false":
                        control.ui_rdbNo.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Tells the buttons apart by their Name. Writing CheckStr here re-enters
        /// CheckStrPropertyChanged, which sets IsChecked on the button that is already checked, so
        /// the round trip stops there.
        /// </summary>
        private void YesNo_Checked(object sender, RoutedEventArgs e)
        {
            var yn = sender as RadioButton;
            if (yn != null)
            {
                switch (yn.Name)
                {
                    case "ui_rdbYes":
                        this.CheckStr = "true";
                        break;
                    case "ui_rdbNo":
                        this.CheckStr = "false";
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
