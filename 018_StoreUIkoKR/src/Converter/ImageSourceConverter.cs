/*
 * Turns a string or XmlElement bound value into a BitmapImage, and doubles as a markup extension
 * that hands every XAML use one shared converter instance.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Xml;

namespace StoreUI_ko_KR.Converter
{
	public class ImageSourceConverter : MarkupExtension, IValueConverter
	{
		public ImageSourceConverter() { }

		private static ImageSourceConverter _instance = null;

		/// <summary>
		/// The first evaluation creates the static instance and later ones reuse it, so the
		/// converter must keep no per-binding state.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (_instance == null)
				_instance = new ImageSourceConverter();

			return _instance;
		}

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any other value, null included, passes through unchanged.
			if ((!(value is string)) && (!(value is XmlElement))) return value;

			BitmapImage image = new BitmapImage();

			image.BeginInit();
			image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
			// For an XmlElement the address is its InnerText; RelativeOrAbsolute accepts both URI
			// forms.
			image.UriSource = new Uri(value is string ? value.ToString() : ((XmlElement)value).InnerText, UriKind.RelativeOrAbsolute);
			image.EndInit();

			return image;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
