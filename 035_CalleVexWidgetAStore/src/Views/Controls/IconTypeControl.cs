/*
 * Custom control that shows or hides a small icon and picks its style from string codes. The
 * instance constructor loads a resource dictionary that holds the styles looked up by key. The two
 * dependency properties call GetEventMode or GetContentMode whenever a new non-null value is set.
 * Both methods write the same Visibility and Style, so whichever property changed last decides
 * what is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class IconTypeControl : Control
    {
        public static readonly DependencyProperty EventTypeProperty = DependencyProperty.Register("EventType", typeof(string), typeof(IconTypeControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(EventTypePropertyChanged)));
        public static readonly DependencyProperty ContentTypeProperty = DependencyProperty.Register("ContentType", typeof(string), typeof(IconTypeControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(ContentTypePropertyChanged)));

        public IconTypeControl()
        {
            // Loaded per instance so that FindResource in the mode methods can find the style
            // keys; a key that is not found makes FindResource throw.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("CalleVex.Widget.AStore;component/Themes/AStoreEventTypeControl.xaml", UriKind.Relative));
        }

        static IconTypeControl()
        {
            // Points the default style key at this type, so a theme style that targets
            // IconTypeControl applies.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IconTypeControl),
                new FrameworkPropertyMetadata(typeof(IconTypeControl)));
        }

        public string ContentType
        {
            set
            {
                this.SetValue(ContentTypeProperty, value);
            }
            get
            {
                return (string)this.GetValue(ContentTypeProperty);
            }
        }

        public string EventType
        {
            set
            {
                this.SetValue(EventTypeProperty, value);
            }
            get
            {
                return (string)this.GetValue(EventTypeProperty);
            }
        }

        private static void EventTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null values are skipped, so clearing the property leaves the previous look in place.
            if (e.OldValue == e.NewValue) return;
            if (e.NewValue == null) return;

            ((IconTypeControl)d).GetEventMode((string)e.NewValue);
        }

        private static void ContentTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            if (e.NewValue == null) return;

            ((IconTypeControl)d).GetContentMode((string)e.NewValue);
        }

        private void GetEventMode(string eventType)
        {
            // Each change starts out visible, and the switch then collapses the control for codes
            // it does not style.
            Visibility = Visibility.Visible;

            switch (eventType)
            {
                // Codes "0" to "3" each pick one style; "5" and every other value, an empty string
                // included, collapse the control.
                case "0":
                    Style = FindResource("ui_stlEventTypeControlforHot") as Style;
                    break;
                case "1":
                    Style = FindResource("ui_stlEventTypeControlforNew") as Style;
                    break;
                case "2":
                    Style = FindResource("ui_stlEventTypeControlforBundle") as Style;
                    break;
                case "3":
                    Style = FindResource("ui_stlEventTypeControlforDiscount") as Style;
                    break;
                case "5":
                    Visibility = Visibility.Collapsed;
                    break;
                default:
                    Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private void GetContentMode(string contentsType)
        {
            Visibility = Visibility.Visible;

            switch (contentsType)
            {
                // Only "2" shows the control, with the widget style; "1" and anything else
                // collapse it. For example, EventType "0" followed by ContentType "1" ends
                // collapsed.
                case "1":
                    Visibility = Visibility.Collapsed;
                    break;
                case "2":
                    Style = FindResource("ui_stlEventTypeControlforWidget") as Style;
                    break;
                default:
                    Visibility = Visibility.Collapsed;
                    break;
            }
        }

    }
}
