/*
 * Extends RadioButton with a default image, a second image and a caption, all stored as dependency
 * properties for its style or template to bind to. The class itself never switches between the two
 * images.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace CalleVex.UI.Controls
{
    public class rdoImageChangeBtn : RadioButton
    {
        //Default 이미지
        public static readonly DependencyProperty DefaultImageProperty =
           DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(rdoImageChangeBtn));

        /// <summary>
        /// ChangeImage has no default and stays null until it is set, so a template that shows it
        /// without a fallback displays nothing.
        /// </summary>
        public static readonly DependencyProperty ChangeImageProperty =
            DependencyProperty.Register("ChangeImage", typeof(ImageSource), typeof(rdoImageChangeBtn));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(String), typeof(rdoImageChangeBtn));

        /// <summary>
        /// XAML and bindings go straight to GetValue and SetValue on the registered properties, so
        /// code added inside these wrappers would not run for them.
        /// </summary>
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        public ImageSource ChangeImage
        {
            get { return (ImageSource)GetValue(ChangeImageProperty); }
            set { SetValue(ChangeImageProperty, value); }
        }

        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
