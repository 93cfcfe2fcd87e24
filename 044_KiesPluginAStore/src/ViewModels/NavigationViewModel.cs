/*
 * Drives the store's navigation bar. It offers home, line-map history, back and forward commands
 * that hand off to the store Manager, and it mirrors the current page's line-map state into
 * bindable properties. Activate subscribes to Manager.PageNavigated, and each navigation event
 * copies the new page view model's prev/next flags and LineMapNavigation list here. DeActivate
 * unsubscribes, and OnDispose drops the list. Each command is built lazily on first read once a
 * Manager exists, and can execute only while interaction is allowed and the store is in
 * StoreInitialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Properties;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// 내비게이션 ViewModel
    /// </summary>
    public sealed class NavigationViewModel : ManagedViewModelBase
    {

        #region RelayCommand

        /// <summary>
        /// Each command field stays null until its getter runs with a non-null Manager, then is
        /// reused for the view model's lifetime.
        /// </summary>
        private RelayCommand _gotoHomeCommand;
        private RelayCommand _gotoLineMapHistoryCommand;
        private RelayCommand _gotoLineMapPrevCommand;
        private RelayCommand _gotoLineMapNextCommand;
        #endregion
        #region ICommand

        /// <summary>
        /// 홈 페이지로 이동하는 커맨드
        /// </summary>
        public ICommand GotoHomeCommand
        {
            get
            {
                // If Manager is still null, this getter returns null and creates nothing, so a
                // binding that reads it too early gets no command; a later read after Manager is
                // set builds it.
                if (_gotoHomeCommand == null && Manager != null)
                    _gotoHomeCommand = new RelayCommand(
                        (param) =>
                        {
                            // The command parameter is ignored by GotoHome; the home request goes
                            // straight to the Manager.
                            this.GotoHome(param);
                        }
                        , (param) =>
                        {
                            // All four commands share this same gate, so none of them can run
                            // before the store reports StoreInitialized.
                            return this.CanInteraction() && Manager.CurrentStoreState == StoreState.StoreInitialized;
                        });
                return _gotoHomeCommand;
            }
        }

        /// <summary>
        /// 선택과 함께 라인 맵 히스토리로 이동하는 커맨드
        /// </summary>
        public ICommand GotoLineMapHistoryCommand
        {
            get
            {
                if (_gotoLineMapHistoryCommand == null && Manager != null)
                    _gotoLineMapHistoryCommand = new RelayCommand(
                        (param) =>
                        {
                            // The parameter is passed through untouched; GotoLineMapHistory
                            // chooses the target page and request arguments from its runtime type.
                            this.GotoLineMapHistory(param);
                        }
                        , (param) =>
                        {
                            return this.CanInteraction() && Manager.CurrentStoreState == StoreState.StoreInitialized;
                        });
                return _gotoLineMapHistoryCommand;
            }
        }

        /// <summary>
        /// 이전 라인 맵으로 이동하는 커맨드
        /// </summary>
        public ICommand GotoLineMapPrevCommand
        {
            get
            {
                if (_gotoLineMapPrevCommand == null && Manager != null)
                    _gotoLineMapPrevCommand = new RelayCommand(
                        (param) =>
                        {
                            // Previous and next take no parameter, because the Manager's own
                            // back/forward history decides the destination.
                            this.GotoLineMapPrev();
                        }
                        , (param) =>
                        {
                            return this.CanInteraction() && Manager.CurrentStoreState == StoreState.StoreInitialized;
                        });
                return _gotoLineMapPrevCommand;
            }
        }

        /// <summary>
        /// 다음 라인 맵으로 이동하는 커맨드
        /// </summary>
        public ICommand GotoLineMapNextCommand
        {
            get
            {
                if (_gotoLineMapNextCommand == null && Manager != null)
                    _gotoLineMapNextCommand = new RelayCommand(
                        (param) =>
                        {
                            this.GotoLineMapNext();
                        }
                        , (param) =>
                        {
                            return this.CanInteraction() && Manager.CurrentStoreState == StoreState.StoreInitialized;
                        });
                return _gotoLineMapNextCommand;
            }
        }
        #endregion
        #region Properties

        /// <summary>
        /// 이전 버튼             첫번째 화면 : 비활성화 
        /// </summary>
        private bool _isEnableLineMapPrev;

        /// <summary>
        /// 다음 버튼            마지막 화면 : 비활성화 
        /// </summary>
        private bool _isEnableLineMapNext;

        /// <summary>
        /// 라인맵을 위한 전체 네비게이션 정보
        /// </summary>
        /// <remarks>
        /// 스토어 Manager 클래스에서 Binding합니다.
        /// </remarks>
        private List<AStoreLineMapItem> _lineMapNavation;

        #region INotifyPropertyChanged Changes

        /// <summary>
        /// 현재 라인맵의 전체 네비게이션 정보
        /// </summary>
        /// <remarks>
        /// 현재 페이지의 네이게이션 객체를 이전, 다음페이지 네비게이션 객체로 Binding 합니다.
        /// </remarks>
        public List<AStoreLineMapItem> LineMapNavigation
        {
            // This is the same list object the current page view model exposes, not a copy,
            // because Manager_PageNavigated assigns the reference directly.
            get { return this._lineMapNavation; }
            set
            {
                this._lineMapNavation = value;
                OnPropertyChanged("LineMapNavigation");
            }
        }

        /// <summary>
        /// 뒤로가기 라인맵 가능 유무
        /// </summary>
        public bool IsEnableLineMapLeft
        {
            // Left and Right are the bound names for the private prev/next flags, so
            // IsEnableLineMapLeft reads _isEnableLineMapPrev.
            get { return _isEnableLineMapPrev; }
            set
            {
                _isEnableLineMapPrev = value;
                OnPropertyChanged("IsEnableLineMapLeft");
            }
        }

        /// <summary>
        /// 앞으로가기 라인맵 가능 유무
        /// </summary>
        public bool IsEnableLineMapRight
        {
            get { return this._isEnableLineMapNext; }
            set
            {
                this._isEnableLineMapNext = value;
                OnPropertyChanged("IsEnableLineMapRight");
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// 생성자.
        /// </summary>
        public NavigationViewModel()
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// ViewModel의 Activate 시 불리는 메서드입니다.
        /// </summary>
        /// <remarks>
        /// 라인맵 이벤트에 대한 감시를 시작합니다.
        /// </remarks>
        public override void Activate()
        {
            // Refresh the line map when the pages change
            if (Manager != null && this._canActivate)
            {
                // Subscription happens only when a Manager exists and the base class's
                // _canActivate flag is set. Every such call adds another handler, so Activate must
                // be paired with DeActivate to avoid duplicate updates.
                Manager.PageNavigated += new EventHandler<NavigatingPageArgs>(this.Manager_PageNavigated);
            }
            base.Activate();
        }

        /// <summary>
        /// ViewModel의 Activate 해제 시 불리는 메서드입니다.
        /// </summary>
        /// <remarks>
        /// 라인맵 이벤트에 대한 감시를 해제합니다.
        /// </remarks>
        public override void DeActivate()
        {
            if (Manager != null)
            {
                // Removing with a freshly created delegate works because delegate equality
                // compares target and method, so this detaches the handler added in Activate.
                Manager.PageNavigated -= new EventHandler<NavigatingPageArgs>(this.Manager_PageNavigated);
            }
            base.DeActivate();
        }

        /// <summary>
        /// ViewModel Dispose
        /// </summary>
        protected override void OnDispose()
        {
            // Because the list reference was taken from the page view model, Clear empties that
            // page's list too, not only this view model's copy of the reference.
            if (_lineMapNavation != null)
            {
                _lineMapNavation.Clear();
                _lineMapNavation = null;
            }
        }

        #endregion
        #region Privates

        /// <summary>
        /// 라인맵의 경로 정보
        /// </summary>
        private void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            // A null event argument or page view model leaves the previous enable flags and path
            // in place rather than clearing them.
            if (e != null && e.PageViewModel != null)
            {
                // Set the variable for comparing Back button
                this.IsEnableLineMapLeft = e.PageViewModel.IsEnableLineMapLeft;
                // The page view model computes whether forward navigation is possible; this view
                // model only republishes it for binding.
                this.IsEnableLineMapRight = e.PageViewModel.IsEnableLineMapRight;
                this.LineMapNavigation = e.PageViewModel.LineMapNavigation;
            }
        }

        /// <summary>
        /// 홈으로 이동합니다.
        /// </summary>
        /// <param name="param"></param>
        private void GotoHome(object param)
        {
            if (Manager != null)
                Manager.NavigateHome();
        }

        /// <summary>
        /// 라인맵 히스토리로 이동합니다.
        /// </summary>
        /// <param name="param"></param>
        private void GotoLineMapHistory(object param)
        {
            // The specific line-map item types are tested before the generic AStoreLineMapItem
            // branch. Any of them that is also an AStoreLineMapItem therefore navigates with its
            // own request arguments rather than by page name alone.
            if (param is AStoreSubCategoryListLineMapItem)
            {
                AStoreSubCategoryListLineMapItem subCategoryLineMapItem = param as AStoreSubCategoryListLineMapItem;
                // A sub-category item reopens its page with the stored SubCategoryArgs, so the
                // list is requested again with the same arguments.
                this.Navigate(subCategoryLineMapItem.PageViewName, subCategoryLineMapItem.SubCategoryArgs);
            }
            else if (param is AStoreCategoryListLineMapItem)
            {
                AStoreCategoryListLineMapItem categoryLineMapItem = param as AStoreCategoryListLineMapItem;
                this.Navigate(categoryLineMapItem.PageViewName, categoryLineMapItem.CategoryArgs);
            }
            else if (param is AStoreSearchResultListLineMapItem)
            {
                AStoreSearchResultListLineMapItem searchLineMapItem = param as AStoreSearchResultListLineMapItem;
                this.Navigate(searchLineMapItem.PageViewName, searchLineMapItem.SearchResultArgs);
            }
            else if (param is AStoreBannerListLineMapItem)
            {
                AStoreBannerListLineMapItem bannerLineMapItem = param as AStoreBannerListLineMapItem;
                this.Navigate(bannerLineMapItem.PageViewName, bannerLineMapItem.BannerListArgs);
            }
            else if (param is AStoreSellerPageLineMapItem)
            {
                AStoreSellerPageLineMapItem sellerPageLineMapItem = param as AStoreSellerPageLineMapItem;
                this.Navigate(sellerPageLineMapItem.PageViewName, sellerPageLineMapItem.SellerProductListArgs);
            }
            else if (param is AStoreProductDetailLineMapItem)
            {
                AStoreProductDetailLineMapItem productDetailLineMapItem = param as AStoreProductDetailLineMapItem;
                // A product-detail item reopens its page with its ProductDetailArgs.
                this.Navigate(productDetailLineMapItem.PageViewName, productDetailLineMapItem.ProductDetailArgs);
            }
            else if (param is AStoreLineMapItem)
            {
                // A generic item has no request arguments, so only its page name is used for
                // navigation.
                AStoreLineMapItem lineMapItem = param as AStoreLineMapItem;

                if (lineMapItem != null)
                    this.Navigate(lineMapItem.PageViewName);
            }
            else
            {
                // Any other parameter, including null, falls through to here and sends the user to
                // the home page instead of doing nothing.
                if (Manager != null)
                    Manager.NavigateHome();
            }
        }

        /// <summary>
        /// 라인맵 뒤로가기
        /// </summary>
        private void GotoLineMapPrev()
        {
            // Back navigation is delegated entirely to the Manager's history; with no Manager this
            // is a no-op.
            if (Manager != null)
                Manager.NavigateBack();
        }

        /// <summary>
        /// 라인맵 앞으로 가기
        /// </summary>
        private void GotoLineMapNext()
        {
            // Forward navigation likewise relies on the Manager's history and does nothing when
            // the Manager is null.
            if (Manager != null)
                Manager.NavigateForward();
        }
        #endregion
    }
}
