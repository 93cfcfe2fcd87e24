/*
 * Declares an image and three text values as dependency properties on a user control, so that they
 * can be bound or set from markup and styles. The layout itself comes from the paired XAML markup,
 * which the constructor loads through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// DeviceSubMenuItem.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceSubMenuItem : UserControl
    {
        /// <summary>
        /// Each registration passes no metadata, so every property starts as null and has no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty DefaultImageProperty = DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(DeviceSubMenuItem));
        public static readonly DependencyProperty IconTitleProperty = DependencyProperty.Register("IconTitle", typeof(string), typeof(DeviceSubMenuItem));
        public static readonly DependencyProperty Menu1TitleProperty = DependencyProperty.Register("Menu1Title", typeof(string), typeof(DeviceSubMenuItem));
        public static readonly DependencyProperty Menu2TitleProperty = DependencyProperty.Register("Menu2Title", typeof(string), typeof(DeviceSubMenuItem));


        /// <summary>
        /// These wrappers only call GetValue and SetValue, because bindings and markup write the
        /// dependency property directly and never run the setter bodies.
        /// </summary>
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        public string IconTitle
        {
            get { return (string)GetValue(IconTitleProperty); }
            set { SetValue(IconTitleProperty, value); }
        }

        public string Menu1Title
        {
            get { return (string)GetValue(Menu1TitleProperty); }
            set { SetValue(Menu1TitleProperty, value); }
        }

        public string Menu2Title
        {
            get { return (string)GetValue(Menu2TitleProperty); }
            set { SetValue(Menu2TitleProperty, value); }
        }


        public DeviceSubMenuItem()
        {
            InitializeComponent();
        }
    }
}
