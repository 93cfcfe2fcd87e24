/*
 * List item that defers selection on mouse press so that several selected items can be dragged
 * together. Pressing an item marked IsDragable skips the base press handling. Releasing it without
 * moving runs that handling then. Any mouse move clears CurrentItem, so a release after a drag
 * leaves the selection alone.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public class MultiDragListViewItem : ListViewItem
    {
        /// <summary>
        /// Shared by all items: the item pressed most recently, or null after a move or release.
        /// </summary>
        public static MultiDragListViewItem CurrentItem;
        public bool IsDragable { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.IsDragable == false)
            {
                // Inside the list named ui_lsvMusicList, a press with Ctrl or Shift held skips the
                // base handling.
                if (CalleVex.Common.Util.VisualTreeSearch.FindParentControlByName(this, "ui_lsvMusicList") != null)
                {
                    if ((!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl)) &&
                        (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift)))
                        base.OnMouseLeftButtonDown(e);
                }
                else
                    base.OnMouseLeftButtonDown(e);
            }
            this.IsDragable = true;
            MultiDragListViewItem.CurrentItem = this;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MultiDragListViewItem.CurrentItem = null;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (object.ReferenceEquals(this, MultiDragListViewItem.CurrentItem))
            {
                this.IsDragable = false;
                base.OnMouseLeftButtonDown(e);
            }
            MultiDragListViewItem.CurrentItem = null;
        }
    }
}
