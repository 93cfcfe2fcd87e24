/*
 * Callback type that hands a browser's result back as a string.
 */
namespace CalleVex.UI.Controls
{
    public delegate void BrowserEventHandler(string result);
}
