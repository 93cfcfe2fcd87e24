/*
 * Provides the zoom controls for the editor's image canvas and lets the user drag the panel around
 * its parent canvas. Zoom buttons either nudge the slider or set the scale directly; the slider's
 * ValueChanged handler then applies the slider value as the image scale. bOnlySetSliderValue lets
 * code move the slider to match a scale it has already applied, without applying it twice. MainUI
 * must be assigned before any zoom input takes effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public partial class BaseFuctionView : UserControl
    {
        /// <summary>
        /// Set just before code moves the slider to mirror a scale it has already applied.
        /// ZoomSlider_ValueChanged then skips applying the value once and clears the flag.
        /// </summary>
        public bool bOnlySetSliderValue = false;

        private ImageBase mainui = null;
        public ImageBase MainUI
        {
            get
            {
                return mainui;
            }
            set
            {
                mainui = value;
            }
        }

        #region 돋보기 컨트롤 이벤트

        /// <summary>
        /// Last mouse position relative to the parent, so each drag step moves the panel by the
        /// distance since the previous event.
        /// </summary>
        private Point _StartPt = new Point();

        /// <summary>
        /// BaseFuctionView생성자
        /// </summary>
        public BaseFuctionView()
        {
            InitializeComponent();
            ZoomInBtn.ToolTip      = CalleVex.Common.Resources.Res.IEW_ZOOM_IN;
            ZoomOutBtn.ToolTip     = CalleVex.Common.Resources.Res.IEW_ZOOM_OUT;
            FitBtn.ToolTip         = CalleVex.Common.Resources.Res.IEW_FIT;
            ActualBtn.ToolTip      = CalleVex.Common.Resources.Res.IEW_ACTUAL_SIZE;
            this.Unloaded += new RoutedEventHandler(BaseFuctionView_Unloaded);
        }

        void BaseFuctionView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ZoomSlider.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(ZoomSlider_ValueChanged);
            this.ZoomOutBtn.Click -= new RoutedEventHandler(Button_Click);
            this.Unloaded -= new RoutedEventHandler(BaseFuctionView_Unloaded);
        }

        /// <summary>
        /// Click이벤트
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (mainui == null) return;

            // Buttons are told apart by their upper-cased Name, so clicks whose original source is
            // not a OnePathButton are ignored.
            OnePathButton button = e.OriginalSource as OnePathButton;
            if (button == null) return;

            string name = button.Name.ToUpper();

            if (name == "ZOOMINBTN")
            {
                // The slider change routes through ZoomSlider_ValueChanged; for example, a value
                // of 1.0 becomes 1.1 and the image scale follows.
                this.ZoomSlider.Value += 0.1;
            }
            else if (name == "ZOOMOUTBTN")
            {
                this.ZoomSlider.Value -= 0.1;
            }
            else if (name == "ACTUALBTN")
            {
                // Sets the scale directly; the slider is not moved.
                mainui.ImageCanvas.ImageScaleValue = 1.0;
            }
            else if (name == "FITBTN")
            {
                double val = mainui.ImageCanvas.GetScaleFittoView();
                mainui.ImageCanvas.ImageScaleValue = val;

                // The scale is already applied above, so the flag stops the slider's ValueChanged
                // from applying it again.
                bOnlySetSliderValue = true;
                this.ZoomSlider.Value = val;
            }
        }

        /// <summary>
        /// ValueChanged이벤트
        /// </summary>
        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (mainui == null) return;

            if (mainui != null && !bOnlySetSliderValue)
            {
                mainui.ImageCanvas.ImageScaleValue = this.ZoomSlider.Value;
            }
            bOnlySetSliderValue = false;
        }

        /// <summary>
        /// 슬라이더 컨트롤MoveGrip_MouseMove
        /// </summary>
        private void MoveGrip_MouseMove(object sender, MouseEventArgs e)
        {
            UIElement element = this.Parent as UIElement;

            if (element != null)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point NewPt = e.MouseDevice.GetPosition(element);
                    Point CalPt = new Point(_StartPt.X - NewPt.X, _StartPt.Y - NewPt.Y);

                    // Example: a start of (100,100) and a new point of (110,95) give CalPt
                    // (-10,5). Left grows by 10 and Bottom by 5, because Bottom is measured upward
                    // and the mouse moved up.
                    double OffsetX = Canvas.GetLeft(this) - CalPt.X;
                    double OffsetY = Canvas.GetBottom(this) + CalPt.Y;

                    Canvas.SetLeft(this, OffsetX);
                    Canvas.SetBottom(this, OffsetY);
                    _StartPt = NewPt;
                }
            }
        }

        /// <summary>
        /// 슬라이더 컨트롤MoveGrip_MouseLeftButtonDown
        /// </summary>
        void MoveGrip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UIElement element = this.Parent as UIElement;

            if (element != null)
            {
                _StartPt = e.MouseDevice.GetPosition(element);
            }
        }
        #endregion
    }
}
