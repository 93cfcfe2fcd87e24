/*
 * Attached int property that, on each change, gives the Image it sits on a uniformly stretched
 * source built by BitmapFactory for that size.
 */
using System.Windows;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public static class ImageDownloadManager
    {
        public static readonly DependencyProperty ApplyLoadingImageSizeProperty =
            DependencyProperty.RegisterAttached("ApplyLoadingImageSize", typeof(int), typeof(ImageDownloadManager), new PropertyMetadata(ApplyLoadingImageSizeChanged));

        public static int GetApplyLoadingImageSize(DependencyObject d)
        {
            return (int)d.GetValue(ApplyLoadingImageSizeProperty);
        }

        public static void SetApplyLoadingImageSize(DependencyObject d, int value)
        {
            d.SetValue(ApplyLoadingImageSizeProperty, value);
        }

        /// <summary>
        /// Runs only when the value changes, so setting 0, the default, does nothing; a target that
        /// is not an Image throws at the cast.
        /// </summary>
        private static void ApplyLoadingImageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var size = (int)e.NewValue;
            var image = (System.Windows.Controls.Image)d;
            image.Stretch = System.Windows.Media.Stretch.Uniform;

            BitmapFactory create = new BitmapFactory();
            image.Source = create.GetDefaultBitmapImage(size);
        }
    }
}
