/*
 * An observable collection of icon items, so bound views are notified of each addition or removal.
 */
using System.Collections.ObjectModel;

namespace CalleVex.Widget.PhoneBook.Data
{
    public class IconItems : ObservableCollection<IconItem>
    {
    }
}
