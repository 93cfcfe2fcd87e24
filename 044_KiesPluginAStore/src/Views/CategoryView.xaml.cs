using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// CategoryView.xaml에 대한 상호 작용 논리
    /// </summary>
	public partial class CategoryView : UserControl
	{
		/// <summary>
		/// Layout is defined entirely in CategoryView.xaml; no code-behind logic.
		/// </summary>
		public CategoryView()
		{
			this.InitializeComponent();
		}
	}
}
