/*
 * Values for none, a slider, text box, thumb list or item check.
 */
namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public enum CHANGECONTROL
    {
        NONE,
        VALUESILDER,
        INPUTTEXTBOX,
        THUMBLIST,
        ITEMCHECK
    }
}
