/*
 * Signature for sub frame close events: the sender and its SubFrameCloseEventArgs.
 */
namespace CalleVex.UI.Controls
{
    public delegate void SubFrameCloseEventHandler(object obj, SubFrameCloseEventArgs args);
}
