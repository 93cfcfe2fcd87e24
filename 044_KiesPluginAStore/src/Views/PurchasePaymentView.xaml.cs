using System.Windows.Controls;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views
{
    public partial class PurchasePaymentView : UserControl
    {
        /// <summary>
        /// Builds the price, coupon and code layout; named fields are null before this.
        /// </summary>
        public PurchasePaymentView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hands the typed validation code to the view model, which keeps it trimmed and updates
        /// the purchase button.
        /// </summary>
        private void ui_tbxCvcCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            PurchasePaymentViewModel viewModel = this.DataContext as PurchasePaymentViewModel;
            if (viewModel != null)
            {
                viewModel.CVCCodeCommand.Execute(ui_tbxCvcCode.Text);
            }
        }

        /// <summary>
        /// The chosen term goes to the view model, which prices the purchase at it.
        /// </summary>
        private void Period_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PurchasePaymentViewModel viewModel = this.DataContext as PurchasePaymentViewModel;
            if (viewModel != null && ui_cbbPeriod.SelectedItem != null)
            {
                viewModel.PeriodSelectCommand.Execute(ui_cbbPeriod.SelectedItem);
            }
        }
    
    }
}
