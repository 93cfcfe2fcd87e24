/*
 * Extension methods that convert between GDI+ bitmaps and WPF images. Conversions through a GDI
 * HBITMAP release it with DeleteObject from gdi32, because the handle is unmanaged and garbage
 * collection does not free it. The BitmapSource overload re-encodes to JPEG in memory and decodes
 * that into a BitmapImage, which allows a decode width and a cache option.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using WPFsSize = System.Windows.Size;
using System.IO;
using System.Runtime.InteropServices;

namespace Kies.Interface.Multimedia.Imaging.WBMP
{
	public static class BitmapExtension
	{
		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// System.Drawing.Bitmap to System.Windows.Media.Imaging.BitmapSource
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static BitmapSource Convert(this Bitmap source)
		{
			IntPtr hBitmap = source.GetHbitmap();
			try
			{
				// Creation runs inside try, so the finally block releases the handle even when it
				// throws.
				BitmapSource result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
					hBitmap,
					IntPtr.Zero, System.Windows.Int32Rect.Empty,
					System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

				return result;
			}
			finally
			{
				DeleteObject(hBitmap);
			}
		}

		/// <summary>
		/// System.Windows.Media.Imaging.BitmapSource to System.Windows.Media.Imaging.BitmapImage
		/// </summary>
		/// <param name="source">System.Windows.Media.Imaging.BitmapSource</param>
		/// <param name="decodePixelWidth">Decode Pixel Width</param>
		/// <returns>System.Windows.Media.Imaging.BitmapImage</returns>
		public static BitmapImage Convert(this BitmapSource source, int decodePixelWidth, BitmapCreateOptions creatOption, BitmapCacheOption cacheOption)
		{
			BitmapImage img = new BitmapImage();
			// JPEG encoding is lossy and drops alpha, so transparency and fine detail change in
			// the result.
			JpegBitmapEncoder encoder = new JpegBitmapEncoder();
			using (MemoryStream memoryStream = new MemoryStream())
			{
				try
				{
					encoder.Frames.Add(BitmapFrame.Create(source));
					encoder.Save(memoryStream);

					img.BeginInit();
					// A width of 0 keeps the native width; a positive width scales the height to
					// keep the aspect ratio.
					img.DecodePixelWidth = decodePixelWidth;
					img.CreateOptions = creatOption | BitmapCreateOptions.IgnoreColorProfile;
					img.CacheOption = cacheOption;
					// The image gets its own stream over a byte copy, because memoryStream is
					// disposed when the using block ends, while the image may read its source
					// later depending on the cache option.
					img.StreamSource = new MemoryStream(memoryStream.ToArray());

					img.EndInit();
				}
				catch
				{
					// Any encode or decode failure returns null instead of throwing, so callers
					// must check the result.
					img = null;
				}
			}
			
			return img;
		}

		public static System.Drawing.Image Convert(this System.Drawing.Bitmap bitmap, System.Drawing.Color background)
		{
			// The background color fills transparent pixels in the HBITMAP; FromHbitmap copies the
			// bitmap, so the handle can be deleted right after.
			IntPtr intPtr = bitmap.GetHbitmap(background);
			System.Drawing.Image img = System.Drawing.Image.FromHbitmap(intPtr);
			DeleteObject(intPtr);
			return img;
		}
	}
}
