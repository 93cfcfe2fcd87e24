/*
 * Loads XML from the address in Datauri into the ui_pvdSearchSample provider; each change of the
 * property repoints the provider's Source. A view-detail click closes a surrounding panel and
 * switches tabs. It finds the controls it needs by name above this view in the visual tree, so it
 * depends on the layout the view is placed in.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class SearchQueryView : UserControl
    {
      
        public static readonly DependencyProperty DatauriProperty =
     DependencyProperty.Register(
     "DataUri",
     typeof(Uri),
     typeof(SearchQueryView),
     new PropertyMetadata(DatauriPropertyChanged));

        public Uri Datauri
        {
            get
            {
                return (Uri)GetValue(DatauriProperty);
            }
            set
            {
                SetValue(DatauriProperty, value);
            }
        }

        private static void DatauriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue) return;
            ((XmlDataProvider)((SearchQueryView)d).FindResource("ui_pvdSearchSample")).Source = e.NewValue as Uri;
        }
        
        public SearchQueryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecks the ui_btnClose check box found under the DockPanel two levels up, which
        /// requires this view's parent to be a Grid. Then, if ui_grdMyDownloads is found above the
        /// templated parent inside a TabItem of a TabControl, it selects that TabControl's first
        /// tab, index 0. Otherwise it stops there.
        /// </summary>
        private void ViewDetail_Click(object sender, RoutedEventArgs e)
        {
            Grid ui_grdMyDownloads = VisualTreeSearch.FindParentControlByName(this.TemplatedParent,"ui_grdMyDownloads") as Grid;
            CheckBox check = VisualTreeSearch.GetDescendantByName(((Grid)this.Parent).Parent as DockPanel, "ui_btnClose") as CheckBox;
            if (check != null)
            {
                check.IsChecked = false;
            }
            if (ui_grdMyDownloads == null) return;

            TabItem ui_tbiMyDownloads = ui_grdMyDownloads.Parent as TabItem;
            if (ui_tbiMyDownloads != null)
            {
                TabControl tabMenu = ui_tbiMyDownloads.Parent as TabControl;
                if (tabMenu != null)
                {
                    tabMenu.SelectedIndex = 0;
                }
            }
            
        }
    }
}
