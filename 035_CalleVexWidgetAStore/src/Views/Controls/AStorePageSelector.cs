/*
 * Shows a page view for whatever page view model is bound to CurrentPageViewModel. On each change
 * it looks up the view model's runtime type in a type-to-factory table filled by the constructor.
 * It then builds a fresh view and makes the view model that view's DataContext. Unmapped view
 * models are placed in Content directly, and a null value empties the control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public sealed class AStorePageSelector : ContentControl
    {
        public PageViewModelBase CurrentPageViewModel
        {
            get { return (PageViewModelBase)GetValue(CurrentPageViewModelProperty); }
            set { SetValue(CurrentPageViewModelProperty, value); }
        }

        /// <summary>
        /// Registering the change callback here means each assignment of a different view model
        /// runs OnCurrentPageViewModelChanged, which swaps the displayed page.
        /// </summary>
        public static readonly DependencyProperty CurrentPageViewModelProperty = DependencyProperty.Register("CurrentPageViewModel"
            , typeof(PageViewModelBase)
            , typeof(AStorePageSelector)
            , new PropertyMetadata(OnCurrentPageViewModelChanged));

        private static void OnCurrentPageViewModelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var selector = obj as AStorePageSelector;
            if (selector != null)
            {
                var pageViewDic = selector._pageViewDic;
                var viewModel = args.NewValue as PageViewModelBase;
                // A null new value falls to the else branch, which clears Content.
                if (viewModel != null && pageViewDic != null)
                {
                    var viewModelType = viewModel.GetType();

                    // The lookup uses the exact runtime type, so a subclass of a mapped view model
                    // is not found and goes to the else branch.
                    if (pageViewDic.ContainsKey(viewModelType))
                    {
                        // The factory is called on every change, so switching back to a view model
                        // type already seen builds a new view instead of reusing the old one.
                        FrameworkElement page = pageViewDic[viewModelType]();

                        if (page != null)
                        {
                            page.DataContext = viewModel;
                        }

                        // Clearing the previous page's DataContext before replacing it detaches
                        // that page's bindings from the old view model.
                        var oldPage = selector.Content as FrameworkElement;
                        if (oldPage != null)
                            oldPage.DataContext = null;

                        selector.Content = page;
                    }
                    else
                    {
                        // With no mapped view, the view model itself becomes Content, so WPF
                        // renders it through an applicable DataTemplate or, failing that, as its
                        // ToString text.
                        selector.Content = viewModel;
                    }
                }
                else
                {
                    var oldPage = selector.Content as FrameworkElement;
                    if (oldPage != null)
                        oldPage.DataContext = null;

                    selector.Content = null;
                }
            }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the table exists when the
        /// constructor fills it.
        /// </summary>
        private Dictionary<Type, Func<FrameworkElement>> _pageViewDic = new Dictionary<Type, Func<FrameworkElement>>();
        public AStorePageSelector()
        {
            // Dictionary.Add throws on a duplicate key, so each view model type can be mapped to
            // only one view factory.
            _pageViewDic.Add(typeof(StoreMainViewModel), () => { return new StoreMainView(); });
            _pageViewDic.Add(typeof(ProductListViewModel), () => { return new ProductListView(); });
            _pageViewDic.Add(typeof(SubProductListViewModel), () => { return new SubProductListView(); });
            _pageViewDic.Add(typeof(DetailInfoFrameViewModel), () => { return new DetailInfoFrameView(); });
            _pageViewDic.Add(typeof(NormalListViewModel), () => { return new NormalListView(); });
            _pageViewDic.Add(typeof(SearchResultListViewModel), () => { return new SearchResultListView(); });
            _pageViewDic.Add(typeof(PersonalProfileViewModel), () => { return new PersonalProfileView(); });
            _pageViewDic.Add(typeof(ProfileModifyViewModel), () => { return new ProfileModifyView(); });
            _pageViewDic.Add(typeof(PurchaseHistoryListViewModel), () => { return new PurchaseHistoryListView(); });
            _pageViewDic.Add(typeof(PurchaseHistoryViewModel), () => { return new PurchaseHistoryView(); });
            _pageViewDic.Add(typeof(ReportAnIssueViewModel), () => { return new ReportAnIssueView(); });
            _pageViewDic.Add(typeof(WishListViewModel), () => { return new WishListView(); });
            _pageViewDic.Add(typeof(MyCouponListViewModel), () => { return new MyCouponListView(); });
            _pageViewDic.Add(typeof(QnaListViewModel), () => { return new QnaListView(); });
            _pageViewDic.Add(typeof(QnaDetailViewModel), () => { return new QnaDetailView(); });
        }
    }
}
