/*
 * Builds the arguments of a receipt request: the order id is appended as orderId, and
 * AStoreShopInfoRequestArgs finishes the string. An optional callback that takes an int and an
 * XDocument travels with the args.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers
{
    public sealed class AStoreReceiptRequestArgs : AStoreShopInfoRequestArgs
    {
        private string _orderId;
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        private Action< int,XDocument> _callback;
        public Action<int, XDocument> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }
        
        

        public AStoreReceiptRequestArgs(string orderId, string shopId)
            
        {
            _orderId = orderId;
            // ShopId is a property inherited from the base class, so it is set here instead of
            // being passed to a base constructor.
            ShopId = shopId;
            // Without a callback argument, Callback stays null until it is assigned through the
            // property.
            _callback = null;
        }

        public AStoreReceiptRequestArgs(string orderId, string shopId, System.Action<int, XDocument> callback)
        {
            _orderId = orderId;
            ShopId = shopId;
            _callback = callback;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: args "x" with order id "O5" gives "x&orderId=O5".
            string resultString = string.Format("{0}&{1}={2}", args, "orderId", _orderId);

            return base.GenerateArgumentStrings(resultString);
        }
    }
}
