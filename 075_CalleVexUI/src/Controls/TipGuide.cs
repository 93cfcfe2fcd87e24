/*
 * A hover tooltip popup drawn as a speech balloon. When the pointer enters the target, a
 * half-second timer starts; if the pointer is still over the target when it fires and the left
 * button is up, Popup opens the balloon and starts an auto-close timer. While open, the balloon
 * follows its parent window and subframe so it stays with the target as they move. Before each
 * display, the base's PrePopup event lets OnPrePopup pick which of eight tail grids to show and
 * how far to offset it. Opening obeys a global switch and a per-instance override, and Close
 * undoes the timers and handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ComponentModel;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
	[TemplatePart(Name = "PART_ArrowRightTop", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowLeftTop", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowLeftBottom", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowBottomLeft", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowBottomRight", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowTopRight", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowRightBottom", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ArrowTopLeft", Type = typeof(Grid))]
	public class TipGuide : CustomPopup, INotifyPropertyChanged
	{
		#region INotifyPropertyChanged 멤버
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

        /// <summary>
        /// When false, entering and leaving the target neither starts the popup timer nor closes
        /// the balloon; direct calls to Popup and Close still work.
        /// </summary>
        bool _autoPopupEnabled = true;
        /// <summary>
        /// Hover delay, given a half-second interval in InitTipGuide; its tick stops it whether or
        /// not the balloon opened.
        /// </summary>
        DispatcherTimer _popupTimer = new DispatcherTimer();
        /// <summary>
        /// Auto-close timer; Popup sets its interval from closeTime, and its tick calls Close,
        /// which stops it.
        /// </summary>
        DispatcherTimer _closeTimer = new DispatcherTimer();

        public bool AutoPopupEnabled
        {
            get
            {
                return _autoPopupEnabled;
            }
            set
            {
                _autoPopupEnabled = value;
            }
        }
        public bool IsImageTip
        {
            get
            {
                return _IsImageTip;
            }
            set
            {
                _IsImageTip = value;
            }
        }
        /// <summary>
        /// Global switch shared by every TipGuide: when false, setting IsOpen to true does nothing
        /// unless the instance has AlwaysTooltipEnabled.
        /// </summary>
        public static bool TooltipEnabled = true;
        public static readonly DependencyProperty AlwaysTooltipEnabledProperty =
            DependencyProperty.Register("AlwaysTooltipEnabled", typeof(bool), typeof(TipGuide), new PropertyMetadata(false));
        /// <summary>
        /// Hides the base IsOpen rather than overriding it, so the gate applies only when the call
        /// goes through a TipGuide reference. An open is dropped silently when both switches are
        /// off, and PropertyChanged is raised only for a successful open; closing always goes
        /// straight to the base.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return base.IsOpen;
            }
            set
            {
                if (value)
                {
                    if (TooltipEnabled || AlwaysTooltipEnabled)
                    {
                        base.IsOpen = value;
                        if (PropertyChanged != null)
                            PropertyChanged(this, new PropertyChangedEventArgs("IsOpen"));
                    }
                }
                else
                    base.IsOpen = value;
            }
        }


        public bool AlwaysTooltipEnabled
        {
            set { this.SetValue(AlwaysTooltipEnabledProperty, value); }
            get { return (bool)this.GetValue(AlwaysTooltipEnabledProperty); }
        }
        /// <summary>
        /// Eight tail grids indexed by the integer value of BalloonTailInfo; LoadTipGuideStyle
        /// fills them.
        /// </summary>
        Grid[] ui_grdBalloonTailInfo;

        public static readonly DependencyProperty BalloonLocationProperty;
        public BalloonTailInfo BalloonLocation
        {
            get { return (BalloonTailInfo)this.GetValue(BalloonLocationProperty); }
            set { this.SetValue(BalloonLocationProperty, value); }
        }
        private bool _IsImageTip = false;

        /// <summary>
        /// Set true at the end of every OnPrePopup and read there to choose the smaller widget-icon
        /// offsets; nothing in this class clears it.
        /// </summary>
        public bool IsAnimationMaring = false;

        static TipGuide()
        {
            // BalloonLocation defaults to TopLeft; SetBalloonTailInfo changes only grid
            // visibility, not this property.
            PropertyMetadata metadata = new PropertyMetadata(BalloonTailInfo.TopLeft);
            BalloonLocationProperty = DependencyProperty.Register("BalloonLocation",
                typeof(BalloonTailInfo), typeof(TipGuide), metadata);
            // Makes the theme style keyed by the TipGuide type the default for every instance.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TipGuide)
                                                    , new FrameworkPropertyMetadata(typeof(TipGuide)));
        }

        bool _isPopup = false;
        Window _parentWindow = null;
        SubFrame _parentSubFrame = null;
        UIElement _placementTarget = null;

        public event EventHandler MousePrePopup;


        public TipGuide(UIElement mainUI, FrameworkElement placementTarget, FrameworkElement parentPanel)
        {
            // The mainUI argument is not used here. The child presenter must exist before
            // InitTipGuide, which applies the template to it and looks up its named parts.
            this.Child = new ContentPresenter();

            _placementTarget = placementTarget;
            this.PlacementTarget = placementTarget;

            this.InitTipGuide(parentPanel);
        }

        public TipGuide(FrameworkElement placementTarget, FrameworkElement parentPanel)
        {
            this.Child = new ContentPresenter();
            _placementTarget = placementTarget;
            this.PlacementTarget = placementTarget;

            this.InitTipGuide(parentPanel);
        }

        public TipGuide(FrameworkElement placementTarget, FrameworkElement parentPanel, bool isImageTip)
        {
            // Set before InitTipGuide so that LoadTipGuideStyle picks the image template; changing
            // IsImageTip later does not reload the template.
            _IsImageTip = isImageTip;

            this.Child = new ContentPresenter();
            _placementTarget = placementTarget;
            this.PlacementTarget = placementTarget;

            this.InitTipGuide(parentPanel);
        }

        public TipGuide(FrameworkElement placementTarget)
            : this(placementTarget, null)
        { }


        public string Subject
        {
            get
            {
                UIElement tipChild = this.Child;
                TextBlock tbkSubject = tipChild.GetDescendantByName("PART_tbkSubject") as TextBlock;
                if (tbkSubject != null)
                    return tbkSubject.Text;

                return null;
            }
            set
            {
                UIElement tipChild = this.Child;
                TextBlock tbkSubject = tipChild.GetDescendantByName("PART_tbkSubject") as TextBlock;
                if (tbkSubject != null)
                {
                    tbkSubject.Text = value;
					// The subject is made visible only for non-empty text; an empty value leaves
					// its visibility as it was. If the part is missing, the value is dropped and
					// the getter returns null.
					if (!string.IsNullOrEmpty(tbkSubject.Text.ToString()))
					{
						tbkSubject.Visibility = Visibility.Visible;
					}
                }
            }
        }
        public string Description
        {
            get
            {
                UIElement tipChild = this.Child;
                TextBlock tbkSubject = tipChild.GetDescendantByName("PART_tbkContent") as TextBlock;
                if (tbkSubject != null)
                    return tbkSubject.Text;

                return null;
            }
            set
            {
                UIElement tipChild = this.Child;
                TextBlock tbkSubject = tipChild.GetDescendantByName("PART_tbkContent") as TextBlock;
                if (tbkSubject != null)
                    tbkSubject.Text = value;
            }
        }

        void InitTipGuide(FrameworkElement parentPanel)
        {
            _popupTimer.Interval = TimeSpan.FromSeconds(0.5);
            _popupTimer.Stop();
            _popupTimer.Tick += new EventHandler(OnTimer_PopupTick);

            _closeTimer.Stop();
            _closeTimer.Tick += new EventHandler(OnTimer_CloseTick);

            LoadTipGuideStyle();

            this.Placement = PlacementMode.MousePoint;

            _parentPanel = parentPanel;

            // With a null target no hover handlers are attached, and Popup also returns early
            // because PlacementTarget is null.
            if (_placementTarget != null)
            {
                _placementTarget.MouseEnter += new MouseEventHandler(Target_MouseEnter);
                _placementTarget.MouseLeave += new MouseEventHandler(Target_MouseLeave);
            }

            // The base raises PrePopup before each display; OnPrePopup uses it to pick the tail
            // and offset.
            this.PrePopup += new CustomPopupEventHandler(OnPrePopup);
        }

        /// <summary>
        /// Closes, then detaches the hover handlers so the balloon stops reacting to the pointer.
        /// The new delegate instances still remove the earlier ones because delegates compare by
        /// target and method.
        /// </summary>
        public void CloseTipGuide()
        {
            Close();
            _popupTimer.Stop();
            _closeTimer.Stop();

            if (_placementTarget != null)
            {
                _placementTarget.MouseEnter -= new MouseEventHandler(Target_MouseEnter);
                _placementTarget.MouseLeave -= new MouseEventHandler(Target_MouseLeave);
            }
        }

        void OnPrePopup(object sender, CustomPopupEventArgs args)
        {
            // The signs of IsLeft and IsTop pick the tail: for example, IsLeft 1 with IsTop -1
            // gives BottomLeft, and IsLeft -1 with IsTop 1 gives TopRight. _extentionSize gets 20
            // along the tail's axis except in the special cases below. An IsLeft of 0 matches no
            // branch and leaves the tail and offset unchanged.
            if (args.TailInfo.IsLeft > 0 && args.TailInfo.IsTop > 0)
            {
                (sender as TipGuide).SetBalloonTailInfo(BalloonTailInfo.TopLeft);
                (sender as TipGuide)._extentionSize.Height = 20;
            }
            else if (args.TailInfo.IsLeft < 0 && args.TailInfo.IsTop > 0)
            {
                (sender as TipGuide).SetBalloonTailInfo(BalloonTailInfo.TopRight);
                (sender as TipGuide)._extentionSize.Height = 20;
            }
            else if (args.TailInfo.IsLeft < 0 && args.TailInfo.IsTop < 0)
            {
                (sender as TipGuide).SetBalloonTailInfo(BalloonTailInfo.BottomRight);
                (sender as TipGuide)._extentionSize.Height = 20;
            }
            else if (args.TailInfo.IsLeft > 0 && args.TailInfo.IsTop < 0)
            {
                (sender as TipGuide).SetBalloonTailInfo(BalloonTailInfo.BottomLeft);

                // For widget icons, the vertical offset depends on the dock state and on the
                // animation flag: undocked gives 5 during the animation and 15 otherwise, docked
                // gives 25 and 35.
                if (_placementTarget is WidgetIconCtrl)
                {
                    if (IsAnimationMaring)   // 툴팁이 등장(ToolTipOpenAnimation) 중 일 때
                    {
                        if (RegistryManager.WidgetDockState == false)
                        {
                            (sender as TipGuide)._extentionSize.Height = 5.0f;
                        }
                        else
                        {
                            (sender as TipGuide)._extentionSize.Height = 25.0f;
                        }
                    }
                    else
                    {
                        if (RegistryManager.WidgetDockState == false)
                        {
                            (sender as TipGuide)._extentionSize.Height = 15;
                        }
                        else
                        {
                            (sender as TipGuide)._extentionSize.Height = 35;
                        }
                    }                    
                }
                else if (_placementTarget is btnImgHandler)
                {
                    // Image handler buttons replace the chosen BottomLeft with BottomRight and use
                    // no vertical offset.
                    TipGuide tipGuide = sender as TipGuide;
                    if (tipGuide != null)
                    {
                        tipGuide.SetBalloonTailInfo(BalloonTailInfo.BottomRight);
                        tipGuide._extentionSize.Height = 0;
                    }
                }
                else
                {
                    (sender as TipGuide)._extentionSize.Height = 20;
                }
            }
            else if (args.TailInfo.IsLeft > 0 && args.TailInfo.IsTop == 0)
            {
                (sender as TipGuide).SetBalloonTailInfo(BalloonTailInfo.LeftTop);
                (sender as TipGuide)._extentionSize.Width = 20;
            }
            else if (args.TailInfo.IsLeft < 0 && args.TailInfo.IsTop == 0)
            {
                (sender as TipGuide).SetBalloonTailInfo(BalloonTailInfo.RightTop);
                (sender as TipGuide)._extentionSize.Width = 20;
            }

            // Set after the first pass, so every later PrePopup for a widget icon uses the
            // animation offsets of 5 or 25.
            this.IsAnimationMaring = true;
        }

        public Border ui_TemplateBorder;
        public TextBlock ui_TemplateTextBlock;

        /// <summary>
        /// 툴팁 가이드 모양을 로딩한다. 
        /// </summary>
        void LoadTipGuideStyle()
        {
            // The array is created once; each call refills its slots from the current template.
            if (this.ui_grdBalloonTailInfo == null)
            {
                ui_grdBalloonTailInfo = new Grid[8];
            }

            DataTemplate dt = null;
            if(IsImageTip == true)
            {
                dt = TryFindResource("ui_dtpTipGuideWithImage") as DataTemplate;
            }
            else
            {
                dt = TryFindResource("ui_dtpTipGuide") as DataTemplate;
            }            
            if (dt != null)
            {
                ((Child as ContentPresenter)).ContentTemplate = dt;
            }
            // The slot order must match BalloonTailInfo's integer values, since SetBalloonTailInfo
            // shows the grid whose index equals (int)location; a part missing from the template
            // leaves a null slot.
            ui_grdBalloonTailInfo[0] = Child.GetDescendantByName("PART_ArrowTopLeft") as Grid;
            ui_grdBalloonTailInfo[1] = Child.GetDescendantByName("PART_ArrowTopRight") as Grid;
            ui_grdBalloonTailInfo[2] = Child.GetDescendantByName("PART_ArrowBottomLeft") as Grid;
            ui_grdBalloonTailInfo[3] = Child.GetDescendantByName("PART_ArrowBottomRight") as Grid;
            ui_grdBalloonTailInfo[4] = Child.GetDescendantByName("PART_ArrowLeftTop") as Grid;
            ui_grdBalloonTailInfo[5] = Child.GetDescendantByName("PART_ArrowLeftBottom") as Grid;
            ui_grdBalloonTailInfo[6] = Child.GetDescendantByName("PART_ArrowRightTop") as Grid;
            ui_grdBalloonTailInfo[7] = Child.GetDescendantByName("PART_ArrowRightBottom") as Grid;

            ui_TemplateBorder = Child.GetDescendantByName("PART_tbkTipGuideInfo") as Border;
            ui_TemplateTextBlock = Child.GetDescendantByName("PART_tbkContent") as TextBlock;
        }

        void SetBalloonTailInfo(BalloonTailInfo location)
        {
            // Shows one tail grid and collapses the other seven. Null slots are skipped, so a
            // location whose grid is missing shows no tail.
            for (int i = 0; i < 8; i++)
            {
                if (ui_grdBalloonTailInfo[i] != null)
                {
                    if ((int)location == i)
                    {
                        ui_grdBalloonTailInfo[i].Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        ui_grdBalloonTailInfo[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }

        void OnTimer_PopupTick(object sender, EventArgs e)
        {
            // Opens only if the pointer is still over the target and the left button is up, so a
            // quick pass or a drag shows nothing; the timer stops either way, which makes the
            // delay one-shot.
            if (_placementTarget.IsMouseOver == true && Mouse.LeftButton != MouseButtonState.Pressed)
                Popup();

            _popupTimer.Stop();
        }

        void OnTimer_CloseTick(object sender, EventArgs e)
        {
            Close();
        }

        void Target_MouseEnter(object sender, MouseEventArgs e)
        {
            // MousePrePopup fires on every enter, before the delay, even if the balloon never
            // opens.
            if (_autoPopupEnabled == true)
            {
                if (MousePrePopup != null)
                    MousePrePopup(this, new EventArgs());

                _popupTimer.Start();
            }
        }
        void Target_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving closes the balloon at once; Close also stops the pending popup timer, which
            // cancels a delayed open.
            if (_autoPopupEnabled == true)
                Close();
        }

        void Window_LocationChanged(object sender, EventArgs e)
        {
            UpdatePosition();
        }

        void SubFrame_DragMoved(object sender, SubFrameEventArgs args)
        {
            UpdatePosition();
        }

        void UpdatePosition()
        {
            // Follows the parent window or subframe only while shown; Close unhooks these
            // handlers.
            if (_isPopup == true)
                this.Reposition();
        }

        public void Popup()
        {
            // Closes automatically after 10000 ms, that is ten seconds.
            this.Popup(10000);
        }
        public void Popup(int closeTime)
        {
            // A second call while the balloon is shown is ignored, so handlers are not hooked
            // twice and the close timer is not restarted.
            if (_isPopup == true)
                return;

            _closeTimer.Stop();

            if (this.PlacementTarget == null)
                return;

            if (this.PlacementTarget.Visibility != Visibility.Visible)
                return;

            // Hooks the window and subframe that hold the target so that their movement triggers
            // Reposition; Close unhooks the same instances.
            _parentWindow = VisualTreeSearch.FindParentWindow(this.PlacementTarget);
            if (_parentWindow != null)
                _parentWindow.LocationChanged += new EventHandler(Window_LocationChanged);

            _parentSubFrame = this.PlacementTarget.GetValue(DependencyProperties.MainSubFrameProperty) as SubFrame;
            if (_parentSubFrame != null)
                _parentSubFrame.SubFrameDragMoved += new SubFrameEventHandler(SubFrame_DragMoved);

            // A closeTime of zero or less keeps the balloon open until Close is called, for
            // example on mouse leave.
            if (closeTime > 0)
            {
                _closeTimer.Interval = TimeSpan.FromMilliseconds(closeTime);
                _closeTimer.Start();
            }

            _isPopup = true;
            this.IsOpen = true;

            this.ShowPopup();
        }

        public void Close()
        {
            if (_isPopup == false)
                return;

            _isPopup = false;
            // Bypasses the IsOpen gate and PropertyChanged and closes the base popup directly.
            base.IsOpen = false;

            if (_parentWindow != null)
                _parentWindow.LocationChanged -= new EventHandler(Window_LocationChanged);

            if (_parentSubFrame != null)
                _parentSubFrame.SubFrameDragMoved -= new SubFrameEventHandler(SubFrame_DragMoved);

            // Stopping both timers also cancels a pending hover open.
            _popupTimer.Stop();
            _closeTimer.Stop();
        }
    }
}
