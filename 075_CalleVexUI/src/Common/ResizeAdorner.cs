/*
 * Lets the user resize a SubFrame on a Canvas by dragging its edges and corners. OnRender lays
 * twelve transparent hit rectangles around the frame. Each mouse move without a pressed button
 * finds the rectangle under the pointer and sets a matching cursor, but only when a hit test shows
 * that this frame is the topmost frame at that point. Pressing the left button captures the mouse.
 * Later moves go through UpdateSize to UpdateWidth and UpdateHeight, which change the frame's
 * Width, Height and Canvas position within limits taken from MainCanvasSize. The MainFrame
 * ancestor, found once the frame has loaded, supplies the coordinates for those checks.
 */
using CalleVex.UI.Controls;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// The adorned element must be a SubFrame that sits on a Canvas, because the code reads and
    /// writes Canvas.Left, Canvas.Top, Width and Height on it directly.
    /// </summary>
    public class ResizeAdorner : Adorner
    {
        /// <summary>
        /// Values 0 to 11 double as indexes into _resizeSpots and are read back from those indexes
        /// by a cast, so this order must match the assignments in OnRender. None (12) means no
        /// spot. Each corner has two entries, one horizontal and one vertical strip, which together
        /// form an L and resize the same way.
        /// </summary>
        enum ResizeSpot
        {
            TopLeft1,
            TopLeft2,
            Top,
            TopRight1,
            TopRight2,
            Right, 
            BottomRight1, 
            BottomRight2, 
            Bottom,
            BottomLeft1,
            BottomLeft2,
            Left,
            None,
        }

        /// <summary>
        /// Hit rectangles in adorner coordinates, rebuilt from the element's desired size on every
        /// OnRender call.
        /// </summary>
        private readonly Rect[] _resizeSpots = new Rect[12];

        SubFrame _adornedSubFrame = null;

        /// <summary>
        /// Set only by the hover branch of OnPreviewMouseMove, which runs while no button is down,
        /// so the spot stays fixed for the whole drag.
        /// </summary>
        private ResizeSpot _currentClickedResizeSpot = ResizeSpot.None;

        private bool _isWidthResizable = true;
        public bool IsWidthResizable
        {
            get { return _isWidthResizable; }
            set { _isWidthResizable = value; }

        }

        private bool _isHeightResizable = true;
        public bool IsHeightResizable
        {
            get { return _isHeightResizable; }
            set { _isHeightResizable = value; }
        }

        /// <summary>
        /// _maxSize starts at 300x300, but whenever MainCanvasSize is known the Point overloads of
        /// UpdateWidth and UpdateHeight recompute it from MainCanvasSize and the current Canvas
        /// position.
        /// </summary>
        Size _maxSize = new Size(300, 300);
        Size _minSize = new Size(200, 26);//Adorner 추가로 높이 26에서 더 줄어들지 않는다.
        /// <summary>
        /// _startDragPoint is fixed when the button is pressed and serves the left and top edges;
        /// _lastDragPoint follows every move and serves the right and bottom edges.
        /// </summary>
        Point _startDragPoint;

        /// <summary>
        /// True from a press on a resize spot until the release, or until the pointer leaves
        /// MainFrame during a drag.
        /// </summary>
        bool _isMouseDown = false;

        Point _lastDragPoint;

        Size _mainCanvasSize = new Size(0, 0);
        /// <summary>
        /// 웹페이지 캡쳐, 동영상 라이브러리 등에 의해 Resizing된 MainCanavasSize값이 있으면,
        /// 그값을 계산에 사용함.
        /// </summary>
        public Size MainCanvasSize
        {
            get { return _mainCanvasSize; }
            set { _mainCanvasSize = value; }
        }

        /// <summary>
        /// 메인 프레임이 Resizing될때 Adjusting을 하기 위한 마진값(Width)
        /// </summary>
        Size _mainFrameResizeMargin = new Size(20, 70);

        /// <summary>
        /// Ancestor named MainFrame, found on Loaded. Until then PointIsCurrentFrame returns false,
        /// so hovering picks no spot.
        /// </summary>
        UIElement _mainFrameElement;

        /// <summary>
        /// 최소 Width를 Adorner에서 구해서 설정하는것이 아니라, 설정인자로 받을 경우 설정.
        /// </summary>
        public double MinWidth
        {
            // Replaces the default minimum width of 200 used by both UpdateWidth overloads.
            set { _minSize.Width = value; }
        }

        /// <summary>
        /// 최소 Height를 Adorner에서 구해서 설정하는것이 아니라, 설정인자로 받을 경우 설정.
        /// </summary>
        public double MinHeight
        {
            // Replaces the default minimum height of 26 used by both UpdateHeight overloads.
            set { _minSize.Height = value; }
        }

        /// <summary>
        /// The adorner copies the frame's z-index so it stacks together with the frame; the
        /// MainFrame lookup waits for the frame's Loaded event.
        /// </summary>
        public ResizeAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _adornedSubFrame = adornedElement as SubFrame;

            Panel.SetZIndex(this, Panel.GetZIndex(_adornedSubFrame));            

            _adornedSubFrame.Loaded += new RoutedEventHandler(OnSubFrameLoaded);            
        }

        public void DisposeAdorner()
        {
            // Removing a newly created delegate still detaches the handler, because delegates
            // compare equal by target and method.
            _adornedSubFrame.Loaded -= new RoutedEventHandler(OnSubFrameLoaded);
            _adornedSubFrame = null;           
        }

        protected void OnSubFrameLoaded(object sender, RoutedEventArgs args)
        {            
            // Walks up the visual tree from the frame to the control named MainFrame; hovering and
            // dragging both use the result for pointer coordinates and hit tests.
            _mainFrameElement = VisualTreeSearch.FindParentControlOfName(_adornedSubFrame, "MainFrame") as UIElement;            
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // A spot must already have been chosen by the hover move that came before this press.
            if (_isMouseDown == false &&
                _currentClickedResizeSpot != ResizeSpot.None &&
                _adornedSubFrame.IsEnabled) // Application이 Busy 모드에 있을 경우는 Resizing을 하지 않도록 한다.            
            {
                _isMouseDown = true;
                _startDragPoint = e.GetPosition(this);
                _lastDragPoint = _startDragPoint;
                // Capturing the mouse keeps moves and the button release coming to the adorner
                // after the pointer leaves the narrow hit strips.
                this.CaptureMouse();                
            }      
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            if (_isMouseDown == true)
            {
                _isMouseDown = false;
                Mouse.Capture(null);
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point point = e.GetPosition(this);

            if (_adornedSubFrame.IsEnabled) // Application이 Busy 모드에 있을 경우는 Resizing을 하지 않도록 한다.
            {
                if (_isMouseDown == false)
                {
                    // Cleared first so that a pointer over another frame ends with no spot and an
                    // arrow cursor.
                    _currentClickedResizeSpot = ResizeSpot.None;

                    // The point is taken in MainFrame coordinates because the hit test runs
                    // against MainFrame.
                    if (this.PointIsCurrentFrame(e.GetPosition(_mainFrameElement)) == false)
                    {
                        this.UpdateCursor(_currentClickedResizeSpot);
                        return;
                    }


                    // The first rectangle that contains the point wins, checked in enum order, and
                    // its index is cast back to ResizeSpot.
                    for (int i = 0; i < _resizeSpots.Length; i++)
                    {
                        if (_resizeSpots[i].Contains(point))
                        {
                            _currentClickedResizeSpot = (ResizeSpot)i;
                            this.UpdateCursor(_currentClickedResizeSpot);
                            return;
                        }
                    }
                    return;
                }
                else
                {
                    Point pointMainFrame = e.GetPosition(_mainFrameElement);
                    // MainFrame's Width and Height properties bound the drag; leaving that
                    // rectangle ends the drag just as a release would.
                    Rect mainFrameRect = new Rect(0, 0, (double)(_mainFrameElement.GetValue(FrameworkElement.WidthProperty)), (double)_mainFrameElement.GetValue(FrameworkElement.HeightProperty));

                    if (!mainFrameRect.Contains(pointMainFrame))
                    {
                        _isMouseDown = false;
                        Mouse.Capture(null);
                        return;
                    }

                    // point is in adorner coordinates, the same space as _startDragPoint and
                    // _lastDragPoint.
                    UpdateSize(_currentClickedResizeSpot, point);

                    return;
                }                   
            }
            
            // Reached only when the frame is disabled, and drops any hovered spot.
            _currentClickedResizeSpot = ResizeSpot.None;
            this.UpdateCursor(_currentClickedResizeSpot);
        }
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);                                               

            // With thumbSize 4 and thumbFactor 6, each corner strip is 4 by 24 and each edge strip
            // is 4 thick, centred on the border. Edge strips start 22 in from the corners
            // horizontally and 26 in vertically.
            const double thumbSize = 4;
            const double thumbFactor = 6;

            // Taking 50 off the height and 26 off the width gives the box the strips surround.
            // Example: a desired size of 300x150 gives 274x100, so Top spans x 22 to 252 and Right
            // spans y 26 to 74.
            Size clientSize = AdornedElement.DesiredSize;
            if( clientSize.Height >= 50)
                clientSize.Height -= 50/*RowDefinition을 2개쓰고있기 때문에*/;

            if (clientSize.Width >= 26)
                clientSize.Width -= 26;
            Rect clientRect = new Rect(clientSize);            

            _resizeSpots[(int)ResizeSpot.TopLeft1] = new Rect(new Point(-thumbSize / 2, thumbSize / 2), new Size(Math.Max(thumbSize, 0), Math.Max(thumbFactor * thumbSize, 0)));
            _resizeSpots[(int)ResizeSpot.TopLeft2] = new Rect(new Point(-thumbSize / 2, -thumbSize / 2), new Size(Math.Max(thumbFactor * thumbSize, 0), Math.Max(thumbSize, 0)));

            // Math.Max keeps an edge length at zero rather than negative when the box is smaller
            // than the two corner allowances.
            _resizeSpots[(int)ResizeSpot.Top] = new Rect(new Point(thumbSize * (thumbFactor - 0.5), -thumbSize / 2), 
                new Size(Math.Max(clientRect.Width - 2 * (thumbSize * (thumbFactor - 0.5)), 0), Math.Max(thumbSize, 0)));

            _resizeSpots[(int)ResizeSpot.TopRight1] = new Rect(new Point(clientRect.Width - thumbSize * (thumbFactor - 0.5), -thumbSize / 2), new Size(Math.Max(thumbFactor * thumbSize, 0), Math.Max(thumbSize, 0)));
            _resizeSpots[(int)ResizeSpot.TopRight2] = new Rect(new Point(clientRect.Width - thumbSize / 2, thumbSize / 2), new Size(Math.Max(thumbSize, 0), Math.Max(thumbFactor * thumbSize, 0)));

            _resizeSpots[(int)ResizeSpot.Right] = new Rect(new Point(clientRect.Width - thumbSize / 2, thumbSize * (thumbFactor + 0.5)), 
                new Size(Math.Max(thumbSize, 0), Math.Max(clientRect.Height - 2 * (thumbSize * (thumbFactor + 0.5)), 0)));

            _resizeSpots[(int)ResizeSpot.BottomRight1] = new Rect(new Point(clientRect.Width - thumbSize / 2, clientRect.Height - thumbSize * (thumbFactor + 0.5)), new Size(Math.Max(thumbSize, 0), Math.Max(thumbFactor * thumbSize ,0)));
            _resizeSpots[(int)ResizeSpot.BottomRight2] = new Rect(new Point(clientRect.Width - thumbSize * (thumbFactor - 0.5), clientRect.Height - thumbSize / 2), new Size(Math.Max(thumbFactor * thumbSize, 0), Math.Max(thumbSize, 0)));            

            _resizeSpots[(int)ResizeSpot.Bottom] = new Rect(new Point(thumbSize * (thumbFactor - 0.5), clientRect.Height - thumbSize / 2),
                new Size(Math.Max(clientRect.Width - 2 * (thumbSize * (thumbFactor - 0.5)), 0), Math.Max(thumbSize, 0)));

            _resizeSpots[(int)ResizeSpot.BottomLeft1] = new Rect(new Point(-thumbSize / 2, clientRect.Height - thumbSize / 2), new Size(Math.Max(thumbFactor * thumbSize, 0), Math.Max(thumbSize, 0)));            
            _resizeSpots[(int)ResizeSpot.BottomLeft2] = new Rect(new Point(-thumbSize / 2, clientRect.Height - thumbSize * (thumbFactor + 0.5)), new Size(Math.Max(thumbSize, 0), Math.Max(thumbFactor * thumbSize, 0)));

            _resizeSpots[(int)ResizeSpot.Left] = new Rect(new Point(-thumbSize / 2, thumbSize * (thumbFactor + 0.5)),
                new Size(Math.Max(thumbSize, 0), Math.Max(clientRect.Height - 2 * (thumbSize * (thumbFactor + 0.5)), 0)));

            for (int i = 0; i < _resizeSpots.Length; i++)
            {
                // A transparent brush, unlike a null one, makes each strip hit-testable, so the
                // adorner receives mouse events there while drawing nothing visible.
                drawingContext.DrawRectangle(new SolidColorBrush(Colors.Transparent), null, _resizeSpots[i]);
            }

            this.FocusVisualStyle = null;
        }  
 
        /// <summary>
        /// 해당 point가 현재 Adorner가 걸려있는 현재 UI SubFrame의 찐 frame영역이지 체크함.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool PointIsCurrentFrame(Point point)
        {
            // Returns true only when the topmost visual under the point inside MainFrame belongs
            // to this adorned frame, so a frame stacked above it blocks the match. Returns false
            // while MainFrame is still unknown.
            if (_mainFrameElement != null)
            {
                HitTestResult hTestResult = VisualTreeHelper.HitTest(_mainFrameElement, point);

                UIElement hitTestUIHit = null;

                if (hTestResult != null)
                {
                    hitTestUIHit = hTestResult.VisualHit as UIElement;
                    if (hitTestUIHit != null)
                    {
                        // The nearest ancestor named SubFrame is compared by reference with the
                        // adorned frame.
                        UIElement parentSubFrameFind = VisualTreeSearch.FindParentControlOfName(hitTestUIHit, "SubFrame") as UIElement;

                        if (parentSubFrameFind == this._adornedSubFrame)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Left and top edges use the offset from _startDragPoint and go to the overloads that also
        /// move Canvas.Left or Canvas.Top. Right and bottom edges use the step since _lastDragPoint
        /// and go, with the pointer, to the overloads that clamp against the canvas. Current size
        /// and position are read again on every move.
        /// </summary>
        private void UpdateSize(ResizeSpot resizeSpot, Point point)
        {            
            double width = (double)AdornedElement.GetValue(FrameworkElement.WidthProperty);
            double height = (double)AdornedElement.GetValue(FrameworkElement.HeightProperty);
            double left = Canvas.GetLeft(AdornedElement);
            double top = Canvas.GetTop(AdornedElement);
            switch (resizeSpot)
            {
                case ResizeSpot.TopLeft1:
                case ResizeSpot.TopLeft2:
                    {
                        // Example: start X of 2 and pointer X of -8 give width + 10 and left - 10,
                        // so the left edge moves out by 10 while the right edge stays put.
                        this.UpdateWidth(width + (_startDragPoint.X - point.X), left + (point.X - _startDragPoint.X));
                        this.UpdateHeight(height + (_startDragPoint.Y - point.Y), top + (point.Y - _startDragPoint.Y));
                    }
                    break;
                case ResizeSpot.Top:
                    {
                        this.UpdateHeight(height + (_startDragPoint.Y - point.Y), top + (point.Y - _startDragPoint.Y));
                        break;
                    }
                case ResizeSpot.TopRight1:
                case ResizeSpot.TopRight2:
                    {
                        // Width uses the step from the last point and height uses the offset from
                        // the start. Example: width 250, last X 240 and pointer X 250 give 260;
                        // _lastDragPoint then moves, so the next move adds only its own step.
                        this.UpdateWidth(width - (_lastDragPoint.X - point.X), point);
                        this.UpdateHeight(height + (_startDragPoint.Y - point.Y), top + (point.Y - _startDragPoint.Y));
                        _lastDragPoint = point;
                        break;
                    }
                case ResizeSpot.Right:
                    {
                        this.UpdateWidth(width - (_lastDragPoint.X - point.X), point);                       
                        _lastDragPoint = point;
                        break;
                    }
                case ResizeSpot.BottomRight1:
                case ResizeSpot.BottomRight2:
                    {
                        this.UpdateWidth(width - (_lastDragPoint.X - point.X), point);
                        this.UpdateHeight(height - (_lastDragPoint.Y - point.Y), point);
                        _lastDragPoint = point;                        
                        break;
                    }
                case ResizeSpot.Bottom:
                    {
                        this.UpdateHeight(height - (_lastDragPoint.Y - point.Y), point);
                        _lastDragPoint = point;                        
                        break;
                    }
                case ResizeSpot.BottomLeft1:
                case ResizeSpot.BottomLeft2:
                    {
                        // Width uses the offset from the start point here, and height uses the
                        // step from the last point.
                        this.UpdateWidth(width + (_startDragPoint.X - point.X), left + (point.X - _startDragPoint.X));
                        this.UpdateHeight(height - (_lastDragPoint.Y - point.Y), point);
                        _lastDragPoint = point;                      
                        break;
                    }
                case ResizeSpot.Left:
                    {
                        this.UpdateWidth(width + (_startDragPoint.X - point.X), left + (point.X - _startDragPoint.X));                        
                        break;
                    }
            }            
        }

        private void UpdateCursor(ResizeSpot resizeSpot)
        {
            // Only the ar-AE culture swaps the two diagonal cursors; every other culture uses NWSE
            // for top-left and bottom-right.
            bool isArabic = CalleVex.Common.Util.RegistryManager.LanguageCulture.ToString().Equals("ar-AE");

            //Example : TopLeft1+TopLeft2를 Drag해서 Resize하는 것과 같다.
            //Width Resizing가능, Height Resizing 불가능일 경우 
            //=> Height Size만 Resizing되기 때문에 TopLeft1+TopLeft2에 대해서 CursorUpDown이 표현된되도록 함            
            switch (resizeSpot)
            {
                case ResizeSpot.TopLeft1:
                case ResizeSpot.TopLeft2:
                    {                        
                        if (!IsWidthResizable)
                            this.Cursor = Cursors.SizeNS;
                        else if (!IsHeightResizable)
                            this.Cursor = Cursors.SizeWE;
                        else
                            this.Cursor = isArabic ? Cursors.SizeNESW : Cursors.SizeNWSE;
                    }
                    break;
                // An edge spot shows an arrow when its single axis is locked, because dragging it
                // would change nothing.
                case ResizeSpot.Top:
                    {
                        if (!IsHeightResizable)
                            this.Cursor = Cursors.Arrow;
                        else
                            this.Cursor = Cursors.SizeNS;
                        break;
                    }
                case ResizeSpot.TopRight1:
                case ResizeSpot.TopRight2:
                    {
                        if (!IsWidthResizable)
                            this.Cursor = Cursors.SizeNS;
                        else if (!IsHeightResizable)
                            this.Cursor = Cursors.SizeWE;
                        else
                            this.Cursor = isArabic ? Cursors.SizeNWSE : Cursors.SizeNESW;
                        break;
                    }
                case ResizeSpot.Right:
                    {
                        if (!IsWidthResizable)
                            this.Cursor = Cursors.Arrow;
                        else
                            this.Cursor = Cursors.SizeWE;
                        break;
                    }
                case ResizeSpot.BottomRight1:
                case ResizeSpot.BottomRight2:
                    {
                        if (!IsWidthResizable)
                            this.Cursor = Cursors.SizeNS;
                        else if (!IsHeightResizable)
                            this.Cursor = Cursors.SizeWE;
                        else
                            this.Cursor = isArabic ? Cursors.SizeNESW : Cursors.SizeNWSE;
                        break;
                    }
                case ResizeSpot.Bottom:
                    {
                        if (!IsHeightResizable)
                            this.Cursor = Cursors.Arrow;
                        else
                            this.Cursor = Cursors.SizeNS;
                        break;
                    }
                case ResizeSpot.BottomLeft1:
                case ResizeSpot.BottomLeft2:
                    {
                        if (!IsWidthResizable)
                            this.Cursor = Cursors.SizeNS;
                        else if (!IsHeightResizable)
                            this.Cursor = Cursors.SizeWE;
                        else
                            this.Cursor = isArabic ? Cursors.SizeNWSE : Cursors.SizeNESW;
                        break;
                    }
                case ResizeSpot.Left:
                    {
                        if (!IsWidthResizable)
                            this.Cursor = Cursors.Arrow;
                        else
                            this.Cursor = Cursors.SizeWE;
                        break;
                    }
                // None and any other value reset the cursor to the arrow.
                default:
                    {
                        this.Cursor = Cursors.Arrow;
                        break;
                    }
            }
        }

        /// <summary>
        /// Width값 조정.
        /// 원래 _mainCanvasSize을 이용할 수 없지만, 웹캡쳐동영상라이브러리Resize의 영향으로 Adorner가 Canvas크기를 넘어선 크기를 인식하는 문제로 _mainCanvasSize 를 넣음.
        /// </summary>
        /// <param name="newwidth">resize 할 width</param>
        /// <param name="point">마우스 좌표</param>
        private void UpdateWidth(double newwidth, Point point)
        {
            if (!IsWidthResizable) return;                       

            double adornerR, adornerL;
            double curWidth = (double)AdornedElement.GetValue(FrameworkElement.WidthProperty);
            adornerR = Canvas.GetLeft(AdornedElement) + curWidth; // adorner 오른쪽 위치
            adornerL = Canvas.GetLeft(AdornedElement); // left의 위치

            //Resizing이 작아지는 경우.Margin 비율값을 넘어버리면. 아래와 같은 경우 resize 못하도록 막는 코드.
            if (newwidth < curWidth)
            {
                // Shrinking is refused when the right edge is within 20 of the canvas's left side,
                // or the left edge is within 20 of the canvas width.
                if (adornerR <= _mainFrameResizeMargin.Width || adornerL > _mainCanvasSize.Width - _mainFrameResizeMargin.Width)
                    return;
            }

            //리사이즈 될때, 현재 Panel 크기를 구해서 Max width를 설정함.
            //점점 Panel이 작아지는 상황에서 MaxWidth를 점점 작아지게 해줌.
            if (_mainCanvasSize.Width != 0)
            {
                // Example: a canvas 800 wide and Left 500 give a maximum of 300, so the frame
                // cannot reach past the canvas's right side.
                _maxSize.Width = _mainCanvasSize.Width - Canvas.GetLeft(AdornedElement);
            }

            //Panel size가 이상하게 계산되어 크게 나오는 경우가 있어 아래와 같은 코드를 추가함.
            if (_maxSize.Width > _mainCanvasSize.Width)
            {
                // The maximum can exceed the canvas width when Left is negative; this caps it.
                _maxSize.Width = _mainCanvasSize.Width;
            }
            

            // newWidth는 TestFrame Width를 뜻하며
            // point.x는 adorner(resize spot이 있는 box)를 가리킨다.
            if (newwidth >= _minSize.Width && point.X >= _minSize.Width && newwidth <= _maxSize.Width && point.X <= _maxSize.Width)
            {
                // The width follows directly only when both the requested width and the pointer's
                // X are in range. Otherwise it snaps to the maximum if either value is above it,
                // and to the minimum if not. Example: min 200 and max 300 turn a request of 320
                // into 300 and a request of 180 into 200.
                AdornedElement.SetValue(FrameworkElement.WidthProperty, newwidth);
                return;
            }

            //Panel의 Max Width 크기를 넘을 경우 max size로 Set 한다.
            if (!(newwidth <= _maxSize.Width && point.X <= _maxSize.Width))
                AdornedElement.SetValue(FrameworkElement.WidthProperty, _maxSize.Width);
            else
                //Panel의 Min Width 크기 보다 작을 경우 _minSize로 Set 한다.
                AdornedElement.SetValue(FrameworkElement.WidthProperty, _minSize.Width);            
        }

        /// <summary>
        /// width, left 크기에 대해서 resize한다.(left 값은 왼쪽으로 옮겨줄 때 값을 인지하여서 움직여줌)
        /// 원래 _mainCanvasSize을 이용할 수 없지만, 웹캡쳐동영상라이브러리Resize의 영향으로 Adorner가 Canvas크기를 넘어선 크기를 인식하는 문제로 _mainCanvasSize 를 넣음.
        /// </summary>
        /// <param name="newwidth"></param>
        /// <param name="newleft"></param>
        private void UpdateWidth(double newwidth, double newleft)
        {
            if (!IsWidthResizable) return;

            double adornerR, adornerL;
            double nowWidth = (double)(AdornedElement.GetValue(FrameworkElement.WidthProperty));

            adornerR = Canvas.GetLeft(AdornedElement) + nowWidth; // adorner 오른쪽 위치
            adornerL = Canvas.GetLeft(AdornedElement); // left의 위치

            //Resizing이 작아지는 경우.Margin 비율값을 넘어버리면. 아래와 같은 경우 resize 못하도록 막는 코드.
            if (newwidth < nowWidth)
            {
                // Same shrink guard as the other overload.
                if (adornerR <= _mainFrameResizeMargin.Width || adornerL > _mainCanvasSize.Width - _mainFrameResizeMargin.Width)
                    return;
            }

            // Accepted when the width reaches the minimum and the left edge stays at or right of
            // the canvas origin.
            if (newwidth >= _minSize.Width && newleft >= 0) 
            {
                // 테스트프레임의 width는 Panel보다 커질 수 없다.
                if (newwidth > _mainCanvasSize.Width)
                {                    
                    // A width beyond the canvas width is capped to it, with Left chosen to keep
                    // the current right edge. Example: right edge 900 and canvas width 800 give
                    // Left 100.
                    Canvas.SetLeft(AdornedElement, adornerR - _mainCanvasSize.Width);
                    AdornedElement.SetValue(FrameworkElement.WidthProperty, _mainCanvasSize.Width);                    
                }
                else // 크기 조절 정상
                {                  
                    Canvas.SetLeft(AdornedElement, newleft);
                    AdornedElement.SetValue(FrameworkElement.WidthProperty, newwidth);
                }
            }
            else
            {

                // The fallback keeps the right edge fixed. A negative left pins Left to 0 and
                // stretches the width to the old right edge; otherwise the width drops to the
                // minimum. Example: Left 50, width 210 and minimum 200 give Left 60 and width 200.
                double width = (double)AdornedElement.GetValue(FrameworkElement.WidthProperty);
                double left = Canvas.GetLeft(AdornedElement);

                if(newleft < 0)
                {									
                    Canvas.SetLeft(AdornedElement, 0);
                    AdornedElement.SetValue(FrameworkElement.WidthProperty, left + width);
                }
                else
                {
                    Canvas.SetLeft(AdornedElement, left + (width - _minSize.Width));
                    AdornedElement.SetValue(FrameworkElement.WidthProperty, _minSize.Width);
                }
            }
        }

        /// <summary>
        /// height값 조정
        /// 원래 _mainCanvasSize을 이용할 수 없지만, 웹캡쳐동영상라이브러리Resize의 영향으로 Adorner가 Canvas크기를 넘어선 크기를 인식하는 문제로 _mainCanvasSize 를 넣음.
        /// </summary>
        /// <param name="newheight">height size</param>
        /// <param name="p">좌표 값</param>
        private void UpdateHeight(double newheight, Point p)
        {
            if (!IsHeightResizable) return;

            double adornerR;
            // nowWidth holds the current height and adornerR holds the top edge.
            double nowWidth = (double)AdornedElement.GetValue(FrameworkElement.HeightProperty);

            adornerR = Canvas.GetTop(AdornedElement); // top의 위치            
                    
            // Shrinking is refused only when the top lies within 70 of the canvas height.
            if (newheight < nowWidth && adornerR > _mainCanvasSize.Height - _mainFrameResizeMargin.Height)
                return;

            if (_mainCanvasSize.Height != 0)
            {
                // The maximum height is the space below the top edge. Example: a canvas 600 high
                // and top 450 give 150.
                _maxSize.Height = _mainCanvasSize.Height - Canvas.GetTop(AdornedElement);
            }

            if (_maxSize.Height > _mainCanvasSize.Height)
            {
                _maxSize.Height = _mainCanvasSize.Height;
            }

            // Same rule as for width: height and pointer Y must both be in range; otherwise the
            // height snaps to the maximum when either value exceeds it, and to the minimum if not.
            if (newheight >= _minSize.Height && p.Y >= _minSize.Height && newheight <= _maxSize.Height && p.Y <= _maxSize.Height) 
            {
                AdornedElement.SetValue(FrameworkElement.HeightProperty, newheight);
                return;
            }

            if (!(newheight <= _maxSize.Height && p.Y <= _maxSize.Height))
                AdornedElement.SetValue(FrameworkElement.HeightProperty, _maxSize.Height);
            else
                AdornedElement.SetValue(FrameworkElement.HeightProperty, _minSize.Height);

            return;
        }

        /// <summary>
        /// height, Top 크기를 재조정.
        /// 원래 _mainCanvasSize을 이용할 수 없지만, 웹캡쳐동영상라이브러리Resize의 영향으로 Adorner가 Canvas크기를 넘어선 크기를 인식하는 문제로 _mainCanvasSize 를 넣음.
        /// </summary>
        /// <param name="newheight"></param>
        /// <param name="newtop"></param>
        private void UpdateHeight(double newheight, double newtop)
        {
            if (!IsHeightResizable) return;            

            double adornerR;
            double nowWidth = (double)AdornedElement.GetValue(FrameworkElement.HeightProperty);
            adornerR = Canvas.GetTop(AdornedElement);

            //Margin 비율값을 넘어버리면.
            if (newheight < nowWidth)
            {
                if (adornerR > _mainCanvasSize.Height - _mainFrameResizeMargin.Height)
                    return;
            }

            // Unlike the width overload, no cap against the canvas height applies; only the
            // minimum and a non-negative top are checked.
            if (newheight >= _minSize.Height && newtop >= 0)
            {                
                Canvas.SetTop(AdornedElement, newtop);
                AdornedElement.SetValue(FrameworkElement.HeightProperty, newheight);                              
            }
            else
            {
                // The fallback keeps the bottom edge fixed. A negative top pins Top to 0 and
                // stretches the height to the old bottom; otherwise the height drops to the
                // minimum and Top moves down by the difference.
                double height = (double)AdornedElement.GetValue(FrameworkElement.HeightProperty);
                double top = Canvas.GetTop(AdornedElement);

                if (newtop < 0)
                {
                    Canvas.SetTop(AdornedElement, 0);
                    AdornedElement.SetValue(FrameworkElement.HeightProperty, top + height);
                }
                else
                {
                    Canvas.SetTop(AdornedElement, top + (height - _minSize.Height));
                    AdornedElement.SetValue(FrameworkElement.HeightProperty, _minSize.Height);
                }
            }
        }
    }
}
