/*
 * Narrows the product-list arguments to the apps of one seller. It fixes two of the base's list
 * parameters and adds a device id and a sellerId pair.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailRelatedAppsRequestArgs : AStoreProductListRequestArgs
    {
        private string _sellerId;

        public string SellerId
        {
            get { return _sellerId; }
            set { _sellerId = value; }
        }

        /// <summary>
        /// getCount, a fixed "1", status and a fixed "03" go to the base constructor in that order.
        /// </summary>
        public AStoreDetailRelatedAppsRequestArgs(string sellerId, string status, string deviceId, string getCount)
            : base(getCount, "1", status, "03")
        {
            SellerId = sellerId;
            // DeviceId is inherited from the base and is assigned only after the base constructor
            // has run.
            DeviceId = deviceId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var arg = string.Format(
                    "{0}&{1}={2}",
                    args,
                    "sellerId", SellerId);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
