/*
 * Shows a product preview inside the search box popup. Its Datauri, set by SearchBox when a
 * suggestion is chosen, becomes the Source of the ui_pvdSearchSample XmlDataProvider. Both click
 * handlers uncheck the ui_btnClose check box found under the enclosing DockPanel. Clicking the
 * image also selects the first tab of the TabControl that holds a ui_grdMyDownloads grid, when the
 * preview sits inside one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Interaction logic for SearchQueryView.xaml
    /// </summary>
    public partial class SearchQueryView
    {
        public static readonly DependencyProperty DatauriProperty =
            DependencyProperty.Register("DataUri", typeof (Uri), typeof (SearchQueryView),
                                        new PropertyMetadata(new PropertyChangedCallback(DatauriPropertyChanged)));

        /// <summary>
        /// Gets or sets the Uri to be passed to the XmlDataProvider.
        /// </summary>
        public Uri Datauri
        {
            get => (Uri) GetValue(DatauriProperty);
            set => SetValue(DatauriProperty, value);
        }

        /// <summary>
        /// Changes the XmlDataProvider's Source.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The eventargs</param>
        private static void DatauriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            // FindResource searches this control's resources and then its ancestors' resources.
            // When the resource is missing or is not an XmlDataProvider, the provider is left
            // alone.
            var provider = (d as SearchQueryView).FindResource("ui_pvdSearchSample") as XmlDataProvider;

            if (provider != null)
                provider.Source = e.NewValue as Uri;
        }
		
        public SearchQueryView()
        {
            InitializeComponent();
        }

        private void ViewDetail_Click(object sender, RoutedEventArgs e)
        {
            // The search starts at TemplatedParent, the SearchBox whose template hosts this view,
            // and walks up. This handler does not use the result.
            Grid ui_grdMyDownloads = VisualTreeSearch.FindParentControlByName(
                                            this.TemplatedParent, "ui_grdMyDownloads") as Grid;  
                            
            // Reaches the DockPanel through this view's parent Grid, so the view must sit directly
            // in a Grid inside a DockPanel.
            CheckBox btnClose = VisualTreeSearch.GetDescendantByName(
                                            ((this.Parent as Grid).Parent as DockPanel), 
                                            "ui_btnClose") as CheckBox;
            if (btnClose != null)
            {
                btnClose.IsChecked = false;
            } 
        }

        private void ProductImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid ui_grdMyDownloads = VisualTreeSearch.FindParentControlByName(
                                            this.TemplatedParent, "ui_grdMyDownloads") as Grid;  
                            
            CheckBox btnClose = VisualTreeSearch.GetDescendantByName(
                                            ((this.Parent as Grid).Parent as DockPanel), 
                                            "ui_btnClose") as CheckBox;
            if (btnClose != null)
            {
                btnClose.IsChecked = false;
            }

            // Outside a ui_grdMyDownloads grid, the click only unchecks the close box.
            if (ui_grdMyDownloads == null)
            {
                return;
            }
            // The tab is switched only when the grid is the content of a TabItem that is itself a
            // child of a TabControl, and index 0 is always chosen.
            var tabItem = ui_grdMyDownloads.Parent as TabItem;

            if (tabItem != null)
            {
                var tabControl = tabItem.Parent as TabControl;

                if (tabControl != null)
                {
                    //Show GetDeviceKeyPage
                    tabControl.SelectedIndex = 0;
                }
            }
        }
    }
}
