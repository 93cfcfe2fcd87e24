/*
 * List view item that defers the base press handling for an already selected item until the button
 * is released; an unselected item is handled on press as usual.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace StoreUI_ko_KR.ListViewControl
{
    public class ListItemControl : ListViewItem
    {
        /// <summary>
        /// True only when the last press went to the base handler because the item was not yet
        /// selected.
        /// </summary>
        bool _WasSelected = false;

        /// <summary>
        /// Empty, so gaining focus skips the base class's focus handling.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _WasSelected = false;
            if (!IsSelected)
            {
                base.OnMouseLeftButtonDown(e);
                _WasSelected = true;
            }
            else
                e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (IsSelected && !_WasSelected)
            {
                base.OnMouseLeftButtonDown(e);
            }
            else
            {
                base.OnMouseLeftButtonUp(e);
            }
        }
    }
}
