using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    /// <summary>
    /// Item of LineMapControl. This item is only for sub category.
    /// </summary>
    /// <remarks>Used only on Sub Category List Page</remarks>
    public sealed class AStoreSubCategoryListLineMapItem : AStoreLineMapItem
    {        
        /// <summary>
        /// Keeps the sub-category request arguments so this breadcrumb can rebuild its list
        /// request.
        /// </summary>
        private AStoreSubCategoryProductListRequestArgs _subCategoryArgs;

        /// <summary>
        /// Gets the sub category arguments.
        /// </summary>
        public AStoreSubCategoryProductListRequestArgs SubCategoryArgs
        {
            get { return this._subCategoryArgs; }
        }

        /// <summary>
        /// Gets the CategoryId which is set on A-Store SubCategoryProductListRequestArgs.
        /// </summary>
        public string GetCategoryId
        {
            // Reads the ID straight from the stored arguments, so it always matches the request
            // this item was built from.
            get { return this._subCategoryArgs.CategoryId; }
        }

        /// <summary>
        /// Creates a new instance of CategoryListLineMapItem
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="args"></param>        
        public AStoreSubCategoryListLineMapItem(PageName pageViewName, AStoreSubCategoryProductListRequestArgs args)
            : this(pageViewName, args, false)
        {
        }

        /// <summary>
        /// Creates a new instance of CategoryListLineMapItem
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="args"></param>
        /// <param name="isLastItem"></param>        
        public AStoreSubCategoryListLineMapItem(PageName pageViewName, AStoreSubCategoryProductListRequestArgs args, bool isLastItem)
            : base(pageViewName, args.CategoryName, isLastItem)
        {         
            // The base title is taken from args.CategoryName, so null args fail in the constructor
            // chain.
            this._subCategoryArgs = args;
        }
    }
}
