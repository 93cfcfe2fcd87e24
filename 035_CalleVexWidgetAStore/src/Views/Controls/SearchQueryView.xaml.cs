/*
 * Code-behind for a user control whose data comes from an XmlDataProvider resource; setting the
 * Uri dependency property points that provider at a new source. The two input handlers do the same
 * thing. Each first unchecks a close check box near the control. Then, if the control sits inside
 * the grid named ui_grdMyDownloads within a tab, it switches that tab control to its first tab.
 */
using CalleVex.UI.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// SearchQueryView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchQueryView : UserControl
    {
        public static readonly DependencyProperty DatauriProperty = DependencyProperty.Register("DataUri", typeof(Uri), typeof(SearchQueryView), new PropertyMetadata(new PropertyChangedCallback(DatauriPropertyChanged)));

        public SearchQueryView()
        {
            InitializeComponent();
        }

        #region DatauriProperty DependencyProperty
        public Uri Datauri
        {
            set
            {
                this.SetValue(DatauriProperty,value);
            }
            get
            {
                return (Uri)this.GetValue(DatauriProperty);
            }
        }

        private static void DatauriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Identical references are skipped; otherwise the ui_pvdSearchSample provider gets the
            // new Uri as its Source, or null when the new value is not a Uri.
            if (e.OldValue == e.NewValue) 
                return;

            ((System.Windows.Data.XmlDataProvider)((SearchQueryView)d).FindResource("ui_pvdSearchSample")).Source = e.NewValue as Uri;
        }
        #endregion

        private void ViewDetail_Click(object sender, RoutedEventArgs e)
        {
            Grid rootLayout = CalleVex.Common.Util.VisualTreeSearch.FindParentControlByName(this.TemplatedParent, "ui_grdMyDownloads") as Grid;
            // The close check box is searched for under the parent Grid's own parent DockPanel;
            // with no Grid parent, the search starts from null.
            CheckBox btn = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(this.Parent as Grid == null ? null : (this.Parent as Grid).Parent as DockPanel, "ui_btnClose") as CheckBox;

            // The check box is unchecked even when the tab lookup below fails.
            if(btn != null)
                btn.IsChecked = false;

            if (rootLayout == null)
                return;

            TabItem parent = rootLayout.Parent as TabItem;

            if (parent != null)
            {
                TabControl parentTab = (parent.Parent as TabControl);

                // Index 0 selects the first tab of the control that holds the ui_grdMyDownloads
                // tab.
                if(parentTab != null)
                    parentTab.SelectedIndex = 0;
            }
        }

        private void ProductImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same steps as ViewDetail_Click, run when the left mouse button is released on the
            // product image.
            Grid rootLayout = CalleVex.Common.Util.VisualTreeSearch.FindParentControlByName(this.TemplatedParent, "ui_grdMyDownloads") as Grid;
            CheckBox btn = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByName(this.Parent as Grid == null ? null : (this.Parent as Grid).Parent as DockPanel, "ui_btnClose") as CheckBox;

            if(btn != null)
                btn.IsChecked = false;

            if (rootLayout == null)
                return;

            TabItem parent = rootLayout.Parent as TabItem;

            if (parent != null)
            {
                TabControl parentTab = (parent.Parent as TabControl);

                if(parentTab != null)
                    parentTab.SelectedIndex = 0;
            }
        }
    }
}
