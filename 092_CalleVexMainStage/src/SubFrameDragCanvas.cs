/*
 * Canvas that lets its SubFrame children be moved with the mouse and lets a BigSubFrame be
 * maximized by a double press. A left press hit-tests the clicked element for a visual whose
 * SubFrame.IsDraggableProperty is true. A second press within 300 ms then toggles maximize;
 * otherwise a movable SubFrame is remembered and the mouse is captured. The first mouse move
 * records the frame's position, and each later move shifts the frame by the pointer offset,
 * clamped so its margin strips stay visible, until button-up releases capture and clears the
 * state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;

using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.MainStage
{
    public class SubFrameDragCanvas : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// Tick count of the previous left press. The value -1 means there has been no press yet,
        /// so the first click never counts as a double press.
        /// </summary>
        private int _lastTopFrameClickTickCount = -1;

        private bool _isDraggable;
        /// <summary>
        /// True from the first mouse move after a press on a movable frame until DragFinished.
        /// </summary>
        private bool _isDragging;
        /// <summary>
        /// The frame being pressed or dragged. A non-null value means the canvas holds mouse
        /// capture for it.
        /// </summary>
        private SubFrame _originalSubFrame;

        private double _originalLeftPosition;
        private double _originalTopPosition;

        /// <summary>
        /// The press point in canvas coordinates, from which DragMoved measures the pointer offset.
        /// </summary>
        private Point _startPoint;

        public static SubFrameDragCanvas _subFrameDragCanvas;

        ObservableCollection<DependencyObject> hitResultsList = new ObservableCollection<DependencyObject>();

        public SubFrameDragCanvas()
        {
            _subFrameDragCanvas = this;
        }

        // Return the result of the hit test to the callback.
        protected HitTestResultBehavior SubFrameHitTestResult(HitTestResult htr)
        {
            // Add the hit test result to the list that will be processed after the enumeration.
            hitResultsList.Add(htr.VisualHit);

            // Set the behavior to return visuals at all z-order levels.
            return HitTestResultBehavior.Continue;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            _isDraggable = false;

            bool ToggleMaximize = false;
            // Example: presses at ticks 10000 and 10250 are 250 ms apart, under 300, so the second
            // press toggles maximize. A gap of 300 or more does not.
            int nowTickCount = System.Environment.TickCount;

            if (_lastTopFrameClickTickCount > 0)
            {
                if (nowTickCount - _lastTopFrameClickTickCount < 300)
                    ToggleMaximize = true;
            }

            _lastTopFrameClickTickCount = nowTickCount;

            // A press on the canvas background skips hit testing, so _isDraggable stays false and
            // neither drag nor maximize follows.
            if (!e.Source.Equals(this))
            {
                _startPoint = e.GetPosition(this);

                // The point is taken relative to the event source because the hit test runs on
                // that element's subtree. The callback collects every visual under the point into
                // hitResultsList, which is cleared afterward so results don't carry over to the
                // next press.
                Point hitTestPoint = e.GetPosition((UIElement)e.Source);

                // Perform the hit test against a given portion of the visual object tree.
                VisualTreeHelper.HitTest((UIElement)e.Source, null,
                    new HitTestResultCallback(SubFrameHitTestResult),
                    new PointHitTestParameters(hitTestPoint));

                if (hitResultsList != null && hitResultsList.Count > 0)
                {
                    // Find the isDraggable== true Dependency Object
                    foreach (DependencyObject dependencyChildElement in hitResultsList)
                    {
                        if ((bool)dependencyChildElement.GetValue(SubFrame.IsDraggableProperty))
                        {
                            _isDraggable = true;
                            break;
                        }
                    }
                }

                hitResultsList.Clear();
            }

            if (_isDraggable)
            {
                if (ToggleMaximize)
                {
                    // A double press acts only on a BigSubFrame whose maximize is enabled, and
                    // then returns without starting a drag. In every other case the press does
                    // nothing.
                    if (e.Source is BigSubFrame)
                    {
                        BigSubFrame bigSubFrame = (BigSubFrame)e.Source;
                        if (bigSubFrame.IsEnableMaximize)
                        {
                            if (bigSubFrame.IsMaximized)
                                bigSubFrame.Maximize(false);
                            else
                                bigSubFrame.Maximize(true);

                            return;
                        }
                    }
                }
                else
                {
                    // e.Source must itself be the SubFrame, not an element inside it, and the
                    // frame must allow moving.
                    if (e.Source is SubFrame)
                    {
                        SubFrame clickSourceSubFrame = (SubFrame)e.Source;

                        if (clickSourceSubFrame.IsMovable)
                        {
                            _originalSubFrame = clickSourceSubFrame;
                            if (_originalSubFrame != null)
                            {
                                int originalZIndex = Canvas.GetZIndex(_originalSubFrame);

                                // Capture keeps move and button-up events coming to this canvas
                                // even when the pointer leaves it.
                                CaptureMouse();
                            }
                        }
                    }
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Button-up ends the drag whenever a frame was captured, even if the pointer never
            // moved, and marks the event handled.
            if (_originalSubFrame != null)
            {
                DragFinished(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Pulls every SubFrame back into the space left after a resize. The available size is the
        /// RenderSize of the Canvas found by VisualTreeSearch.FindByParentType, or of this canvas
        /// if none is found, minus this canvas's margins. Example: width 800 and LeftMargin 50 cap
        /// Left at 750, and a frame 300 wide with RightMargin 40 gets a Left of at least -260.
        /// </summary>
        public void UpdateSizeChanged()
        {
            Canvas findParentCanvas = (Canvas)VisualTreeSearch.FindByParentType(this, typeof(Canvas));
            Size currentBigFrameSize = this.RenderSize;

            if (findParentCanvas != null)
                currentBigFrameSize = findParentCanvas.RenderSize;

            currentBigFrameSize.Width = currentBigFrameSize.Width - (this.Margin.Left + this.Margin.Right);
            currentBigFrameSize.Height = currentBigFrameSize.Height - (this.Margin.Top + this.Margin.Bottom);

            foreach (System.Windows.UIElement child in this.Children)
            {
                SubFrame currentSubFrame = child as SubFrame;
                if (currentSubFrame != null)
                {
                    double newLeftPosition = currentSubFrame.Left;
                    double newTopPosition = currentSubFrame.Top;

                    if (newLeftPosition + currentSubFrame.RenderSize.Width < currentSubFrame.FrameDragMargin.RightMargin)
                        currentSubFrame.Left = (currentSubFrame.FrameDragMargin.RightMargin - currentSubFrame.RenderSize.Width);

                    if (currentBigFrameSize.Width - currentSubFrame.FrameDragMargin.LeftMargin < newLeftPosition)
                        currentSubFrame.Left = (currentBigFrameSize.Width - currentSubFrame.FrameDragMargin.LeftMargin);

                    if (currentBigFrameSize.Height - currentSubFrame.FrameDragMargin.TopMargin < newTopPosition)
                        currentSubFrame.Top = (currentBigFrameSize.Height - currentSubFrame.FrameDragMargin.TopMargin);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);




            if (e.LeftButton == MouseButtonState.Pressed && _originalSubFrame != null)
            {
                Point currentPosition = Mouse.GetPosition(this);

                // The first move only starts the drag. DragStarted already applies this position,
                // so the method returns.
                if (!_isDragging)
                {
                    DragStarted(currentPosition);
                    return;
                }

                if (_isDragging)
                {
                    DragMoved(currentPosition);
                }
            }
        }

        private void DragStarted(Point currentPosition)
        {
            _isDragging = true;
            _originalLeftPosition = _originalSubFrame.Left;
            _originalTopPosition = _originalSubFrame.Top;
            DragMoved(currentPosition);
        }

        private void DragMoved(Point currentPosition)
        {
            // Example: pressed at (100,100), pointer now at (130,90), frame started at Left 200
            // and Top 50. This gives Left 230 and Top 40 before clamping.
            double newLeftPosition = currentPosition.X - _startPoint.X + _originalLeftPosition;
            double newTopPosition = currentPosition.Y - _startPoint.Y + _originalTopPosition;

            Canvas findParentCanvas = (Canvas)VisualTreeSearch.FindByParentType(this, typeof(Canvas));
            Size currentBigFrameSize = this.RenderSize;

            if (findParentCanvas != null)
                currentBigFrameSize = findParentCanvas.RenderSize;

            currentBigFrameSize.Width = currentBigFrameSize.Width - (this.Margin.Left + this.Margin.Right);
            currentBigFrameSize.Height = currentBigFrameSize.Height - (this.Margin.Top + this.Margin.Bottom);

            // Left is clamped so that at least LeftMargin of the frame stays visible at the left
            // edge and RightMargin at the right edge. Example: width 400 and LeftMargin 60 give a
            // minimum Left of -340. The bottom check later keeps TopMargin of the frame above the
            // bottom edge.
            if (newLeftPosition + _originalSubFrame.RenderSize.Width - _originalSubFrame.FrameDragMargin.LeftMargin < 0)
                newLeftPosition = _originalSubFrame.FrameDragMargin.LeftMargin - _originalSubFrame.RenderSize.Width;
            else if (newLeftPosition + _originalSubFrame.FrameDragMargin.RightMargin > currentBigFrameSize.Width)
                newLeftPosition = currentBigFrameSize.Width - _originalSubFrame.FrameDragMargin.RightMargin;

            // When the top goes below 0:
            // 1. A MessageBoxFrame is kept at 5.
            // 2. A BigSubFrame is kept at 0.
            // 3. Other SubFrames may be dragged freely.
            if (newTopPosition < 0 && _originalSubFrame is MessageBoxFrame)
                newTopPosition = 5;
            else if (newTopPosition < 0 && _originalSubFrame is BigSubFrame)
                newTopPosition = 0;
            else if (newTopPosition + _originalSubFrame.FrameDragMargin.TopMargin > currentBigFrameSize.Height)
                newTopPosition = currentBigFrameSize.Height - _originalSubFrame.FrameDragMargin.TopMargin;

            // Both coordinates are written after clamping, and then CallDragMoved tells the frame
            // it moved.
            _originalSubFrame.Left = newLeftPosition;
            _originalSubFrame.Top = newTopPosition;

            _originalSubFrame.CallDragMoved();
        }

        private void DragFinished(bool canceled)
        {
            // Releases the capture taken in OnMouseLeftButtonDown. Clearing both fields means the
            // next press must set up a new drag.
            Mouse.Capture(null);

            if (_isDragging)
            {
                _originalSubFrame = null;
            }

            _isDragging = false;
            _originalSubFrame = null;
        }
    }
}
