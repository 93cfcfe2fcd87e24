/*
 * A RadioButton that adds two dependency properties, DefaultImage and TitleText, for a style or
 * template to bind to; nothing in the class reads them. Both are registered without metadata, so
 * each defaults to null and has no change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    public class rdbImageTextVerticalStyle : RadioButton
    {
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }
        public static readonly DependencyProperty DefaultImageProperty =
            DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(rdbImageTextVerticalStyle));

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }
        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText", typeof(string), typeof(rdbImageTextVerticalStyle));


    }
}
