/*
 * Markup extension that builds an absolute Uri by joining StoreUITemplate.XAML_DOMAIN, Path and
 * Parameter as plain text with no separator.
 */
using System;
using System.Windows.Markup;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.Extension
{
	[MarkupExtensionReturnType(typeof(Uri))]
	public class XamlPathExtension : MarkupExtension
	{
		private string _path;
		private string _parameter;

		[ConstructorArgument("Path")]
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		[ConstructorArgument("Parameter")]
		public string Parameter
		{
			get { return _parameter; }
			set { _parameter = value; }
		}

		public XamlPathExtension() { }

		public XamlPathExtension(string path) 
		{
			Path = path;
		}

		public XamlPathExtension(string path, string parameter)
		{
			Path = path;
			Parameter = parameter;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Path "p" with Parameter "?x=1" yields the domain followed by "p?x=1"; a null
			// Parameter adds nothing, and a result that is not absolute makes the Uri constructor
			// throw.
			return new Uri(string.Format("{0}{1}{2}", StoreUITemplate.XAML_DOMAIN, Path, Parameter));
		}
	}
}
