/*
 * Defines the request argument base that turns a subclass's pairs into a query string, plus
 * several plain argument holders. Each request subclass overrides GenerateArgumentStrings, appends
 * "&name=value" pairs to the args it receives, and passes the result to its base. The root version
 * ends every chain by dropping the first character and adding a "?" prefix. The query is rebuilt
 * on every read of GetArgumentStrings, so property changes appear in the next read.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreRequestArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Starts the chain with an empty string. A class whose chain adds nothing therefore yields
        /// an empty string, not "?".
        /// </summary>
        public string GetArgumentStrings
        {
            get
            {
                return GenerateArgumentStrings(string.Empty);
            }
        }

        public AStoreRequestArgs()
        {
        }

        /// <summary>
        /// Expects args to begin with one separator character, which it drops, so
        /// "&amp;a=1&amp;b=2" becomes "?a=1&amp;b=2". Null or empty args give an empty string.
        /// Overrides append their own pairs first and pass the result down, so this step runs last
        /// in every chain.
        /// </summary>
        protected virtual string GenerateArgumentStrings(string args)
        {
            string resultArgs = string.Empty;

            if (!string.IsNullOrEmpty(args))
            {
                resultArgs = string.Format("?{0}", args.Remove(0, 1));
            }

            return resultArgs;
        }

        /// <summary>
        /// Returns null for null and otherwise the Uri.EscapeDataString form, so "a b&amp;c"
        /// becomes "a%20b%26c". string.Format then writes a null result as empty.
        /// </summary>
        protected static string EscapeValue(string value)
        {
            return value == null ? null : System.Uri.EscapeDataString(value);
        }
    }

    /// <summary>
    /// Carries an arbitrary object plus two optional view references. It adds no query pairs, so
    /// its GetArgumentStrings is empty.
    /// </summary>
    public class AStoreObjectArgs : AStoreRequestArgs
    {
        public object DeliveryObject { get; set; }

        public CalleVex.Widget.AStore.Views.Dialogs.PurchaseNPayment TempRef { get; set; }
        public CalleVex.Widget.AStore.ViewModels.PersonalProfileViewModel TempRefPersonalProfileVM { get; set; }

        public AStoreObjectArgs(object obj)
        {
            DeliveryObject = obj;
        }
    }


    /// <summary>
    /// Carries one store GALSAREN string, which is read-only after construction.
    /// </summary>
    public sealed class AStoreStoreNationInfoArgs : AStoreManagedArgs
    {
        private string _storeGALSAREN;
        public string StoreGALSAREN
        {
            get { return _storeGALSAREN; }
        }

        public AStoreStoreNationInfoArgs(string storeGALSAREN)
        {
            _storeGALSAREN = storeGALSAREN;
        }
    }

    /// <summary>
    /// A general carrier with one int, one bool and one string, all settable and starting as 0,
    /// false and null.
    /// </summary>
    public class AStoreSimpleArgs : AStoreManagedArgs
    {
        public int SimpleIntValue { get; set; }
        public bool SimpleBooleanValue { get; set; }
        public string SimpleStringValue { get; set; }

        public AStoreSimpleArgs() { }
    }

    /// <summary>
    /// Adds a second settable string to the simple carrier.
    /// </summary>
    public sealed class AStoreDoubleStringArgs : AStoreSimpleArgs
    {
        public string DoubleStringValue { get; set; }
        public AStoreDoubleStringArgs() { }
    }

    /// <summary>
    /// Wraps the product to be purchased. The reference is fixed at construction.
    /// </summary>
    public sealed class AStorePurchaseArgs : AStoreManagedArgs
    {
        private CalleVex.Widget.AStore.Models.Product _purchaseProduct;
        public CalleVex.Widget.AStore.Models.Product PurchaseProduct
        {
            get { return _purchaseProduct; }
        }

        public AStorePurchaseArgs(CalleVex.Widget.AStore.Models.Product purchaseProduct)
        {
            _purchaseProduct = purchaseProduct;
        }
    }

    /// <summary>
    /// Carries an id and password pair, both read-only after construction.
    /// </summary>
    public sealed class AStoreChangePasswordArgs : AStoreManagedArgs
    {
        private string _id;
        public string ID
        {
            get { return _id; }
        }

        private string _pw;
        public string PW
        {
            get { return _pw; }
        }

        public AStoreChangePasswordArgs(string id, string pw)
        {
            _id = id;
            _pw = pw;
        }
    }

    /// <summary>
    /// Carries the old and new GALSAREN and address values, all read-only after construction.
    /// </summary>
    public sealed class AStoreStoreInitArgs : AStoreManagedArgs
    {
        private string _oldGALSAREN;
        public string OldGALSAREN
        {
            get { return _oldGALSAREN; }
        }

        private string _oldAddr;
        public string OldAddr
        {
            get { return _oldAddr; }
        }

        private string _newGALSAREN;
        public string NewGALSAREN
        {
            get { return _newGALSAREN; }
        }

        private string _newAddr;
        public string NewAddr
        {
            get { return _newAddr; }
        }

        public AStoreStoreInitArgs(string oldGALSAREN, string oldAddr, string newGALSAREN, string newAddr)
        {
            _oldGALSAREN = oldGALSAREN;
            _oldAddr = oldAddr;
            _newGALSAREN = newGALSAREN;
            _newAddr = newAddr;
        }
    }

    /// <summary>
    /// Keeps the caller's list reference itself, so later changes to that list are visible through
    /// AppList.
    /// </summary>
    public sealed class AStoreMyDownDeleteArgs : AStoreManagedArgs
    {
        private System.Collections.Generic.List<CalleVex.Widget.AStore.Models.DownloadStatusItem> _appList;
        public System.Collections.Generic.List<CalleVex.Widget.AStore.Models.DownloadStatusItem> AppList
        {
            get { return _appList; }
        }

        public AStoreMyDownDeleteArgs(System.Collections.Generic.List<CalleVex.Widget.AStore.Models.DownloadStatusItem> appList)
        {
            _appList = appList;
        }
    }

    public sealed class AStoreMyDownPropArgs : AStoreManagedArgs
    {
        private CalleVex.Widget.AStore.Models.DownloadStatusItem _item;
        public CalleVex.Widget.AStore.Models.DownloadStatusItem Item
        {
            get { return _item; }
        }
        
        public AStoreMyDownPropArgs(CalleVex.Widget.AStore.Models.DownloadStatusItem item)
        {
            _item = item;
        }
    }

    /// <summary>
    /// Pairs a receipt response document with the shop id it belongs to.
    /// </summary>
    public sealed class AStoreReceiptArgs : AStoreManagedArgs
    {
        private System.Xml.Linq.XDocument _receiptInfoResponse;
        public System.Xml.Linq.XDocument ReceiptInfoResponse
        {
            get { return _receiptInfoResponse; }
        }

        private string _shopId;
        public string ShopId
        {
            get { return _shopId; }
        }

        public AStoreReceiptArgs(System.Xml.Linq.XDocument response, string shopId)
        {
            _receiptInfoResponse = response;
            _shopId = shopId;
        }
    }
}
