/*
 * Drawing tool that places bitmap stickers on a detailDrawingCanvas and selects them. Both
 * constructors load the tool cursor from the Resources.Text bytes; the constructor taking a canvas
 * also stores it, and AddSticker, Select and SelectAll all use that stored canvas. A new sticker
 * is sized from the bitmap and the canvas, centred on the preview image, and handed to
 * ToolObject.AddNewObject as a GraphicsSticker.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalleVex.Widget.ImageEditor.CustomCanvas;
using CalleVex.Widget.Properties;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    class ToolSticker : ToolRectangleBase
    {
        detailDrawingCanvas drawingCanvas = null;
        
        /// <summary>
        /// Leaves drawingCanvas null, so AddSticker, Select and SelectAll need an instance built
        /// with the other constructor.
        /// </summary>
        public ToolSticker()
        {
            var stream = new MemoryStream(Resources.Text);
            this.ToolCursor = new Cursor(stream);
            stream.Dispose();
            stream.Close();
        }

        public ToolSticker(detailDrawingCanvas drawingCanvas)
        {
            this.drawingCanvas = drawingCanvas;
            var stream = new MemoryStream(Resources.Text);
            ToolCursor = new Cursor(stream);
            stream.Dispose();
            stream.Close();

        }

        /// <summary>
        /// Reads the press position on the canvas and does nothing further.
        /// </summary>
        public override void OnMouseDown(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            Point curPoint = e.GetPosition(drawingCanvas);
        }

        public void AddSticker(ImageSource bitmap)
        {
            // Each side is capped at half the canvas and then raised to at least 200. Example: a
            // 1000 by 150 bitmap on an 800 by 600 canvas gives width 400 and height 150, raised to
            // 200.
            double stickerWidth = bitmap.Width;
            double stickerHeight = bitmap.Height;
            //if smaller than canvas not resize, otherwise, resize to 1/2 of the height and width of the canvas
            if (stickerWidth >= drawingCanvas.Width / 2)
            {
                stickerWidth = drawingCanvas.Width / 2;
            }
            if (stickerHeight >= drawingCanvas.Height / 2)
            {
                stickerHeight = drawingCanvas.Height / 2;
            }
            stickerWidth = Math.Max(stickerWidth, 200);
            stickerHeight = Math.Max(stickerHeight, 200);

            //put in the middle of the canvas
            double startPointX = (drawingCanvas.MainUI.previewImage.Width - stickerWidth) / 2;
            double startPointY = (drawingCanvas.MainUI.previewImage.Height - stickerHeight) / 2;

            ToolObject.AddNewObject(drawingCanvas, new GraphicsSticker(startPointX, startPointY, startPointX + stickerWidth, startPointY + stickerHeight, 1, Colors.Black, 1, bitmap));
        }

        public void Select(Rect area)
        {
            // Selection is delegated to the shared helper, limited to GraphicsSticker objects
            // inside the area.
            EffectGraphic.HelperFunctions.SelectArea<GraphicsSticker>(drawingCanvas, area);
        }

        public void SelectAll()
        {
            EffectGraphic.HelperFunctions.SelectAll(drawingCanvas);
        }

    }
}
