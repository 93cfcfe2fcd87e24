/*
 * Draws eight round drag handles around an element in the adorner layer and turns handle drags
 * into new Width and Height values on that element, with a red "W * H" label. Each DragDelta
 * handler records which handle moved, limits the change against the parent element, applies a
 * minimum size, and then may reshape the result by a print-size option or a fixed aspect ratio.
 * Each handler then pushes the new size to the view's size panel and raises the bubbling
 * ResizeChanged event. The handles and the label rescale their stroke, radius and font with the
 * image canvas scale so they keep the same size on screen. Handle visibility also serves as the
 * fixed-size and fixed-ratio state, so hiding handles changes how later resizes behave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.Linq;
using System.Text;
using CalleVex.Widget.ImageEditor.CustomControl;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    /// <summary>
    /// The adorned element must be a FrameworkElement, because every handler and the ISizeControl
    /// members read and write its Width and Height directly.
    /// </summary>
    internal class resizableAdorner : Adorner, ISizeControl
    {
        /// <summary>
        /// Round handle that paints itself in OnRender instead of through a template; its drawn
        /// size is kept constant on screen by dividing by the canvas scale.
        /// </summary>
        private class CropThumb : Thumb
        {
            /// <summary>
            /// Handle diameter in screen pixels; the radius and stroke are derived from it for the
            /// current scale.
            /// </summary>
            private readonly Int32 _cpx;
            private Double _Radius;
            private Double _Thinkness;

            private ImageBase mainui;
            /// <summary>
            /// Each assignment subscribes the handle to ScaleChanged on the given ImageBase, so the
            /// handle redraws whenever the zoom changes.
            /// </summary>
            public ImageBase MainUI
            {
                get { return mainui; }
                set
                {
                    mainui = value;
                    mainui.ScaleChanged += new ImageBase.ScaleChangedDelegate(mainui_ScaleChanged);
                }
            }

            void mainui_ScaleChanged(double oldScale, double newScale)
            {
                UpdateVisual(newScale);
            }

            public void UpdateVisual(double newScale)
            {
                // With a diameter of 10 at scale 2 this gives a radius of 2.5 and a stroke of 0.5,
                // which the zoom renders as 5 and 1 screen pixels.
                _Radius = _cpx / newScale / 2;
                _Thinkness = 1 / newScale;

                InvalidateVisual();
            }

            internal CropThumb(Int32 cpx)
            {
                _cpx = cpx;
                Int32 cpy = _cpx;
                // Until UpdateVisual first runs, the radius is half the diameter (10 >> 1 = 5) and
                // the stroke thickness is still 0.
                _Radius = cpy >> 1;
               
            }

            protected override Visual GetVisualChild(Int32 index)
            {
                return null;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // The ellipse is centred at (radius, radius), so it fills the box from the
                // handle's origin to twice the radius.
                drawingContext.DrawEllipse(System.Windows.Media.Brushes.White, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, _Thinkness), new Point(_Radius, _Radius), _Radius, _Radius);
            }

            /// <summary>
            /// Moves the handle through Canvas attached properties so that its centre, not its
            /// top-left corner, lands on (x, y); this only takes effect when the handle is laid out
            /// inside a Canvas.
            /// </summary>
            internal void SetPos(Double x, Double y)
            {
                Canvas.SetLeft(this, x - _Radius);
                Canvas.SetTop(this, y - _Radius);
            }
        }

        #region Events

        /// <summary>
        /// Bubbling routed event raised at the end of every drag handler, after the element's new
        /// size has been applied.
        /// </summary>
        public static readonly RoutedEvent ResizeChangedEvent = EventManager.RegisterRoutedEvent("ResizeChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(resizableAdorner));

        public event RoutedEventHandler ResizeChanged
        {
            add { AddHandler(ResizeChangedEvent, value); }
            remove { RemoveHandler(ResizeChangedEvent, value); }
        }

        #endregion

        /// <summary>
        /// Handle size used in ArrangeOverride; each handle rectangle is shifted back by half of it
        /// so the handle centres on its corner or edge midpoint.
        /// </summary>
        private const double THUMBWID = 10.0;

        /// <summary>
        /// Floor applied to any width or height a drag produces, so a drag can never shrink the
        /// element below 50 by 50 units.
        /// </summary>
        private const double MINIMUMSIZE = 50.0;
        
        private const double MOVEWID = 3.0;

        #region Variables

        private resizableAdorner.CropThumb _crtTopLeft;
        private resizableAdorner.CropThumb _crtTopRight;
        private resizableAdorner.CropThumb _crtBottomLeft;
        private resizableAdorner.CropThumb _crtBottomRight;

        private resizableAdorner.CropThumb _crtTop;
        private resizableAdorner.CropThumb _crtLeft;
        private resizableAdorner.CropThumb _crtBottom;
        private resizableAdorner.CropThumb _crtRight;

        /// <summary>
        /// Which handle was dragged last; ArrangeOverride uses it to place the size label next to
        /// that handle. It starts as TopLeft.
        /// </summary>
        private THUMBPOS thumbPos;
        /// <summary>
        /// Holds the eight handles and then the size label, in the order they are built; it backs
        /// VisualChildrenCount and GetVisualChild.
        /// </summary>
        private VisualCollection _vc;
        /// <summary>
        /// Width divided by height, taken from the initial rectangle or from SaveCurrentRatio; the
        /// fixed-ratio helpers use it to derive one side from the other.
        /// </summary>
        private double _ratio;

        /// <summary>
        /// 2013-09-12
        /// 리사이즈를 할 때 이전 포지션 어딘지를 알고 정중앙에 있는지 아니면 어떤 모서리에 있는지 
        /// 알아내여 사용자에게 편의성을 제공
        ///  - 항상 중앙에 오는 것이 아니고 자기가 이동한 곳에 가도록 수정
        /// </summary>        
        
        private Point Movingpoint;

        /// <summary>
        /// 2013-09-17
        /// 리사이즈를 할 때마다 종이아이콘 옆에 리사이즈 된 사이즈 보여줌.
        /// </summary>
        private TextBlock FileSizeInfoBlock;
        
        private ImageBase mainui;
        public ImageBase MainUI 
        {
            get { return mainui; }
            set { mainui = value; }
        }

        #endregion

        /// <summary>
        /// Nine children once construction finishes: the eight handles from BuildCorner followed by
        /// the size label.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return _vc.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _vc[index];
        }
        private double maxscaleratio = 1;

        private Size originSize = new Size();

        /// <summary>
        /// Build order matters: the handles and label must be in _vc before the first layout pass,
        /// and the element's size is set from rcInit before the canvas is told about the new resize
        /// image.
        /// </summary>
        public resizableAdorner(UIElement adornedElement, Rect rcInit, double maxscaleratio,ImageBase mainui) : base(adornedElement)
        {
            //2013-09-11
            this.maxscaleratio = maxscaleratio;
            _vc = new VisualCollection(this);
            double wid = rcInit.Width;
            double height = rcInit.Height;

            // For an initial rectangle of 400 by 300 the ratio is about 1.333, so a fixed-ratio
            // width of 800 later gives a height of 600.
            _ratio = wid / height;

            BuildCorner(mainui,ref _crtTop, Cursors.SizeNS);
            BuildCorner(mainui,ref _crtBottom, Cursors.SizeNS);
            BuildCorner(mainui, ref _crtLeft, Cursors.SizeWE);
            BuildCorner(mainui, ref _crtRight, Cursors.SizeWE);

            BuildCorner(mainui, ref _crtTopLeft, Cursors.SizeNWSE);
            BuildCorner(mainui, ref _crtTopRight, Cursors.SizeNESW);
            BuildCorner(mainui, ref _crtBottomLeft, Cursors.SizeNESW);
            BuildCorner(mainui, ref _crtBottomRight, Cursors.SizeNWSE);          

            _crtBottomLeft.DragDelta += HandleBottomLeft;
            // Only the bottom-left handle records the pointer position while its button is held.
            _crtBottomLeft.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(_crtBottomLeft_PreviewMouseMove);

            _crtBottomRight.DragDelta += HandleBottomRight;

            _crtTopLeft.DragDelta += HandleTopLeft;
            _crtTopRight.DragDelta += HandleTopRight;
            _crtTop.DragDelta += HandleTop;
            _crtBottom.DragDelta += HandleBottom;
            _crtRight.DragDelta += HandleRight;
            _crtLeft.DragDelta += HandleLeft;

            FileSizeInfoBlock = new TextBlock();
            FileSizeInfoBlock.Background = null;
            FileSizeInfoBlock.Foreground = System.Windows.Media.Brushes.Red;
            _vc.Add(FileSizeInfoBlock);

            // The cast result is used without a null check, so a non-FrameworkElement adorned
            // element fails here.
            FrameworkElement adornedElem = AdornedElement as FrameworkElement;

            adornedElem.Width = rcInit.Width;
            adornedElem.Height = rcInit.Height;

            this.mainui = mainui;
            // The initial size is passed truncated to whole pixels, so 400.7 by 300.2 becomes 400
            // by 300.
            if (mainui != null)
                mainui.ImageCanvas.SetNewResizeImage((int)rcInit.Width, (int)rcInit.Height);
                
            originSize.Width = rcInit.Width;
            originSize.Height = rcInit.Height;

            ReferenceMonitor.AddReference(this);
            thumbPos = THUMBPOS.TopLeft;

            // Keeps the label's font size constant on screen as the zoom changes; the property
            // getter returns the mainui field set a few lines above.
            MainUI.ScaleChanged += new ImageBase.ScaleChangedDelegate(MainUI_ScaleChanged);

            // Handle sizes are first synced with the current zoom only once the adorner is loaded
            // and the canvas scale can be read.
            this.Loaded += resizableAdorner_Loaded;
            
        }

        void MainUI_ScaleChanged(double oldScale, double newScale)
        {
            // Dividing by the scale undoes the canvas zoom: at scale 2 a setting of 12 becomes 6
            // units and is drawn 12 pixels tall.
            FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / newScale;
        }

        void resizableAdorner_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateVisual(mainui.ImageCanvasScale.X);
        }

        /// <summary>
        /// Applies one scale to the label font and to all eight handles at once; unlike the
        /// per-handle ScaleChanged handlers, it is called only from Loaded.
        /// </summary>
        private void UpdateVisual(double scale)
        {
            FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / scale;
            _crtTop.UpdateVisual(scale);
            _crtBottom.UpdateVisual(scale);
            _crtLeft.UpdateVisual(scale);
            _crtRight.UpdateVisual(scale);

            _crtTopLeft.UpdateVisual(scale);
            _crtTopRight.UpdateVisual(scale);
            _crtBottomLeft.UpdateVisual(scale);
            _crtBottomRight.UpdateVisual(scale);
        }

        

        void _crtBottomLeft_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if ( e.LeftButton == MouseButtonState.Pressed  )
            {
                // The position is taken relative to the handle itself, not to the adorned element
                // or the canvas.
                Movingpoint = e.GetPosition((UIElement)sender);
            }
        }

      
        /// <summary>
        /// Detaches the eight DragDelta handlers so drags no longer resize the element; the
        /// ScaleChanged subscriptions and the mouse-move handler stay attached.
        /// </summary>
        public void ReleaseEvent()
        {            
            _crtBottomLeft.DragDelta -= HandleBottomLeft;
            _crtBottomRight.DragDelta -= HandleBottomRight;

            _crtTopLeft.DragDelta -= HandleTopLeft;
            _crtTopRight.DragDelta -= HandleTopRight;
            _crtTop.DragDelta -= HandleTop;
            _crtBottom.DragDelta -= HandleBottom;
            _crtRight.DragDelta -= HandleRight;
            _crtLeft.DragDelta -= HandleLeft;
        }

        // EdgeThumb Handler
        private void HandleTop(object sender, DragDeltaEventArgs args) 
        {
            // Every drag handler exits early when there is no ImageBase, because the later steps
            // read its size combo box and refresh its size panel.
            if (mainui == null)
                return;

            // Set before any size change so the next arrange pass puts the label at the top edge
            // midpoint.
            thumbPos = THUMBPOS.TopCenter;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            // The sender must be a Thumb; drags raised by anything else are ignored.
            if (adornedElement == null || hitThumb == null) return;
   
            // The parent is dereferenced below without a null check, so the adorned element is
            // expected to sit inside a FrameworkElement.
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
  
            // Ensure that the Width and Height are properly initialized after the resize.
            double changeY = args.VerticalChange;

            //Image안벗어나는것 체크
            if ( ActualHeight - changeY > parentElement.ActualHeight) changeY = 0;
            
            // Must run before the arithmetic: an auto-sized element has a NaN Width or Height, and
            // NaN minus any change stays NaN.
            EnforceSize(adornedElement);
            // Dragging the top handle up gives a negative change, so height 200 dragged up 30
            // becomes 230; dragging it down 180 would give 20, which the floor raises to 50.
            adornedElement.Height = Math.Max(adornedElement.Height - changeY, MINIMUMSIZE);
                    
            ComboBoxItemData combodata;
            // The ResizeItem size combo decides whether the print-size option takes over both
            // dimensions; top, bottom, left and right handles never apply the fixed-ratio rule.
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if ((combodata != null) && combodata.itemType == SIZETYPE.PRINT)
            {
                // In print mode the helper keeps the larger side and recomputes the other from the
                // selected option string, so a vertical drag can also change the width.
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            combodata = null;

            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            // The size panel gets the same floating-point size the label shows truncated.
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);

            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
    
        private void HandleBottom(object sender, DragDeltaEventArgs args) 
        {
            if (mainui == null)
                return;

            thumbPos = THUMBPOS.BottomCenter;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
  
            // Ensure that the Width and Height are properly initialized after the resize.

            double changeY = args.VerticalChange;
            //Image안벗어나는것 체크
            if (ActualHeight + changeY > parentElement.ActualHeight) changeY = 0;

            EnforceSize(adornedElement);

            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the width or height of an adorner, respectively.
            adornedElement.Height = Math.Max(adornedElement.Height + changeY, MINIMUMSIZE);

            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
       
            if ((combodata != null) && combodata.itemType == SIZETYPE.PRINT)            
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            combodata = null;


            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);
            
            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
    
        private void HandleLeft(object sender, DragDeltaEventArgs args) 
        {
            if (mainui == null)
                return;

            // Label goes to the middle of the left edge on the next arrange pass.
            thumbPos = THUMBPOS.CenterLeft;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;

            double changeX = args.HorizontalChange;

            // Dragging left gives a negative change, which grows the width; the check drops the
            // change when that growth would exceed the parent's width.
            if (ActualWidth - changeX > parentElement.ActualWidth) changeX = 0;

            EnforceSize(adornedElement);
            // A width of 300 dragged left by 40 becomes 340; the element keeps its position, so
            // growth shows on the right side in layout.
            adornedElement.Width = Math.Max(adornedElement.Width - changeX, MINIMUMSIZE);

            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if ((combodata != null) && combodata.itemType == SIZETYPE.PRINT)
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }

            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);

             this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
    
        private void HandleRight(object sender, DragDeltaEventArgs args) 
        { 
            if (mainui == null)
                return;

            thumbPos = THUMBPOS.CenterRight;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
   
            double changeX = args.HorizontalChange;

            // Dragging right gives a positive change that grows the width, with the same
            // parent-width limit as the left handle.
            if (ActualWidth + changeX > parentElement.ActualWidth) changeX = 0;
            EnforceSize(adornedElement);
            adornedElement.Width = Math.Max(adornedElement.Width + changeX, MINIMUMSIZE);           

            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;

            if ((combodata != null) && combodata.itemType == SIZETYPE.PRINT)
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            combodata = null;

            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);

            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));        
        }
    
        /// <summary>
        /// Commits the current size: the adorned element's measured DesiredSize is sent to the
        /// canvas to build a resized image, then the view removes this resize adorner.
        /// </summary>
        private void ResizeConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            if (mainui == null)
                return;
 
            double wid;
            double height;
            wid = AdornedElement.DesiredSize.Width;
            height = AdornedElement.DesiredSize.Height;

            mainui.ImageCanvas.MakeNewResizingImage(wid, height);
            mainui.detailCanvas.RemoveResizeAdorner();
        }

        /// <summary>
        /// 코너 버튼을 생성.
        /// </summary>
        /// <param name="crt"></param>
        /// <param name="crs"></param>
        private void BuildCorner(ImageBase mainUI, ref resizableAdorner.CropThumb crt, System.Windows.Input.Cursor crs)
        {
            // Returns early when the handle already exists, so a second call for the same field
            // neither replaces it nor adds it to _vc twice.
            if (crt != null)
                return;

            // Every handle is 10 units across before scaling, the same value as THUMBWID.
            crt = new resizableAdorner.CropThumb(10);
            
            // Setting MainUI subscribes the handle to zoom changes; a null ImageBase here would
            // throw inside that setter.
            crt.MainUI = mainUI;
            crt.Cursor = crs;
            _vc.Add(crt);
        }

        /// <summary>
        /// Places the handles from the adorned element's DesiredSize, so the handles follow the
        /// element's measured size rather than finalSize; the returned size is finalSize unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double finalWid = AdornedElement.DesiredSize.Width;
            double finalHeight = AdornedElement.DesiredSize.Height;
            double thumbWid = this.DesiredSize.Width;
            double thumbHeight = this.DesiredSize.Height;

            Rect rc;

            // Arrange corner thumbs
            rc = new Rect(-(THUMBWID * 0.5), -(THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtTopLeft.Arrange(rc);

            // For a 200 by 100 element this rectangle starts at (195, -5), which centres the
            // handle on the top-right corner.
            rc = new Rect((finalWid - (THUMBWID * 0.5)), -(THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtTopRight.Arrange(rc);

            rc = new Rect(-(THUMBWID * 0.5), finalHeight - (THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtBottomLeft.Arrange(rc);

            rc = new Rect(finalWid - (THUMBWID * 0.5), finalHeight - (THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtBottomRight.Arrange(rc);

            // Arrange Edge thumbs
            rc = new Rect(finalWid * 0.5 - (THUMBWID * 0.5), -(THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtTop.Arrange(rc);

            rc = new Rect(finalWid * 0.5 - (THUMBWID * 0.5), finalHeight - (THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtBottom.Arrange(rc);

            rc = new Rect(-(THUMBWID * 0.5), finalHeight * 0.5 - (THUMBWID * 0.5), thumbWid, thumbHeight);
            // For a 200 by 100 element the left handle starts at (-5, 45), the midpoint of the
            // left edge.
            _crtLeft.Arrange(rc);

            rc = new Rect(finalWid - (THUMBWID * 0.5), finalHeight * 0.5 - (THUMBWID * 0.5), thumbWid, thumbHeight);
            _crtRight.Arrange(rc);
 
            double locx = 0;
            double locy = 0;

            // The label's top-left corner is placed at the point of the last dragged handle; for
            // BottomCenter on a 200 by 100 element that is (100, 100).
            if (this.thumbPos == THUMBPOS.TopLeft)
            {
                locx = 0;
                locy = 0;
            }
            else if (this.thumbPos == THUMBPOS.TopCenter)
            {
                locx = finalWid / 2;
                locy = 0;
            }
            else if (this.thumbPos == THUMBPOS.TopRight)
            {
                locx = finalWid;
                locy = 0;
            }
            else if (this.thumbPos == THUMBPOS.CenterLeft)
            {
                locx = 0;
                locy = finalHeight / 2;
            }
            else if (this.thumbPos == THUMBPOS.CenterRight)
            {
                locx = finalWid;
                locy = finalHeight / 2;
            }
            else if (this.thumbPos == THUMBPOS.BottomLeft)
            {
                locx = 0;
                locy = finalHeight;
            }
            else if (this.thumbPos == THUMBPOS.BottomCenter)
            {
                locx = finalWid / 2;
                locy = finalHeight;
            }
            else if (this.thumbPos == THUMBPOS.BottomRight)
            {
                locx = finalWid;
                locy = finalHeight;
            }
            

            double scale;
            // Default
            scale = MainUI.ImageCanvasScale.X;
            FileSizeInfoBlock.FontSize = ImageEditorCommonSettings.SizeInfoFontSize / scale;
            // Arranged with its current ActualWidth and ActualHeight, so the label keeps the size
            // measured in the previous layout pass.
            FileSizeInfoBlock.Arrange(new Rect(locx, locy, FileSizeInfoBlock.ActualWidth, FileSizeInfoBlock.ActualHeight));

            return finalSize;
        }
       
        /// <summary>
        /// Positions the four corner handles and the label through Canvas attached properties
        /// around a rectangle; the mid-edge handles are not moved here.
        /// </summary>
        private void SetThumbs(Rect rc) 
        {
            _crtBottomRight.SetPos(rc.Right, rc.Bottom);
            _crtTopLeft.SetPos(rc.Left, rc.Top);
            _crtTopRight.SetPos(rc.Right, rc.Top);
            _crtBottomLeft.SetPos(rc.Left, rc.Bottom);

            Canvas.SetLeft(FileSizeInfoBlock, rc.Left);
            Canvas.SetTop(FileSizeInfoBlock, rc.Top);
        }

        /// <summary>
        /// 2013-10-05
        /// 소수인채로 출력 하지 말고 int로 변환해서 출력해주자.
        /// </summary>        
        public void SetFileSizeTextBlock(double x, double y, double wid, double height)
        {
            // Both values are truncated toward zero before formatting, so a size of 333.9 by 500.2
            // shows as "333 * 500".
            string message = string.Format("{0:G} * {1:G}", (int)wid,(int)height); 
            FileSizeInfoBlock.Text = message;
            return;
        }

        /// <summary>
        /// Takes the element's current Width over Height as the ratio for later fixed-ratio
        /// resizes; a NaN size gives a NaN ratio.
        /// </summary>
        public void SaveCurrentRatio()
        {
            FrameworkElement adornerElement = AdornedElement as FrameworkElement;           

            _ratio = adornerElement.Width / adornerElement.Height;
        }

        /// <summary>
        /// ratio조건에 맞게 adorner 크기 업그레이드 (비율 고정)
        /// </summary>
        public void ApplyScaleRatioToSize()
        {
            // Reshapes the element to the stored ratio, keeping whichever side is larger and
            // deriving the other.
            Size newsize = GetConstrainedSizeByRatio(AdornedElement as FrameworkElement);
            (AdornedElement as FrameworkElement).Width = newsize.Width;
            (AdornedElement as FrameworkElement).Height = newsize.Height;
        }

        #region ISizeControl

        /// <summary>
        /// ISizeControl width; a set with the fixed-ratio state on also rewrites the height, so
        /// with a ratio of 1.5 setting 300 makes the height 200.
        /// </summary>
        public double Width
        {
            get
            {
                return (AdornedElement as FrameworkElement).Width;
            }
            set
            {
                (AdornedElement as FrameworkElement).Width = value;
                if (IsFixedSizeRatio)
                {
                    (AdornedElement as FrameworkElement).Height = GetConstrainedHeight(value);
                }
            }
        }

        /// <summary>
        /// ISizeControl height; a set with the fixed-ratio state on also rewrites the width, so
        /// with a ratio of 1.5 setting 200 makes the width 300.
        /// </summary>
        public double Height
        {
            get
            {
                return (AdornedElement as FrameworkElement).Height;
            }
            set
            {
                (AdornedElement as FrameworkElement).Height = value;
                if (IsFixedSizeRatio)
                {
                    (AdornedElement as FrameworkElement).Width = GetConstrainedWidth(value);
                }
            }
        }

        private double GetConstrainedHeight(double width)
        {
            // Divides by _ratio, so a ratio of 0 gives an infinite height and a NaN ratio gives
            // NaN.
            return width / _ratio;
        }

        private double GetConstrainedWidth(double height)
        {
            return height * _ratio;
        }

         /// <summary>
        /// adorner의 크기(가로 or 세로길이)를 받아서 
        /// lastRatio조건에 맞게 adorner 리사이즈 한 결과를 리턴
        /// </summary>
        /// <param name="adornerElement"></param>
        /// <returns></returns>
        private Size GetConstrainedSizeByRatio(FrameworkElement adornerElement)
        {
            // The larger side wins: with a ratio of 2, 300 by 200 becomes 300 by 150, and 100 by
            // 200 becomes 400 by 200; equal sides count as width-led.
            Size newsize = new Size(adornerElement.Width, adornerElement.Height);
            if (newsize.Width >= newsize.Height)
                newsize.Height = GetConstrainedHeight(newsize.Width);
            else
                newsize.Width = GetConstrainedWidth(newsize.Height);
            return newsize;
        }

        /// <summary>
        /// 사이즈 옵션을 통해서 사이즈 resize하는 함수
        /// </summary>
        /// <returns></returns>
        private Size GetImageSizethruSizeOption(FrameworkElement adornerElement)
        {
            // With no ImageBase this returns 0 by 0, which the callers would assign as the new
            // size; they only call it when the view is present.
            if (mainui == null)
                return new Size(0, 0);

            Size resultSize;
            resultSize = new Size();

            Size changedSize;
            changedSize = new Size();

            changedSize.Width = adornerElement.Width;
            changedSize.Height = adornerElement.Height;
            
            ComboBoxItemData comboData;
            // The selected item is dereferenced without a check, so callers must first confirm it
            // is a non-null print-size ComboBoxItemData.
            comboData = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            
            string sizeOption = comboData.itemString;
            comboData = null;
            // The option string must have the form "AxB" with a lowercase x; without it IndexOf
            // gives -1 and Substring throws ArgumentOutOfRangeException, and non-numeric parts
            // make Convert.ToInt32 throw FormatException.
            int xloc = sizeOption.IndexOf('x');

            int widValue = Convert.ToInt32(sizeOption.Substring(0, xloc));
            int heightValue = Convert.ToInt32(sizeOption.Substring(xloc + 1));
            
            // For "4x6" the factor is 4/6: a 600 by 400 drag keeps the width and gets a height of
            // 600 * 4 / 6 = 400, while a 300 by 500 drag keeps the height and gets a width of
            // about 333.3. The product is taken in double before the division by the int.
            if (changedSize.Width >= changedSize.Height)
            {
                resultSize.Width = changedSize.Width;
                resultSize.Height = resultSize.Width * widValue / heightValue;
            }
            else
            {
                resultSize.Height = changedSize.Height;
                resultSize.Width = resultSize.Height * widValue / heightValue;
            }

            return resultSize;
        }

        private void HandleBottomLeft(object sender, DragDeltaEventArgs args) 
        {
            if (mainui == null)
                return;

            // Label goes to the bottom-left corner on the next arrange pass.
            thumbPos = THUMBPOS.BottomLeft;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
  
            // Ensure that the Width and Height are properly initialized after the resize.
            double changeX = args.HorizontalChange;
            double changeY = args.VerticalChange;

            // A leftward drag grows the width and a downward drag grows the height; each change is
            // dropped on its own when it would make the adorner larger than the parent along that
            // axis.
            if (ActualWidth - changeX > parentElement.ActualWidth) changeX = 0;
            if (ActualHeight + changeY > parentElement.ActualHeight) changeY = 0;

            EnforceSize(adornedElement);
   
            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the width or height of an adorner, respectively.
            adornedElement.Width = Math.Max(adornedElement.Width - changeX, MINIMUMSIZE);
            adornedElement.Height = Math.Max(changeY + adornedElement.Height, MINIMUMSIZE);

            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            // Print-size mode takes precedence over the fixed-ratio state; only when neither
            // applies does the free drag result stand.
            if ( (combodata != null) && combodata.itemType == SIZETYPE.PRINT)
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            else if (IsFixedSizeRatio)
            {
                // Same outcome as the other corner handlers, which call GetConstrainedSizeByRatio
                // inline.
                ApplyScaleRatioToSize();
            }
            combodata = null;

            SetFileSizeTextBlock(0, adornedElement.Height, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);

            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
    
        private void HandleBottomRight(object sender, DragDeltaEventArgs args) 
        {
            if (mainui == null)
                return;

            thumbPos = THUMBPOS.BottomRight;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
  
            // Ensure that the Width and Height are properly initialized after the resize.
            double changeX = args.HorizontalChange;
            double changeY = args.VerticalChange;

            if (ActualWidth + changeX > parentElement.ActualWidth) changeX = 0;
            if (ActualHeight + changeY > parentElement.ActualHeight) changeY = 0;

            EnforceSize(adornedElement);
   
            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the width or height of an adorner, respectively.
            adornedElement.Width = Math.Max(adornedElement.Width + changeX, MINIMUMSIZE);
            adornedElement.Height = Math.Max(changeY + adornedElement.Height, MINIMUMSIZE);
            
            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if ((combodata != null) && combodata.itemType == SIZETYPE.PRINT)
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            else if (IsFixedSizeRatio)
            {
                // With the fixed-ratio state on, the larger side of the dragged size is kept and
                // the other is derived from _ratio, so the element never leaves the stored
                // proportion.
                Size resizedSize = GetConstrainedSizeByRatio(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;                
            }
            combodata = null;

            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);

            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
    
        private void HandleTopRight(object sender, DragDeltaEventArgs args) 
        {
            if (mainui == null)
                return;

            thumbPos = THUMBPOS.TopRight;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;
  
            // Ensure that the Width and Height are properly initialized after the resize.
            double changeX = args.HorizontalChange;
            double changeY = args.VerticalChange;
            
            // Width grows with a rightward drag and height with an upward one, which gives a
            // negative vertical change.
            if (ActualWidth + changeX > parentElement.ActualWidth) changeX = 0;
            if (ActualHeight - changeY > parentElement.ActualHeight) changeY = 0;

            EnforceSize(adornedElement);
   
            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the width or height of an adorner, respectively.
            adornedElement.Width = Math.Max(adornedElement.Width + changeX, MINIMUMSIZE);
            adornedElement.Height = Math.Max(adornedElement.Height - changeY, MINIMUMSIZE);

            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if (( combodata != null)&& combodata.itemType == SIZETYPE.PRINT)
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            else if (IsFixedSizeRatio)
            {
                Size resizedSize = GetConstrainedSizeByRatio(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            combodata = null;

            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);

            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
        
        private void HandleTopLeft(object sender, DragDeltaEventArgs args) 
        {
            if (mainui == null)
                return;

            thumbPos = THUMBPOS.TopLeft;
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;
   
            if (adornedElement == null || hitThumb == null) return;
   
            FrameworkElement parentElement = adornedElement.Parent as FrameworkElement;

            double changeX = args.HorizontalChange;
            double changeY = args.VerticalChange;
            
            // Both changes are subtracted, so dragging up and left grows both sides; each axis is
            // checked against the parent separately.
            if (ActualWidth - changeX > parentElement.ActualWidth) changeX = 0;
            if (ActualHeight - changeY > parentElement.ActualHeight) changeY = 0;

            EnforceSize(adornedElement);
   
            // Change the size by the amount the user drags the mouse, as long as it's larger 
            // than the width or height of an adorner, respectively.
            adornedElement.Width = Math.Max(adornedElement.Width - changeX, MINIMUMSIZE);
            adornedElement.Height = Math.Max(adornedElement.Height - changeY, MINIMUMSIZE);

            ComboBoxItemData combodata;
            combodata = mainui.ModifyView.ResizeItem.SizeValCombo.SelectedItem as ComboBoxItemData;
            if ( (combodata != null) && combodata.itemType == SIZETYPE.PRINT)
            {
                Size resizedSize = GetImageSizethruSizeOption(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            else if (IsFixedSizeRatio)
            {
                Size resizedSize = GetConstrainedSizeByRatio(adornedElement);
                adornedElement.Width = resizedSize.Width;
                adornedElement.Height = resizedSize.Height;
            }
            combodata = null;

            SetFileSizeTextBlock(0, 0, adornedElement.Width, adornedElement.Height);
            mainui.ModifyView.ResizeItem.RefreshSizeInfo(adornedElement.Width, adornedElement.Height);
            this.RaiseEvent(new RoutedEventArgs(resizableAdorner.ResizeChangedEvent, this));
        }
                
        /// <summary>
        /// Replaces an auto (NaN) Width or Height with the measured DesiredSize so later arithmetic
        /// has a real number to work with.
        /// </summary>
        private void EnforceSize(FrameworkElement adornedElement) 
        {
            // Fix for bug where adorned element's Width & Height are NaN if only one Thumb is used
            // in the ControlTemplate of our AdornedElement (occurs primarily with text properties)
            double width = adornedElement.Width;
            // Equals is used instead of ==, because double.NaN.Equals(double.NaN) is true while
            // NaN == NaN is false.
            if (width.Equals(double.NaN))
                adornedElement.Width = adornedElement.DesiredSize.Width;
            if (adornedElement.Height.Equals(double.NaN))
                adornedElement.Height = adornedElement.DesiredSize.Height;
        }

        /// <summary>
        /// True only when all eight handles are collapsed; the setter hides or shows both handle
        /// groups together, using whatever Visibility the Convert extension gives for the negated
        /// flag.
        /// </summary>
        public bool IsFixedSize 
        {
            get { return (_crtTop.Visibility == Visibility.Collapsed) && (_crtLeft.Visibility == Visibility.Collapsed)
                    && (_crtBottom.Visibility == Visibility.Collapsed) && (_crtRight.Visibility == Visibility.Collapsed) && (_crtTopLeft.Visibility == Visibility.Collapsed)
                    && (_crtTopRight.Visibility == Visibility.Collapsed) && (_crtBottomLeft.Visibility == Visibility.Collapsed)
                    && (_crtBottomRight.Visibility == Visibility.Collapsed); }

            set
            {
                ToggleEdgeThumbs(!value);
                ToggleSideThumbs(!value);
            }
        }

        /// <summary>
        /// SizeRatio을 고정하기.
        /// </summary>
        public bool IsFixedSizeRatio
        {
            // Reads true whenever the four mid-edge handles are collapsed, so a fully fixed size
            // also reports a fixed ratio.
            get { return (_crtTop.Visibility == Visibility.Collapsed) && (_crtLeft.Visibility == Visibility.Collapsed)
                    && (_crtBottom.Visibility == Visibility.Collapsed) && (_crtRight.Visibility == Visibility.Collapsed); }


            set
            {
                // Turning the ratio lock on shows the corner handles and hides the mid-edge
                // handles, since only corner drags apply the ratio.
                if (value)
                {
                    ToggleEdgeThumbs(true);
                    ToggleSideThumbs(false);
                }
                else
                {
                    // Turning the ratio lock off brings the mid-edge handles back only when the
                    // size is not fully fixed, so it does not undo a fixed-size state.
                    if (!IsFixedSize)
                    {
                        ToggleSideThumbs(true);
                    }
                }
            }
        }

        /// <summary>
        /// 사이드부분 조절 제한 표시하기.
        /// </summary>
        /// <param name="flag"></param>
        public void ToggleSideThumbs(bool flag)
        {
            // Applies the same Visibility to the top, left, bottom and right mid-edge handles,
            // whose visibility is what IsFixedSizeRatio reads.
            Visibility vis = flag.Convert();

            _crtTop.Visibility = vis;
            _crtLeft.Visibility = vis;
            _crtBottom.Visibility = vis;
            _crtRight.Visibility = vis;
        }

        /// <summary>
        /// 외곽사이즈 조절 제한 표시
        /// </summary>
        /// <param name="flag"></param>
        public void ToggleEdgeThumbs(bool flag)
        {
            // Applies the same Visibility to the four corner handles; together with the mid-edge
            // handles they decide IsFixedSize.
            Visibility vis = flag.Convert();
            _crtTopLeft.Visibility = vis;
            _crtTopRight.Visibility = vis;
            _crtBottomLeft.Visibility = vis;
            _crtBottomRight.Visibility = vis;
        }

        #endregion
    }
}
