using System;
using Evvinor.Plugin.AStore.Controllers;
using Evvinor.Plugin.AStore.Controllers.Utils;
using Evvinor.Plugin.AStore.Models;
using System.Windows;
using System.Windows.Input;
using Evvinor.MVVM;

namespace Evvinor.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Shows the user's coupon list with paging, reloads it after a coupon is registered, and opens
    /// the eligible items popup.
    /// </summary>
    public class MyCouponListViewModel : PageViewModelBase
    {
        #region Private/Protected
        private string _currentPageNumber;
        private bool _registCouponLayerVisibility = false;
        private CouponList couponList;

        private MyPageMenuControlViewModel _myPageMenuControlViewModel;

        RelayCommand listPagingChangedCommand;
        RelayCommand registerCouponCommand;
        RelayCommand viewEligibleItemsCommand;
        #endregion
        #region Public Member - Properties
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (listPagingChangedCommand == null)
                {
                    listPagingChangedCommand = new RelayCommand(param => this.OnListPagingSettingChanged(param));
                }

                return listPagingChangedCommand;
            }
        }

        public ICommand RegisterCouponCommand
        {
            get
            {
                if (registerCouponCommand == null)
                {
                    registerCouponCommand = new RelayCommand(param => this.OnRegisterCouponCommand(param));
                }

                return registerCouponCommand;
            }
        }

        public ICommand ViewEligibleItemsCommand
        {
            get
            {
                if (viewEligibleItemsCommand == null)
                {
                    viewEligibleItemsCommand = new RelayCommand(param => this.OnViewEligibleItems(param));
                }

                return viewEligibleItemsCommand;
            }
        }

        public CouponList CouponList
        {
            get { return couponList; }
            set
            {
                couponList = value;
                OnPropertyChanged("CouponList");
            }
        }

        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            // Each read builds a new menu view model and replaces the stored one, so callers never
            // share one instance.
            get 
            {
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.MyCouponList);
                return _myPageMenuControlViewModel; 
            }

        }

        public bool RegistCouponLayerVisibility
        {
            get { return _registCouponLayerVisibility; }
            set
            {
                _registCouponLayerVisibility = value;
                OnPropertyChanged("RegistCouponLayerVisibility");
            }
        }
        #endregion

        #region Constructor and Destructor and Init
        public MyCouponListViewModel(AStoreMyCouponListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
        }

        #endregion

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses of other types, or replies to older requests, are dropped.
            if (e.ServiceType == AStoreServiceRequest.myCouponList &&
                e.RequestID == _requestID)
            {
                // If the model is missing or of the wrong type, the previous coupon list stays on
                // screen.
                if (e.Model != null &&
                    e.Model is CouponList)
                {
                    CouponList item = e.Model as CouponList;
                    CouponList = item;
                }

                
                base.OnModelLoaded(sender, e);
            }
            
        }

        #region Command
        private void OnListPagingSettingChanged(object param)
        {
            // A param that is not a string throws InvalidCastException here; null is skipped
            // below.
            String str = (String)param;
            if (str != null)
            {
                _currentPageNumber = str;

                // The stored request arguments are changed in place, so later loads also use the
                // new page number.
                AStoreMyCouponListRequestArgs args = (AStoreMyCouponListRequestArgs)_currentArgument;

                args.PageNo = _currentPageNumber;
                LoadModel();
            }
        }

        private void OnRegisterCouponCommand(object sender)
        {
            // Reloads with the current arguments, so the same page is fetched again.
            LoadModel();
        }

        private void OnViewEligibleItems(object param)
        {
            // Relies on param being non-null; a null param throws NullReferenceException at
            // ToString.
            AStoreEligibleCouponListRequestArgs args = new AStoreEligibleCouponListRequestArgs(param.ToString(), ManagedViewModelBase.Manager.GetDeviceID());
            OpenLayerPopup(LayerPopupName.ViewEligibleItems, args);
        }

        #endregion
    }

}
