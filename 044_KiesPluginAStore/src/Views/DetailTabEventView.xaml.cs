using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// DetailTabEventView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class DetailTabEventView : UserControl
	{
		/// <summary>
		/// Named parts such as ui_lstBundleItems exist only after this call.
		/// </summary>
		public DetailTabEventView()
		{
			this.InitializeComponent();
		}
	}
}
