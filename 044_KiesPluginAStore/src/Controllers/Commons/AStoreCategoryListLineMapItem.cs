
/*
 * Wraps category product-list request arguments as a line-map entry. The category name from those
 * arguments becomes the entry's title in the base class. The arguments are kept so callers can
 * read them back or get the category id.
 */
namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class AStoreCategoryListLineMapItem : AStoreLineMapItem
    {
        private AStoreCategoryProductListRequestArgs _categoryArgs;

        public AStoreCategoryProductListRequestArgs CategoryArgs
        {
            get { return _categoryArgs; }
        }

        public string GetCategoryId
        {
            get
            {
                return _categoryArgs.CategoryId;
            }
        }

        /// <summary>
        /// Shorthand that marks the entry as not the last item.
        /// </summary>
        public AStoreCategoryListLineMapItem(PageName pageViewName, AStoreCategoryProductListRequestArgs args)
            : this(pageViewName, args, false)
        { }

        /// <summary>
        /// args must not be null, since its CategoryName is read for the base call before the field
        /// is assigned.
        /// </summary>
        public AStoreCategoryListLineMapItem(PageName pageViewName, AStoreCategoryProductListRequestArgs args, bool isLastItem)
            : base(pageViewName, args.CategoryName, isLastItem)
        {
            this._categoryArgs = args;
        }
    }
}
