/*
 * Picks the page-sized view that matches the type of the view model placed in its DataContext, and
 * shows it through LayerControl.ShowView. On each DataContext change it reads one of the Get…View
 * properties, which builds a fresh view. It then hands that view and the view model to ShowView,
 * which detaches the previous view and installs the new one. A view model of an unlisted type
 * yields a null view, so the control is left empty.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Shows the frame whose view model is its DataContext.
    /// </summary>
    public class FrameControl : ContentControl
    {
        /// <summary>
        /// Each read builds a new view, so every frame gets a fresh instance.
        /// </summary>
        public AppsUpdateView GetAppsUpdateView
        {
            get { return new AppsUpdateView(); }
        }

        public PreparingForServiceView GetPreparingForServiceView
        {
            get { return new PreparingForServiceView(); }
        }

        public InitCurrentStoreView GetInitCurrentStoreView
        {
            get { return new InitCurrentStoreView(); }
        }

        public ErrorCaseView GetErrorCaseView
        {
            get { return new ErrorCaseView(); }
        }

        public ParkingView GetParkingView
        {
            get { return new ParkingView(); }
        }

        public CheckUpdateView GetCheckUpdateView
        {
            get { return new CheckUpdateView(); }
        }

        public FrameControl()
        {
            DataContextChanged += new DependencyPropertyChangedEventHandler(FrameControl_DataContextChanged);
        }

        /// <summary>
        /// The view models that AStoreManager.OpenFlashFrame builds; a cleared DataContext leaves
        /// the control empty.
        /// </summary>
        private void FrameControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            object viewModel = e.NewValue;
            FrameworkElement view = null;
            // The chain stops at its first match, so the order of the checks decides which view
            // wins if one listed type derives from another.
            if (viewModel is AppsUpdateViewModel)
                view = GetAppsUpdateView;
            else if (viewModel is PreparingForServiceViewModel)
                view = GetPreparingForServiceView;
            else if (viewModel is InitCurrentStoreViewModel)
                view = GetInitCurrentStoreView;
            else if (viewModel is ErrorCaseViewModel)
                view = GetErrorCaseView;
            else if (viewModel is ParkingViewModel)
                view = GetParkingView;
            else if (viewModel is CheckUpdateViewModel)
                view = GetCheckUpdateView;

            // Using LayerControl's helper means both hosts swap views in the same order: the
            // outgoing view loses its DataContext before the new view takes the host's Content.
            LayerControl.ShowView(this, view, viewModel);
        }
    }
}
