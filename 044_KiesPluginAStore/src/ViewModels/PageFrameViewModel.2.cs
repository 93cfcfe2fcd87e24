/*
 * Holds the page currently shown in the store's content frame. While active, it follows the
 * manager's PageNavigated event, swaps in each new page view model and logs the change.
 * Deactivation stops that tracking, and disposal releases the page.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Views;

namespace Kies.Plugin.AStore.ViewModels
{
    public sealed class PageFrameViewModel : ManagedViewModelBase
    {
        private PageViewModelBase _currentPage;

        public PageViewModelBase CurrentPage
        {
            get
            {
                return this._currentPage;
            }
            set
            {
                this._currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        #region # Overrides #

        public override void Activate()
        {
            if (AStoreStoreMainViewModel.Manager != null)
            {
                AStoreStoreMainViewModel.Manager.PageNavigated += PageNavigating;
            }

            base.Activate();
        }
        public override void DeActivate()
        {
            if (AStoreStoreMainViewModel.Manager != null)
            {
                AStoreStoreMainViewModel.Manager.PageNavigated -= PageNavigating;
            }

            base.DeActivate();
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Clearing through the setter also raises CurrentPage change notification, so a bound
            // view lets go of the old page.
            if (CurrentPage != null)
                CurrentPage = null;
        }

        #endregion # Overrides #

        #region # Event Handlers #
        private void PageNavigating(object sender, NavigatingPageArgs e)
        {
            // Null pages and repeats of the current page are ignored. Rebinding and logging
            // therefore happen only when the frame actually receives a different page.
            if (e.PageViewModel != null && e.PageViewModel != this._currentPage)
            {
                CurrentPage = e.PageViewModel;
                AStoreLogger.Success(string.Format("[{0}] {1} page is navigated.", GetType().Name, CurrentPage.GetType().Name));
            }
        }

        #endregion # Event Handlers #
    }
}
