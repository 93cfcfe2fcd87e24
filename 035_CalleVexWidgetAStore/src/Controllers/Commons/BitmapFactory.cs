/*
 * Builds WPF bitmaps from URIs and supplies packaged loading and failure placeholders in four
 * sizes. UriToBitmapImageApplyLoading starts loading a remote image into an Image control. If the
 * bitmap is still downloading, the completion handler shows it with a one-second fade-in, and the
 * failure handler swaps in a failure placeholder sized to the control. Otherwise the bitmap is
 * assigned at once through the dispatcher. Both handlers unhook themselves after firing, and they
 * write to the single image field, which holds the target of the most recent call.
 */
using System;
using System.Net.Cache;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Resources;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class BitmapFactory
    {
        #region Fields

        /// <summary>
        /// Target control of the most recent UriToBitmapImageApplyLoading call; the download
        /// handlers read it when they fire, not when the download began.
        /// </summary>
        Image image;
        readonly string defaultImageUri35 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/loading_35X35.png";
        readonly string defaultImageUri40 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/loading_40X40.png";
        readonly string defaultImageUri65 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/loading_65X65.png";
        readonly string defaultImageUri135 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/loading_135X135.png";

        readonly string failedImageUri35 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/fail_35x35.png";
        readonly string failedImageUri40 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/fail_40x40.png";
        readonly string failedImageUri65 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/fail_65x65.png";
        readonly string failedImageUri135 = "pack://application:,,,/CalleVex.Widget.AStore;component/Images/fail_135x135.png";
        #endregion

        #region Public

        /// <summary>
        /// Creates a bitmap in a BeginInit/EndInit block so the cache policy, create options and
        /// source take effect together when EndInit runs.
        /// </summary>
        public BitmapImage UriToBitmapImage(Uri uri)
        {

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
            bitmap.CreateOptions = (BitmapCreateOptions.IgnoreColorProfile);
            bitmap.UriSource = uri;
            bitmap.EndInit();

            return bitmap;
        }

        /// <summary>
        /// Event handlers are attached before UriSource and EndInit so a download that starts
        /// during EndInit cannot complete unobserved.
        /// </summary>
        public void UriToBitmapImageApplyLoading(Image printImage, Uri uri)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BaseUri = uri;
            bitmapImage.BeginInit();
            bitmapImage.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
            bitmapImage.CreateOptions = (BitmapCreateOptions.IgnoreColorProfile);
            bitmapImage.DownloadCompleted += new EventHandler(BitmapImageDownloadCompleted);
            bitmapImage.DownloadFailed += new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
            bitmapImage.UriSource = uri;
            bitmapImage.EndInit();

            image = printImage;

            // When IsDownloading is false after EndInit, no download events will follow, so the
            // source is set here instead; DataBind priority queues it behind pending work on the
            // image's dispatcher.
            if (!bitmapImage.IsDownloading)
            {
                image.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(
                    () =>
                    {
                        image.Source = bitmapImage;
                        // Removing a freshly constructed delegate works because delegates compare
                        // equal by target and method.
                        bitmapImage.DownloadCompleted -= new EventHandler(BitmapImageDownloadCompleted);
                        bitmapImage.DownloadFailed -= new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
                    }));
            }
        }

        /// <summary>
        /// Shows the failure placeholder at the size ImageDownloadManager reports for the target
        /// image, then detaches both handlers so the bitmap holds no reference back to this
        /// factory.
        /// </summary>
        void BitmapImageDownloadFailed(object sender, ExceptionEventArgs e)
        {
            BitmapImage bi = (BitmapImage)sender;
            int size = ImageDownloadManager.GetApplyLoadingImageSize(image);
            image.Source = GetFailedBitmapImage(size);

            bi.DownloadCompleted -= new EventHandler(BitmapImageDownloadCompleted);
            bi.DownloadFailed -= new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
        }
        /// <summary>
        /// Shows the downloaded bitmap, then animates opacity from 0 to 1 over one second; HoldEnd
        /// keeps the opacity at 1 after the animation ends.
        /// </summary>
        void BitmapImageDownloadCompleted(object sender, EventArgs e)
        {
            BitmapImage bi = (BitmapImage)sender;

            //Print
            image.Source = bi;

            image.Opacity = 0;
            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation animation = new DoubleAnimation(0, 1, duration, FillBehavior.HoldEnd);
            image.BeginAnimation(Image.OpacityProperty, animation);

            bi.DownloadCompleted -= new EventHandler(BitmapImageDownloadCompleted);
            bi.DownloadFailed -= new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
        }

        public BitmapImage GetDefaultBitmapImage()
        {
            return GetDefaultBitmapImage(65);
        }

        /// <summary>
        /// Only 35, 40, 65 and 135 map to their own images; any other size, for example 50, falls
        /// back to the 65-pixel loading image.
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
                default:
                    return UriToBitmapImage(new Uri(defaultImageUri65));
            }
        }

        public BitmapImage GetFailedBitmapImage()
        {
            return GetFailedBitmapImage(65);
        }

        /// <summary>
        /// Sizes 35, 40, 65 and 135 map to their failure images; any other size returns the
        /// 65-pixel image named by defaultImageUri65.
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
                default:
                    return UriToBitmapImage(new Uri(defaultImageUri65));
            }
        }

        #endregion Public
    }
}
