/*
 * Stores the arguments for the featured product list and declares its fields for the list data and
 * the item-click command. The constructor only keeps the arguments, and the finalizer does
 * nothing.
 */
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using Kies.Plugin.AStore.ViewModels;
using Kies.MVVM;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class MainViewFeaturedProductListViewModel
    {
        #region Private/Protected Member

        /// <summary>
        /// Only declared here; no code here reads or assigns it.
        /// </summary>
        private ProductList productListItems;
        private ICommand itemClickCommand;

#endregion
#region Public Member - Properties

        #endregion

        #region Constructor and Destructor and Init
        /// <summary>
        /// Only args is kept. parentRegionViewModel is accepted but not stored or used in this
        /// constructor.
        /// </summary>
        public MainViewFeaturedProductListViewModel(PageRegionViewModelBase parentRegionViewModel, Controllers.AStoreManagedArgs args)
        {
            _currentArgument = args;
        }

        /// <summary>
        /// The finalizer has no body and releases nothing.
        /// </summary>
        ~MainViewFeaturedProductListViewModel()
        {
        }

#endregion
#region Override Functions
#endregion
#region Command
        #endregion
    }
}
