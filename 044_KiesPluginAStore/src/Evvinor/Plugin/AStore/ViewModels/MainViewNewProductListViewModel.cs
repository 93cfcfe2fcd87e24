using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using Kies.Plugin.AStore.ViewModels;
using Kies.MVVM;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Shows the new product list on the main view and opens product details when an item is
    /// clicked.
    /// </summary>
    public partial class MainViewNewProductListViewModel
    {
        #region Private/Protected Member

        private ProductList productListItems;
        private ICommand itemClickCommand;

#endregion
#region Public Member - Properties

        #endregion

        #region Constructor and Destructor and Init
        public MainViewNewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, Controllers.AStoreManagedArgs args)
        {
            _currentArgument = args;
        }

        ~MainViewNewProductListViewModel()
        {
        }

#endregion
#region Override Functions

        protected override void OnModelLoaded(object sender, Controllers.ModelLoadedEventArgs e)
        {
            // Responses are ignored unless they are of the new-product type and match the latest
            // request ID, so late replies to older requests are dropped.
            if (e.ServiceType == AStoreServiceRequest.mainNewProduct &&
                e.RequestID == _requestID)
            {
                // The list ends up null if the model is missing or of the wrong type.
                ListItems = null;
                if (e.Model != null &&
                    e.Model is ProductList)
                {
                    ListItems = e.Model as ProductList;
                }
                
                // Called only for matching responses, so the base only handles this view's own
                // replies.
                base.OnModelLoaded(sender, e);
            }
        }

#endregion
#region Command
        #endregion
    }
}
