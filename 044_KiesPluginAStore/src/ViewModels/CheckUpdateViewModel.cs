/*
 * An empty view model that adds no members beyond those of ManagedViewModelBase.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.ViewModels
{
    public class CheckUpdateViewModel  : ManagedViewModelBase
    {
        public CheckUpdateViewModel()
        {
        }
    }
}
