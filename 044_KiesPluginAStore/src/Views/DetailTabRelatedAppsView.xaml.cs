using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for DetailTabRelatedAppsView.xaml
	/// </summary>
	public partial class DetailTabRelatedAppsView : UserControl
	{
		/// <summary>
		/// Static view: only the XAML content is set up, with no code-behind logic.
		/// </summary>
		public DetailTabRelatedAppsView()
		{
			this.InitializeComponent();
		}
	}
}
