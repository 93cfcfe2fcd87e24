/*
 * Mouse-driven drawing tools for the canvas, plus the selection helpers they use. Tool declares
 * mouse-down, move and up handlers and a cursor setter, each taking the canvas as an argument so
 * tool instances keep no canvas reference. ToolObject adds a new graphic to the canvas, selected
 * and clipped to the surface. On mouse-up it switches the canvas back to the pointer tool.
 * ToolRectangleBase resizes the newest graphic while the left button is held and the mouse is
 * captured. ToolTypeConverter turns a ToolType into a bool for binding, and HelperFunctions
 * selects graphics by area, type or all at once.
 */
using System;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using CalleVex.Widget.ImageEditor.CustomCanvas;
using System.Windows;
using System.Diagnostics;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    internal abstract class Tool
    {
        public abstract void OnMouseDown(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e);
        public abstract void OnMouseMove(detailDrawingCanvas drawingCanvas, MouseEventArgs e);
        public abstract void OnMouseUp(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e);

        public abstract void SetCursor(detailDrawingCanvas drawingCanvas);
    }

    internal abstract class ToolObject : Tool
    {
        public override void OnMouseUp(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            // The guard keeps the index at Count - 1 from becoming -1 on an empty canvas.
            if (drawingCanvas.Count > 0)
            {
                // Only the newest graphic is normalized, which is the one the drag has been
                // sizing.
                drawingCanvas[drawingCanvas.Count - 1].Normalize();
            }

            // After one shape is finished, the canvas drops back to the pointer tool, so drawing
            // another shape means choosing the tool again.
            drawingCanvas.Tool = ToolType.Pointer;
            drawingCanvas.Cursor = HelperFunctions.DefaultCursor;
            // Releasing capture ends the drag, because ToolRectangleBase.OnMouseMove only resizes
            // while IsMouseCaptured is true.
            drawingCanvas.ReleaseMouseCapture();
        }

        /// <summary>
        /// Clears every other selection so that the new graphic is the only one selected, then
        /// clips it, adds it and makes it the current sticker.
        /// </summary>
        protected static void AddNewObject(detailDrawingCanvas drawingCanvas, GraphicsBase o)
        {
            //
            // Unselect all other objects
            //
            HelperFunctions.UnselectAll(drawingCanvas);

            //
            // Select the newly added object
            //
            o.IsSelected = true;

            //
            // Clip the graphics to the size of the Drawing Surface
            //
            o.Clip = new RectangleGeometry(new Rect(0, 0, drawingCanvas.ActualWidth, drawingCanvas.ActualHeight));
            // The clip is taken from the canvas size at the moment of adding; for an 800x600
            // canvas it is Rect(0,0,800,600), and it is not updated if the canvas later resizes.
            drawingCanvas.GraphicsList.Add(o);

            // For a graphic that is not a GraphicsSticker, the as cast yields null and clears
            // CurSelectedSticker.
            drawingCanvas.CurSelectedSticker = o as GraphicsSticker;

            // The direct cast requires o to be a GraphicsSticker; any other GraphicsBase throws
            // InvalidCastException here, after it is already in GraphicsList.
            drawingCanvas.SetParentContainer((GraphicsSticker)(object)o);
        }

        public override void SetCursor(detailDrawingCanvas drawingCanvas)
        {
            drawingCanvas.Cursor = this.ToolCursor;
        }

        /// <summary>
        /// Subclasses assign this cursor, and SetCursor and OnMouseMove apply it to the canvas.
        /// </summary>
        protected Cursor ToolCursor
        {
            get { return this.toolCursor; }
            set { this.toolCursor = value; }
        }

        private Cursor toolCursor;
    }

    internal abstract class ToolRectangleBase : ToolObject
    {
        public override void OnMouseMove(detailDrawingCanvas drawingCanvas, MouseEventArgs e)
        {
            drawingCanvas.Cursor = this.ToolCursor;

            // Moves with the button up, or after OnMouseUp has released capture, change nothing.
            if (e.LeftButton == MouseButtonState.Pressed && drawingCanvas.IsMouseCaptured)
            {
                if (drawingCanvas.Count > 0)
                {
                    Point pos = e.GetPosition(drawingCanvas);

                    // Drags handle number 5 of the newest graphic to the pointer position.
                    drawingCanvas[drawingCanvas.Count - 1].MoveHandleTo(e.GetPosition(drawingCanvas), 5);

                    // The sticker container follows the pointer in canvas coordinates, and
                    // UpdateLayout forces the layout pass at once so the container shows there
                    // immediately.
                    drawingCanvas.stickerContainer.X = pos.X;
                    drawingCanvas.stickerContainer.Y = pos.Y;

                    drawingCanvas.stickerContainer.UpdateLayout();
                }
            }
        }
    }

    [ValueConversion(typeof(ToolType), typeof(bool))]
    public class ToolTypeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, ToolType.Pointer with the parameter "Pointer" gives true, and any other
            // parameter gives false.
            String toolName = Enum.GetName(typeof(ToolType), value);

            return toolName == (String)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new NotSupportedException(this.GetType().Name + "Not Supported");
        }

        #endregion
    }

    internal static class HelperFunctions
    {
        public static Cursor DefaultCursor
        {
            get { return Cursors.Arrow; }
        }


        /// <summary>
        /// Selects every graphic of type T whose Rectangle intersects the area and deselects every
        /// other T; graphics of other types keep their state.
        /// </summary>
        public static void SelectArea<T>(detailDrawingCanvas drawingCanvas, Rect area) where T : GraphicsRectangleBase
        {
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                T sticker;
                sticker = drawingCanvas[i] as T;
                if (sticker != null)
                {
                    if (area.IntersectsWith(sticker.Rectangle))
                        sticker.IsSelected = true;
                    else
                        sticker.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// The parent must be a FrameworkElement, otherwise the as cast gives null and reading
        /// ActualWidth throws.
        /// </summary>
        public static void SelectAll<T>(detailDrawingCanvas drawingCanvas) where T : GraphicsRectangleBase
        {
            double width1 = (drawingCanvas.Parent as FrameworkElement).ActualWidth;
            double height1 = (drawingCanvas.Parent as FrameworkElement).ActualHeight;
            Size s1 = new Size(width1, height1);
            drawingCanvas.Measure(s1);
            HelperFunctions.SelectArea<T>(drawingCanvas, new Rect(0, 0, drawingCanvas.ActualWidth, drawingCanvas.ActualHeight));
        }


        /// <summary>
        /// Unlike SelectAll&lt;T&gt;, this selects every graphic regardless of type or position.
        /// </summary>
        public static void SelectAll(detailDrawingCanvas drawingCanvas)
        {
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                drawingCanvas[i].IsSelected = true;
            }
        }
        public static void UnselectAll(detailDrawingCanvas drawingCanvas)
        {
            for (int i = 0; i < drawingCanvas.Count; i++)
            {
                drawingCanvas[i].IsSelected = false;
            }
        }

        public static void DeleteSelection(detailDrawingCanvas drawingCanvas)
        {
        }

        public static void DeleteAll(detailDrawingCanvas drawingCanvas)
        {
        }

        public static void MoveSelectionToFront(detailDrawingCanvas drawingCanvas)
        {
        }
        public static void MoveSelectionToBack(detailDrawingCanvas drawingCanvas)
        {
        }

        public static bool ApplyLineWidth(detailDrawingCanvas drawingCanvas, double value, bool addToHistory)
        {
            return true;
        }
        public static bool ApplyColor(detailDrawingCanvas drawingCanvas, Color value, bool addToHistory)
        {
            return true;
        }

        public static bool ApplyFontFamily(detailDrawingCanvas drawingCanvas, string value, bool addToHistory)
        {
            return true;
        }
        public static bool ApplyFontStyle(detailDrawingCanvas drawingCanvas, System.Windows.FontStyle value, bool addToHistory)
        {
            return true;
        }
        public static bool ApplyFontWeight(detailDrawingCanvas drawingCanvas, System.Windows.FontWeight value, bool addToHistory)
        {
            return true;
        }
        public static bool ApplyFontStretch(detailDrawingCanvas drawingCanvas, System.Windows.FontStretch value, bool addToHistory)
        {
            return true;
        }
        public static bool ApplyFontSize(detailDrawingCanvas drawingCanvas, double value, bool addToHistory)
        {
            return true;
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG symbol;
        /// when it does run, it writes the header framed by blank lines to Trace.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Dump(VisualCollection graphicsList, string header)
        {
            Trace.WriteLine("");
            Trace.WriteLine(header);
            Trace.WriteLine("");

            foreach (Visual v in graphicsList)
            {
                GraphicsBase graphicsBase = (GraphicsBase)(object)v;
            }
        }

        [Conditional("DEBUG")]
        public static void Dump(VisualCollection graphicsList)
        {
            // Uses a placeholder header when the caller gives none.
            HelperFunctions.Dump(graphicsList, "\t<No Header>");
        }

        public static bool CanApplyProperties(detailDrawingCanvas drawingCanvas)
        {
            return true;
        }

        public static void ApplyProperties(detailDrawingCanvas drawingCanvas)
        {
        }


    }
}
