/*
 * Defines three request bases that each add one optional pair (galsaren, deviceId or shopId), and
 * a receipt request built on the shop base. Each base appends its pair only when the value is
 * non-empty, then defers to the root request class. As a result, a subclass's own pairs come first
 * in the query and the optional pair comes last.
 */
using System;
using CalleVex.Widget.AStore.Controllers;
using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreGalsarenInfoRequestArgs : AStoreRequestArgs
    {
        private string _galsaren;
        public string GALSAREN
        {
            get { return _galsaren; }
            set { _galsaren = value; }
        }

        public AStoreGalsarenInfoRequestArgs() { }

        /// <summary>
        /// The galsaren pair is added only when the value is non-empty. Otherwise args is passed on
        /// unchanged.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            string resultString = string.Empty;

            if (string.IsNullOrEmpty(_galsaren))
            {
                resultString = args;
            }
            else
            {
                resultString = string.Format("{0}&{1}={2}", args, "galsaren", _galsaren);
            }
            return base.GenerateArgumentStrings(resultString);
        }
    }

    /// <summary>
    /// DeviceId can be set by callers. When it is null or empty, no deviceId pair is added and args
    /// pass through unchanged.
    /// </summary>
    public class AStoreDeviceInfoRequstArgs : AStoreRequestArgs
    {
        private String _deviceId;
       
        public String DeviceId
        {
           
            set { _deviceId = value; }
            get { return _deviceId; }
        }

        public AStoreDeviceInfoRequstArgs() { }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultString = string.Empty;

            if (string.IsNullOrEmpty(DeviceId))
            {
                resultString = args;
            }
            else
            {
                // For args "&sortby=06" and DeviceId "D", the result is "&sortby=06&deviceId=D"
                // before the root adds the "?".
                resultString = string.Format("{0}&{1}={2}", args, "deviceId", DeviceId);
            }
            return base.GenerateArgumentStrings(resultString);
        }
    }

    /// <summary>
    /// ShopId is the trailing optional pair for the purchase detail and receipt requests.
    /// </summary>
    public class AStoreShopInfoRequestArgs : AStoreRequestArgs
    {
        private string _shopId;
        public string ShopId
        {
            get { return _shopId; }
            set { _shopId = value; }
        }

        public AStoreShopInfoRequestArgs() { }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultString = string.Empty;

            // An empty ShopId with empty args leaves the string empty, and the root then returns
            // an empty string.
            if (string.IsNullOrEmpty(ShopId))
            {
                resultString = args;
            }
            else
            {
                resultString = string.Format("{0}&{1}={2}", args, "shopId", ShopId);
            }
            return base.GenerateArgumentStrings(resultString);
        }
    }

    public sealed class AStoreReceiptRequestArgs : AStoreShopInfoRequestArgs
    {
        private string _orderId;
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        /// <summary>
        /// Receives an int and an XDocument. It is null when the two-argument constructor is used.
        /// </summary>
        private Action< int,XDocument> _callback;
        public Action<int, XDocument> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }
        
        

        public AStoreReceiptRequestArgs(string orderId, string shopId)
            
        {
            _orderId = orderId;
            ShopId = shopId;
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
            // With orderId "O" and shopId "S", the result is "?orderId=O&shopId=S". Without a shop
            // id it is "?orderId=O".
            string resultString = string.Format("{0}&{1}={2}", args, "orderId", _orderId);

            return base.GenerateArgumentStrings(resultString);
        }
    }

}
