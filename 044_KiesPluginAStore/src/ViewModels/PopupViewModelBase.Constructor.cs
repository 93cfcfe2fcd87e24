/*
 * Gives the abstract popup view model base a protected, empty constructor, so it runs no setup and
 * can only be invoked by derived popup view models.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    /*
        Popup 성격의 Page ( AStorePopupRegionPanel 에 의해 Show/Hide 됨 )
     */
    public abstract partial class PopupViewModelBase
    {
        #region # Constructors #

        protected PopupViewModelBase()
        {
        }

#endregion # Constructors #
#region # Virtual Property and Functions #

        #endregion # Virtual Properties and Functions #
    }
}
