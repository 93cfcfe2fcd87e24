using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// QnaListView.xaml에 대한 상호 작용 논리
    /// </summary>
	public partial class QnaListView : UserControl
	{
		/// <summary>
		/// Layout is defined entirely in QnaListView.xaml; no code-behind logic.
		/// </summary>
		public QnaListView()
		{
			this.InitializeComponent();
		}
	}
}
