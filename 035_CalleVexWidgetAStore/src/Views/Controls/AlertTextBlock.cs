/*
 * Control that exposes a Message string and an AlertMode value as dependency properties. In its
 * constructor it loads a resource dictionary from a component URI in its own assembly and uses it
 * as its Resources. The change callbacks only read the old and new values, so nothing in this
 * class reacts to either property. How they appear is decided by the template and resources.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class AlertTextBlock : Control
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(AlertTextBlock),
            new PropertyMetadata(string.Empty, MessagePropertyChanged));

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set
            {
                SetValue(MessageProperty, value);
            }
        }

        private static void MessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object OldValue = e.OldValue;
            object NewValue = e.NewValue;
        }

        /// <summary>
        /// The value stays AlertMode.None until one is set.
        /// </summary>
        public static readonly DependencyProperty AlertModeProperty =
            DependencyProperty.Register("AlertMode", typeof(AlertMode), typeof(AlertTextBlock),
            new PropertyMetadata(AlertMode.None, AlertModePropertyChanged));

        public AlertMode AlertMode
        {
            get { return (AlertMode)GetValue(AlertModeProperty); }
            set
            {
                SetValue(AlertModeProperty, value);                
            }
        }

        private static void AlertModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object OldValue = e.OldValue;
            object NewValue = e.NewValue;
        }

        public AlertTextBlock()
        {
            Uri themeUri = new Uri(
                "CalleVex.Widget.AStore;component/Themes/AStoreErrorTextBlock.xaml",
                UriKind.Relative);
            // Replaces any Resources set before this point. The cast throws if the loaded root is
            // not a ResourceDictionary.
            this.Resources = (ResourceDictionary)Application.LoadComponent(themeUri);
        }
    }
}
