/*
 * Holds a coupon ID that can be set only in the constructor. The class builds no query text.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class ViewEligibleItemsArgs : AStoreManagedArgs
    {
        private string _couponID;
        public string CouponID { get { return _couponID; } }
        public ViewEligibleItemsArgs(string param)
        {
            _couponID = param;
        }
    }


}
