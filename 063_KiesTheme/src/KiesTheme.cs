/*
 * Maps each Themes value to a WPF pack URI of a XAML resource dictionary in the Kies.Theme
 * assembly, building the map on first read of ThemeList.
 */
using System.Collections.Generic;

namespace Kies.Theme
{

	public enum Themes
    {
		DefaultTheme = 0,
		SimpleTheme = 1
    }

	public class KiesTheme
	{
		private static Dictionary<Themes, System.Uri> _ThemeList;

		public static Dictionary<Themes, System.Uri> ThemeList
		{
			get
			{
				if (_ThemeList == null)
				{
					_ThemeList = new Dictionary<Themes, System.Uri>();
					_ThemeList.Add(Themes.DefaultTheme, new System.Uri("pack://application:,,,/Kies.Theme;component/Resources/Default_Parent.xaml"));
					// SimpleTheme resolves to Test_Parent.xaml.
					_ThemeList.Add(Themes.SimpleTheme, new System.Uri("pack://application:,,,/Kies.Theme;component/Resources/Test_Parent.xaml"));
				}
				return _ThemeList;
			}
		}

	}
}
