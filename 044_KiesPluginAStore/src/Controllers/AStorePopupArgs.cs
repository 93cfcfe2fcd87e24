using System.Windows;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
    public abstract partial class AStorePopupArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Protected, so only subclasses can create popup arguments.
        /// </summary>
        protected AStorePopupArgs()
        {

        }
    }

    /// <summary>
    /// Popup opened on a URL. The profile view model can be attached after construction.
    /// </summary>
    public class AStoreUrlArgs : AStorePopupArgs
    {
        public readonly string Url;

        public PersonalProfileViewModel MemberProfileVM { get; set; }

        public AStoreUrlArgs(string url)
        {
            this.Url = url;
        }
    }

    /// <summary>
    /// Purchase and payment popup, with the buy URI and the status item key.
    /// </summary>
    public sealed class AStorePurchaseNPaymentArgs : AStorePopupArgs
    {
        public readonly string BuyUri;
        public readonly string ItemKey;

        public AStorePurchaseNPaymentArgs(string buyUri, string itemKey)
        {
            this.BuyUri = buyUri;
            this.ItemKey = itemKey;
        }
    }
}
