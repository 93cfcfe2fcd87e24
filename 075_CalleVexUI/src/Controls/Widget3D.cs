/*
 * Hosts a widget frame in a templated control that can show it flat or as a 3D rectangle that is
 * rotated, translated and scaled, and animates the changes between the two. Six dependency
 * properties feed a Transform3DGroup that InitializeSkewedElement builds with rotation,
 * translation and scale at indexes 0, 1 and 2. Angle also picks whether the flat wrapper or the 3D
 * face is visible. Assigning WidgetFrame subscribes to the frame's launch, open, close, show and
 * hide events; their handlers snapshot the frame into a mirror grid, build a storyboard and
 * restore state when it completes. IsSkewed flies the frame to a slot in SkewedWidgetManager's
 * list and tilts it to 80 degrees, or flies it back to its stored place. The storyboards use
 * FillBehavior.Stop, so completion handlers write final values back, and IsContinueStoryboard
 * keeps the open, show, close and hide transitions built by the two factory methods from
 * overlapping.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Common;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Widget3D
    /// </summary>
    [TemplatePart(Name = "PART_bdrSkewMouseOver", Type = typeof(Border))]
    [TemplatePart(Name = "PART_btnSkewWidget", Type = typeof(Button))]
    [TemplatePart(Name = "PART_OriginalUIElement", Type = typeof(ContentControl))]
    [TemplatePart(Name = "PART_grdFrontHost", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_vp3DFront", Type = typeof(Rectangle3D))]
    [TemplatePart(Name = "PART_bdrFrontWrapper", Type = typeof(Border))]
    public class Widget3D : ContentControl
    {
        /// <summary>
        /// SolidBrush for SubFrame that is hide.
        /// SubFrame will use SolidBrush to set boderBrush, when subframe is hide.
        /// </summary>
        public static SolidColorBrush hideBorderBrush;

        /// <summary>
        /// SolidBrush for SubFrame that is show.
        /// SubFrame will use SolidBrush to set boderBrush, when subframe is show.
        /// </summary>
        public static SolidColorBrush showBorderBrush;

        /// <summary>
        /// DependencyProperty for property angle
        /// </summary>
        public static readonly DependencyProperty AngleProperty;

        /// <summary>
        /// DependencyProperty for Skewed state.
        /// </summary>
        public static readonly DependencyProperty IsSkewedProperty;

        /// <summary>
        /// DependencyProperty for move the x-axis.
        /// </summary>
        public static readonly DependencyProperty TranslateXProperty;

        /// <summary>
        /// DependencyProperty for move the z-axis.
        /// </summary>
        public static readonly DependencyProperty TranslateZProperty;

        /// <summary>
        /// DependencyProperty for skewing distance X.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty;

        /// <summary>
        /// DependencyProperty for skewing distance Y.
        /// </summary>
        public static readonly DependencyProperty ScaleYProperty;

        /// <summary>
        /// RoutedEventFolding is long click at calendar widget.
        /// </summary>
        public static readonly RoutedEvent PopupOpenEvent = EventManager.RegisterRoutedEvent(
            "PopupOpen", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Widget3D));

        /// <summary>
        /// Wraps the bubbling PopupOpenEvent so handlers can be attached with += from code;
        /// AddHandler and RemoveHandler keep them in the element's routed-event handler store
        /// rather than a delegate field.
        /// </summary>
        public event RoutedEventHandler PopupOpen
        {
            add { AddHandler(PopupOpenEvent, value); }
            remove { RemoveHandler(PopupOpenEvent, value); }
        }

        /// <summary>
        /// RoutedEventUnfolding is long click at calendar widget.
        /// </summary>
        public static readonly RoutedEvent PopupCloseEvent = EventManager.RegisterRoutedEvent(
        "PopupClose", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Widget3D));

        /// <summary>
        /// Same wrapper pattern for the bubbling PopupCloseEvent.
        /// </summary>
        public event RoutedEventHandler PopupClose
        {
            add { AddHandler(PopupCloseEvent, value); }
            remove { RemoveHandler(PopupCloseEvent, value); }
        }

        /// <summary>
        /// Registers the dependency properties with their change callbacks, builds the two shared
        /// border brushes and points the default style key at Widget3D, so the theme template that
        /// supplies the PART_ elements read in OnApplyTemplate is applied to this type.
        /// </summary>
        static Widget3D()
        {
            // IsSkewed defaults to false. Dependency-property callbacks fire only when the value
            // actually changes, so setting true twice in a row runs the skew animation once.
            IsSkewedProperty = DependencyProperty.Register("IsSkewed", typeof(bool), typeof(Widget3D),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsSkewedChanged)));
            // Angle, TranslateX and TranslateZ default to 0, and ScaleX and ScaleY default to 1.
            // These match the identity transforms from InitializeSkewedElement, so an untouched
            // control shows an undistorted face. AffectsRender asks for a re-render on each
            // change, while the callbacks push the value into the Transform3DGroup.
            AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(Widget3D),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnAngleChanged)));
            TranslateXProperty = DependencyProperty.Register("TranslateX", typeof(double), typeof(Widget3D),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnTranslateXChanged)));
            TranslateZProperty = DependencyProperty.Register("TranslateZ", typeof(double), typeof(Widget3D),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnTranslateZChanged)));
            ScaleXProperty = DependencyProperty.Register("ScaleX", typeof(double), typeof(Widget3D),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnScaleXChanged)));
            ScaleYProperty = DependencyProperty.Register("ScaleY", typeof(double), typeof(Widget3D),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnScaleYChanged)));

            // Alpha 0 makes this brush fully transparent white. Freeze makes both brushes
            // read-only, so one static instance can be shared by every control and across threads.
            hideBorderBrush = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            hideBorderBrush.Freeze();
            showBorderBrush = new SolidColorBrush(Colors.White);
            showBorderBrush.Freeze();

            // Without this override, the control would not pick up the Widget3D style, and the
            // template parts would not exist.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Widget3D), new FrameworkPropertyMetadata(typeof(Widget3D)));
        }

        /// <summary>
        /// Subframe control template
        /// </summary>
        public Grid ui_grdRealHost { get; private set; }
        /// <summary>
        /// Template parts resolved in OnApplyTemplate; each is null when the template has no
        /// element of that name and type. Most methods below use them without a null check, so the
        /// template must provide them.
        /// </summary>
        public Grid ui_vp3DHitArea { get; private set; }
        public Grid ui_grdFrontHost { get; private set; }
        public Canvas ui_cvsWidget3D { get; private set; }
        public Rectangle3D ui_vp3Front { get; private set; }
        public Border ui_bdrFrontWrapper { get; private set; }
        public Border ui_bdrSkewMouseOver { get; private set; }
        public Button ui_btnSkewWidget { get; private set; }
        public ContentControl ui_OriginalUIElement { get; private set; }
        /// <summary>
        /// Grid whose Background carries a snapshot of WidgetFrame during transitions; while it is
        /// shown, callers hide ui_grdRealHost if the snapshot is a fixed bitmap.
        /// </summary>
        public Grid ui_grdMirrorImg { get; private set; }

        /// <summary>
        /// Widget3D visual child 
        /// </summary>
        public UIElement OriginalChild { get; set; }

        /// <summary>
        /// SkewInitialize status flag
        /// </summary>
        public bool SkewInitialize { get; set; }

        /// <summary>
        /// Current animation stage index
        /// </summary>
        public int NowStage { get; set; }


        /// <summary>
        /// Backing field for WidgetFrame. Widget3D_CloseCompleted sets it to null, after which any
        /// handler that dereferences WidgetFrame would throw.
        /// </summary>
        private SubFrame _widgetFrame;
        /// <summary>
        /// True between a handled MouseEnter and the matching MouseLeave; it stops repeated enter
        /// or leave events from restarting the 50-unit lift animation.
        /// </summary>
        private bool bFoldingMouseEnter;
        /// <summary>
        /// The isKiesClose argument of the last accepted close request, handed to ForcedClose when
        /// the close animation ends.
        /// </summary>
        private bool _isKiesClose;
        /// <summary>
        /// Set when a close is accepted and cleared only in Widget3D_CloseCompleted, so further
        /// close requests are dropped in between.
        /// </summary>
        private bool _isClosing;
        /// <summary>
        /// Canvas top, and with _nLeft the left, captured at the start of a dock show or hide. The
        /// show flies back to it, and Widget3D_HideCompleted writes it back so the hidden frame
        /// keeps that spot.
        /// </summary>
        private double _nTop;
        private double _nLeft;

        /// <summary>
        /// Moves the five event subscriptions along with the value, so only the current frame
        /// drives this control. Frames must be BigSubFrame or null: for any other SubFrame the 'as'
        /// cast yields null and the event access throws NullReferenceException.
        /// </summary>
        public SubFrame WidgetFrame
        {
            get
            {
                return _widgetFrame;
            }
            set
            {
                // Detaching before attaching also means reassigning the same frame leaves it with
                // a single set of handlers, not two.
                if (_widgetFrame != null)
                {
                    (_widgetFrame as BigSubFrame).LaunchSkewRoute -= new RoutedEventHandler(SkewedWidgetManager_LaunchSkewRoute);
                    (_widgetFrame as BigSubFrame).Open3DEvent -= new SubFrame.Open3DDelegate(SkewedWidgetManager_Open3DEvent);
                    (_widgetFrame as BigSubFrame).Close3DEvent -= new SubFrame.Close3DDelegate(SkewedWidgetManager_Close3DEvent);
                    (_widgetFrame as BigSubFrame).Show3DEvent -= new SubFrame.Show3DDelegate(SkewedWidgetManager_Show3DEvent);
                    (_widgetFrame as BigSubFrame).Hide3DEvent -= new SubFrame.Hide3DDelegate(SkewedWidgetManager_Hide3DEvent);
                }
                _widgetFrame = value;
                if (_widgetFrame != null)
                {
                    (_widgetFrame as BigSubFrame).LaunchSkewRoute += new RoutedEventHandler(SkewedWidgetManager_LaunchSkewRoute);
                    (_widgetFrame as BigSubFrame).Open3DEvent += new SubFrame.Open3DDelegate(SkewedWidgetManager_Open3DEvent);
                    (_widgetFrame as BigSubFrame).Close3DEvent += new SubFrame.Close3DDelegate(SkewedWidgetManager_Close3DEvent);
                    (_widgetFrame as BigSubFrame).Show3DEvent += new SubFrame.Show3DDelegate(SkewedWidgetManager_Show3DEvent);
                    (_widgetFrame as BigSubFrame).Hide3DEvent += new SubFrame.Hide3DDelegate(SkewedWidgetManager_Hide3DEvent);
                }
            }
        }

        /// <summary>
        /// Widget3D is skewed or not
        /// </summary>
        public bool IsSkewed
        {
            get { return (bool)GetValue(IsSkewedProperty); }
            set { SetValue(IsSkewedProperty, value); }
        }

        /// <summary>
        /// Rotate angle property
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// X-axle moving offset property
        /// </summary>
        public double TranslateX
        {
            get { return (double)GetValue(TranslateXProperty); }
            set { SetValue(TranslateXProperty, value); }
        }

        /// <summary>
        /// Z-axle moving offset property
        /// </summary>
        public double TranslateZ
        {
            get { return (double)GetValue(TranslateZProperty); }
            set { SetValue(TranslateZProperty, value); }
        }

        /// <summary>
        /// Horizontal skewing distance
        /// </summary>
        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }

        /// <summary>
        /// Vertical skewing distance
        /// </summary>
        public double ScaleY
        {
            get { return (double)GetValue(ScaleYProperty); }
            set { SetValue(ScaleYProperty, value); }
        }

        #region Public methods

        /// <summary>
        /// Get the imagebrush from the specific element
        /// </summary>
        /// <param name="element">the element</param>
        /// <param name="cutTop">the cut number of top</param>
        /// <param name="cutBottom">the cut number of bottom</param>
        /// <param name="cutLeft">the cut number of left</param>
        /// <param name="cutRight">the cut number of right</param>
        /// <returns>brush</returns>
        public static Brush GetImageBrush(UIElement element, double cutTop, double cutBottom, double cutLeft, double cutRight)
        {
            // Canvas.GetLeft and GetTop return the attached Canvas position, or NaN when none is
            // set. The viewbox starts at that offset plus the cuts and is trimmed on each edge.
            // Example: left 100, top 50, size 300x200 and cuts of 10 on every side give a viewbox
            // of (110, 60, 280, 180).
            double left = Canvas.GetLeft(element);
            double top = Canvas.GetTop(element);
            // Stays null if anything below throws. Callers that test the result with 'is
            // ImageBrush' then keep the live host visible.
            Brush brush = null;
            try
            {
                // When the element sits past the left edge, a live VisualBrush replaces the
                // bitmap, because a bitmap of width left + RenderSize.Width would shrink or become
                // invalid with a negative left. A VisualBrush keeps following the element, so it
                // is not a fixed picture.
                if (left < 0)
                {
                    brush = new VisualBrush(element)
                    {
                        ViewboxUnits = BrushMappingMode.Absolute,
                        Viewbox = new Rect(left + cutLeft, top + cutTop, element.RenderSize.Width - cutLeft - cutRight, element.RenderSize.Height - cutTop - cutBottom),
                    };
                }
                else
                {
                    // The bitmap spans from the canvas origin to the element's far edge, so a
                    // viewbox offset by (left, top) still lies inside it. For left 100, top 50 and
                    // size 300x200, it is 400x250 pixels at 96 DPI, one pixel per
                    // device-independent unit. The int casts truncate fractional sizes.
                    RenderTargetBitmap bmp = new RenderTargetBitmap((int)(left + element.RenderSize.Width), (int)(top + element.RenderSize.Height), 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(element);

                    // An ImageBrush over the rendered bitmap is a frozen-in-time picture; later
                    // changes to the element do not appear in it. This is why callers may hide the
                    // real host while it is displayed.
                    brush = new ImageBrush(bmp)
                    {
                        ViewboxUnits = BrushMappingMode.Absolute,
                        Viewbox = new Rect(left + cutLeft, top + cutTop, element.RenderSize.Width - cutLeft - cutRight, element.RenderSize.Height - cutTop - cutBottom),
                    };
                }
            }
            catch {}
            // Any exception from sizing or rendering is caught by the empty catch, and the method
            // then returns null instead of throwing.
            return brush;
        }

        /// <summary>
        /// Get the imagebrush from the specific element
        /// </summary>
        /// <param name="element">the element</param>
        /// <returns>brush</returns>
        public static Brush GetImageBrush(UIElement element)
        {
            // Whole-element capture with no edges trimmed.
            return GetImageBrush(element, 0.0, 0.0, 0.0, 0.0);
        }

        public static ImageSource GetImageSource(UIElement element)
        {
            // Renders the element into a bitmap of its own RenderSize, truncated to whole pixels
            // (300.7 x 200.2 becomes 300 x 200). Unlike GetImageBrush, it catches no exceptions
            // and applies no viewbox or canvas offset, so the raw bitmap is returned.
            double left = Canvas.GetLeft(element);
            double top = Canvas.GetTop(element);

            ImageSource bmp;
            Size renderSize = element.RenderSize;
            bmp = new RenderTargetBitmap((int)renderSize.Width, (int)element.RenderSize.Height, 96, 96, PixelFormats.Pbgra32);
            (bmp as RenderTargetBitmap).Render(element);

            return bmp;
        }

        /// <summary>
        /// Set Mirror Image as background for Opening/Hiding base frame (Before skew to 3D )
        /// </summary>
        internal void SetSkewedMirrorFrame()
        {
            // Takes a snapshot of the frame into the mirror grid, sized to the frame's minimum
            // size rather than its actual size. The live host is hidden only when the snapshot is
            // a bitmap; with a VisualBrush or a null brush it stays visible, so the frame does not
            // vanish.
            this.ui_grdMirrorImg.Background = GetImageBrush(this.WidgetFrame);

            this.ui_grdMirrorImg.Width = this.WidgetFrame.MinWidth;
            this.ui_grdMirrorImg.Height = this.WidgetFrame.MinHeight;

            this.ui_grdMirrorImg.Visibility = Visibility.Visible;

            if (ui_grdMirrorImg.Background is ImageBrush)
            {
                ui_grdRealHost.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Set Mirror Image Size( for Closing/Showing base frame )
        /// frame Before skew to 3D
        /// </summary>
        internal void SetSkewedMirrorFrameWithSize()
        {
            // Default path used before skewing and when opening: the 3D face gets a live
            // VisualBrush of the front wrapper's content instead of the snapshot.
            SetSkewedMirrorFrameWithSize(false);
        }
        /// <summary>
        /// Set Mirror Image Size( for Closing/Showing base frame )
        /// frame close case : SetSkewedMirrorFrameWithSize(true)
        /// frame skewing case : SetSkewedMirrorFrameWithSize(false)
        /// </summary>
        internal void SetSkewedMirrorFrameWithSize(bool bImage)
        {
            var newBg = GetImageBrush(this.WidgetFrame);

            if (this.ui_vp3Front != null && this.ui_vp3Front.Material != null && this.ui_vp3Front.Material is DiffuseMaterial)
            {
                var mat = this.ui_vp3Front.Material as DiffuseMaterial;
                // Clearing first drops the previous brush, including a VisualBrush still tied to
                // live content, before the new brush is set.
                mat.Brush = null;
                if (bImage)
                {
                    mat.Brush = newBg;
                }
                else
                {
                    // A VisualBrush over the wrapper's child shows live content on the 3D face
                    // during the animation. The completion handlers later set its Visual to null
                    // to cut that link.
                    VisualBrush vb = new VisualBrush(this.ui_bdrFrontWrapper.Child);
                    mat.Brush = vb;
                }
            }

            this.ui_grdMirrorImg.Background = newBg;

            // Uses the measured ActualWidth and ActualHeight anchored top-left, so the mirror
            // overlays the frame at its current size. Open, close and hide re-centre it right
            // afterwards.
            this.ui_grdMirrorImg.Width = this.WidgetFrame.ActualWidth;
            this.ui_grdMirrorImg.Height = this.WidgetFrame.ActualHeight;

            this.ui_grdMirrorImg.VerticalAlignment = VerticalAlignment.Top;
            this.ui_grdMirrorImg.HorizontalAlignment = HorizontalAlignment.Left;

            this.ui_grdMirrorImg.Visibility = Visibility.Visible;

            // Live host is hidden only for a bitmap snapshot; with a VisualBrush or a null brush,
            // the live content keeps rendering.
            if (ui_grdMirrorImg.Background is ImageBrush)
            {
                ui_grdRealHost.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Skewing base frame Animation
        /// 1.static animation in background after click skew button
        /// 2.skewing base frame to 3D display
        /// 3.apply skew to 3D effect
        /// 4.dynamic animation after click Close button
        /// 5.skew back from 3D to flat 2D and continue closing animation
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void OnIsSkewedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Callbacks for objects that are not Widget3D are ignored.
            Widget3D subFrame = target as Widget3D;
            if (subFrame == null)
                return;

            // When true, the frame is snapshotted at its current size, its hosts are enlarged, and
            // it flies to its slot in the skewed column while Angle goes from 0 to 80. When false,
            // this control is looked up in SkewedWidgetManager.SkewedWidgetList and flown back to
            // its stored position while Angle goes to 0.
            if ((bool)e.NewValue)
            {
                //------------------------------------------------
                //case of skewing subFrame 2D to 3D
                //------------------------------------------------

                subFrame.SetSkewedMirrorFrameWithSize();

                // The snapshot just taken precedes every size change below, so it shows the frame
                // at its pre-skew size. The front host and the frame are then stretched to
                // SkewingMaxWidth x SkewingMaxHeight, while the real host is pinned top-left at
                // the frame's minimum size.
                subFrame.ui_grdFrontHost.VerticalAlignment = VerticalAlignment.Top;
                subFrame.ui_grdFrontHost.HorizontalAlignment = HorizontalAlignment.Left;

                subFrame.ui_grdFrontHost.Width = SkewedWidgetManager.SkewingMaxWidth;
                subFrame.ui_grdFrontHost.Height = SkewedWidgetManager.SkewingMaxHeight;

                subFrame.ui_grdRealHost.VerticalAlignment = VerticalAlignment.Top;
                subFrame.ui_grdRealHost.HorizontalAlignment = HorizontalAlignment.Left;

                // This width is also the input to GetSkewedClipWidth in the completion handler.
                subFrame.ui_grdRealHost.Width = subFrame.WidgetFrame.MinWidth;
                subFrame.ui_grdRealHost.Height = subFrame.WidgetFrame.MinHeight;

                subFrame.WidgetFrame.Width = SkewedWidgetManager.SkewingMaxWidth;
                subFrame.WidgetFrame.Height = SkewedWidgetManager.SkewingMaxHeight;

                // FillBehavior.Stop releases the animated values when the storyboard ends. The
                // Completed handler must therefore set Canvas.Left, Canvas.Top and Angle itself,
                // or the frame would snap back to where it started.
                Storyboard adjust1 = new Storyboard();

                adjust1.FillBehavior = FillBehavior.Stop;

                //add place logic reference from widgetController.cs (Need to sync same logic at here and hideSubFrameProcess at mainWindow.xaml.cs)

                double nLeft = SkewedWidgetManager.InitLeftLocation + SkewedWidgetManager.SkewedWidgetList.Count * SkewedWidgetManager.WidgetInterval;
                // Slots step diagonally by the list's current count. With two entries and a
                // WidgetInterval of 30, the frame goes to InitLeftLocation + 60, InitTopLocation +
                // 60. The slot therefore depends on how many entries the list holds at this
                // moment.
                double nTop = SkewedWidgetManager.InitTopLocation + SkewedWidgetManager.SkewedWidgetList.Count * SkewedWidgetManager.WidgetInterval;
                // At 80 degrees about the Y axis the face is nearly edge-on. ChooseVisibleItem
                // already shows the 3D face once |Angle| reaches 0.5 and makes it hit-testable
                // above 20.
                double nAngle = 80;

                double nWidth;
                double nHeight;

                nWidth = Math.Abs(System.Windows.Controls.Canvas.GetLeft(subFrame.WidgetFrame) - nLeft);
                nHeight = Math.Abs(System.Windows.Controls.Canvas.GetTop(subFrame.WidgetFrame) - nTop);

                double time = Math.Max(nWidth, nHeight);

                //--------------------------------
                //Set Speed of the hidding 
                TimeSpan ts = new TimeSpan(0, 0, 0, 0, 400);

                // The left, top and angle animations all start at time zero and last 400 ms.
                // KeySpline (0.4, 0, 0.2, 0.8) eases the position in and out.
                DoubleAnimationUsingKeyFrames moveToLeft = new DoubleAnimationUsingKeyFrames();
                moveToLeft.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveToLeft, subFrame.WidgetFrame);
                Storyboard.SetTargetProperty(moveToLeft, new PropertyPath(Canvas.LeftProperty));
                moveToLeft.KeyFrames.Add(
                    new SplineDoubleKeyFrame(nLeft, ts, new KeySpline(0.4, 0.0, 0.2, 0.8))
                );
                adjust1.Children.Add(moveToLeft);

                DoubleAnimationUsingKeyFrames moveToTop = new DoubleAnimationUsingKeyFrames();
                moveToTop.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveToTop, subFrame.WidgetFrame);
                Storyboard.SetTargetProperty(moveToTop, new PropertyPath(Canvas.TopProperty));
                moveToTop.KeyFrames.Add(
                    new SplineDoubleKeyFrame(nTop, ts, new KeySpline(0.4, 0.0, 0.2, 0.8))
                );
                adjust1.Children.Add(moveToTop);

                // The key frame at time zero forces Angle to start from 0, even if a previous
                // animation left another value.
                DoubleAnimationUsingKeyFrames adjustRotate1 = new DoubleAnimationUsingKeyFrames();
                adjustRotate1.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(adjustRotate1, subFrame);
                Storyboard.SetTargetProperty(adjustRotate1, new PropertyPath(Widget3D.AngleProperty));
                adjustRotate1.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0.0, new TimeSpan(0, 0, 0, 0, 0))
                );
                adjustRotate1.KeyFrames.Add(
                    new SplineDoubleKeyFrame(nAngle, ts, new KeySpline(0.4, 0.0, 0.7, 1.0))
                );
                adjust1.Children.Add(adjustRotate1);

                adjust1.Completed += delegate
                {
                    // The end values are written as local values because FillBehavior.Stop removes
                    // the animated ones; otherwise the frame would jump back to its start position
                    // and to angle 0.
                    subFrame.WidgetFrame.SetValue(Canvas.LeftProperty, nLeft);
                    subFrame.WidgetFrame.SetValue(Canvas.TopProperty, nTop);

                    //make old widget and new widget to be available.
                    subFrame.WidgetFrame.IsHitTestVisible = true;

                    subFrame.SetValue(Widget3D.AngleProperty, nAngle);

                    // Example: a real-host width of 350 gives 148 + 50 × 0.28 = 162, so the clip
                    // is (20, 13, 149, height + 7). The clip limits what the control shows of the
                    // tilted face.
                    double getWidth = GetSkewedClipWidth(subFrame.ui_grdRealHost.Width);

                    subFrame.Clip = new RectangleGeometry(new Rect(20.0, 13.0, getWidth - 13.0, subFrame.ui_grdRealHost.Height + 7));
                    // Clears the shared flag that the restore branch below sets to true when it
                    // starts.
                    SkewedWidgetManager.IsNowSkewing = false;

                    subFrame.ui_grdRealHost.Visibility = Visibility.Visible;
                    subFrame.ui_grdMirrorImg.Visibility = Visibility.Collapsed;

                    // A frame that ends up skewed is deselected.
                    if (subFrame.WidgetFrame != null && subFrame.WidgetFrame.IsSelected)
                    {
                        subFrame.WidgetFrame.UnSelect();
                    }

                    // The face's live brush is released: setting Visual to null cuts the
                    // VisualBrush's link to the wrapper's content, and the material is left with
                    // no brush.
                    if (subFrame.ui_vp3Front != null && subFrame.ui_vp3Front.Material != null && subFrame.ui_vp3Front.Material is DiffuseMaterial)
                    {
                        var mat = subFrame.ui_vp3Front.Material as DiffuseMaterial;
                        var vb = mat.Brush as VisualBrush;
                        if (vb != null)
                        {
                            vb.Visual = null;
                        }

                        mat.Brush = null;

                    }
                };

                adjust1.Begin();

                // This runs right after Begin, not on completion, so the original content stops
                // getting mouse input as soon as the skew starts.
                subFrame.ui_OriginalUIElement.IsHitTestVisible = false;
            }
            else
            {
                //------------------------------------------------
                //case of skewing subFrame 3D to 2D
                //------------------------------------------------
                subFrame.Clip = null;

                // Linear search by Equals. If this control is not listed, only the clip is removed
                // and nothing animates; the loop stops at the first match.
                for (int i = 0; i < SkewedWidgetManager.SkewedWidgetList.Count; i++)
                {
                    if (SkewedWidgetManager.SkewedWidgetList[i].Widget.Equals(subFrame))
                    {
                        // While the frame flies back, it ignores input and the mirror is shown;
                        // the live host is hidden only if the mirror holds a bitmap.
                        subFrame.WidgetFrame.IsHitTestVisible = false;

                        subFrame.ui_grdMirrorImg.Visibility = Visibility.Visible;

                        if (subFrame.ui_grdMirrorImg.Background is ImageBrush)
                        {
                            subFrame.ui_grdRealHost.Visibility = Visibility.Hidden;
                        }

                        // Marks a restore in progress; the completion handler clears it.
                        SkewedWidgetManager.IsNowSkewing = true;

                        // Clamps the stored position so the frame lands inside the main window.
                        // Left is capped at window width − right drag margin − 5, and top at
                        // window height − top drag margin − 35. Example: a 1280-wide window with a
                        // right margin of 100 caps WidgetOldLeft at 1175. Clamped values are
                        // written back into the list entry.
                        if (Application.Current.MainWindow.ActualWidth - subFrame.WidgetFrame.FrameDragMargin.RightMargin - 5 < SkewedWidgetManager.SkewedWidgetList[i].WidgetOldLeft)
                        {
                            SkewedWidgetManager.SkewedWidgetList[i].WidgetOldLeft = Application.Current.MainWindow.ActualWidth - subFrame.WidgetFrame.FrameDragMargin.RightMargin - 5;
                        }
                        if (Application.Current.MainWindow.ActualHeight - subFrame.WidgetFrame.FrameDragMargin.TopMargin - 35 < SkewedWidgetManager.SkewedWidgetList[i].WidgetOldTop)
                        {
                            SkewedWidgetManager.SkewedWidgetList[i].WidgetOldTop = Application.Current.MainWindow.ActualHeight - subFrame.WidgetFrame.FrameDragMargin.TopMargin - 35;
                        }

                        Storyboard reset1 = new Storyboard();

                        reset1.FillBehavior = FillBehavior.Stop;

                        //add place logic reference from widgetController.cs (Need to sync same logic at here and openSubFrameProcess at mainWindow.xaml.cs)
                        double nLeft = SkewedWidgetManager.SkewedWidgetList[i].WidgetOldLeft;
                        // Targets are the stored pre-skew position and angle 0, reached over 400
                        // ms with easing curves different from those of the skew.
                        double nTop = SkewedWidgetManager.SkewedWidgetList[i].WidgetOldTop;
                        double nAngle = 0;

                        double nWidth;
                        double nHeight;

                        nWidth = Math.Abs(System.Windows.Controls.Canvas.GetLeft(subFrame.WidgetFrame) - nLeft);
                        nHeight = Math.Abs(System.Windows.Controls.Canvas.GetTop(subFrame.WidgetFrame) - nTop);

                        double time = Math.Max(nWidth, nHeight);

                        //--------------------------------
                        //Set Speed of the hidding 
                        TimeSpan ts = new TimeSpan(0, 0, 0, 0, 400);

                        DoubleAnimationUsingKeyFrames moveToLeft = new DoubleAnimationUsingKeyFrames();
                        moveToLeft.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                        Storyboard.SetTarget(moveToLeft, subFrame.WidgetFrame);
                        Storyboard.SetTargetProperty(moveToLeft, new PropertyPath(Canvas.LeftProperty));
                        moveToLeft.KeyFrames.Add(
                            new SplineDoubleKeyFrame(nLeft, ts, new KeySpline(0.0, 0.5, 0.8, 0.8)));

                        reset1.Children.Add(moveToLeft);

                        DoubleAnimationUsingKeyFrames moveToTop = new DoubleAnimationUsingKeyFrames();
                        moveToTop.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                        Storyboard.SetTarget(moveToTop, subFrame.WidgetFrame);
                        Storyboard.SetTargetProperty(moveToTop, new PropertyPath(Canvas.TopProperty));
                        moveToTop.KeyFrames.Add(
                            new SplineDoubleKeyFrame(nTop, ts, new KeySpline(0.0, 0.4, 0.8, 0.8)));
                        reset1.Children.Add(moveToTop);

                        DoubleAnimationUsingKeyFrames adjustRotate1 = new DoubleAnimationUsingKeyFrames();
                        adjustRotate1.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                        Storyboard.SetTarget(adjustRotate1, subFrame);
                        Storyboard.SetTargetProperty(adjustRotate1, new PropertyPath(Widget3D.AngleProperty));
                        adjustRotate1.KeyFrames.Add(
                            new SplineDoubleKeyFrame(nAngle, ts, new KeySpline(0.0, 0.5, 0.8, 1.0))
                        );
                        reset1.Children.Add(adjustRotate1);

                        reset1.Completed += delegate
                        {
                            // Final position and angle are set as local values before ReturnWidget
                            // is called, so the frame already sits at its restored place when that
                            // call runs.
                            subFrame.WidgetFrame.SetValue(Canvas.LeftProperty, nLeft);
                            subFrame.WidgetFrame.SetValue(Canvas.TopProperty, nTop);
                            subFrame.SetValue(Widget3D.AngleProperty, nAngle);

                            SkewedWidgetManager.ReturnWidget(subFrame);//setting all gesture restore event

                            SkewedWidgetManager.IsNowSkewing = false;

                            subFrame.WidgetFrame.IsHitTestVisible = true;

                            subFrame.ui_grdMirrorImg.Visibility = Visibility.Collapsed;
                            subFrame.ui_grdRealHost.Visibility = Visibility.Visible;

                            if (subFrame.ui_vp3Front != null && subFrame.ui_vp3Front.Material != null && subFrame.ui_vp3Front.Material is DiffuseMaterial)
                            {
                                var mat = subFrame.ui_vp3Front.Material as DiffuseMaterial;
                                var vb = mat.Brush as VisualBrush;
                                if (vb != null)
                                {
                                    vb.Visual = null;
                                }

                                mat.Brush = null;

                            }
                        };

                        reset1.Begin();

                        // Original content becomes hit-testable at once, while the frame itself
                        // stays non-hit-testable until the animation completes.
                        subFrame.ui_OriginalUIElement.IsHitTestVisible = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Get the clip width of the frame for the given width, when adopt to 3D FX
        /// </summary>
        /// <param name="p">skewed width</param>
        /// <returns></returns>
        private static double GetSkewedClipWidth(double p)
        {
            // Piecewise-linear map from the real host width to the visible width of the tilted
            // face. Below 200 the width is kept. From 200 up, the slope falls from 0.34 to 0.14,
            // and segments join at 300, 400, 500 and 600 (114 + 100 × 0.34 = 148, then 176, 202,
            // 219). Examples: 250 → 131, 450 → 189, 700 → 233.
            double skewWidth = 0.0;
            if (p < 200)
            {
                skewWidth = p;
            }
            else if (200 <= p && p <= 300)
            {
                skewWidth = 114 + (((p - 200) * 0.34));
            }
            else if (300 < p && p <= 400)
            {
                skewWidth = 148 + (((p - 300) * 0.28));
            }
            else if (400 < p && p <= 500)
            {
                skewWidth = 176 + (((p - 400) * 0.26));
            }
            else if (500 < p && p <= 600)
            {
                skewWidth = 202 + (((p - 500) * 0.17));
            }
            else // 600 < p
            {
                skewWidth = 219 + (((p - 600) * 0.14));
            }
            return (skewWidth);
        }

        /// <summary>
        /// while Angle changed
        /// Skewing to 3D mode (Rotate, Scale, Translate)
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void OnAngleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the control's effective Angle to the rotation in the 3D transform group;
            // every animated frame of Angle passes through here.
            Widget3D subFrame = target as Widget3D;
            if (subFrame != null)
            {
                subFrame.AngleChanged(subFrame.Angle);
            }
        }

        /// <summary>
        /// while TranslateX changed
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void OnTranslateXChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Forwards TranslateX to OffsetX of the translation at index 1 of the transform group.
            Widget3D subFrame = target as Widget3D;
            if (subFrame != null)
            {
                subFrame.TranslateXChanged(subFrame.TranslateX);
            }
        }

        /// <summary>
        /// while TranslateZ changed
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void OnTranslateZChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Forwards TranslateZ to the depth offset OffsetZ of the same translation.
            Widget3D subFrame = target as Widget3D;
            if (subFrame != null)
            {
                subFrame.TranslateZChanged(subFrame.TranslateZ);
            }
        }

        /// <summary>
        /// while ScaleX changed
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void OnScaleXChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Forwards ScaleX to the scale transform at index 2.
            Widget3D subFrame = target as Widget3D;
            if (subFrame != null)
            {
                subFrame.ScaleXChanged(subFrame.ScaleX);
            }
        }

        /// <summary>
        /// while ScaleY changed
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void OnScaleYChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Forwards ScaleY to the vertical factor of the scale transform at index 2.
            Widget3D subFrame = target as Widget3D;
            if (subFrame != null)
            {
                subFrame.ScaleYChanged(subFrame.ScaleY);
            }
        }
        #endregion


        #region Protect methods

        /// <summary>
        /// Override OnInitialized method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            // ApplyTemplate is forced here so that OnApplyTemplate has filled the ui_ fields
            // before they are used below. The hit-area handlers are wired only when that part
            // exists.
            base.OnInitialized(e);

            // Apply the style
            this.ApplyTemplate();

            if (ui_vp3DHitArea != null)
            {
                ui_vp3DHitArea.MouseEnter += new MouseEventHandler(Vp3Front_MouseEnter);
                ui_vp3DHitArea.MouseLeave += new MouseEventHandler(Vp3Front_MouseLeave);
                ui_vp3DHitArea.MouseLeftButtonDown += new MouseButtonEventHandler(Vp3Front_MouseLeftButtonDown);
            }
            // ui_OriginalUIElement is not null-checked, unlike the hit area. OriginalChild must
            // already be set when initialization ends, because it is copied into the content host
            // only here.
            ui_OriginalUIElement.Content = OriginalChild;
            this.InitializeSkewedElement();
        }

        /// <summary>
        /// Initialize the skewed element
        /// </summary>
        private void InitializeSkewedElement()
        {
            // SkewInitialize is false while the transforms are built and true afterwards, even
            // when the template has no 3D part or material. SkewedWidgetManager_LaunchSkewRoute
            // ignores launches while it is false.
            SkewInitialize = false;

            if (ui_vp3Front != null)
            {
                if (ui_vp3Front.Material != null)
                {
                    //Set Transform Properties
                    Transform3DGroup t3group = new Transform3DGroup();
                    // The child order is fixed and indexed elsewhere: 0 is the rotation (axis Y,
                    // angle 0, centre (−1, 0, 0)), 1 the translation, 2 the scale.
                    // Transform3DGroup applies them in that order, so the scale also scales the
                    // translation offsets. Transforms are built only when the face already has a
                    // material.
                    t3group.Children.Add(
                        new RotateTransform3D(
                            new AxisAngleRotation3D(
                                new Vector3D(0, 1, 0), 0), -1, 0, 0)
                    );
                    t3group.Children.Add(new TranslateTransform3D());
                    t3group.Children.Add(new ScaleTransform3D(1, 1, 1));
                    ui_vp3Front.Transform = t3group;
                }
            }

            SkewInitialize = true;
        }

        /// <summary>
        /// Folding As Leave Mouse At Widget
        /// </summary>
        /// <param name="sender">the target which has a focus</param>
        /// <param name="e">mouse event method</param>
        private void Vp3Front_MouseLeave(Object sender, MouseEventArgs e)
        {
            // Acts only for controls in SkewedWidgetList. The entry's index i gives its resting
            // top, InitTopLocation + i × WidgetInterval. Example: the third entry (i = 2) with an
            // interval of 30 rests at InitTopLocation + 60.
            for (int i = 0; i < SkewedWidgetManager.SkewedWidgetList.Count; i++)
            {
                if (SkewedWidgetManager.SkewedWidgetList[i].Widget.Equals(this))
                {
                    // Ignored unless an enter lift is pending, so a leave without a prior enter
                    // does not move the frame.
                    if (bFoldingMouseEnter == false)
                        return;
                    bFoldingMouseEnter = false;
                    Storyboard sb = new Storyboard();
                    sb.FillBehavior = FillBehavior.Stop;

                    TimeSpan ts = TimeSpan.FromMilliseconds(250);

                    double nTop = SkewedWidgetManager.InitTopLocation + i * SkewedWidgetManager.WidgetInterval;

                    DoubleAnimationUsingKeyFrames moveTop = new DoubleAnimationUsingKeyFrames();
                    moveTop.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                    Storyboard.SetTarget(moveTop, this.WidgetFrame);
                    Storyboard.SetTargetProperty(moveTop, new PropertyPath(Canvas.TopProperty));
                    // Drops the frame from 50 units above its slot back onto the slot over 250 ms.
                    // The first key frame at time zero makes it start from the lifted position.
                    moveTop.KeyFrames.Add(new SplineDoubleKeyFrame(nTop - 50, new TimeSpan(0, 0, 0, 0, 0)));
                    moveTop.KeyFrames.Add(new SplineDoubleKeyFrame(nTop, ts));
                    sb.Children.Add(moveTop);

                    sb.Completed += delegate
                    {
                        // Keeps the resting top once FillBehavior.Stop removes the animated one.
                        // It then resets the third child of ui_vp3Front, when that child is a
                        // ModelVisual3D, to a grey light pointing along −Z.
                        this.WidgetFrame.SetValue(Canvas.TopProperty, nTop);
                        var lt = this.ui_vp3Front.Children[2] as ModelVisual3D;
                        if (lt != null)
                        {
                            lt.Content = new DirectionalLight(Color.FromArgb(255, 127, 127, 127), new Vector3D(0, 0, -1));
                        }
                    };
                    sb.Begin();
                    return;
                }
            }
        }

        /// <summary>
        /// Unfolding As Enter Mouse At Widget
        /// </summary>
        /// <param name="sender">the target which has a focus</param>
        /// <param name="e">mouse event method</param>
        private void Vp3Front_MouseEnter(Object sender, MouseEventArgs e)
        {
            // Mirror of Vp3Front_MouseLeave: for a listed control it raises the frame 50 units
            // above its slot, once per entry.
            for (int i = 0; i < SkewedWidgetManager.SkewedWidgetList.Count; i++)
            {
                if (SkewedWidgetManager.SkewedWidgetList[i].Widget.Equals(this))
                {
                    if (bFoldingMouseEnter == true)
                        return;
                    bFoldingMouseEnter = true;

                    Storyboard sb = new Storyboard();
                    sb.FillBehavior = FillBehavior.Stop;

                    TimeSpan ts = TimeSpan.FromMilliseconds(250);

                    double nTop = SkewedWidgetManager.InitTopLocation + i * SkewedWidgetManager.WidgetInterval;

                    DoubleAnimationUsingKeyFrames moveTop = new DoubleAnimationUsingKeyFrames();
                    moveTop.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                    Storyboard.SetTarget(moveTop, this.WidgetFrame);
                    Storyboard.SetTargetProperty(moveTop, new PropertyPath(Canvas.TopProperty));
                    moveTop.KeyFrames.Add(new SplineDoubleKeyFrame(nTop, new TimeSpan(0, 0, 0, 0, 0)));
                    moveTop.KeyFrames.Add(new SplineDoubleKeyFrame(nTop - 50, ts));
                    sb.Children.Add(moveTop);

                    sb.Completed += delegate
                    {
                        // Keeps the lifted top after the storyboard stops and aims the grey light
                        // along (−1, −1, −1), so the raised face is lit from another direction
                        // than at rest.
                        this.WidgetFrame.SetValue(Canvas.TopProperty, (nTop - 50));
                        var lt = this.ui_vp3Front.Children[2] as ModelVisual3D;
                        if (lt != null)
                        {
                            lt.Content = new DirectionalLight(Color.FromArgb(255, 127, 127, 127), new Vector3D(-1, -1, -1));
                        }
                    };
                    sb.Begin();
                    return;
                }
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Walks the group with a type check at each step and sets the angle only when index 0 is a
        /// RotateTransform3D holding an AxisAngleRotation3D. ChooseVisibleItem runs in every case,
        /// including when nothing was updated.
        /// </summary>
        private void AngleChanged(double angle)
        {
            if (this.ui_vp3Front != null)
            {
                if (this.ui_vp3Front.Transform != null)
                {
                    if (this.ui_vp3Front.Transform is Transform3DGroup)
                    {
                        Transform3DGroup t3group = (Transform3DGroup)this.ui_vp3Front.Transform;
                        if (t3group.Children[0] is RotateTransform3D)
                        {
                            RotateTransform3D rt3d = (RotateTransform3D)t3group.Children[0];
                            if (rt3d.Rotation is AxisAngleRotation3D)
                            {
                                AxisAngleRotation3D aa3dr = (AxisAngleRotation3D)rt3d.Rotation;
                                aa3dr.Angle = angle;
                            }
                        }
                    }
                }
            }

            this.ChooseVisibleItem();
        }

        /// <summary>
        /// Checks that index 0 is the rotation, then casts index 1 directly, relying on the layout
        /// built in InitializeSkewedElement. Any other type at index 1 makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void TranslateXChanged(double value)
        {
            if (this.ui_vp3Front != null)
            {
                if (this.ui_vp3Front.Transform != null)
                {
                    if (this.ui_vp3Front.Transform is Transform3DGroup)
                    {
                        Transform3DGroup t3group = (Transform3DGroup)this.ui_vp3Front.Transform;
                        if (t3group.Children[0] is RotateTransform3D)
                        {
                            TranslateTransform3D tt3d = (TranslateTransform3D)t3group.Children[1];
                            if (tt3d != null)
                            {
                                tt3d.OffsetX = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same path as TranslateXChanged, updating OffsetZ instead of OffsetX.
        /// </summary>
        private void TranslateZChanged(double value)
        {
            if (this.ui_vp3Front != null)
            {
                if (this.ui_vp3Front.Transform != null)
                {
                    if (this.ui_vp3Front.Transform is Transform3DGroup)
                    {
                        Transform3DGroup t3group = (Transform3DGroup)this.ui_vp3Front.Transform;
                        if (t3group.Children[0] is RotateTransform3D)
                        {
                            TranslateTransform3D tt3d = (TranslateTransform3D)t3group.Children[1];
                            if (tt3d != null)
                            {
                                tt3d.OffsetZ = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates ScaleX only when index 2 is a ScaleTransform3D; ScaleYChanged does the same for
        /// the vertical factor.
        /// </summary>
        private void ScaleXChanged(double value)
        {
            if (this.ui_vp3Front != null)
            {
                if (this.ui_vp3Front.Transform != null)
                {
                    if (this.ui_vp3Front.Transform is Transform3DGroup)
                    {
                        Transform3DGroup t3group = (Transform3DGroup)this.ui_vp3Front.Transform;
                        if (t3group.Children[2] is ScaleTransform3D)
                        {
                            ScaleTransform3D st3d = (ScaleTransform3D)t3group.Children[2];
                            if (st3d != null)
                            {
                                st3d.ScaleX = value;
                            }
                        }
                    }
                }
            }
        }

        private void ScaleYChanged(double value)
        {
            if (this.ui_vp3Front != null)
            {
                if (this.ui_vp3Front.Transform != null)
                {
                    if (this.ui_vp3Front.Transform is Transform3DGroup)
                    {
                        Transform3DGroup t3group = (Transform3DGroup)this.ui_vp3Front.Transform;
                        if (t3group.Children[2] is ScaleTransform3D)
                        {
                            ScaleTransform3D st3d = (ScaleTransform3D)t3group.Children[2];
                            if (st3d != null)
                            {
                                st3d.ScaleY = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Within 0.5 degrees of zero in either direction, the flat wrapper is shown and the 3D
        /// face collapsed; at 0.5 or more, the reverse. The face is hit-testable only beyond 20
        /// degrees. Examples: Angle 0.3 → flat; Angle 10 → 3D face shown but not hit-testable;
        /// Angle 80 → shown and hit-testable.
        /// </summary>
        private void ChooseVisibleItem()
        {
            UIElement elm1;
            UIElement elm2;

            if (Math.Abs(Angle) < 0.5)
            {
                elm1 = this.ui_vp3Front;
                elm2 = this.ui_bdrFrontWrapper;
            }
            else
            {
                elm2 = this.ui_vp3Front;
                elm1 = this.ui_bdrFrontWrapper;
            }
            if (Math.Abs(Angle) > 20)
            {
                ui_vp3Front.IsHitTestVisible = true;
            }
            else
            {
                ui_vp3Front.IsHitTestVisible = false;
            }
            // Both visibilities are reassigned on every Angle change, the collapsed element first.
            elm1.Visibility = Visibility.Collapsed;
            elm2.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Completion of both the open and show storyboards. It releases the IsContinueStoryboard
        /// lock, swaps the mirror back to the live host, resets the 3D values, restores maximized
        /// state and tells the frame it was loaded or restored.
        /// </summary>
        private void Widget3D_OpenCompleted(object sender, EventArgs e)
        {
            if (sender is Storyboard)
            {
                ((Storyboard)sender).Completed -= Widget3D_OpenCompleted;
            }

            this.IsContinueStoryboard = false;

            ui_vp3Front.IsFolding = true;

            this.ui_grdMirrorImg.Visibility = Visibility.Collapsed;

            this.ui_grdRealHost.Visibility = Visibility.Visible;

            // Select is called again on a frame already marked selected, so its selection is
            // applied anew after the animation.
            if (WidgetFrame != null && WidgetFrame.IsSelected)
            {
                WidgetFrame.Select();
            }

            // Explicit resets are needed because FillBehavior.Stop only removes the animated
            // values. Setting Angle to 0 also runs ChooseVisibleItem, which brings back the flat
            // wrapper. ScaleX and ScaleY are not set here; they fall back to their base values
            // when the storyboard stops.
            this.TranslateZ = 0;
            this.Angle = 0;
            this.TranslateX = 0;

            this.ui_vp3Front.Opacity = 1.0;

            this.WidgetFrame.Opacity = 1.0;
            // A frame flagged IsMaximized gets Maximize(true) once the open animation is over.
            if (WidgetFrame.IsMaximized)
            {
                WidgetFrame.Maximize(true);
            }
            // _isFirstLoaded makes OnFrameLoaded fire only on the first open; later opens and
            // shows report OnFrameRestored instead.
            if (WidgetFrame._isFirstLoaded)
            {
                WidgetFrame._isFirstLoaded = false;
                WidgetFrame.OnFrameLoaded();
            }
            else
            {
                WidgetFrame.OnFrameRestored();
            }

            // Releases the face's VisualBrush and gives the face a new, empty DiffuseMaterial.
            // Frozen objects are skipped because modifying them throws. InvalidateProperty forces
            // the cleared values to be re-evaluated.
            if (this.ui_vp3Front != null && this.ui_vp3Front.Material != null && this.ui_vp3Front.Material is DiffuseMaterial)
            {
                var mat = this.ui_vp3Front.Material as DiffuseMaterial;
                if (mat != null && !mat.IsFrozen)
                {
                    var vb = mat.Brush as VisualBrush;
                    if (vb != null && !vb.IsFrozen)
                    {
                        vb.Visual = null;
                        vb.InvalidateProperty(VisualBrush.VisualProperty);
                    }
                    mat.Brush = null;
                    mat.InvalidateProperty(DiffuseMaterial.BrushProperty);
                }
                // The new material has no brush; SetSkewedMirrorFrameWithSize assigns one before
                // the next open, close or hide. Its DiffuseMaterial check passes for this
                // material.
                this.ui_vp3Front.Material = new DiffuseMaterial();
            }

            if (this.WidgetFrame != null)
            {
                BigSubFrame bigSubframe = this.WidgetFrame as BigSubFrame;
                if (bigSubframe != null)
                {
                    // The normal title icon is shown only when the frame is not maximized.
                    bigSubframe.ShowNormalTitleIcon((bigSubframe.IsMaximized == false));
                }
            }
        }

        /// <summary>
        /// Lock for the transitions built below. A factory method sets it when it builds a
        /// storyboard, and Widget3D_OpenCompleted, Widget3D_CloseCompleted and
        /// Widget3D_HideCompleted clear it. The maximized show and hide paths do not consult it.
        /// </summary>
        public bool IsContinueStoryboard { get; set; }

        /// <summary>
        /// Returns null while another transition holds the lock, so callers must check the result.
        /// bOpen true builds the open: the face swings in from −90 degrees while sliding in from
        /// half the frame width on X and Z. bOpen false builds the show from the dock: the frame
        /// flies from the dock item back to its saved position, growing from nothing and unwinding
        /// from ±100 degrees.
        /// </summary>
        private Storyboard GetOpenAndShowAnimation(bool bOpen)
        {
            if (this.IsContinueStoryboard)
            {
                return null;
            }

            this.IsContinueStoryboard = true;

            // IsFolding stays false while the transition runs; the completion handlers set it back
            // to true.
            ui_vp3Front.IsFolding = false;

            Storyboard storyBoard = new Storyboard();

            if (bOpen == false)
            {
                // Example: a dock item position of 500 and a frame width of 300 give targetLeft =
                // 500 − 150 + 29 = 379. A frame whose saved left is below 379 starts at −100
                // degrees instead of +100, so the swing direction depends on which side of the
                // dock item the frame sits.
                _nLeft = (double)WidgetFrame.GetValue(Canvas.LeftProperty);
                double targetLeft = WidgetDock.GetItemPosition(WidgetFrame.Tag) - (WidgetFrame.ActualWidth / 2) + 29;
                double rotationOffset = 1.0;
                if (_nLeft < targetLeft)
                {
                    rotationOffset = -1.0;
                }

                //rotate
                var rotateAnimation = new DoubleAnimationUsingKeyFrames();
                rotateAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(rotateAnimation, this);
                Storyboard.SetTargetProperty(rotateAnimation, new PropertyPath(Widget3D.AngleProperty));
                rotateAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(rotationOffset * 100, new TimeSpan(0, 0, 0, 0, 0))
                );
                // Rotation settles to ±5 degrees by 650 ms and reaches 0 at 700 ms.
                rotateAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(rotationOffset * 5, new TimeSpan(0, 0, 0, 0, 650), new KeySpline(0.0, 0.0, 0.35, 1.0))
                );
                rotateAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0.0, 0.0, 1.0, 1.0))
                );
                storyBoard.Children.Add(rotateAnimation);

                var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                fadeAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(fadeAnimation, this.ui_vp3Front);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Border.OpacityProperty));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0)));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0.0, 0.5, 1.0, 1.0)));
                storyBoard.Children.Add(fadeAnimation);

                // The top starts at the main window height minus half the frame height and lands
                // on the captured top after 850 ms. That makes this storyboard last 850 ms, the
                // length of its longest child.
                _nTop = (double)WidgetFrame.GetValue(Canvas.TopProperty);
                var moveInsideAnimation = new DoubleAnimationUsingKeyFrames();
                moveInsideAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveInsideAnimation, this.WidgetFrame);
                Storyboard.SetTargetProperty(moveInsideAnimation, new PropertyPath(Canvas.TopProperty));
                moveInsideAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(Application.Current.MainWindow.ActualHeight - (this.WidgetFrame.ActualHeight / 2), new TimeSpan(0, 0, 0, 0, 0)));
                moveInsideAnimation.KeyFrames.Add(
                new SplineDoubleKeyFrame(_nTop, new TimeSpan(0, 0, 0, 0, 850), new KeySpline(0, 0, 0.25, 1)));
                storyBoard.Children.Add(moveInsideAnimation);

                var moveInsideAnimation2 = new DoubleAnimationUsingKeyFrames();
                moveInsideAnimation2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveInsideAnimation2, this.WidgetFrame);
                Storyboard.SetTargetProperty(moveInsideAnimation2, new PropertyPath(Canvas.LeftProperty));
                // Left moves from the dock item to the saved left in step with the top, over the
                // same 850 ms.
                moveInsideAnimation2.KeyFrames.Add(new SplineDoubleKeyFrame(targetLeft, new TimeSpan(0, 0, 0, 0, 0)));
                moveInsideAnimation2.KeyFrames.Add(new SplineDoubleKeyFrame(_nLeft, new TimeSpan(0, 0, 0, 0, 850), new KeySpline(0, 0, 0.25, 1)));
                storyBoard.Children.Add(moveInsideAnimation2);

                // scaleOrigin is the factor at which the frame is 10 units tall; a 200-high frame
                // gives 0.05. Scale jumps from 0 to that value in 50 ms, then grows to 1 by 700
                // ms. A zero ActualHeight makes the factor infinite.
                double scaleOrigin = 10.0 / this.WidgetFrame.ActualHeight;
                var scaleAnimation = new DoubleAnimationUsingKeyFrames();
                scaleAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scaleAnimation, this);
                Storyboard.SetTargetProperty(scaleAnimation, new PropertyPath(Widget3D.ScaleXProperty));
                scaleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        0, new TimeSpan(0, 0, 0, 0, 0), new KeySpline(0, 0, 1, 1))
                    );
                scaleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        scaleOrigin, new TimeSpan(0, 0, 0, 0, 50), new KeySpline(0, 0, 1, 1))
                );
                scaleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        1, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0, 0, 0.8, 1))
                );

                storyBoard.Children.Add(scaleAnimation);
                var scale2Animation = new DoubleAnimationUsingKeyFrames();
                scale2Animation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scale2Animation, this);
                Storyboard.SetTargetProperty(scale2Animation, new PropertyPath(Widget3D.ScaleYProperty));
                scale2Animation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        0, new TimeSpan(0, 0, 0, 0, 0), new KeySpline(0, 0, 1, 1))
                    );
                scale2Animation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        scaleOrigin, new TimeSpan(0, 0, 0, 0, 50), new KeySpline(0, 0, 1, 1))
                );
                scale2Animation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        1, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0, 0, 0.8, 1))
                );
                storyBoard.Children.Add(scale2Animation);
            }
            else
            {
                // TranslateZ and TranslateX start at −ActualWidth/2 (−150 for a 300-wide frame)
                // and reach 0 at 500 ms and 700 ms. Meanwhile Angle goes from −90 to 0 over 700 ms
                // about the rotation centre at x = −1.
                var zpostAnimation = new DoubleAnimationUsingKeyFrames();
                zpostAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(zpostAnimation, this);
                Storyboard.SetTargetProperty(zpostAnimation, new PropertyPath(Widget3D.TranslateZProperty));
                zpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        -1 * this.WidgetFrame.ActualWidth / 2, new TimeSpan(0, 0, 0, 0, 0))
                    );
                zpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        0, new TimeSpan(0, 0, 0, 0, 500), new KeySpline(0, 1, 0.5, 1))
                );
                storyBoard.Children.Add(zpostAnimation);

                var angleAnimation = new DoubleAnimationUsingKeyFrames();
                angleAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(angleAnimation, this);
                Storyboard.SetTargetProperty(angleAnimation, new PropertyPath(Widget3D.AngleProperty));
                angleAnimation.KeyFrames.Add(
                new SplineDoubleKeyFrame(-90, new TimeSpan(0, 0, 0, 0, 0))
                );
                angleAnimation.KeyFrames.Add(
                new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0, 1, 0.5, 1))
                );
                storyBoard.Children.Add(angleAnimation);

                var xpostAnimation = new DoubleAnimationUsingKeyFrames();
                xpostAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(xpostAnimation, this);
                Storyboard.SetTargetProperty(xpostAnimation, new PropertyPath(Widget3D.TranslateXProperty));
                xpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        -1 * this.WidgetFrame.ActualWidth / 2, new TimeSpan(0, 0, 0, 0, 0))
                    );
                xpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        0, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0, 1, 0.5, 1))
                );
                storyBoard.Children.Add(xpostAnimation);

                var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                fadeAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(fadeAnimation, this.ui_vp3Front);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Border.OpacityProperty));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0)));
                // KeySpline (1, 0, 1, 1) keeps the face nearly transparent for most of the 700 ms
                // and brings it up at the end.
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(1.0, 0.0, 1.0, 1.0)));

                storyBoard.Children.Add(fadeAnimation);
            }

            // Both variants finish in Widget3D_OpenCompleted, which releases the lock.
            storyBoard.Completed += Widget3D_OpenCompleted;
            storyBoard.FillBehavior = FillBehavior.Stop;

            return storyBoard;
        }

        /// <summary>
        /// Reverse of GetOpenAndShowAnimation, with the same lock and null result. bClose false
        /// hides to the dock: the frame turns to ±100 degrees, fades to 0.2, shrinks and flies to
        /// the dock item, then ends in Widget3D_HideCompleted. bClose true closes in place over 500
        /// ms and ends in Widget3D_CloseCompleted.
        /// </summary>
        private Storyboard GetCloseAndHideAnimation(bool bClose)
        {
            if (this.IsContinueStoryboard)
            {
                return null;
            }

            this.IsContinueStoryboard = true;

            ui_vp3Front.IsFolding = false;

            Storyboard storyboard = new Storyboard();

            if (bClose == false)
            {
                //rotate
                _nLeft = (double)WidgetFrame.GetValue(Canvas.LeftProperty);
                // Same dock target and swing-side choice as the show. _nLeft and _nTop are saved
                // so that Widget3D_HideCompleted can put the hidden frame back where it was.
                double targetLeft = WidgetDock.GetItemPosition(WidgetFrame.Tag) - (WidgetFrame.ActualWidth / 2) + 29;
                double rotationOffset = 1.0;
                if (_nLeft < targetLeft)
                {
                    rotationOffset = -1.0;
                }

                var rotateAnimation = new DoubleAnimationUsingKeyFrames();
                rotateAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(rotateAnimation, this);
                Storyboard.SetTargetProperty(rotateAnimation, new PropertyPath(Widget3D.AngleProperty));
                rotateAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                rotateAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(rotationOffset * 100, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0.75, 0.0, 1.0, 1.0))
                );
                storyboard.Children.Add(rotateAnimation);

                var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                fadeAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(fadeAnimation, this.ui_vp3Front);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Border.OpacityProperty));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 0)));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0.2, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(1.0, 0.5, 1.0, 1.0)));
                storyboard.Children.Add(fadeAnimation);

                _nTop = (double)WidgetFrame.GetValue(Canvas.TopProperty);

                var moveInsideAnimation = new DoubleAnimationUsingKeyFrames();
                moveInsideAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveInsideAnimation, this.WidgetFrame);
                Storyboard.SetTargetProperty(moveInsideAnimation, new PropertyPath(Canvas.TopProperty));
                // Top and left fly from the captured position to the dock item over 700 ms.
                // KeySpline (0.75, 0, 1, 1) holds them back early and speeds them up at the end.
                moveInsideAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(_nTop, new TimeSpan(0, 0, 0, 0, 0)));
                moveInsideAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(Application.Current.MainWindow.ActualHeight - (this.WidgetFrame.ActualHeight / 2), new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0.75, 0.0, 1.0, 1.0)));
                storyboard.Children.Add(moveInsideAnimation);

                var moveInsideAnimation2 = new DoubleAnimationUsingKeyFrames();
                moveInsideAnimation2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveInsideAnimation2, this.WidgetFrame);
                Storyboard.SetTargetProperty(moveInsideAnimation2, new PropertyPath(Canvas.LeftProperty));
                moveInsideAnimation2.KeyFrames.Add(new SplineDoubleKeyFrame(_nLeft, new TimeSpan(0, 0, 0, 0, 0)));
                moveInsideAnimation2.KeyFrames.Add(new SplineDoubleKeyFrame(targetLeft, new TimeSpan(0, 0, 0, 0, 700), new KeySpline(0.75, 0.0, 1.0, 1.0)));
                storyboard.Children.Add(moveInsideAnimation2);

                // Scale eases from 1 to the 10-unit factor by 650 ms, then drops to 0 at 700 ms; a
                // 250-high frame passes through 0.04.
                double scaleOrigin = 10.0 / this.WidgetFrame.ActualHeight;
                var scaleAnimation = new DoubleAnimationUsingKeyFrames();
                scaleAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scaleAnimation, this);
                Storyboard.SetTargetProperty(scaleAnimation, new PropertyPath(Widget3D.ScaleXProperty));
                scaleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        1, new TimeSpan(0, 0, 0, 0, 0))
                );
                scaleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        scaleOrigin, new TimeSpan(0, 0, 0, 0, 650), new KeySpline(0, 0, 1, 0.8))
                );
                scaleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        0, new TimeSpan(0, 0, 0, 0, 700))
                );
                storyboard.Children.Add(scaleAnimation);

                var scale2Animation = new DoubleAnimationUsingKeyFrames();
                scale2Animation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scale2Animation, this);
                Storyboard.SetTargetProperty(scale2Animation, new PropertyPath(Widget3D.ScaleYProperty));
                scale2Animation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        1, new TimeSpan(0, 0, 0, 0, 0))
                );
                scale2Animation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        scaleOrigin, new TimeSpan(0, 0, 0, 0, 650), new KeySpline(0, 0, 1, 0.8))
                );
                scale2Animation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(
                        0, new TimeSpan(0, 0, 0, 0, 700))
                );
                storyboard.Children.Add(scale2Animation);

                // Hide-specific completion; SkewedWidgetManager_Hide3DEvent adds sb_Completed to
                // the same storyboard afterwards.
                storyboard.Completed += Widget3D_HideCompleted;
            }
            else
            {
                var angleAnimation = new DoubleAnimationUsingKeyFrames();
                angleAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(angleAnimation, this);
                Storyboard.SetTargetProperty(angleAnimation, new PropertyPath(Widget3D.AngleProperty));
                angleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                // KeySpline (1, 0, 1, 1) makes the close animations start slowly and accelerate
                // sharply toward 500 ms.
                angleAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(90, new TimeSpan(0, 0, 0, 0, 500), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(angleAnimation);

                var zpostAnimation = new DoubleAnimationUsingKeyFrames();
                zpostAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(zpostAnimation, this);
                Storyboard.SetTargetProperty(zpostAnimation, new PropertyPath(Widget3D.TranslateZProperty));
                zpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                zpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(-1 * this.WidgetFrame.ActualWidth / 2, new TimeSpan(0, 0, 0, 0, 500), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(zpostAnimation);

                var xpostAnimation = new DoubleAnimationUsingKeyFrames();
                xpostAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(xpostAnimation, this);
                Storyboard.SetTargetProperty(xpostAnimation, new PropertyPath(Widget3D.TranslateXProperty));
                xpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                // Ends at +ActualWidth/2 and +90 degrees, the opposite of the open animation's
                // −ActualWidth/2 and −90 starting point.
                xpostAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(this.WidgetFrame.ActualWidth / 2, new TimeSpan(0, 0, 0, 0, 500), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(xpostAnimation);

                var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                fadeAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(fadeAnimation, this.ui_vp3Front);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Border.OpacityProperty));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 0)));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 500), new KeySpline(0.0, 1.0, 1.0, 1.0)));
                storyboard.Children.Add(fadeAnimation);

                // Only the close variant ends in Widget3D_CloseCompleted, which detaches this
                // control from the frame.
                storyboard.Completed += Widget3D_CloseCompleted;
            }

            storyboard.FillBehavior = FillBehavior.Stop;
            return storyboard;
        }

        /// <summary>
        /// Makes the frame visible and opaque before SetSkewedMirrorFrameWithSize captures it, then
        /// centres the mirror. It starts the open animation only if the lock allows.
        /// </summary>
        public void SkewedWidgetManager_Open3DEvent()
        {
            // The live host is shown again only if the previous mirror held a bitmap, the one case
            // in which it was hidden.
            ui_grdMirrorImg.Visibility = Visibility.Collapsed;
            if (ui_grdMirrorImg.Background is ImageBrush)
            {
                ui_grdRealHost.Visibility = Visibility.Visible;
            }

            WidgetFrame.Opacity = 1.0;
            WidgetFrame.Visibility = Visibility.Visible;
            SetSkewedMirrorFrameWithSize();

            ui_grdMirrorImg.VerticalAlignment = VerticalAlignment.Center;
            ui_grdMirrorImg.HorizontalAlignment = HorizontalAlignment.Center;

            Storyboard storyboard = GetOpenAndShowAnimation(true);
            if (storyboard != null)
            {
                storyboard.Begin();
            }
        }

        public void SkewedWidgetManager_Show3DEvent()
        {
            // Non-maximized frames use the shared dock show. Maximized frames get their own
            // storyboard that fades and scales the whole frame from the dock item to (0, 0),
            // without checking the lock.
            if (WidgetFrame.IsMaximized == false)
            {
                ui_grdMirrorImg.Visibility = Visibility.Collapsed;
                if (ui_grdMirrorImg.Background is ImageBrush)
                {
                    ui_grdRealHost.Visibility = Visibility.Visible;
                }

                WidgetFrame.Opacity = 1.0;
                WidgetFrame.Visibility = Visibility.Visible;

                ui_grdMirrorImg.VerticalAlignment = VerticalAlignment.Center;
                ui_grdMirrorImg.HorizontalAlignment = HorizontalAlignment.Center;

                Storyboard sb2 = GetOpenAndShowAnimation(false);
                if (sb2 != null)
                {
                    sb2.Begin();
                }
            }
            else
            {
                WidgetFrame.Visibility = Visibility.Visible;
                // Scales about this control's horizontal centre and the top edge. The property
                // paths below go through RenderTransform as a ScaleTransform, so the frame's
                // RenderTransform must be a ScaleTransform.
                WidgetFrame.RenderTransform.SetValue(ScaleTransform.CenterXProperty, this.ActualWidth / 2);
                WidgetFrame.RenderTransform.SetValue(ScaleTransform.CenterYProperty, 0.0);

                Storyboard storyboard = new Storyboard();

                //fade
                var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                fadeAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(fadeAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Border.OpacityProperty));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1.0, new TimeSpan(0, 0, 0, 0, 400), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(fadeAnimation);

                //move
                var moveTopAnimation = new DoubleAnimationUsingKeyFrames();
                moveTopAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveTopAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(moveTopAnimation, new PropertyPath(Canvas.TopProperty));
                // Starts at window height − 115 and at targetLeft with scale 0, and ends at (0, 0)
                // at full scale over 400 ms.
                moveTopAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(Application.Current.MainWindow.ActualHeight - 115, new TimeSpan(0, 0, 0, 0, 0))
                );
                moveTopAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 400), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(moveTopAnimation);

                //calculate target left position
                double targetLeft = WidgetDock.GetItemPosition(WidgetFrame.Tag) - (WidgetFrame.ActualWidth / 2) + 29;

                //move
                var moveLeftAnimation = new DoubleAnimationUsingKeyFrames();
                moveLeftAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveLeftAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(moveLeftAnimation, new PropertyPath(Canvas.LeftProperty));
                moveLeftAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(targetLeft, new TimeSpan(0, 0, 0, 0, 0))
                );
                moveLeftAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 400), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(moveLeftAnimation);

                //zoom
                var scaleXAnimation = new DoubleAnimationUsingKeyFrames();
                scaleXAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scaleXAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(scaleXAnimation, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));
                scaleXAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                scaleXAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 400), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(scaleXAnimation);

                //zoom
                var scaleYAnimation = new DoubleAnimationUsingKeyFrames();
                scaleYAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scaleYAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(scaleYAnimation, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));
                scaleYAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                scaleYAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 400), new KeySpline(1, 0, 1, 1))
                );
                storyboard.Children.Add(scaleYAnimation);

                storyboard.FillBehavior = FillBehavior.Stop;
                // FillBehavior.Stop drops the animated values, so OnCompletedShowOfMaximizeStatus
                // sets the final state.
                storyboard.Completed += OnCompletedShowOfMaximizeStatus;
                storyboard.Begin();
            }
        }

        /// <summary>
        /// Applies the selection again, calls Maximize(true) after the animation, and sets opacity
        /// and visibility as local values.
        /// </summary>
        private void OnCompletedShowOfMaximizeStatus(object sender, EventArgs e)
        {
            if (sender is Storyboard)
            {
                ((Storyboard)sender).Completed -= OnCompletedShowOfMaximizeStatus;
            }

            if (WidgetFrame != null && WidgetFrame.IsSelected)
            {
                WidgetFrame.Select();
            }

            WidgetFrame.Maximize(true);
            WidgetFrame.Opacity = 1.0;
            WidgetFrame.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Final step of a close. It clears _isClosing and the lock, restores the live host,
        /// deselects and hides the frame, and calls ForcedClose with the stored isKiesClose flag.
        /// It then detaches from the frame and drops the content and frame references, so this
        /// control no longer reacts to that frame.
        /// </summary>
        private void Widget3D_CloseCompleted(object sender, EventArgs e)
        {
            _isClosing = false;

            this.IsContinueStoryboard = false;

            ui_vp3Front.IsFolding = true;

            this.ui_grdMirrorImg.Visibility = Visibility.Collapsed;
            this.ui_grdRealHost.Visibility = Visibility.Visible;

            if (WidgetFrame != null && WidgetFrame.IsSelected)
            {
                WidgetFrame.UnSelect();
            }

            this.WidgetFrame.Opacity = 0;
            // The two branches differ only in the argument handed to ForcedClose.
            if (_isKiesClose == false)
            {
                WidgetFrame.ForcedClose(false);
            }
            else
            {
                WidgetFrame.ForcedClose(true);
            }

            // The WidgetFrame = null assignment below runs the setter, which detaches the same
            // five handlers from this frame once more.
            if (WidgetFrame != null)
            {
                (WidgetFrame as BigSubFrame).LaunchSkewRoute -= new RoutedEventHandler(SkewedWidgetManager_LaunchSkewRoute);
                (WidgetFrame as BigSubFrame).Open3DEvent -= new SubFrame.Open3DDelegate(SkewedWidgetManager_Open3DEvent);
                (WidgetFrame as BigSubFrame).Close3DEvent -= new SubFrame.Close3DDelegate(SkewedWidgetManager_Close3DEvent);
                (WidgetFrame as BigSubFrame).Show3DEvent -= new SubFrame.Show3DDelegate(SkewedWidgetManager_Show3DEvent);
                (WidgetFrame as BigSubFrame).Hide3DEvent -= new SubFrame.Hide3DDelegate(SkewedWidgetManager_Hide3DEvent);
            }

            // Clearing both references releases the original child from this control's content
            // host.
            this.OriginalChild = null;
            ui_OriginalUIElement.Content = null;
            WidgetFrame = null;
        }

        public void SkewedWidgetManager_Close3DEvent(bool isKiesClose)
        {
            // Repeated close requests are ignored until Widget3D_CloseCompleted resets this flag.
            // A close that arrives while another transition is running is dropped here, before
            // any state changes.
            if (_isClosing || this.IsContinueStoryboard)
            {
                return;
            }

            // _isClosing stays true until Widget3D_CloseCompleted, which also uses the stored
            // isKiesClose value.
            _isClosing = true;
            this._isKiesClose = isKiesClose;

            // A frame past the left edge keeps a live VisualBrush on the 3D face, matching
            // GetImageBrush's own choice for a negative left. Otherwise the face and the mirror
            // share one captured image.
            if (Canvas.GetLeft(WidgetFrame) < 0)
            {
                SetSkewedMirrorFrameWithSize();
            }
            else
            {
                SetSkewedMirrorFrameWithSize(true);
            }

            ui_grdMirrorImg.VerticalAlignment = VerticalAlignment.Center;
            ui_grdMirrorImg.HorizontalAlignment = HorizontalAlignment.Center;

            // The frame takes no input while it animates away.
            WidgetFrame.IsEnabled = false;

            // The lock was checked at entry, so a storyboard is expected here unless
            // IsContinueStoryboard changed in the meantime.
            Storyboard storyboard = GetCloseAndHideAnimation(true);
            if (storyboard != null)
            {
                storyboard.Begin();
            }
        }

        /// <summary>
        /// Ends a non-maximized hide. It releases the lock, restores the live host, deselects the
        /// frame, collapses it at full opacity, and puts it back at the position captured when the
        /// hide began, so the next show flies to that spot.
        /// </summary>
        private void Widget3D_HideCompleted(object sender, EventArgs e)
        {
            if (sender is Storyboard)
            {
                ((Storyboard)sender).Completed -= Widget3D_HideCompleted;
            }

            this.IsContinueStoryboard = false;

            ui_vp3Front.IsFolding = true;

            this.ui_grdMirrorImg.Visibility = Visibility.Collapsed;

            this.ui_grdRealHost.Visibility = Visibility.Visible;

            if (this.WidgetFrame != null && this.WidgetFrame.IsSelected)
            {
                this.WidgetFrame.UnSelect();
            }

            this.WidgetFrame.Opacity = 1;
            this.WidgetFrame.Visibility = Visibility.Collapsed;

            this.WidgetFrame.SetValue(Canvas.TopProperty, this._nTop);
            this.WidgetFrame.SetValue(Canvas.LeftProperty, this._nLeft);
        }

        /// <summary>
        /// Non-maximized frames are snapshotted by the same left-edge rule as close and run the
        /// dock hide. Maximized frames get a 600 ms storyboard that fades and shrinks the whole
        /// frame from (0, 0) toward the dock item. In both paths, the frame's
        /// _isHideAnimationRuning is true while the animation runs.
        /// </summary>
        public void SkewedWidgetManager_Hide3DEvent()
        {
            if (WidgetFrame.IsMaximized == false)
            {
                if (Canvas.GetLeft(WidgetFrame) < 0)
                {
                    SetSkewedMirrorFrameWithSize();
                }
                else
                {
                    SetSkewedMirrorFrameWithSize(true);
                }

                ui_grdMirrorImg.VerticalAlignment = VerticalAlignment.Center;
                ui_grdMirrorImg.HorizontalAlignment = HorizontalAlignment.Center;
                Storyboard storyboard = GetCloseAndHideAnimation(false);
                if (storyboard != null)
                {
                    // Set only when a storyboard was built; if the lock blocked it, the hide is
                    // skipped. sb_Completed, added after Widget3D_HideCompleted, clears the flag.
                    WidgetFrame._isHideAnimationRuning = true;
                    storyboard.Completed += sb_Completed;
                    storyboard.Begin();
                }
            }
            else
            {
                // Same scale centre as the maximized show. This animation is its reverse: from (0,
                // 0) at full size to the dock item at window height − 115 at scale 0.
                WidgetFrame.RenderTransform.SetValue(ScaleTransform.CenterXProperty, this.ActualWidth / 2);
                WidgetFrame.RenderTransform.SetValue(ScaleTransform.CenterYProperty, 0.0);

                Storyboard storyboard = new Storyboard();

                //fade
                var fadeAnimation = new DoubleAnimationUsingKeyFrames();
                fadeAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(fadeAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(Border.OpacityProperty));
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 0))
                );
                fadeAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 600), new KeySpline(0, 1, 1, 1))
                );
                storyboard.Children.Add(fadeAnimation);

                //move
                var moveTopAnimation = new DoubleAnimationUsingKeyFrames();
                moveTopAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveTopAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(moveTopAnimation, new PropertyPath(Canvas.TopProperty));
                moveTopAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                moveTopAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(Application.Current.MainWindow.ActualHeight - 115, new TimeSpan(0, 0, 0, 0, 600), new KeySpline(0, 1, 1, 1))
                );
                storyboard.Children.Add(moveTopAnimation);

                //calculate target left position
                double targetLeft = WidgetDock.GetItemPosition(WidgetFrame.Tag) - (WidgetFrame.ActualWidth / 2) + 29;

                //move
                var moveLeftAnimation = new DoubleAnimationUsingKeyFrames();
                moveLeftAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(moveLeftAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(moveLeftAnimation, new PropertyPath(Canvas.LeftProperty));
                moveLeftAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 0))
                );
                moveLeftAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(targetLeft, new TimeSpan(0, 0, 0, 0, 600), new KeySpline(0, 1, 1, 1))
                );
                storyboard.Children.Add(moveLeftAnimation);

                //zoom
                var scaleXAnimation = new DoubleAnimationUsingKeyFrames();
                scaleXAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scaleXAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(scaleXAnimation, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));
                scaleXAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 0))
                );
                scaleXAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 600), new KeySpline(0, 1, 1, 1))
                );
                storyboard.Children.Add(scaleXAnimation);

                //zoom
                var scaleYAnimation = new DoubleAnimationUsingKeyFrames();
                scaleYAnimation.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                Storyboard.SetTarget(scaleYAnimation, WidgetFrame);
                Storyboard.SetTargetProperty(scaleYAnimation, new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));
                scaleYAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(1, new TimeSpan(0, 0, 0, 0, 0))
                );
                scaleYAnimation.KeyFrames.Add(
                    new SplineDoubleKeyFrame(0, new TimeSpan(0, 0, 0, 0, 600), new KeySpline(0, 1, 1, 1))
                );
                storyboard.Children.Add(scaleYAnimation);

                storyboard.FillBehavior = FillBehavior.Stop;
                // The flag is set before Begin; OnCompletedHideOfMaximizeStatus clears it.
                WidgetFrame._isHideAnimationRuning = true;

                storyboard.Completed += OnCompletedHideOfMaximizeStatus;
                storyboard.Begin();
            }
        }

        /// <summary>
        /// Clears the hide flag, deselects the frame, and leaves it collapsed at full opacity so a
        /// later show starts from an opaque frame. The position is not restored here, since the
        /// maximized show animates from the dock to (0, 0) anyway.
        /// </summary>
        private void OnCompletedHideOfMaximizeStatus(object sender, EventArgs e)
        {
            if (sender is Storyboard)
            {
                ((Storyboard)sender).Completed -= OnCompletedHideOfMaximizeStatus;
            }

            WidgetFrame._isHideAnimationRuning = false;

            if (WidgetFrame.IsSelected)
            {
                WidgetFrame.UnSelect();
            }

            WidgetFrame.Opacity = 1;
            WidgetFrame.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears only the frame's hide flag for the non-maximized hide; the rest of the cleanup
        /// happens in Widget3D_HideCompleted.
        /// </summary>
        private void sb_Completed(object sender, EventArgs e)
        {
            if (sender is Storyboard)
            {
                ((Storyboard)sender).Completed -= sb_Completed;
            }

            WidgetFrame._isHideAnimationRuning = false;
        }

        /// <summary>
        /// Registers this control with SkewedWidgetManager when a BigSubFrame launches the skew
        /// route and the transforms are ready. The stage index is stored at once. The entry itself
        /// is built in a Background-priority dispatcher call, so its position, sizes and limits are
        /// read when that call runs, after higher-priority work such as layout.
        /// </summary>
        public void SkewedWidgetManager_LaunchSkewRoute(object sender, RoutedEventArgs e)
        {
            SubFrame subFrame = sender as SubFrame;

            if (!(subFrame is BigSubFrame))
                return;

            if (SkewInitialize == false)
            {
                return;
            }

            this.NowStage = SkewedWidgetManager.StageIndex;

            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                // WidgetOldTop and WidgetOldLeft are what the restore branch of OnIsSkewedChanged
                // flies back to after clamping. Widget = this is the value the list searches
                // compare against with Equals.
                SkewedWidgetManager.AddWidget(new SkewedWidgetInfo()
                {
                    WidgetOldTop = (Double)WidgetFrame.GetValue(Canvas.TopProperty),
                    WidgetOldLeft = (Double)WidgetFrame.GetValue(Canvas.LeftProperty),
                    WidgetOldWidth = (Double)WidgetFrame.GetValue(FrameworkElement.ActualWidthProperty),
                    WidgetOldHeight = (Double)WidgetFrame.GetValue(FrameworkElement.ActualHeightProperty),
                    WidgetMaxWidth = (Double)WidgetFrame.GetValue(FrameworkElement.MaxWidthProperty),
                    WidgetMaxHeight = (Double)WidgetFrame.GetValue(FrameworkElement.MaxHeightProperty),
                    WidgetMinWidth = (Double)WidgetFrame.GetValue(FrameworkElement.MinWidthProperty),
                    WidgetMinHeight = (Double)WidgetFrame.GetValue(FrameworkElement.MinHeightProperty),
                    Widget = this
                });
            })
            );
        }
        #endregion



        /// <summary>
        /// A left click on the 3D hit area passes this control to SkewedWidgetManager.RemoveWidget;
        /// the same hit area's MouseEnter and MouseLeave drive the lift animations.
        /// </summary>
        private void Vp3Front_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            SkewedWidgetManager.RemoveWidget(this);
        }



        /// <summary>
        /// Override onApplyTemplate method
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Resolves the parts by name after the base call; 'as' leaves a field null when a part
            // is missing or has another type. OnInitialized forces this to run before the fields
            // are first used.
            base.OnApplyTemplate();

            this.ui_vp3Front = this.Template.FindName("PART_vp3DFront", this) as Rectangle3D;
            this.ui_bdrFrontWrapper = this.Template.FindName("PART_bdrFrontWrapper", this) as Border;
            this.ui_bdrSkewMouseOver = this.Template.FindName("PART_bdrSkewMouseOver", this) as Border;
            this.ui_btnSkewWidget = this.Template.FindName("PART_btnSkewWidget", this) as Button;
            this.ui_OriginalUIElement = this.Template.FindName("PART_OriginalUIElement", this) as ContentControl;
            this.ui_cvsWidget3D = this.Template.FindName("PART_cvsWidget3D", this) as Canvas;
            this.ui_grdFrontHost = this.Template.FindName("PART_grdFrontHost", this) as Grid;
            this.ui_vp3DHitArea = this.Template.FindName("PART_vp3DHitArea", this) as Grid;
            this.ui_grdRealHost = this.Template.FindName("PART_grdRealHost", this) as Grid;
            this.ui_grdMirrorImg = this.Template.FindName("PART_grdMirrorImg", this) as Grid;
        }
    }
}
