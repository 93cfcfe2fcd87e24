using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Controllers.Utils;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// 상세정보 화면의 Tab 인터페이스를 컨트롤러를 제공하는 사용자 컨트롤 입니다.
    /// </summary>
    public partial class DetailTabControl : UserControl
    {
        #region Fields
        /// <summary>
        /// 후기탭과 이벤트 탭에서 Swap버튼을 열어 표시하기 위한 Length 
        /// </summary>
        private readonly double commentsOpenLength = -150;
        /// <summary>
        /// Swap버튼을 닫을 때의 Length
        /// </summary>
        private readonly double closeLength;
        /// <summary>
        /// 다른 탭에서 Swap버튼의 높이를 150으로 표시하기 위한 Length
        /// </summary>
        private readonly double openLength = -150;
        /// <summary>
        /// 애니매이션의 속도
        /// </summary>
        private readonly double timeLength = 400;
        /// <summary>
        /// 선택된 탭의 인덱스 값입니다.
        /// </summary>
        private int prevSelectedTabIndex;
        #endregion

        #region Initialization
        /// <summary>
        /// DetailTabControl 인스턴스를 초기화하는 생성자입니다.
        /// </summary>
        public DetailTabControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Swap버튼 Check 이벤트 핸들러 함수 입니다.
        /// </summary>
        /// <param name="sender">
        /// 이벤트 발생 컨트롤입니다.
        /// </param>
        /// <param name="e">
        /// 이벤트 데이터 입니다.
        /// </param>
        private void OpenNClose_Checked(object sender, RoutedEventArgs e)
        {
            // The open offset depends on the tab selected at the time of the click, checked by
            // name rather than by index.
            if (ui_tpnComments.IsSelected || ui_tpnEvent.IsSelected)
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, commentsOpenLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            }
            else
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            }

            // Margin top goes from its current value to the configured Thickness, e.g. 0 to -150
            // over 400 ms, sliding the control up.
            AnimationManager.DoAnimation(0D, this, FrameworkElement.MarginProperty);

            // This assumes the direct parent is a Grid; any other parent type throws
            // InvalidCastException here.
            var btn = ((Grid)Parent).FindName("ui_btnDisable") as Button;
            // A missing ui_btnDisable is tolerated; the animation has already run.
            if (btn == null)
            {
                return;
            }

            btn.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Swap버튼 Check 이벤트 핸들러 함수 입니다.
        /// </summary>
        /// <param name="sender">
        /// 이벤트 발생 컨트롤입니다.
        /// </param>
        /// <param name="e">
        /// 이벤트 데이터 입니다.
        /// </param>
        private void OpenNClose_UnChecked(object sender, RoutedEventArgs e)
        {
            // closeLength is never assigned, so it stays 0 and the close animation returns the top
            // margin to 0.
            AnimationManager.SetThicknessAnimation(new Thickness(0, closeLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
            AnimationManager.DoAnimation(0D, this, FrameworkElement.MarginProperty);

            var btn = ((Grid)Parent).FindName("ui_btnDisable") as Button;
            if (btn == null)
            {
                return;
            }

            btn.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// TabControl 의 선택된 탭을 변경 되면 발생되는 이벤트 핸들러 함수 입니다.
        /// </summary>
        /// <param name="sender">
        /// 이벤트 발생 컨트롤입니다.
        /// </param>
        /// <param name="e">
        /// 이벤트 데이터 입니다.
        /// </param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from any selector inside a tab, so equal indices
            // are ignored to avoid re-running the slide animation.
            if (prevSelectedTabIndex == ((TabControl)sender).SelectedIndex)
            {
                return;
            }

            // Indices 2 and 3 are the comments and event tabs in XAML order; reordering the
            // TabItems changes which tabs open with commentsOpenLength.
            if (((TabControl)sender).SelectedIndex == 2 || ((TabControl)sender).SelectedIndex == 3)
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, commentsOpenLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                AnimationManager.DoAnimation(0D, this, FrameworkElement.MarginProperty);
                // Setting IsChecked also raises OpenNClose_Checked, which starts the same open
                // animation again and shows ui_btnDisable.
                ui_btnOpenNClose.IsChecked = true;
            }
            else if (prevSelectedTabIndex == 2 || prevSelectedTabIndex == 3)
            {
                // This test is always true, because no index equals both 2 and 3, so leaving the
                // comments or event tab always reopens at openLength.
                if (((TabControl)sender).SelectedIndex != 2 || ((TabControl)sender).SelectedIndex != 3)
                {
                    AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                    AnimationManager.DoAnimation(0D, this, FrameworkElement.MarginProperty);
                    ui_btnOpenNClose.IsChecked = true;
                }
            }
            else 
            {
                // Index 1 is the screenshot tab; it opens the panel only while it is shut, and tab
                // 0 leaves the panel as it is.
                if (((TabControl)sender).SelectedIndex == 1)
                {
                    if (ui_btnOpenNClose.IsChecked == false)
                    {
                        AnimationManager.SetThicknessAnimation(new Thickness(0, openLength, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                        AnimationManager.DoAnimation(0D, this, FrameworkElement.MarginProperty);
                        ui_btnOpenNClose.IsChecked = true;
                    }
                }
            }

            // Updated on every change that gets past the equality check, so the next call compares
            // against the tab just shown.
            prevSelectedTabIndex = ((TabControl)sender).SelectedIndex;
        }
        #endregion
    }
}
