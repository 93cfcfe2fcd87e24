/*
 * Holds the description tab of a product detail page: LoadModel clears the description and
 * update-log text and starts the base load, and OnModelLoaded copies both strings from a matching
 * DetailDescription response into bindable properties.
 */
using System;
using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabDescriptionViewModel : PageItemViewModelBase
    {
        private string _productDetailDescriptionString = string.Empty;
        private string _productUpdateLog = string.Empty;

        public DetailTabDescriptionViewModel(AStoreManagedArgs args)
        {
            // Only an AStoreDetailDescriptionArgs is kept as the request argument; other arguments
            // leave it unset.
            var argChecked = args as AStoreDetailDescriptionArgs;
            if (argChecked != null)
            {
                ProductDetailDescriptionString = string.Empty;
                _currentArgument = argChecked;
            }
        }

        public string ProductDetailDescriptionString
        {
            get { return _productDetailDescriptionString; }
            set { _productDetailDescriptionString = value; OnPropertyChanged("ProductDetailDescriptionString"); }
        }

        public string ProductUpdateLog
        {
            get { return _productUpdateLog; }
            set { _productUpdateLog = value; OnPropertyChanged("ProductUpdateLog"); }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses for other services or older request IDs are ignored; base.OnModelLoaded
            // runs for every matching response even without a usable model.
            if (e.ServiceType == AStoreServiceRequest.description && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is DetailDescription)
                {
                    var description = e.Model as DetailDescription;
                    if (description != null)
                    {
                        ProductDetailDescriptionString = description.Description;
                        ProductUpdateLog = description.UpdateLog;
                    }
                }
                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
            IsLoading = true;
            // Both texts are emptied so earlier content is not shown while loading.
            ProductDetailDescriptionString = String.Empty;
            ProductUpdateLog = String.Empty;
            base.LoadModel();
        }

        public override void Activate()
        {
            // Starts the load again when the tab was activated before and a load is still marked
            // as running.
            if (_isActivatedOnce && IsLoading) LoadModel();
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }
    }
}
