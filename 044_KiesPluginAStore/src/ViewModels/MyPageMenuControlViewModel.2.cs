using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Views;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Menu for the personal pages; exactly one IsChecked flag is set at construction to mark which
    /// entry starts selected.
    /// </summary>
    public class MyPageMenuControlViewModel : PageItemViewModelBase
    {
        private RelayCommand _moveViewProfileCommand;
        private RelayCommand _moveViewPurchaseHistoryListCommand;
        private RelayCommand _moveViewWishListCommand;
        private RelayCommand _moveViewMyCouponListCommand;
        private RelayCommand _moveViewQnaListCommand;

        /// <summary>
        /// These flags raise no change notification, so they only reflect the value set in the
        /// constructor; setting them later does not update the view.
        /// </summary>
        public bool IsCheckedPersonalProfile { get; set; }
        public bool IsCheckedPurchaseHistoryList { get; set; }
        public bool IsCheckedWishList { get; set; }
        public bool IsCheckedMyCouponList { get; set; }
        public bool IsCheckedQnAList { get; set; }

        /// <summary>
        /// Commands are created on first access and then reused, so every binding gets the same
        /// instance; the parameter is ignored.
        /// </summary>
        public ICommand OpenProfileCommand
        {
            get
            {
                if (_moveViewProfileCommand == null)
                {
                    _moveViewProfileCommand = new RelayCommand((param) => this.OnMovePersonalProfileView());
                }

                return _moveViewProfileCommand;
            }
        }
        public ICommand OpenPurchaseHistoryListCommand
        {
            get
            {
                if (_moveViewPurchaseHistoryListCommand == null)
                {
                    _moveViewPurchaseHistoryListCommand = new RelayCommand((param) => this.OnMovePurchaseHistoryListView());
                }

                return _moveViewPurchaseHistoryListCommand;
            }
        }
        public ICommand OpenWishListCommand
        {
            get
            {
                if (_moveViewWishListCommand == null)
                {
                    _moveViewWishListCommand = new RelayCommand((param) => this.OnMoveWishListView());
                }

                return _moveViewWishListCommand;
            }
        }
        public ICommand OpenMyCouponListCommand
        {
            get
            {
                if (_moveViewMyCouponListCommand == null)
                {
                    _moveViewMyCouponListCommand = new RelayCommand((param) => this.OnMoveMyCouponListView());
                }

                return _moveViewMyCouponListCommand;
            }
        }
        public ICommand OpenQnaListCommand
        {
            get
            {
                if (_moveViewQnaListCommand == null)
                {
                    _moveViewQnaListCommand = new RelayCommand((param) => this.OnMoveQnaListView());
                }

                return _moveViewQnaListCommand;
            }
        }
        #region # Binding Command Handlers #

        private void OnMovePersonalProfileView()
        {
            this.Navigate(PageName.MyProfile);
        }
        private void OnMovePurchaseHistoryListView()
        {
            this.Navigate(PageName.PurchaseHistoryList);
        }
        private void OnMoveWishListView()
        {
            // The wish list is the only entry that needs request arguments: the page size comes
            // from settings and the page number starts at "1".
            this.Navigate(PageName.WishListSeeAll, new AStoreWishListRequestArgs(Settings.Default.WishListCount, "1"));
        }
        private void OnMoveMyCouponListView()
        {
            this.Navigate(PageName.MyVoucherList);
        }
        private void OnMoveQnaListView()
        {
            this.Navigate(PageName.MyQnaList);
        }

        #endregion # Binding Command Handlers #
        public MyPageMenuControlViewModel(PersonalizeInfo personalizeInfo)
        {
            PersonalizeInfoSetting(personalizeInfo);
        }
        /// <summary>
        /// Any value without its own case, including one added to the enum later, falls back to
        /// selecting the profile entry.
        /// </summary>
        private void PersonalizeInfoSetting(PersonalizeInfo personalizeInfo)
        {
            switch (personalizeInfo)
            {
                case PersonalizeInfo.PersonalProfile:
                    IsCheckedPersonalProfile = true;
                    break;
                case PersonalizeInfo.PurchaseHistoryList:
                    IsCheckedPurchaseHistoryList = true;
                    break;
                case PersonalizeInfo.MyCouponList:
                    IsCheckedMyCouponList = true;
                    break;
                case PersonalizeInfo.WishList:
                    IsCheckedWishList = true;
                    break;
                case PersonalizeInfo.QnAList:
                    IsCheckedQnAList = true;
                    break;
                default:
                    IsCheckedPersonalProfile = true;
                    break;
            }
        }
    }
}
