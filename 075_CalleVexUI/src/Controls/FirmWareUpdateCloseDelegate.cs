/*
 * Parameterless callback type of the widget manager's firmware update close event.
 */
namespace CalleVex.UI.Controls
{
    public delegate void FirmWareUpdateCloseDelegate();
}
