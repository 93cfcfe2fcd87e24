/*
 * Starts URL shortening; the result arrives later through ShortenURLCompleted.
 */
namespace Kies.Plugin.StoreLib.Interfaces
{
    public interface IShortenURL
    {
        void ShortenUrl(string url);
        event ShortenURLEventHandler ShortenURLCompleted;
    }
}
