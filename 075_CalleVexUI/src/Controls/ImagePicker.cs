/*
 * Shows an image loaded from a file path or URI as the content of a RadioButton. The path comes
 * from the constructor, from InsertImage, or from a string placed in Content, and OnApplyTemplate
 * turns a string Content into an Image control. The last path tried is kept and exposed as
 * ImageFullPath.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;


namespace CalleVex.UI.Controls
{
    public class ImagePicker : RadioButton
    {
        private static readonly DependencyProperty IsSpecifiedProperty;
        private string _imageFullPath;

        public bool IsSpecified
        {
            get { return (bool)GetValue(IsSpecifiedProperty); }
            set { SetValue(IsSpecifiedProperty, value); }
        }

        public string ImageFullPath
        {
            get
            {
                return this._imageFullPath;
            }
        }

        static ImagePicker()
        {
            IsSpecifiedProperty = DependencyProperty.Register("IsSpecified", typeof(bool),
             typeof(ImagePicker), new PropertyMetadata(false));
           
            // Lets an implicit style keyed by this type supply the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImagePicker), new FrameworkPropertyMetadata(typeof(ImagePicker)));
        }


        private void ImagePicker_Click(object sender, RoutedEventArgs e)
        {
        }

        #region Constructor
        public ImagePicker(string imagePath)
        {
            // The string content is replaced by the Image right away; if loading fails, Content
            // ends up null.
            this.Content = imagePath;
            InsertImage(imagePath);
        }

        public ImagePicker()
            : base()
        {
        }
        #endregion

        #region Methods
        public void InsertImage(string imagePath)
        {
            if (imagePath == null)
            {
                this.Content = null;
                return;
            }

            try
            {
                // Stored before loading, so ImageFullPath keeps the path even when the load fails.
                this._imageFullPath = imagePath;
                BitmapImage bi = new BitmapImage();

                bi.BeginInit();
                bi.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
                bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // OnLoad reads the whole image during EndInit, so load errors surface inside this
                // try and the source is not kept open.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();

                Image img = new Image();

                img.Source = bi;
                img.Stretch = Stretch.Fill;

                this.Content = img;
            }
            catch
            {
                this.Content = null;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A string Content, such as a path given in XAML, wins over the stored path.
            string imagePath = this.Content as string;


            if (imagePath == null)
            {
                imagePath = this._imageFullPath;
            }

            if (imagePath != null)
            {
                InsertImage(imagePath);
            }

            this.Click += new RoutedEventHandler(ImagePicker_Click);
        }
        #endregion
    }
}
