/*
 * Three tab values, EASYMODIFY, COLORADJUST and EFFECT, numbered from zero.
 */
namespace CalleVex.Widget.ImageEditor
{
    public enum SELECTEDTAB
    {
        EASYMODIFY,
        COLORADJUST,
        EFFECT
    }
}
