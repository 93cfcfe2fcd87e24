using System;
using Kies.Plugin.AStore.Controllers;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// 메뉴 자식 페이지 컨트롤 ViewModel
    /// </summary>
    public partial class MyPageMenuControlViewModel : PageItemViewModelBase
    {
        #region RelayCommand - don't modify
        private RelayCommand _moveViewProfileCommand; /* 기본 정보 */
        private RelayCommand _moveViewPurchaseHistoryListCommand; /* 최근 구매 내역 */
        private RelayCommand _moveViewWishListCommand; /* 구매 희망 목록 */
        private RelayCommand _moveViewMyCouponListCommand; /* 내 쿠폰 */
        private RelayCommand _moveViewQnaListCommand; /* My 1:1 문의 */

        #endregion

        #region ICommand - needs to modify
        /// <summary>
        /// 기본 정보 이동 Command (고객 아이디 표시)
        /// (_캡쳐 #681 정의됨)
        /// Maunual NULL
        /// </summary>
        public ICommand OpenProfileCommand
        {
            get
            {
                // Created on first read and reused, so every binding gets the same command
                // instance.
                if (this._moveViewProfileCommand == null)
                    this._moveViewProfileCommand = new RelayCommand(
                        (param) =>
                        {
                            // Does nothing while Manager is null or while the profile or
                            // profile-edit page is already showing, so clicking the current entry
                            // does not navigate again.
                            this.OnMovePersonalProfileView();
                        }
                    );
                return this._moveViewProfileCommand;
            }
        }

        /// <summary>
        /// 최근 구매 내역 페이지 이동 Command
        /// (_캡쳐 #685 정의됨)
        /// Maunual NULL
        /// </summary>
        public ICommand OpenPurchaseHistoryListCommand
        {
            get
            {
                if (this._moveViewPurchaseHistoryListCommand == null)
                    this._moveViewPurchaseHistoryListCommand = new RelayCommand(
                        (param) =>
                        {
                            this.OnMovePurchaseHistoryListView();
                        }
                    );
                return this._moveViewPurchaseHistoryListCommand;
            }
        }

        /// <summary>
        /// 구매 희망 목록 페이지 이동 Command
        /// (_캡쳐 #687 정의됨)
        /// Maunual NULL
        /// </summary>
        public ICommand OpenWishListCommand
        {
            get
            {
                if (this._moveViewWishListCommand == null)
                    this._moveViewWishListCommand = new RelayCommand(
                        (param) =>
                        {
                            // The wish list page gets a new request each time, built from
                            // Settings.Default.WishListCount and the fixed string "1", not from
                            // any earlier request.
                            this.OnMoveWishListView();
                        }
                    );
                return this._moveViewWishListCommand;
            }
        }

        /// <summary>
        /// 내 쿠폰 페이지 이동 Command
        /// (_캡쳐 #689 정의됨)
        /// Maunual NULL
        /// </summary>
        public ICommand OpenMyCouponListCommand
        {
            get
            {
                if (this._moveViewMyCouponListCommand == null)
                    this._moveViewMyCouponListCommand = new RelayCommand(
                        (param) =>
                        {
                            this.OnMoveMyCouponListView();
                        }
                    );
                return this._moveViewMyCouponListCommand;
            }
        }

        /// <summary>
        /// My 1:1 Q&amp;A 페이지 이동 Command
        /// (_캡쳐 #694 정의됨)
        /// Maunual NULL
        /// </summary>
        public ICommand OpenQnaListCommand
        {
            get
            {
                if (this._moveViewQnaListCommand == null)
                    this._moveViewQnaListCommand = new RelayCommand(
                        (param) =>
                        {
                            this.OnMoveQnaListView();
                        }
                    );
                return this._moveViewQnaListCommand;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// 기본 정보
        /// (_캡쳐 #680 정의됨)
        /// Manual NULL
        /// </summary>
        public bool IsCheckedPersonalProfile { get; set; }

        /// <summary>
        /// 최근 구매 내역
        /// (_캡쳐 #684 정의됨)
        /// Manual NULL
        /// </summary>
        public bool IsCheckedPurchaseHistoryList { get; set; }

        /// <summary>
        /// 구매 희망 목록
        /// (_캡쳐 #688 정의됨)
        /// Manual NULL
        /// </summary>
        public bool IsCheckedWishList { get; set; }

        /// <summary>
        /// 내 쿠폰
        /// (_캡쳐 #690 정의됨)
        /// Manual NULL
        /// </summary>
        public bool IsCheckedMyCouponList { get; set; }

        /// <summary>
        /// My 1:1 문의
        /// (_캡쳐 #692 정의됨)
        /// Manual NULL
        /// </summary>
        public bool IsCheckedQnAList { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="personalizeInfo"></param>
        public MyPageMenuControlViewModel(PersonalizeInfo personalizeInfo)
        {
            // The checked flags are plain auto-properties with no change notification, so they
            // describe the menu only as built here; assigning them later does not update a bound
            // view.
            this.InitPersonalizeInfoSetting(personalizeInfo);
        }
        #endregion

        #region Privates


        /// <summary>
        /// 인자 값으로 넘어온 PersonalizeInfo 에 따라 화면별 메뉴 체크 상태 설정
        /// </summary>
        /// <param name="personalizeInfo"></param>
        private void InitPersonalizeInfoSetting(PersonalizeInfo personalizeInfo)
        {
            // Exactly one menu flag is set per instance. PersonalizeInfo values not listed here
            // fall back to the profile entry being checked.
            switch (personalizeInfo)
            {
                case PersonalizeInfo.PersonalProfile:
                    this.IsCheckedPersonalProfile = true;
                    break;
                case PersonalizeInfo.PurchaseHistoryList:
                    this.IsCheckedPurchaseHistoryList = true;
                    break;
                case PersonalizeInfo.MyCouponList:
                    this.IsCheckedMyCouponList = true;
                    break;
                case PersonalizeInfo.WishList:
                    this.IsCheckedWishList = true;
                    break;
                case PersonalizeInfo.QnAList:
                    this.IsCheckedQnAList = true;
                    break;
                default:
                    this.IsCheckedPersonalProfile = true;
                    break;
            }
        }

        /// <summary>
        /// 기본 정보 ( 고객 ) 이동
        /// </summary>
        private void OnMovePersonalProfileView()
        {
            // If not already on the profile page then navigate to it
            if (Manager == null || Manager.CurrentPageName == PageName.MyProfile || Manager.CurrentPageName == PageName.ProfileModify)
                return;
            // ProfileModify counts as being on the profile page, so this menu entry cannot be used
            // to leave the edit page.
            Navigate(PageName.MyProfile);
        }

        /// <summary>
        /// 결재 내역 목록 이동
        /// </summary>
        private void OnMovePurchaseHistoryListView()
        {
            // If not already on the purchase history page then navigate to it
            if (Manager == null || Manager.CurrentPageName == PageName.PurchaseHistoryList)
                return;
            // Like the other menu entries, this is reached only when Manager is set and the target
            // page is not already current. Otherwise the click is ignored.
            Navigate(PageName.PurchaseHistoryList);
        }

        /// <summary>
        /// 구매 희망 목록 이동
        /// </summary>
        private void OnMoveWishListView()
        {
            // If not already on the wish list page then navigate to it
            if (Manager == null || Manager.CurrentPageName == PageName.WishListSeeAll)
                return;
            // Prepare Request Args
            AStoreWishListRequestArgs wishListRequestArgs = new AStoreWishListRequestArgs(Settings.Default.WishListCount, "1");
            // Set WishListPage ViewMode to See All Type
            Navigate(PageName.WishListSeeAll, wishListRequestArgs);
        }

        /// <summary>
        /// 내 쿠폰 목록 이동
        /// </summary>
        private void OnMoveMyCouponListView()
        {
            // If not already on the coupon list page then navigate to it
            if (Manager == null || Manager.CurrentPageName == PageName.MyVoucherList)
                return;
            Navigate(PageName.MyVoucherList);
        }

        /// <summary>
        /// 1:1 문의 목록 이동
        /// </summary>
        private void OnMoveQnaListView()
        {
            // If not already on the inquiry list page then navigate to it
            if (Manager == null || Manager.CurrentPageName == PageName.MyQnaList)
                return;
            Navigate(PageName.MyQnaList);
        }
        #endregion
    }
}
