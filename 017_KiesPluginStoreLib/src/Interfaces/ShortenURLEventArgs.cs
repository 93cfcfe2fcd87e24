namespace Kies.Plugin.StoreLib.Interfaces
{
    /// <summary>
    /// Raised when a URL shortening request completes.
    /// </summary>
    public delegate void ShortenURLEventHandler(object sender, ShortenURLEventArgs args);
}

namespace Kies.Plugin.StoreLib.Interfaces
{
    /// <summary>
    /// The shortened URL of a finished shortening request.
    /// </summary>
    public class ShortenURLEventArgs : System.EventArgs
    {
        public ShortenURLEventArgs(string shortenedUrl)
        {
            ShortenedUrl = shortenedUrl;
        }

        public string ShortenedUrl { get; private set; }
    }
}
