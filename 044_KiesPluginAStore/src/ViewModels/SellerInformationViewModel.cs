/*
 * Shows a seller's details in a layer popup. The constructor sets the popup title and, when given
 * seller-detail arguments, activates the popup and starts the load right away. The reply is taken
 * in OnModelLoaded only for the seller-info-detail service with the matching request ID.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class SellerInformationViewModel : LayerPopupViewModelBase
    {
        #region Needed Properties

        private Seller _sellerInfo;
        public Seller SellerInfo
        {
            get { return _sellerInfo; }
            set { _sellerInfo = value;
            OnPropertyChanged("SellerInfo");
            }
        }

        /// <summary>
        /// Kept so the private LoadModel can pass the same arguments to the seller job.
        /// </summary>
        private AStoreSellerDetailRequestArgs _currentArgs;
        #endregion

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.sellerInfoDetail &&
                e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is Seller)
                {
                    SellerInfo = e.Model as Seller;
                }

                base.OnModelLoaded(sender, e);
            }
        }

        public SellerInformationViewModel(AStoreManagedArgs args)
        {
            LayerPopupTitle = StringResource.AQuavilorApps636;

            AStoreSellerDetailRequestArgs sellerArgs = args as AStoreSellerDetailRequestArgs;

            if (sellerArgs != null)
            {
                _currentArgs = sellerArgs;
                
                // Activate runs before LoadModel, so the load starts with the popup already
                // active. Other argument types leave the popup idle with no request.
                Activate();

                LoadModel();
            }
        }

        #region Utility methods
        private void LoadModel()
        {
            IsLoading = true;
            // Loads through DoJob with the seller-information job instead of a base load, after
            // raising IsLoading.
            DoJob(AStoreManagerJob.SellerMoreInformation, _currentArgs);
        }
        #endregion
    }
}
