/*
 * Holds the data for one video entry as plain string properties: key, title, Thumnail, duration,
 * description, rating and author, with no parsing or checks.
 */
namespace Kies.Plugin.AStore.Views.Controls.Youtube
{
    public class YoutubeInfo
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public string Thumnail { get; set; }
        public string Duration { get; set; }
        public string Description { get; set; }
        public string Rating { get; set; }
        public string Author { get; set; }

        public YoutubeInfo()
        {
            // empty
        }
    }
}
