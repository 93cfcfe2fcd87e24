using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.DLNA.View
{
	/// <summary>
	/// BuildTV.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class BuildTV : UserControl
	{
		/// <summary>
		/// Code-behind for a notice view with no logic beyond loading its markup.
		/// </summary>
		public BuildTV()
		{
			this.InitializeComponent();
		}
	}
}
