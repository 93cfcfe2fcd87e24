/*
 * A ToolTip carrying a top and a bottom group of title, content and image, each held in a string
 * dependency property. The constructor loads the control's resource dictionary, and the static
 * constructor points the default style key at this type. OnApplyTemplate calls SetImage, which
 * finds the two named Image parts in the template and converts the image strings into ImageSource
 * values. That conversion runs only when the template is applied, and none of the properties
 * registers a change callback, so later changes to TopImage or BottomImage do not reach the
 * images.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.Common;
namespace AStoreUI.Controls
{
    public class AStoreImageToolTip : ToolTip
    {
        /// <summary>
        /// The empty PropertyMetadata gives each of these six properties a null default.
        /// </summary>
        public static readonly DependencyProperty TopTitleProperty = DependencyProperty.Register("TopTitle", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        public static readonly DependencyProperty TopContentProperty = DependencyProperty.Register("TopContent", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        public static readonly DependencyProperty BottomTitleProperty = DependencyProperty.Register("BottomTitle", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        public static readonly DependencyProperty BottomContentProperty = DependencyProperty.Register("BottomContent", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        public static readonly DependencyProperty TopImageProperty = DependencyProperty.Register("TopImage", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        public static readonly DependencyProperty BottomImageProperty = DependencyProperty.Register("BottomImage", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        public string TopTitle
        {
            get
            {
                return (string)GetValue(TopTitleProperty);
            }

            set
            {
                SetValue(TopTitleProperty, value);
            }
        }

        public string TopContent
        {
            get
            {
                return (string)GetValue(TopContentProperty);
            }

            set
            {
                SetValue(TopContentProperty, value);
            }
        }

        public string BottomTitle
        {
            get
            {
                return (string)GetValue(BottomTitleProperty);
            }

            set
            {
                SetValue(BottomTitleProperty, value);
            }
        }

        public string BottomContent
        {
            get
            {
                return (string)GetValue(BottomContentProperty);
            }

            set
            {
                SetValue(BottomContentProperty, value);
            }
        }

        public string TopImage
        {
            get
            {
                return (string)GetValue(TopImageProperty);
            }

            set
            {
                SetValue(TopImageProperty, value);
            }
        }

        public string BottomImage
        {
            get
            {
                return (string)GetValue(BottomImageProperty);
            }

            set
            {
                SetValue(BottomImageProperty, value);
            }
        }

        public AStoreImageToolTip()
        {
            // Assigning Resources replaces the element's dictionary outright rather than merging
            // into it.
            Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/AStoreImageToolTip.xaml", UriKind.Relative));
        }

        static AStoreImageToolTip()
        { 
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AStoreImageToolTip), new FrameworkPropertyMetadata(typeof(AStoreImageToolTip)));
            //DefaultStyleKeyProperty에 Themes/Generic의 ControlTemplate을 오버라이드시킨다.
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            SetImage();
        }

        private void SetImage()
        {
            ImageSourceConverter iconCvt = new ImageSourceConverter();
            // FindName returns null when the template has no part with that name, and the as cast
            // gives null when the part is not an Image; either way that image is skipped below.
            Image imageTop = Template.FindName("ui_imgTop", this) as Image;
            Image imageBottom = Template.FindName("ui_imgBottom", this) as Image;

            // A null or empty string leaves whatever Source the template set; otherwise the string
            // must be in a form ImageSourceConverter accepts.
            if (imageTop != null && !string.IsNullOrEmpty(TopImage)) { imageTop.Source = iconCvt.ConvertFromString(TopImage) as ImageSource; }
            if (imageBottom != null && !string.IsNullOrEmpty(BottomImage)) { imageBottom.Source = iconCvt.ConvertFromString(BottomImage) as ImageSource; }
        }
    }
}
