using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for DetailTabTagsView.xaml
	/// </summary>
	public partial class DetailTabTagsView : UserControl
	{
		/// <summary>
		/// Static view: only the XAML content is set up, with no code-behind logic.
		/// </summary>
		public DetailTabTagsView()
		{
			this.InitializeComponent();
		}
	}
}
