/*
 * Lets XAML attach an integer size type to an Image, which then shows that type's default
 * placeholder bitmap, stretched uniformly.
 */
using CalleVex.Widget.AStore.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
	public static class ImageDownloadManager
	{
		/// <summary>
		/// WPF calls the callback only when the value changes, so the default of 0 never loads an
		/// image.
		/// </summary>
		public static readonly DependencyProperty ApplyLoadingImageSizeProperty =
			DependencyProperty.RegisterAttached("ApplyLoadingImageSize", typeof(int), typeof(ImageDownloadManager),
				new PropertyMetadata(new PropertyChangedCallback(ApplyLoadingImageSizeChanged)));

		public static int GetApplyLoadingImageSize(DependencyObject d)
		{
			return (int)d.GetValue(ApplyLoadingImageSizeProperty);
		}

		public static void SetApplyLoadingImageSize(DependencyObject d, int value)
		{
			d.SetValue(ApplyLoadingImageSizeProperty, value);
		}

		/// <summary>
		/// The target is cast to Image, so attaching this to another element type throws.
		/// </summary>
		private static void ApplyLoadingImageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			int loadingImageSizeType = (int)e.NewValue;

			Image image = (Image)d;

			image.Stretch = Stretch.Uniform;

			BitmapFactory bitmapFactory = new BitmapFactory();

			image.Source = bitmapFactory.GetDefaultBitmapImage(loadingImageSizeType);
		}
	}
}
