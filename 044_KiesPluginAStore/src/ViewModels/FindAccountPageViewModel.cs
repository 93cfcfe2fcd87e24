/*
 * Page view model that creates the find-account dialog once with the shared Manager and exposes it
 * read-only for the page to display.
 */
using System.Windows.Controls;

using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    internal sealed partial class FindAccountPageViewModel : PageViewModelBase
    {
        private UserControl _findAccountVM;

        public UserControl FindAccountVM
        {
            get { return _findAccountVM; }
        }

        public FindAccountPageViewModel(string pageTitle)
            : base(pageTitle)
        {
            _findAccountVM = new FindInfo(ManagedViewModelBase.Manager);
        }
    }
}
