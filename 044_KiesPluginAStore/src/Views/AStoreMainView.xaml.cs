/*
 * Hosts the store's main content area beneath a stack of popup layers and keeps that content
 * scrolled and enabled to match. While loaded, the view listens to the shared manager's
 * PageNavigated event and scrolls ui_scvMain back to the top on each navigation. A popup layer
 * counts as open when its DataContext is non-null: opening it disables the content root, and
 * clearing it enables the root again. The layer and frame popups switch only the content root,
 * while mid, top and cover also switch each popup layer below them.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// AStoreMainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AStoreMainView : UserControl
    {
        public AStoreMainView()
        {
            this.InitializeComponent();

            // Subscribing on Loaded and removing on Unloaded limits the manager event to the time
            // the view is in the visual tree, so navigation does not keep reaching an unloaded
            // view.
            Loaded += new RoutedEventHandler(AStoreMainView_Loaded);
            Unloaded += new RoutedEventHandler(AStoreMainView_Unloaded);
        }
        void AStoreMainView_Unloaded(object sender, RoutedEventArgs e)
        {
            if(AStoreStatic.AStoreManagerRef != null)
            {
                // A fresh delegate still removes the one added in Loaded, because delegate
                // equality compares target and method.
                AStoreStatic.AStoreManagerRef.PageNavigated -= new System.EventHandler<NavigatingPageArgs>(AStoreManagerRef_PageNavigated);
            }
        }
        void AStoreManagerRef_PageNavigated(object sender, NavigatingPageArgs e)
        {
            // The scroll is queued on the application dispatcher and runs after this handler
            // returns, on that dispatcher's thread.
            Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                ui_scvMain.ScrollToHome();
            }
            ));
        }
        void AStoreMainView_Loaded(object sender, RoutedEventArgs e)
        {
            // If the manager reference is still null when the view loads, no subscription is made
            // and navigation will not scroll this view.
            if (AStoreStatic.AStoreManagerRef != null)
            {
                AStoreStatic.AStoreManagerRef.PageNavigated += new System.EventHandler<NavigatingPageArgs>(AStoreManagerRef_PageNavigated);
            }
        }

        private void LayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ui_ctlLayerPopup != null)
            {
                if (ui_ctlLayerPopup.DataContext == null)
                    ui_grdAStoreContentsRoot.IsEnabled = true;
                else
                    ui_grdAStoreContentsRoot.IsEnabled = false;
            }
        }

        /// <summary>
        /// Mid-layer popups sit above the first layer, so they switch ui_ctlLayerPopup together
        /// with the content root.
        /// </summary>
        private void MidLayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ui_ctlMidLayerPopup != null)
            {
                if (ui_ctlMidLayerPopup.DataContext == null)
                {
                    ui_grdAStoreContentsRoot.IsEnabled = true;
                    ui_ctlLayerPopup.IsEnabled = true;
                }
                else
                {
                    ui_grdAStoreContentsRoot.IsEnabled = false;
                    ui_ctlLayerPopup.IsEnabled = false;
                }
            }
        }

        private void TopLayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ui_ctlTopLayerPopup != null)
            {
                if (ui_ctlTopLayerPopup.DataContext == null)
                {
                    ui_grdAStoreContentsRoot.IsEnabled = true;
                    ui_ctlLayerPopup.IsEnabled = true;
                    ui_ctlMidLayerPopup.IsEnabled = true;
                }
                else
                {
                    ui_grdAStoreContentsRoot.IsEnabled = false;
                    ui_ctlLayerPopup.IsEnabled = false;
                    ui_ctlMidLayerPopup.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The cover layer is the highest, so it switches the content root and all three popup
        /// layers below it.
        /// </summary>
        private void CoverLayerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ui_ctlCoverLayerPopup != null)
            {
                if (ui_ctlCoverLayerPopup.DataContext == null)
                {
                    ui_grdAStoreContentsRoot.IsEnabled = true;
                    ui_ctlLayerPopup.IsEnabled = true;
                    ui_ctlMidLayerPopup.IsEnabled = true;
                    ui_ctlTopLayerPopup.IsEnabled = true;
                }
                else
                {
                    ui_grdAStoreContentsRoot.IsEnabled = false;
                    ui_ctlLayerPopup.IsEnabled = false;
                    ui_ctlMidLayerPopup.IsEnabled = false;
                    ui_ctlTopLayerPopup.IsEnabled = false;
                }
            }
        }

        private void FrameControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ui_ctlFrameControl != null)
            {
                if (ui_ctlFrameControl.DataContext == null)
                    ui_grdAStoreContentsRoot.IsEnabled = true;
                else
                    ui_grdAStoreContentsRoot.IsEnabled = false;
            }
        }
    }
}
