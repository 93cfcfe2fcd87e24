/*
 * A Button that holds four image sources, one each for the normal, pointer-over, pressed and
 * disabled looks. They are dependency properties, so styles, templates and bindings can set and
 * read them. The class itself only stores the images; nothing here chooses which one is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Kies.UI.Controls {
	public class ImageButton : Button {
		#region Dependency Property
		/// <summary>
		/// Registered without metadata, so each image defaults to null and no change callback runs.
		/// </summary>
		public static readonly DependencyProperty NormalImageProperty =
		DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageButton));

		public static readonly DependencyProperty OverImageProperty =
		DependencyProperty.Register("OverImage", typeof(ImageSource), typeof(ImageButton));

		public static readonly DependencyProperty PressedImageProperty =
		DependencyProperty.Register("PressedImage", typeof(ImageSource), typeof(ImageButton));

		public static readonly DependencyProperty DisabledImageProperty =
		DependencyProperty.Register("DisabledImage", typeof(ImageSource), typeof(ImageButton));
		#endregion		
		
		#region Constructor
		public ImageButton() {
		}		
		#endregion

		#region Method		
		/// <summary>
		/// Plain wrappers over GetValue and SetValue; setting the property in markup or through
		/// these accessors stores the same value.
		/// </summary>
		public ImageSource NormalImage
		{
			get { return(ImageSource)GetValue(NormalImageProperty);}
			set { SetValue(NormalImageProperty, value); }
		}
		public ImageSource OverImage
		{
			get { return(ImageSource)GetValue(OverImageProperty);}
			set { SetValue(OverImageProperty, value); }
		}
		public ImageSource PressedImage
		{
			get { return(ImageSource)GetValue(PressedImageProperty);}
			set { SetValue(PressedImageProperty, value); }
		}
		public ImageSource DisabledImage
		{
			get { return(ImageSource)GetValue(DisabledImageProperty);}
			set { SetValue(DisabledImageProperty, value); }
		}
		#endregion		

	}
}
