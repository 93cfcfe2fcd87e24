/*
 * List box with its own default style whose drop handling passes to the base class only for data
 * carrying a DraggedData under the product item format.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class WishListBox : ListBox
    {
        static WishListBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WishListBox), new FrameworkPropertyMetadata(typeof(WishListBox)));
        }

        public WishListBox()
        {
         
        }

        protected override void OnPreviewDrop(DragEventArgs e)
        {
            // Other drops return before the base handling; the event is not marked handled here.
            if (!(e.Data.GetData("AStoreProductItemManager") is DraggedData))
            {
                return;
            }
            base.OnPreviewDrop(e);
        }

    }
}
