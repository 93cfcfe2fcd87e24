/*
 * Base for store view models that act through one shared AStoreManager. It wraps the manager's
 * popup, navigation, job and service-request calls, and offers lazily built commands for opening,
 * buying, wish-listing and re-downloading a product. Activate subscribes OnModelLoaded to the
 * manager's ModelLoaded event and DeActivate removes it, with _canActivate tracking which state
 * the instance is in; the commands are enabled only between the two calls. A LoadModel job raises
 * IsLoading and records the request ID, and OnModelLoaded clears both, so the end of a load is
 * seen only while the instance is active. Dispose deactivates an active instance first.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Xml.Linq;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Interfaces;

namespace Kies.Plugin.AStore.ViewModels
{
    public abstract class ManagedViewModelBase : StoreViewModelBase
    {
        #region Properties

        /// <summary>
        /// Static, so every view model shares one manager; it must be assigned before any member
        /// that calls through it runs, or those calls throw a NullReferenceException.
        /// </summary>
        public static AStoreManager Manager { protected get; set; }

        /// <summary>
        /// True while the instance is inactive, false between Activate and DeActivate.
        /// </summary>
        public bool CanActivate
        {
            get
            {
                return _canActivate;
            }
        }

        public bool IsGlobalFreeStore
        {
            get
            {
                return Manager.IsGlobalFreeStore;
            }
        }

        public bool IsLogIn
        {
            get
            {
                return false;
            }
        }
        #endregion


        #region Command

        private RelayCommand _detailViewCommand;
        public ICommand DetailViewCommand
        {
            get
            {
                // Built on first read and then reused; each command here is enabled only while the
                // view model is active, as CanInteraction reports.
                return _detailViewCommand ?? (_detailViewCommand = new RelayCommand(param => GoToDetailView(param), param => CanInteraction()));
            }
        }

        private RelayCommand _purchaseCommand;
        public ICommand PurchaseCommand
        {
            get
            {
                return _purchaseCommand ?? (_purchaseCommand = new RelayCommand(param => OnPurchaseClicked(param), param => CanInteraction()));
            }
        }

        private RelayCommand _wishListCommand;
        public ICommand WishListCommand
        {
            get
            {
                return _wishListCommand ?? (_wishListCommand = new RelayCommand(param => OnWishListClick(param), param => CanInteraction()));
            }
        }

        private RelayCommand _downLoadCommand;
        public ICommand DownLoadCommand
        {
            get { return _downLoadCommand ?? (_downLoadCommand = new RelayCommand(param => OnDownloadClick(param), param => CanInteraction())); }
        }
        #endregion Command


        #region Loading

        private bool _isLoading;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged; DoJob sets it for
        /// LoadModel jobs and OnModelLoaded clears it.
        /// </summary>
        public virtual bool IsLoading
        {
            get { return _isLoading; }
            protected set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        #endregion Loading

        #region Activate / DeActivate

        /// <summary>
        /// Removes the ModelLoaded handler; calling it on an inactive instance only logs a warning.
        /// </summary>
        virtual public void DeActivate()
        {
            SetDeActivate();
        }

        /// <summary>
        /// Adds the ModelLoaded handler; call it before starting a LoadModel job so the completion
        /// reaches OnModelLoaded. A second call while active only logs a warning.
        /// </summary>
        public virtual void Activate()
        {
            SetActivate();
        }
        #endregion Activate / DeActivate

        #region Popups

        // The view models open layer and message popups through the shared manager.

        protected void OpenLayerPopup(LayerPopupName popupName)
        {
            Manager.OpenLayerPopup(popupName);
        }

        protected void OpenLayerPopup(LayerPopupName popupName, AStoreManagedArgs args)
        {
            Manager.OpenLayerPopup(popupName, args);
        }

        protected void CloseLayerPopup(LayerPopupType popupType)
        {
            Manager.CloseLayerPopup(popupType);
        }

        protected void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, Action<MessageBoxResult> postAction = null)
        {
            Manager.OpenMessageLayerPopup(popupName, postAction);
        }

        /// <summary>
        /// The Chinese store's card errors are shown as the store's error popup.
        /// </summary>
        protected void OpenMessageLayerPopup(AStoreMessageBoxChina popupName, Action<MessageBoxResult> postAction)
        {
            Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, postAction);
        }

        protected void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, AStoreSimpleArgs messageArgs, Action<MessageBoxResult> postAction = null)
        {
            Manager.OpenMessageLayerPopup(popupName, messageArgs, postAction);
        }

        protected void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, string buttonStr, Action<MessageBoxResult> postAction)
        {
            Manager.OpenMessageLayerPopup(popupName, buttonStr, postAction);
        }

        protected void OpenMessageLayerPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args, Action<MessageBoxResult> postAction)
        {
            Manager.OpenMessageLayerPopup(popupName, args, postAction);
        }

        #endregion Popups

        #region Protected Method

        /// <summary>
        /// Runs the job with new, empty request arguments.
        /// </summary>
        protected AStoreJobResultArgs DoJob(AStoreManagerJob context)
        {
            return DoJob(context, new AStoreRequestArgs());
        }

        /// <summary>
        /// Replaces the stored request ID with the returned one; the sub-request ID is replaced
        /// only when positive, so a result with SubRequestID 0 keeps an earlier value such as 7.
        /// </summary>
        protected AStoreJobResultArgs DoJob(AStoreManagerJob context, AStoreManagedArgs args)
        {

            // Only model loads show the loading state; other jobs such as purchases leave
            // IsLoading unchanged.
            if (context == AStoreManagerJob.LoadModel)
            {
                IsLoading = true;
            }

            var result = Manager.DoManagerJob(context, this, args);
            _requestID = result.RequestID;
            if (result.SubRequestID > 0)
            {
                _subRequestID = result.SubRequestID;
            }

            return result;
        }

        /// <summary>
        /// Unlike the overloads below, this one also records the returned ID in _requestID.
        /// </summary>
        protected int RequestJob(AStoreServiceRequest requestType, Action<int, XDocument> responseXDoc)
        {
            _requestID = RequestJob(requestType, responseXDoc, new AStoreRequestArgs());
            return _requestID;
        }

        protected int RequestJob(AStoreServiceRequest requestType, Action<int, XDocument> responseXDoc, AStoreRequestArgs requestArgs)
        {
            var requestID = Manager.RequestJob(requestType, responseXDoc, requestArgs);
            return requestID;
        }

        /// <summary>
        /// For a callback that also takes the caller's object (null here).
        /// </summary>
        protected int RequestJob(AStoreServiceRequest requestType, Action<int, XDocument, object> responseXDoc, AStoreRequestArgs requestArgs)
        {
            return Manager.RequestJob(requestType, responseXDoc, requestArgs);
        }

        /// <summary>
        /// obj is handed back to the callback with the answer.
        /// </summary>
        protected int RequestJob(AStoreServiceRequest requestType, Action<int, XDocument, object> responseXDoc, AStoreRequestArgs requestArgs, object obj)
        {
            return Manager.RequestJob(requestType, responseXDoc, requestArgs, obj);
        }

        /// <summary>
        /// Same steps as the two-argument DoJob, except that the manager also receives the callback
        /// for the response.
        /// </summary>
        protected AStoreJobResultArgs DoJob(AStoreManagerJob context, AStoreManagedArgs args, Action<int, XDocument> callback)
        {
            if (context == AStoreManagerJob.LoadModel)
            {
                IsLoading = true;
            }

            var result = Manager.DoManagerJob(context, this, args, callback);
            _requestID = result.RequestID;
            if (result.SubRequestID > 0)
            {
                _subRequestID = result.SubRequestID;
            }

            return result;
        }

        protected void ChangeTab(AStoreTabTypes tabType)
        {
            Manager.ChangeTab(tabType);
        }

        protected void Navigate(PageName pageViewName)
        {
            Manager.Navigate(pageViewName);
        }

        protected void Navigate(PageName pageViewName, AStoreRequestArgs args)
        {
            Manager.Navigate(pageViewName, args);
        }

        /// <summary>
        /// Continues to a product's detail page once the name check is done: the page opens only
        /// when the buyer's verified age reaches the product's age limit.
        /// </summary>
        protected void CallbackGotoDetail(AStoreProductDetailRequestArgs goDetailArgs)
        {
            // Example: if the parsed limit is 18 and UserRealAge is 16, nothing happens; with
            // UserRealAge 18 or more the detail page opens. A null argument also does nothing.
            if (goDetailArgs != null && AStoreUtil.ParseAgeLimit(goDetailArgs.RestrictedAge) <= Manager.UserRealAge)
            {
                Navigate(PageName.ProductDetail, goDetailArgs);
            }
        }

        protected void Popup(PopupName popupName)
        {
            Manager.Popup(popupName);
        }

        protected void Popup(PopupName popupName, AStoreManagedArgs args)
        {
            Manager.Popup(popupName, args);
        }

        protected virtual void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Runs only while active, since Activate adds this handler; setting _requestID to 0
            // marks that no request is pending.
            IsLoading = false;
            _requestID = 0;
        }

        /// <summary>
        /// Does nothing unless the parameter is a Product; otherwise it navigates with that
        /// product's IDs and names.
        /// </summary>
        protected virtual void GoToDetailView(object param)
        {
            var _currentProduct = param as Product;

            if (_currentProduct != null)
            {
                var _args = new AStoreProductDetailRequestArgs(_currentProduct.ProductID, _currentProduct.ProductName
                    , _currentProduct.CategoryID, _currentProduct.CategoryName);
                this.Navigate(PageName.ProductDetail, _args);
            }
        }

        protected void OnPurchaseClicked(object param)
        {
            AStoreLogger.Information("[ManagedViewModelBase] OnPurchaseClicked() is started.");

            var _purchaseProduct = param as Product;
            if (_purchaseProduct != null)
            {
                // A product that is already ready, downloading or sideloading is not bought again,
                // and the click is dropped without a message.
                foreach (DownloadStatusItem _ds_item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (_ds_item.ProductId.Equals(_purchaseProduct.ProductID))
                    {
                        if (_ds_item.Status == SideLoadingStatus.Ready || _ds_item.Status == SideLoadingStatus.Download || _ds_item.Status == SideLoadingStatus.Sideloading)
                        {
                            return;
                        }
                    }
                }

                this.DoJob(AStoreManagerJob.PurchaseApp, new AStorePurchaseArgs(_purchaseProduct));
            }


        }

        protected void OnWishListClick(object sender)
        {
            var _product = sender as Product;
            if (_product != null)
            {
                // Queued on the UI dispatcher, so the job runs after the current handler returns
                // instead of inside it.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => this.DoJob(AStoreManagerJob.AddWishList, new AStoreAddWishListRequestArgs(_product.ProductID, _product.CategoryID))));
            }
        }

        protected void OnDownloadClick(object param)
        {
            AStoreLogger.Failure("[ManagedViewModelBase] OnDownloadClick() is started.");

            // Unlike the purchase handler, the parameter is cast directly, so it must be a
            // PurchaseProduct.
            var _downLoadProduct = (PurchaseProduct)param;

            // Cleared before the status check, so the field is emptied even when the click is
            // dropped below.
            _downLoadProduct.AvailableDevice = string.Empty;
            // Same duplicate check as OnPurchaseClicked, here guarding the ReDownloadApp job.
            foreach (DownloadStatusItem _ds_item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (_ds_item.ProductId.Equals(_downLoadProduct.ProductID))
                {
                    if (_ds_item.Status == SideLoadingStatus.Ready || _ds_item.Status == SideLoadingStatus.Download || _ds_item.Status == SideLoadingStatus.Sideloading)
                    {
                        return;
                    }
                }
            }

            this.DoJob(AStoreManagerJob.ReDownloadApp, new AStorePurchaseArgs(_downLoadProduct));
        }
        #endregion Protected Method

        #region Constructor, Destructor

        /// <summary>
        /// Starts inactive; Activate must be called before the commands are enabled.
        /// </summary>
        protected ManagedViewModelBase()
        {
            _canActivate = true;
        }
        #endregion Constructor, Destructor


        /// <summary>
        /// ID of the latest request from DoJob or from the two-argument RequestJob; reset to 0 when
        /// a model load finishes.
        /// </summary>
        protected int _requestID;
        protected int _subRequestID;

        /// <summary>
        /// Same as returning !_canActivate: true only while active.
        /// </summary>
        protected bool CanInteraction()
        {
            if (_canActivate == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// An active instance is deactivated first, so the shared manager no longer holds its
        /// ModelLoaded handler.
        /// </summary>
        protected override void OnDispose()
        {
            if (_canActivate == false)
            {
                DeActivate();
            }
            base.OnDispose();
        }

        private void SetDeActivate()
        {
            if (_canActivate == true)
            {
                AStoreLogger.Warning(string.Format("[PageViewModelBase] {0} is already deactivated!!", this.ToString()));
            }
            else
            {

                // Until this removal, the static manager keeps a reference to this instance
                // through the handler.
                Manager.ModelLoaded -= OnModelLoaded;

                _canActivate = true;
            }
        }

        private void SetActivate()
        {
            if (_canActivate == false)
            {
                AStoreLogger.Warning(string.Format("[PageViewModelBase] {0} is already activated!!", this.ToString()));
            }
            else
            {
                Manager.ModelLoaded += OnModelLoaded;

                _canActivate = false;
                // _isActivatedOnce is never cleared here, so it stays true after later
                // deactivations.
                _isActivatedOnce = true;
            }
        }

        /// <summary>
        /// True means inactive: it starts true, Activate sets it false and DeActivate sets it back
        /// to true.
        /// </summary>
        protected bool _canActivate;

        /// <summary>
        /// Set by the first activation; a list activated again reloads when its load is pending.
        /// </summary>
        protected bool _isActivatedOnce;

    }
}
