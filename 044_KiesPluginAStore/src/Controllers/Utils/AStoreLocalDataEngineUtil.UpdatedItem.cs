/*
 * Checks whether a purchase list flags one product and order as updated, returning true at the
 * first entry whose update flag parses as true and whose product ID and order ID both match; a
 * null list returns false.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
    using Kies.Plugin.AStore;
    using Kies.Plugin.AStore.Models;
    using System;
    using System.Data;
    using System.IO;
    using System.Net;

    public sealed partial class AStoreLocalDataEngineUtil
    {

        public static bool IsUpdatedItem(string productId, string orderId, PurchaseProductList productList)
        {
            if (productList != null)
            {
                foreach (PurchaseProduct product in productList.PurchaseProducts)
                {
                    bool isUpdate = false;
                    // Only text that bool.TryParse accepts, such as "true", sets the flag; any
                    // other value leaves it false.
                    bool.TryParse(product.UpdateYN, out isUpdate);
                    if (isUpdate && ((product.ProductID == productId) && (product.OrderID == orderId)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
