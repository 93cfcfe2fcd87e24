/*
 * Four background kinds; None is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    public enum BgTypes
    {
        None, Black, White, Transparent
    }
}
