/*
 * Backs a paged coupon list page. The constructor takes the starting page number from the request
 * arguments, and both paging and registering a coupon reload through the base LoadModel.
 * OnModelLoaded accepts only myCouponList replies that match the current request ID, stores the
 * coupon list and then passes on to the base handler. Paging writes the new page number into the
 * shared request arguments in _currentArgument before calling LoadModel.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// class MyCouponListViewModel
    /// </summary>
    public partial class MyCouponListViewModel : PageViewModelBase
    {
        #region Fields

        private bool _registCouponLayerVisibility;

        #endregion  

        #region Fields

        /// <summary>
        /// Kept as a string because it is copied from args.PageNo and from paging command
        /// parameters; it stays empty until one of them sets it.
        /// </summary>
        private string _currentPageNumber = string.Empty;
        
        private MyPageMenuControlViewModel _myPageMenuControlViewModel;
        private CouponList _couponList;

        #endregion

        #region Commands

        private RelayCommand _listPagingChangedCommand;
        /// <summary> 
        /// Called when PagingControl 'Prev Next' Button IsVisibleChanged
        /// </summary> 
        public ICommand ListPagingChangedCommand
        {
            get
            {
                // Created on first read and then cached, so every binding gets the same command
                // instance.
                return _listPagingChangedCommand
                    ?? (_listPagingChangedCommand = new RelayCommand(
                    param => OnListPagingSettingChanged(param)));
            }
        }

        private RelayCommand _registerCouponCommand;
        public ICommand RegisterCouponCommand 
        {
            get
            {
                return _registerCouponCommand ?? (_registerCouponCommand = new RelayCommand(param => OnRegisterCouponCommand(param)));
           }
        }

        private RelayCommand _viewEligibleItemsCommand;
        public ICommand ViewEligibleItemsCommand 
        {
            get
            {
                return _viewEligibleItemsCommand ?? (_viewEligibleItemsCommand = new RelayCommand(param => OnViewEligibleItems(param)));
           }
        }

        #endregion

        #region Properties

        public CouponList CouponList
        {
            get
            {
                return _couponList;
            }
            set
            {
                _couponList = value;
                OnPropertyChanged("CouponList");
            }
        }

        /// <summary>
        /// The constructor and OnListPagingSettingChanged write the backing field directly, so
        /// those updates raise no change notification.
        /// </summary>
        public string CurrentPageNumber 
		{ 
			get
			{
				return _currentPageNumber;
			}
			set
			{
				_currentPageNumber = value;
				OnPropertyChanged("CurrentPageNumber");
			}
		}

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // Each read builds a new instance for PersonalizeInfo.MyCouponList and overwrites
                // the field, so two reads return different objects.
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.MyCouponList);

                return _myPageMenuControlViewModel;
            }
        }

        public bool RegistCouponLayerVisibility 
        { 
			get
			{
				return _registCouponLayerVisibility;
			}
			set
			{
				_registCouponLayerVisibility = value;
				OnPropertyChanged("RegistCouponLayerVisibility");
			}
        }

        #endregion

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services, or for an older request whose ID no longer matches
            // _requestID, are dropped before the base handler runs.
            if (!(e.ServiceType == AStoreServiceRequest.myCouponList && e.RequestID == _requestID))
            {
                return;
            }

            // A null model or one that is not a CouponList leaves the current list unchanged, but
            // the base handler still runs.
            if (e.Model != null && e.Model is CouponList)
            {
                CouponList couponList = e.Model as CouponList;
                CouponList = couponList;
            }

            base.OnModelLoaded(sender, e);
        }

        /// <summary>
        /// Initializes a new instance of the MyCouponListViewModel class.
        /// </summary>
        public MyCouponListViewModel(AStoreMyCouponListRequestArgs args, string pageTitle)
            :base(pageTitle)
        {
            if (args != null)
            {
                _currentArgument = args;
                // A null args leaves the page number empty.
                _currentPageNumber = args.PageNo;
            }
        }

        #region Commands' functions

        private void OnListPagingSettingChanged(object param)
        {
            string pageNo = param as string;
            // Null, empty or non-string parameters are ignored without a reload. For example, a
            // parameter of "3" sets the page number to "3", writes "3" into the request arguments
            // if they are AStoreMyCouponListRequestArgs, and then reloads.
            if (!string.IsNullOrEmpty(pageNo))
            {
                _currentPageNumber = pageNo;

                AStoreMyCouponListRequestArgs args = _currentArgument as AStoreMyCouponListRequestArgs;
                if (args != null)
                {
                    args.PageNo = _currentPageNumber;
                }

                LoadModel();
            }
        }

        private void OnRegisterCouponCommand(object sender)
        {
            // Reloads the list; the command parameter is not used.
            LoadModel();
        }

        private void OnViewEligibleItems(object param)
        {
            string deviceID = param as string;
            // Nothing opens unless the parameter is a non-empty string and a manager is present.
            if (!string.IsNullOrEmpty(deviceID) && Manager != null)    
            {
                AStoreEligibleCouponListRequestArgs args = new AStoreEligibleCouponListRequestArgs(deviceID, Manager.GetDeviceID());
                OpenLayerPopup(LayerPopupName.ViewEligibleItems, args);               
            }
        }

        #endregion
    }
}
