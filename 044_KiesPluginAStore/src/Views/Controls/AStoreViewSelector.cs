/*
 * Picks the view for CurrentViewModel: a CoverFlowViewModel gets a new FoldableCoverFlow, a
 * SideMenuViewModel gets a new SideMenuView, and the chosen view receives the model as DataContext
 * before it becomes Content. Any other non-null model leaves Content unchanged, and null unbinds
 * and removes the current view.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Controls
{
    public sealed class AStoreViewSelector : ContentControl
    {
        /// <summary>
        /// Reading this property creates a new FoldableCoverFlow every time, so each change of
        /// CurrentViewModel to a cover-flow model builds a fresh view; GetSideMenuView works the
        /// same way.
        /// </summary>
        public FoldableCoverFlow GetCoverFlowView
        {
            get
            {
                return new FoldableCoverFlow();
            }
        }

        public SideMenuView GetSideMenuView
        {
            get
            {
                return new SideMenuView();   
            }
        }
        
        public AStoreViewSelector()
        {
        }

        /// <summary>
        /// DependencyProperty - CurrentViewModel
        /// </summary>
        public ManagedViewModelBase CurrentViewModel
        {
            get { return (ManagedViewModelBase)GetValue(CurrentViewModelProperty); }
            set { SetValue(CurrentViewModelProperty, value); }
        }
        public static readonly DependencyProperty CurrentViewModelProperty =
                                                    DependencyProperty.Register("CurrentViewModel", typeof(ManagedViewModelBase), typeof(AStoreViewSelector),
                                                    new PropertyMetadata(OnCurrentViewModelChanged));



        private static void OnCurrentViewModelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {            
            AStoreViewSelector viewSelector = obj as AStoreViewSelector;
            if (viewSelector != null)
            {                
                FrameworkElement view = null;
                if (args.NewValue != null)
                {
                    // The is checks also match subclasses of these view-model types, and the
                    // cover-flow check is tried first.
                    if (args.NewValue is CoverFlowViewModel)
                    {
                        view = viewSelector.GetCoverFlowView;
                    }
                    else if (args.NewValue is SideMenuViewModel)
                    {
                        view = viewSelector.GetSideMenuView;
                    }

                    // view stays null for unmatched types, so the previous Content and its
                    // DataContext are kept.
                    if (view != null)
                    {
                        view.DataContext = args.NewValue;
                        viewSelector.Content = view;
                    }
                }
                else
                {
                    // Clearing DataContext first releases the removed view's bindings to the old
                    // model.
                    var oldView = viewSelector.Content as FrameworkElement;
                    if (oldView != null)
                    {
                        oldView.DataContext = null;
                    }
                    viewSelector.Content = null;
                }
            }
        }
    }
}
