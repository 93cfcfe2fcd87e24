/*
 * Expander whose content slides in and out by animating the Margin of its template's expandSite
 * presenter between a left margin of minus the control's width and zero. OnApplyTemplate finds the
 * header toggle button and the presenter, copies HeaderMargin into four fields and shifts the
 * header outside the edge chosen by PlaceMent. Changing OverOpen opens or closes the menu, and
 * toggling the header does the same only while OverOpen is false. AnimationManager builds and runs
 * the animation, with AnimationTime as its length in milliseconds and AnimationBeginTime passed as
 * its begin value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace AStoreUI.Controls
{
    /// <summary>
    /// SlidingMenu 컨트롤을 정의
    /// </summary>
    public class SlidingMenu : Expander
    {
        #region Field

        /// <summary>
        /// Both template parts are looked up by name in OnApplyTemplate and stay null if the
        /// template lacks them.
        /// </summary>
        private ToggleButton headerButton;
        private ContentPresenter expandSite;

        /// <summary>
        /// A snapshot of HeaderMargin taken in OnApplyTemplate; changing HeaderMargin later does
        /// not move the header until the template is applied again.
        /// </summary>
        private double leftMargin;
        private double rightMargin;
        private double topMargin;
        private double bottomMargin;

        #endregion
        #region Dependency Property

        /// <summary>
        /// NaN means no explicit size; SetHeaderLocate then treats the width or height as 0.
        /// </summary>
        public static readonly DependencyProperty HeaderWidthProperty =
            DependencyProperty.Register("HeaderWidth", typeof(double), typeof(SlidingMenu), new PropertyMetadata(Double.NaN));

        public static readonly DependencyProperty HeaderHeightProperty =
            DependencyProperty.Register("HeaderHeight", typeof(double), typeof(SlidingMenu), new PropertyMetadata(Double.NaN));

        /// <summary>
        /// Read only when the template is applied, through SetHeaderMargin.
        /// </summary>
        public static readonly DependencyProperty HeaderMarginProperty =
            DependencyProperty.Register("HeaderMargin", typeof(Thickness), typeof(SlidingMenu), new PropertyMetadata(new Thickness(1)));

        /// <summary>
        /// 사용자 화면에 위치를 주는 dependency형 프로퍼티
        /// </summary>
        public static readonly DependencyProperty PlaceMentProperty =
            DependencyProperty.Register("PlaceMent", typeof(Place), typeof(SlidingMenu), new PropertyMetadata(Place.Left));

        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
            DependencyProperty.Register("HorizontalHeaderAlignment", typeof(HorizontalAlignment), typeof(SlidingMenu), new PropertyMetadata());

        public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
            DependencyProperty.Register("VerticalHeaderAlignment", typeof(VerticalAlignment), typeof(SlidingMenu), new PropertyMetadata());

        /// <summary>
        /// In milliseconds, converted with TimeSpan.FromMilliseconds in the open and close methods;
        /// by default a run lasts 300 ms.
        /// </summary>
        public static readonly DependencyProperty AnimationTimeProperty =
            DependencyProperty.Register("AnimationTime", typeof(double), typeof(SlidingMenu), new PropertyMetadata(300.0));

        /// <summary>
        /// Passed as the first argument of AnimationManager.DoAnimation on every open and close;
        /// the header button's Checked handler sets it to 0.
        /// </summary>
        public static readonly DependencyProperty AnimationBeginTimeProperty =
            DependencyProperty.Register("AnimationBeginTime", typeof(double), typeof(SlidingMenu), new PropertyMetadata(800.0));


        /// <summary>
        /// 객체의 헤더가 보이는 상태를 보여주는지의 여부를 나타낸다
        /// </summary>
        
        public static readonly DependencyProperty OverOpenProerty =
            DependencyProperty.Register("OverOpen", typeof(bool), typeof(SlidingMenu), new PropertyMetadata(false, new PropertyChangedCallback(OverOpenChanged)));

        #endregion
        #region Property

        /// <summary>
        /// 헤더의 넒이 지정
        /// </summary>
        public double HeaderWidth
        {
            get { return (double)this.GetValue(HeaderWidthProperty); }
            set { this.SetValue(HeaderWidthProperty, value); }
        }

        /// <summary>
        /// 헤더의 높이 지정
        /// </summary>
        public double HeaderHeight
        {
            get { return (double)this.GetValue(HeaderHeightProperty); }
            set { this.SetValue(HeaderHeightProperty, value); }
        }

        /// <summary>
        /// 헤더의 마진 지정
        /// </summary>
        public Thickness HeaderMargin
        {
            get { return (Thickness)this.GetValue(HeaderMarginProperty); }
            set { this.SetValue(HeaderMarginProperty, value); }
        }

        /// <summary>
        /// 사용자 화면에 보이는 SlidingMenu의 위치
        /// </summary>
        public Place PlaceMent
        {
            get { return (Place)this.GetValue(PlaceMentProperty); }
            set { this.SetValue(PlaceMentProperty, value); }
        }

        /// <summary>
        /// 헤더의 가로 정렬 
        /// </summary>
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get { return (HorizontalAlignment)this.GetValue(HorizontalContentAlignmentProperty); }
            set { this.SetValue(HorizontalContentAlignmentProperty, value); }
        }

        /// <summary>
        /// 헤더의 세로 정렬
        /// </summary>
        public VerticalAlignment VerticalHeaderAlignment
        {
            get { return (VerticalAlignment)this.GetValue(VerticalContentAlignmentProperty); }
            set { this.SetValue(VerticalContentAlignmentProperty, value); }
        }

        /// <summary>
        /// 애니메이션 진행 시간 
        /// </summary>
        public double AnimationTime
        {
            get { return (double)this.GetValue(AnimationTimeProperty); }
            set { this.SetValue(AnimationTimeProperty, value); }
        }

        /// <summary>
        /// 애니메이션 시작 지연 시간 
        /// </summary>
        public double AnimationBeginTime
        {
            get { return (double)this.GetValue(AnimationBeginTimeProperty); }
            set { this.SetValue(AnimationBeginTimeProperty, value); }
        }
        
        /// <summary>
        /// 객체가 보이는 상태를 보여주는지의 여부, true이면 보이고 false이면 안보인다, false가 default값
        /// </summary>
        public bool OverOpen
        {
            get { return (bool)this.GetValue(OverOpenProerty); }
            set { this.SetValue(OverOpenProerty, value); }
        }
        
        #endregion

        public SlidingMenu()
        {
            // Each instance loads the SlidingControl dictionary from the AStoreUI assembly and
            // assigns it as its whole Resources, replacing any dictionary already there rather
            // than merging into it.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStoreUI;component/Themes/SlidingControl.xaml", UriKind.Relative));
        }
        
        /// <summary>
        /// 헤더의 마진의 각 면을 개별적으로 나눈다
        /// </summary>
        private void SetHeaderMargin()
        {
            // Copies the four sides so that SetHeaderLocate can recombine them with the header
            // size.
            leftMargin = HeaderMargin.Left;
            rightMargin = HeaderMargin.Right;
            topMargin = HeaderMargin.Top;
            bottomMargin = HeaderMargin.Bottom;
        }

        #region Default Constructor

        static SlidingMenu()
        {
            // Makes WPF look up the default style keyed by the SlidingMenu type instead of
            // Expander's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SlidingMenu), new FrameworkPropertyMetadata(typeof(SlidingMenu)));
        }

        #endregion

        /// <summary>
        /// True starts the open animation and false the close animation, on the instance whose
        /// value changed.
        /// </summary>
        private static void OverOpenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // 값이 변경되지 않은 경우 
            if (e.OldValue == e.NewValue) return;
            
            // 값이 변경된 경우, true이면 열리고 false이면 닫힌다
            if ( ( (SlidingMenu)sender ).OverOpen )
            {
                ((SlidingMenu)sender).LinkOpenStoryBoard();
            }
            else {
                ((SlidingMenu)sender).LinkCloseStoryBoard();
            }
        }
        #region Override Function
        /// <summary>
        /// 템플릿을 적용
        /// </summary>
        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // 여백을 계산
            SetHeaderMargin();
            
            // Handlers are attached only if a ToggleButton named ui_btnSideHeader exists in the
            // template.
            headerButton = this.Template.FindName("ui_btnSideHeader", this) as ToggleButton;
            if (headerButton != null)
            {
                headerButton.Checked += new RoutedEventHandler(HeaderButtonChecked);
                headerButton.Unchecked += new RoutedEventHandler(HeaderButtonUnchecked);
            }

            expandSite = this.Template.FindName("expandSite", this) as ContentPresenter;

            // Must follow SetHeaderMargin, because it reads the margin fields filled there.
            SetHeaderLocate();
        }
        #endregion
        #region Function

        /// <summary>
        /// 헤더가 위치하는 곳을 정의한다
        /// </summary>
        public void SetHeaderLocate()
        {
            // A negative margin on the side facing the content pushes the header out by its own
            // size. For Left with HeaderWidth 40 and HeaderMargin 1 this gives Thickness(0, 1,
            // -39, 1); with HeaderWidth NaN the right margin stays 1. The left margin is 0 in this
            // case whatever HeaderMargin holds.
            switch (PlaceMent)
            {
                case Place.Left:
                    headerButton.Margin = new Thickness(0, topMargin, -(double.IsNaN(HeaderWidth) ? 0 : HeaderWidth) + rightMargin, bottomMargin);
                    break;

                case Place.Right:
                    // Mirror of Left: the header width comes off the left margin, while the right,
                    // top and bottom margins keep HeaderMargin's values.
                    headerButton.Margin = new Thickness(-(double.IsNaN(HeaderWidth) ? 0 : HeaderWidth) + leftMargin, topMargin, rightMargin, bottomMargin);
                    break;

                case Place.Top:
                    // Top and Bottom use HeaderHeight instead, moving the header past the bottom
                    // or the top edge respectively.
                    headerButton.Margin = new Thickness(leftMargin, topMargin, rightMargin, -(double.IsNaN(HeaderHeight) ? 0 : HeaderHeight) + bottomMargin);
                    break;

                case Place.Bottom:
                    headerButton.Margin = new Thickness(leftMargin, -(double.IsNaN(HeaderHeight) ? 0 : HeaderHeight) + topMargin, rightMargin, bottomMargin);
                    break;
            }
        }

        /// <summary>
        /// SlidingMenu를 여는 애니메이션 시작
        /// </summary>
        public void LinkOpenStoryBoard()
        {
            // Opening slides expandSite from a left margin of minus the control's rendered width
            // to 0.
            AnimationManager.SetThicknessAnimation(new Thickness(-this.ActualWidth, 0, 0, 0), new Thickness(0, 0, 0, 0), TimeSpan.FromMilliseconds(AnimationTime));
            AnimationManager.DoAnimation(AnimationBeginTime, expandSite, MarginProperty);
            AnimationManager.GetCurrentStoryBoard();
        }

        /// <summary>
        /// SlidingMenu를 닫는 애니메이션 시작
        /// </summary>
        public void LinkCloseStoryBoard()
        {
            // Reverse of opening: the left margin goes from 0 to minus the current ActualWidth,
            // for example from 0 to -250 for a 250-wide menu. ActualWidth is read at call time, so
            // before layout it is 0 and the presenter does not move.
            AnimationManager.SetThicknessAnimation(new Thickness(0, 0, 0, 0), new Thickness(-this.ActualWidth, 0, 0, 0), TimeSpan.FromMilliseconds(AnimationTime));
            AnimationManager.DoAnimation(AnimationBeginTime, expandSite, MarginProperty);
            AnimationManager.GetCurrentStoryBoard();
        }
        #endregion
        #region Event

        /// <summary>
        /// The header toggle drives the animation only while OverOpen is false; with OverOpen true,
        /// checking or unchecking it does nothing here.
        /// </summary>
        private void HeaderButtonUnchecked(object sender, RoutedEventArgs e)
        {
            // false 이면 숨겨진 상태에서 보여지게 하고 true이면 보여지는 상태에서 숨겨지게 한다
            if (OverOpen)
            {
            }
            else LinkCloseStoryBoard();
        }

        private void HeaderButtonChecked(object sender, RoutedEventArgs e)
        {
            if (OverOpen)
            {
            }
            else
            {
                // This sets the property's local value, so every later open or close on this
                // instance, including those triggered by OverOpen, also begins at 0 instead of the
                // default 800.
                AnimationBeginTime = 0;
                LinkOpenStoryBoard();
            }
        }
        #endregion
    }
}
