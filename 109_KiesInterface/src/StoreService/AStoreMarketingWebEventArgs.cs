/*
 * Immutable arguments carrying a nation code, boot type and product ID. The shorter constructors
 * chain to the full one, so new AStoreMarketingWebEventArgs("nc") gets boot type "1" and an empty
 * product ID.
 */
namespace Kies.Interface.StoreService
{
    public class AStoreMarketingWebEventArgs
    {
        public readonly string NationCode;
        public readonly string BootType;
        public readonly string ProductID;
        public AStoreMarketingWebEventArgs(string nationCode) : this(nationCode, "1") { }
        public AStoreMarketingWebEventArgs(string nationCode, string bootType) : this(nationCode, bootType, string.Empty) { }
        public AStoreMarketingWebEventArgs(string nationCode, string bootType, string productID)
        {
            NationCode = nationCode;
            BootType = bootType;
            ProductID = productID;
        }
    }
}
