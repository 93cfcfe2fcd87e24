/*
 * Carries the category chosen for a product list request and turns it into query text.
 * AStoreCategoryProductListRequestArgs writes a categoryId pair after the incoming arguments and
 * hands the longer string to the product list base, whose constructors take the paging, status and
 * sort values. AStoreSubCategoryProductListRequestArgs reuses that chain unchanged and keeps the
 * parent category id and name alongside.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreCategoryProductListRequestArgs : AStoreProductListRequestArgs
    {
        private string _categoryId;
        private string _categoryName;
        public string CategoryId { get { return _categoryId; } set { _categoryId = value; } }
        public string CategoryName { get { return _categoryName; } set { _categoryName = value; } }

        /// <summary>
        /// Calls the base parameterless constructor, so paging, status and sort are whatever that
        /// constructor sets.
        /// </summary>
        public AStoreCategoryProductListRequestArgs(string categoryId, string categoryName)
        {
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        public AStoreCategoryProductListRequestArgs(string categoryId, string categoryName, string pageNo, string status, string sortby)
            : base(pageNo, status, sortby)
        {
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        /// <summary>
        /// Same as the five-argument form, but also passes perPage to the base constructor.
        /// </summary>
        public AStoreCategoryProductListRequestArgs(string categoryId, string categoryName, string perPage, string pageNo, string status, string sortby)
            : base(perPage, pageNo, status, sortby)
        {
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        /// <summary>
        /// With args "x" and CategoryId "12", the base receives "x&amp;categoryId=12". A null
        /// CategoryId gives "x&amp;categoryId=" because string.Format prints null as empty.
        /// CategoryName is not written.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            var categoryIdArgs = string.Format("{0}&{1}={2}", args, "categoryId", CategoryId);
            return base.GenerateArgumentStrings(categoryIdArgs);
        }
    }

    /// <summary>
    /// Adds no query pairs of its own: the inherited override writes only categoryId, so the parent
    /// id and name stay on the object.
    /// </summary>
    public class AStoreSubCategoryProductListRequestArgs : AStoreCategoryProductListRequestArgs
    {
        private string _parentCategoryId;
        private string _parentCategoryName;

        public string ParentCategoryId { get { return _parentCategoryId; } set { _parentCategoryId = value; } }
        public string ParentCategoryName { get { return _parentCategoryName; } set { _parentCategoryName = value; } }

        public AStoreSubCategoryProductListRequestArgs(string categoryId, string categoryName, string parentCategoryId, string parentCategoryName)
            : base(categoryId, categoryName)
        {
            _parentCategoryId = parentCategoryId;
            _parentCategoryName = parentCategoryName;
        }

        public AStoreSubCategoryProductListRequestArgs(string categoryId, string categoryName, string parentCategoryId, string parentCategoryName, string pageNo, string status, string sortby)
            : base(categoryId, categoryName, pageNo, status, sortby)
        {
            _parentCategoryId = parentCategoryId;
            _parentCategoryName = parentCategoryName;
        }
    }
}
