using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SearchBoxView.xaml에 대한 상호 작용 논리
    /// </summary>
	public partial class SearchBoxView : UserControl
	{
		/// <summary>
		/// Layout is defined entirely in SearchBoxView.xaml; no code-behind logic.
		/// </summary>
		public SearchBoxView()
		{
			this.InitializeComponent();
		}
	}
}
