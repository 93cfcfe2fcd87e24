/*
 * Observable list of email strings, each wrapped in a SearchEmailItem so bindings read
 * Searchemail.
 */
using System.Collections.ObjectModel;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class SearchEmailItem
    {
        public SearchEmailItem(string email)
        {
            Searchemail = email;
        }
        
        public string Searchemail
        {
            get;
            set;
        }
    }

    public class SearchEmailCollection : ObservableCollection<SearchEmailItem>
    {
        public SearchEmailCollection()
            : base()
        {
        }

        /// <summary>
        /// Wraps the string and calls the base Add, so change notifications still fire.
        /// </summary>
        public void Add(string item)
        {
            Add(new SearchEmailItem(item));
        }
    }
}
