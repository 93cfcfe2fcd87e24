/*
 * Markup extension that returns the string stored under Name in the project's resources, looked up
 * each time XAML evaluates it.
 */
using System;
using System.Windows.Markup;
namespace StoreUI_ko_KR.Extension
{

	/// <summary>
	/// Properties/Resources.resx
	/// </summary>
	[MarkupExtensionReturnType(typeof(string))]
	public class StringResourceExtension : MarkupExtension
	{
		string _name;
		[ConstructorArgument("Name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public StringResourceExtension() { }
		public StringResourceExtension(string name)
		{
			Name = name;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// GetString uses the current UI culture, returns null for an unknown name and throws
			// ArgumentNullException when Name is null.
			return Properties.Resources.ResourceManager.GetString(Name);
		}
	}
}
