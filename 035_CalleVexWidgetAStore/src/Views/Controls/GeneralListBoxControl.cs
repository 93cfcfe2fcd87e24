/*
 * Plain ListBox subclass with no added members or behavior.
 */
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class GeneralListBoxControl : ListBox
    {
        
    }
}
