/*
 * Three alert modes; None is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    public enum AlertMode
    {
        None, Normal, Error
    }
}
