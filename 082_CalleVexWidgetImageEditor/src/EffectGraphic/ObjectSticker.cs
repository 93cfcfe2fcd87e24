/*
 * Holds a sticker graphic's bounds, image, scale, ID and selection flag copied from a
 * GraphicsSticker, and CreateGraphics builds a new GraphicsSticker from them. Bounds are stored as
 * position plus size and turned back into edges when rebuilding.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    class ObjectSticker : ObjectBase
    {
        #region member variable
        /// <summary>
        /// drawing rectangle
        /// </summary>
        private Rect drawingRect;

        /// <summary>
        /// Image for stickers
        /// </summary>
        private ImageSource stickerImage;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ObjectSticker()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gs"> Sticker objects </param>
        public ObjectSticker(GraphicsSticker gs)
        {
            drawingRect.X = gs.Left;
            drawingRect.Y = gs.Top;
            // Edges become a size: Left 10 and Right 110 give Width 100.
            drawingRect.Width = gs.Right - gs.Left;
            drawingRect.Height = gs.Bottom - gs.Top;

            stickerImage = gs.StickerImage;

            actualScale = gs.ActualScale;
            ID = gs.Id;
            selected = gs.IsSelected;
        }

        #endregion

        /// <summary>
        /// Create a Sticker Object
        /// </summary>
        /// <returns> Sticker Objects </returns>
        public override GraphicsBase CreateGraphics()
        {
            // The colour has R 255, G 0 and B 0, while A keeps the default 0 of a new Color; it
            // goes to the constructor with two literal 1 arguments.
            Color eachColor = new Color();
            eachColor.R = 255;
            eachColor.G = 0;
            eachColor.B = 0;
            // Right and bottom are rebuilt as position plus size, so a Left of 10 and a Width of
            // 100 give 110 again.
            GraphicsBase graphicsBase = new GraphicsSticker(drawingRect.Left, drawingRect.Top, drawingRect.Left + drawingRect.Width, drawingRect.Top + drawingRect.Height, 1, eachColor, 1, stickerImage);
            graphicsBase.Id = ID;
            graphicsBase.ActualScale = actualScale;
            return graphicsBase;
        }

    }
}
