/*
 * A purchased product that also carries an IsStamp flag.
 */
namespace Kies.Plugin.AStore.Models
{
    public class StempEventItem : PurchaseProduct
    {
        public bool IsStamp { get; set; }
    }
}
