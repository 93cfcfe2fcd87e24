/*
 * Signature for sub frame events: the sender and its SubFrameEventArgs.
 */
namespace CalleVex.UI.Controls
{
    public delegate void SubFrameEventHandler(object obj, SubFrameEventArgs args);
}
