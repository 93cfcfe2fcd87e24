/*
 * Builds WPF bitmaps from URIs and shows remote images in an Image control. UriToBitmapImage is
 * the shared builder. UriToBitmapImageApplyLoading starts a download, and the two private handlers
 * then either fade the finished picture in or swap in a failure picture sized for the target. The
 * packaged default and failure pictures come in sizes 35, 40, 65 and 135, chosen by the two switch
 * methods. The handlers reach the target only through the image field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace AStoreUI.Common
{
    public class BitmapFactory
    {
        /// <summary>
        /// Each UriToBitmapImageApplyLoading call sets this field. Both download handlers write to
        /// whatever Image it holds when they fire.
        /// </summary>
        private Image image = null;

        private string defaultImageUri35 = "pack://application:,,,/AStoreUI;component/Images/coverflow/35_35.png";
        private string defaultImageUri40 = "pack://application:,,,/AStoreUI;component/Images/coverflow/40_40.png";
        private string defaultImageUri65 = "pack://application:,,,/AStoreUI;component/Images/coverflow/67_67_2.png";
        private string defaultImageUri135 = "pack://application:,,,/AStoreUI;component/Images/coverflow/137_137_2.png";

        private string failedImageUri35 = "pack://application:,,,/AStoreUI;component/Images/fail_35x35.png";
        private string failedImageUri40 = "pack://application:,,,/AStoreUI;component/Images/fail_40x40.png";
        private string failedImageUri65 = "pack://application:,,,/AStoreUI;component/Images/fail_65x65.png";
        private string failedImageUri135 = "pack://application:,,,/AStoreUI;component/Images/fail_135x135.png";

        public BitmapImage UriToBitmapImage(Uri uri)
        {
            // BeginInit/EndInit batch the settings so the bitmap loads once, with the URI and the
            // default request cache policy both in place. For a remote URI, EndInit starts the
            // download and returns before it finishes.
            BitmapImage ret = new BitmapImage();
            ret.BeginInit();
            ret.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
            ret.UriSource = uri;
            ret.EndInit();
            return ret;
        }

        public void UriToBitmapImageApplyLoading(Image printImage, Uri uri)
        {
            BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BaseUri = uri;
            bitmapImage.BeginInit();
            bitmapImage.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);

            bitmapImage.DownloadCompleted += BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed += BitmapImageDownloadFailed;

            bitmapImage.UriSource = uri;
            
            bitmapImage.EndInit();

            image = printImage;

            // IsDownloading is false when EndInit started no network download, such as for a pack
            // or file URI, so no download event is expected. The Source is then set on the Image's
            // dispatcher at DataBind priority, and the handlers are detached there instead.
            if (bitmapImage.IsDownloading == false)
            {
                image.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                    (Action)delegate
                    {
                        image.Source = bitmapImage;

                        bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
                        bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
                    }
                );
            }
        }

        private void BitmapImageDownloadFailed(object sender, ExceptionEventArgs e)
        {
            BitmapImage bitmapImage = (BitmapImage)sender;
            int size = ImageDownloadManager.GetApplyLoadingImageSize(image);
            image.Source = GetFailedBitmapImage(size);

            bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
        }

        private void BitmapImageDownloadCompleted(object sender, EventArgs e)
        {
            BitmapImage bitmapImage = (BitmapImage)sender;
            image.Source = bitmapImage;

            // Opacity starts at 0, and a one-second animation raises it to 1. HoldEnd keeps it at
            // 1, and the animation then governs Opacity over any later local value.
            image.Opacity = 0;

            DoubleAnimation animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(1)), FillBehavior.HoldEnd);
            image.BeginAnimation(Image.OpacityProperty, animation);

            // Detaching both handlers lets the bitmap drop its reference to this factory once the
            // picture has loaded.
            bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
        }

        public BitmapImage GetDefaultBitmapImage()
        {
            // 65 is the size used when the caller gives none.
            return GetDefaultBitmapImage(65);
        }

        public BitmapImage GetDefaultBitmapImage(int size)
        {
            BitmapImage bitmapImage;
            // Only 35, 40, 65 and 135 map to their own files. Any other size, for example 50, gets
            // defaultImageUri65.
            switch (size)
            {
                case 35:
                    bitmapImage = UriToBitmapImage(new Uri(defaultImageUri35));
                    break;
                case 40:
                    bitmapImage = UriToBitmapImage(new Uri(defaultImageUri40));
                    break;
                case 65:
                    bitmapImage = UriToBitmapImage(new Uri(defaultImageUri65));
                    break;
                case 135:
                    bitmapImage = UriToBitmapImage(new Uri(defaultImageUri135));
                    break;
                default:
                    bitmapImage = UriToBitmapImage(new Uri(defaultImageUri65));
                    break;
            }

            return bitmapImage;
        }

        public BitmapImage GetFailedBitmapImage()
        {
            return GetFailedBitmapImage(65);
        }

        public BitmapImage GetFailedBitmapImage(int size)
        {
            BitmapImage bitmapImage;
            // Uses the same size mapping as the default pictures, but an unlisted size, for
            // example 100, gets defaultImageUri65 from the default set rather than a failure
            // picture.
            switch (size)
            {
                case 35:
                    bitmapImage = UriToBitmapImage(new Uri(failedImageUri35));
                    break;
                case 40:
                    bitmapImage = UriToBitmapImage(new Uri(failedImageUri40));
                    break;
                case 65:
                    bitmapImage = UriToBitmapImage(new Uri(failedImageUri65));
                    break;
                case 135:
                    bitmapImage = UriToBitmapImage(new Uri(failedImageUri135));
                    break;
                default:
                    bitmapImage = UriToBitmapImage(new Uri(defaultImageUri65));
                    break;
            }

            return bitmapImage;
        }

    }
}
