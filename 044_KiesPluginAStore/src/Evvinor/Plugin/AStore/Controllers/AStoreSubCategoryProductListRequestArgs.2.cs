/*
 * Adds a parent category id and name to the category product list arguments. Each constructor
 * forwards the category and whichever paging values it has to the matching base constructor, then
 * stores the two parent values; the class has no query override, so the parent values are not
 * appended here.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreSubCategoryProductListRequestArgs : AStoreCategoryProductListRequestArgs
    {
        string _parentCategoryId;
        string _parentCategoryName;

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

        /// <summary>
        /// Paging values are left to whatever the base two-argument constructor chooses.
        /// </summary>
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

        /// <summary>
        /// The full form is the only one that lets the caller also set page size.
        /// </summary>
        public AStoreSubCategoryProductListRequestArgs(string categoryId, string categoryName, string parentCategoryId, string parentCategoryName, string perPage, string pageNo, string status, string sortby)
            : base(categoryId, categoryName, perPage, pageNo, status, sortby)
        {
            _parentCategoryId = parentCategoryId;
            _parentCategoryName = parentCategoryName;
        }
    }
}
