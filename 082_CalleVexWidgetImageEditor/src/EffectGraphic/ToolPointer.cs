/*
 * A pointer tool for a drawing canvas: a press hit-tests the graphics, a drag moves the picked
 * one, and a release ends the gesture. OnMouseDown checks the graphics from the top of the list
 * down and keeps the hit only if the current edit mode allows it. Stickers need sticker mode and
 * text needs text mode, and both take an undo snapshot before they can move. A miss or a rejected
 * hit clears the selection and hides the sticker and text containers. The selection mode and the
 * last pointer position set on press are read by OnMouseMove. Drags happen only while the canvas
 * holds mouse capture, which this class does not take.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Widget.ImageEditor.CustomCanvas;

namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    class ToolPointer : Tool
    {
        private enum SelectionMode
        {
            None,
            Move,
            Size,
            GroupSelection
        }

        /// <summary>
        /// Set on every press; Move enables dragging in OnMouseMove, and None sends the press down
        /// the deselect path.
        /// </summary>
        private SelectionMode selectMode;
        private GraphicsBase resizedObject = null;
        /// <summary>
        /// Pointer position from the last press or captured move; each drag step moves by the
        /// distance from it.
        /// </summary>
        private Point lastPoint = new Point(0.0, 0.0);
        /// <summary>
        /// Canvas given at construction. It is read for ModifyOption, the sticker and text
        /// containers and CurSelectedSticker, while hit testing uses the canvas passed to each
        /// event.
        /// </summary>
        private detailDrawingCanvas drawcanvas;

        /// <summary>
        /// ToolPointer 생성자
        /// </summary>
        /// <param name="drawingCanvas">ToolPointer를 선택하는 canvas</param>
        public ToolPointer(detailDrawingCanvas drawingCanvas)
            : base()
        {
            drawcanvas = drawingCanvas;
        }
        public override void OnMouseDown(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            Point selPoint = e.GetPosition(drawingCanvas);

           
            // Resetting here means only ModifyOption decides whether hit testing runs; in SEISMIC
            // mode every press takes the deselect path.
            this.selectMode = SelectionMode.None;
            GraphicsBase graphicsBase, topObject=null;
            
            if (this.selectMode == SelectionMode.None && (drawcanvas.ModifyOption != SELECTEDMENU.SEISMIC))
            {
                // Walks from the last item to the first, so with three overlapping items, index 2,
                // the one drawn on top, is tested first. A MakeHitTest result of 0 is what counts
                // as a hit here.
                for (int i = drawingCanvas.GraphicsList.Count - 1; i >= 0; i--)
                {

                    graphicsBase = drawingCanvas[i];                    
                    if (graphicsBase.MakeHitTest(selPoint) == 0)
                    {
                        topObject = graphicsBase;
                        break;

                    }
                }

                if (topObject != null)
                {
                    this.selectMode = SelectionMode.Move;
                    HelperFunctions.UnselectAll(drawingCanvas);

                    //스티커와 글감 관련 editmode에서 선태하지 않거나 다른것을 선택했을때는 선택을 풀도록 한다.
                    if (topObject is GraphicsSticker)
                    {
                        if (drawcanvas.ModifyOption == SELECTEDMENU.STICKER)
                        {
                            // The undo snapshot is taken before any movement, so undoing restores
                            // the position the item had before the drag.
                            drawingCanvas.MainUI.ImageCanvas.AddUndo(true);
                            drawcanvas.MainUI.ImageCanvas.LastUndoString = "Moving Sticker";
                        }
                        else
                        {
                            // Clearing topObject and the mode sends this press down the deselect
                            // path below, as if blank space had been clicked.
                            topObject = null;
                            this.selectMode = SelectionMode.None;
                        }
                    }
                    else if (topObject is GraphicsText)
                    {
                        if (drawcanvas.ModifyOption == SELECTEDMENU.TEXT)
                        {
                            drawingCanvas.MainUI.ImageCanvas.AddUndo(true);
                            drawcanvas.MainUI.ImageCanvas.LastUndoString = "Moving Text";
                        }
                        else
                        {
                            topObject = null;
                            this.selectMode = SelectionMode.None;
                        }
                    }                   

                    // Items that are neither sticker nor text stay selected in Move mode without
                    // an undo snapshot.
                    if (topObject != null)
                    {
                        topObject.IsSelected = true;
                        if (topObject is GraphicsSticker)
                        {
                            drawcanvas.CurSelectedSticker = topObject as GraphicsSticker;
                            drawingCanvas.SetParentContainer((GraphicsSticker)topObject);
                        }
                    }
                   
                    // Set whenever the hit test found an object, even one rejected by the mode
                    // check, so later handlers ignore that press.
                    e.Handled = true;   // stop other things from doing stuff
                }
            }

            if (this.selectMode == SelectionMode.None)
            {
                // unselect all when clicking on blank area
                HelperFunctions.UnselectAll(drawingCanvas);
                if (topObject != null){
                    topObject.IsSelected = false;
                    topObject = null;                
                }

                //Text, Sticker 비활성화            
                drawcanvas.richtextContainer.Visibility = Visibility.Collapsed;
                drawcanvas.stickerContainer.Visibility = Visibility.Collapsed;
                // The sticker container is removed from the canvas, while the text container is
                // only collapsed and stays a child.
                drawcanvas.Children.Remove(drawcanvas.stickerContainer);
                if (drawcanvas.stickerContainer._controlContainer != null)
                {
                    drawcanvas.stickerContainer._controlContainer.Visibility = Visibility.Collapsed;
                }
                if (drawcanvas.richtextContainer._controlContainer != null)
                {
                    drawcanvas.richtextContainer._controlContainer.Visibility = Visibility.Collapsed;
                }
                drawcanvas.CurSelectedSticker = null;
            }
            
            // store the last location of the pointer
            lastPoint = selPoint;


        }
        public override void OnMouseMove(detailDrawingCanvas drawingCanvas, MouseEventArgs e)
        {
            // Middle or right drags never move anything; they only reset the cursor.
            if (e.MiddleButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
            {
                drawingCanvas.Cursor = HelperFunctions.DefaultCursor;
                return;
            }

            var pos = e.GetPosition(drawingCanvas);
            // Without capture, lastPoint is not updated, so the first captured move measures its
            // distance from the press position.
            if (!drawingCanvas.IsMouseCaptured)
            {
                return;
            }

            // Example: last (100, 50), now (104, 47) gives offsets (4, -3).
            double offsetX = pos.X - this.lastPoint.X;
            double offsetY = pos.Y - this.lastPoint.Y;
            this.lastPoint = pos;            

            if (selectMode == SelectionMode.Move)
            {                   
                Rect rect;
                double l, r, t, b;
                foreach ( GraphicsBase graphics in drawingCanvas.Selection)
                {
                    rect = (graphics as GraphicsRectangleBase).Rectangle; 

                    l = rect.Left;
                    r = rect.Right;
                    t = rect.Top;
                    b = rect.Bottom;

                    l += offsetX; r += offsetX;
                    
                    // Movement on an axis is cancelled entirely for this step, not cut to the
                    // edge. With Left 2 and offsetX -5, the new left is -3, so offsetX becomes 0
                    // and the item stays at Left 2.
                    if (l <= 0.0)
                        offsetX = 0.0;
                    else if (l + rect.Width >= drawingCanvas.ActualWidth)
                        offsetX = 0.0;
                    

                    t += offsetY; b += offsetY;
                   
                    if (t <= 0.0)
                        offsetY = 0.0;
                    else if (t + rect.Height >= drawingCanvas.ActualHeight)
                        offsetY = 0.0;             


                    
                    graphics.Move(offsetX, offsetY);
                    
                    // Keeps the overlay container lined up with the item after each step.
                    drawingCanvas.MoveContainertoObject();

                    // Because of the break, only the first item in Selection is moved.
                    break;
                }
                e.Handled = true;
            }
        }

        public override void OnMouseUp(detailDrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            // Without capture, the release only resets the cursor, realigns the container if a
            // mode was active and clears the mode, skipping the history step.
            if (!drawingCanvas.IsMouseCaptured)
            {
                drawingCanvas.Cursor = HelperFunctions.DefaultCursor;
                if (selectMode != SelectionMode.None)
                {                   
                    drawcanvas.MoveContainertoObject();
                }
                selectMode = SelectionMode.None;
                return;

            }
            if (resizedObject != null)
            {
                // Normalize runs before the text item rebuilds its rectangle from the normalized
                // bounds.
                resizedObject.Normalize();
                if (resizedObject is GraphicsText)
                {
                    ((GraphicsText)resizedObject).UpdateRectangle();
                }
                resizedObject = null;
            }
            drawingCanvas.ReleaseMouseCapture();
            drawingCanvas.Cursor = HelperFunctions.DefaultCursor;
            selectMode = SelectionMode.None;

            // add to history
            AddChangeToHistory(drawingCanvas);

        }
        public override void SetCursor(detailDrawingCanvas drawingCanvas)
        {
            drawingCanvas.Cursor = HelperFunctions.DefaultCursor;
        }

        public void AddChangeToHistory(detailDrawingCanvas drawingCanvas)
        {
        }

       
    }
}
