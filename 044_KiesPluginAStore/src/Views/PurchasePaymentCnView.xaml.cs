using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views
{
	public partial class PurchasePaymentCnView : UserControl
	{
		/// <summary>
		/// Builds the coupon and price layout; named fields are null before this.
		/// </summary>
		public PurchasePaymentCnView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The chosen term goes to the view model, which prices the purchase at it.
		/// </summary>
		private void Period_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			PurchasePaymentCnViewModel viewModel = this.DataContext as PurchasePaymentCnViewModel;
			if (viewModel != null && ui_cbbPeriod.SelectedItem != null)
			{
				viewModel.PeriodSelectCommand.Execute(ui_cbbPeriod.SelectedItem);
			}
		}
	}
}
