/*
 * Signature for widget events: the sender and its WidgetEventArgs.
 */
namespace CalleVex.UI.Events
{
    public delegate void WidgetEventHandler(object sender, WidgetEventArgs args);
}
