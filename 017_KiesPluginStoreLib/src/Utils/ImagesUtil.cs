using System;
using System.Net.Cache;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Kies.Plugin.StoreLib.Utils
{
    using System.Net;
    using System.Runtime.InteropServices;

    using Kies.Interface.Util;

    public static class ImagesUtil
    {
        /// <summary>
        /// www에게서 이미지를 다운받아 강제로 캐쉬가 되게 한다.
        /// : 웹에서 이미지 다운로드 후 용량이 증가될수도 이로 인해 cache가 되지 않을 수 가 있으니 주의
        /// </summary>
        public static BitmapImage GetCacheThumbNailImage_Http(string path)
        {
            BitmapImage resultImage = null;
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    string[] tempfile = path.Split(new char[] { '.' });
                    if (path.Contains("http://") && tempfile.Length > 0)
                    {
                        if (tempfile[tempfile.Length - 1].ToString().ToLower().Equals("jpg") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("jpeg") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("gif") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("png") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("bmp"))
                        {
                            using (WebClient httpClient = new WebClient())
                            {
                                httpClient.Headers.Add("user-agent", "QUAVILOR_KIES");
                                // Revalidate means a cached copy is used only after the server
                                // confirms it is still current.
                                httpClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.Revalidate);

                                resultImage = new BitmapImage();
                                resultImage.BeginInit();
                                resultImage.CacheOption = BitmapCacheOption.OnLoad; // Make download operation in Begin / End Init.
                                // OpenRead runs synchronously on the calling thread. With OnLoad,
                                // EndInit reads the whole stream, so the bitmap keeps its pixels
                                // after the WebClient is disposed at the end of the using block.
                                resultImage.StreamSource = httpClient.OpenRead(path);
                                resultImage.EndInit();
                            }
                        }
                        else
                        {
                            resultImage = GetCacheThumbNailImage(path);
                        }
                    }
                    else
                    {
                        resultImage = GetCacheThumbNailImage(path);
                    }
                }
                catch (Exception)
                {
                    // Any exception, network errors from OpenRead included, gives null here with
                    // nothing logged.
                    resultImage = null;
                }
            }
            return resultImage;
        }

        public static BitmapImage GetCacheThumbNailImage_Http(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption, Size size)
        {
            BitmapImage resultImage = null;
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // The cacheOption, createOption and size arguments reach only the Uri route;
                    // the WebClient route always decodes at full size with OnLoad and
                    // IgnoreColorProfile.
                    string[] tempfile = path.Split(new char[] { '.' });
                    if (path.Contains("http://") && tempfile.Length > 0)
                    {
                        if (tempfile[tempfile.Length - 1].ToString().ToLower().Equals("jpg") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("jpeg") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("gif") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("png") ||
                            tempfile[tempfile.Length - 1].ToString().ToLower().Equals("bmp"))
                        {
                            using (WebClient httpClient = new WebClient())
                            {
                                httpClient.Headers.Add("user-agent", "QUAVILOR_KIES");
                                httpClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.Revalidate);

                                resultImage = new BitmapImage();
                                resultImage.BeginInit();
                                resultImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                                resultImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                resultImage.CacheOption = BitmapCacheOption.OnLoad; // Make download operation in Begin / End Init.
                                resultImage.StreamSource = httpClient.OpenRead(path);
                                resultImage.EndInit();
                            }
                        }
                        else
                        {
                            resultImage = GetCacheThumbNailImage(path, cacheOption, createOption, size);
                        }
                    }
                    else
                    {
                        resultImage = GetCacheThumbNailImage(path, cacheOption, createOption, size);
                    }
                }
                catch (Exception ex)
                {
                    resultImage = null;
                    // Unlike the one-argument overload, this one logs the exception message before
                    // returning null.
                    KiesLogger.Log(ex.Message);
                }
            }
            return resultImage;
        }

        private static BitmapImage GetCacheThumbNailImage(string path)
        {
            BitmapImage resultImage = null;

            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    resultImage = new BitmapImage();
                    resultImage.BeginInit();
                    // CacheIfAvailable means a cached copy is used without contacting the server
                    // whenever one exists.
                    resultImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                    resultImage.CacheOption = BitmapCacheOption.OnLoad; // Make download operation in Begin / End Init.
                    resultImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    // The handlers are attached before UriSource and EndInit, so they are in place
                    // before loading starts; for a remote Uri the download can finish after this
                    // method has returned.
                    resultImage.DownloadCompleted += BitmapImageDownloadCompleted;
                    resultImage.DownloadFailed += BitmapImageDownloadFailed;
                    resultImage.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                    resultImage.EndInit();
                }
            }
            catch (Exception)
            {
                resultImage = null;
            }
            return resultImage;
        }

        private static BitmapImage GetCacheThumbNailImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption)
        {
            BitmapImage resultImage = null;
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    resultImage = new BitmapImage();
                    resultImage.BeginInit();
                    resultImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                    resultImage.CacheOption = cacheOption; // Make download operation in Begin / End Init.
                    // IgnoreColorProfile is ORed in, so it is set whatever flags the caller
                    // passes.
                    resultImage.CreateOptions = createOption | BitmapCreateOptions.IgnoreColorProfile;
                    resultImage.DownloadCompleted += BitmapImageDownloadCompleted;
                    resultImage.DownloadFailed += BitmapImageDownloadFailed;
                    resultImage.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                    resultImage.EndInit();
                }
            }
            catch (Exception)
            {
                resultImage = null;
            }
            return resultImage;
        }

        private static BitmapImage GetCacheThumbNailImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption, Size size)
        {
            BitmapImage resultImage = null;
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    resultImage = new BitmapImage();
                    resultImage.BeginInit();
                    resultImage.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                    resultImage.CacheOption = cacheOption; // Make download operation in Begin / End Init.
                    resultImage.CreateOptions = createOption | BitmapCreateOptions.IgnoreColorProfile;
                    // The size is truncated to whole pixels, so Size(120.7, 90) decodes at 120 by
                    // 90.
                    resultImage.DecodePixelWidth = (int)size.Width;
                    resultImage.DecodePixelHeight = (int)size.Height;
                    resultImage.DownloadCompleted += BitmapImageDownloadCompleted;
                    resultImage.DownloadFailed += BitmapImageDownloadFailed;
                    resultImage.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                    resultImage.EndInit();
                }
            }
            catch (COMException)
            {
                resultImage = null;
            }
            catch (Exception)
            {
                resultImage = null;
            }
            return resultImage;
        }

        private static void BitmapImageDownloadFailed(object sender, ExceptionEventArgs e)
        {
            BitmapImage bitmapImage = (BitmapImage)sender;

            // Acts only once the image is no longer downloading.
            if (!bitmapImage.IsDownloading)
            {
                // Queues, on the image's dispatcher at DataBind priority, an assignment of a new
                // Uri built from the same address string.
                bitmapImage.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                {
                    bitmapImage.UriSource = new Uri(bitmapImage.UriSource.ToString(), UriKind.RelativeOrAbsolute);
                }));
            }
            // Both handlers are removed, so each image passes through these handlers for at most
            // one completion or failure.
            bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
            bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;
        }
        private static void BitmapImageDownloadCompleted(object sender, EventArgs e)
        {
            try
            {
                BitmapImage bitmapImage = (BitmapImage)sender;
                bitmapImage.DownloadCompleted -= BitmapImageDownloadCompleted;
                bitmapImage.DownloadFailed -= BitmapImageDownloadFailed;

                // Freezing makes the finished image read-only and usable from other threads; the
                // IsFrozen check skips images already frozen.
                if (!bitmapImage.IsFrozen)
                {
                    bitmapImage.Freeze();
                }
            }
            catch (Exception)
            {

            }
        }      
    }

}
