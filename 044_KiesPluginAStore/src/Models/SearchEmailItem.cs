/*
 * Wraps one email string so it can sit in a SearchEmailCollection.
 */
namespace Kies.Plugin.AStore.Models
{
    public class SearchEmailItem
    {
        public string Searchemail { get; set; }
        public SearchEmailItem(string email){Searchemail = email;}
    }
}
