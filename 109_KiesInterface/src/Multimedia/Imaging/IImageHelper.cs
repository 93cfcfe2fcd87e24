/*
 * Declares WPF image helpers: converting between byte arrays, GDI+ bitmaps and BitmapSource,
 * loading files, scaling down from a caller-given original Size to a desired Size, and rotating by
 * a Rotation with a clockwise flag.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Kies.Interface.Multimedia.Imaging
{
	public interface IImageHelper
	{
		BitmapImage ByteArrayToBitmapImage(byte[] array);
		BitmapSource ConvertBitmapToBitmapSource(System.Drawing.Bitmap source);
		byte[] ConvertImageToByteArray(BitmapSource imageToConvert);
		BitmapSource LoadImage(string path);
		BitmapSource LoadImage(string path, BitmapCacheOption cacheOption, BitmapCreateOptions createOption);
		BitmapSource LoadScaleDownImage(string path, Size original, Size desired);
		BitmapSource LoadScaleDownImage(BitmapSource bmpSource, Size original, Size desired);
		BitmapSource LoadScaleDownImage(Stream strm, Size original, Size desired);
		/// <summary>
		/// This overload returns bytes and takes no sizes, unlike the other scale-down methods.
		/// </summary>
		byte[] LoadScaleDownImage(byte[] source);
		BitmapSource LoadScaleDownBytesImage(byte[] source);
		BitmapSource RotateImage(BitmapSource source, Rotation rotate, bool IsClockWise);
		Size GetScaledSizeKeepRatio(Size original, Size desired);
	}
}
