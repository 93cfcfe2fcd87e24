using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Kies.Plugin.Phonebook.Views
{
    /// <summary>
    /// Remembers the rows under the last mouse press and release of the merge list, so the list
    /// can tell a click on one row from a drag or a click on the empty area.
    /// </summary>
    public class SelectionLogicHelper
    {
        public ListViewItem MouseDownItem { get; set; }
        public ListViewItem MouseUpItem { get; set; }
        public ListViewItem LastSelectedItem { get; set; }
        public bool IsSelectedBeforeMouseDown { get; set; }

        public bool MouseDownAndUpOnSameItem()
        {
            return MouseDownItem != null && MouseDownItem == MouseUpItem;
        }

        public bool MouseDownAndUpOnEmptyArea()
        {
            return MouseDownItem == null && MouseUpItem == null;
        }

        /// <summary>
        /// True when the press started on a button or on something inside one.
        /// </summary>
        public bool CheckIfOriginalSourceIsButton(MouseButtonEventArgs e)
        {
            DependencyObject source = e.OriginalSource as DependencyObject;
            while (source != null)
            {
                if (source is ButtonBase)
                {
                    return true;
                }
                source = (source is Visual) ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            }
            return false;
        }
    }
}
