using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    /// <summary>
    /// Item of LineMapControl. This item is only for parent category.
    /// </summary>
    /// <remarks>Used only on Popular / New Product List Page</remarks>
    public class AStoreCategoryListLineMapItem : AStoreLineMapItem    
    {
        /// <summary>
        /// Keeps the request arguments so that clicking this breadcrumb can request the same
        /// category list again.
        /// </summary>
        private AStoreCategoryProductListRequestArgs _categoryArgs;

        /// <summary>
        /// Gets the category arguments.
        /// </summary>
        public AStoreCategoryProductListRequestArgs CategoryArgs
        {
            get { return this._categoryArgs; }
        }

        /// <summary>
        /// Gets the CategoryId which is set on A-Store CategoryProductListRequestArgs.
        /// </summary>
        public string GetCategoryId
        {
            // Reads through the stored arguments and is never null-checked.
            get { return this._categoryArgs.CategoryId; }
        }      

        /// <summary>
        /// Creates a new instance of CategoryListLineMapItem
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="args"></param>        
        public AStoreCategoryListLineMapItem(PageName pageViewName, AStoreCategoryProductListRequestArgs args)
            : this(pageViewName, args, false)
        {
        }        

        /// <summary>
        /// Creates a new instance of CategoryListLineMapItem
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="args"></param>
        /// <param name="isLastItem"></param>        
        public AStoreCategoryListLineMapItem(PageName pageViewName, AStoreCategoryProductListRequestArgs args, bool isLastItem)
            : base(pageViewName, args.CategoryName, isLastItem)
        {            
            // The title comes from args.CategoryName through the base constructor; a null args
            // throws before this line is reached.
            this._categoryArgs = args;
        }
    }
}
