/*
 * Lays covers out in one horizontal row and ties an optional scroll bar to the selection: dragging
 * the bar sets SelectedIndex, and each set scrolls that cover into view when the items owner holds
 * the index.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// The panel of the horizontal cover view: the covers in one row, scrolled by the scroll bar
    /// under them; setting SelectedIndex brings that cover into view.
    /// </summary>
    public class VirtualizingCoverFlowPanel : VirtualizingStackPanel
    {
        private ScrollBar _attachedHorizontalScrollBar;
        private int _selectedIndex = -1;

        public VirtualizingCoverFlowPanel()
        {
            Orientation = Orientation.Horizontal;
        }

        public ScrollBar AttachedHorizontalScrollBar
        {
            get { return _attachedHorizontalScrollBar; }
            // The handler moves from the old bar to the new one, so only the latest bar drives the
            // selection; null just detaches.
            set
            {
                if (_attachedHorizontalScrollBar != null)
                    _attachedHorizontalScrollBar.Scroll -= AttachedHorizontalScrollBar_Scroll;
                _attachedHorizontalScrollBar = value;
                if (_attachedHorizontalScrollBar != null)
                    _attachedHorizontalScrollBar.Scroll += AttachedHorizontalScrollBar_Scroll;
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // The index is stored even when out of range or when no owner exists yet; only the
                // scrolling is skipped then.
                _selectedIndex = value;
                ItemsControl owner = ItemsControl.GetItemsOwner(this);
                if (owner != null && value >= 0 && value < owner.Items.Count)
                    BringIndexIntoView(value);
            }
        }

        private void AttachedHorizontalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The bar's value is truncated to an index, so 3.7 selects cover 3.
            SelectedIndex = (int)e.NewValue;
        }
    }
}
