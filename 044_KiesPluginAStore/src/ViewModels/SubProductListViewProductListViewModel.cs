/*
 * Opens the product detail page when a product in the sub-product list is picked.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SubProductListViewProductListViewModel
    {

#region implementaion
#endregion
#region ItemClick


        protected override void GoToDetailView(object param)
        {
            // Parameters that are null or not a Product are ignored, so nothing navigates.
            if (param != null && param is Product)
            {
                Product selectedItem = param as Product;

                // The detail request carries the product's ID and name, then its category ID and
                // name, in that order.
                AStoreProductDetailRequestArgs newArgs = new AStoreProductDetailRequestArgs(
               selectedItem.ProductID, selectedItem.ProductName, selectedItem.CategoryID, selectedItem.CategoryName);

                Navigate(PageName.ProductDetail, newArgs);
            }
        }

#endregion
#region Filtering
        #endregion
    }
}
