/*
 * Converts images between WPF BitmapSource and GDI+ Bitmap in both directions. The WPF-to-GDI+
 * path encodes the source as BMP into memory and copies the decoded bitmap. The GDI+-to-WPF path
 * goes through a GDI bitmap handle, releases it with gdi32 DeleteObject, and returns a frozen
 * result.
 */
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
    public static partial class ImagesUtil
    {

        /// <summary>
        /// Releases the GDI object created by GetHbitmap; garbage collection does not free such
        /// handles.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        ///  imagesource를 bitmap으로 변환 
        /// </summary>
        /// <param name="bitmapsource"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap _bitmapFromSource(System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            System.Drawing.Bitmap bitmap;
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                // A GDI+ Bitmap loaded from a stream needs that stream for its whole lifetime, so
                // it is copied into an independent Bitmap before the memory stream is disposed.
                using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(outStream))
                {
                    bitmap = new System.Drawing.Bitmap(streamBitmap);
                }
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
            BitmapSource bitmapSource;
            // GetHbitmap allocates a new GDI handle that the caller owns and must delete.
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
                // Placed in finally so the handle is released whether or not creating the
                // BitmapSource throws.
                DeleteObject(bitmapHandle);
            }

            // A frozen BitmapSource is read-only and can be used on threads other than the one
            // that created it.
            bitmapSource.Freeze();
            return bitmapSource;
        }
    }
}
