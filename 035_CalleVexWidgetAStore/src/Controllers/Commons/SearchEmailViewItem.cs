namespace CalleVex.Widget.AStore.Controllers.Commons
{    
    using System.Collections.ObjectModel; 

    /// <summary>
    /// SearchEmailItem
    /// </summary>
    public class SearchEmailItem
    {
        /// <summary>
        /// SearchEmailItem 생성자
        /// </summary>
        /// <returns>SearchEmailItem</returns>
        public SearchEmailItem(string email)
        {
            Searchemail = email;
        }

        /// <summary>
        /// Searchemail
        /// </summary>
        public string Searchemail { get; set; }
    }

    /// <summary>
    /// SearchEmailCollection
    /// </summary>
    public class SearchEmailCollection : ObservableCollection<SearchEmailItem>
    {
        /// <summary>
        /// SearchEmailCollection 생성자
        /// </summary>
        /// <returns>SearchEmailItem</returns>
        public SearchEmailCollection()
            : base()
        {
            
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <returns>void</returns>
        public void Add(string item)
        {
            // Wraps the plain email string so the list can bind each entry as a SearchEmailItem.
            base.Add(new SearchEmailItem(item));
        }
    }
}
