/*
 * Exposes a command that a view can bind to open a web browser.
 */
using System.Windows.Input;

namespace Kies.Plugin.StoreLib.Interfaces
{
    public interface IWebBrowserOpenable
    {
        ICommand OpenWebBrowserCommand { get; }
    }
}
