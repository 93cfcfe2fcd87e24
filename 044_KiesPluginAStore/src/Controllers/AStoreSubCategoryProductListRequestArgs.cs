/*
 * Product list arguments for a sub-category. The class remembers the parent category's id and name
 * alongside the category arguments handled by AStoreCategoryProductListRequestArgs. Each of the
 * three constructors matches a base overload, passes the category id, name and any paging values
 * straight through, and then stores the two parent values.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreSubCategoryProductListRequestArgs : AStoreCategoryProductListRequestArgs
    {
        #region Private Field
        /// <summary>
        /// These are set only by the constructors or the properties. Nothing here checks them, so
        /// null parent values are kept as given.
        /// </summary>
        private string _parentCategoryId;
        private string _parentCategoryName;
        #endregion

        #region Property
        public string ParentCategoryId
        {
            get { return _parentCategoryId; }
            set { _parentCategoryId = value; }
        }

        public string ParentCategoryName
        {
            get { return _parentCategoryName; }
            set { _parentCategoryName = value; }
        }
        #endregion

        /// <summary>
        /// Only the category id and name go to the base; paging and sort are left to that
        /// two-argument base constructor.
        /// </summary>
        public AStoreSubCategoryProductListRequestArgs(string categoryId, 
                                                      string categoryName,
                                                      string parentCategoryId,
                                                      string parentCategoryName)
            : base(categoryId, categoryName)
        {

            _parentCategoryId = parentCategoryId;
            _parentCategoryName = parentCategoryName;
        }

        /// <summary>
        /// Passes page number, status and sort without a page size, leaving the page size to the
        /// five-argument base constructor.
        /// </summary>
        public AStoreSubCategoryProductListRequestArgs(string categoryId,
                                                      string categoryName,
                                                      string parentCategoryId,
                                                      string parentCategoryName,
                                                      string pageNo,
                                                      string status,
                                                      string sortby)
            : base(categoryId, categoryName, pageNo, status, sortby)
        {

            _parentCategoryId = parentCategoryId;
            _parentCategoryName = parentCategoryName;
        }

        /// <summary>
        /// Passes every paging value, including the page size, to the six-argument base
        /// constructor.
        /// </summary>
        public AStoreSubCategoryProductListRequestArgs(string categoryId,
                                                      string categoryName,
                                                      string parentCategoryId,
                                                      string parentCategoryName,
                                                      string perPage,
                                                      string pageNo,
                                                      string status,
                                                      string sortby)
            : base(categoryId, categoryName, perPage, pageNo, status, sortby)
        {

            _parentCategoryId = parentCategoryId;
            _parentCategoryName = parentCategoryName;
        }

    }
}
