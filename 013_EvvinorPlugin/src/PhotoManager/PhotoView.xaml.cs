/*
 * Code-behind for a WPF photo viewer that shows one image inside a ScrollViewer. The user can
 * switch between a fitted size and the image's natural size, zoom with the mouse wheel or a
 * slider, and pan by dragging. PhotoViewimageInit reads the source size and, through
 * CalcImageInitialize, works out the fitted size that every later step builds on, and size changes
 * recompute it. Wheel and slider zoom both run through UserControl_MouseWheel, which resizes the
 * image and records where the view should stay anchored. ui_ScrollImageCtr_ScrollChanged then
 * applies that anchor once the ScrollViewer has the new extent, and bwheelControll links these
 * steps.
 */
using Kies.Interface;
using Kies.UI;
using Kies.UI.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Common.Util;
using System.Windows.Threading;

namespace Kies.Plugin.PhotoManager
{
    public partial class PhotoView : UserControl
    {
        /// <summary>
        /// ScrollViewer taken from the slide list's control template in PhotoView_Loaded;
        /// MoveScrollViewOffset does nothing while it is null.
        /// </summary>
        ScrollViewer ui_ListBoxScrollView = null;
        public bool bloadImage = false; // image load 체크
        private Thickness _imageSourceMargin = new Thickness();
        private Point _imageMouseFirstPoint = new Point();
        /// <summary>
        /// False after PhotoViewimageInit and true once a zoom step has run; on resize in fit mode
        /// it decides between restoring the fitted size and keeping the zoomed size.
        /// </summary>
        private bool bBeforeimageChange = false;
        /// <summary>
        /// Zoom level that UserControl_MouseWheel keeps between 1 and 16; 1 is the fitted size, and
        /// this value also drives the zoom slider.
        /// </summary>
        private double curMouseValue = 1;
        /// <summary>
        /// Natural size of the current source, used for actual-size mode and for the 16x zoom
        /// ceiling.
        /// </summary>
        private double RealImageHeight = 0;
        private double RealImageWidth = 0;
        /// <summary>
        /// Fitted size from CalcImageInitialize for the current panel; it equals the natural size
        /// when the image already fits.
        /// </summary>
        private double InitViewImageHeight = 0;
        private double InitViewImageWidth = 0;
        /// <summary>
        /// Size last shown in fit or zoom mode; FixorActualImage(true) shows it again, 2 units
        /// smaller on each side.
        /// </summary>
        double ViewImageHeight = 0;
        double ViewImageWidth = 0;
        /// <summary>
        /// True from a zoom step until the next ScrollChanged consumes it; it stops the slider's
        /// ValueChanged from re-entering the zoom and tells the scroll handler to anchor on the
        /// cursor.
        /// </summary>
        private bool bwheelControll = false;
        /// <summary>
        /// Fraction of the extent at the viewport centre before a slider-driven zoom; 0 when that
        /// axis could not scroll.
        /// </summary>
        double RealVOffsetRatio = 0;
        double RealHOffsetRatio = 0;
        /// <summary>
        /// Fractions of the image width and height under the cursor at the last wheel zoom.
        /// </summary>
        double bbufferH = 0;
        double bbufferV = 0;

        /// <summary>
        /// photoview 기본 construct
        /// </summary>
        public PhotoView()
        {
            InitializeComponent();
            // Loaded attaches the child-control handlers and Unloaded detaches them.
            this.Loaded += new RoutedEventHandler(PhotoView_Loaded);
            this.Unloaded += new RoutedEventHandler(PhotoView_Unloaded);
        }

        /// <summary>
        /// photoview loading event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhotoView_Loaded(object sender, RoutedEventArgs e)
        {
            ControlTemplate ct = this.SlidePhotoList.Template;
            // The ScrollViewer is inside the list's template, so it has to be looked up by name
            // against the templated list; the as-cast leaves the field null if no such element is
            // found.
            var findItem = ct.FindName("ui_sliderPoint", this.SlidePhotoList);
            ui_ListBoxScrollView = findItem as ScrollViewer;
            this.SlidePhotoList.SizeChanged += new SizeChangedEventHandler(SlidePhotoList_SizeChanged);
            this.curImage.MouseLeftButtonDown += new MouseButtonEventHandler(curImage_MouseLeftButtonDown);
            this.curImage.MouseMove += new MouseEventHandler(curImage_MouseMove);
            this.curImage.MouseLeftButtonUp += new MouseButtonEventHandler(curImage_MouseLeftButtonUp);
            // Both the slide list and the layout root route resizes into the same refit handler.
            this.PhotoViewLayoutRoot.SizeChanged += new SizeChangedEventHandler(SlidePhotoList_SizeChanged);
            this.ui_ScrollImageCtr.ScrollChanged += new ScrollChangedEventHandler(ui_ScrollImageCtr_ScrollChanged);
            bwheelControll = false;
        }
        /// <summary>
        /// UI를 포함한 이미지 초기화 
        /// </summary>
        public void PhotoViewimageInit()
        {
            ui_sldPhotoZoom.Value = 1;
            if (curImage == null)
                return;
            if (curImage.Source == null)
                return;
            // The image starts at the source's own size, so that actual-size mode and the zoom
            // formula have real dimensions to work from.
            curImage.Height = curImage.Source.Height;
            curImage.Width = curImage.Source.Width;
            RealImageHeight = curImage.Source.Height;
            RealImageWidth = curImage.Source.Width;
            // Stops only when both dimensions are zero or negative.
            if (RealImageHeight <= 0 && RealImageWidth <= 0)
                return;
            curMouseValue = 1;
            bBeforeimageChange = false;
            bloadImage = true;
            // CalcImageInitialize may shrink curImage to fit. View* is therefore read after it and
            // holds the fitted size, or the natural size when the image already fits.
            CalcImageInitialize();
            ViewImageHeight = curImage.Height;
            ViewImageWidth = curImage.Width;
            PhotoViewVM pvVM = this.DataContext as PhotoViewVM;
            if (pvVM != null)
            {
                // With a selected device that is not a dummy, the image always opens fitted;
                // otherwise the view model's IsFitImage chooses fitted or actual size.
                if (pvVM._allShareCenter != null
                  && pvVM._allShareCenter.CurrentSelectedDevice != null
                  && !pvVM._allShareCenter.CurrentSelectedDevice.IsDummy)
                {
                    FixorActualImage(true);
                }
                else
                {
                    if (!((PhotoViewVM)this.DataContext).IsFitImage)
                    {
                        FixorActualImage(false);
                    }
                    else
                    {
                        FixorActualImage(true);
                    }
                }
            }

            // The FIT button toggles are subscribed here rather than in Loaded; Unloaded removes
            // them.
            this.FIXBtn.Checked += new RoutedEventHandler(FIXBtn_Click);
            this.FIXBtn.Unchecked += new RoutedEventHandler(FIXBtn_Click);


        }
        /// <summary>
        /// 사진보기 unloaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhotoView_Unloaded(object sender, RoutedEventArgs e)
        {

            this.curImage.MouseLeftButtonDown -= new MouseButtonEventHandler(curImage_MouseLeftButtonDown);
            this.curImage.MouseMove -= new MouseEventHandler(curImage_MouseMove);
            this.curImage.MouseLeftButtonUp -= new MouseButtonEventHandler(curImage_MouseLeftButtonUp);
            this.FIXBtn.Checked -= new RoutedEventHandler(FIXBtn_Click);
            this.FIXBtn.Unchecked -= new RoutedEventHandler(FIXBtn_Click);
            this.PhotoViewLayoutRoot.SizeChanged -= new SizeChangedEventHandler(SlidePhotoList_SizeChanged);
        }
        /// <summary>
        /// Image Area의 Size Change 상태에 따라 상태별로 이미지 변경 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SlidePhotoList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The fitted size is recomputed for the new area first, since both branches below
            // depend on InitView* or curImage.
            CalcImageInitialize();

            PhotoViewVM pvVM = this.DataContext as PhotoViewVM;
            if (pvVM != null)
            {

                if (!pvVM.IsFitImage)
                {
                    FixorActualImage(false); // 실제 이미지로 보여준다.
                }
                else
                {
                    // If no zoom has run since init, the new fitted size is shown; after a zoom,
                    // the zoomed size is kept.
                    if (!bBeforeimageChange)
                    {
                        curImage.Height = InitViewImageHeight; // 실제 이미지가 사이즈가 변경되면 최초에 사이즈를 고정한다.
                        curImage.Width = InitViewImageWidth; // 실제 이미지가 사이즈가 변경되면 최초에 사이즈를 고정한다.
                    }
                    else
                    {
                        FixorActualImage(true); //변경된 상태라면 이전 상태를 유지한다.
                    }
                }
            }

        }

        /// <summary>
        /// 슬라이드 outpanel Size change시 슬라이드 리스트 ani 초기화.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void curImageoutPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            PhotoViewVM pvVM = this.DataContext as PhotoViewVM;
            if (pvVM != null)
            {
                // The first argument is the slide list's Width when the thumbnail strip is wider
                // than the list, otherwise the strip's own width; the second is the layout width
                // less 8.
                if (ui_ImageThumbnail.ActualWidth > SlidePhotoList.ActualWidth)
                {
                    pvVM.initAniSlideList(SlidePhotoList.Width, this.PhotoViewLayoutRoot.ActualWidth - 8);
                }
                else
                {
                    pvVM.initAniSlideList(ui_ImageThumbnail.ActualWidth, this.PhotoViewLayoutRoot.ActualWidth - 8);
                }
            }
        }
        /// <summary>
        /// 이미지 보기옵션(FIT, Actual)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FIXBtn_Click(object sender, RoutedEventArgs e)
        {
            PhotoViewVM pvVM = this.DataContext as PhotoViewVM;
            if (pvVM != null)
            {
                // Checked and Unchecked both land here; the view model's IsFitImage, not the
                // sender, picks the mode.
                if (!((PhotoViewVM)this.DataContext).IsFitImage)
                {
                    FixorActualImage(false);
                }
                else
                {
                    FixorActualImage(true);
                }
            }

        }
        /// <summary>
        /// fit,actual이미지 비교하여 fit일경우 현재 이미지 해상도를 높임
        /// </summary>
        void CalcImageInitialize()
        {
            // Usable width is the outer panel minus the previous and next buttons and a further
            // fixed 114.
            double width = curImageoutPanel.ActualWidth - (ui_PrevImageBtn.ActualWidth + ui_nextImageBtn.ActualWidth);
            width -= 114;

            // Example: a 2000x1000 image with panel height 500 and usable width 800 takes the
            // height branch, ratio 0.5 gives 1000x500, and because 1000 > 800 ratio2 0.8 gives
            // 800x400.
            if (RealImageHeight > curImagePanel.ActualHeight || RealImageWidth > width)
            {
                if (RealImageHeight > curImagePanel.ActualHeight)
                {
                    double ratio = curImagePanel.ActualHeight / RealImageHeight;
                    curImage.Height = RealImageHeight * ratio;
                    curImage.Width = RealImageWidth * ratio;
                    if (curImage.Width > width)
                    {
                        double ratio2 = width / curImage.Width;
                        curImage.Height = curImage.Height * ratio2;
                        curImage.Width = curImage.Width * ratio2;
                    }
                }
                else
                {
                    // Here only the width is too large, so the image is scaled to the width first
                    // and shrunk again if the height still overflows.
                    double ratio = width / RealImageWidth;
                    curImage.Height = RealImageHeight * ratio;
                    curImage.Width = RealImageWidth * ratio;
                    if (curImage.Height > curImagePanel.ActualHeight)
                    {
                        double ratio2 = curImagePanel.ActualHeight / curImage.Height;
                        curImage.Height = curImage.Height * ratio2;
                        curImage.Width = curImage.Width * ratio2;
                    }
                }

                InitViewImageHeight = curImage.Height;
                InitViewImageWidth = curImage.Width;
            }
            else
            {
                // The image already fits, so curImage keeps its current size and the fitted size
                // is the natural one.
                InitViewImageHeight = RealImageHeight;
                InitViewImageWidth = RealImageWidth;
            }

            // Range 2 to 16 gives LargeChange 14/6 ≈ 2.33 and SmallChange 14/20 = 0.7.
            ui_sldPhotoZoom.Minimum = 2;
            ui_sldPhotoZoom.Maximum = 16;
            ui_sldPhotoZoom.LargeChange = (ui_sldPhotoZoom.Maximum - ui_sldPhotoZoom.Minimum) / 6;
            ui_sldPhotoZoom.SmallChange = (ui_sldPhotoZoom.Maximum - ui_sldPhotoZoom.Minimum) / 20;
            ui_sldPhotoZoom.Value = curMouseValue;
        }
        /// <summary>
        /// 버튼 선택에 따른 이미지 변경
        /// </summary>
        /// <param name="IsFitImage"></param>
        void FixorActualImage(bool IsFitImage = true)
        {
            if (!IsFitImage)
            {
                // Actual mode shows the natural size, and the ScrollViewer provides scrolling for
                // anything larger than the panel.
                curImage.Height = RealImageHeight;
                curImage.Width = RealImageWidth;
                return;
            }
            else
            {
                // Example: a view size of 800x400 is shown as 798x398.
                curImage.Height = ViewImageHeight - 2;
                curImage.Width = ViewImageWidth - 2;
            }
        }

        /// <summary>
        /// 이미지 드래그 종료 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void curImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.MouseDevice.Captured == curImage)
            {
                // Releasing capture ends the drag that curImage_MouseMove checks for.
                e.MouseDevice.Capture(null);
                this.Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// 이미지 드래그 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void curImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == curImage)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point _curpoint = new Point();
                    // The offset change is the previous point minus the current one in control
                    // coordinates, so dragging right by 10 lowers HorizontalOffset by 10 and the
                    // image follows the pointer.
                    _curpoint.X = _imageMouseFirstPoint.X - e.GetPosition(this).X;
                    _curpoint.Y = _imageMouseFirstPoint.Y - e.GetPosition(this).Y;
                    ui_ScrollImageCtr.ScrollToVerticalOffset(ui_ScrollImageCtr.VerticalOffset + _curpoint.Y);
                    ui_ScrollImageCtr.ScrollToHorizontalOffset(ui_ScrollImageCtr.HorizontalOffset + _curpoint.X);

                    // Storing the current point makes each move apply only its own step.
                    _imageMouseFirstPoint = e.GetPosition(this);
                }
            }
        }
        /// <summary>
        /// 이미지 드래그 시작 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void curImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Hand;
            // Capture keeps move and up events coming to curImage even when the pointer leaves it
            // during a drag.
            e.MouseDevice.Capture(curImage);
            _imageMouseFirstPoint = e.GetPosition(this);
            _imageSourceMargin = curImage.Margin;
        }

        private void ui_StupidSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
        private void ui_StupidSlider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the tunnelling key event handled keeps keystrokes from reaching this slider.
            e.Handled = true;
        }
        /// <summary>
        /// 포커스 공유 
        /// </summary>
        public void FocusClosed()
        {
            SlidePhotoList.Focus();
        }
        /// <summary>
        /// 슬라이드 리스트 Offsetvalue 설정시 자동으로 index가 movesate 되는버그를 위 이벤트로 제어한다.
        /// </summary>
        /// <param name="OffsetValue"></param>
        public void MoveScrollViewOffset(double OffsetValue)
        {
            if (ui_ListBoxScrollView != null)
            {
                // Sets the slide list's horizontal scroll position directly through its template
                // ScrollViewer.
                ui_ListBoxScrollView.ScrollToHorizontalOffset(OffsetValue);
            }
        }
        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Handling the wheel event stops it from also scrolling the image ScrollViewer; e is
            // null when the slider calls this method.
            if (e != null)
                e.Handled = true;
            PhotoViewVM pvVM = this.DataContext as PhotoViewVM;
            if (pvVM != null)
            {
                // Zooming always works in fit mode, so actual mode is switched off first.
                if (!pvVM.IsFitImage)
                {
                    pvVM.IsFitImage = true;
                    FixorActualImage(true);
                }
            }

            double _vofsv;
            double _hofsv;

            Point p;
            double _ytm;
            double _xtm;

            _vofsv = ui_ScrollImageCtr.VerticalOffset;
            _hofsv = ui_ScrollImageCtr.HorizontalOffset;
            if (e != null)
                this.curMouseValue += (double)e.Delta / 240;
            if (curMouseValue < 1)
                curMouseValue = 1;
            else if (curMouseValue <= 1.5)
                curMouseValue = 2;

            if (curMouseValue > 16)
                curMouseValue = 16;

            // Marks the image as zoomed, so later resizes keep this size instead of the fitted
            // one.
            bBeforeimageChange = true;

            if (e != null)
            {
                // Example: the cursor at y 300 on a 600-high image gives 0.5, and after the zoom
                // the vertical offset becomes half of the new scrollable height.
                p = e.GetPosition(this.curImage);
                _ytm = p.Y / curImage.Height;
                _xtm = p.X / curImage.Width;
                bbufferH = _xtm;
                bbufferV = _ytm;
            }
            else
            {
                if (ui_ScrollImageCtr.ScrollableHeight == 0)
                {
                    RealVOffsetRatio = 0;
                }
                else
                {
                    // Example: viewport 400, offset 300 and extent 1000 give (200 + 300) / 1000 =
                    // 0.5, the point at the viewport centre.
                    RealVOffsetRatio = (ui_ScrollImageCtr.ViewportHeight / 2 + ui_ScrollImageCtr.VerticalOffset) / ui_ScrollImageCtr.ExtentHeight;
                }

                if (ui_ScrollImageCtr.ScrollableWidth == 0)
                {
                    RealHOffsetRatio = 0;
                }
                else
                {
                    RealHOffsetRatio = (ui_ScrollImageCtr.ViewportWidth / 2 + ui_ScrollImageCtr.HorizontalOffset) / ui_ScrollImageCtr.ExtentWidth;
                }
            }
            // Set before resizing, so that the slider update below and the ScrollChanged caused by
            // the new extent both treat this step as a zoom.
            bwheelControll = true;

            // Size grows with the cube of level/16 from the fitted size up to 16 times the natural
            // size. Example: natural height 1000, fitted 500 and level 2 give 500 + 15500/512 ≈
            // 530.3, while level 16 gives 16000.
            double W = (double)(RealImageWidth * (16)) - InitViewImageWidth;
            double H = (double)(RealImageHeight * (16)) - InitViewImageHeight;
            curImage.Height = (InitViewImageHeight + (H * Math.Pow((this.curMouseValue / 16), 3)));
            curImage.Width = (InitViewImageWidth + (W * Math.Pow((this.curMouseValue / 16), 3)));


            // Caps the size at 16 times the natural size and derives the level back from the
            // capped height.
            if (RealImageHeight * (16) < curImage.Height || RealImageWidth * (16) < curImage.Width)
            {
                curImage.Height = RealImageHeight * (16);
                curImage.Width = RealImageWidth * (16);
                curMouseValue = (double)curImage.Height / InitViewImageHeight;
            }

            ViewImageHeight = curImage.Height;
            ViewImageWidth = curImage.Width;
            // If the slider already shows this level, no ValueChanged will follow, so the flag is
            // cleared here.
            if (curMouseValue == ui_sldPhotoZoom.Value)
            {
                bwheelControll = false;
                return;
            }
            // Moves the slider to match; its ValueChanged sees bwheelControll and returns at once.
            ui_sldPhotoZoom.Value = this.curMouseValue;
        }
        private void ScrollToPosition(double x, double y)
        {
            // The first argument is used as the vertical offset and the second as the horizontal
            // one, and callers pass the vertical value first.
            ui_ScrollImageCtr.ScrollToHorizontalOffset(y);
            ui_ScrollImageCtr.ScrollToVerticalOffset(x);
        }

        private void ui_sldPhotoZoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Skips changes that the zoom step itself makes through the slider, as well as changes
            // that leave the value the same.
            if (e.NewValue == e.OldValue || bwheelControll)
            {
                return;
            }
            curMouseValue = e.NewValue;
            // With a null event, UserControl_MouseWheel keeps the new level and anchors on the
            // viewport centre instead of the cursor.
            UserControl_MouseWheel(null, null);
        }

        private void ui_ScrollImageCtr_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Returns while a drag is in progress, so the offsets that dragging sets are not
            // overwritten.
            if ((Mouse.Captured == curImage) &&
                    (Mouse.LeftButton == MouseButtonState.Pressed))
                return;

            double _vofsv;
            double _hofsv;

            if (bwheelControll == false)
            {
                // Outside a zoom step, pure offset changes are ignored; only a change in extent or
                // viewport (a resize) re-anchors the view.
                if (e != null && e.ExtentHeightChange == 0 && e.ExtentWidthChange == 0
                    && e.ViewportHeightChange == 0 && e.ViewportWidthChange == 0)
                    return;
                _vofsv = ui_ScrollImageCtr.ScrollableHeight;
                _hofsv = ui_ScrollImageCtr.ScrollableWidth;
                // The saved centre fractions are used only when both are positive; otherwise the
                // view is centred on both axes.
                if (RealVOffsetRatio > 0 && RealHOffsetRatio > 0)
                {
                    ScrollToPosition(_vofsv * RealVOffsetRatio, _hofsv * RealHOffsetRatio);
                }
                else
                {
                    ScrollToPosition(_vofsv / 2, _hofsv / 2);
                }
            }
            else
            {
                double _bvofs = ui_ScrollImageCtr.ScrollableHeight;
                double _bhofs = ui_ScrollImageCtr.ScrollableWidth;
                if (e != null)
                    ScrollToPosition(_bvofs * bbufferV, _bhofs * bbufferH);

                // The flag is consumed here, so the next scroll change is handled as a plain
                // resize.
                bwheelControll = false;
            }
        }
    }
}
