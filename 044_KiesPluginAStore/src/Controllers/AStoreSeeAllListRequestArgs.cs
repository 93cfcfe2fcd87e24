/*
 * Adds a see-all type to the product list arguments while reusing their paging, status and sort
 * handling.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreSeeAllListRequestArgs : AStoreProductListRequestArgs
    {
        #region Private Field
        private string _seeAllType;
        #endregion

        #region Property
        public string SeeAllType
        {
            get { return _seeAllType; }
            set { _seeAllType = value; }
        }
        #endregion

        /// <summary>
        /// The base's parameterless constructor runs first, so by default this gets sort "06", page
        /// "1", status "01" and the CategoryListCount page size.
        /// </summary>
        public AStoreSeeAllListRequestArgs(string seeAllType)
        {
            SeeAllType = seeAllType;
        }

        /// <summary>
        /// Forwards the four list values unchanged to the base's four-argument constructor.
        /// </summary>
        public AStoreSeeAllListRequestArgs(
                                           string seeAllType,
                                           string perPage,
                                           string pageNo,
                                           string status,
                                           string sortby)
            : base(
                   perPage,
                   pageNo,
                   status,
                   sortby)
        {

            SeeAllType = seeAllType;
        }
    }
}
