/*
 * Image helpers for WPF views: a process-wide cache of BitmapImage objects keyed by path, optional
 * pixel-format conversion, grayscale redraw of GDI+ bitmaps, and conversions between GDI+ bitmaps,
 * bitmap sources and BMP streams. GetCacheThumbNailImage fills the shared hashtable and hooks two
 * download handlers; on success the image is frozen, on failure its entry is dropped and a reload
 * is queued on the image's dispatcher. Every lookup ends in GetFormatCovertedImage, so callers get
 * the cached object, a new wrapper around it, or null.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.AStore.Views.Util
{
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;

    using Kies.Plugin.AStore.Controllers.Utils;
    using Rect = System.Drawing.Rectangle;
    using Brushes = System.Windows.Media.Brushes;
    using DrawingBitmap = System.Drawing.Bitmap;
    using DrawingColor = System.Drawing.Color;
    using DrawingGraphics = System.Drawing.Graphics;
    using DrawingSize = System.Drawing.Size;

    public static partial class ImagesUtil
    {
        /// <summary>
        /// Keyed by the exact path string, so differently written paths to one file get separate
        /// entries; entries are removed only for images whose download fails.
        /// </summary>
        public static System.Collections.Hashtable hashTable = new System.Collections.Hashtable();

        /// <summary>
        /// Loads with no pixel-format conversion: PixelFormats.Default makes GetFormatCovertedImage
        /// hand back the BitmapImage as is.
        /// </summary>
        public static BitmapSource GetCacheThumbNailImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption)
        { 
            return ImagesUtil.GetCacheThumbNailImage(path, cacheOption, createOption, new System.Drawing.Size(0, 0) ,PixelFormats.Default);
        }

        public static BitmapSource GetCacheThumbNailImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption, PixelFormat pixelFormat)
        {
            return ImagesUtil.GetCacheThumbNailImage(path, cacheOption, createOption, new System.Drawing.Size(0, 0), pixelFormat);
        }

        /// <summary>
        /// A null or empty path, or any exception while building the image, yields null. A path
        /// already in the table returns the stored image, even if cacheOption or createOption
        /// differ from the first call.
        /// </summary>
        public static BitmapSource GetCacheThumbNailImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption, DrawingSize size, PixelFormat pixelFormat)
        {
            BitmapImage bi = null;
            try
            {
                if (!String.IsNullOrEmpty(path))
                {
                    if (ImagesUtil.hashTable.Contains(path) == true)
                    {
                        return ImagesUtil.GetFormatCovertedImage((BitmapImage)ImagesUtil.hashTable[path], pixelFormat);
                    }

                    bi = new BitmapImage();
                    bi.BeginInit();
                    bi.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
                    bi.CacheOption = cacheOption;
                    // IgnoreColorProfile is added to whatever the caller passes, so embedded color
                    // profiles are not applied.
                    bi.CreateOptions = createOption | BitmapCreateOptions.IgnoreColorProfile;
                    // Handlers are attached before UriSource and EndInit so a download started by
                    // EndInit cannot finish unobserved.
                    bi.DownloadCompleted += new EventHandler(ImagesUtil.BitmapImageDownloadCompleted);
                    bi.DownloadFailed += new EventHandler<ExceptionEventArgs>(ImagesUtil.BitmapImageDownloadFailed);
                    bi.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                    bi.EndInit();
                    ImagesUtil.hashTable.Add(path, bi);
                }
            }
            catch (COMException)
            {
                // Both catch blocks discard the image, so any failure here reaches the caller as a
                // null result rather than an exception.
                bi = null;
            }
            catch (Exception)
            {
                bi = null;
            }
            
            return GetFormatCovertedImage(bi, pixelFormat);
        }

        /// <summary>
        /// Runs when a load fails. If the image has stopped downloading, a background-priority job
        /// on its dispatcher removes its cache entry and resets cache settings and UriSource to the
        /// same address, so the next lookup of that path loads afresh.
        /// </summary>
        private static void BitmapImageDownloadFailed(object sender, ExceptionEventArgs e)
        {
            System.Action callback = null;

            BitmapImage bmpImage = sender as BitmapImage;
            if (bmpImage != null)
            {
                if (bmpImage.IsDownloading == false)
                {
                    bmpImage.Dispatcher.BeginInvoke(DispatcherPriority.Background, callback ?? (callback = delegate()
                    {
                        // The handler has only the image, not its path, so every entry is scanned
                        // for this exact object; if none matches, nothing is removed.
                        object failedKey = ImagesUtil.hashTable.Keys.Cast<object>().FirstOrDefault(k => Object.ReferenceEquals(ImagesUtil.hashTable[k], bmpImage));
                        if (failedKey != null)
                        {
                            ImagesUtil.hashTable.Remove(failedKey);
                        }
                        bmpImage.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
                        bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                        bmpImage.CreateOptions = BitmapCreateOptions.None;
                        bmpImage.UriSource = new Uri(bmpImage.UriSource.ToString(), UriKind.RelativeOrAbsolute);
                    }));
                }
                // Both handlers are detached at once, before the queued job runs, so a reload
                // started by it calls neither handler again.
                bmpImage.DownloadCompleted -= new EventHandler(BitmapImageDownloadCompleted);
                bmpImage.DownloadFailed -= new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
            }
        }

        /// <summary>
        /// Detaches both handlers, then freezes the image so it is read-only and usable from other
        /// threads.
        /// </summary>
        private static void BitmapImageDownloadCompleted(object sender, EventArgs e)
        {
            BitmapImage bmpImage = sender as BitmapImage;
            if (bmpImage != null)
            {
                bmpImage.DownloadCompleted -= new EventHandler(BitmapImageDownloadCompleted);
                bmpImage.DownloadFailed -= new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
                bmpImage.Freeze();
            }
        }
        
        //--- Bitmap GrayScale.. ---//
        public static DrawingBitmap MakeGrayscale3(DrawingBitmap original)
        {
            DrawingBitmap newBitmap = new DrawingBitmap(original.Width, original.Height);

            // GDI+ multiplies each pixel's (R, G, B, A, 1) row by the matrix below, so each colour
            // channel becomes 0.3R + 0.59G + 0.11B and alpha is kept; pure red (255, 0, 0) gives
            // about 76 on all three.
            DrawingGraphics g = DrawingGraphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][] 
              {
                 new float[] {.3f, .3f, .3f, 0, 0},
                 new float[] {.59f, .59f, .59f, 0, 0},
                 new float[] {.11f, .11f, .11f, 0, 0},
                 new float[] {0, 0, 0, 1, 0},
                 new float[] {0, 0, 0, 0, 1}
              });

            //create some image attributes
            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image
            //using the grayscale color matrix
            g.DrawImage(original, new Rect(0, 0, original.Width, original.Height),
               0, 0, original.Width, original.Height, System.Drawing.GraphicsUnit.Pixel, attributes);

            //dispose the Graphics object
            g.Dispose();
            return newBitmap;
        }

        public static DrawingBitmap BitmapSourceToBitmap(BitmapSource bitmapsource)
        {
            return _bitmapFromSource(bitmapsource);
        }


        public static BitmapSource BitmapToBitmapSource(DrawingBitmap bitmap)
        {
            return _bitmapToSource(bitmap);
        }

        /// <summary>
        /// Encodes the source as a single-frame BMP into a new MemoryStream the caller must
        /// dispose; Save leaves the position at the end, so reset it to 0 before reading.
        /// </summary>
        public static MemoryStream BitmapSourceToStream(BitmapSource bitmapsource)
        {
            MemoryStream outStream = new MemoryStream();

            BitmapEncoder enc = new BmpBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(bitmapsource));
            enc.Save(outStream);

            return outStream;
        }

        /// <summary>
        /// Decodes the bytes from AStoreLocalDataEngineUtil.GetThumbnailArray into a GDI+ image;
        /// any exception is logged and null is returned.
        /// </summary>
        public static System.Drawing.Image GetImage(string filePath)
        {
            System.Drawing.Image image = null;
            try
            {
                byte[] thumbnail = AStoreLocalDataEngineUtil.GetThumbnailArray(filePath);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(thumbnail, 0, thumbnail.Length))
                {
                    ms.Write(thumbnail, 0, thumbnail.Length);
                    using (System.Drawing.Image streamImage = System.Drawing.Image.FromStream(ms, true))
                    {
                        // Copied into a new Bitmap because a GDI+ image read from a stream needs
                        // that stream open for its lifetime, and this one is disposed below.
                        image = new DrawingBitmap(streamImage);
                    }
                    ms.Close();
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[ImagesUtil] An exception has occurred while get memoryStream", e);
            }

            return image;
        }

        /// <summary>
        /// Returns the input untouched when it is null or the format is PixelFormats.Default;
        /// otherwise wraps it in a new FormatConvertedBitmap, falling back to the input if setup
        /// throws.
        /// </summary>
        public static BitmapSource GetFormatCovertedImage(BitmapImage bitmapImage, PixelFormat format)
        {

            if (bitmapImage == null || format == PixelFormats.Default)
            {
                return bitmapImage;
            }

            FormatConvertedBitmap resultImage = new System.Windows.Media.Imaging.FormatConvertedBitmap();
            try
            {
                resultImage.BeginInit();
                resultImage.Source = bitmapImage;
                resultImage.AlphaThreshold = 9.8;
                resultImage.DestinationFormat = format;
                resultImage.EndInit();
            }
            catch(Exception)
            {
                return bitmapImage;
            }
            return resultImage;
        }
    }
}
