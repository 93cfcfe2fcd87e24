/*
 * Code-behind for a seller information view that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views
{
	public partial class SellerInformationView : UserControl
	{
		public SellerInformationView()
		{
			this.InitializeComponent();
		}
	}
}
