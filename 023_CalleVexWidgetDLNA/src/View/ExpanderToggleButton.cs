using CalleVex.Widget.DLNA.View;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// A toggle button with its own IsSelected flag, used to highlight a group header the same way
    /// a selected folder row is highlighted.
    /// </summary>
    public class ExpanderToggleButton : ToggleButton
    {
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Generic Directory는 ExpanderToggle 로 클릭시 Focus를 주지못하는 경우가 발생하고
        /// 1개씩 누적하는 경우가 발생한다. 이를 해결하기 위해 Listview의 GotFocus에서만 isSelected = false
        /// 해주면 문제가 해결되나 Listview안에서 이동간 contentListview만 갱신되는데 이를 해결하기 위해
        /// ExpanderToggle의 클릭 이벤트를 추가하여 Expander의 GotFocus 전에 리스트뷰에 Focus가 잡히지 않도록
        /// 한다.
        /// </summary>
        public ExpanderToggleButton()
        {
            IsSelected = false;
            this.Click += ExpanderToggleButton_Click;
        }
        /// <summary>
        /// Generic Directory의 Focusing 문제를 해결.
        /// 클릭과 Expander의 GotFocus의 선후 관계를 명확하게 해주고자함.
        /// 우클릭과 drag and drop 은 GotFocus 전에 발생하므로 위 내용과 결을 같이함.
        /// (올리고 폴더 리스트뷰로 나름의 Focusing을 해서 위배X)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExpanderToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Sets the selection on click, before the Expander's GotFocus runs, so the header is
            // selected even when focus does not arrive.
            IsSelected = true;
        }

        public static readonly DependencyProperty IsSelectedProperty =
                        DependencyProperty.Register("IsSelected", typeof(bool), typeof(ExpanderToggleButton), null);
    }
}
