using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// The purchase and payment popup's shared part for every store (the Korean, Chinese and
    /// global checkouts derive from it): the product received for purchase, the purchase model
    /// built for it, and the coupon and purchase-button steps each checkout extends.
    /// </summary>
    public abstract class PurchasePaymentBaseViewModel : LayerPopupViewModelBase
    {
        protected virtual void ApplyCoupon(Coupon coupon)
        {
        }

        protected virtual void ResetCouponDiscount()
        {
        }

        protected virtual void EnablePurchaseButtonByCondition()
        {
        }

        protected virtual void InitPurchaseBtnCouponArea()
        {
        }
    }
}
