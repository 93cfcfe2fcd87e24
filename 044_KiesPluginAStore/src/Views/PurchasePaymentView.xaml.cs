using System.Windows.Controls;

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
    
    }
}
