using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// DetailTabScreenMovieView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class DetailTabScreenMovieView : UserControl
	{
		/// <summary>
		/// Named parts such as _lbxItems exist only after this call.
		/// </summary>
		public DetailTabScreenMovieView()
		{
			this.InitializeComponent();
		}
	}
}
