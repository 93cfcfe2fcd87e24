/*
 * Code-behind for the main store view that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views
{
	public partial class StoreMainView : UserControl
	{
		public StoreMainView()
		{
			this.InitializeComponent();
		}
	}
}
