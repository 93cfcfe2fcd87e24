/*
 * Observable collection that lets callers add a raw email string, wrapped as a SearchEmailItem.
 */
using System.Collections.ObjectModel;

namespace Kies.Plugin.AStore.Models
{
    public class SearchEmailCollection : ObservableCollection<SearchEmailItem>
    {
        public void Add(string item)
        {
            base.Add(new SearchEmailItem(item));
        }
    }
}
