/*
 * Picks a view for the bound CurrentViewModel by its runtime type: a cover-flow control or a
 * side-menu view. The chosen view is created new, given the view model as its DataContext, and set
 * as Content. A null view model clears the shown view.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public sealed class AStoreViewSelector : ContentControl
    {
        /// <summary>
        /// Both getters construct a new control on every read, so each access returns a distinct
        /// instance.
        /// </summary>
        public CoverFlowControl GetCoverFlowView
        {
            get
            {
                return new CoverFlowControl();
                
            }
        }
        public SideMenuView GetSideMenuView
        {
            get
            {
                return new SideMenuView();
            }
        }
        
        public ManagedViewModelBase CurrentViewModel
        {
            get { return (ManagedViewModelBase)GetValue(CurrentViewModelProperty); }
            set { SetValue(CurrentViewModelProperty, value); }
        }

        public static readonly DependencyProperty CurrentViewModelProperty = DependencyProperty.Register("CurrentViewModel"
            , typeof(ManagedViewModelBase)
            , typeof(AStoreViewSelector)
            , new PropertyMetadata(OnCurrentViewModelChanged));

        private static void OnCurrentViewModelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var selector = obj as AStoreViewSelector;
            if (selector != null)
            {
                FrameworkElement View = null;

                if (args.NewValue != null)
                {
                    // The is-checks also accept subclasses, and CoverFlowViewModel is tested
                    // first.
                    if (args.NewValue is CoverFlowViewModel)
                    {
                        View = selector.GetCoverFlowView;
                    }
                    else if(args.NewValue is SideMenuViewModel)
                    {
                        View = selector.GetSideMenuView;
                    }

                    // Any other non-null view model leaves View null, so Content keeps whatever
                    // view was shown before.
                    if (View != null)
                    {
                        View.DataContext = args.NewValue;
                        selector.Content = View;
                    }
                }
                else
                {
                    // Clearing the old view's DataContext before removing it detaches its bindings
                    // from the previous view model.
                    FrameworkElement OldView = selector.Content as FrameworkElement;
                    if(OldView != null)
                        OldView.DataContext = null;

                    selector.Content = null;
                }
            }
        }



    }
}
