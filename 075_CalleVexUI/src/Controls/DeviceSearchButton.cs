/*
 * An IconButton that adds two bool dependency properties, IsSearchingDevice and IsConnected, both
 * defaulting to false. It overrides its default style key with its own type, so WPF looks up the
 * style keyed by DeviceSearchButton instead of the base button's.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// DeviceSearchButton
    /// </summary>
    /// <remarks>
    /// Using Template : In xaml, it is defined in Themes>Generic.xaml.
    /// </remarks>
    public class DeviceSearchButton : IconButton
    {
        /// <summary>
        /// Both fields are assigned in the static constructor, so they are registered before any
        /// instance is created.
        /// </summary>
        public static readonly DependencyProperty IsSearchingDeviceProperty;
        public static readonly DependencyProperty IsConnectedProperty;

        public bool IsSearchingDevice
        {
            get { return (bool)GetValue(IsSearchingDeviceProperty); }
            set { SetValue(IsSearchingDeviceProperty, value); }
        }

        public bool IsConnected
        {
            get { return (bool)GetValue(IsConnectedProperty); }
            set { SetValue(IsConnectedProperty, value); }
        }

        /// <summary>
        /// Registered with plain PropertyMetadata and no change callback; the class itself does
        /// nothing when these values change.
        /// </summary>
        static DeviceSearchButton()
        {
            PropertyMetadata isSearchingDeviceMetadata = new PropertyMetadata(false);
            IsSearchingDeviceProperty = DependencyProperty.Register("IsSearchingDevice", typeof(bool), typeof(DeviceSearchButton), isSearchingDeviceMetadata);

            PropertyMetadata isConnectedMetadata = new PropertyMetadata(false);
            IsConnectedProperty = DependencyProperty.Register("IsConnected", typeof(bool), typeof(DeviceSearchButton), isConnectedMetadata);

            //Xaml Style Key(name)
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceSearchButton),
                new FrameworkPropertyMetadata(typeof(DeviceSearchButton)));
        }

        public DeviceSearchButton()
        {
        }
    }
}
