using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
	/// <summary>
	/// Conversions between System.Drawing and WPF bitmaps.
	/// </summary>
	public static class BitmapExtension
	{
		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DeleteObject(System.IntPtr hObject);

		/// <summary>
		/// 비트맵 변환
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static BitmapSource Convert(this System.Drawing.Bitmap source)
		{
			// GetHbitmap creates a GDI bitmap handle, which is deleted once the source is created.
			System.IntPtr hBitmap = source.GetHbitmap();
			try
			{
				return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
			}
			finally
			{
				DeleteObject(hBitmap);
			}
		}

		/// <summary>
		/// 메모리 해제를 방지하도록 변환 하도록 수정
		/// </summary>
		/// <param name="source"></param>
		/// <param name="decodePixelWidth"></param>
		/// <param name="creatOption"></param>
		/// <param name="cacheOption"></param>
		/// <returns></returns>
		public static BitmapImage Convert(this System.Windows.Media.Imaging.BitmapSource source, int decodePixelWidth, BitmapCreateOptions creatOption, BitmapCacheOption cacheOption)
		{
			var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
			var jpegBitmapEncoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();

			using (var memoryStream = new MemoryStream())
			{
				// Re-encodes as JPEG, so the result is lossy and alpha is lost.
				jpegBitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(source));
				jpegBitmapEncoder.Save(memoryStream);

				bitmapImage.BeginInit();
				bitmapImage.DecodePixelWidth = decodePixelWidth;
				bitmapImage.CreateOptions = creatOption;
				bitmapImage.CacheOption = cacheOption;
				// Reads from a separate copy of the bytes, so the image still decodes after the
				// using block disposes the first stream.
				bitmapImage.StreamSource = new MemoryStream(memoryStream.ToArray());
				bitmapImage.EndInit();
			}

			return bitmapImage;
		}

		/// <summary>
		/// 디버깅용도로 사용
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="background"></param>
		/// <returns></returns>
		public static System.Drawing.Image Convert(this System.Drawing.Bitmap bitmap, System.Drawing.Color background)
		{
			// This handle is deleted once FromHbitmap has copied it.
			System.IntPtr handle = bitmap.GetHbitmap(background);

			System.Drawing.Image img = System.Drawing.Image.FromHbitmap(handle);
			DeleteObject(handle);
			return img;
		}
	}
}
