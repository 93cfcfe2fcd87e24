using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;


namespace CalleVex.UI.Common
{
    public class VisualTreePropertyHelper
    {
        #region Method

        /// <summary>
        /// Visual Tree의 상위 컨트롤의 모든 하위 컨트롤에 DependencyProperty를 설정해준다.
        /// </summary>
        /// <param name="obj">DependencyProperty를 설정할 상위 컨트롤</param>
        /// <param name="property">설정할 DependencyProperty</param>
        /// <param name="value">설정할 DependencyProperty 값</param>
        public static void SetPropertyToAllChild(DependencyObject obj, DependencyProperty property, object value)
        {
            // The child count is re-read each pass, so the walk follows the tree as it is at that
            // moment.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                // Depth first: all descendants of a child are set before the child itself.
                if (VisualTreeHelper.GetChildrenCount(child) > 0)
                {
                    SetPropertyToAllChild(child, property, value);
                }

                // The starting element itself is never set, only everything below it.
                child.SetValue(property, value);
            }
        }
        #endregion
    }
}
