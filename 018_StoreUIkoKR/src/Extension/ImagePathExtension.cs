/*
 * Markup extension that builds an absolute Uri by joining StoreUITemplate.IMAGE_DOMAIN, Path and
 * Parameter as plain text with no separator.
 */
using System;
using System.Windows.Markup;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.Extension
{
	[MarkupExtensionReturnType(typeof(Uri))]
	public class ImagePathExtension : MarkupExtension
	{
		private string _path;
		private string _parameter;

		[ConstructorArgument("Path")]
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		[ConstructorArgument("Path")]
		public string Parameter
		{
			get { return _parameter; }
			set { _parameter = value; }
		}

		public ImagePathExtension() { }

		public ImagePathExtension(string path)
		{
			Path = path;
		}

		public ImagePathExtension(string path, string parameter)
		{
			Path = path;
			Parameter = parameter;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// A null Parameter formats as empty text, so the one-argument form gives the domain
			// plus Path; the Uri constructor throws UriFormatException if the joined text is not a
			// valid absolute URI.
			return new Uri(string.Format("{0}{1}{2}", StoreUITemplate.IMAGE_DOMAIN, Path, Parameter));
		}
	}
}
