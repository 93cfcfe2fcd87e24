/*
 * Page base that takes a title and passes it on unchanged.
 */
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public abstract class PageRegionViewModelBase : PageViewModelBase
    {
        #region # Constructors #

        protected PageRegionViewModelBase(string pageTitle) : base(pageTitle) { }

        #endregion # Constructors #
    }
}
