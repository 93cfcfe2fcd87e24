/*
 * Provides a tooltip with a top and a bottom section. Each section has a title, a content string
 * and an image path, all held as string dependency properties so they can be set or bound from
 * markup. The static constructor points the default style key at this type, so the control's look
 * comes from a style keyed to AStoreImageToolTip. When the template is applied, SetImage looks up
 * the two Image parts by name and loads each image path through ImageSourceConverter. No code in
 * this class reads the titles or contents.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    #region using directives

    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;

    #endregion using directives

    /// <summary>
    /// AStoreImageToolTip 
    /// </summary>
    public class AStoreImageToolTip : ToolTip
    {
        #region Title Property, Content Property

        /// <summary>
        /// Title Property - Top
        /// </summary>
        public static readonly DependencyProperty TopTitleProperty = DependencyProperty.Register("TopTitle", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        /// <summary>
        /// Content Property - Top
        /// </summary>
        public static readonly DependencyProperty TopContentProperty = DependencyProperty.Register("TopContent", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        /// <summary>
        /// Title Property - Bottom
        /// </summary>
        public static readonly DependencyProperty BottomTitleProperty = DependencyProperty.Register("BottomTitle", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        /// <summary>
        /// Content Property - Bottom
        /// </summary>
        public static readonly DependencyProperty BottomContentProperty = DependencyProperty.Register("BottomContent", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        /// <summary>
        /// Image Property - Top
        /// </summary>
        public static readonly DependencyProperty TopImageProperty = DependencyProperty.Register("TopImage", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        /// <summary>
        /// Image Property  - Bottom
        /// </summary>
        public static readonly DependencyProperty BottomImageProperty = DependencyProperty.Register("BottomImage", typeof(string), typeof(AStoreImageToolTip), new PropertyMetadata());

        #endregion Title Property, Content Property

        #region Property

        /// <summary>
        /// TopTitle
        /// </summary>
        public string TopTitle
        {
            get
            {
                // Returns null while unset, because the registered metadata gives no default
                // value.
                return (string)GetValue(TopTitleProperty);
            }
            set
            {
                SetValue(TopTitleProperty, value);
            }
        }

        /// <summary>
        /// TopContent
        /// </summary>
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

        /// <summary>
        /// BottomTitle
        /// </summary>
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


        /// <summary>
        /// BottomContent
        /// </summary>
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

        /// <summary>
        /// TopImage
        /// </summary>
        public string TopImage
        {
            get
            {
                // Holds an image path or URI string, which is converted to an ImageSource only
                // inside SetImage.
                return (string)GetValue(TopImageProperty);
            }
            set
            {
                // SetValue alone does not refresh the Image part. The property has no change
                // callback, so this class does not load a path that is set after the template has
                // been applied.
                SetValue(TopImageProperty, value);
            }
        }

        /// <summary>
        /// BottomImage
        /// </summary>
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

        #endregion Property

        #region Override Method

        static AStoreImageToolTip()
        {
            // Makes WPF look up the default style by this type rather than by ToolTip, so the
            // template that SetImage searches is the one keyed to AStoreImageToolTip.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AStoreImageToolTip), new FrameworkPropertyMetadata(typeof(AStoreImageToolTip)));
        }

        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Runs after base.OnApplyTemplate so the new template's named parts can be found.
            this.SetImage();
        }

        /// <summary>
        /// SetImage
        /// </summary>
        private void SetImage()
        {
            // One converter instance serves both images.
            ImageSourceConverter converter = new ImageSourceConverter();
            // FindName returns null when the template has no element of that name, and the as cast
            // gives null for an element that is not an Image. In either case that image is
            // skipped.
            Image topImage = Template.FindName("ui_imgTop", this) as Image;
            Image bottomImage = Template.FindName("ui_imgBottom", this) as Image;

            if (topImage != null && !string.IsNullOrEmpty(this.TopImage))
            {
                // ConvertFromString is called only when TopImage is set, since the
                // ImageSourceConverter rejects null input.
                topImage.Source = converter.ConvertFromString(this.TopImage) as ImageSource;
            }

            // Follows the same rule as the top image: a null or empty BottomImage leaves the
            // part's Source unchanged. A string the converter cannot read makes ConvertFromString
            // throw out of OnApplyTemplate.
            if (bottomImage != null && !string.IsNullOrEmpty(this.BottomImage))
            {
                bottomImage.Source = converter.ConvertFromString(this.BottomImage) as ImageSource;
            }
        }

        #endregion Override Method
    }
}
