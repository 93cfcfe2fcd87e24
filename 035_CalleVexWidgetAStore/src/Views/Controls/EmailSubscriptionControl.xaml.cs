/*
 * Keeps a string dependency property, CheckStr, in step with a yes/no radio-button pair in both
 * directions. The value "true" checks the Yes button, "false" checks the No button, and checking
 * either button writes the matching string back.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class EmailSubscriptionControl : UserControl
    {
        public static readonly DependencyProperty CheckStrProperty =
            DependencyProperty.Register(
                "CheckStr", typeof(string), typeof(EmailSubscriptionControl),
                new PropertyMetadata(string.Empty, CheckStrPropertyChanged));

        public string CheckStr
        {
            get { return (string)GetValue(CheckStrProperty); }
            set { SetValue(CheckStrProperty, value); }
        }

        /// <summary>
        /// Any other value, including the empty default, leaves both buttons as they are. When a
        /// button's Checked handler writes CheckStr, this callback sets IsChecked on that same,
        /// already checked button, which raises no further Checked event, so the round trip ends
        /// there.
        /// </summary>
        private static void CheckStrPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;


            switch (e.NewValue as string)
            {
                case "true":
                    ((EmailSubscriptionControl)sender).ui_rdbYes.IsChecked = true;
                    break;
                case "false":
                    ((EmailSubscriptionControl)sender).ui_rdbNo.IsChecked = true;
                    break;
            }
        }

        public EmailSubscriptionControl()
        {
            InitializeComponent();
        }

        private void YesNo_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;

            if (rdb != null)
            {
                switch (rdb.Name)
                {
                    case "ui_rdbYes":
                        this.CheckStr = "true";
                        
                        break;
                    case "ui_rdbNo":
                        this.CheckStr = "false";
                        break;
                }
            }
        }
    }
}
