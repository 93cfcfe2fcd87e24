/*
 * Control holding a Message string and an AlertMode value as dependency properties, with its
 * resources loaded from the AStoreErrorTextBlock.xaml dictionary in each instance's constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AStoreUI.Controls
{
    public class AlertTextBlock : Control
    {
        #region DependencyProperty
        /// <summary>
        /// Message defaults to an empty string and AlertMode to AlertMode.None.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(AlertTextBlock), new PropertyMetadata(string.Empty, new PropertyChangedCallback(MessagePropertyChanged)));
        #endregion

        public static readonly System.Windows.DependencyProperty AlertModeProperty =
                    System.Windows.DependencyProperty.Register("AlertMode", typeof(AlertMode), typeof(AlertTextBlock), new System.Windows.PropertyMetadata(AlertMode.None, new System.Windows.PropertyChangedCallback(AlertModePropertyChanged)));

        #region Accessors
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public AlertMode AlertMode
        {
            get { return (AlertMode)GetValue(AlertModeProperty); }
            set { SetValue(AlertModeProperty, value); }
        }
        #endregion

        #region Constructor
        public AlertTextBlock()
        {
            // Each instance loads its own copy of the dictionary from the AStoreUI assembly
            // through a component URI and assigns it as its whole Resources dictionary.
            this.Resources = (ResourceDictionary)Application.LoadComponent(
                new Uri("AStoreUI;component/Themes/AStoreErrorTextBlock.xaml", UriKind.Relative));
        }
        #endregion

        private static void MessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
        }

        private static void AlertModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
        }
    }
}
