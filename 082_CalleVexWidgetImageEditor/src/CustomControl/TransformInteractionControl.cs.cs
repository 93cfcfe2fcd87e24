/*
 * Lets the user move, rotate and resize its content by dragging panels supplied by its control
 * template. OnApplyTemplate hooks mouse-down handlers on those panels; each handler records the
 * press point, captures the mouse on PART_ControlContainer and sets _iteractionMode, then
 * OnControlMouseMove applies translation, rotation or handle resizing to X, Y, Angle, Width and
 * Height until left-button-up resets the mode. After each step it raises the bubbling
 * ReSizeChanged routed event. A right-click opens a one-item context menu that deletes the current
 * item through the parent detailDrawingCanvas.
 */
using CalleVex.Common.Resources;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using CalleVex.Widget.ImageEditor.CustomCanvas;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// OnApplyTemplate and the rotate branch of OnControlMouseMove throw a NullReferenceException
    /// when the template lacks any of these parts they look up.
    /// </summary>
    [TemplatePart(Name = "PART_RotateControls", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_ControlContainer", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_ScaleControls", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_TranslateControls", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_ClickControls", Type = typeof(Panel))]
    public class TransformInteractionControl : ContentControl
    {

        //整理存储控件大小以及位置的结构体
        public struct ControlPosition
        {
            public double x;
            public double y;
            public double width;
            public double height;
        };

        private const double MINIMUMWID = 10;
        private const double MINIMUMHEIGHT = 10;
        public TransformInteractionControl.ControlPosition ctrlPos;
        /// <summary>
        /// Holds the rotation that was zeroed when scaling began, so it can be put back on
        /// left-button-up; zero means nothing is held, which is also the case when the angle was
        /// already 0.
        /// </summary>
        private double tempAngle;

        /// <summary>
        /// Mouse handlers are wired on the control itself, while the delete menu is built once here
        /// and handles clicks through the routed MenuItem.ClickEvent on the menu.
        /// </summary>
        public TransformInteractionControl()
            : base()
        {
            MouseEnter += new MouseEventHandler(OnControlMouseEnter);
            MouseLeave += new MouseEventHandler(OnControlMouseLeave);
            MouseMove += new MouseEventHandler(OnControlMouseMove);
            MouseLeftButtonUp += new MouseButtonEventHandler(OnControlMouseLeftButtonUp);
            MouseRightButtonUp += new MouseButtonEventHandler(TransformInteractionControl_MouseRightButtonUp);
            // These limits match the MINIMUMWID and MINIMUMHEIGHT checks that SetWindowPos uses to
            // refuse shrinking.
            MinWidth = MINIMUMWID;
            MinHeight = MINIMUMHEIGHT;

            delmenu = new ContextMenu();
            delitem = new MenuItem();
            delitem.Header = Res.MMW_CTM_DeleteItems;
            delmenu.Items.Add(delitem);
            delmenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(MenuOnClick));
        }

        //释放控件响应的事件
        public void ReleaseEvent()
        {
            // Removing freshly created delegates works because delegates with the same target and
            // method compare equal. After this call delmenu is null.
            MouseEnter -= new MouseEventHandler(OnControlMouseEnter);
            MouseLeave -= new MouseEventHandler(OnControlMouseLeave);
            MouseMove -= new MouseEventHandler(OnControlMouseMove);
            MouseLeftButtonUp -= new MouseButtonEventHandler(OnControlMouseLeftButtonUp);
            MouseRightButtonUp -= new MouseButtonEventHandler(TransformInteractionControl_MouseRightButtonUp);
            delmenu.RemoveHandler(MenuItem.ClickEvent, new RoutedEventHandler(MenuOnClick));
            delmenu = null;
        }

        private ContextMenu delmenu;
        private MenuItem delitem;
        //声明上下文菜单事件
        private void MenuOnClick(object sender, RoutedEventArgs args)
        {
            // The delete target depends on which container of the parent canvas is visible: the
            // selected sticker or the rich-text graphic is marked selected before
            // DeleteGraphicObject runs, while a visible rich-text container has its contents
            // deleted instead and the method returns early. Nothing happens when the parent is not
            // a detailDrawingCanvas.
            detailDrawingCanvas dce = Parent as detailDrawingCanvas;
            if (dce != null)
            {
                if (dce.stickerContainer.Visibility == Visibility.Visible)
                    dce.curSelectedSticker.IsSelected = true;
                else if (dce.richtextContainer.Visibility == Visibility.Visible)
                {
                    dce.DeleterichTextBoxContents();
                    return;
                }
                else
                    dce.richTextGraphics.IsSelected = true;
                dce.DeleteGraphicObject();
            }
        }

        //创建鼠标右键事件,删除控件
        private void TransformInteractionControl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any drag in progress is cancelled before the menu opens, so later mouse moves do
            // nothing.
            e.Handled = true;
            _iteractionMode = InteractionMode.None;
            delmenu.IsOpen = true;
        }

        /// <summary>
        /// Defaults are Scale 1 and Angle, X and Y 0; only X has a change callback. The
        /// DefaultStyleKey override makes WPF look up the control's default style keyed by this
        /// type.
        /// </summary>
        static TransformInteractionControl()
        {
            //创建自定义事件
            ResizeEvent = EventManager.RegisterRoutedEvent("ReSizeChanged",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TransformInteractionControl));

            ScaleProperty = DependencyProperty.Register(
             "Scale",
             typeof(double),
             typeof(TransformInteractionControl),
             new PropertyMetadata(1.0));

            AngleProperty = DependencyProperty.Register(
              "Angle",
              typeof(double),
              typeof(TransformInteractionControl),
              new PropertyMetadata(0.0));

            XProperty = DependencyProperty.Register(
              "X",
              typeof(double),
              typeof(TransformInteractionControl),
              new PropertyMetadata(0.0, XPropertyChanged));

            YProperty = DependencyProperty.Register(
              "Y",
              typeof(double),
              typeof(TransformInteractionControl),
              new PropertyMetadata(0.0));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransformInteractionControl),
              new FrameworkPropertyMetadata(typeof(TransformInteractionControl)));
        }

        event EventHandler<EventArgs> clickHandlers;
        /// <summary>
        /// Subscriptions are changed under a lock on this instance; the event is raised by OnClick
        /// when PART_ClickControls receives a left-button press.
        /// </summary>
        public event EventHandler<EventArgs> Click
        {
            add
            {
                lock (this)
                {
                    clickHandlers += value;
                }
            }
            remove
            {
                lock (this)
                {
                    clickHandlers -= value;
                }
            }
        }

        private void OnClick()
        {
            // With no subscribers the field is null and nothing is invoked.
            if (clickHandlers != null) clickHandlers(this, EventArgs.Empty);
        }


        //创建自定义事件
        public static readonly RoutedEvent ResizeEvent;
        /// <summary>
        /// Handlers attach through the routed-event system, so ancestors can also listen for this
        /// bubbling event.
        /// </summary>
        public event RoutedEventHandler ReSizeChanged
        {
            add { AddHandler(ResizeEvent, value); }
            remove { RemoveHandler(ResizeEvent, value); }
        }

        public static readonly DependencyProperty ScaleProperty;
        public static readonly DependencyProperty AngleProperty;
        public static readonly DependencyProperty XProperty;
        public static readonly DependencyProperty YProperty;

        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }
        public double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }
        private static void XPropertyChanged(DependencyObject property, DependencyPropertyChangedEventArgs args)
        {
            return;
        }
        public double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        //计算比例值
        private double GetScale(Point currentPosition)
        {
            // Returns the pointer's distance from the control's center, measured in half-widths
            // and half-heights. Example: ActualWidth 100, ActualHeight 50, X and Y 0, pointer
            // (100, 25) gives dx 1, dy 0 and a scale of 1; the corner (100, 50) gives about 1.414.
            double wd2 = ActualWidth / 2;
            double hg2 = ActualHeight / 2;
            double dx = (currentPosition.X - (X + wd2)) / wd2;
            double dy = (currentPosition.Y - (Y + hg2)) / hg2;
            double newScale =
              System.Math.Sqrt(System.Math.Pow(dx, 2) + System.Math.Pow(dy, 2));
            return newScale;
        }

        private Point _previousPosition = new Point();
        //计算水平夹角
        private double GetDeltaAngle(Point currentPosition)
        {
            // Both the previous and the current pointer are taken as vectors from the point (X,
            // Y); the result is the difference of their Atan2 directions, counter-clockwise
            // positive in y-down screen space meaning clockwise on screen.
            Point centerPoint = new Point(
              _previousPosition.X - X,
              _previousPosition.Y - Y);
            currentPosition.X -= X;
            currentPosition.Y -= Y;

            double angle1 =
              System.Math.Atan2(centerPoint.Y, centerPoint.X);
            double angle2 =
              System.Math.Atan2(currentPosition.Y, currentPosition.X);

            // Atan2 returns radians; this factor converts the difference to degrees.
            return (angle2 - angle1) * 57.2957;
        }
        //实现旋转功能
        private void Rotate(double deltaAngle)
        {
            double newAngle = Angle;
            newAngle += deltaAngle;
            // Only values above 360 are reduced: 350 plus 20 gives 10. Negative totals are stored
            // unchanged, so Angle can fall below zero.
            if (newAngle > 360)
            {
                Angle = newAngle % 360;
            }
            else
            {
                Angle = newAngle;
            }
            RaiseEvent(new RoutedEventArgs(ResizeEvent, this));
        }

        //实现平移功能
        private void Translate(double deltaX, double deltaY)
        {
            // Moves the stored position only; the new layout is left to ReSizeChanged listeners.
            X += deltaX;
            Y += deltaY;
        }

        Point _previousPosition2 = new Point();
        private void ScaleXY(double newScale)
        {

        }

        public override void OnApplyTemplate()
        {
            //添加控件单击响应事件
            Panel clickControls = GetTemplateChild("PART_ClickControls") as Panel;
            if (clickControls == null)
            {
                throw new System.NullReferenceException(
                  "Could not find templated PART: PART_ClickControls");
            }
            // The click panel uses the bubbling MouseLeftButtonDown, whereas the transform panels
            // below use tunnelling PreviewMouseDown and mark it handled.
            clickControls.MouseLeftButtonDown +=
              new MouseButtonEventHandler(OnClickControlsMouseLeftButtonDown);

            //添加旋转响应事件
            Panel rotateControls = GetTemplateChild("PART_RotateControls") as Panel;
            if (rotateControls == null)
            {
                throw new System.NullReferenceException(
                  "Could not find templated PART: PART_RotateControls");
            }
            rotateControls.PreviewMouseDown +=
              new MouseButtonEventHandler(rotateControls_PreviewMouseDown);

            //添加平移响应事件
            Panel translateControls = GetTemplateChild("PART_TranslateControls") as Panel;
            if (translateControls == null)
            {
                throw new System.NullReferenceException(
                  "Could not find templated PART: PART_TranslateControls");
            }
            translateControls.PreviewMouseDown +=
              new MouseButtonEventHandler(translateControls_PreviewMouseDown);

            //添加缩放响应事件
            Panel scaleControls = GetTemplateChild("PART_ScaleControls") as Panel;
            if (scaleControls == null)
            {
                throw new System.NullReferenceException(
                  "Could not find templated PART: PART_ScaleControls");
            }
            scaleControls.PreviewMouseDown +=
              new MouseButtonEventHandler(scaleControls_PreviewMouseDown);

            _controlContainer = GetTemplateChild("PART_ControlContainer") as Panel;
            if (_controlContainer == null)
            {
                throw new System.NullReferenceException(
                  "Could not find templated PART: PART_ControlContainer");
            }

            // The handle container is shown as soon as the template is applied, and again on every
            // mouse enter.
            _controlContainer.Visibility = Visibility.Visible;

            base.OnApplyTemplate();
        }
        public Panel _controlContainer;
        /// <summary>
        /// Shared between the press handlers, which set it, and the move, right-click and
        /// left-button-up handlers, which read or reset it.
        /// </summary>
        public InteractionMode _iteractionMode;

        //实现控件旋转响应事件
        private void rotateControls_PreviewMouseDown(object sender,
          MouseButtonEventArgs e)
        {
            // Capturing on the container keeps mouse moves arriving, and bubbling to this
            // control's MouseMove handler, after the pointer leaves the control.
            _previousPosition = e.GetPosition(this);
            _controlContainer.CaptureMouse();
            _iteractionMode = InteractionMode.Rotating;
            e.Handled = true;
            detailDrawingCanvas dce = Parent as detailDrawingCanvas;
            // The hand cursor is taken from the parent canvas only when the parent is a
            // detailDrawingCanvas.
            if (dce != null) this.Cursor = dce.MainUI.ImageCanvas.HandCursor;

        }

        //创建控件缩放响应事件
        private int HandleNum;
        private void scaleControls_PreviewMouseDown(object sender,
          MouseButtonEventArgs e)
        {
            // Both start points are set here in container coordinates; during the drag only the
            // second one is advanced, giving SetWindowPos both a total and a per-move offset.
            _previousPosition = e.GetPosition(_controlContainer);
            _previousPosition2 = _previousPosition;
            _controlContainer.CaptureMouse();
            _iteractionMode = InteractionMode.Scaling;
            e.Handled = true;

            // Resizing is done with the rotation removed; the angle is saved in tempAngle and
            // restored on left-button-up.
            if (Angle != 0)
            {
                tempAngle = Angle;
                Angle = 0;
                RaiseEvent(new RoutedEventArgs(ResizeEvent, this));
            }
            // Each handle owns a 10 by 10 square centred on it, edges inclusive. Handles are
            // numbered clockwise from the top-left corner: 0 top-left, 1 top-middle, 2 top-right,
            // 3 right-middle, 4 bottom-right, 5 bottom-middle, 6 bottom-left, 7 left-middle.
            // Example: ActualWidth 100 and a press at (98, 2) falls in the square from 95 to 105
            // by -5 to 5, so HandleNum is 2.
            Rect tempRect = new Rect(0, 0, 10, 10);
            tempRect.X = -5; tempRect.Y = -5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 0;
                return;
            }
            tempRect.X = ActualWidth / 2 - 5; tempRect.Y = -5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 1;
                return;
            }
            tempRect.X = ActualWidth - 5; tempRect.Y = -5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 2;
                return;
            }
            tempRect.X = ActualWidth - 5; tempRect.Y = ActualHeight / 2 - 5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 3;
                return;
            }
            tempRect.X = ActualWidth - 5; tempRect.Y = ActualHeight - 5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 4;
                return;
            }
            tempRect.X = ActualWidth / 2 - 5; tempRect.Y = ActualHeight - 5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 5;
                return;
            }
            tempRect.X = -5; tempRect.Y = ActualHeight - 5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 6;
                return;
            }
            // A press that hits no square leaves HandleNum unchanged; after left-button-up it is
            // -1, which no case in SetWindowPos handles.
            tempRect.X = -5; tempRect.Y = ActualHeight / 2 - 5;
            if (tempRect.Contains(_previousPosition))
            {
                HandleNum = 7;
                return;
            }
        }

        //创建平移控件响应事件
        private void translateControls_PreviewMouseDown(object sender,
          MouseButtonEventArgs e)
        {
            _previousPosition = e.GetPosition(this);
            _controlContainer.CaptureMouse();
            _iteractionMode = InteractionMode.Translating;
            e.Handled = true;
        }

        //响应控件每帧移动
        private int cursorDirection = 0;
        /// <summary>
        /// Nothing moves unless a press handler has set a mode; each branch returns once its step
        /// is applied.
        /// </summary>
        private void OnControlMouseMove(object sender, MouseEventArgs e)
        {
            if (_iteractionMode != InteractionMode.None)
            {
                Point currentPosition = e.GetPosition(this);
                if (_iteractionMode == InteractionMode.Translating)
                {
                    // The offset from the last position is applied and the last position advanced,
                    // so each move event adds only its own increment.
                    Translate(
                      currentPosition.X - _previousPosition.X,
                      currentPosition.Y - _previousPosition.Y);
                    RaiseEvent(new RoutedEventArgs(ResizeEvent, this));
                    _previousPosition = currentPosition;
                    return;
                }
                if (_iteractionMode == InteractionMode.Rotating)
                {
                    double angle = GetDeltaAngle(currentPosition);
                    Rotate(angle);
                    detailDrawingCanvas dce = Parent as detailDrawingCanvas;
                    if (dce != null)
                    {
                        this.Cursor = dce.MainUI.ImageCanvas.HandCursor;
                    }
                    // The part is looked up only so that a missing part throws.
                    Panel scaleControls = GetTemplateChild("PART_ScaleControls") as Panel;
                    if (scaleControls == null)
                    {
                        throw new System.NullReferenceException(
                          "Could not find templated PART: PART_ScaleControls");
                    }
                    // Maps the angle to a quadrant index 0 to 3 after bringing it into 0 to 360.
                    // Example: -30 stays -30 after the modulo, becomes 330, and 330 / 90 truncates
                    // to 3.
                    double tempAngle = Angle;
                    tempAngle %= 360;
                    if (tempAngle < 0)
                    {
                        tempAngle = tempAngle + 360;
                    }

                    int dir = (int)(tempAngle / 90);
                    cursorDirection = dir;
                    _previousPosition = currentPosition;
                    return;
                }
                if (_iteractionMode == InteractionMode.Scaling)
                {
                    e.GetPosition(_controlContainer);
                    // Container coordinates match the press point recorded by
                    // scaleControls_PreviewMouseDown.
                    currentPosition = e.GetPosition(_controlContainer);
                    SetWindowPos(currentPosition);
                }

            }
        }


        private void SetWindowPos(Point pt)
        {
            // dx and dy are measured from the press point, which is not updated while scaling; dx2
            // and dy2 from the previous move, since _previousPosition2 is advanced on every call.
            // Sizes use Width and Height, not ActualWidth and ActualHeight.
            double dx = pt.X - _previousPosition.X, dy = pt.Y - _previousPosition.Y;
            double wd = this.Width, hg = this.Height;
            double dx2 = pt.X - _previousPosition2.X, dy2 = pt.Y - _previousPosition2.Y;
            _previousPosition2 = pt;
            switch (HandleNum)
            {
                // The top-left handle moves the left and top edges: X and Y shift by the offset
                // while Width and Height shrink by it. If the resulting size would be 10 or less
                // the offset for that axis is dropped. Example: Width 15 and dx 6 gives 9, so dx
                // becomes 0 and nothing changes horizontally.
                case 0:
                    wd -= dx;
                    hg -= dy;
                    if (wd <= MINIMUMWID) dx = 0;
                    if (hg <= MINIMUMHEIGHT) dy = 0;
                    X += dx;
                    this.Width -= dx;
                    Y += dy;
                    this.Height -= dy;
                    break;
                // The top-middle handle moves only the top edge, with the same minimum-height
                // check.
                case 1:
                    hg -= dy;
                    if (hg <= MINIMUMHEIGHT)
                    {
                        dy = 0;
                    }
                    Y += dy;
                    this.Height -= dy;
                    break;
                // The top-right handle moves the top edge with dy, like handle 0, and grows the
                // width by the per-move dx2 unless the width would reach 10 or less.
                case 2:
                    wd += dx;
                    hg -= dy;
                    if (wd <= MINIMUMWID) dx = 0;
                    if (hg <= MINIMUMHEIGHT) dy = 0;
                    wd = Width;
                    wd += dx2;
                    if (wd <= MINIMUMWID)
                    {
                        dx2 = 0;
                    }
                    Y += dy;
                    this.Height -= dy;
                    this.Width += dx2;
                    break;
                // The right-middle handle changes only Width, by the per-move offset.
                case 3:
                    wd += dx2;
                    if (wd <= MINIMUMWID)
                    {
                        dx2 = 0;
                    }
                    this.Width += dx2;
                    break;
                // The bottom-right handle grows Width and Height by the per-move offsets; each
                // axis is frozen separately when its size would reach the minimum.
                case 4:
                    wd += dx;
                    hg += dy;
                    if (wd <= MINIMUMWID) dx = 0;
                    if (hg <= MINIMUMHEIGHT) dy = 0;
                    wd = Width;
                    wd += dx2;
                    if (wd <= MINIMUMWID)
                    {
                        dx2 = 0;
                    }
                    hg = Height;
                    hg += dy2;
                    if (hg <= MINIMUMHEIGHT)
                    {
                        dy2 = 0;
                    }
                    this.Width += dx2;
                    this.Height += dy2;
                    break;
                // The bottom-middle handle changes only Height, by the per-move offset.
                case 5:
                    hg += dy2;
                    if (hg <= MINIMUMHEIGHT)
                    {
                        dy2 = 0;
                    }
                    this.Height += dy2;
                    break;
                // The bottom-left handle moves the left edge with dx, as handle 0 does, and grows
                // Height by the per-move dy2.
                case 6:
                    wd -= dx;
                    hg += dy;
                    if (wd <= MINIMUMWID) dx = 0;
                    if (hg <= MINIMUMHEIGHT) dy = 0;
                    hg = Height;
                    hg += dy2;
                    if (hg <= MINIMUMHEIGHT)
                    {
                        dy2 = 0;
                    }
                    X += dx;
                    this.Width -= dx;
                    this.Height += dy2;
                    break;
                // The left-middle handle moves the left edge: X shifts and Width shrinks by dx.
                case 7:
                    wd -= dx;
                    if (wd <= MINIMUMWID)
                    {
                        dx = 0;
                    }
                    X += dx;
                    this.Width -= dx;
                    break;

            }
            // Raised after every scaling move, including one where HandleNum matched no case.
            RaiseEvent(new RoutedEventArgs(ResizeEvent, this));
        }

        private void OnClickControlsMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnClick();
        }

        //单击鼠标左键松开响应
        private void OnControlMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends any drag, releases mouse capture and clears the handle choice before putting
            // back a rotation saved by scaling.
            _iteractionMode = InteractionMode.None;
            RaiseEvent(new RoutedEventArgs(ResizeEvent, this));
            System.Windows.Input.Mouse.Capture(null);
            HandleNum = -1;

            // Restoring the angle raises ReSizeChanged a second time so listeners see the rotated
            // state.
            if (tempAngle != 0)
            {
                Angle = tempAngle;
                RaiseEvent(new RoutedEventArgs(ResizeEvent, this));
                tempAngle = 0;
            }
        }

        //鼠标越出控件范围响应事件
        private void OnControlMouseLeave(object sender, MouseEventArgs e)
        {

        }

        //鼠标驶入控件响应事件
        private void OnControlMouseEnter(object sender, MouseEventArgs e)
        {

            // Uses the container found in OnApplyTemplate, so the template must have been applied
            // first.
            _controlContainer.Visibility = Visibility.Visible;
        }

    }
}
