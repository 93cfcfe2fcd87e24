/*
 * Observable list of TagInfo items that notifies bound views as tags are added or removed.
 */
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    public class TagInfoItems : ObservableCollection<TagInfo>
    {
        public TagInfoItems() {}
    }
}
