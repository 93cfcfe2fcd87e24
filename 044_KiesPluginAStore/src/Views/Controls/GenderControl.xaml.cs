/*
 * Keeps a string code and two radio buttons in step. The code "0" checks ui_rdbMr and "1" checks
 * ui_rdbMs. Checking either button writes its code back to GenderStr, so a binding on GenderStr
 * sees the user's choice.
 */
using System.Windows;
using System.Windows.Controls;
namespace Kies.Plugin.AStore.Views.Controls
{
    public partial class GenderControl : UserControl
    {

        public static readonly DependencyProperty GenderStrProperty
            = DependencyProperty.Register("GenderStr",
                                          typeof(string),
                                          typeof(GenderControl),
                                          new PropertyMetadata(string.Empty, GenderStrPropertyChanged));

        public string GenderStr
        {
            get { return (string)GetValue(GenderStrProperty); }
            set { SetValue(GenderStrProperty, value); }
        }



        public GenderControl()
        {
            InitializeComponent();

        }

        private static void GenderStrPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            // Any value other than "0" or "1", including the empty default, leaves both buttons as
            // they are.
            switch ((string)e.NewValue)
            {
                case "0":
                    ((GenderControl)sender).ui_rdbMr.IsChecked = true;
                    break;
                case "1":
                    ((GenderControl)sender).ui_rdbMs.IsChecked = true;
                    break;
            }

        }

        /// <summary>
        /// The button is identified by its Name, and a radio button with any other name changes
        /// nothing. Setting GenderStr here calls GenderStrPropertyChanged, which checks the button
        /// that is already checked; no new Checked event follows, so the round trip ends.
        /// </summary>
        private void GrnderChecked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (rdb != null)
            {
                switch (rdb.Name)
                {
                    case "ui_rdbMr":
                        GenderStr = "0";
                        break;
                    case "ui_rdbMs":
                        GenderStr = "1";
                        break;
                }
            }
        }

    }
}
