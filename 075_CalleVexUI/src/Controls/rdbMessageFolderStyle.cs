/*
 * A RadioButton that carries the values a folder-style template can show: two images, a title, a
 * count and the icon size. Each is stored as a dependency property, so it can be set from XAML,
 * styled or bound. The class adds no behavior of its own, and no property has a change callback or
 * coercion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    public class rdbMessageFolderStyle : RadioButton
    {
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }
        public static readonly DependencyProperty DefaultImageProperty =
            DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(rdbMessageFolderStyle));

        /// <summary>
        /// Kept apart from DefaultImage; which of the two is shown is left to whatever style or
        /// template uses this control.
        /// </summary>
        public ImageSource DisabledImage
        {
            get { return (ImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }
        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(rdbMessageFolderStyle));

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }
        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(rdbMessageFolderStyle));

        /// <summary>
        /// A string rather than a number, so the text is shown as given and no formatting happens
        /// here.
        /// </summary>
        public string CountText
        {
            get { return (string)GetValue(CountTextProperty); }
            set { SetValue(CountTextProperty, value); }
        }
        public static readonly DependencyProperty CountTextProperty =
            DependencyProperty.Register("CountText", typeof(string), typeof(rdbMessageFolderStyle));

        /// <summary>
        /// Registered without metadata, so both icon sizes are 0.0 until XAML, a style or code sets
        /// them.
        /// </summary>
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(rdbMessageFolderStyle));

        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register("IconHeight", typeof(double), typeof(rdbMessageFolderStyle));
    }
}
