/*
 * Implements a yes/no radio-button pair driven by string dependency properties. YesStr and NoStr
 * set the two button labels. CheckStr mirrors the choice as "true" or "false" in both directions:
 * setting it checks the matching button, and checking a button writes it. Any other CheckStr value
 * leaves the buttons as they are.
 */
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows;
using CalleVex.UI.Events;
using AStoreUI.Common;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;

namespace AStoreUI.Controls
{
    public partial class EmailSubscriptionControl:UserControl
    {

        /// <summary>
        /// All three default to an empty string, and no callback runs for the default, so neither
        /// button starts checked through CheckStr.
        /// </summary>
        public static readonly DependencyProperty CheckStrProperty = DependencyProperty.Register("CheckStr", typeof(string), typeof(EmailSubscriptionControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(CheckStrPropertyChanged)));
        public static readonly DependencyProperty YesStrProperty = DependencyProperty.Register("YesStr", typeof(string), typeof(EmailSubscriptionControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(YesStrChanged)));
        public static readonly DependencyProperty NoStrProperty = DependencyProperty.Register("NoStr", typeof(string), typeof(EmailSubscriptionControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(NoStrChanged)));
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

        public string YesStr
        {
            get
            {
                return (string)GetValue(YesStrProperty);
            }
            set
            {
                SetValue(YesStrProperty, value);
            }
        }

        public string NoStr
        {
            get
            {
                return (string)GetValue(NoStrProperty);
            }
            set
            {
                SetValue(NoStrProperty, value);
            }
        }

        private static void YesStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Returns early when the old and new values are the same object. Otherwise the new
            // value becomes the content of the Yes button.
            if (e.OldValue == e.NewValue)
            {
                return;
            }
            (d as EmailSubscriptionControl).ui_rdbYes.Content = e.NewValue;
        }

        private static void NoStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Returns early when the old and new values are the same object. Otherwise the new
            // value becomes the content of the No button.
            if (e.OldValue == e.NewValue)
            {
                return;
            }
            (d as EmailSubscriptionControl).ui_rdbNo.Content = e.NewValue;
        }
        /// <summary>
        /// Matching is exact and case-sensitive, so "True" or "yes" checks nothing. A button
        /// already checked stays checked for values outside "true" and "false".
        /// </summary>
        private static void CheckStrPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }
            else
            {
                string newValue = e.NewValue as string;
                switch (newValue)
                {
                    case "true":
                        (sender as EmailSubscriptionControl).ui_rdbYes.IsChecked = true;
                        break;
                    case "false":
                        (sender as EmailSubscriptionControl).ui_rdbNo.IsChecked = true;
                        break;
                    default:
                        break;
                }

            }

        }

        public EmailSubscriptionControl()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Serves both buttons and tells them apart by Name. Writing CheckStr re-enters
        /// CheckStrPropertyChanged, which sets IsChecked on a button that is already checked.
        /// Because the value does not change, Checked is not raised again and the cycle stops.
        /// </summary>
        private void ui_rdbYesNo_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (rdb != null)
            {
                switch (rdb.Name)
                {
                    case "ui_rdbYes":
                        this.ui_rdbYes.IsChecked = true;
                        this.CheckStr = "true";
                        break;
                    case "ui_rdbNo":
                        this.ui_rdbNo.IsChecked = true;
                        this.CheckStr = "false";
                        break;
                }
            }


        }

    }
}
