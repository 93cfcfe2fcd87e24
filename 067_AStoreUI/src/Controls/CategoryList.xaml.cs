/*
 * Shows a category list fed by the XAML resource ui_pvdCategories, whose Source follows
 * CategoriesUri, and turns a selected item into a GoToPage event carrying the item's link
 * attribute. Two buttons page through the list by changing item containers' Visibility. The next
 * button collapses the first visible item, and the preview button re-shows the collapsed item
 * nearest the visible ones, so the collapsed items form a run at the front that grows or shrinks
 * by one per click. Data-context handling runs on DataContext changes and again once the inner
 * ListBox has loaded.
 */
#define DEBUG

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;

namespace AStoreUI.Controls
{
    public partial class CategoryList : UserControl
    {
        public static readonly DependencyProperty CategoriesUriProperty
                = DependencyProperty.Register(
                    "CategoriesUri",
                    typeof(Uri),
                    typeof(CategoryList),
                    new PropertyMetadata(CategoriesUriPropertyChanged));

        public Uri CategoriesUri
        {
            get { return (Uri)GetValue(CategoriesUriProperty); }
            set { SetValue(CategoriesUriProperty, value); }
        }

        private static void CategoriesUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same reference check as in the item view box; a null new value clears the provider's
            // Source.
            if (e.OldValue == e.NewValue)
                return;

            ((System.Windows.Data.XmlDataProvider)(((CategoryList)d).FindResource("ui_pvdCategories"))).Source = e.NewValue as Uri;
        }

        public CategoryList()
        {
            InitializeComponent();

            // Both hooks feed one handler, so a DataContext that is already present when the list
            // box finishes loading is examined, as well as later changes.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(CategoryList_DataContextChanged);
            this.ui_lbxCateList.Loaded += new RoutedEventHandler(ui_lbxCateList_Loaded);
        }

        private void ui_lbxCateList_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender is this control and the arguments are a default struct; the handler reads
            // only DataContext from the sender.
            CategoryList_DataContextChanged(this, default(DependencyPropertyChangedEventArgs));
        }

        private void CategoryList_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Expects an XmlElement context; anything else ends the handler. The XPath below is
            // absolute, so it is evaluated from the owning document's root rather than from this
            // element.
            XmlElement element = (sender as CategoryList).DataContext as XmlElement;
            if (element == null) return;

            XmlNodeList list = element.SelectNodes("/searchResultIndexList/subcategoryID");
            if (list == null || list.Count == 0) return;

            string catId = list[0].InnerText;
            if (catId == null) return;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // SelectedItem is an XmlElement when items come from the XML provider; clearing the
            // selection yields null and raises nothing.
            XmlElement element = listBox.SelectedItem as XmlElement;
            if (element != null)
            {
                AStoreEventArgs eventArgs = new AStoreEventArgs();
                eventArgs.EventName = "GoToPage";
                // Items without a link attribute raise no event, even though the argument object
                // was already built.
                XmlAttribute idAttribute = element.Attributes["link"];
                if (idAttribute != null)
                {
                    // Param1 carries the link value unchanged; Param2 and Param3 get the same
                    // empty string and "N" that the purchase history control's navigation events
                    // use.
                    eventArgs.Param1 = idAttribute.Value;
                    eventArgs.Param2 = "";
                    eventArgs.Param3 = "N";
                    AStoreUI.GenerateEvent(sender, eventArgs);
                }

            }
        }

        private void ui_btnCatePreview_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lbxCateList.Items == null) return;

            int tempCount = 0;
            // Scans from the last index back, passing visible items at the end until the first
            // collapsed container is found and made visible; the next generated container then
            // stops the loop. Example: with A,B,C,D where A and B are collapsed, the scan passes D
            // and C, re-shows B, then breaks at A.
            for (int i = this.ui_lbxCateList.Items.Count - 1; i >= 0; i--)
            {
                // ContainerFromIndex returns null for items whose container has not been
                // generated, and every branch ignores such items.
                ListBoxItem mItem = this.ui_lbxCateList.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (mItem != null && mItem.Visibility == Visibility.Collapsed && tempCount < 1)
                {
                    mItem.Visibility = Visibility.Visible;
                    tempCount++;
                }
                else if (mItem != null && tempCount >= 1)
                {
                    break;
                }
            }
            // Moves keyboard focus back to the list box after the button click.
            this.ui_lbxCateList.Focus();
        }

        private void ui_btnCateNext_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lbxCateList.Items == null) return;

            int tempCount = 0;
            int collapsedCount = 0;
            for (int i = 0; this.ui_lbxCateList.Items != null && i < this.ui_lbxCateList.Items.Count; i++)
            {
                ListBoxItem mItem = this.ui_lbxCateList.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (mItem != null && mItem.Visibility == Visibility.Visible)
                {
                    tempCount++;
                }
                else if (mItem != null && mItem.Visibility == Visibility.Collapsed)
                {
                    // Counts collapsed containers so the next step can tell how many items are
                    // still showing.
                    collapsedCount++;
                }
            }

            if (this.ui_lbxCateList.Items != null)
            {
                // Keeps at least one item showing: with 4 items and 3 collapsed, 4 - 3 = 1 and the
                // click does nothing. Ungenerated containers are not counted as collapsed here.
                if (this.ui_lbxCateList.Items.Count - collapsedCount <= 1) return;
            }

            int hiddenCount = 0;
            // Collapses the first visible container from the front, then stops at the next
            // generated container. Example: with A,B,C,D and A already collapsed, A is passed
            // over, B is hidden, and the loop breaks at C.
            for (int i = 0; this.ui_lbxCateList.Items != null && i < this.ui_lbxCateList.Items.Count; i++)
            {
                ListBoxItem mItem = this.ui_lbxCateList.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (mItem != null && mItem.Visibility == Visibility.Visible && hiddenCount < 1)
                {
                    mItem.Visibility = Visibility.Collapsed;
                    hiddenCount++;
                }
                else if (mItem != null && hiddenCount >= 1)
                {
                    break;
                }
            }
            this.ui_lbxCateList.Focus();
        }
    }
}
