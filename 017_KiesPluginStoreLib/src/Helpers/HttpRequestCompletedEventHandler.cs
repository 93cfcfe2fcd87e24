/*
 * Callback signature raised when an HTTP request finishes, with its data.
 */
namespace Kies.Plugin.StoreLib.Helpers
{
    public delegate void HttpRequestCompletedEventHandler(object sender, HttpRequestDataEventArgs args);
}
