using System.Windows;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Models;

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

        /// <summary>
        /// The checkout that opened the card page, refreshed when the page closes.
        /// </summary>
        public PurchasePaymentViewModel PurchasePaymentVM { get; set; }

        public PurchasePaymentKrViewModel PurchasePaymentKrVM { get; set; }

        /// <summary>
        /// The profile form that opened the page, told when the page closes.
        /// </summary>
        public ProfileModifyViewModel ModifyMemberProfileVM { get; set; }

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
        public readonly Product Product;

        /// <summary>
        /// item is the download item the purchase is for; product the product to be bought.
        /// </summary>
        public AStorePurchaseNPaymentArgs(string buyUri, DownloadStatusItem item, Product product)
            : this(buyUri, item != null ? item.Key : string.Empty)
        {
            this.Product = product;
        }

        public AStorePurchaseNPaymentArgs(string buyUri, string itemKey)
        {
            this.BuyUri = buyUri;
            this.ItemKey = itemKey;
        }
    }

    /// <summary>
    /// Opens the phone picker: with the store's supported phones (the device list answer), and,
    /// when a purchase or re-download waits for the pick, the product.
    /// </summary>
    public sealed class AStoreAvailablePlatformArgs : AStorePopupArgs
    {
        public System.Xml.Linq.XDocument SupportedDeviceList { get; private set; }

        public bool IsDummyDeviceConnect { get; private set; }

        public Product Product { get; private set; }

        public bool IsReDownload { get; private set; }

        public AStoreAvailablePlatformArgs(System.Xml.Linq.XDocument supportedDeviceList)
            : this(supportedDeviceList, false)
        {
        }

        public AStoreAvailablePlatformArgs(System.Xml.Linq.XDocument supportedDeviceList, bool isDummyDeviceConnect)
        {
            SupportedDeviceList = supportedDeviceList;
            IsDummyDeviceConnect = isDummyDeviceConnect;
        }

        public AStoreAvailablePlatformArgs(Product product, bool isReDownload)
            : this(AStoreStatic.AStoreManagerRef != null ? AStoreStatic.AStoreManagerRef._supportedDeviceListXML : null)
        {
            Product = product;
            IsReDownload = isReDownload;
        }
    }
}
