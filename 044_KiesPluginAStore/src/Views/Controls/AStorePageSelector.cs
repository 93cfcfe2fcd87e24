/*
 * Shows the view that matches the page view model assigned to CurrentPageViewModel. The
 * constructor fills a dictionary that maps each page view-model type to a factory delegate. The
 * property-changed callback picks a factory by the new value's runtime type, creates a fresh view,
 * binds it through DataContext and puts it into Content. The outgoing view's DataContext is
 * cleared before it is replaced, so its bindings let go of the previous model. A model whose type
 * is not registered goes into Content as is, and a null value empties the control.
 */
using System;
using System.Collections.Generic;

//-Added for Elements
using System.Windows;
using System.Windows.Controls;

using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Controls
{
    public sealed class AStorePageSelector : ContentControl
    {             
        /// <summary>
        /// Each factory builds a new view instance on every call. Views are never cached, so
        /// switching back to an earlier page model produces a fresh view with no leftover visual
        /// state.
        /// </summary>
        private static readonly Func<FrameworkElement> GetMainView = () =>
            {
                return new StoreMainView();
            };

        private static readonly Func<FrameworkElement> GetProductListView = () =>
        {
            return new ProductListView();
        };

        private static readonly Func<FrameworkElement> GetSubProductListView = () =>
        {
            return new SubProductListView();
        };

        private static readonly Func<FrameworkElement> GetDetailInfoView = () =>
        {
            return new DetailInfoFrameView();
        };

        private static readonly Func<FrameworkElement> GetNormalListView = () =>
        {
            return new NormalListView();
        };

        private static readonly Func<FrameworkElement> GetSearchResultListView = () =>
        {
            return new SearchResultListView();
        };

        private static readonly Func<FrameworkElement> GetPersonalProfileView = () =>
        {
            return new PersonalProfileView();
        };

        private static readonly Func<FrameworkElement> GetProfileModifyView = () =>
        {
            return new ProfileModifyView();
        };

        private static readonly Func<FrameworkElement> GetPurchaseHistoryListView = () =>
        {
            return new PurchaseHistoryListView();
        };

        private static readonly Func<FrameworkElement> GetPurchaseHistoryView = () =>
        {
            return new PurchaseHistoryView();
        };

        private static readonly Func<FrameworkElement> GetReportAnIssueView = () =>
        {
            return new ReportAnIssueView();
        };

        private static readonly Func<FrameworkElement> GetWishListView = () =>
        {
            return new WishListView();
        };

        private static readonly Func<FrameworkElement> GetMyCouponListView = () =>
        {
            return new MyCouponListView();
        };

        private static readonly Func<FrameworkElement> GetQnaListView = () =>
        {
            return new QnaListView();
        };

        private static readonly Func<FrameworkElement> GetQnaDetailView = () =>
        {
            return new QnaDetailView();
        };

        private static readonly Func<FrameworkElement> GetSignUpPageView = () =>
        {
            return new SignUpPageView();
        };

        private static readonly Func<FrameworkElement> GetSignUpSuccessPageView = () =>
        {
            return new SignUpSuccessPageView();
        };

        private static readonly Func<FrameworkElement> GetChangeTemporaryPasswordPageView = () =>
        {
            return new ChangeTemporaryPasswordPageView();
        };

        private static readonly Func<FrameworkElement> GetFindAccountPageView = () =>
        {
            return new FindAccountPageView();
        };

        private static readonly Func<FrameworkElement> GetSignUpAdditionalPageView = () =>
        {
            return new SignUpAdditionalPageView();
        };

        //As Facelift
        private static readonly Func<FrameworkElement> GetTopNormalListView = () =>
        {
            return new Views.Item.List.TopNormalList();
        };

		private static readonly Func<FrameworkElement> GetSignUpSuccessPage = () =>
        {
            return new SignUpSuccessView();
        };

        private static readonly Func<FrameworkElement> GetAppsForMeListView = () =>
        {
            return new AppsForMeListView();
        };

        private static readonly Func<FrameworkElement> GetCoolZoneListView = () =>
        {
            return new CoolZoneListView();
        };

        private static readonly Func<FrameworkElement> GetEventListView = () =>
        {
            return new EventListView();
        };

        private static readonly Func<FrameworkElement> GetSellerMoreView = () =>
        {
            return new SellerMoreView();
        };
		
		/// <summary>
		/// Filled once per instance in the constructor and only read afterwards. Keys are exact
		/// runtime types, so a subclass of a registered view model does not find its base type's
		/// entry.
		/// </summary>
		Dictionary<Type, Func<FrameworkElement>> _pageViewDic = new Dictionary<Type, Func<FrameworkElement>>();

        /// <summary>
        /// DependencyProperty -CurrentPage
        /// </summary>
        public PageViewModelBase CurrentPageViewModel
        {
            get { return (PageViewModelBase)GetValue(CurrentPageViewModelProperty); }
            set { SetValue(CurrentPageViewModelProperty, value); }
        }
        /// <summary>
        /// The default value is null, so the callback runs only when a value is actually assigned,
        /// which happens after the constructor has filled the dictionary.
        /// </summary>
        public static readonly DependencyProperty CurrentPageViewModelProperty =
                                                    DependencyProperty.Register("CurrentPageViewModel", typeof(PageViewModelBase), typeof(AStorePageSelector),
                                                    new PropertyMetadata(OnCurrentPageViewModelChanged));

        /// <summary>
        /// Runs on every change of CurrentPageViewModel and swaps Content to match. The property is
        /// typed PageViewModelBase, so NewValue is either such a model or null, and the else branch
        /// handles the null case.
        /// </summary>
        private static void OnCurrentPageViewModelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {            
            AStorePageSelector pageSelector = obj as AStorePageSelector;
            if (pageSelector != null)
            {               
                var pageViewDic = pageSelector._pageViewDic;
                var pageViewModel = args.NewValue as PageViewModelBase;
                if(pageViewModel != null && pageViewDic != null)
                {          
                    // Looks up GetType rather than the declared type; for example, a
                    // SearchResultListViewModel maps to a new SearchResultListView even though the
                    // property is typed as PageViewModelBase.
                    var type = pageViewModel.GetType();                    
                    if(pageViewDic.ContainsKey(type))
                    {
                        var pageView = pageViewDic[type]();
                        if(pageView != null)
                        {
                            // DataContext is set before the view is placed into Content, so its
                            // bindings already point at the model when it first appears.
                            pageView.DataContext = pageViewModel;
                        }
                        // The previous view is detached from its model before being replaced, so
                        // bindings in the discarded view no longer read from or write to the old
                        // model.
                        var oldPageView = pageSelector.Content as FrameworkElement;
                        if(oldPageView != null)
                        {
                            oldPageView.DataContext = null;
                        }
                        pageSelector.Content = pageView;
                        // Returns here so that the fallback below, which puts the raw view model
                        // into Content, is not reached for registered types.
                        return;
                    }
                    // For an unregistered type the model itself becomes Content. WPF then renders
                    // it through a matching DataTemplate if one is in scope, or otherwise as its
                    // ToString text.
                    pageSelector.Content = pageViewModel;
                }
                else
                {
                    // Null case: the current view is unbound and removed, leaving the control
                    // empty.
                    var oldPageView = pageSelector.Content as FrameworkElement;
                    if (oldPageView != null)
                    {
                        oldPageView.DataContext = null;
                    }                    
                    pageSelector.Content = null;
                }
            }
        }

        /// <summary>
        /// Registers one factory per page view-model type. Dictionary.Add throws ArgumentException
        /// on a duplicate key, so each view-model type may appear only once; adding a new page
        /// needs a factory field and a line here.
        /// </summary>
        public AStorePageSelector()
        {              
            _pageViewDic.Add(typeof(StoreMainViewModel),  GetMainView);
            _pageViewDic.Add(typeof(ProductListViewModel), GetProductListView);
            _pageViewDic.Add(typeof(SubProductListViewModel), GetSubProductListView);
            _pageViewDic.Add(typeof(DetailInfoFrameViewModel), GetDetailInfoView);
            _pageViewDic.Add(typeof(NormalListViewModel), GetNormalListView);
            _pageViewDic.Add(typeof(SearchResultListViewModel), GetSearchResultListView);
            _pageViewDic.Add(typeof(PersonalProfileViewModel), GetPersonalProfileView);
            _pageViewDic.Add(typeof(ProfileModifyViewModel), GetProfileModifyView);
            _pageViewDic.Add(typeof(PurchaseHistoryListViewModel), GetPurchaseHistoryListView);
            _pageViewDic.Add(typeof(PurchaseHistoryViewModel), GetPurchaseHistoryView);
            _pageViewDic.Add(typeof(ReportAnIssueViewModel), GetReportAnIssueView);
            _pageViewDic.Add(typeof(WishListViewModel), GetWishListView);
            _pageViewDic.Add(typeof(MyCouponListViewModel), GetMyCouponListView);
            _pageViewDic.Add(typeof(QnaListViewModel), GetQnaListView);
            _pageViewDic.Add(typeof(QnaDetailViewModel), GetQnaDetailView);
            _pageViewDic.Add(typeof(SignUpPageViewModel), GetSignUpPageView);
            _pageViewDic.Add(typeof(SignUpSuccessPageViewModel), GetSignUpSuccessPageView);
            _pageViewDic.Add(typeof(ChangeTemporaryPasswordPageViewModel), GetChangeTemporaryPasswordPageView);
            _pageViewDic.Add(typeof(FindAccountPageViewModel), GetFindAccountPageView);
            _pageViewDic.Add(typeof(SignUpAdditionalPageViewModel), GetSignUpAdditionalPageView);
            _pageViewDic.Add(typeof(TopNormalListViewModel), GetTopNormalListView);
			_pageViewDic.Add(typeof(SignUpSuccessViewModel), GetSignUpSuccessPage);
            _pageViewDic.Add(typeof(AppsForMeListViewModel), GetAppsForMeListView);
            _pageViewDic.Add(typeof(CoolZoneListViewModel), GetCoolZoneListView);
            _pageViewDic.Add(typeof(EventListViewModel), GetEventListView);
            _pageViewDic.Add(typeof(SellerMoreViewModel), GetSellerMoreView);
        }
    }
}
