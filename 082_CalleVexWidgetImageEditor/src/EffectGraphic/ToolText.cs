using System.Windows.Input;
using CalleVex.Widget.ImageEditor.CustomCanvas;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    /// <summary>
    /// The text tool of the decorate tab: a text cursor over the canvas; the text itself is added
    /// by the text view (EffectTextView) as a GraphicsText.
    /// </summary>
    class ToolText : ToolRectangleBase
    {
        detailDrawingCanvas drawingCanvas = null;

        public ToolText(detailDrawingCanvas drawingCanvas)
        {
            this.drawingCanvas = drawingCanvas;
            ToolCursor = Cursors.IBeam;
        }

        public override void OnMouseDown(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
        }
    }
}
