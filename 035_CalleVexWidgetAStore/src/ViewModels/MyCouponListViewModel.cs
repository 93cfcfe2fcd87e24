using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.UI.Common;
using System.Windows;
using System.Windows.Input;
using CalleVex.Widget.AStore.Views.Controls;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.ViewModels
{
    /// <summary>
    /// ViewModel of MyCouponListView
    /// Constructor argument type : AStoreMyCouponListRequestArgs
    /// Model      : Getting CouponList
    /// </summary>
    public class MyCouponListViewModel : PageViewModelBase
    {
        #region Fields
        /// <summary>
        /// Commands are created lazily on first get and then cached, so every binding that reads
        /// the property gets the same instance.
        /// </summary>
        private RelayCommand listPagingChangedCommand = null;
        private RelayCommand registerCouponCommand = null;
        private RelayCommand viewEligibleItemsCommand = null;

        /// <summary>
        /// Replaced as a whole when a matching load result arrives; the setter raises change
        /// notification for the view.
        /// </summary>
        CouponList couponList = null;

        /// <summary>
        /// Holds the page number as a string, exactly as the paging control passes it, and is
        /// copied into the request arguments before each reload.
        /// </summary>
        private string _currentPageNumber;
        #endregion
        #region Commands

        /// <summary>
        /// Gets the command that delivers Page-Number-Changed event.
        /// </summary>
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

        /// <summary>
        /// Gets the command to register coupon.
        /// </summary>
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

        /// <summary>
        /// Gets the command to view eligible items.
        /// </summary>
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
        #endregion

        #region CouponList
        /// <summary>
        /// Gets or sets the value of CouponList.
        /// </summary>
        public CouponList CouponList 
        { 
            get
            {
                return couponList;
            }
            set
            {
                couponList = value;
                OnPropertyChanged("CouponList");
            }
        }
        #endregion

        #region CurrentPageNumber
        /// <summary>
        /// Gets the value of current page number
        /// </summary>
        public string CurrentPageNumber
        {
            get
            {
                return _currentPageNumber;
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of MyCouponListViewModel.
        /// <paramref name="args">Arguments of this view model</paramref>
        /// </summary>
        public MyCouponListViewModel(AStoreMyCouponListRequestArgs args)
        {
            // Stored as the base request argument; paging later casts it back to
            // AStoreMyCouponListRequestArgs, so another argument type would fail there.
            this._currentArgument = args;
        }        

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only results for this service, of the right model type and carrying this view
            // model's current request ID are taken, so a late reply from an older request cannot
            // overwrite a newer list.
            if (e.ServiceType == AStoreServiceRequest.myCouponList
                && e.Model is CouponList == true
                && e.RequestID == _requestID)
            {
                CouponList cl = e.Model as CouponList;
                CouponList = cl;
                // Base handling runs only for accepted results; ignored results never reach it.
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Callback method called when the paging information has changed.
        /// </summary>
        /// <param name="param">The selected page number.</param>
        private void OnListPagingSettingChanged(object param)
        {
            // Get the current selected page-number of the list control
            string pageNumber = (string)param;

            // A null page number is ignored and triggers no reload.
            if (pageNumber != null)
            {
                // Update View-Model's CurrentPageNumber value.
                this._currentPageNumber = pageNumber;

                // Set the request Arguments.
                AStoreMyCouponListRequestArgs _myCouponListRequestArgs = (AStoreMyCouponListRequestArgs)this._currentArgument;
                // The arguments object is changed in place, so every later LoadModel, including
                // the one after registering a coupon, asks for this page.
                _myCouponListRequestArgs.PageNo = this._currentPageNumber;

                // Begin to load the CouponList Model
                this.LoadModel();
            }
        }

        /// <summary>
        /// Callback method called when a command to register a coupon is received.        
        /// </summary>
        /// <param name="sender">RegisterSerial GUI object from which the command originated.</param>
        private void OnRegisterCouponCommand(object sender)
        {
            // Registering a coupon just reloads the list with the current arguments, keeping the
            // page last selected.
            this.LoadModel();
        }

        /// <summary>
        /// Callback method called when a command to view eligible items is received.
        /// </summary>
        /// <param name="param">The parameter.</param>
        private void OnViewEligibleItems(object param)
        {
            // The parameter is turned into a string for the popup arguments, so a null parameter
            // throws here.
            ViewEligibleItemsArgs viewEligibleItemsArgs = new ViewEligibleItemsArgs(param.ToString());
            this.Popup(PopupName.EligibleItems, viewEligibleItemsArgs);
        }
    }
}
