namespace Evvinor.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Region ViewModel base for main pages
    /// </summary>
    public abstract class PageRegionViewModelBase : PageViewModelBase
    {
        #region Constructor
        /// <summary>
        /// Passes the page title to the base unchanged and adds no state.
        /// </summary>
        protected PageRegionViewModelBase(string pageTitle)
            : base(pageTitle)
        {
        }
        #endregion
    }
}
