/*
 * A ListBox subclass that adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace AStoreUI.Controls
{
    public class GeneralListBoxControl : ListBox
    {
        public GeneralListBoxControl()
        {
            
        }
    }
}
