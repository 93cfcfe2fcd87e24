/*
 * Posts text for a URL, holding a URL shortener and base address.
 */
using Kies.Plugin.StoreLib.Interfaces;

namespace Kies.Plugin.StoreLib.SNS
{
    public interface ISNSService
    {
        bool Post(string url, string post);
        IShortenURL ShortenURLHelper { get; set; }
        string BaseAddress { get; set; }
    }
}
