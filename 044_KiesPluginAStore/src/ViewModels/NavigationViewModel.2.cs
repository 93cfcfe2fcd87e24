/*
 * Backs the store's navigation bar: the Home button, the Prev and Next buttons and a line-map
 * combo box of recent pages. Each command is created on first access and runs only while
 * interaction is allowed and the store state is StoreInitialized. While active, the view model
 * listens to the manager's PageNavigated event and copies the new page's line map and arrow states
 * into its own bindable properties. Combo selections are sent to a navigation target by item type,
 * and other input goes home.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    /*
        StoreMain Layout Page (AStoreStoreMainView)
        Navigation Button 관련 ViewModel (AStoreMainNavigationControl)
     */
    public sealed class NavigationViewModel : ManagedViewModelBase
    {
        /// <summary>
        /// Command fields start as null and are filled once by their getters, so every binding gets
        /// the same RelayCommand instance.
        /// </summary>
        private ICommand _gotoHomeCommand;
        private ICommand _gotoLineMapHistoryCommand;
        private ICommand _gotoLineMapPrevCommand;
        private ICommand _gotoLineMapNextCommand;

        #region # Event Callbacks #

        /// <summary>
        /// Home 버튼 클릭 - Main Page로 이동
        /// </summary>
        public ICommand GotoHomeCommand
        {
            get
            {
                if (_gotoHomeCommand == null)
                {
                    // The CanExecute check reads the manager's state each time it is queried. If
                    // the store has not reached StoreInitialized, the button stays disabled even
                    // when CanInteraction() returns true.
                    _gotoHomeCommand = new RelayCommand(param => GotoHome(param),
                                                            param => CanInteraction()
                                                                     && AStoreStoreMainViewModel.Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return _gotoHomeCommand;
            }
        }

        /// <summary>
        /// LineMap 콤보 박스 선택 클릭
        /// (/ Main Page) / (목록 or 상세 페이지) 일부 이력만 콤보박스로 구현
        /// </summary>
        public ICommand GotoLineMapHistoryCommand
        {
            get
            {
                if (_gotoLineMapHistoryCommand == null)
                {
                    // The selected combo item arrives as the parameter. GotoLineMapHistory then
                    // chooses the navigation target from the item's runtime type.
                    _gotoLineMapHistoryCommand = new RelayCommand(param => GotoLineMapHistory(param),
                                                            param => CanInteraction()
                                                                     && AStoreStoreMainViewModel.Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return _gotoLineMapHistoryCommand;
            }
        }

        /// <summary>
        /// Prev 버튼 클릭 - 이전 페이지로 이동
        /// </summary>
        public ICommand GotoLineMapPrevCommand
        {
            get
            {
                if (_gotoLineMapPrevCommand == null)
                {
                    // The parameter is ignored here because going back relies only on the
                    // manager's own history.
                    _gotoLineMapPrevCommand = new RelayCommand(param => GotoLineMapPrev(),
                                                            param => CanInteraction()
                                                                     && AStoreStoreMainViewModel.Manager.CurrentStoreState == StoreState.StoreInitialized);

                }
                return _gotoLineMapPrevCommand;
            }
        }

        /// <summary>
        /// Next 버튼 클릭 - 다음 페이지로 이동
        /// </summary>
        public ICommand GotoLineMapNextCommand
        {
            get
            {
                if (_gotoLineMapNextCommand == null)
                {
                    _gotoLineMapNextCommand = new RelayCommand(param => GotoLineMapNext(),
                                                            param => CanInteraction()
                                                                     && AStoreStoreMainViewModel.Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return _gotoLineMapNextCommand;
            }
        }

        #endregion # Event Callbacks #

        #region # Properties #
        /// <summary>
        /// This holds the same list reference the current page exposes. It is replaced on each page
        /// navigation rather than edited in place.
        /// </summary>
        private List<AStoreLineMapItem> _lineMapNavation;
        private bool _isEnableLineMapPrev;
        private bool _isEnableLineMapNext;

        /// <summary>
        /// LineMapNavigation 바인딩 리스트
        /// </summary>
        public List<AStoreLineMapItem> LineMapNavigation
        {
            get
            {
                return this._lineMapNavation;
            }
            set
            {
                _lineMapNavation = value;
                OnPropertyChanged("LineMapNavigation");
            }
        }
        /// <summary>
        /// Left maps to the Prev state and Right to the Next state. The backing field names follow
        /// the Prev/Next wording, not Left/Right.
        /// </summary>
        public bool IsEnableLineMapLeft
        {
            get
            {
                return _isEnableLineMapPrev;
            }
            set
            {
                _isEnableLineMapPrev = value;
                OnPropertyChanged("IsEnableLineMapLeft");
            }
        }
        public bool IsEnableLineMapRight
        {
            get
            {
                return _isEnableLineMapNext;
            }
            set
            {
                _isEnableLineMapNext = value;
                OnPropertyChanged("IsEnableLineMapRight");
            }
        }

        #endregion # Properties #

        #region # Overrides #

        /// <summary>
        /// Subscribes before base activation so that page changes are tracked while active. When
        /// Manager is null, nothing is subscribed and the bar keeps its last values.
        /// </summary>
        public override void Activate()
        {
            if (AStoreStoreMainViewModel.Manager != null)
            {
                AStoreStoreMainViewModel.Manager.PageNavigated += Manager_PageNavigated;
            }

            base.Activate();
        }
        /// <summary>
        /// Unsubscribes with the same handler so that an inactive bar stops reacting to navigation.
        /// </summary>
        public override void DeActivate()
        {
            if (AStoreStoreMainViewModel.Manager != null)
            {
                AStoreStoreMainViewModel.Manager.PageNavigated -= Manager_PageNavigated;
            }

            base.DeActivate();
        }

        /// <summary>
        /// Drops the reference to the page's line-map list once base disposal is done.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (_lineMapNavation != null)
                _lineMapNavation = null;
        }

        #endregion # Overrides #

        #region # Event Handlers #
        /// <summary>
        /// Mirrors the new page's state in this order: left arrow, right arrow, then the line-map
        /// list. The bar therefore always shows whatever the page exposed at the moment of
        /// navigation.
        /// </summary>
        private void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            IsEnableLineMapLeft = e.PageViewModel.IsEnableLineMapLeft;
            IsEnableLineMapRight = e.PageViewModel.IsEnableLineMapRight;
            LineMapNavigation = e.PageViewModel.LineMapNavigation;
        }

        #endregion # Event Handlers #

        private void GotoHome(object param)
        {
            AStoreStoreMainViewModel.Manager.NavigateHome();
        }
        private void GotoLineMapHistory(object param)
        {
            // Types are tested in order and the first match wins. Sub-category, category and
            // search items navigate together with their stored arguments. A plain line-map item
            // navigates by page name only. A null parameter fails every is check and ends in
            // NavigateHome.
            if (param is AStoreSubCategoryListLineMapItem)
            {
                AStoreSubCategoryListLineMapItem subCategoryHistoryItem = param as AStoreSubCategoryListLineMapItem;
                Navigate(subCategoryHistoryItem.PageViewName, subCategoryHistoryItem.SubCategoryArgs);
            }
            else if (param is AStoreCategoryListLineMapItem)
            {
                AStoreCategoryListLineMapItem categoryHistoryItem = param as AStoreCategoryListLineMapItem;
                Navigate(categoryHistoryItem.PageViewName, categoryHistoryItem.CategoryArgs);
            }
            else if (param is AStoreSearchResultListLineMapItem)
            {
                AStoreSearchResultListLineMapItem serachHistoryItem = param as AStoreSearchResultListLineMapItem;
                Navigate(serachHistoryItem.PageViewName, serachHistoryItem.SearchResultArgs);
            }
            else if (param is AStoreLineMapItem)
            {
                //페이지 closeButton 처럼 리니어 네비게이션 한 페이지 앞으로 가기.
                AStoreLineMapItem nextHistoryItem = param as AStoreLineMapItem;

                if (nextHistoryItem != null)
                {
                    // The PurchaseHistoryDetail and BannerProductList targets are not navigated to
                    // by name. They go back one step instead, like a page close button.
                    if (this.GetType().Equals(typeof(ReportAnIssueViewModel)) && nextHistoryItem.PageViewName.Equals(PageName.PurchaseHistoryDetail))
                    {
                        GotoLineMapPrev();
                    }                    
                    else if(nextHistoryItem.PageViewName.Equals(PageName.BannerProductList))
                    {
                        GotoLineMapPrev();
                    }
                    else
                    {
                        Navigate(nextHistoryItem.PageViewName);
                    }
                }
            }
            else
            {
                // This is the fallback for null or unrecognised parameters, so a bad selection
                // always ends on the main page.
                AStoreStoreMainViewModel.Manager.NavigateHome();
            }
        }
        /// <summary>
        /// Both the back and forward steps are left entirely to the manager's history stack.
        /// </summary>
        private void GotoLineMapPrev()
        {
            AStoreStoreMainViewModel.Manager.NavigateBack();
        }
        private void GotoLineMapNext()
        {
            AStoreStoreMainViewModel.Manager.NavigateForward();
        }
    }
}
