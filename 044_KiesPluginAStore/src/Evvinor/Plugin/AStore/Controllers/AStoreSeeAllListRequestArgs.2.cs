/*
 * Adds a see-all type to the product list arguments and reuses the product list query unchanged,
 * so SeeAllType is not written into it here.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreSeeAllListRequestArgs : AStoreProductListRequestArgs
    {
        string _seeAllType;

        public string SeeAllType
        {
            get { return _seeAllType; }
            set { _seeAllType = value; }
        }

        /// <summary>
        /// Implicitly calls the base parameterless constructor, taking its default page, status and
        /// sort values.
        /// </summary>
        public AStoreSeeAllListRequestArgs(string seeAllType)
        {
            SeeAllType = seeAllType;
        }
        public AStoreSeeAllListRequestArgs(string seeAllType, string perPage, string pageNo, string status, string sortby)
            :base(perPage, pageNo, status, sortby)
        {
            SeeAllType = seeAllType;
        }
    }
}
