using System.Collections.Generic;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Search box control: opens a product detail from a suggestion, or search results for typed
    /// text, for the selected device.
    /// </summary>
    public class SearchBoxControlViewModel : ManagedViewModelBase
    {
        private RelayCommand searchBoxTextChangedCommand;
        private RelayCommand searchBoxCommand;
        private string currentDeviceId;

        public string CurrentDeviceId
        {
            get
            {
                return this.currentDeviceId;
            }
            set
            {
                this.currentDeviceId = value;
                OnPropertyChanged("CurrentDeviceId");
            }
        }
        
        public System.Windows.Input.ICommand SearchBoxCommand
        {
            get
            {
                // Commands are created only once a manager exists and run only while the store is
                // initialized; before that the getter returns null.
                if (this.searchBoxCommand == null && Manager != null)
                {
                    this.searchBoxCommand = new RelayCommand((param) => OnSearchBoxSearched(param), (param) => Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return this.searchBoxCommand;
            }
        }

        public System.Windows.Input.ICommand SearchBoxTextChangedCommand
        {
            get
            {
                if (this.searchBoxTextChangedCommand == null && Manager != null)
                {
                    this.searchBoxTextChangedCommand = new RelayCommand((param) => OnSearchBoxTextChanged(param), (param) => Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return this.searchBoxTextChangedCommand;
            }
        }

        public SearchBoxControlViewModel()
        {
            this.CurrentDeviceId = Manager.CurrentSelectedDeviceID;
        }

        /// <summary>
        /// Subscribes on activate and unsubscribes on deactivate, so the device ID follows the
        /// selected phone only while the control is active.
        /// </summary>
        public override void Activate()
        {
            Manager.SelectedPhoneChanged += Manager_SelectedPhoneChanged;
            base.Activate();
        }

        public override void DeActivate()
        {
            Manager.SelectedPhoneChanged -= Manager_SelectedPhoneChanged;
            base.DeActivate();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            this.CurrentDeviceId = e.deviceId;
        }

        private void OnSearchBoxTextChanged(object param)
        {
        }

        private void OnSearchBoxSearched(object param)
        {
            if (param == null)
            {
                return;
            }

            // A dictionary parameter comes from a chosen suggestion and must contain all four
            // keys; a missing key throws KeyNotFoundException.
            if (param is Dictionary<string, string>)
            {
                Dictionary<string, string> @params = param as Dictionary<string, string>;
                // An empty dictionary is treated as a failed lookup and shows the network error
                // message.
                if (@params.Count == 0)
                {
                    AStoreLogger.Error(string.Format("[SearchBoxControlViewModel] Parameter is null"));
                    Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    return;
                }

                string productId = @params["productId"];
                string categoryId = @params["categoryId"];
                string productName = @params["productName"];
                string categoryName = @params["categoryName"];

                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(productId, productName, categoryId, categoryName);
                Navigate(PageName.DirectProductDetail, args);
            }
            else if (param is string)
            {
                string searchString = param as string;
                // Whitespace-only input is trimmed to empty and ignored without changing tabs.
                searchString = searchString.Trim();
                if (string.IsNullOrEmpty(searchString))
                {
                    return;
                }

                if (AStoreFieldValidUtil.IsContainProhibitString(searchString))
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.CSpecialCharError), null);
                    return;
                }

                if (!string.IsNullOrEmpty(searchString))
                {
                    AStoreSearchResultListRequestArgs args = null;
                    // The global free store passes three fixed search options with the query;
                    // other stores use the constructor defaults.
                    if (this.IsGlobalFreeStore) {
                        args = new AStoreSearchResultListRequestArgs(searchString, "1", "02", "06");
                    }
                    else
                    {
                        args = new AStoreSearchResultListRequestArgs(searchString);
                    }
                    args.DeviceId = this.CurrentDeviceId;
                    Navigate(PageName.SearchResultList, args);
                }
            }

            // Runs after either navigation and after any unmatched parameter type, but not after
            // the early returns above.
            Manager.ChangeTab(TabTypes.ApplicationStore); 
        }
    }
}
