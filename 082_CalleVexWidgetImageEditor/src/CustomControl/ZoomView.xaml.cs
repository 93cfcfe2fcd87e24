/*
 * Keeps a small navigator in step with a larger scrollable image view reached through MainUI. A
 * thumbnail of the whole image sits centred in ViewCanvas, and the NotFogRect box, outlined by
 * four lines, marks the part shown in the viewport. ImageScale and SetNewNotFogRect map scroll
 * offsets to thumbnail pixels, and clicks or drags on the thumbnail convert box positions back
 * into scroll offsets for DrawScrollView. A click outside the box animates it and scrolls only
 * when the storyboard completes, while a drag inside it scrolls on every move. The title bar drags
 * the whole control around its parent Grid with edge snapping.
 */
using CalleVex.UI.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;


namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// ZoomView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ZoomView : UserControl
    {
        #region Variables

        public const Int32 WM_NCLBUTTONDOWN = 161;
        public const Int32 HT_CAPTION = 2;
        /// <summary>
        /// Snap distance in pixels: when a title-bar drag brings the control within this distance
        /// of a parent edge, it jumps flush to that edge.
        /// </summary>
        const double minimummargin = 10f;

        /// <summary>
        /// Position of the control as fractions (0 to 1) of the free space in the parent Grid, so
        /// RefreshthisWindow can restore it after a resize. The ImageSource setter sets them to the
        /// bottom-left corner (0, 1), and each title-bar drag updates them.
        /// </summary>
        double xPosPercent;
        double yPosPercent;

        /// <summary>
        /// The latest box animation and its storyboard; each StartDrawRectAnimation replaces them,
        /// and ReleaseEvent unhooks their handlers.
        /// </summary>
        RectAnimation myRectAnimation;
        Storyboard ellipseStoryboard;
        /// <summary>
        /// Scroll offsets (Width is horizontal, Height is vertical) worked out by a click outside
        /// the box; ellipseStoryboard_Completed applies them once the animation ends.
        /// </summary>
        Size lastScrollSize;

        /// <summary>
        /// Edge-snap state for title-bar dragging. A flag is set when the control snaps to that
        /// edge and cleared once the control moves more than minimummargin away, so a snap fires
        /// once per approach. Left and bottom start true to match the bottom-left placement made by
        /// the ImageSource setter.
        /// </summary>
        bool blefthorizontalSticky = true;
        bool brighthorizontalSticky;
        bool btopverticalSticky;
        bool bbottomverticalSticky = true;

        /// <summary>
        /// Most setters and handlers return early while this is null, so the control does nothing
        /// until MainUI is assigned.
        /// </summary>
        ImageBase mainui = null;      

        /// <summary>
        /// Drag anchor: in ViewCanvas coordinates for box drags and in parent-Grid coordinates for
        /// window drags. Both move handlers refresh it after each event, so each delta covers only
        /// the latest move.
        /// </summary>
        Point clickPt;
        bool bMoveWindow = false;
        /// <summary>
        /// True while the box is being dragged. A press inside the box sets it, and it makes
        /// DrawRect redraw directly instead of animating. It is cleared on the next left press on
        /// the canvas or when the box animation completes.
        /// </summary>
        public bool bLbuttonDown = false;

        /// <summary>
        /// Per-axis divisor for the box size: the box is the thumbnail size divided by it, and
        /// values below 1 are treated as 1, so the box covers the whole axis.
        /// </summary>
        Size ImgScale = new Size(0, 0);
        BitmapSource imagesource = null;

        double imageAngleValue = 0f;

        /// <summary>
        /// Looked up once in SetImageAngle and cached.
        /// </summary>
        RotateTransform ImageAngle;

        public ImageBase MainUI
        {
            get { return mainui; }
            set { mainui = value; }
        }


        #endregion Variables

        #region Constructor

        /// <summary>
        /// Starts hidden with an empty box; the ImageScale setter shows the control once the image
        /// no longer fits the viewport.
        /// </summary>
        public ZoomView()
        {
            InitializeComponent();

            Visibility = Visibility.Hidden;
            NotFogRect.Rect = new Rect(0, 0, 0, 0);
            ImgScale.Width = ImgScale.Height = 0;

            // StartDrawRectAnimation targets the box by this name through
            // Storyboard.SetTargetName, so the name must be registered in gridMain's name scope,
            // the scope the storyboard is begun in.
            gridMain.RegisterName("NotfogRect", NotFogRect);

            lastScrollSize = new Size();
        }
        #endregion Constructor

        #region Event
        /// <summary>
        /// Unhooks the handlers from the latest animation and storyboard and drops both references.
        /// Removing with a new delegate works because delegates compare equal by target and method.
        /// </summary>
        public void ReleaseEvent()
        {
            if (myRectAnimation != null)
            {
                myRectAnimation.CurrentTimeInvalidated -= new EventHandler(myRectAnimation_CurrentTimeInvalidated);
                myRectAnimation = null;
            }

            if(ellipseStoryboard != null)
            {
                ellipseStoryboard.Completed -= new EventHandler(ellipseStoryboard_Completed);
                ellipseStoryboard = null;
            }
        }

        #endregion Event

        #region Properties

        /// <summary>
        /// Setting it rebuilds the box from the scroll view. The navigator is hidden when the whole
        /// extent fits the viewport, and it is shown, with its thumbnail refreshed, once it does
        /// not. The labels are updated, and the box follows HorizontalOffset and VerticalOffset.
        /// Without MainUI nothing is stored; without open image data only the stored value changes.
        /// </summary>
        public Size ImageScale
        {
            get { return ImgScale; }
            set
            {
                if (mainui == null)
                    return;

                ImgScale = value;
                if (mainui.ImageCanvas.OpenImageData == null)
                    return;

                double ImageScaleValue = mainui.ImageCanvas.ImageScaleValue;
                double ExtentWidth = mainui.ImageScrollView.ExtentWidth;
                double ExtentHeight = mainui.ImageScrollView.ExtentHeight;

                double Width = mainui.ImageScrollView.ViewportWidth;
                double Height = mainui.ImageScrollView.ViewportHeight;

                if (ExtentWidth <= Width && ExtentHeight <= Height) //이미지가 우리보기 보다 작은 경우
                    Visibility = Visibility.Hidden;
                else
                {
                    if (Visibility == Visibility.Hidden)
                    {
                        // The thumbnail is refreshed only on the change from hidden to visible,
                        // not on every scale change.
                        Visibility = Visibility.Visible;
                        mainui.ImageCanvas.RefreshNavigatorImageSource();
                    }
                }

                // 값의 단위를 수정하지 말고 같은 포맷으로 유지 해 주세요.
                szTitle.Content = string.Format("{0:G} * {1:G}", mainui.previewImage.ActualWidth, mainui.previewImage.ActualHeight);
                // Truncates toward zero: a scale of 1.257 shows as (125%).
                szRatioTitle.Content = string.Format("({0:D}%)", (int)(ImageScaleValue * 100));

                double offsetx, offsety, viewportx, viewporty;
                // Offsets of the centred thumbnail inside ViewCanvas; every box coordinate is
                // shifted by these.
                double tempx = (ViewCanvas.Width - FullImage.ActualWidth) / 2;
                double tempy = (ViewCanvas.Height - FullImage.ActualHeight) / 2;

                double temphw, temphh;
                // Example: a ViewCanvas width of 200 and a thumbnail width of 160 give tempx 20.
                // With ImgScale.Width 4, HorizontalOffset 500 and ExtentWidth 2000, offsetx =
                // 160*500/2000 + 20 = 60, and the box is 160/4 = 40 wide.
                if (ImgScale.Width < 1)
                {
                    viewportx = 1f;
                    offsetx = tempx;
                }
                else
                {
                    viewportx = ImgScale.Width;
                    offsetx = (FullImage.ActualWidth * mainui.ImageScrollView.HorizontalOffset) / mainui.ImageScrollView.ExtentWidth;
                    offsetx += tempx;

                    if (offsetx < tempx) offsetx = tempx;

                    temphw = (FullImage.ActualWidth / viewportx);
                    // Keeps the box inside the thumbnail's right edge. With HorizontalOffset 1900
                    // in the example, offsetx would be 172 and the right edge 212 > 180, so the
                    // box is pulled back to 140.
                    if (offsetx + temphw > tempx + FullImage.ActualWidth)
                        offsetx = (tempx + FullImage.ActualWidth) - temphw;
                }

                // Same mapping on the vertical axis.
                if (ImgScale.Height < 1)
                {
                    viewporty = 1f;
                    offsety = tempy;
                }
                else
                {
                    viewporty = ImgScale.Height;
                    offsety = (FullImage.ActualHeight * mainui.ImageScrollView.VerticalOffset) / mainui.ImageScrollView.ExtentHeight;
                    offsety += tempy;

                    if (offsety < tempy) offsety = tempy;

                    temphh = (FullImage.ActualHeight / viewporty);
                    if (offsety + temphh > tempy + FullImage.ActualHeight)
                        offsety = (tempy + FullImage.ActualHeight) - temphh;
                }
                double width = FullImage.ActualWidth / viewportx;
                double height = FullImage.ActualHeight / viewporty;

                NotFogRect.Rect = new Rect(offsetx, offsety, width, height);

                // The outline is four separate lines, so they must be redrawn whenever the box
                // changes; DrawRect, DrawRectfromImageCanvas and both animation handlers repeat
                // this redraw.
                LineGeometry_Left.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
                LineGeometry_Left.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);

                LineGeometry_Top.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
                LineGeometry_Top.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);

                LineGeometry_Right.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);
                LineGeometry_Right.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);

                LineGeometry_Bottom.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);
                LineGeometry_Bottom.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);

            }
        }

        /// <summary>
        /// Setting it rotates the thumbnail at once through SetImageAngle.
        /// </summary>
        public double ImageAngleValue
        {
            get { return imageAngleValue; }
            set
            {
                imageAngleValue = value;
                SetImageAngle();
            }
        }

        /// <summary>
        /// Setting it shows the bitmap as the thumbnail and updates the labels. It also moves the
        /// control to the bottom of its parent Grid and resets the stored position to the
        /// bottom-left corner.
        /// </summary>
        public BitmapSource ImageSource
        {
            get { return imagesource; }
            set
            {
                if (mainui == null)
                    return;

                imagesource = value;
                FullImage.Source = imagesource;

                double imageScaleValue = mainui.ImageCanvas.ImageScaleValue;

                // 값의 단위를 수정하지 말고 같은 포맷으로 유지 해 주세요.
                szTitle.Content = string.Format("{0:G} * {1:G}", mainui.ImageCanvas.CurBitmapImage.Width, mainui.ImageCanvas.CurBitmapImage.Height);
                // The 0% custom format multiplies by 100 itself, so 1.5 shows as (150%).
                szRatioTitle.Content = string.Format("({0:0%})", imageScaleValue);

                Grid panel = this.Parent as Grid;

                Thickness margin = new Thickness();
                margin = this.Margin;
                // Only Top is changed here; Left keeps the current margin while xPosPercent is
                // reset to 0.
                margin.Top = panel.ActualHeight - this.ActualHeight;
                this.Margin = margin;

                xPosPercent = 0f;
                yPosPercent = 1f;
            }
        }

        #endregion

        #region Function

        void OnMoveWindow(object sender, MouseEventArgs e)
        {
        }

        // Rect 위치 정보에 따라 보여지는 이미지 영역을 제어 합니다.
        public void DrawRect(Rect rect)
        {
            // During a box drag the box follows the cursor directly. Otherwise it animates from
            // its old place, and the new rect is assigned right after the animation starts.
            // Because the animation uses FillBehavior.Stop, the box then stays at the new place
            // when the animation ends.
            if (bLbuttonDown)
            {
                NotFogRect.Rect = rect;

                LineGeometry_Left.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
                LineGeometry_Left.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);

                LineGeometry_Top.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
                LineGeometry_Top.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);

                LineGeometry_Right.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);
                LineGeometry_Right.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);

                LineGeometry_Bottom.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);
                LineGeometry_Bottom.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);
            }
            else
            {
                StartDrawRectAnimation(NotFogRect.Rect, rect);
                NotFogRect.Rect = rect;
            }
        }

        // ImageCanvas 에서 Zoomview 상자의 위치와 크기를 조절 합니다.
        public void DrawRectfromImageCanvas(Rect rect)
        {
            // Unlike DrawRect, this always moves the box at once, with no animation and no scroll.
            NotFogRect.Rect = rect;

            LineGeometry_Left.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
            LineGeometry_Left.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);

            LineGeometry_Top.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
            LineGeometry_Top.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);

            LineGeometry_Right.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);
            LineGeometry_Right.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);

            LineGeometry_Bottom.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);
            LineGeometry_Bottom.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);
        }

        // 단축 하은 이미지를 클릭 하였을때 해당 영역으로 parent 에서 스크롤 합니다.
        // 단축 이미지 영역의 클릭 영역과, 단축이미지의 크기에 따라, 해당 영역이 중앙이 되도록 계산해서 스크롤 해 줍니다.
        private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press inside the box starts a drag handled by ViewCanvas_PreviewMouseMove. A press
            // elsewhere centres the box on the click, clamps it to the thumbnail and animates it
            // there; the scroll is applied when the animation completes.
            if (mainui == null)
                return;

            // Clears earlier drag state and commits any pending zoom entry before the click is
            // handled.
            bLbuttonDown = false;
            ShowInputTextBox(false);

            Rect myrect = NotFogRect.Rect;

            double tempw = FullImage.ActualWidth;
            double temph = FullImage.ActualHeight;

            double tempx = (ViewCanvas.Width - tempw) / 2;
            double tempy = (ViewCanvas.Height - temph) / 2;

            Point pt = e.GetPosition(ViewCanvas);

            if (NotFogRect.Rect.Contains(pt))
            {
                bLbuttonDown = true;
                clickPt = pt;
                return;
            }

            // Example: a 40x30 box on a 160x120 thumbnail at offset (20, 10). A click at (30, 50)
            // gives x = 10, clamped to 20, and y = 35, so the box lands at (20, 35).
            double x = pt.X - myrect.Width / 2;
            double y = pt.Y - myrect.Height / 2;

            if (x <= tempx)
                x = tempx;

            if (y <= tempy)
                y = tempy;

            Rect rect = new Rect(x, y, myrect.Width, myrect.Height);

            if (rect.Right >= tempx + tempw)
                rect.X = tempx + tempw - myrect.Width;

            if (rect.Bottom >= tempy + temph)
                rect.Y = tempy + temph - myrect.Height;

            double ExtentWidth = mainui.ImageScrollView.ExtentWidth;
            double ExtentHeight = mainui.ImageScrollView.ExtentHeight;

            // Converts the box's top-left from thumbnail pixels to scroll offsets; in the example,
            // x = (20 - 20) * ExtentWidth / 160 = 0.
            x = (rect.Left - tempx) * ExtentWidth / FullImage.ActualWidth;
            y = (rect.Top - tempy) * ExtentHeight / FullImage.ActualHeight;

            // Stored instead of applied now; ellipseStoryboard_Completed scrolls to it after the
            // animation.
            lastScrollSize.Width = x;
            lastScrollSize.Height = y;

            DrawRect(rect);
        }

        // 단축 이미지 박스의 이동
        private void ViewCanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mainui == null)
                return;

            // Runs only for a drag started inside the box. The box moves by the cursor delta since
            // the last event, clamped to the thumbnail, and the main view scrolls on every move.
            if ((Mouse.LeftButton == MouseButtonState.Pressed) && bLbuttonDown)
            {
                Rect myrect = NotFogRect.Rect;

                double tempw = FullImage.ActualWidth;
                double temph = FullImage.ActualHeight;

                double tempx = (ViewCanvas.Width - tempw) / 2;
                double tempy = (ViewCanvas.Height - temph) / 2;

                Point pt = e.GetPosition(ViewCanvas);

                double x = pt.X - clickPt.X;
                double y = pt.Y - clickPt.Y;

                x = myrect.Left + x;
                y = myrect.Top + y;

                if (x <= tempx)
                    x = tempx;

                if (x + myrect.Width > tempx + tempw)
                    x = tempx + tempw - myrect.Width;

                if (y <= tempy)
                    y = tempy;

                if (y + myrect.Height > tempy + temph)
                    y = tempy + temph - myrect.Height;

                // bLbuttonDown is true here, so DrawRect updates the box without animation.
                DrawRect(new Rect(x, y, myrect.Width, myrect.Height));

                // -- Scroll 조정 --
                double ExtentWidth = mainui.ImageScrollView.ExtentWidth;
                double ExtentHeight = mainui.ImageScrollView.ExtentHeight;

                Rect rect = NotFogRect.Rect;

                // Same thumbnail-to-scroll mapping as the click handler, but applied at once
                // through DrawScrollView.
                x = (rect.Left - tempx) * ExtentWidth / FullImage.ActualWidth;
                y = (NotFogRect.Rect.Top - tempy) * ExtentHeight / FullImage.ActualHeight;

                mainui.ImageCanvas.DrawScrollView(x, y);

                // Advances the anchor so the next move uses a fresh delta.
                clickPt = pt;
            }
        }

        private void ImageCanvas_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

        }
        
        // 산업 보기 안의 이미지를 이동 했을 때, 단축보기 상자의 위치를 정해 줍니다.
        public void SetNewNotFogRect(double offsetx, double offsety)
        {
            // Inverse of the box-to-scroll mapping: offsetx 500 on an extent of 2000, with a
            // 160-pixel thumbnail at tempx 20, gives X = 500*160/2000 + 20 = 60. The box keeps its
            // size, and positions left of or above the thumbnail are pulled back to its edge.
            if (mainui == null) return;

            Rect rect = NotFogRect.Rect;
            
            double myWidth = rect.Width;
            double myHeight = rect.Height;

            double width = mainui.ImageScrollView.ExtentWidth;
            double height = mainui.ImageScrollView.ExtentHeight;

            rect.X = (offsetx * FullImage.ActualWidth ) / width;
            rect.Y = (offsety * FullImage.ActualHeight ) / height;

            double tempx = (ViewCanvas.Width - FullImage.ActualWidth) / 2;
            double tempy = (ViewCanvas.Height - FullImage.ActualHeight) / 2;

            rect.X += tempx;
            rect.Y += tempy;

            if (rect.X < tempx)
                rect.X = tempx;

            if (rect.Y < tempy)
                rect.Y = tempy;

            rect.Width = myWidth;
            rect.Height = myHeight;

            DrawRectfromImageCanvas(rect);
        }

        // Setcreen 좌표를 얻어 옵니다.
        private Rect getScreenRect()
        {
            // Returns this control's bounds in the coordinates of its presentation source's root
            // visual. Those bounds are cut down by intersecting them with the bounds of each
            // ancestor that is a Control; once an intersection is empty, the result stays
            // Rect.Empty.
            Visual topVisual = PresentationSource.FromVisual(szRatioTitle).RootVisual;

            GeneralTransform relative = this.TransformToAncestor(topVisual);

            Point topLeft = relative.Transform(new Point(0, 0));
            Point bottomRight = relative.Transform(
                                           new Point(ActualWidth, ActualHeight));

            Rect visualBounds = new Rect(topLeft, bottomRight);

           for (DependencyObject parent = VisualTreeHelper.GetParent(this);
                            parent != null;
                            parent = VisualTreeHelper.GetParent(parent))
            {
                Visual visual = parent as Visual;
                Control control = parent as Control;
                if (visual != null && control != null)
                {
                    relative = visual.TransformToAncestor(topVisual);
                    topLeft = relative.Transform(new Point(0, 0));
                    bottomRight = relative.Transform(new Point(control.ActualWidth, control.ActualHeight));

                    Rect controlBounds = new Rect(topLeft, bottomRight);
                    visualBounds.Intersect(controlBounds);
                }
            }
            return visualBounds;
        }

        // 선택된 회전 방향으로 보기 이미지를 회전 시킵니다.
        private void SetImageAngle()
        {
            // FindResource throws if the key cannot be found.
            if (ImageAngle == null)
                ImageAngle = (RotateTransform)ImageCanvas.FindResource("ImageAngle");

            ImageAngle.Angle = imageAngleValue;
        }

        // 활대함 비률을 보여 주는 텍스트 박스와 유니폼 문자열을 보여주는 텍스트 박스를 표시 합니다.
        private void ShowInputTextBox(bool bShow)
        {
            // With true, swaps the ratio label for the text box, focuses the box and fills it with
            // the current percentage. With false, commits the typed percentage to the zoom slider
            // and swaps back.
            if (mainui == null)
                return;

            if (bShow)
            {
                inputRateBox.Visibility = Visibility.Visible;
                szRatioTitle.Visibility = Visibility.Hidden;

                inputRateBox.Focus();
                double fRatio = mainui.ImageCanvas.ImageScaleValue;
                inputRateBox.Text = string.Format("{0:D}", (int)(fRatio * 100));
            }
            else
            {
                if (inputRateBox.Visibility == Visibility.Visible)
                {
                    double zoom = 1f;
                    try
                    {
                        zoom = Convert.ToDouble(inputRateBox.Text);
                    }
                    catch (Exception e)
                    {
                        // For text that does not parse, the current percentage is restored and the
                        // box stays visible and focused, so the edit stays open.
                        inputRateBox.Text = string.Format("{0:D}", (int)(mainui.ImageCanvas.ImageScaleValue * 100));
                        inputRateBox.Focus();
                        return;
                    }

                    mainui.detailFunctionView.ZoomSlider.Value = zoom / 100;
                }

                inputRateBox.Visibility = Visibility.Hidden;
                szRatioTitle.Visibility = Visibility.Visible;
            }
        }

        private void inputRateBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void stackTitle_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the typed zoom only while the text box is open.
            if (e.Key == Key.Return && inputRateBox.Visibility == Visibility.Visible)
                ShowInputTextBox(false);
        }

        private void szRatioTitle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled also stops the matching bubbling mouse-down from
            // reaching later handlers on the route.
            ShowInputTextBox(true);
            e.Handled = true;
        }

        // 단축 보기 창을 닫았을 경우, Zoom ratio 스크롤바를 맞게 수정 해 줍니다.
        private void CloseBtn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (mainui == null) return;

            // Hiding the navigator also resets the zoom to the fit-to-view value and syncs the
            // slider with it.
            this.Visibility = Visibility.Hidden;
            double imageScaleValue = mainui.ImageCanvas.GetScaleFittoView();
            mainui.ImageCanvas.ImageScaleValue = imageScaleValue;
            mainui.detailFunctionView.ZoomSlider.Value = mainui.ImageCanvas.ImageScaleValue;
        }

        // 단축 보기 창을 이동 하기 위해 마우스 클릭 이벤트를 처리 합니다.
        private void stackTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (mainui == null) return;

            // Starts a window drag. The anchor is taken in parent-Grid coordinates, any open zoom
            // entry is committed, and the title captures the mouse so moves keep arriving when the
            // cursor leaves it.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point pt = e.GetPosition(this.Parent as Grid);
                Visibility vs = inputRateBox.Visibility;
                clickPt = pt;
                bMoveWindow = true;
                ShowInputTextBox(false);
                stackTitle.CaptureMouse();
            }
        }

        private void stackTitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the window drag and releases the capture taken on mouse down.
            bMoveWindow = false;
            Mouse.Capture(null);
        }


        // 단축 이미지 Draw Animation 을 위해 초기화 해줍니다.
        private void StartDrawRectAnimation(Rect oldRect, Rect newRect)
        {
            // Animates the box's Rect from oldRect to newRect over half a second. The animation
            // moves only NotFogRect, so CurrentTimeInvalidated redraws the outline lines on each
            // tick.
            myRectAnimation = new RectAnimation();
            myRectAnimation.CurrentTimeInvalidated += new EventHandler(myRectAnimation_CurrentTimeInvalidated);
            myRectAnimation.Duration = TimeSpan.FromSeconds(0.5);
            myRectAnimation.FillBehavior = FillBehavior.Stop;
            myRectAnimation.From = oldRect;
            myRectAnimation.To = newRect;

            Storyboard.SetTargetName(myRectAnimation, "NotfogRect");
            Storyboard.SetTargetProperty(myRectAnimation, new PropertyPath(RectangleGeometry.RectProperty));

            // Create a Storyboard to hold the animation
            ellipseStoryboard = new Storyboard();
            // The Completed handler scrolls the main view and clears the drag flag, so the scroll
            // happens only after the box arrives.
            ellipseStoryboard.Completed += new EventHandler(ellipseStoryboard_Completed);
            ellipseStoryboard.Children.Add(myRectAnimation);

            // Begin the storyboard.
            ellipseStoryboard.Begin(gridMain);
        }

        void myRectAnimation_CurrentTimeInvalidated(object sender, EventArgs e)
        {
            // The sender is the animation's clock; the interpolated Rect for its current time
            // gives the outline for this frame.
            object fromValue = myRectAnimation.GetValue(RectAnimation.FromProperty);
            object toValue = myRectAnimation.GetValue(RectAnimation.ToProperty);
            object value = myRectAnimation.GetCurrentValue(fromValue, toValue, sender as AnimationClock);
            Rect rt = (Rect)value;

            LineGeometry_Left.StartPoint = new Point(rt.Left, rt.Top);
            LineGeometry_Left.EndPoint = new Point(rt.Left, rt.Bottom);

            LineGeometry_Top.StartPoint = new Point(rt.Left, rt.Top);
            LineGeometry_Top.EndPoint = new Point(rt.Right, rt.Top);

            LineGeometry_Right.StartPoint = new Point(rt.Right, rt.Top);
            LineGeometry_Right.EndPoint = new Point(rt.Right, rt.Bottom);

            LineGeometry_Bottom.StartPoint = new Point(rt.Right, rt.Bottom);
            LineGeometry_Bottom.EndPoint = new Point(rt.Left, rt.Bottom);
        }

        void ellipseStoryboard_Completed(object sender, EventArgs e)
        {            
            // Final redraw at the box's base value; after it, the scroll stored by the click
            // handler is applied.
            LineGeometry_Left.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
            LineGeometry_Left.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);

            LineGeometry_Top.StartPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Top);
            LineGeometry_Top.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);

            LineGeometry_Right.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Top);
            LineGeometry_Right.EndPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);

            LineGeometry_Bottom.StartPoint = new Point(NotFogRect.Rect.Right, NotFogRect.Rect.Bottom);
            LineGeometry_Bottom.EndPoint = new Point(NotFogRect.Rect.Left, NotFogRect.Rect.Bottom);

            mainui.ImageCanvas.DrawScrollView(lastScrollSize.Width, lastScrollSize.Height);
            bLbuttonDown = false;
        }

        /// <summary>
        /// Places the control from the stored fractions after the parent resizes: with a parent 800
        /// wide, the control 200 wide and xPosPercent 0.5, Left becomes 300. Nothing happens when
        /// the parent is not a Grid.
        /// </summary>
        public void RefreshthisWindow()
        {
            Grid panel = this.Parent as Grid;

            if (panel == null)
                return;

            Thickness margin = new Thickness();

            margin.Left = (panel.ActualWidth - this.ActualWidth) * xPosPercent;
            margin.Top = (panel.ActualHeight - this.ActualHeight) * yPosPercent;
            this.Margin = margin;
        }

        /// <summary>
        /// Moves the control by the cursor delta through its Margin, snaps it to parent edges and
        /// records the new position as fractions for RefreshthisWindow.
        /// </summary>
        private void stackTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if ((Mouse.LeftButton == MouseButtonState.Pressed) && bMoveWindow)
            {
                Grid panel = this.Parent as Grid;
                Point pt = e.GetPosition(panel);

                double x = pt.X - clickPt.X;
                double y = pt.Y - clickPt.Y;

                Thickness margin = new Thickness();

                Thickness thickness = this.Margin;

                margin.Left = thickness.Left + x;
                margin.Top = this.Margin.Top + y;

                // A move that would push the control past a parent edge is dropped. The anchor
                // still advances, so the control does not jump when the cursor comes back.
                if ((margin.Left < 0f) || (margin.Left > panel.ActualWidth - this.ActualWidth))
                {
                    clickPt = pt;
                    e.Handled = true;
                    return;
                }

                if ((margin.Top < 0f) || (margin.Top > panel.ActualHeight - this.ActualHeight))
                {
                    clickPt = pt;
                    e.Handled = true;
                    return;
                }

                // Example with free width 600 (parent 800, control 200): dragging Left to 8 snaps
                // it to 0 and sets the left flag. While the flag is set, moves within 10 pixels
                // stay where the cursor puts them; only after Left passes 10 can a later approach
                // snap again.
                if (blefthorizontalSticky && (margin.Left > minimummargin))
                    blefthorizontalSticky = false;

                if (brighthorizontalSticky && (margin.Left < panel.ActualWidth - this.ActualWidth - minimummargin))
                    brighthorizontalSticky = false;

                if ((margin.Left <= minimummargin) && !blefthorizontalSticky)
                {
                    margin.Left = 0.0f;
                    blefthorizontalSticky = true;
                    brighthorizontalSticky = false;
                }

                // Right snap: with free width 600, a Left of 590 or more becomes 600.
                if ((margin.Left >= panel.ActualWidth - this.ActualWidth - minimummargin) && !brighthorizontalSticky)
                {
                    margin.Left = panel.ActualWidth - this.ActualWidth;
                    brighthorizontalSticky = true;
                    blefthorizontalSticky = false;
                }

                if (btopverticalSticky && (margin.Top > minimummargin))
                    btopverticalSticky = false;

                if ((margin.Top <= minimummargin) && !btopverticalSticky)
                {
                    margin.Top = 0.0f;
                    btopverticalSticky = true;
                    bbottomverticalSticky = false;
                }

                if (bbottomverticalSticky && (margin.Top < panel.ActualHeight - this.ActualHeight - minimummargin))
                    bbottomverticalSticky = false;

                if ((margin.Top >= panel.ActualHeight - this.ActualHeight - minimummargin) && !bbottomverticalSticky)
                {
                    margin.Top = panel.ActualHeight - this.ActualHeight;
                    bbottomverticalSticky = true;
                    btopverticalSticky = false;
                }

                // Fractions of the free space: a Left of 300 out of 600 gives 0.5.
                xPosPercent = margin.Left / (panel.ActualWidth - this.ActualWidth);
                yPosPercent = margin.Top / (panel.ActualHeight - this.ActualHeight);

                this.Margin = margin;
                
                clickPt = pt;
                // Handled so the move is not processed further along the route.
                e.Handled = true;
            }
        }
        #endregion Function
    }
}
