/*
 * Builds WPF bitmap images from URIs and supplies loading and failed placeholder images in four
 * sizes. UriToBitmapImage is the common builder, and the size getters pass a pack resource URI
 * through it. UriToBitmapImageApplyLoading starts a possibly remote load for a given Image and
 * stores that Image in a shared field. The download handlers then either fade the result in or
 * swap in a failed placeholder, sized by ImageDownloadManager. Because both handlers read the
 * shared field, they act on the Image passed most recently.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Net.Cache;
using System.Windows.Media;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class BitmapFactory
    {
        private readonly string defaultImageUri35 = "pack://application:,,,/AStorePlugin;component/Images/loading_35X35.png";
        private readonly string defaultImageUri40 = "pack://application:,,,/AStorePlugin;component/Images/loading_40X40.png";
        private readonly string defaultImageUri65 = "pack://application:,,,/AStorePlugin;component/Images/loading_65X65.png";
        private readonly string defaultImageUri135 = "pack://application:,,,/AStorePlugin;component/Images/loading_135X135.png";

        private readonly string failedImageUri35 = "pack://application:,,,/AStorePlugin;component/Images/fail_35x35.png";
        private readonly string failedImageUri40 = "pack://application:,,,/AStorePlugin;component/Images/fail_40x40.png";
        private readonly string failedImageUri65 = "pack://application:,,,/AStorePlugin;component/Images/fail_65x65.png";
        private readonly string failedImageUri135 = "pack://application:,,,/AStorePlugin;component/Images/fail_135x135.png";

        /// <summary>
        /// Target Image of the latest UriToBitmapImageApplyLoading call, read by both download
        /// handlers.
        /// </summary>
        private Image image;

        /// <summary>
        /// Settings must sit between BeginInit and EndInit, and EndInit starts loading from
        /// UriSource. Color profiles are ignored and the default request cache level applies.
        /// </summary>
        public BitmapImage UriToBitmapImage(Uri uri)
        {
            BitmapImage bitmapImage = new BitmapImage();

            bitmapImage.BeginInit();
            bitmapImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.Default);
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            
            bitmapImage.UriSource = uri;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        public void UriToBitmapImageApplyLoading(Image printImage, Uri uri)
        {
            BitmapImage bitmapImage = new BitmapImage();

            bitmapImage.BaseUri = uri;

            bitmapImage.BeginInit();
            bitmapImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.Default);
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;

            // Handlers are attached before EndInit so that a download started there reports back
            // to them.
            bitmapImage.DownloadCompleted += BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed += BitmapImageDownloadFailed;

            bitmapImage.UriSource = uri;
            bitmapImage.EndInit();

            image = printImage;

            // When no download is pending, for example for a pack resource or an image already
            // cached, the download events will not fire. The source is therefore set through the
            // Image's dispatcher at DataBind priority, and the handlers are detached there.
            if (!bitmapImage.IsDownloading)
            {
                image.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                {
                    image.Source = bitmapImage;
                    bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
                    bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
                }));
            }
        }

        private void BitmapImageDownloadFailed(object sender, ExceptionEventArgs e)
        {
            BitmapImage bitmapImage = (BitmapImage)sender;

            // The size is asked for with the current Image so the failed placeholder matches the
            // size used for it.
            int size = ImageDownloadManager.GetApplyLoadingImageSize(image);

            image.Source = GetFailedBitmapImage(size);

            // Both handlers are removed so the bitmap keeps no reference to this factory after the
            // outcome is handled.
            bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
        }

        private void BitmapImageDownloadCompleted(object sender, EventArgs e)
        {
            BitmapImage bitmapImage = (BitmapImage)sender;

            image.Source = bitmapImage;

            // Opacity starts at 0 and the animation raises it to 1 over one second, giving a
            // fade-in. HoldEnd keeps it at 1 after the animation ends.
            image.Opacity = 0;

            DoubleAnimation animation = new DoubleAnimation(
                        0, 1,
                        new Duration(TimeSpan.FromSeconds(1)),
                        FillBehavior.HoldEnd);

            image.BeginAnimation(Image.OpacityProperty, animation);

            bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
        }

        public BitmapImage GetDefaultBitmapImage()
        {
            return GetDefaultBitmapImage(65);
        }

        /// <summary>
        /// Only 35, 40, 65 and 135 have their own resources. Any other size, such as 50, falls back
        /// to the 65 pixel loading image.
        /// </summary>
        public BitmapImage GetDefaultBitmapImage(int size)
        {
            switch (size)
            {
                case 35:
                    return UriToBitmapImage(new Uri(defaultImageUri35));
                case 40:
                    return UriToBitmapImage(new Uri(defaultImageUri40));
                case 65:
                    return UriToBitmapImage(new Uri(defaultImageUri65));
                case 135:
                    return UriToBitmapImage(new Uri(defaultImageUri135));
            }
            return UriToBitmapImage(new Uri(defaultImageUri65));
        }

        public BitmapImage GetFailedBitmapImage()
        {
            return GetFailedBitmapImage(65);
        }

        /// <summary>
        /// Uses the same size mapping as the loading images. Sizes outside the four listed return
        /// the 65 pixel loading image rather than a failed one.
        /// </summary>
        public BitmapImage GetFailedBitmapImage(int size)
        {
            switch (size)
            {
                case 35:
                    return UriToBitmapImage(new Uri(failedImageUri35));
                case 40:
                    return UriToBitmapImage(new Uri(failedImageUri40));
                case 65:
                    return UriToBitmapImage(new Uri(failedImageUri65));
                case 135:
                    return UriToBitmapImage(new Uri(failedImageUri135));
            }
            return UriToBitmapImage(new Uri(defaultImageUri65));
        }
    }
}
