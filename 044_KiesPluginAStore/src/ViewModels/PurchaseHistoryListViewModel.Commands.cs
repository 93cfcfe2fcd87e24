/*
 * Builds the purchase history list's commands. Changing the filter or choosing the update sort
 * writes a new status and page "1" into the request arguments held in _currentArgument, then
 * reloads through LoadModel. Selecting a purchase navigates to its detail page. Commands are
 * created on first read and cached. Both reload handlers cast _currentArgument to
 * AStorePurchaseHistoryListRequestArgs, so any other argument type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;          // INotifyPropertyChanged
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using System.Windows.Resources;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Diagnostics;
using Kies.Plugin.AStore.Properties;


namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Purchase history page with paging, sorting, filtering, an update-only view, order details
    /// and a link to contact the seller.
    /// </summary>
    public partial class PurchaseHistoryListViewModel
    {

#region Command for Purchase History List View
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _movePurchaseHistoryViewCommand;
        private RelayCommand _sortByUpdateCommand;

        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (this._listFilteringChangedCommand == null)
                {
                    this._listFilteringChangedCommand = new RelayCommand(param => this.OnListFilteringChanged(param));
                }

                return this._listFilteringChangedCommand;
            }
        }


        public ICommand SortByUpdateCommand
        {
            get
            {
                if (_sortByUpdateCommand == null)
                {
                    _sortByUpdateCommand = new RelayCommand(param => this.OnSortByUpdate(param));
                }

                return _sortByUpdateCommand;
            }
        }

        public ICommand MovePurchaseHistoryViewCommand
        {
            get
            {
                if (_movePurchaseHistoryViewCommand == null)
                {
                    _movePurchaseHistoryViewCommand = new RelayCommand(param => this.OnMovePurchaseHistoryView(param));
                }

                return _movePurchaseHistoryViewCommand;
            }
        }

#endregion
#region Properties

        private string _updateItemCount;
        private bool _isWindowsMobile;

        /// <summary>
        /// Update 개수 지정
        /// </summary>
        public string UpdateItemCount
        {
            get { return _updateItemCount; }
            set
            {
                _updateItemCount = value;
                OnPropertyChanged("UpdateItemCount");
            }
        }


        public bool IsWindowsMobile
        {
            get { return _isWindowsMobile; }
            set
            {
                _isWindowsMobile = value;
                OnPropertyChanged("IsWindowsMobile");
            }
        }

#endregion
#region Constructors and Destructors
#endregion
#region Methods


        private void OnListFilteringChanged(object param)
        {
            // A parameter that is not a string becomes null, and that null is sent as the status.
            this._currentFilteringType = param as string;

            // The arguments object is changed in place rather than copied, so every later load
            // through it keeps the new status.
            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)this._currentArgument;

            args.Status = this._currentFilteringType;
            // The chained assignment sets both the bound page number and the request page to "1",
            // so a new filter always starts from the first page.
            this.CurrentPageNumber = args.PageNo = "1";

            this.LoadModel();
        }


        private void OnSortByUpdate(object param)
        {
            // This switches to the update-only filter "04" and returns to page 1.
            this._currentFilteringType = "04";
            // Both the field and the property are set to "1", so they agree before the request
            // page is copied from the property.
            this._currentPageNumber = this.CurrentPageNumber = "1";

            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)this._currentArgument;

            args.Status = this._currentFilteringType;
            args.PageNo = this.CurrentPageNumber;

            this.LoadModel();
        }


        private void OnMovePurchaseHistoryView(object param)
        {
            // Only a PurchaseProduct parameter navigates; anything else is ignored.
            PurchaseProduct selectedPurchaseProduct = param as PurchaseProduct;

            if (selectedPurchaseProduct != null)
            {
                // The detail request carries the order, product and shop IDs of the selected
                // purchase together.
                AStorePurchaseDetailRequestArgs args = new AStorePurchaseDetailRequestArgs(selectedPurchaseProduct.OrderID, selectedPurchaseProduct.ProductID, selectedPurchaseProduct.ShopID);


                this.Navigate(PageName.PurchaseHistoryDetail, args);
            }
        }
        #endregion


    }
}
