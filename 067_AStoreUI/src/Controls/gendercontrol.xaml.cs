/*
 * Presents a choice between two radio buttons, ui_rdbMr and ui_rdbMs, and stores it as the string
 * GenderStr: "0" for the first and "1" for the second. MrStr and MsStr supply the buttons'
 * captions through their change callbacks. Setting GenderStr checks the matching button, and
 * checking a button writes its code back, so both directions go through the same two codes.
 */
using System.Windows;
using System.Windows.Controls;

namespace AStoreUI.Controls
{
	public partial class GenderControl : UserControl
    {
        #region Properties
        public string GenderStr
        {
            get { return (string)GetValue(GenderStrProperty); }
            set { SetValue(GenderStrProperty, value); }
        }

        public string MrStr
        {
            get { return (string)GetValue(MrStrProperty); }
            set { SetValue(MrStrProperty, value); }
        }

        public string MsStr
        {
            get { return (string)GetValue(MsStrProperty); }
            set { SetValue(MsStrProperty, value); }
        }

        public static readonly DependencyProperty GenderStrProperty
            = DependencyProperty.Register("GenderStr", typeof(string), typeof(GenderControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(GenderStrPropertyChanged)));

        public static readonly DependencyProperty MrStrProperty
            = DependencyProperty.Register("MrStr", typeof(string), typeof(GenderControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(MrStrChanged)));

        public static readonly DependencyProperty MsStrProperty
            = DependencyProperty.Register("MsStr", typeof(string), typeof(GenderControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(MsStrChanged)));

        #endregion

        #region Callbacks
        /// <summary>
        /// Puts the new MrStr value straight into the first radio button's Content; MsStrChanged
        /// does the same for the second button.
        /// </summary>
        private static void MrStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GenderControl genderControl = (GenderControl)d;
            genderControl.ui_rdbMr.Content = e.NewValue;
        }

        private static void MsStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GenderControl genderControl = (GenderControl)d;
            genderControl.ui_rdbMs.Content = e.NewValue;
        }

        /// <summary>
        /// Maps the code to a button: "0" checks ui_rdbMr and "1" checks ui_rdbMs. Any other value,
        /// including the empty default, changes neither button.
        /// </summary>
        private static void GenderStrPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;

            string newValue = (string)e.NewValue;
            switch (newValue)
            {
                case "0":
                    ((GenderControl)sender).ui_rdbMr.IsChecked = true; break;
                case "1":
                    ((GenderControl)sender).ui_rdbMs.IsChecked = true; break;
            }
        }
        #endregion

        public GenderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles Checked for either radio button and writes the code that matches the sender's
        /// Name; checking ui_rdbMs sets GenderStr to "1". The GenderStrPropertyChanged callback
        /// that follows finds that button already checked. Senders with any other Name are ignored.
        /// </summary>
        private void ui_rdbMr_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rad = sender as RadioButton;
            if (rad != null)
            {
                switch (rad.Name)
                {
                    case "ui_rdbMr":
                        this.ui_rdbMr.IsChecked = true;
                        this.GenderStr = "0";
                        break;
                    case "ui_rdbMs":
                        this.ui_rdbMs.IsChecked = true;
                        this.GenderStr = "1";
                        break;
                }
            }
        }
    }
}
