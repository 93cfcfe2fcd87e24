/*
 * A RadioButton subclass with four dependency properties: two image URIs and an image width and
 * height. The static constructor points the default style key at this type, so a theme style keyed
 * to ImageButton is used. Each new instance loads generic.xaml and makes it its own Resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AStoreUI.Controls
{
    public class ImageButton : RadioButton
    {
        public static readonly DependencyProperty ImageUriProperty = DependencyProperty.Register("ImageUri", typeof(Uri), typeof(ImageButton), new PropertyMetadata());
        public Uri ImageUri
        {
            get { return (Uri)GetValue(ImageUriProperty); }
            set { SetValue(ImageUriProperty, value); }
        }

        public static readonly DependencyProperty SelectedImageUriProperty = DependencyProperty.Register("SelectedImageUri", typeof(Uri), typeof(ImageButton), new PropertyMetadata());
        public Uri SelectedImageUri
        {
            get { return (Uri)GetValue(SelectedImageUriProperty); }
            set { SetValue(SelectedImageUriProperty, value); }
        }

        /// <summary>
        /// With empty metadata and no change callback, the size properties default to 0 and the URI
        /// properties to null.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageButton), new PropertyMetadata());
        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageButton), new PropertyMetadata());
        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        public ImageButton()
            : base()
        {
            // The loaded dictionary replaces, not merges, any Resources set on this instance
            // earlier. The as-cast gives null if the loaded root is not a ResourceDictionary.
            ResourceDictionary rd = Application.LoadComponent(new Uri("AStoreUI;component/Themes/generic.xaml", UriKind.Relative)) as ResourceDictionary;
            this.Resources = rd;
        }

    }
}
