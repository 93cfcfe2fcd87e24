/*
 * Wraps the purchased product that a seller question is about. The reference is kept as given, and
 * the class adds no query pairs.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AskTheSellerArgs : AStoreRequestArgs
    {
        public readonly PurchaseProduct PurchaseProductData;
        
        public AskTheSellerArgs(PurchaseProduct product)
        {
            PurchaseProductData = product;
        }
    }
}
