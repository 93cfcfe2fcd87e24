namespace CalleVex.Widget.AStore.ViewModels
{
    /// <summary>
    /// PageRegionViewModelBase
    /// </summary>
    public abstract class PageRegionViewModelBase : PageViewModelBase
    {
        /// <summary>
        /// PageRegionViewModelBase
        /// </summary>
        protected PageRegionViewModelBase()
        {
        }
    }
}
