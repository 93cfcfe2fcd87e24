/*
 * Declares a callback type that hands one string result to its handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    public delegate void BrowserEventHandler(string result);
}
