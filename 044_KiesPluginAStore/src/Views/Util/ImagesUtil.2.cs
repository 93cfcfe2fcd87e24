using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Cache;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.Views.Util
{
    /// <summary>
    /// Loads web images through a process-wide cache and converts between WPF and GDI+ bitmaps.
    /// </summary>
    public static partial class ImagesUtil
    {

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// size is not used; only pixelFormat affects the result.
        /// </summary>
        public static BitmapSource GetCacheThumbNailImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption, System.Drawing.Size size, System.Windows.Media.PixelFormat pixelFormat)
        {
            BitmapImage bi = null;

            try
            {
                // A null or empty path returns null and is never cached.
                if (!string.IsNullOrEmpty(path))
                {
                    // A cached hit is converted again on each call, so only the BitmapImage is
                    // shared.
                    if (hashTable.Contains(path))
                    {
                        return GetFormatCovertedImage((BitmapImage)hashTable[path], pixelFormat);
                    }
                    else
                    {
                        bi = new BitmapImage();
                        bi.BeginInit();
                        // CacheIfAvailable lets a repeat download come from the HTTP cache.
                        bi.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                        bi.CacheOption = cacheOption;
                        bi.CreateOptions = createOption;
                        // Handlers are attached before UriSource so events from a fast load are
                        // not missed.
                        bi.DownloadCompleted += new EventHandler(BitmapImageDownloadCompleted);
                        bi.DownloadFailed += new EventHandler<ExceptionEventArgs>(BitmapImageDownloadFailed);
                        bi.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                        bi.EndInit();

                        // The entry is stored while download may still be pending; callers can get
                        // an image that fills in later.
                        hashTable.Add(path, bi);
                    }
                }
            }
            catch (COMException)
            {
                // On failure nothing is cached, so the next call with this path tries again.
                bi = null;
            }
            catch (Exception)
            {
                bi = null;
            }

            return GetFormatCovertedImage(bi, pixelFormat);
        }

        /// <summary>
        /// Grayscale
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Bitmap MakeGrayscale3(Bitmap original)
        {
            //create a blank bitmap the same size as original 
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image 
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix 
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][] 
              {
                 new float[] {.3f, .3f, .3f, 0, 0}, 
                 new float[] {.59f, .59f, .59f, 0, 0}, 
                 new float[] {.11f, .11f, .11f, 0, 0}, 
                 new float[] {0,    0,    0,    1, 0}, 
                 new float[] {0,    0,    0,    0, 1}
              });
              
              //create some image attributes
              System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

            //set the color matrix attribute 
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image 
            //using the grayscale color matrix 
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 
               0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            //dispose the Graphics object 
            g.Dispose();
            return newBitmap;
        }

        /// <summary>
        ///  imagesource를 bitmap으로 변환 
        /// </summary>
        /// <param name="bitmapsource"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap _bitmapFromSource(System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            // The source is encoded as BMP into memory and decoded by GDI+.
            System.Drawing.Bitmap bitmap;
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                bitmap = new System.Drawing.Bitmap(outStream);
            }
            return bitmap;
        }

        /// <summary>
        /// bitmap을 imagesource로 변환
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static System.Windows.Media.Imaging.BitmapSource _bitmapToSource(System.Drawing.Bitmap bitmap)
        {
            // A GDI+ bitmap becomes a frozen WPF source through an HBITMAP.
            BitmapSource bitmapSource;
            // GetHbitmap creates a GDI object that the managed side does not free.
            IntPtr bitmapHandle = bitmap.GetHbitmap();
            BitmapSizeOptions bitmapSizeOptions = BitmapSizeOptions.FromEmptyOptions();

            try
            {
                bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
                    bitmapHandle,
                    IntPtr.Zero,
                    System.Windows.Int32Rect.Empty,
                    bitmapSizeOptions);
            }
            finally
            {
                // The HBITMAP is deleted even if creation throws, so GDI handles do not leak.
                DeleteObject(bitmapHandle);
            }

            // Freezing lets the result be used from other threads.
            bitmapSource.Freeze();
            return bitmapSource;
        }

        public static BitmapSource GetFormatCovertedImage(BitmapImage bitmapImage, System.Windows.Media.PixelFormat format)
        {
            // With a null image or the default format, the image passes through unchanged.
            if ((bitmapImage == null) || (format == PixelFormats.Default))
            {
                return bitmapImage;
            }
            else
            {
                FormatConvertedBitmap newFormatedBitmapSource = new FormatConvertedBitmap();

                try
                {
                    newFormatedBitmapSource.BeginInit();
                    newFormatedBitmapSource.Source = bitmapImage;
                    // With 0.99, only nearly opaque pixels stay opaque when the target format has
                    // less alpha.
                    newFormatedBitmapSource.AlphaThreshold = 0.99;
                    newFormatedBitmapSource.DestinationFormat = format;
                    newFormatedBitmapSource.EndInit();
                }
                catch (Exception)
                {                    
                    // If conversion fails, the unconverted image is returned and the caller still
                    // gets a picture.
                    return bitmapImage;
                }
                return newFormatedBitmapSource;
            }
        }
    }
}
