/*
 * Holds the event tab of a product detail page: LoadModel clears ProductEvent and starts the base
 * load, and OnModelLoaded stores the ProductEvent from a response that matches the event service
 * and the latest request ID.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabEventViewModel : PageItemViewModelBase
    {
        private ProductEvent _productEvent;

        public DetailTabEventViewModel(AStoreManagedArgs args)
        {
            // Only an AStoreDetailSubRequestArgs is stored as the request argument.
            var argChecked = args as AStoreDetailSubRequestArgs;
            if (argChecked != null)
            {
                _currentArgument = argChecked;
            }
        }

        public ProductEvent ProductEvent
        {
            get { return _productEvent; }
            set { _productEvent = value; OnPropertyChanged("ProductEvent"); }
        }
        
        protected override void OnDispose()
        {
            ProductEvent = null;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.productEvent && e.RequestID == _requestID)
            {
                // A missing or other-typed model leaves ProductEvent null, but the event still
                // reaches the base handler.
                if(e.Model != null && e.Model is ProductEvent)
                {
                    ProductEvent = e.Model as ProductEvent;
                }
                base.OnModelLoaded(sender, e);
            }
        }
        
        public override void LoadModel()
        {
            IsLoading = true;
            ProductEvent = null;
            base.LoadModel();
        }

        public override void Activate()
        {
            // Reloads when activated again while a load is still flagged as running.
            if (_isActivatedOnce && IsLoading) LoadModel();
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }     
    }
}
