using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// AppsUpdateView.xaml에 대한 상호 작용 논리
    /// </summary>
	public partial class AppsUpdateView : UserControl
	{
		/// <summary>
		/// Layout is defined entirely in AppsUpdateView.xaml; no code-behind logic.
		/// </summary>
		public AppsUpdateView()
		{
			this.InitializeComponent();
		}
	}
}
