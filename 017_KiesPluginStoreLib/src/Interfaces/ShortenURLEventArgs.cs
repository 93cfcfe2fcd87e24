namespace Kies.Plugin.StoreLib.Interfaces
{
    /// <summary>
    /// Raised when a URL shortening request completes.
    /// </summary>
    public delegate void ShortenURLEventHandler(object sender, ShortenURLEventArgs args);
}
