using System.Windows.Controls;
using System.Windows;

namespace Kies.UI.Controls
{
    /// <summary>
    /// ScrollViewer는 가로 스크롤이 진행될때 ScrollChanged 이벤트는 viewport의 가로, 윗쪽 위치의 offset인 HorizontalOffset 과 VerticalOffset는 변경되나
    /// SetHorizontalOffset을 호출해도 실제 화면에 보이는 ScrollViewer의 offset은 변경되지 않는다. 그래서
    /// DependencyProeprty 를 등록하여 이 값이 변경될때 ScrollViewer의 ScrollToHorityontalOffset()을 호출하여 화면이 변경되게 해준다
    /// </summary>
    public class CanControlHorizontalOffsetScrollViewer : ScrollViewer
    {
        public CanControlHorizontalOffsetScrollViewer()
            : base()
        {
        }

        /// <summary>
        /// Bindable horizontal offset; a change scrolls the viewer to this value. Reading it
        /// returns the last value set, not the current scroll position, since scrolling by the user
        /// does not update it.
        /// </summary>
        public double SvHorizontalOffset
        {
            get { return (double)GetValue(SvHorizontalOffsetProperty); }
            set { SetValue(SvHorizontalOffsetProperty, value); }
        }

        // ScrollViewer의 SetHorizontalOffset은 ScrollViweer의 영역자체는 움직이지 않는다. Offset을 설정하는 일종의 유틸코드인듯하다.
        // 그래서 실제 화면에 보이는 ScrollViwew의 가로 스크롤을 컨트롤하기 위해 이 프로퍼티 값이 변경될때 ScrollViewer의 ScrollToHorizontalOffset를
        // 호출해준다.
        public static readonly DependencyProperty SvHorizontalOffsetProperty =
            DependencyProperty.Register("SvHorizontalOffset", typeof(double), typeof(CanControlHorizontalOffsetScrollViewer), new PropertyMetadata(0.0, HoChanged));

        /// <summary>
        /// Runs only when the value actually changes, so setting the same offset twice does not
        /// scroll again after the user has moved away.
        /// </summary>
        private static void HoChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Any ScrollViewer owner works here; a null sender is ignored.
            ScrollViewer sv = sender as ScrollViewer;
            if (sv != null)
                sv.ScrollToHorizontalOffset((double)e.NewValue);
        }
    }
}
