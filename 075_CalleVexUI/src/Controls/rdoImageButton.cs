/*
 * Extends RadioButton with an image and a caption, both stored as dependency properties and null
 * by default, for its style or template to bind to. The class adds no behavior.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace CalleVex.UI.Controls
{
    public class rdoImageButton : RadioButton
    {
        //Default 이미지
        public static readonly DependencyProperty DefaultImageProperty =
           DependencyProperty.Register("DefaultImage", typeof(ImageSource), typeof(rdoImageButton));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(String), typeof(rdoImageButton));

        /// <summary>
        /// XAML and bindings call SetValue directly, so logic added to these wrappers would be
        /// skipped.
        /// </summary>
        public ImageSource DefaultImage
        {
            get { return (ImageSource)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
