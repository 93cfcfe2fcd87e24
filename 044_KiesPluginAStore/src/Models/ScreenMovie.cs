namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// The up to four movie links of a product's detail page.
    /// </summary>
    public class ScreenMovie : AStoreModelBase
    {
        public string Movie1 { get; set; }
        public string Movie2 { get; set; }
        public string Movie3 { get; set; }
        public string Movie4 { get; set; }

        /// <summary>
        /// How many of the four links are set.
        /// </summary>
        public int Count()
        {
            int count = 0;
            foreach (string movie in new string[] { Movie1, Movie2, Movie3, Movie4 })
            {
                if (!string.IsNullOrEmpty(movie))
                {
                    count++;
                }
            }

            return count;
        }
    }
}
