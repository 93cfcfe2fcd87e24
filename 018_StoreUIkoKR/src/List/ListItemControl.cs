/*
 * Defers press handling for items that are already selected. Pressing an unselected item selects
 * it at once, but pressing a selected one runs the base press logic only on release, so a
 * multi-selection stays intact until the button comes up.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace StoreUI_ko_KR.List
{
    public class ListItemControl : ListBoxItem
    {
        private bool _WasSelected = false;

        protected override void OnGotFocus(RoutedEventArgs e) { }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _WasSelected = false;
            if (!this.IsSelected)
            {
                base.OnMouseLeftButtonDown(e);
                _WasSelected = true;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (this.IsSelected && !_WasSelected)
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
