/*
 * Shows search result categories from the ui_pvdSearchCategories XmlDataProvider resource, whose
 * Source is taken from SearchCateUri when the template is applied. Checking a radio button in the
 * list raises a "Playback" event carrying the uri attribute of the list's selected XML element.
 * The preview and next buttons move a one-item window over the generated containers: next
 * collapses the first visible one, and preview brings back the last collapsed one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace AStoreUI.Controls
{
    public partial class SearchResultCategoryControl : UserControl
    {
        #region Constructor
        public SearchResultCategoryControl()
        {
            InitializeComponent();
        }
        #endregion

        #region DependencyProperty
        public static readonly DependencyProperty SearchCateUriProperty =
            DependencyProperty.Register("SearchCateUri", typeof(Uri), typeof(SearchResultCategoryControl), new PropertyMetadata());


        #endregion

        #region Accessors
        public Uri SearchCateUri
        {
            get { return (Uri)GetValue(SearchCateUriProperty); }
            set { SetValue(SearchCateUriProperty, value); }
        }


        /// <summary>
        /// Gives "Visible" for an empty list and "Collapsed" otherwise, as a string computed each
        /// time it is read.
        /// </summary>
        public string ItemsCountToVisibility
        {
            get
            {
                int itemCount = this.ui_lstSearchResultCategory.Items.Count;

                if (itemCount == 0) return "Visible";
                return "Collapsed";
            }
        }
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // SearchCateUri has no change callback, so the provider follows it only when the
            // template is applied. FindResource throws if the key is missing.
            var xmlDataPro = (XmlDataProvider)this.FindResource("ui_pvdSearchCategories");
            xmlDataPro.Source = SearchCateUri;
        }

        #region Event
        private void RbdScb_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdbScb = (sender as RadioButton);

            // The event uses the enclosing ListBox's SelectedItem, not the item under the radio
            // button; nothing is raised without a selection or a uri attribute.
            var parentItem = VisualTreeSearch.FindParentControlOfType(rdbScb, typeof(ListBox)) as ListBox;

            if (parentItem != null)
            {
                XmlElement selectedElement = parentItem.SelectedItem as XmlElement;

                if (selectedElement != null)
                {
                    AStoreEventArgs EventArgs = new AStoreEventArgs();
                    EventArgs.EventName = "Playback";
                    XmlAttribute attr = selectedElement.Attributes["uri"];
                    if (attr != null)
                    {
                        EventArgs.Param1 = attr.Value;
                        AStoreUI.GenerateEvent(sender, EventArgs);
                    }
                }
            }
        }

        private void BtnSearchCatePreview_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lstSearchResultCategory.Items == null) return;

            int viewItemCount = 0;

            // Walking from the end, the first collapsed container is shown and the next generated
            // one stops the loop. Example: with items 0 and 1 collapsed out of five, item 1 is
            // shown. Containers not yet generated come back null and are skipped.
            for (int i = this.ui_lstSearchResultCategory.Items.Count - 1; i >= 0; i--)
            {
                var item = this.ui_lstSearchResultCategory.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;

                if (item != null && item.Visibility == System.Windows.Visibility.Collapsed && viewItemCount < 1)
                {
                    item.Visibility = System.Windows.Visibility.Visible;
                    viewItemCount++;
                }
                else if (item != null && viewItemCount >= 1)
                {
                    break;
                }
            }

            // Focus goes back to the list after each move.
            this.ui_lstSearchResultCategory.Focus();
        }

        private void BtnSearchCateNext_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lstSearchResultCategory.Items == null) return;

            int viewItemCount = 0;
            int disposedItemCount = 0;

            for (int i = 0; this.ui_lstSearchResultCategory.Items != null && i < this.ui_lstSearchResultCategory.Items.Count; i++)
            {
                ListBoxItem item = this.ui_lstSearchResultCategory.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;

                if (item != null && item.Visibility == System.Windows.Visibility.Visible)
                {
                    viewItemCount++;
                }
                else if (item != null && item.Visibility == System.Windows.Visibility.Collapsed)
                {
                    disposedItemCount++;
                }
            }

            // Stops once at most one item is left uncollapsed. Example: four items with two
            // collapsed leave two, so one more is collapsed; the next click sees one left and
            // returns.
            if (this.ui_lstSearchResultCategory.Items != null && (this.ui_lstSearchResultCategory.Items.Count - disposedItemCount) <= 1)
                return;

            int disposeItemCount = 0;

            for (int i = 0; this.ui_lstSearchResultCategory.Items != null && i < this.ui_lstSearchResultCategory.Items.Count; i++)
            {
                // Collapses the first visible generated container and stops at the next generated
                // one.
                ListBoxItem item = this.ui_lstSearchResultCategory.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;

                if (item != null && item.Visibility == System.Windows.Visibility.Visible && disposeItemCount < 1)
                {
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    disposeItemCount++;
                }
                else if (item != null && disposeItemCount >= 1)
                {
                    break;
                }
            }

            this.ui_lstSearchResultCategory.Focus();
        }
        #endregion

    }
}
