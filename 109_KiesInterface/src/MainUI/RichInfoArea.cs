/*
 * Exposes a width and a RichInfoAreaWidth delegate-typed event for announcing changes to it.
 */
namespace Kies.Interface.MainUI
{
    public delegate void RichInfoAreaWidth(double width);

    public interface IRichInfoArea
    {
        event RichInfoAreaWidth RichInfoAreaWidthChanged;

        double RichInfoAreaWidth { get; }
    }
}
