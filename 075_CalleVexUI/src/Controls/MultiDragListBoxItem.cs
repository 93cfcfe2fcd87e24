/*
 * List item that delays selection, so pressing an already selected item can start a multi-item
 * drag without collapsing the selection. The static CurrentItem, shared by every item, marks a
 * press that has not yet been followed by a move. The release applies the delayed selection only
 * in that case.
 */
namespace CalleVex.UI.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class MultiDragListBoxItem : ListBoxItem
    {
        public static MultiDragListBoxItem CurrentItem;

        public bool IsDragable
        {
            get;
            set;
        }
        
        /// <summary>
        /// Selection runs at once only on a plain click on an item not yet marked dragable. With
        /// Ctrl or Shift held, or on a dragable item, it waits for the release.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            //Multiselect용 수정

            if (!IsDragable && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                base.OnMouseLeftButtonDown(e);

            IsDragable = true;
            CurrentItem = this;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any mouse movement cancels the pending selection, so a drag keeps the current
            // selection.
            CurrentItem = null;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (this == CurrentItem)
            {
                base.OnMouseLeftButtonDown(e);
                // After the delayed selection, an item stays dragable only while it is selected.
                IsDragable = IsSelected;
            }

            CurrentItem = null;
        }
    }

}
