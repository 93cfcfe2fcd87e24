using System.Windows.Controls;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The coupon registration area of the purchase and payment window, which hands itself on.
    /// </summary>
    public class RegisterCoupon : UserControl
    {
        public PurchaseNPayment paymentWindow;
    }
}
