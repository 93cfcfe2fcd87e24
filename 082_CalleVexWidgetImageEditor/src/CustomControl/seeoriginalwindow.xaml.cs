/*
 * Pop-up showing the original image. It hides itself when its close button is clicked, or when its
 * Focusable state changes while it lacks focus. FittoView scales the image through a
 * ScaleTransform resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;

using CalleVex.Common;
using System.Xml.Schema;
namespace CalleVex.Widget.ImageEditor.CustomControl
{
	/// <summary>
	/// Interaction logic for SeeOriginalWindow.xaml
	/// </summary>

	public partial class SeeOriginalWindow : UserControl
	{
		public SeeOriginalWindow()
		{
			InitializeComponent();

			this.FocusableChanged += new DependencyPropertyChangedEventHandler(SeeOriginalWindow_FocusableChanged);

			this.Unloaded += new RoutedEventHandler(SeeOriginalWindow_Unloaded);
		}

		void SeeOriginalWindow_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Unloaded -= new RoutedEventHandler(SeeOriginalWindow_Unloaded);

			this.FocusableChanged -= new DependencyPropertyChangedEventHandler(SeeOriginalWindow_FocusableChanged);

			this.closeBtn.Click -= new RoutedEventHandler(closeBtn_Click);
		}

		void SeeOriginalWindow_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// This runs on Focusable changes, not on focus changes, so hiding depends on IsFocused
			// at that moment.
			if (!this.IsFocused)
			{
				this.Visibility = Visibility.Hidden;
			}
		}

		private void closeBtn_Click(object sender, RoutedEventArgs e)
		{
			Visibility = Visibility.Hidden;
		}

		public void FittoView(double scale)
		{
			// Both axes get the same value, which keeps the aspect ratio. For example, a scale of
			// 0.5 halves both width and height.
			ScaleTransform transform = this.originalImage.FindResource(@"ImageScale") as ScaleTransform;
			transform.ScaleX = scale;
			transform.ScaleY = scale;
		}
	}
}
