
/*
 * Wraps sub-category product-list request arguments as a line-map entry. It takes its title from
 * the arguments' CategoryName, the same way the category entry does. The arguments are kept so
 * callers can read them back or get the category id.
 */
namespace Kies.Plugin.AStore.Controllers.Commons
{
    public sealed class AStoreSubCategoryListLineMapItem : AStoreLineMapItem
    {
        private AStoreSubCategoryProductListRequestArgs _subCategoryArgs;

        public AStoreSubCategoryProductListRequestArgs SubCategoryArgs
        {
            get { return _subCategoryArgs; }
        }

        /// <summary>
        /// Reads the id from the stored sub-category arguments, not from the base entry.
        /// </summary>
        public string GetCategoryId
        {
            get
            {
                return _subCategoryArgs.CategoryId;
            }
        }

        public AStoreSubCategoryListLineMapItem(PageName pageViewName, AStoreSubCategoryProductListRequestArgs args)
            : this(pageViewName, args, false)
        { }

        /// <summary>
        /// args must not be null, since its CategoryName is read for the base call before the field
        /// is assigned.
        /// </summary>
        public AStoreSubCategoryListLineMapItem(PageName pageViewName, AStoreSubCategoryProductListRequestArgs args, bool isLastItem)
            : base(pageViewName, args.CategoryName, isLastItem)
        {
            this._subCategoryArgs = args;
        }
    }
}
